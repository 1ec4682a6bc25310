using System;
using System.Windows.Forms;

namespace Engine.MultiThreading.WebScraper.GUI.Controls
{
    /// <summary>
    /// Base of the filter editors: the derived control lays out its options in pnlMain; the Apply
    /// and Cancel buttons under it raise Applied and Cancelled for the host to close the dialog.
    /// </summary>
    public class BaseFilterControl : BaseControl
    {
        protected Panel pnlMain = new Panel();
        /// <summary>
        /// True while LoadSettings fills the controls; the derived LoadSettings clears it.
        /// </summary>
        protected bool isLoadSettings = false;
        private FlowLayoutPanel pnlButtons = new FlowLayoutPanel();
        private Button btnCancel = new Button { Name = "btnCancel" };
        private Button btnApply = new Button { Name = "btnApply" };

        public Filters.Filter Filter { get; set; }

        public event EventHandler Applied;
        public event EventHandler Cancelled;

        public BaseFilterControl()
        {
            btnApply.Text = "Apply";
            btnApply.Click += delegate { if (Applied != null) Applied(this, EventArgs.Empty); };
            btnCancel.Text = "Cancel";
            btnCancel.Click += delegate { if (Cancelled != null) Cancelled(this, EventArgs.Empty); };
            pnlButtons.FlowDirection = FlowDirection.RightToLeft;
            pnlButtons.Dock = DockStyle.Bottom;
            pnlButtons.Height = 35;
            pnlButtons.Controls.Add(btnCancel);
            pnlButtons.Controls.Add(btnApply);
            Controls.Add(pnlMain);
            Controls.Add(pnlButtons);
        }

        public override void LoadSettings()
        {
            isLoadSettings = true;
        }
    }
}
