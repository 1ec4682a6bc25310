/*
 * Holds a list view control so that its text form shows the caption of the control's parent.
 */
namespace Engine.MultiThreading.WebScraper.GUI.Controls
{
    internal class ListViewWrapper
    {
        private StorableListViewControl _control;
        public StorableListViewControl Control
        {
            get { return this._control; }
            private set { this._control = value; }
        }

        public ListViewWrapper(StorableListViewControl control)
        {
            this.Control = control;
        }

        #region Common

        public override string ToString()
        {
            // Reads Parent.Text, so this throws if the control has no parent yet.
            return this.Control.Parent.Text;
        }

        #endregion
    }
}
