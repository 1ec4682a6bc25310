/*
 * UI tests for CurrentSessionControl: saving and loading session files, the filter dialogs, the
 * batch list, the search-engine dialog and a stored session that fails to load. Each test gets its
 * own control and temp data folder, set through the static WebScraperEngine.DataFolder. Press
 * raises Click the way a user's click does, and Find looks up a single child control by name.
 * WithDialog lets a test work with a modal window: a WinForms timer ticks while the modal loop
 * pumps messages, finds the first new visible form and passes it on. Setting copies the control's
 * state into a fresh engine to read one setting. Dispose closes the shared session database
 * connection.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Engine.MultiThreading;
using Engine.MultiThreading.WebScraper;
using Engine.MultiThreading.WebScraper.Filters;
using Engine.MultiThreading.WebScraper.GUI.Controls;
using SessionStorage;
using Xunit;

namespace WebScraper.Tests
{
	[Collection( "Session database" )]
	public class SessionEditorTests : IDisposable
	{
		private readonly string folder = Path.Combine( Path.GetTempPath(), "wsedit_" + Guid.NewGuid().ToString( "N" ) );
		/// <summary>
		/// xUnit creates a new instance for each test, so each test gets a fresh control.
		/// </summary>
		private readonly CurrentSessionControl control = new CurrentSessionControl();

		public SessionEditorTests()
		{
			WebScraperEngine.DataFolder = folder;
			Directory.CreateDirectory( folder );
			// SessionId 0 is the state a failed load is expected to fall back to.
			control.SessionId = 0;
		}

		public void Dispose()
		{
			control.Dispose();
			SessionDatabase.GetConnection().Close();
			SessionDatabase.IsConnected = false;
			Directory.Delete( folder, true );
		}

		/// <summary>
		/// Raises a control's Click as a user's click does.
		/// </summary>
		internal class Clicker : Control
		{
			/// <summary>
			/// InvokeOnClick is protected, so a Control subclass is needed to call it on another
			/// control.
			/// </summary>
			public void Press( Control control ) { InvokeOnClick( control, EventArgs.Empty ); }
		}

		private static void Press( Control parent, string name )
		{
			new Clicker().Press( Find( parent, name ) );
		}

		/// <summary>
		/// Runs the call while a timer hands the first window it opens to onDialog; returns that
		/// window's text, or null when none opened.
		/// </summary>
		private static string WithDialog( Action call, Action<Form> onDialog )
		{
			// The forms already open are recorded first so that only a window the call opens is
			// taken.
			Form[] before = Application.OpenForms.Cast<Form>().ToArray();
			string text = null;
			// A WinForms timer ticks on the UI thread and only while messages are pumped, which a
			// modal dialog's loop does.
			Timer timer = new Timer { Interval = 100 };
			timer.Tick += delegate
			{
				// Visible is required so a form that exists but is not shown yet is skipped.
				Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault( f => !before.Contains( f ) && f.Visible );
				if ( dialog != null )
				{
					// The timer is stopped first so later ticks during onDialog do not handle the
					// dialog again.
					timer.Stop();
					text = dialog.Text;
					onDialog( dialog );
				}
			};
			timer.Start();
			// The timer is disposed even when call throws, so it cannot fire during later tests.
			try { call(); } finally { timer.Dispose(); }
			return text;
		}

		private static Control Find( Control parent, string name )
		{
			// Single throws when the name matches no control or more than one.
			return parent.Controls.Find( name, true ).Single();
		}

		private T Setting<T>( string name )
		{
			WebScraperEngine engine = new WebScraperEngine( false );
			// The engine receives the control's current values, so the setting read back is what
			// the control would save.
			control.UpdateSessionDataFromCurrentControl( engine );
			return (T)engine.Settings[name];
		}

		[Fact]
		public void ASessionSavedToAFileLoadsBackIntoANewControlWithTheSameSettings()
		{
			control.StartUrl = "http://127.0.0.1:1/shop";
			control.Depth = Consts.UrlDepth.Depth2;
			control.IsSearchPhone = true;
			control.IsSearchEmail = false;
			control.IsSearchCustomData = true;
			// The text boxes are reached by name and filled directly.
			Find( control, "edtStarts" ).Text = "<b>";
			Find( control, "edtEnds" ).Text = "</b>";
			string saved = Path.Combine( folder, "s.xml" );
			control.SaveCurrentSessionToFiles( saved, new string[] { } );

			using ( CurrentSessionControl loaded = new CurrentSessionControl() )
			{
				loaded.LoadCurrentSessionFromFile( saved );
				// Title and result file name are both taken from the file name "s".
				Assert.Equal( "s", loaded.Title );
				Assert.Equal( "s", loaded.ResultFileName );
				string again = Path.Combine( folder, "again.xml" );
				loaded.SaveCurrentSessionToFiles( again, new string[] { } );
				// The three settings a file load gives new values are removed, and everything else
				// must match byte for byte.
				Assert.Equal( Settings( saved ), Settings( again ) );
				Assert.Equal( "http://127.0.0.1:1/shop", loaded.StartUrl );
			}
		}

		[Fact]
		public void ClickingTheCustomDataExpressionsOpensNoFileDialog()
		{
			control.IsSearchCustomData = true;
			// Null means the press opened no new window; if one did open, the handler closes it so
			// the test does not hang.
			Assert.Null( WithDialog( () => Press( control, "searchCustomDataCollectionControl" ), f => f.Close() ) );
		}

		/// <summary>
		/// Opens a filter dialog with its button, lets edit read and change the filter control, and
		/// closes the dialog with the named button.
		/// </summary>
		private void FilterDialog( string button, Action<Control> edit, string close )
		{
			// The dialog's first control is the filter editor handed to edit.
			Assert.NotNull( WithDialog( () => Press( control, button ), f => { edit( f.Controls[0] ); Press( f, close ); } ) );
		}

		[Fact]
		public void EachFilterDialogWritesItsEditsOnApplyAndCancelLeavesTheFilter()
		{
			control.IsSearchPhone = true;
			string nl = Environment.NewLine;
			// The first round edits each filter and applies it.
			FilterDialog( "btnUrlFilter", f => { Find( f, "edtMustNotContain" ).Text = "p2" + nl + "cart"; ( (RadioButton)Find( f, "rbMatchAllTexts" ) ).Checked = true; }, "btnApply" );
			FilterDialog( "btnEmailFilter", f => { ( (CheckBox)Find( f, "chbRemoveAddressInTheseDomains" ) ).Checked = true; Find( f, "edtRemoveAddressInTheseDomains" ).Text = "spam.test"; }, "btnApply" );
			FilterDialog( "btnPhoneFaxFilter", f => { Find( f, "edtPhoneMustContain" ).Text = "+1"; ( (NumericUpDown)Find( f, "numPhoneDigits" ) ).Value = 7; }, "btnApply" );

			string[] shown = new string[3];
			// The second round records what each dialog shows, then changes it and cancels; those
			// changes must not be kept.
			FilterDialog( "btnUrlFilter", f => { shown[0] = Find( f, "edtMustNotContain" ).Text; Find( f, "edtMustNotContain" ).Text = "x"; ( (RadioButton)Find( f, "rbMatchAnyText" ) ).Checked = true; }, "btnCancel" );
			FilterDialog( "btnEmailFilter", f => { shown[1] = Find( f, "edtRemoveAddressInTheseDomains" ).Text; ( (CheckBox)Find( f, "chbRemoveAddressInTheseDomains" ) ).Checked = false; }, "btnCancel" );
			FilterDialog( "btnPhoneFaxFilter", f => { shown[2] = ( (NumericUpDown)Find( f, "numPhoneDigits" ) ).Value.ToString(); Find( f, "edtPhoneMustContain" ).Text = ""; }, "btnCancel" );

			// Multi-line boxes read back with a newline after each line, and the digit count shows
			// as "7".
			Assert.Equal( new[] { "p2" + nl + "cart" + nl, "spam.test" + nl, "7" }, shown );
			UrlFilter urlFilter = Setting<UrlFilter>( "UrlFilter" );
			// Apply splits the box's text into lines, so "p2" and "cart" become two keywords.
			Assert.Equal( new[] { "p2", "cart" }, urlFilter.MustNotContainsKeywords );
			Assert.True( urlFilter.IsMatchAllTexts && !urlFilter.IsMatchAnyText );
			EmailFilter emailFilter = Setting<EmailFilter>( "EmailFilter" );
			Assert.True( emailFilter.IsRemoveAddressInTheseDomains );
			Assert.Equal( new[] { "spam.test" }, emailFilter.RemoveAddressInTheseDomains );
			FaxPhoneFilter faxPhoneFilter = Setting<FaxPhoneFilter>( "FaxPhoneFilter" );
			Assert.Equal( new[] { "+1" }, faxPhoneFilter.PhoneMustContain );
			Assert.Equal( 7, faxPhoneFilter.PhoneDigitsNumber );
		}

		[Fact]
		public void ToBatchListWritesTheSessionFileIntoTheGroupsBatchFolderAndListsIt()
		{
			control.StartUrl = "http://127.0.0.1:1/";
			control.Title = "Nightly";
			control.Group = "Shops";
			WithDialog( () => control.ToBatchListClick(), f => f.Close() );

			// The session file is named after the title and placed in the group's batch folder.
			string file = Path.Combine( WebScraperEngine.GetBatchFolderIncludeSessionGroup( "Shops" ), "Nightly.xml" );
			WebScraperEngine engine = new WebScraperEngine( false );
			engine.SetXml( File.ReadAllText( file ) );
			Assert.Equal( "http://127.0.0.1:1/", engine.Settings["StartUrl"] );
			Assert.Single( BatchSessions.Items, b => b.FileName == file && b.Group == "Shops" );
			// BatchSessions.Items is static, so clearing it keeps this entry out of other tests.
			BatchSessions.Items.Clear();
		}

		[Fact]
		public void TheSearchEnginesDialogSavesTheEnginesTheUserTurnsOff()
		{
			// NewSession gives the control the SessionGuid that names its own search-engines file.
			control.NewSession();
			// The list is the first child of the dialog's first control; item 0 is unchecked
			// before the dialog closes.
			WithDialog( () => Press( control, "btnSearchEngines" ), f => { ( (CheckedListBox)f.Controls[0].Controls[0] ).SetItemChecked( 0, false ); f.Close(); } );

			SearchEngines engines = new SearchEngines { FileWithEngines = WebScraperEngine.SearchEnginesFileForSession( control.SessionGuid ) };
			engines.Load();
			Assert.False( engines.Items[0].IsEnabled );
			Assert.True( engines.Items[1].IsEnabled );
		}

		[Fact]
		public void AStoredSessionThatFailsToLoadLeavesTheEditorOnANewSession()
		{
			WebScraperEngine engine = new WebScraperEngine( true );
			// No other call here opens the database connection before InsertSession, which Dispose
			// later closes.
			engine.GetSessionData( new SessionInfo() );
			int id = SessionDatabase.InsertSession( "Broken" );
			SessionDatabase.SaveSession( new SessionInfo { Id = id, SessionId = id, SessionGroup = "Default", SessionTitle = "Broken",
				SessionData = "<Session><Setting Name='FixedNumberOfPages' Type='System.Int32'>0</Setting></Session>" } );
			// The test expects this stored data to fail to load; LoadSession then returns false
			// and the editor falls back to session id 0.
			Assert.False( control.LoadSession( id, engine ) );
			Assert.Equal( 0, control.SessionId );
		}

		/// <summary>
		/// The session file's settings but those a file-loaded session names anew.
		/// </summary>
		private static string Settings( string file )
		{
			XDocument session = XDocument.Load( file );
			// Settings are matched by their Name attribute and removed from the document before it
			// is turned back into text.
			session.Root.Elements().Where( e => new[] { "SessionGuid", "SessionTitle", "ResultFileName" }.Contains( (string)e.Attribute( "Name" ) ) ).Remove();
			return session.ToString();
		}
	}
}
