using System.Windows.Forms;

namespace Engine.MultiThreading.WebScraper.GUI.Controls
{
    /// <summary>
    /// Base of the program's controls: reset, settings, progress and read-only state, each for
    /// the derived control to fill in.
    /// </summary>
    public class BaseControl : UserControl
    {
        private bool isReadOnly = false;

        public bool IsReadOnly
        {
            get { return isReadOnly; }
            set
            {
                isReadOnly = value;
                SetIsReadOnly(value);
            }
        }

        public virtual void Init()
        {
        }

        public virtual void LoadSettings()
        {
        }

        public virtual void SaveSettings()
        {
        }

        public virtual void ShowProgress(DispatcherProgressInfo progressInfo)
        {
        }

        protected virtual void SetIsReadOnly(bool value)
        {
        }
    }
}
