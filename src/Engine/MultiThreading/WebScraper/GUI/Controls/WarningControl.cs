/*
 * Shows one text in a label that fills the control; the Warning property reads and writes that
 * label's text directly.
 */
using System.Windows.Forms;

namespace Engine.MultiThreading.WebScraper.GUI.Controls
{
    /// <summary>
    /// A one-line warning strip.
    /// </summary>
    public class WarningControl : UserControl
    {
        private Label lblWarning = new Label();

        public WarningControl()
        {
            lblWarning.Dock = DockStyle.Fill;
            Controls.Add(lblWarning);
        }

        public string Warning
        {
            get { return lblWarning.Text; }
            set { lblWarning.Text = value; }
        }
    }
}
