using System;
using System.Drawing;
using System.Windows.Forms;
using Engine.MultiThreading.Abstract;
using Engine.MultiThreading.WebScraper.GUI.Controls;

namespace Engine.MultiThreading.WebScraper.GUI.Forms
{
	/// <summary>
	/// The main window. The dispatcher's status goes through IDispatcherStatusReceiverGUI into the
	/// progress view and the status strip under it.
	/// </summary>
	public class CurrentSessionForm : Form, IDispatcherStatusReceiverGUI
	{
		private DownloaderControl downloaderControl = new DownloaderControl();
		private StatusStrip ssProgress = new StatusStrip();
		private FlowLayoutPanel pnlCommands = new FlowLayoutPanel();
		private Button btnStart = new Button();
		private Button btnStop = new Button();
		private Button btnNewSession = new Button();
		private Button btnToBatchList = new Button();
		private Button btnStartBatch = new Button();
		private Button btnStopBatch = new Button();
		private Button btnSettings = new Button();
		/// <summary>
		/// The session editor's container.
		/// </summary>
		private Panel pnlSession = new Panel();

		/// <summary>
		/// The name of the custom data being edited while its editor is open.
		/// </summary>
		public static string CurrentDataName = string.Empty;
		/// <summary>
		/// While the list's menu is open no progress is shown, so the row it was opened on stays.
		/// </summary>
		private bool isPopupMenuShown = false;

		public CurrentSessionForm()
		{
			Name = "CurrentSessionForm";
			Text = "Web Scraper";
			ClientSize = new Size( 800, 480 );

			// The progress view finds its value labels in this strip by name.
			string[] names = { "tsslProcessingTime", "tsslProcessedItems", "tsslTotalDownloaded", "tsslAvgSpeed" };
			string[] captions = { "Processing time:", "Sites processed:", "Downloaded:", "Avg. Speed:" };
			for ( int i = 0; i < names.Length; i++ )
			{
				ssProgress.Items.Add( new ToolStripStatusLabel( captions[i] ) { ForeColor = Color.Navy } );
				ssProgress.Items.Add( new ToolStripStatusLabel( "-" ) { Name = names[i] + "Value" } );
			}

			Button[] commands = { btnStart, btnStop, btnNewSession, btnToBatchList, btnStartBatch, btnStopBatch, btnSettings };
			string[] commandNames = { "Start", "Stop", "New session", "To batch list", "Start batch", "Stop batch", "Settings" };
			for ( int i = 0; i < commands.Length; i++ )
			{
				commands[i].Text = commandNames[i];
				commands[i].AutoSize = true;
				pnlCommands.Controls.Add( commands[i] );
			}
			pnlCommands.Dock = DockStyle.Top;
			pnlCommands.AutoSize = true;
			AcceptButton = btnStart;
			pnlSession.Dock = DockStyle.Left;
			pnlSession.Width = 420;
			pnlSession.AutoScroll = true;

			downloaderControl.Dock = DockStyle.Fill;
			downloaderControl.ExternalStatusStrip = ssProgress;
			downloaderControl.PopupMenuShow += delegate { isPopupMenuShown = true; };
			downloaderControl.PopupMenuHide += delegate { isPopupMenuShown = false; };
			Controls.Add( downloaderControl );
			Controls.Add( pnlSession );
			Controls.Add( pnlCommands );
			Controls.Add( ssProgress );

			Load += delegate { downloaderControl.LoadSettings(); downloaderControl.Init(); };
			FormClosed += delegate { downloaderControl.SaveSettings(); };
			btnSettings.Click += delegate
			{
				using ( SettingsForm settingsForm = new SettingsForm() )
				{
					settingsForm.ShowDialog( this );
				}
			};
		}

		/// <summary>
		/// The start command is off while a text box needs the Enter key for itself.
		/// </summary>
		public void EnabledDefaultButton( bool isEnabled )
		{
			AcceptButton = isEnabled ? btnStart : null;
		}

		#region IDispatcherStatusReceiverGUI Members

		public object OwnerEngine { get; set; }
		public bool IsStarting { get; set; }
		public bool IsStarted { get; private set; }
		public bool IsAborting { get; set; }
		public bool IsDone { get; private set; }

		public void OnBeforeStart( ProgressInfoEventArgs e )
		{
			IsStarting = false;
			IsStarted = true;
			IsDone = false;
		}

		public void OnAfterFinish( ProgressInfoEventArgs e )
		{
			IsStarted = false;
			IsDone = true;
		}

		public void OnAfterAbort( ProgressInfoEventArgs e )
		{
			IsAborting = false;
			IsStarted = false;
			IsDone = true;
		}

		/// <summary>
		/// Shows the snapshot in the progress view, on the UI thread.
		/// </summary>
		public void ShowProgressInfo( DispatcherProgressInfo info )
		{
			GUIInvoker.Invoke( this, new Action<DispatcherProgressInfo>( ShowProgressOnGUI ), info );
		}

		#endregion

		private void ShowProgressOnGUI( DispatcherProgressInfo info )
		{
			if ( !isPopupMenuShown )
			{
				downloaderControl.ShowProgress( info );
			}
		}
	}
}
