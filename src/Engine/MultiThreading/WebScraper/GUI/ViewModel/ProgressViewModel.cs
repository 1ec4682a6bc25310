/*
 * Holds a progress range and a current value and derives a whole-number percentage from them;
 * listeners hear of changes only when NotifyAboutChanges is called, because setting the properties
 * raises nothing.
 */
using System;

namespace Engine.MultiThreading.WebScraper.GUI.ViewModel
{
    public class ProgressViewModel
    {
        #region Events

        public event Action<ProgressViewModel> Changed;

        #endregion

        #region Fields & Properties

        public int MinValue { get; set; }

        public int MaxValue { get; set; }

        public int CurrentValue { get; set; }

        /// <summary>
        /// Returns the share of the range covered, truncated to an int: min 0, max 200, current 50
        /// gives 25. A zero-width range gives 0, and a current value outside the range gives below
        /// 0 or above 100.
        /// </summary>
        public int Percent
        {
            get
            {
                var result = 0;
                var denominator = MaxValue - MinValue;
                var numerator = CurrentValue - MinValue;	

                if (denominator != 0)
                {
                    result = (int) (((double) numerator/(double) denominator)*100);
                }
                return result;
            }
        }

        public bool IsCancelled { get; set; }

        #endregion

        #region Constructors

        public ProgressViewModel() : this(0, 100)
        {
        }

        public ProgressViewModel(int minValue, int maxValue)
        {
            MinValue = minValue;
            MaxValue = maxValue;
            CurrentValue = minValue;
        }

        #endregion

        #region Methods

        public void NotifyAboutChanges()
        {
            if(Changed != null)
                Changed(this);
        }

        #endregion
    }
}
