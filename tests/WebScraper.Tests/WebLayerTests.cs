/*
 * Tests the web layer below the scraping engine. WebPageData downloads against a short-lived local
 * listener, checking state, cookie, charset, title, sizes and the saved body. Block and data regex
 * generation is checked against case and newline options. A parent ParsedText is run with a child
 * expression. ProxyServers is taken through import, save, load, find and remove.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Engine.MultiThreading.Web;
using Engine.MultiThreading.Web.Expressions;
using Engine.MultiThreading.Web.Model.Proxy;
using Engine.MultiThreading.Web.Model.Requester;
using Engine.MultiThreading.WebScraper;
using Xunit;
using HttpStatusCode = Engine.MultiThreading.Web.Model.Requester.HttpStatusCode;

namespace WebScraper.Tests
{
	public class WebLayerTests
	{
		[Fact]
		public void PageIsDownloadedWithItsTextCharsetSizeAndStatusAndTheUrlsCookie()
		{
			TcpListener probe = new TcpListener( IPAddress.Loopback, 0 );
			probe.Start();
			string root = "http://127.0.0.1:" + ( (IPEndPoint)probe.LocalEndpoint ).Port + "/";
			probe.Stop();
			// The body is encoded in windows-1251, and the response's Content-Type gives no
			// charset, so the charset can only come from the page's meta tag.
			byte[] page = Encoding.GetEncoding( "windows-1251" ).GetBytes( "<html><head><meta charset=\"windows-1251\"><title>Цена</title></head><body>Чай</body></html>" );
			string cookieSent = null;
			using ( HttpListener listener = new HttpListener() )
			{
				listener.Prefixes.Add( root );
				listener.Start();
				new Thread( () =>
				{
					// The listener answers exactly two requests, /page and /none, then the thread
					// ends.
					for ( int i = 0; i < 2; i++ )
					{
						HttpListenerContext context = listener.GetContext();
						if ( context.Request.Url.AbsolutePath == "/page" )
						{
							// AddCookieToUrl attaches "sid=7" to the URL; the assertion below
							// expects it to arrive as the Cookie header.
							cookieSent = context.Request.Headers["Cookie"];
							context.Response.ContentType = "text/html";
							context.Response.OutputStream.Write( page, 0, page.Length );
						}
						else
						{
							context.Response.StatusCode = 404;
						}
						context.Response.Close();
					}
				} ).Start();

				WebPageData data = new WebPageData();
				data.WebPageInfo.Download( HTTPUtils.AddCookieToUrl( root + "page", "sid=7" ), string.Empty, 1, null );
				WebPageData missing = new WebPageData();
				missing.WebPageInfo.Download( root + "none", string.Empty, 1, null );

				Downloader downloader = data.WebPageInfo.Downloader;
				Assert.Equal( HttpStatusCode.Done, data.WebPageInfo.StateDescription );
				Assert.Equal( "sid=7", cookieSent );
				Assert.Equal( "Цена", downloader.Title );
				Assert.Equal( "windows-1251", downloader.CharacterSet );
				Assert.Equal( page.Length, downloader.Size );
				Assert.Equal( page.Length, downloader.DownloadedSize );
				string charset = downloader.CharacterSet;
				using ( FileStream body = File.OpenRead( downloader.FileName ) )
				{
					// Decoding the saved file with the detected charset gives back the Cyrillic
					// body unchanged.
					Assert.Contains( "<body>Чай</body>", HTTPUtils.GetHtmlPageFromStream( body, 65536, ref charset, true ) );
				}
				File.Delete( downloader.FileName );
				// The 404 for /none becomes the "NotFound" state, and its download file still
				// exists to be deleted.
				Assert.Equal( "NotFound", missing.WebPageInfo.StateDescription );
				File.Delete( missing.WebPageInfo.Downloader.FileName );
			}

			// The using block has disposed the listener, so nothing listens on the port and the
			// download fails with ConnectFailure and a non-empty message.
			WebPageData refused = new WebPageData();
			refused.WebPageInfo.Download( root + "page", string.Empty, 1, null );
			Assert.Equal( "ConnectFailure", refused.WebPageInfo.StateDescription );
			Assert.NotEqual( string.Empty, refused.WebPageInfo.ErrorMessage );
		}

		[Fact]
		public void BlockAndDataExpressionsFollowMatchCaseAndNewLine()
		{
			string page = "<td class=a>Tea</td> <TD>Cake\r\npie</TD> <td>Jam</th>";
			Func<string, string[]> find = pattern =>
			{
				List<string> items = new List<string>();
				foreach ( Match match in Regex.Matches( page, pattern ) )
				{
					items.Add( match.Groups[1].Value );
				}
				return items.ToArray();
			};
			// '*' in the start works as a wildcard across " class=a" and '|' in the end gives
			// alternatives, so Jam's "</th>" also ends a block. Ignoring case and allowing
			// newlines finds all three items.
			Assert.Equal( new[] { "Tea", "Cake\r\npie", "Jam" }, find( RegularExpression.GenerateBlockRegexText( "<td*>", "</td>|</th>", false, true ) ) );
			// Matching case skips the <TD> block.
			Assert.Equal( new[] { "Tea", "Jam" }, find( RegularExpression.GenerateBlockRegexText( "<td*>", "</td>|</th>", true, true ) ) );
			// Without newline matching, "Cake\r\npie" cannot span its line break.
			Assert.Equal( new[] { "Tea", "Jam" }, find( RegularExpression.GenerateBlockRegexText( "<td*>", "</td>|</th>", false, false ) ) );
			// The '(' is taken literally; as a regex group it would be unbalanced and throw. No
			// "<td>(" occurs in the page, so nothing is found.
			Assert.Empty( find( RegularExpression.GenerateBlockRegexText( "<td>(", "</td>", false, true ) ) );

			// "c*e" matches "Cake…" only with case ignored. "k*p" needs newline matching, because
			// k and p lie on different lines.
			Assert.Matches( RegularExpression.GenerateDataRegexText( "c*e", false, true ), "Cake\r\npie" );
			Assert.DoesNotMatch( RegularExpression.GenerateDataRegexText( "c*e", true, true ), "Cake\r\npie" );
			Assert.DoesNotMatch( RegularExpression.GenerateDataRegexText( "k*p", false, false ), "Cake\r\npie" );
		}

		[Fact]
		public void ChildExpressionExtractsItsMatchesInsideEachParentMatch()
		{
			SearchCustomData item = new SearchCustomData( "Price" );
			item.DataStarts = "<div class=item>";
			item.DataEnds = "</div>";
			item.DataContains = @"\d+";
			// The parent regex, named DataName + "_Prepare", cuts out each div block. Its child
			// runs DataContains, \d+, inside each parent match.
			ParsedText parent = new ParsedText( new RegularExpression( item.DataName + "_Prepare", item.DataBlockAsRegExp ), true, false, item.IsRemoveHtmlTags, false, null, true );
			parent.Childs.Add( new ParsedText( new RegularExpression( item.DataName, item.ContainsAsRegExp ), false, false, false, false, null, true ) );

			List<ParsedMatch> found = parent.Parse( "<DIV class=item>Tea <i>12</i> or 3</DIV> 5 <div class=item>Cake 7</div>" );

			// The parent matches <DIV> regardless of case, and each removed tag leaves a space,
			// giving "Tea  12  or 3" with doubled spaces. The 5 between the blocks belongs to no
			// parent and is not found.
			Assert.Equal( new[] { "Tea  12  or 3", "Cake 7" }, found.ConvertAll( m => m.Value ).ToArray() );
			Assert.Equal( new[] { "12", "3" }, found[0].Childs.ConvertAll( m => m.Value ).ToArray() );
			Assert.Equal( new[] { "7" }, found[1].Childs.ConvertAll( m => m.Value ).ToArray() );
			// Child matches carry the item's DataName, not the parent's "_Prepare" name.
			Assert.Equal( "Price", found[1].Childs[0].Name );
		}

		[Fact]
		public void ProxiesAreImportedSavedLoadedFoundAndRemoved()
		{
			string file = Path.Combine( Path.GetTempPath(), Guid.NewGuid().ToString( "N" ) + ".txt" );
			string csv = file + ".csv";
			// The CSV file has a header row, one proxy row and a blank line. Only gamma is
			// expected from it.
			File.WriteAllLines( csv, new[] { "host;port;user;password", "gamma.invalid;3128;ann;secret", "" } );
			try
			{
				ProxyServers proxies = new ProxyServers();
				proxies.FileWithProxyServers = file;
				// No proxy file exists yet, so Init and Load start from an empty list.
				proxies.Init();
				proxies.Load();
				// Three hosts result: alpha's second line with port 9090 leaves the first port,
				// 8080, in place, and "no port" adds nothing.
				proxies.ImportFromLines( new[] { "alpha.invalid:8080", "beta.invalid:80", "alpha.invalid:9090", "no port" } );
				proxies.ImportFromCSVFile( csv );
				proxies.FindByHost( "beta.invalid" ).IsEnabled = false;
				// Saving after disabling beta lets the reload below show that the enabled flag
				// survives the file round trip.
				proxies.Save();

				ProxyServers loaded = new ProxyServers();
				loaded.FileWithProxyServers = file;
				loaded.Init();
				loaded.Load();
				Assert.Equal( new[] { "alpha.invalid", "beta.invalid", "gamma.invalid" }, new List<ProxyServer>( loaded.GetAllProxies() ).ConvertAll( p => p.Host ).ToArray() );
				Assert.Equal( "8080", loaded.FindByHost( "alpha.invalid" ).Port );
				Assert.False( loaded.FindByHost( "beta.invalid" ).IsEnabled );
				ProxyServer gamma = loaded.FindByHost( "gamma.invalid" );
				Assert.Equal( new[] { "3128", "ann", "secret" }, new[] { gamma.Port, gamma.UserName, gamma.Password } );
				Assert.True( gamma.IsEnabled );

				// Removing two of the three proxies leaves only beta.
				loaded.Remove( new List<ProxyServer> { loaded.FindByHost( "alpha.invalid" ), gamma } );
				Assert.Null( loaded.FindByHost( "alpha.invalid" ) );
				Assert.Single( loaded.GetAllProxies() );
			}
			finally
			{
				File.Delete( file );
				File.Delete( csv );
			}
		}
	}
}
