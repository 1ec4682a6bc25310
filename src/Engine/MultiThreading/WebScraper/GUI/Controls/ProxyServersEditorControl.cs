using System.Drawing;
using System.Windows.Forms;

namespace Engine.MultiThreading.WebScraper.GUI.Controls
{
    /// <summary>
    /// The page of a ShellForm that edits a proxy server: the boxes tbHost, tbPort, tbUserName and
    /// tbPassword in its first child, and OK and Cancel, which end the form with their result.
    /// </summary>
    public class ProxyServersEditorControl : UserControl
    {
        public ProxyServersEditorControl()
        {
            Panel pnlFields = new Panel();
            pnlFields.Dock = DockStyle.Fill;
            string[] names = { "tbHost", "tbPort", "tbUserName", "tbPassword" };
            string[] captions = { "Host:", "Port:", "User name:", "Password:" };
            for (int i = 0; i < names.Length; i++)
            {
                pnlFields.Controls.Add(new Label { Text = captions[i], Location = new Point(8, 12 + i * 28), AutoSize = true });
                pnlFields.Controls.Add(new TextBox { Name = names[i], Location = new Point(90, 9 + i * 28), Width = 200 });
            }
            ((TextBox)pnlFields.Controls["tbPassword"]).PasswordChar = '*';

            FlowLayoutPanel pnlButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            pnlButtons.Controls.Add(new Button { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel });
            pnlButtons.Controls.Add(new Button { Name = "btnOK", Text = "OK", DialogResult = DialogResult.OK });
            Controls.Add(pnlFields);
            Controls.Add(pnlButtons);
            Size = new Size(310, 166);
        }
    }
}
