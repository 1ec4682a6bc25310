using System.Drawing;
using System.Windows.Forms;
using Engine.MultiThreading.WebScraper.GUI.Controls;

namespace Engine.MultiThreading.WebScraper.GUI.Forms
{
	/// <summary>
	/// The settings dialog of the main window: its proxy page, kept by OK and left as it was by
	/// Cancel.
	/// </summary>
	public class SettingsForm : Form
	{
		private SettingsProxyServersControl settingsProxyServersControl = new SettingsProxyServersControl();
		private Button btnOK = new Button();
		private Button btnCancel = new Button();

		public SettingsForm()
		{
			Name = "SettingsForm";
			Text = "Settings";
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			ClientSize = new Size( 560, 320 );

			btnOK.Name = "btnOK";
			btnOK.Text = "OK";
			btnOK.DialogResult = DialogResult.OK;
			btnCancel.Name = "btnCancel";
			btnCancel.Text = "Cancel";
			btnCancel.DialogResult = DialogResult.Cancel;
			// No AcceptButton: Enter in the list edits the proxy server.
			CancelButton = btnCancel;
			FlowLayoutPanel pnlButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
			pnlButtons.Controls.Add( btnCancel );
			pnlButtons.Controls.Add( btnOK );
			settingsProxyServersControl.Dock = DockStyle.Fill;
			Controls.Add( settingsProxyServersControl );
			Controls.Add( pnlButtons );

			settingsProxyServersControl.LoadSettings();
			btnOK.Click += delegate
			{
				settingsProxyServersControl.SaveSettings();
				Properties.Settings.Default.Save();
			};
		}
	}
}
