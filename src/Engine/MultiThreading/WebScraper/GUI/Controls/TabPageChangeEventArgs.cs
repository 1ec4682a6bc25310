/*
 * Event data for a tab switch, carrying the tab now selected and the tab about to be selected.
 */
using System;
using System.Windows.Forms;

namespace Engine.MultiThreading.WebScraper.GUI.Controls
{
    public class TabPageChangeEventArgs : EventArgs
    {
        private TabPage _Selected = null;
        private TabPage _PreSelected = null;
        /// <summary>
        /// Starts false, and a handler may set it to true to ask the code raising the event not to
        /// switch tabs.
        /// </summary>
        public bool Cancel = false;

        public TabPage CurrentTab
        {
            get
            {
                return _Selected;
            }
        }
        public TabPage NextTab
        {
            get
            {
                return _PreSelected;
            }
        }

        public TabPageChangeEventArgs(TabPage CurrentTab, TabPage NextTab)
        {
            _Selected = CurrentTab;
            _PreSelected = NextTab;
        }
    }
}
