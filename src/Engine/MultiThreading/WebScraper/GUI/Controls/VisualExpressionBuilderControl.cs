using System;
using System.Windows.Forms;
using Engine.MultiThreading.Web.Model.Requester;

namespace Engine.MultiThreading.WebScraper.GUI.Controls
{
    /// <summary>
    /// Shows the page in a browser; the user selects one value, then optionally another, and Build
    /// turns them through VisualExpressionBuilder into the markup before and after the value. It
    /// needs Internet Explorer's engine: where the browser gives no document (Mono), no page shows
    /// and the commands stay off.
    /// </summary>
    public class VisualExpressionBuilderControl : UserControl
    {
        private WebBrowser webBrowser = new WebBrowser();
        private FlowLayoutPanel pnlCommands = new FlowLayoutPanel();
        private Button btnFirst = new Button();
        private Button btnSecond = new Button();
        private Button btnBuild = new Button();
        private Button btnClear = new Button();
        private VisualExpressionBuilder builder = new VisualExpressionBuilder();

        public string Url { get; set; }
        public string Cookie { get; set; }
        public VisualExpressionBuilderResult BuildedResult { get; private set; }
        public event EventHandler Builded;

        /// <summary>
        /// The page text as downloaded, in which Build looks for the selections.
        /// </summary>
        public string DocumentText
        {
            set { builder.RawPageText = value; }
        }

        public VisualExpressionBuilderControl()
        {
            Button[] commands = { btnFirst, btnSecond, btnBuild, btnClear };
            string[] captions = { "First value", "Second value", "Build", "Clear" };
            for (int i = 0; i < commands.Length; i++)
            {
                commands[i].Text = captions[i];
                commands[i].AutoSize = true;
                commands[i].Enabled = false;
                pnlCommands.Controls.Add(commands[i]);
            }
            pnlCommands.Dock = DockStyle.Top;
            pnlCommands.AutoSize = true;
            webBrowser.Dock = DockStyle.Fill;
            webBrowser.ScriptErrorsSuppressed = true;
            Controls.Add(webBrowser);
            Controls.Add(pnlCommands);
            builder.Browser = webBrowser;

            webBrowser.DocumentCompleted += delegate
            {
                foreach (Button command in commands)
                {
                    command.Enabled = true;
                }
            };
            btnFirst.Click += delegate { builder.CaptureFirstSelection(); };
            btnSecond.Click += delegate { builder.CaptureSecondSelection(); };
            btnClear.Click += delegate { builder.ClearCaptureText(); };
            btnBuild.Click += delegate
            {
                BuildedResult = builder.Build();
                if (Builded != null)
                {
                    Builded(this, EventArgs.Empty);
                }
            };
        }

        /// <summary>
        /// Loads Url, with Cookie when there is one. The page of the editor loads apart from this,
        /// so a URL the browser cannot take is only logged.
        /// </summary>
        public void Go()
        {
            try
            {
                builder.Url = Url;
                builder.Init();
                if (!string.IsNullOrEmpty(Cookie))
                {
                    webBrowser.Navigate(HTTPUtils.CreateUri(Url), null, null, "Cookie: " + Cookie + "\r\n");
                }
            }
            catch (Exception e)
            {
                TaskLog.Exception(e);
            }
        }
    }
}
