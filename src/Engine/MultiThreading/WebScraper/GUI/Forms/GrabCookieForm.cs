using System.Windows.Forms;

namespace Engine.MultiThreading.WebScraper.GUI.Forms
{
    /// <summary>
    /// A browser window where the user signs in to the site; OK takes the page's cookie, and
    /// answers Cancel when there is none.
    /// </summary>
    public class GrabCookieForm : Form
    {
        private WebBrowser webBrowser = new WebBrowser();
        private FlowLayoutPanel pnlButtons = new FlowLayoutPanel();
        private Button btnCancel = new Button();
        private Button btnOk = new Button();

        public string Url { get; set; }

        public GrabCookieForm()
        {
            Text = "Sign in, then press OK";
            Width = 800; Height = 600;
            btnOk.Text = "OK";
            btnOk.Click += delegate { DialogResult = !string.IsNullOrEmpty(GrabbedCookie) ? DialogResult.OK : DialogResult.Cancel; };
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            pnlButtons.FlowDirection = FlowDirection.RightToLeft;
            pnlButtons.Dock = DockStyle.Bottom;
            pnlButtons.Height = 35;
            pnlButtons.Controls.Add(btnCancel);
            pnlButtons.Controls.Add(btnOk);
            webBrowser.Dock = DockStyle.Fill;
            Controls.Add(webBrowser);
            Controls.Add(pnlButtons);
        }

        public void Go()
        {
            webBrowser.Navigate(Url);
        }

        /// <summary>
        /// The cookie of the shown page; empty when no page is shown.
        /// </summary>
        public string GrabbedCookie
        {
            get { return webBrowser.Document != null ? webBrowser.Document.Cookie : string.Empty; }
        }
    }
}
