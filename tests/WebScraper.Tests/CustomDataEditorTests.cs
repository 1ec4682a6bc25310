/*
 * Drives the custom-data editor through the main window and checks what it writes back into the
 * session. Edit starts the main form, puts one item into the session control's custom data and
 * presses the Edit button. An Application.Idle handler then waits for the editor to show, loads a
 * page served by TestSite, waits for its text and runs the test's steps. Any exception raised in
 * those steps is held and rethrown once the press returns. Find, Type and WaitFor are shared with
 * the other test classes, which poll the UI with WaitFor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Engine.MultiThreading.WebScraper;
using Engine.MultiThreading.WebScraper.GUI;
using Engine.MultiThreading.WebScraper.GUI.Controls;
using Engine.MultiThreading.WebScraper.GUI.Forms;
using Engine.MultiThreading.WebScraper.Search;
using MSHTML;
using Xunit;

namespace WebScraper.Tests
{
	/// <summary>
	/// Tests in one xUnit collection never run in parallel, and these share static state such as
	/// CurrentSessionForm.CurrentDataName and the session database.
	/// </summary>
	[Collection( "Session database" )]
	public class CustomDataEditorTests
	{
		/// <summary>
		/// Three list items, so the markers &lt;li&gt; and &lt;/li&gt; give three matches: apple,
		/// pear and plum.
		/// </summary>
		private const string Page = "<ul>\n<li>apple</li>\n<li>pear</li>\n<li>plum</li>\n</ul>\n";

		[Fact]
		public void EditorTriesTheMarkersOnTheTestPageAndOkWritesThemIntoTheSessionsCustomData()
		{
			SearchCustomData item = new SearchCustomData( "Fruit" );
			SearchCustomData stored = Edit( item, form =>
			{
				RegularExpressionControl editor = form.regularExpressionControl;
				Assert.Same( editor, form.Controls["RegularExpressionControl"] );
				// While the editor is open, the main form's static name holds the edited item's
				// name; after OK it is cleared again.
				Assert.Equal( "Fruit", CurrentSessionForm.CurrentDataName );
				Assert.Equal( Page, editor.edtText.Text );

				Type( editor, "edtCustomDataStarts", "<li>" );
				Type( editor, "edtCustomDataEnds", "</li>" );
				// The caption is updated after the markers change, so it is polled while messages
				// are pumped; "selected 1" is apple.
				WaitFor( () => Find<GroupBox>( editor, "gbText" ).Text.EndsWith( "(3 matches, selected 1)" ) );
				// Selecting "pear" by hand (its index in Page, length 4) leaves the match counter
				// at 1.
				editor.edtText.Select( Page.IndexOf( "pear" ), 4 );
				// Mono drops the back colour when the caret's is reset after painting; the text colour stays.
				Assert.Equal( ColorManager.InvertColor( ColorManager.MiddleLightColor ), editor.edtText.SelectionColor );

				// Next therefore goes from match 1 to match 2, which is pear, then to plum (3);
				// Prev comes back to pear (2), as the caption shows.
				Find<Button>( editor, "btnNext" ).PerformClick();
				Assert.Equal( "pear", editor.edtText.SelectedText );
				Find<Button>( editor, "btnNext" ).PerformClick();
				Find<Button>( editor, "btnPrev" ).PerformClick();
				Assert.Equal( "pear", editor.edtText.SelectedText );
				Assert.EndsWith( "(3 matches, selected 2)", Find<GroupBox>( editor, "gbText" ).Text );

				// A repaint in other colours keeps the three matches: Next stops at the last.
				Color normal = ColorManager.LightNormalColor;
				// The colour is changed only for this one repaint and then restored, so later
				// tests see the usual colour.
				ColorManager.LightNormalColor = Color.Red;
				editor.SetColors();
				ColorManager.LightNormalColor = normal;
				// From match 2, the first click reaches plum and the other three leave it
				// selected.
				for ( int i = 0; i < 4; i++ )
				{
					Find<Button>( editor, "btnNext" ).PerformClick();
				}
				Assert.Equal( "plum", editor.edtText.SelectedText );
				// OK is on the form, not on the editor control; it copies the markers into the
				// item.
				Find<Button>( form, "btnOK" ).PerformClick();
			} );

			// The "contains" marker was never typed, so it is stored as an empty string.
			Assert.Equal( new[] { "<li>", "", "</li>" }, new[] { stored.DataStarts, stored.DataContains, stored.DataEnds } );
			Assert.True( stored.IsChanged );
			Assert.Equal( "", CurrentSessionForm.CurrentDataName );
		}

		[Fact]
		public void MarkersThatMatchNothingShowNoMatchesAndNoError()
		{
			// The page has no table cells, so these preset markers match nothing.
			SearchCustomData item = new SearchCustomData( "Cell" );
			item.DataStarts = "<td>";
			item.DataEnds = "</td>";
			SearchCustomData stored = Edit( item, form =>
			{
				RegularExpressionControl editor = form.regularExpressionControl;
				WaitFor( () => Find<GroupBox>( editor, "gbText" ).Text.EndsWith( "(no matches)" ) );
				Assert.False( Find<Button>( editor, "btnNext" ).Enabled );
				// Closing without OK must leave the item unchanged, which the check after Edit
				// confirms.
				form.Close();
			} );

			Assert.False( stored.IsChanged );
		}

		[Fact]
		public void APageLoadedWhileAnotherStillLoadsIsTheOneShown()
		{
			Edit( new SearchCustomData( "Page" ), form =>
			{
				using ( TestSite site = new TestSite() )
				{
					// The slow page is answered after a delay of 1000 (presumably milliseconds),
					// so it arrives after the fast one even though it was requested first.
					site.Pages["/slow"] = "slow page";
					site.Delays["/slow"] = 1000;
					site.Pages["/fast"] = "fast page";
					RegularExpressionControl editor = form.regularExpressionControl;
					editor.GoToSmartBrowserUrl = site.Root + "slow";
					editor.GoToSmartBrowserUrl = site.Root + "fast";
					WaitFor( () => editor.edtText.Text == "fast page" );
					// Messages are pumped for 2 seconds, longer than the slow page's delay, so a
					// late slow response that overwrote the text would fail the assertion below.
					DateTime end = DateTime.Now.AddSeconds( 2 );
					while ( DateTime.Now < end )
					{
						Application.DoEvents();
						Thread.Sleep( 20 );
					}
					Assert.Equal( "fast page", editor.edtText.Text );
					form.Close();
				}
			} );
		}

		[Fact]
		public void VisualBuilderFindsTheItemsLikeTheSelectionAndItsExpressionTakesTheValue()
		{
			// Markup with brackets and parentheses is matched as written, and the match, though its
			// text is also the first item's, becomes the second selection.
			Element first = new Element( "LI", null, "In stock", "In stock <img src=\"ok.png\" alt=\"(ok)\">" );
			// Same text and markup as the first item, so the first item's capture must be told
			// apart from it only by being the selection itself.
			Element second = new Element( "LI", null, "In stock", "In stock <img src=\"ok.png\" alt=\"(ok)\">" );
			Element list = new Element( "UL", null, "In stock In stock", "", first, second );
			CapturedText other = null;
			// The similar items are searched under the common parent; only the second is returned,
			// and the ref argument is set to a capture whose parent is the second item.
			Assert.Equal( new[] { second }, CapturedText.GetAllSimilarTextInsideOfCommonParent( list, new CapturedText( "In stock", first.innerHTML, first ), ref other ) );
			Assert.Same( second, other.ParentElement );

			// An item with only an image is taken like the others.
			first = new Element( "LI", null, "Fish & chips", "<b>Fish</b> &amp; chips", new Element( "B", null, "Fish", "Fish" ) );
			// The second item has no text, only an image child.
			second = new Element( "LI", null, null, "<img src=\"cup.png\">", new Element( "IMG", null, null, null ) );
			// A leading item with class name "head" sits before the two; the result again holds
			// only the image-only item.
			list = new Element( "UL", null, "Menu Fish & chips", "", new Element( "LI", "head", "Menu", "Menu" ), first, second );
			other = null;
			Assert.Equal( new[] { second }, CapturedText.GetAllSimilarTextInsideOfCommonParent( list, new CapturedText( "Fish & chips", first.innerHTML, first ), ref other ) );

			// The builder's pattern puts the text between the start and end markers into a group
			// named "value": on "<p><b>Tea</b> 12</p>" that is "Tea".
			Regex expression = new Regex( new VisualExpressionBuilderResult( "<b>", "</b>" ).RegexPattern );
			Assert.Equal( "Tea", expression.Match( "<p><b>Tea</b> 12</p>" ).Groups["value"].Value );
		}

		/// <summary>
		/// An element as the page engine gives it; the members the visual builder does not use are empty.
		/// </summary>
		private class Element : IHTMLElement, IHTMLElementCollection
		{
			/// <summary>
			/// Backs both the children collection and enumeration, so one object serves as element
			/// and as its own children list.
			/// </summary>
			private readonly List<Element> items = new List<Element>();

			/// <summary>
			/// Inner and outer text are the same; outer HTML wraps the markup in the tag, so tag
			/// "LI" and markup "x" give "&lt;LI&gt;x&lt;/LI&gt;". Each child gets this element as
			/// its parent.
			/// </summary>
			public Element( string tag, string className, string text, string html, params Element[] children )
			{
				tagName = tag;
				this.className = className;
				innerText = outerText = text;
				innerHTML = html;
				outerHTML = "<" + tag + ">" + html + "</" + tag + ">";
				foreach ( Element child in children )
				{
					child.parentElement = this;
					items.Add( child );
				}
			}

			/// <summary>
			/// Returns the element itself; as an IHTMLElementCollection it enumerates the child
			/// items and gives their count as length.
			/// </summary>
			public object children => this;
			public string tagName { get; }
			public string className { get; set; }
			public string innerText { get; set; }
			public string innerHTML { get; set; }
			public string outerHTML { get; set; }
			public string outerText { get; set; }
			public IHTMLElement parentElement { get; private set; }
			public int length => items.Count;
			public IEnumerator GetEnumerator() => items.GetEnumerator();
			public object all => null;
			public string id { get; set; }
			public int sourceIndex => 0;
			public int offsetLeft => 0;
			public int offsetTop => 0;
			public IHTMLElement offsetParent => null;
			public IHTMLStyle style => null;
			public object getAttribute( string strAttributeName, int lFlags ) => null;
			public void setAttribute( string strAttributeName, object AttributeValue, int lFlags ) { }
			public bool removeAttribute( string strAttributeName, int lFlags ) => false;
			public void scrollIntoView( object varargStart ) { }
			public object item( object name, object index ) => null;
		}

		/// <summary>
		/// Opens the editor on the item from its tab's Edit button in the main window with custom
		/// data ticked, loads the test page from its URL and runs the steps in the open editor;
		/// returns the session's custom data item after the editor closed.
		/// </summary>
		internal static SearchCustomData Edit( SearchCustomData item, Action<CustomDataEditorForm> steps, string page = Page )
		{
			// Both the served pages and the main window are disposed when the editor has closed
			// and the result has been read.
			using ( TestSite site = new TestSite() )
			using ( CurrentSessionForm main = new CurrentSessionForm() )
			{
				main.Show();
				site.Pages["/list"] = page;
				Exception error = null;
				// Declared before it is assigned, so the handler can unsubscribe itself.
				EventHandler idle = null;
				idle = delegate
				{
					CustomDataEditorForm form = (CustomDataEditorForm)Application.OpenForms["CustomDataEditorForm"];
					// Idle is raised many times before the editor opens; until it is visible the
					// handler does nothing.
					if ( form == null || !form.Visible )
					{
						return;
					}
					// Removed before the steps run, because WaitFor pumps messages and would
					// otherwise raise Idle and re-enter the handler.
					Application.Idle -= idle;
					try
					{
						form.regularExpressionControl.edtUrl.Text = site.Root + "list";
						Find<Button>( form, "btnGo" ).PerformClick();
						WaitFor( () => form.regularExpressionControl.edtText.Text != "" );
						steps( form );
					}
					catch ( Exception e )
					{
						error = e;
						form.Close();
					}
				};
				// Subscribed before the press, since the editor opens during the press and the
				// press does not return until it closes.
				Application.Idle += idle;
				CurrentSessionControl session = Find<CurrentSessionControl>( main, "CurrentSessionControl" );
				SearchCustomDataCollection collection = new SearchCustomDataCollection();
				collection.SearchCustomDataList.Add( item );
				session.CustomDataCollection = collection;
				// Ticking custom data is needed before the Edit button is pressed.
				Find<CheckBox>( session, "chbSearchCustomData" ).Checked = true;
				// A click leaves the focus on the button.
				Control edit = Find<Control>( session, "btnEditCustomData" );
				edit.Focus();
				new SessionEditorTests.Clicker().Press( edit );
				if ( error != null )
				{
					// Rethrowing through ExceptionDispatchInfo keeps the original stack trace of
					// the failing step.
					ExceptionDispatchInfo.Capture( error ).Throw();
				}
				// Single throws unless the session still holds exactly one custom data item.
				return session.CustomDataCollection.SearchCustomDataList.Single();
			}
		}

		internal static void Type( Control editor, string name, string text )
		{
			Control box = Find<Control>( editor, name );
			// The box is focused first, as a user's typing would be.
			box.Focus();
			box.Text = text;
		}

		internal static T Find<T>( Control parent, string name ) where T : Control
		{
			// Searches every nested level and takes the first control with that name; a missing
			// name throws IndexOutOfRangeException and a wrong type throws InvalidCastException.
			return (T)parent.Controls.Find( name, true )[0];
		}

		internal static void WaitFor( Func<bool> condition )
		{
			// Polls every 20 ms for up to 15 seconds, pumping messages between checks so the UI's
			// events and timers run; it fails with "timed out".
			DateTime end = DateTime.Now.AddSeconds( 15 );
			while ( !condition() )
			{
				Assert.True( DateTime.Now < end, "timed out" );
				Application.DoEvents();
				Thread.Sleep( 20 );
			}
		}
	}
}
