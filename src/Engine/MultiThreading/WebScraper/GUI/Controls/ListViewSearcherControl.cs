using System;
using System.Windows.Forms;
using Engine.MultiThreading.Common;

namespace Engine.MultiThreading.WebScraper.GUI.Controls
{
    /// <summary>
    /// The filter box of a list: Delay ms after its text last changed it asks for the list to be
    /// filled again, and IsMatchToFilter tells which entries the list shows.
    /// </summary>
    public class ListViewSearcherControl : UserControl
    {
        private TextBox tbFilter = new TextBox();
        private Timer timer = new Timer();

        public event EventHandler OnMustFillListView;

        public ListViewSearcherControl()
        {
            Padding = new Padding(3, 4, 3, 0);
            tbFilter.Dock = DockStyle.Fill;
            Controls.Add(tbFilter);
            tbFilter.TextChanged += delegate { timer.Stop(); timer.Start(); };
            timer.Tick += delegate
            {
                timer.Stop();
                if (OnMustFillListView != null)
                    OnMustFillListView(this, EventArgs.Empty);
            };
        }

        public string Filter
        {
            get { return tbFilter.Text; }
            set { tbFilter.Text = value; }
        }

        public int Delay
        {
            get { return timer.Interval; }
            set { timer.Interval = value; }
        }

        /// <summary>
        /// True when the filter is empty or stands, in any case, in the item's group or text.
        /// </summary>
        public bool IsMatchToFilter(IListViewSearcherItem item)
        {
            return EngineUtils.IsGroupOrNameMatchToValue(item.Group, item.Text, Filter.ToUpper());
        }

        protected override void Dispose(bool disposing)
        {
            // A tick still due after the list is gone would fill a disposed list.
            if (disposing)
                timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
