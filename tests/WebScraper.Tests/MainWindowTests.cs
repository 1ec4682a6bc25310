using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Engine.MultiThreading.WebScraper;
using Engine.MultiThreading.WebScraper.GUI;
using Engine.MultiThreading.WebScraper.GUI.Controls;
using Engine.MultiThreading.WebScraper.GUI.Forms;
using SessionStorage;
using Xunit;
using Settings = Engine.MultiThreading.WebScraper.GUI.Properties.Settings;

namespace WebScraper.Tests
{
	[Collection( "Session database" )]
	public class MainWindowTests : IDisposable
	{
		/// <summary>
		/// xUnit makes a new instance for each test, so every test gets its own folder.
		/// </summary>
		private readonly string folder = Path.Combine( Path.GetTempPath(), "wsmain_" + Guid.NewGuid().ToString( "N" ) );
		private readonly TestSite site = new TestSite();

		public MainWindowTests()
		{
			WebScraperEngine.DataFolder = folder;
			Directory.CreateDirectory( folder );
			site.Pages["/"] = "<title>Home</title> a@site.test <a href=\"/p1\">1</a>";
			site.Pages["/p1"] = "<title>One</title> b@site.test";
		}

		public void Dispose()
		{
			CmdSession.IsActive = false;
			CmdSession.ShouldExitWhenSessionWillDone = false;
			site.Dispose();
			SessionDatabase.GetConnection().Close();
			SessionDatabase.IsConnected = false;
			Directory.Delete( folder, true );
		}

		/// <summary>
		/// Depth-first: a control's children are searched before its next sibling; gives null when
		/// nothing matches.
		/// </summary>
		private static T Find<T>( Control parent, Func<T, bool> match ) where T : Control
		{
			foreach ( Control child in parent.Controls )
			{
				T found = child as T;
				if ( found != null && match( found ) ) return found;
				found = Find( child, match );
				if ( found != null ) return found;
			}
			return null;
		}

		private string WriteSessionFile( string name, string page )
		{
			WebScraperEngine engine = new WebScraperEngine( false );
			engine.Settings["SessionTitle"] = name;
			engine.Settings["StartUrl"] = site.Root + page;
			engine.Settings["UrlDepth"] = Consts.UrlDepth.OnePage;
			engine.InitSessionData();
			// Written into the "Default" group's batch folder, where the batch run looks for
			// sessions.
			string file = Path.Combine( WebScraperEngine.GetBatchFolderIncludeSessionGroup( "Default" ), name + ".xml" );
			File.WriteAllText( file, engine.GetXml() );
			return file;
		}

		[Fact]
		public void TheAcceptButtonRunsTheEditorsSessionThenShowsItStored()
		{
			using ( CurrentSessionForm form = new CurrentSessionForm() )
			{
				form.Show();
				CurrentSessionControl control = Find<CurrentSessionControl>( form, c => true );
				control.StartUrl = site.Root;
				control.Title = "Run";
				// Depth 2 follows the home page's link, so both addresses are found.
				control.Depth = Consts.UrlDepth.Depth2;
				control.IsSearchEmail = true;
				form.AcceptButton.PerformClick();
				// The session id turns positive once the run has been stored.
				CustomDataEditorTests.WaitFor( () => control.SessionId > 0 );

				string[] lines = File.ReadAllLines( Path.Combine( WebScraperEngine.GetResultFolderIncludeSessionGroup( "Default" ), "Run.csv" ) );
				Assert.Contains( lines, l => l.EndsWith( "\"Email\",\"a@site.test\"" ) );
				Assert.Contains( lines, l => l.EndsWith( "\"Email\",\"b@site.test\"" ) );
				Assert.Equal( site.Root, control.StartUrl );
				// After the run, the text box showing the start URL is read-only.
				Assert.True( Find<TextBox>( control, t => t.Text == site.Root ).ReadOnly );
			}
		}

		/// <summary>
		/// With the proxy setting on, the editor's session asks the list's enabled proxy for a
		/// made-up host, which only that proxy answers; with it off, the proxy hears nothing.
		/// </summary>
		[Fact]
		public void TheProxySettingSendsTheEditorsSessionThroughTheEnabledProxies()
		{
			// Port 0 lets the system choose a free port, read back below from LocalEndpoint.
			TcpListener proxy = new TcpListener( IPAddress.Loopback, 0 );
			proxy.Start();
			ConcurrentQueue<string> requested = new ConcurrentQueue<string>();
			new Thread( () =>
			{
				try
				{
					while ( true )
					{
						using ( TcpClient client = proxy.AcceptTcpClient() )
						using ( StreamReader reader = new StreamReader( client.GetStream() ) )
						{
							requested.Enqueue( reader.ReadLine() );
							// Skips the request headers up to the blank line.
							while ( reader.ReadLine() != string.Empty ) { }
							byte[] answer = Encoding.ASCII.GetBytes( "HTTP/1.1 200 OK\r\nContent-Type: text/html\r\nContent-Length: 11\r\nConnection: close\r\n\r\nc@site.test" );
							client.GetStream().Write( answer, 0, answer.Length );
						}
					}
				}
				catch ( Exception )
				{
				}
			} ) { IsBackground = true }.Start();
			// One entry: loopback host, the listener's port, no user or password, fifth field
			// True.
			File.WriteAllLines( Path.Combine( folder, "ProxyServers.txt" ), new[] { "127.0.0.1;" + ( (IPEndPoint)proxy.LocalEndpoint ).Port + ";;;True;0" } );
			try
			{
				foreach ( bool useProxy in new[] { true, false } )
				{
					Settings.Default.UseProxy = useProxy;
					using ( CurrentSessionForm form = new CurrentSessionForm() )
					{
						form.Show();
						CurrentSessionControl control = Find<CurrentSessionControl>( form, c => true );
						// A made-up host that only the fake proxy answers.
						control.StartUrl = "http://scraper.test/";
						control.Title = "Proxy" + useProxy;
						control.IsSearchEmail = true;
						form.AcceptButton.PerformClick();
						CustomDataEditorTests.WaitFor( () => control.SessionId > 0 );
					}
					string[] lines = File.ReadAllLines( Path.Combine( WebScraperEngine.GetResultFolderIncludeSessionGroup( "Default" ), "Proxy" + useProxy + ".csv" ) );
					Assert.Equal( useProxy, lines.Any( l => l.EndsWith( "\"Email\",\"c@site.test\"" ) ) );
				}
				// Exactly one request for both runs, in the absolute-URI form sent to a proxy, so
				// the run without the proxy never reached it.
				Assert.Equal( new[] { "GET http://scraper.test/ HTTP/1.1" }, requested.ToArray() );
			}
			finally
			{
				proxy.Stop();
			}
		}

		[Fact]
		public void StartBatchRunsEachBatchSessionAndAppendsItsResults()
		{
			// An empty page name starts the session on the home page.
			WriteSessionFile( "first", "" );
			WriteSessionFile( "second", "p1" );
			using ( CurrentSessionForm form = new CurrentSessionForm() )
			{
				form.Show();
				Find<Button>( form, b => b.Text == "Start batch" ).PerformClick();
				string results = Path.Combine( WebScraperEngine.GetBatchFolderIncludeSessionGroup( "Default" ), WSEResources.ResultsFolderName );
				// First waits for the batch to finish or to be between sessions, then for the
				// second session's result file.
				CustomDataEditorTests.WaitFor( () => !BatchSessions.IsRunning || BatchSessions.CurrentSession == null );
				CustomDataEditorTests.WaitFor( () => Directory.Exists( Path.Combine( results, "second" ) ) && Directory.GetFiles( Path.Combine( results, "second" ) ).Length == 1 );
				// Each batch session gets a results folder of its own whose file holds only its
				// address, with no header line.
				Assert.Equal( new[] { "a@site.test" }, File.ReadAllLines( Directory.GetFiles( Path.Combine( results, "first" ) ).Single() ) );
				Assert.Equal( new[] { "b@site.test" }, File.ReadAllLines( Directory.GetFiles( Path.Combine( results, "second" ) ).Single() ) );
				BatchSessions.Stop();
			}
		}

		[Fact]
		public void TheCommandLineRunsTheSessionFileWritesItsOutputAndCloses()
		{
			string output = Path.Combine( folder, "out.csv" );
			// The command line is parsed before the form exists; the shown form runs the loaded
			// session, writes the output and, because of /exit, closes itself.
			Program.ParseCommandLine( new[] { "/load", WriteSessionFile( "cmd", "" ), "/output", output, "/exit" } );
			CurrentSessionForm form = new CurrentSessionForm();
			form.Show();
			CustomDataEditorTests.WaitFor( () => form.IsDisposed );
			// The output is CSV with a "Data","Value" header.
			Assert.Equal( new[] { "\"Data\",\"Value\"", "\"Email\",\"a@site.test\"" }, File.ReadAllLines( output ) );
		}

		[Fact]
		public void ASearchEnginesSessionSavedByTheEditorRunsFromTheCommandLineWithItsEngines()
		{
			site.Pages["/search?q=tea"] = "<a href=\"/p1\">1</a>";
			string file = Path.Combine( folder, "search.xml" );
			using ( CurrentSessionForm editor = new CurrentSessionForm() )
			{
				editor.Show();
				CurrentSessionControl control = Find<CurrentSessionControl>( editor, c => true );
				control.IsUseSearchEngines = true;
				control.KeywordsForSearchEngines = "tea";
				// The engine line's URL holds {SEARCH_KEYWORD}; with keyword "tea" it becomes the
				// served /search?q=tea, which links to /p1.
				File.WriteAllText( WebScraperEngine.SearchEnginesFileForSession( control.SessionGuid ),
					"{Local} {LocalSearch} {" + site.Root + "search?q={SEARCH_KEYWORD}} {Enabled}\r\n" );
				// No files go with the saved session.
				control.SaveCurrentSessionToFiles( file, new string[0] );
			}
			string output = Path.Combine( folder, "out.csv" );
			Program.ParseCommandLine( new[] { "/load", file, "/output", output, "/exit" } );
			CurrentSessionForm form = new CurrentSessionForm();
			form.Show();
			CustomDataEditorTests.WaitFor( () => form.IsDisposed );
			Assert.Equal( new[] { "\"Data\",\"Value\"", "\"Email\",\"b@site.test\"" }, File.ReadAllLines( output ) );
		}
	}
}
