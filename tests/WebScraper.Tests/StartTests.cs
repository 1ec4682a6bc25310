using System;
using System.Linq;
using System.Windows.Forms;
using Engine.MultiThreading.WebScraper;
using Engine.MultiThreading.WebScraper.GUI;
using Engine.MultiThreading.WebScraper.GUI.Forms;
using Engine.MultiThreading.WebScraper.Override;
using Xunit;

namespace WebScraper.Tests
{
	[Collection( "GUI" )]
	public class StartTests
	{
		[Fact]
		public void MainWindowShowsTheProcessingItemsOfAStatusSnapshot()
		{
			WebScraperDispatcherStatusInfo info = new WebScraperDispatcherStatusInfo { TotalTasksCount = 10, CurrentTasksCount = 3, DownloadedSize = 1000 };
			info.ProcessingTimeInterval.Begin = DateTime.Now.AddSeconds( -5 );
			info.DownloadedTimeInterval = new Engine.MultiThreading.Web.Model.Requester.TimeInterval { Begin = DateTime.Now.AddSeconds( -5 ) };
			info.TaskProgressInfoList.Add( Task( "http://a.example/", "Downloading", 2000, 500, null ) );
			info.TaskProgressInfoList.Add( Task( "http://b.example/page", "Connecting", -1, 0, "Timed out" ) );

			using ( CurrentSessionForm form = new CurrentSessionForm() )
			{
				form.Show();
				new WebScraperDispatcherStatusReceiver( form ).OnGetStatusInfo( info );

				ListView list = (ListView)form.Controls.Find( "lvProcessing", true ).Single();
				Assert.Equal( 2, list.VirtualListSize );
				Assert.Equal( new[] { "http://a.example/", "25% Downloading" }, new[] { list.Items[0].Text, list.Items[0].SubItems[2].Text } );
				Assert.Equal( new[] { "http://b.example/page", "Error" }, new[] { list.Items[1].Text, list.Items[1].SubItems[2].Text } );
				StatusStrip strip = form.Controls.OfType<StatusStrip>().Single();
				Assert.Equal( "7 / 10", strip.Items["tsslProcessedItemsValue"].Text );
				Assert.Equal( "1.5 KB", strip.Items["tsslTotalDownloadedValue"].Text );
				Assert.NotEqual( "-", strip.Items["tsslAvgSpeedValue"].Text );
				form.Close();
			}
		}

		private static WebScraperTaskStatusInfo Task( string url, string state, long size, long downloaded, string error )
		{
			WebScraperTaskStatusInfo task = new WebScraperTaskStatusInfo();
			task.Init();
			task.Url = url;
			task.StateDescription = state;
			task.UrlSize = size;
			task.DownloadedSize = downloaded;
			task.ErrorMessage = error ?? string.Empty;
			task.IsExecuted = true;
			return task;
		}

		[Fact]
		public void CommandLineLandsInCmdSession()
		{
			try
			{
				Program.ParseCommandLine( new[] { "/load", "a.xml", "/output", "b.csv", "/exit" } );
				Assert.Equal( "a.xml", CmdSession.InputSessionFileName );
				Assert.Equal( "b.csv", CmdSession.OutputCSVFileName );
				Assert.True( CmdSession.ShouldExitWhenSessionWillDone );
			}
			finally
			{
				CmdSession.IsActive = false;
				CmdSession.ShouldExitWhenSessionWillDone = false;
			}
		}
	}
}
