using System.Windows.Forms;
using Engine.MultiThreading.WebScraper.GUI.Controls;
using Engine.MultiThreading.WebScraper.GUI.Properties;
using SmartBrowser;

namespace Engine.MultiThreading.WebScraper.GUI.Forms
{
    /// <summary>
    /// The editor of one custom-data item: its start, contains and end expressions, tried on a test
    /// page in the RegularExpressionControl. OK writes them back into the item.
    /// </summary>
    public class CustomDataEditorForm : Form
    {
        /// <summary>
        /// Set while the editor closes; the long-running loops of the editor and the smart browser
        /// stop on it.
        /// </summary>
        public static bool ExitProc = false;
        /// <summary>
        /// The absolute URL of the page the smart browser shows.
        /// </summary>
        public static string AbsUri = "";

        public RegularExpressionControl regularExpressionControl = new RegularExpressionControl();
        private FlowLayoutPanel pnlButtons = new FlowLayoutPanel();
        private Button btnOK = new Button();
        private Button btnCancel = new Button();
        private Button btnSmartBrowser = new Button();

        /// <summary>
        /// Opens the editor on the item and waits; true when it was closed with OK, which has
        /// written the expressions and options into the item.
        /// </summary>
        public static bool Edit(SearchCustomData customData)
        {
            using (CustomDataEditorForm form = new CustomDataEditorForm(customData))
            {
                return form.ShowDialog() == DialogResult.OK;
            }
        }

        public CustomDataEditorForm(SearchCustomData customData)
        {
            Name = "CustomDataEditorForm";
            Text = "Custom data: " + customData.DataName;
            StartPosition = FormStartPosition.Manual;
            Location = Settings.Default.CustomDataEditorFormLocation;
            Size = Settings.Default.CustomDataEditorFormSize;
            WindowState = Settings.Default.CustomDataEditorFormWinState;

            regularExpressionControl.Name = "RegularExpressionControl";
            regularExpressionControl.Dock = DockStyle.Fill;
            regularExpressionControl.DataStarts = customData.DataStarts;
            regularExpressionControl.DataContains = customData.DataContains;
            regularExpressionControl.DataEnds = customData.DataEnds;
            regularExpressionControl.IsMatchCase = customData.IsMatchCase;
            regularExpressionControl.IsMatchNewLine = customData.IsMatchNewLine;
            regularExpressionControl.IsRemoveHtmlTags = customData.IsRemoveHtmlTags;

            btnOK.Name = "btnOK";
            btnOK.Text = "OK";
            btnCancel.Text = "Cancel";
            btnSmartBrowser.Name = "btnSmartBrowser";
            btnSmartBrowser.Text = "Smart browser...";
            btnSmartBrowser.AutoSize = true;
            btnCancel.DialogResult = DialogResult.Cancel;
            CancelButton = btnCancel;
            pnlButtons.FlowDirection = FlowDirection.RightToLeft;
            pnlButtons.Dock = DockStyle.Bottom;
            pnlButtons.AutoSize = true;
            pnlButtons.Controls.Add(btnCancel);
            pnlButtons.Controls.Add(btnOK);
            pnlButtons.Controls.Add(btnSmartBrowser);
            Controls.Add(regularExpressionControl);
            Controls.Add(pnlButtons);

            btnOK.Click += delegate
            {
                customData.DataStarts = regularExpressionControl.DataStarts;
                customData.DataContains = regularExpressionControl.DataContains;
                customData.DataEnds = regularExpressionControl.DataEnds;
                customData.IsMatchCase = regularExpressionControl.IsMatchCase;
                customData.IsMatchNewLine = regularExpressionControl.IsMatchNewLine;
                customData.IsRemoveHtmlTags = regularExpressionControl.IsRemoveHtmlTags;
                customData.IsChanged = true;
                DialogResult = DialogResult.OK;
            };
            // The smart browser shows the editor's test page for picking; its results come back
            // into this editor. Each page the editor loads is handed to it, and it closes with the
            // editor.
            btnSmartBrowser.Click += delegate
            {
                if (regularExpressionControl.Url.Trim() == "")
                {
                    regularExpressionControl.edtUrl.Focus();
                    return;
                }
                BrowserForm browserForm = (BrowserForm)Application.OpenForms["BrowserForm"] ?? new BrowserForm();
                BrowserForm.WdeCurrentUrl = regularExpressionControl.Url;
                browserForm.WdeHtml = regularExpressionControl.edtText.Text;
                browserForm.Owner = this;
                browserForm.Show();
                browserForm.Activate();
            };
            regularExpressionControl.edtText.TextChanged += delegate
            {
                BrowserForm browserForm = (BrowserForm)Application.OpenForms["BrowserForm"];
                if (browserForm != null)
                {
                    BrowserForm.WdeCurrentUrl = regularExpressionControl.Url;
                    browserForm.WdeHtml = regularExpressionControl.edtText.Text;
                }
            };
            Load += delegate { CurrentSessionForm.CurrentDataName = customData.DataName; };
            FormClosed += delegate
            {
                CurrentSessionForm.CurrentDataName = string.Empty;
                BrowserForm browserForm = (BrowserForm)Application.OpenForms["BrowserForm"];
                if (browserForm != null)
                {
                    browserForm.Dispose();
                }
                regularExpressionControl.SaveSettings();
                Settings.Default.CustomDataEditorFormWinState = WindowState == FormWindowState.Minimized ? FormWindowState.Normal : WindowState;
                if (WindowState == FormWindowState.Normal)
                {
                    Settings.Default.CustomDataEditorFormLocation = Location;
                    Settings.Default.CustomDataEditorFormSize = Size;
                }
            };
        }
    }
}
