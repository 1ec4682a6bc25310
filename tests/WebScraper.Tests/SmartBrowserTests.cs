/*
 * Drives BrowserForm without a page engine. The tests set the form's private fields to the picks a
 * loaded page would produce, and call its private methods by reflection. One test opens the
 * browser from the custom data editor through CustomDataEditorTests.Edit and checks the
 * expressions it hands back. The others create a bare form and check colour names, end-pattern
 * optimising, price parsing and match collection. Closing, Invoke, Get, Set and ColorName wrap the
 * reflection calls.
 */
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Engine.MultiThreading.Web.Expressions;
using Engine.MultiThreading.WebScraper;
using Engine.MultiThreading.WebScraper.GUI.Controls;
using SmartBrowser;
using Xunit;

namespace WebScraper.Tests
{
	/// <summary>
	/// The smart browser without a page engine: what it does on the page's text.
	/// </summary>
	[Collection( "Session database" )]
	public class SmartBrowserTests
	{
		/// <summary>
		/// Three list items: one holds a &lt;b&gt; tag and one an &amp;amp; entity, so the raw
		/// matches differ from the plain texts set as textArr.
		/// </summary>
		private const string Page = "<ul>\n<li class=\"item\"><b>Apple</b> pie</li>\n<li class=\"item\">Pear &amp; plum</li>\n<li class=\"item\">Fig</li>\n</ul>\n";

		[Fact]
		public void BrowserOpensOnTheEditorsPageAndOptimisedExpressionsComeBackIntoTheEditor()
		{
			SearchCustomData item = new SearchCustomData( "Fruit" );
			CustomDataEditorTests.Edit( item, form =>
			{
				// The form's page is Page, passed as Edit's last argument, and the browser opens
				// on that same HTML.
				CustomDataEditorTests.Find<Button>( form, "btnSmartBrowser" ).PerformClick();
				BrowserForm browser = (BrowserForm)Application.OpenForms["BrowserForm"];
				Assert.True( browser.Visible );
				Assert.Equal( Page, browser.WdeHtml );
				Assert.EndsWith( "Fruit", browser.Text );

				// The start and end around the two picked items and the texts of all three found
				// (picking them needs a page engine).
				Set( browser, "totalStrMem", Regex.Escape( "<ul>\n<li class=\"item\">" ) );
				Set( browser, "endStr", Regex.Escape( "</li>" ) );
				Set( browser, "textArr", new[] { "Apple pie", "Pear & plum", "Fig" } );

				// The log shows without a page document; an application exit closes it, a user's close hides it.
				browser.showLogs_Click( null, null );
				BrowserLogForm log = (BrowserLogForm)Get( browser, "browserFormLog" );
				Assert.True( log.Visible );
				Assert.False( Closing( log, CloseReason.ApplicationExitCall ) );
				Assert.True( Closing( log, CloseReason.UserClosing ) );
				// The equals button hands the expressions to the editor and hides the browser.
				browser.equalBut_Click( null, null );

				Assert.False( browser.Visible );
				RegularExpressionControl editor = form.regularExpressionControl;
				// The editor's starts and ends, turned into a block regex, must find all three
				// items. Group 1 holds the raw HTML between them, markup and entity included.
				Regex found = new Regex( RegularExpression.GenerateBlockRegexText( editor.DataStarts, editor.DataEnds, editor.IsMatchCase, editor.IsMatchNewLine ) );
				Assert.Equal( new[] { "<b>Apple</b> pie", "Pear &amp; plum", "Fig" }, found.Matches( Page ).Cast<Match>().Select( m => m.Groups[1].Value ) );
				form.Close();
			}, Page );
		}

		[Fact]
		public void HighlightColoursAreNamedAsThePagesStyleTakesThem()
		{
			using ( BrowserForm browser = new BrowserForm() )
			{
				Panel light = CustomDataEditorTests.Find<Panel>( browser, "lightColorPanel" );
				light.BackColor = Color.FromArgb( 128, 255, 128 );
				// An unnamed colour comes back as lowercase #rrggbb: 128, 255, 128 gives 80, ff,
				// 80. A known colour comes back by its name.
				Assert.Equal( "#80ff80", ColorName( browser, "1" ) );
				light.BackColor = Color.Cyan;
				Assert.Equal( "Cyan", ColorName( browser, "1" ) );
			}
		}

		[Fact]
		public void EndPatternKeepsItsEscapesAndTheLogAndProgressBarTakeWhatComesWithoutAnEditor()
		{
			using ( BrowserForm browser = new BrowserForm() )
			{
				Set( browser, "totalStrMem", Regex.Escape( "<p>" ) );
				Set( browser, "endStr", Regex.Escape( ".</p>" ) );
				Set( browser, "textArr", new[] { "Apple", "Pear", "Fig" } );
				// Every item text is followed by ".</p>", and the optimised end is cut to just the
				// escaped dot. The expected "\." shows the escape is kept rather than left as a
				// bare ".".
				Invoke( browser, "RegExprOptimEndStr", false, "<p>Apple.</p><p>Pear.</p><p>Fig.</p>" );
				Assert.Equal( @"\.", Get( browser, "endStr" ) );

				// The browser reports -1 when a download ends; no editor is open to synchronize with.
				Invoke( browser, "webBrowser1_ProgressChanged", null, new WebBrowserProgressChangedEventArgs( -1, 100 ) );
				( (BrowserLogForm)Get( browser, "browserFormLog" ) ).cbSynchronize.Checked = true;
			}
		}

		/// <summary>
		/// Calls the protected Form.OnFormClosing so the form's own closing handlers run, then
		/// reports whether they cancelled the close.
		/// </summary>
		private static bool Closing( Form form, CloseReason reason )
		{
			FormClosingEventArgs e = new FormClosingEventArgs( reason, false );
			typeof( Form ).GetMethod( "OnFormClosing", BindingFlags.NonPublic | BindingFlags.Instance ).Invoke( form, new object[] { e } );
			return e.Cancel;
		}

		private static void Invoke( object target, string method, params object[] args )
		{
			// Looks up a non-public instance method by the runtime types of the arguments. A null
			// argument is matched as object, which suits event handlers' sender parameters. A
			// method that is not found leaves null and throws NullReferenceException.
			target.GetType().GetMethod( method, BindingFlags.NonPublic | BindingFlags.Instance, null, args.Select( a => a == null ? typeof( object ) : a.GetType() ).ToArray(), null ).Invoke( target, args );
		}

		/// <summary>
		/// A misspelled field name makes GetField return null and the call throw
		/// NullReferenceException.
		/// </summary>
		private static object Get( object target, string field )
		{
			return target.GetType().GetField( field, BindingFlags.NonPublic | BindingFlags.Instance ).GetValue( target );
		}

		[Fact]
		public void PricesAreReadWithTheirDecimalsAndItemsFoundAfterTagsWithRegexCharacters()
		{
			using ( BrowserForm browser = new BrowserForm() )
			{
				CultureInfo culture = Thread.CurrentThread.CurrentCulture;
				// Using the invariant culture makes the result independent of the machine's
				// culture. The finally block restores the original culture.
				Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
				try
				{
					MethodInfo convert = typeof( BrowserForm ).GetMethod( "StringToDecimalConvert", BindingFlags.NonPublic | BindingFlags.Instance );
					// "1,234.50 $" reads 1234.5 with the comma as a thousands mark. "12,5 €" reads
					// 12.5 with the comma as the decimal mark. "5 $" reads 5.
					Assert.Equal( new[] { 1234.5m, 12.5m, 5m }, new[] { "1,234.50 $", "12,5 €", "5 $" }.Select( p => (decimal)convert.Invoke( browser, new object[] { p } ) ) );
				}
				finally
				{
					Thread.CurrentThread.CurrentCulture = culture;
				}

				// Highlighting looks up the tag before each match, here one whose title holds a '('.
				MethodInfo match = typeof( BrowserForm ).GetMethod( "DynMatchColl", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof( string ), typeof( string ), typeof( string ), typeof( string ), typeof( string[] ), typeof( bool ).MakeByRefType() }, null );
				match.Invoke( browser, new object[] { "<p title=\"a(b\">Apple</p><p title=\"a(b\">Pear</p>", "\">", "", "</p>", null, true } );
				// The tag before each item has '(' in its title. Apple and Pear both come back, so
				// that character did not break the pattern.
				Assert.Equal( new[] { "Apple", "Pear" }, (string[])Get( browser, "textArr" ) );
			}
		}

		private static string ColorName( BrowserForm browser, string type )
		{
			MethodInfo getColorName = typeof( BrowserForm ).GetMethod( "GetColorName", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof( string ) }, null );
			return (string)getColorName.Invoke( browser, new object[] { type } );
		}

		private static void Set( object target, string field, object value )
		{
			target.GetType().GetField( field, BindingFlags.NonPublic | BindingFlags.Instance ).SetValue( target, value );
		}
	}
}
