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

			downloaderControl.Dock = DockStyle.Fill;
			downloaderControl.ExternalStatusStrip = ssProgress;
			downloaderControl.PopupMenuShow += delegate { isPopupMenuShown = true; };
			downloaderControl.PopupMenuHide += delegate { isPopupMenuShown = false; };
			Controls.Add( downloaderControl );
			Controls.Add( ssProgress );

			Load += delegate { downloaderControl.LoadSettings(); downloaderControl.Init(); };
			FormClosed += delegate { downloaderControl.SaveSettings(); };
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
