/*
 * Runs whole scraping sessions of WebScraperEngine against a TestSite served on this machine, and
 * checks what each run finds, writes to its CSV file, reports to a status receiver and stores.
 * Each test builds an engine with Session, changes some settings, and calls Run, which blocks
 * until the Receiver sees the run finish or abort. The constructor points the static
 * WebScraperEngine.DataFolder at a fresh temporary folder and fills in the site's pages. Dispose
 * stops the site, closes the static session database connection and deletes the folder. The
 * "Session database" collection keeps xUnit from running these tests in parallel with other
 * classes that share that static state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Engine.MultiThreading;
using Engine.MultiThreading.Abstract;
using Engine.MultiThreading.WebScraper;
using Engine.MultiThreading.WebScraper.Filters;
using Engine.MultiThreading.WebScraper.Override;
using SessionStorage;
using WDEPro.Addin.Common;
using WDEPro.Addin.Common.Model;
using WDEPro.Addin.Common.Model.Abstract;
using Xunit;

namespace WebScraper.Tests
{
	[Collection( "Session database" )]
	public class SessionRunTests : IDisposable
	{
		/// <summary>
		/// xUnit creates a new instance for each test, so every test gets its own folder and its
		/// result files never collide.
		/// </summary>
		private readonly string folder = Path.Combine( Path.GetTempPath(), "wsrun_" + Guid.NewGuid().ToString( "N" ) );
		private readonly TestSite site = new TestSite();

		public SessionRunTests()
		{
			// DataFolder is static, so each test replaces it; the shared collection means only one
			// value is in use at a time.
			WebScraperEngine.DataFolder = folder;
			Directory.CreateDirectory( folder );
			// With Depth2 and LocalPagesOnly the home page reaches p1 and p2 (p2 through an
			// absolute {root} link) but not p3, which lies one level deeper. The {other} link
			// leads to /off on the localhost host name, which counts as another site.
			site.Pages["/"] = "<html><head><title>Home</title><meta name=\"description\" content=\"Tea shop\"></head><body>a@site.test " +
				"<a href=\"/p1\">1</a> <a href='{root}p2'>2</a> <a href=\"{other}off\">off</a></body></html>";
			site.Pages["/p1"] = "<title>One</title> b@site.test <a href=\"/p3\">3</a>";
			site.Pages["/p2"] = "<title>Two</title> c@site.test a@site.test";
			site.Pages["/p3"] = "<title>Three</title> d@site.test";
			site.Pages["/off"] = "<title>Off</title> e@off.test";
		}

		public void Dispose()
		{
			site.Dispose();
			// The connection is static; it is closed and marked as disconnected before the folder
			// is deleted and the next test sets a new DataFolder.
			SessionDatabase.GetConnection().Close();
			SessionDatabase.IsConnected = false;
			Directory.Delete( folder, true );
		}

		/// <summary>
		/// Collects the engine's callbacks: start, finish and abort flags, the latest status
		/// snapshot, and the URLs in progress in each snapshot.
		/// </summary>
		private class Receiver : IDispatcherStatusReceiver
		{
			/// <summary>
			/// Set on either finish or abort, so Run waits for both ways a run can end.
			/// </summary>
			public readonly ManualResetEvent Ended = new ManualResetEvent( false );
			public readonly List<string[]> ProcessingUrls = new List<string[]>();
			public bool IsStarted, IsFinished, IsAborted;
			public WebScraperDispatcherStatusInfo Last;

			public void OnBeforeStart( object sender, EventArgs e ) { IsStarted = true; }
			public void OnAfterFinish( object sender, EventArgs e ) { IsFinished = true; Ended.Set(); }
			public void OnAfterAbort( object sender, EventArgs e ) { IsAborted = true; Ended.Set(); }

			public void OnGetStatusInfo( DispatcherProgressInfo statusInfo )
			{
				// The cast assumes the engine sends WebScraperDispatcherStatusInfo; any other type
				// throws InvalidCastException inside the callback.
				Last = (WebScraperDispatcherStatusInfo)statusInfo;
				// Adds happen under a lock because callbacks can arrive on engine threads while a
				// test thread is polling the list.
				lock ( ProcessingUrls ) ProcessingUrls.Add( Last.TaskProgressInfoList.Cast<WebScraperTaskStatusInfo>().Select( t => t.Url ).ToArray() );
			}
		}

		/// <summary>
		/// A new SessionGuid keeps stored sessions apart. The title is also the result file name,
		/// so ResultLines can find "&lt;title&gt;.csv". The run starts at the site root with depth
		/// 2, local pages only, result writing on and 4 download threads.
		/// </summary>
		private WebScraperEngine Session( string title )
		{
			WebScraperEngine engine = new WebScraperEngine( true );
			engine.Settings["SessionGuid"] = Guid.NewGuid().ToString();
			engine.Settings["SessionTitle"] = title;
			engine.Settings["ResultFileName"] = title;
			engine.Settings["StartUrl"] = site.Root;
			engine.Settings["UrlDepth"] = Consts.UrlDepth.Depth2;
			engine.Settings["UrlDepthType"] = Consts.UrlDepthType.LocalPagesOnly;
			engine.Settings["IsEnabledWriteToResultFile"] = true;
			engine.Settings["CustomThreadsDownloader"] = 4;
			return engine;
		}

		private static Receiver Run( WebScraperEngine engine )
		{
			Receiver receiver = new Receiver();
			engine.DispatcherStatusReceiver = receiver;
			engine.Start();
			// A run that has not ended within 30 seconds fails the test instead of hanging it.
			Assert.True( receiver.Ended.WaitOne( 30000 ) );
			return receiver;
		}

		private string[] ResultLines( string title )
		{
			return File.ReadAllLines( Path.Combine( WebScraperEngine.GetResultFolderIncludeSessionGroup( "Default" ), title + ".csv" ) );
		}

		[Fact]
		public void AStartUrlSessionFindsTheOnSiteEmailsOnceWithUrlAndTitleAndIsStored()
		{
			WebScraperEngine engine = Session( "Site" );
			engine.Settings["IsIncludeUrlsInResults"] = true;
			engine.Settings["IsIncludeTitlesInResults"] = true;
			Receiver receiver = Run( engine );

			Assert.True( receiver.IsStarted && receiver.IsFinished );
			Assert.Equal( TaskShared.GenericState.Done, engine.State );
			string[] lines = ResultLines( "Site" );
			// The Url and Title columns appear only because of the two Include settings above.
			Assert.Equal( "\"Url\",\"Title\",\"Data\",\"Value\"", lines[0] );
			Assert.Contains( "\"" + site.Root + "\",\"Home\",\"Email\",\"a@site.test\"", lines );
			Assert.Contains( "\"" + site.Root + "p1\",\"One\",\"Email\",\"b@site.test\"", lines );
			// p2 gives c and a second a; a is kept once, so there are three addresses and four
			// lines including the header.
			Assert.Equal( new[] { "a@site.test", "b@site.test", "c@site.test" }, engine.FoundData["Email"].OrderBy( e => e ) );
			Assert.Equal( 4, lines.Length );
			// Three tasks: home, p1 and p2. p3 is beyond the depth and /off is off-site.
			Assert.Equal( 3, receiver.Last.TotalTasksCount );
			Assert.Equal( 0, receiver.Last.CurrentTasksCount );

			// A fresh engine loads the session by Id, so the title and the start and stop times
			// come back from storage, not from memory.
			WebScraperEngine stored = new WebScraperEngine( false );
			stored.LoadSession( engine.ActiveSessionInfo.Id );
			Assert.Equal( "Site", stored.Settings["SessionTitle"] );
			Assert.True( stored.ActiveSessionInfo.DateTimeStopped >= stored.ActiveSessionInfo.DateTimeStarted );
		}

		[Fact]
		public void TheUrlFilterAndAFixedNumberOfPagesLimitTheRun()
		{
			WebScraperEngine filtered = Session( "Filtered" );
			UrlFilter urlFilter = new UrlFilter();
			urlFilter.MustNotContainsKeywords.Add( "p2" );
			filtered.Settings["UrlFilter"] = urlFilter;
			filtered.Settings["UrlDepthType"] = Consts.UrlDepthType.PagesAndOffsite;
			Run( filtered );
			Assert.Equal( new[] { "a@site.test", "b@site.test", "e@off.test" }, filtered.FoundData["Email"].OrderBy( e => e ) );

			WebScraperEngine fixedNumber = Session( "Fixed" );
			fixedNumber.Settings["IsFixedNumberOfPages"] = true;
			// Only two pages are processed, so the file holds a header and two addresses.
			fixedNumber.Settings["FixedNumberOfPages"] = 2;
			Run( fixedNumber );
			Assert.Equal( 2, fixedNumber.Settings["FixedNumberOfPagesProcessed"] );
			Assert.Equal( 3, ResultLines( "Fixed" ).Length );
		}

		[Fact]
		public void TheEmailPhoneAndUrlFilterOptionsDecideWhatARunWrites()
		{
			site.Pages["/f"] = "<title>Contact us</title> x@other.test sales@shop.localhost info@shop.localhost vip@shop.localhost joe@mail.localhost ann@mail.localhost " +
				"Joe@mail.localhost <p>Phone: 555 123 4567</p><p>Phone: 555 1234</p><p>Phone: +1 555 123 4567 89</p><p>Tel: (555) 123-4567</p> <a href=\"/g\">g</a>";
			site.Pages["/g"] = "<title>About</title> Contact ok@else.localhost";
			WebScraperEngine options = Session( "Options" );
			options.Settings["StartUrl"] = site.OtherRoot + "f";
			options.Settings["IsSearchPhone"] = true;
			EmailFilter emailFilter = new EmailFilter { IsEachEmailMustMatchUrlDomain = true, IsIncludeAddressIfPageTitleContainsWords = true, IsNoDuplicateDomains = true,
				IsExceptMailServices = true, IsPreferences = true, RemoveDuplicates = true };
			emailFilter.IncludeAddressIfPageTitleContainsWords.Add( "contact" );
			emailFilter.ExceptMailServices.Add( "mail.localhost" );
			emailFilter.Preferences.Add( "vip" );
			options.Settings["EmailFilter"] = emailFilter;
			// Of the four phone texts on /f, the expected list keeps only "555 123 4567" and "555
			// 1234", in page order.
			options.Settings["FaxPhoneFilter"] = new FaxPhoneFilter { IsPhoneDigitsNumber = true, PhoneDigitsNumber = 10, IsRemoveDuplicates = true };
			UrlFilter urlFilter = new UrlFilter { IsTextOnPageAddInResults = true };
			// IsTextOnPageAddInResults writes the matched text. Only "Contact" occurs on /f, so
			// PageText holds just that word.
			urlFilter.PageMustContainsText.AddRange( new[] { "Contact", "warehouse" } );
			options.Settings["UrlFilter"] = urlFilter;
			Run( options );
			Assert.Equal( new[] { "sales@shop.localhost", "vip@shop.localhost", "joe@mail.localhost", "ann@mail.localhost" }, options.FoundData["Email"] );
			Assert.Equal( new[] { "555 123 4567", "555 1234" }, options.FoundData["Phone"] );
			Assert.Equal( new[] { "Contact" }, options.FoundData["PageText"] );

			site.Pages["/h"] = "a@one.test b@one.test <a href=\"{other}k\">k</a> <a href=\"/e\">e</a>";
			site.Pages["/k"] = "A@one.test";
			site.Pages["/e"] = "no address";
			WebScraperEngine sites = Session( "Sites" );
			sites.Settings["StartUrl"] = site.Root + "h";
			sites.Settings["UrlDepthType"] = Consts.UrlDepthType.PagesAndOffsite;
			sites.Settings["EmailFilter"] = new EmailFilter { IsNoDuplicateUrlDomains = true, IsCollectDomainsWithoutEmails = true };
			Run( sites );
			Assert.Equal( new[] { "a@one.test", "A@one.test" }, sites.FoundData["Email"] );
			Assert.Equal( new[] { "127.0.0.1" }, sites.FoundData["Domain"] );
		}

		[Fact]
		public void UrlListAndSearchEngineSessionsReadTheirPages()
		{
			WebScraperEngine list = Session( "List" );
			string listFile = Path.Combine( folder, "urls.txt" );
			// The blank middle line yields no task. With OnePage only the listed pages are read,
			// giving b and d.
			File.WriteAllLines( listFile, new[] { site.Root + "p1", "", site.Root + "p3" } );
			list.Settings["IsUseUrlList"] = true;
			list.Settings["UrlListFile"] = listFile;
			list.Settings["UrlDepth"] = Consts.UrlDepth.OnePage;
			Run( list );
			Assert.Equal( new[] { "b@site.test", "d@site.test" }, list.FoundData["Email"].OrderBy( e => e ) );

			site.Pages["/search?q=tea"] = "<a href=\"{root}p3\">found</a>";
			WebScraperEngine search = Session( "Search" );
			search.Settings["IsUseSearchEngines"] = true;
			search.Settings["KeywordsForSearchEngines"] = "tea";
			// The per-session search engines file holds one enabled engine. {SEARCH_KEYWORD} in
			// its URL becomes "tea", and the site answers /search?q=tea with a link to p3.
			File.WriteAllText( WebScraperEngine.SearchEnginesFileForSession( (string)search.Settings["SessionGuid"] ),
				"{Local} {Shop} {" + site.Root + "search?q={SEARCH_KEYWORD}} {Enabled}\r\n" );
			Run( search );
			Assert.Equal( new[] { "d@site.test" }, search.FoundData["Email"] );
		}

		/// <summary>
		/// Takes the default engines' URLs, refuses the result page's link to p3, puts p2 in place
		/// of its link to p1 and reads the off page from it.
		/// </summary>
		private class Addin : CommonAddin, ISearchEngineUrlEmitter
		{
			/// <summary>
			/// Assigned through DefaultUrlEmitter. EmitSearchEngineUrls passes straight to it, so
			/// the addin uses the default engines' URLs.
			/// </summary>
			private ISearchEngineUrlEmitter defaultEmitter;
			public override string Name { get { return "Test"; } }
			public override ISearchEngineUrlEmitter SearchEngineUrlEmitter { get { return this; } }
			public IKeywordGenerator KeywordGenerator { get; set; }
			public ISearchEngineUrlEmitter DefaultUrlEmitter { set { defaultEmitter = value; } }
			/// <summary>
			/// The accessors are empty, so any handler added to ResultParsing is dropped.
			/// </summary>
			public event Action<SearchEngineResult> ResultParsing { add { } remove { } }
			public string[] EmitSearchEngineUrls() { return defaultEmitter.EmitSearchEngineUrls(); }
			public bool DoesUrlRequireAuthorization( string url ) { return false; }
			public bool DidBodyAuthorize( string url, string body ) { return true; }
			public bool HasBodyRedirect( string url, string body, ref string redirectedUrl ) { return false; }

			public bool IsValidHyperLinkFromSearchEngineResultPage( AddinHyperLink link, out string updatedUrl )
			{
				// For example ".../p1" becomes ".../p2". Any other URL gets null, which leaves it
				// unchanged. Returning false refuses links ending in "/p3".
				updatedUrl = link.Url.EndsWith( "/p1" ) ? link.Url.Replace( "/p1", "/p2" ) : null;
				return !link.Url.EndsWith( "/p3" );
			}

			public SearchEngineResult Parse( Uri referrerSearchEngineUri, Uri downloadedUri, string cachedBodyFileName, string body )
			{
				// "/off" is resolved from the downloaded page's root, so it stays on that page's
				// host.
				return new SearchEngineResult { Urls = new[] { new Uri( downloadedUri, "/off" ).AbsoluteUri } };
			}
		}

		[Fact]
		public void AnAddinSessionAsksForTheEscapedKeywordsAndTheAddinJudgesTheResultPage()
		{
			// The page key is the escaped form of "c# tools". A request with the raw keyword would
			// get a 404.
			site.Pages["/search?q=c%23%20tools"] = "<a href=\"/p1\">1</a> <a href=\"/p3\">3</a>";
			WebScraperEngine engine = Session( "Addin" );
			engine.Settings["IsUseAddins"] = true;
			engine.Settings["ActiveAddin"] = new Addin();
			engine.Settings["KeywordsForSearchEngines"] = "c# tools";
			File.WriteAllText( WebScraperEngine.SearchEnginesFileForSession( (string)engine.Settings["SessionGuid"] ),
				"{Local} {LocalSearch} {" + site.Root + "search?q={SEARCH_KEYWORD}} {Enabled}\r\n" );
			Run( engine );

			Assert.Contains( "127.0.0.1/search?q=c%23%20tools", site.Requested );
			// a and c come from p2, which replaces p1; e comes from the /off URL that Parse
			// returns; d is absent because p3 was refused.
			Assert.Equal( new[] { "a@site.test", "c@site.test", "e@off.test" }, engine.FoundData["Email"].OrderBy( e => e ) );
		}

		[Fact]
		public void AListWithLfEndingsLongerThanAPageOfTheCacheHasEveryUrlRequestedOnce()
		{
			WebScraperEngine list = Session( "LongList" );
			string listFile = Path.Combine( folder, "long.txt" );
			// The 1100 URLs are joined with bare "\n" and written as UTF-8 with a byte order mark.
			// None of them is a page, so each one gets a 404 but is still logged by the site.
			File.WriteAllText( listFile, string.Join( "\n", Enumerable.Range( 1, 1100 ).Select( n => site.Root + "u?n=" + n ) ), new System.Text.UTF8Encoding( true ) );
			list.Settings["IsUseUrlList"] = true;
			list.Settings["UrlListFile"] = listFile;
			list.Settings["UrlDepth"] = Consts.UrlDepth.OnePage;
			Assert.Equal( 1100, Run( list ).Last.TotalTasksCount );
			// Comparing the sorted lists, not sets, makes a URL requested twice fail the test as
			// surely as a URL that was skipped.
			Assert.Equal( Enumerable.Range( 1, 1100 ).Select( n => "127.0.0.1/u?n=" + n ).OrderBy( u => u ), site.Requested.OrderBy( u => u ) );
		}

		[Fact]
		public void TheLinksOfAStartUrlWithoutSchemeAreFollowed()
		{
			WebScraperEngine engine = Session( "NoScheme" );
			// The start URL is "localhost:port/p1" with no scheme. The request for localhost/p3
			// shows that p1's relative link was resolved against it.
			engine.Settings["StartUrl"] = site.OtherRoot.Substring( "http://".Length ) + "p1";
			Run( engine );
			Assert.Contains( "localhost/p3", site.Requested );
		}

		[Fact]
		public void StopEndsTheRunAbortedKeepingWhatWasFound()
		{
			// p1 answers only after 20 seconds, so the run is still inside p1 when Stop is called.
			site.Delays["/p1"] = 20000;
			WebScraperEngine engine = Session( "Stopped" );
			Receiver receiver = new Receiver();
			engine.DispatcherStatusReceiver = receiver;
			engine.Start();
			// Polls for up to 10 seconds (200 × 50 ms) until a status snapshot lists p1 as in
			// progress. ToArray takes a copy so the loop never enumerates a list the receiver is
			// adding to.
			for ( int i = 0; i < 200 && !receiver.ProcessingUrls.ToArray().Any( urls => urls.Contains( site.Root + "p1" ) ); i++ )
			{
				Thread.Sleep( 50 );
			}
			Assert.Contains( receiver.ProcessingUrls, urls => urls.Contains( site.Root + "p1" ) );
			engine.Stop();
			Assert.True( receiver.Ended.WaitOne( 10000 ) );

			Assert.True( receiver.IsAborted );
			Assert.False( receiver.IsFinished );
			// Without the Url and Title settings the line holds only the data name and value. The
			// home page's address was already written before the stop.
			Assert.Contains( "\"Email\",\"a@site.test\"", ResultLines( "Stopped" ) );
			Assert.DoesNotContain( "b@site.test", engine.FoundData["Email"] );
		}

		[Fact]
		public void ABatchRunsEachSessionFileAndAppendsItsResults()
		{
			foreach ( string page in new[] { "p1", "p3" } )
			{
				WebScraperEngine engine = Session( page );
				engine.Settings["StartUrl"] = site.Root + page;
				engine.Settings["UrlDepth"] = Consts.UrlDepth.OnePage;
				// InitSessionData runs before GetXml so the saved session file carries its
				// initialised data.
				engine.InitSessionData();
				File.WriteAllText( Path.Combine( WebScraperEngine.GetBatchFolderIncludeSessionGroup( "Default" ), page + ".xml" ), engine.GetXml() );
			}
			BatchSessions.Load();
			Receiver receiver = new Receiver();
			ManualResetEvent over = new ManualResetEvent( false );
			// The handler treats a null sender as the end of the batch. Non-null senders are the
			// sessions being started.
			EventHandler batchOver = ( sender, e ) => { if ( sender == null ) over.Set(); };
			WebScraperEngine.BatchStatusReceiver = receiver;
			BatchSessions.OnNextSessionMustStarted += WebScraperEngine.RunBatchSession;
			BatchSessions.OnNextSessionMustStarted += batchOver;
			try
			{
				BatchSessions.Start();
				Assert.True( over.WaitOne( 30000 ) );
			}
			finally
			{
				// The event and BatchStatusReceiver are static. Removing the handlers keeps later
				// tests from running this test's batch code.
				BatchSessions.OnNextSessionMustStarted -= WebScraperEngine.RunBatchSession;
				BatchSessions.OnNextSessionMustStarted -= batchOver;
				BatchSessions.Stop();
			}

			string results = Path.Combine( WebScraperEngine.GetBatchFolderIncludeSessionGroup( "Default" ), WSEResources.ResultsFolderName );
			// Each session's results sit in a subfolder named after its file, holding a single
			// file with just the address found on that session's one page.
			Assert.Equal( new[] { "b@site.test" }, File.ReadAllLines( Directory.GetFiles( Path.Combine( results, "p1" ) ).Single() ) );
			Assert.Equal( new[] { "d@site.test" }, File.ReadAllLines( Directory.GetFiles( Path.Combine( results, "p3" ) ).Single() ) );
		}
	}
}
