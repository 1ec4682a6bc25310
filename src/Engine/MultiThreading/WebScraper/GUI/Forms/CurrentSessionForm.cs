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
		private CurrentSessionControl sessionControl = new CurrentSessionControl();

		private WebScraperDispatcherStatusReceiver statusReceiver;
		/// <summary>
		/// The session started from the editor, running or done.
		/// </summary>
		private WebScraperEngine engine;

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
			ClientSize = new Size( 1000, 760 );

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
			pnlSession.Dock = DockStyle.Top;
			pnlSession.Height = sessionControl.Height;
			pnlSession.AutoScroll = true;
			pnlSession.Controls.Add( sessionControl );

			downloaderControl.Dock = DockStyle.Fill;
			downloaderControl.ExternalStatusStrip = ssProgress;
			downloaderControl.PopupMenuShow += delegate { isPopupMenuShown = true; };
			downloaderControl.PopupMenuHide += delegate { isPopupMenuShown = false; };
			Controls.Add( downloaderControl );
			Controls.Add( pnlSession );
			Controls.Add( pnlCommands );
			Controls.Add( ssProgress );

			statusReceiver = new WebScraperDispatcherStatusReceiver( this );
			btnStart.Click += btnStart_Click;
			btnStop.Click += btnStop_Click;
			btnNewSession.Click += delegate { sessionControl.NewSession(); };
			btnToBatchList.Click += delegate { sessionControl.ToBatchListClick(); };
			btnStartBatch.Click += btnStartBatch_Click;
			btnStopBatch.Click += btnStop_Click;
			downloaderControl.AddUrlToStopList += ( sender, e ) => { if ( RunningEngine != null ) RunningEngine.AddUrlToStopList( ( (StringEventArgs)e ).Value ); };
			downloaderControl.AddSiteToStopList += ( sender, e ) => { if ( RunningEngine != null ) RunningEngine.AddSiteToStopList( ( (StringEventArgs)e ).Value ); };

			Load += delegate
			{
				downloaderControl.LoadSettings();
				downloaderControl.Init();
				sessionControl.NewSessionWithCleanControls();
				WebScraperEngine.BatchStatusReceiver = statusReceiver;
				BatchSessions.OnNextSessionMustStarted += WebScraperEngine.RunBatchSession;
			};
			FormClosed += delegate { downloaderControl.SaveSettings(); };
			Disposed += delegate { BatchSessions.OnNextSessionMustStarted -= WebScraperEngine.RunBatchSession; };
			btnSettings.Click += delegate
			{
				using ( SettingsForm settingsForm = new SettingsForm() )
				{
					settingsForm.ShowDialog( this );
				}
			};
		}

		private WebScraperEngine RunningEngine
		{
			get { return WebScraperEngine.BatchEngine ?? engine; }
		}

		/// <summary>
		/// Runs the session set up in the editor.
		/// </summary>
		private void btnStart_Click( object sender, EventArgs e )
		{
			try
			{
				engine = new WebScraperEngine( true );
				sessionControl.UpdateSessionDataFromCurrentControl( engine );
				engine.DispatcherStatusReceiver = statusReceiver;
				downloaderControl.Init();
				IsStarting = true;
				engine.Start();
			}
			catch ( Exception ex )
			{
				IsStarting = false;
				MessageBox.Show( ex.Message, WebScraperEngine.ApplicationTitle, MessageBoxButtons.OK, MessageBoxIcon.Error );
				sessionControl.FocusControlByException( ex );
			}
		}

		/// <summary>
		/// The editor shows the stored session; a command-line session's results go to its output
		/// file, and the program closes when asked to.
		/// </summary>
		private void SessionEnded()
		{
			if ( CmdSession.IsActive )
			{
				if ( !string.IsNullOrEmpty( CmdSession.OutputCSVFileName ) )
				{
					engine.ExportResults( CmdSession.OutputCSVFileName );
				}
				if ( CmdSession.ShouldExitWhenSessionWillDone )
				{
					Close();
					return;
				}
			}
			sessionControl.LoadSession( engine.ActiveSessionInfo.Id, engine );
		}

		/// <summary>
		/// Stops the session that runs, and the batch it belongs to.
		/// </summary>
		private void btnStop_Click( object sender, EventArgs e )
		{
			if ( BatchSessions.IsRunning )
			{
				BatchSessions.Stop();
			}
			if ( RunningEngine != null && RunningEngine.State == TaskShared.GenericState.Run )
			{
				IsAborting = true;
				RunningEngine.Stop();
			}
		}

		/// <summary>
		/// Runs the batch folder's sessions one after another.
		/// </summary>
		private void btnStartBatch_Click( object sender, EventArgs e )
		{
			downloaderControl.Init();
			WebScraperEngine.IsBatchUseProxyServers = Properties.Settings.Default.UseProxy;
			BatchSessions.Load();
			BatchSessions.Start();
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
			OnSessionEnded();
		}

		public void OnAfterAbort( ProgressInfoEventArgs e )
		{
			IsAborting = false;
			IsStarted = false;
			IsDone = true;
			OnSessionEnded();
		}

		private void OnSessionEnded()
		{
			if ( engine != null && WebScraperEngine.BatchEngine == null )
			{
				BeginInvoke( new Action( SessionEnded ) );
			}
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
