/*
 * Tests the session model in WebScraperEngine: the XML round trip of the settings, loading a
 * stored session by id and a session from a file, the parsed-text tree that finds emails and
 * phones, and the URLs produced for search engines. NewSession fills an engine with non-default
 * settings, filters with entries and a custom-data expression, then calls InitSessionData, which
 * builds the DataTree setting from them. Each test uses its own temp DataFolder, and Dispose
 * closes the shared session database connection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Engine.MultiThreading;
using Engine.MultiThreading.Web;
using Engine.MultiThreading.WebScraper;
using Engine.MultiThreading.WebScraper.Filters;
using Engine.MultiThreading.WebScraper.Search;
using Keywords;
using SessionStorage;
using Xunit;

namespace WebScraper.Tests
{
	[Collection( "Session database" )]
	public class SessionModelTests : IDisposable
	{
		private readonly string folder = Path.Combine( Path.GetTempPath(), "wsmodel_" + Guid.NewGuid().ToString( "N" ) );

		public SessionModelTests()
		{
			WebScraperEngine.DataFolder = folder;
			Directory.CreateDirectory( folder );
		}

		public void Dispose()
		{
			SessionDatabase.GetConnection().Close();
			SessionDatabase.IsConnected = false;
			Directory.Delete( folder, true );
		}

		private static WebScraperEngine NewSession()
		{
			WebScraperEngine engine = new WebScraperEngine( false );
			engine.Settings["SessionTitle"] = "Shops";
			engine.Settings["StartUrl"] = "http://127.0.0.1/shop";
			engine.Settings["UrlDepth"] = Consts.UrlDepth.Depth2;
			engine.Settings["UrlDepthType"] = Consts.UrlDepthType.PagesAndOffsite;
			engine.Settings["FixedNumberOfPages"] = 7;
			engine.Settings["IsSearchPhone"] = true;
			UrlFilter urlFilter = new UrlFilter();
			urlFilter.ExcludeTheseSites.Add( "ads.example" );
			engine.Settings["UrlFilter"] = urlFilter;
			EmailFilter emailFilter = new EmailFilter { IsExceptMailServices = true };
			emailFilter.ExceptMailServices.Add( "mail.example" );
			engine.Settings["EmailFilter"] = emailFilter;
			SearchCustomDataCollection custom = new SearchCustomDataCollection();
			SearchCustomData price = custom.AppendCustomData();
			price.DataName = "Price";
			price.DataStarts = "<b>";
			price.DataEnds = "</b>";
			engine.Settings["IsSearchCustomData"] = true;
			engine.Settings["SearchCustomDataCollection"] = custom;
			// InitSessionData is what fills DataTree, and the round-trip test checks its nodes.
			engine.InitSessionData();
			return engine;
		}

		[Fact]
		public void EverySettingGoesToXmlAndBack()
		{
			WebScraperEngine engine = NewSession();
			WebScraperEngine loaded = new WebScraperEngine( false );
			loaded.SetXml( engine.GetXml() );

			// Every known setting the engine holds is compared, except DataTree, which is checked
			// on its own below.
			foreach ( string name in SessionSettingTable.Names.Where( n => engine.Settings.Contains( n ) && n != "DataTree" ) )
			{
				object expected = engine.Settings[name];
				object actual = loaded.Settings[name];
				// Filters and the custom-data collection are compared only by type here; their
				// contents are checked after the loop.
				if ( expected is Filter || expected is SearchCustomDataCollection )
				{
					Assert.Equal( expected.GetType(), actual.GetType() );
				}
				else
				{
					Assert.Equal( expected, actual );
				}
			}
			Assert.Equal( new[] { "ads.example" }, ( ( UrlFilter )loaded.Settings["UrlFilter"] ).ExcludeTheseSites );
			Assert.Equal( new[] { "mail.example" }, ( ( EmailFilter )loaded.Settings["EmailFilter"] ).ExceptMailServices );
			Assert.True( ( ( EmailFilter )loaded.Settings["EmailFilter"] ).IsExceptMailServices );
			Assert.Equal( "<b>", ( ( SearchCustomDataCollection )loaded.Settings["SearchCustomDataCollection"] ).SearchCustomDataList.Single().DataStarts );
			List<ParsedText> tree = ( List<ParsedText> )loaded.Settings["DataTree"];
			// The tree holds email, phone and a Price_Prepare node, and that node has Price as its
			// single child.
			Assert.Equal( new[] { "Email", "Phone", "Price_Prepare" }, tree.Select( p => p.Expression.Name ) );
			Assert.Equal( "Price", tree[2].Childs.Single().Expression.Name );
		}

		[Fact]
		public void AStoredSessionLoadsByIdAndASessionFileIntoANewEngine()
		{
			WebScraperEngine engine = NewSession();
			WebScraperEngine reader = new WebScraperEngine( false );
			// GetSessionData with an empty SessionInfo runs before InsertSession, as in the editor
			// tests.
			reader.GetSessionData( new SessionInfo() );
			int id = SessionDatabase.InsertSession( "Shops" );
			DateTime started = new DateTime( 2026, 5, 1, 8, 0, 0 );
			SessionDatabase.SaveSession( new SessionInfo { Id = id, SessionId = id, SessionGroup = "Default", SessionTitle = "Shops",
				SessionData = engine.GetXml(), DateTimeStarted = started, DateTimeStopped = started.AddHours( 1 ) } );

			// Loading by id fills ActiveSessionInfo's times and sets the SessionId setting to the
			// id.
			reader.LoadSession( id );
			Assert.Equal( started, reader.ActiveSessionInfo.DateTimeStarted );
			Assert.Equal( started.AddHours( 1 ), reader.ActiveSessionInfo.DateTimeStopped );
			Assert.Equal( "http://127.0.0.1/shop", reader.Settings["StartUrl"] );
			Assert.Equal( id, reader.Settings["SessionId"] );

			string file = Path.Combine( folder, "session.xml" );
			File.WriteAllText( file, engine.GetXml() );
			WebScraperEngine fromFile = new WebScraperEngine( false );
			fromFile.SetXml( File.ReadAllText( file ) );
			Assert.Equal( Consts.UrlDepth.Depth2, fromFile.Settings["UrlDepth"] );
			Assert.Equal( 7, fromFile.Settings["FixedNumberOfPages"] );
		}

		[Fact]
		public void TheTreeFindsEmailsAndPhonesWithTheEmailFilterApplied()
		{
			EmailFilter emailFilter = new EmailFilter { IsExceptMailServices = true, IsNoDuplicateDomains = true };
			emailFilter.ExceptMailServices.Add( "freemail" );
			// Only the email filter carries settings here; the phone and URL filters are defaults.
			List<ParsedText> tree = WebScraperEngine.BuildParsedTextTree( true, emailFilter, new FaxPhoneFilter(), new UrlFilter(), false, false, false, true, false, false, false, false, false, "" );
			string page = "<p>sales@shop.example, joe@freemail.example, info@shop.example</p><p>Phone: +1 (555) 123-4567</p><p>Fax: 555 765 4321</p>";

			Assert.Equal( new[] { "sales@shop.example", "joe@freemail.example" }, tree[0].Parse( page ).Select( m => m.Value ) );
			// The second node matches only the phone line; the fax number does not appear in its
			// results.
			Assert.Equal( new[] { "+1 (555) 123-4567" }, tree[1].Parse( page ).Select( m => m.Value ) );
		}

		[Fact]
		public void SearchEngineUrlsGoThroughEveryKeywordAndEnabledEngineThenEnd()
		{
			string file = WebScraperEngine.SearchEnginesFileForSession( Guid.NewGuid().ToString() );
			// Each line gives braced fields ending in Enabled or Disabled; the disabled engine
			// must never be used.
			File.WriteAllText( file, "{Local} {One} {http://127.0.0.1/one?q={SEARCH_KEYWORD}} {Enabled}\r\n" +
				"{Local} {Off} {http://127.0.0.1/off?q={SEARCH_KEYWORD}} {Disabled}\r\n" +
				"{Local} {Two} {http://127.0.0.1/two?q={SEARCH_KEYWORD}} {Enabled}\r\n" );
			SearchEngines engines = new SearchEngines { FileWithEngines = file };
			engines.Init();
			engines.Load();
			// The two keywords are separated by a newline.
			DefaultSearchEngineUrlEmitter emitter = new DefaultSearchEngineUrlEmitter( new KeywordGenerator( "red" + Environment.NewLine + "blue", -1, false, false, false, false ), -1, engines );

			List<string> urls = new List<string>();
			// Each call returns the next batch of URLs, and an empty array marks the end.
			for ( string[] next = emitter.EmitSearchEngineUrls(); next.Length > 0; next = emitter.EmitSearchEngineUrls() )
			{
				urls.AddRange( next );
			}
			// URLs go keyword by keyword, each through every enabled engine in file order, and the
			// disabled engine never appears.
			Assert.Equal( new[] { "http://127.0.0.1/one?q=red", "http://127.0.0.1/two?q=red", "http://127.0.0.1/one?q=blue", "http://127.0.0.1/two?q=blue" }, urls );
		}
	}
}
