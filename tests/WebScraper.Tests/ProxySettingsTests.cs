/*
 * Tests the proxy list in the settings dialog and in a page shown alone. Each instance points the
 * engine's data folder at a fresh temporary folder and writes a three-entry list file. Dispose
 * resets the user settings and deletes the folder. The program opens its dialogs modally, so a
 * click that opens one does not return until the dialog closes. Answer therefore queues an action
 * beforehand, and a Windows Forms timer runs it from inside the dialog's message loop. Nested
 * Answer calls handle the dialogs opened from within one, such as the editor, a message box or a
 * file dialog.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Engine.MultiThreading.WebScraper;
using Engine.MultiThreading.WebScraper.GUI.Controls;
using Engine.MultiThreading.WebScraper.GUI.Forms;
using Xunit;
using Settings = Engine.MultiThreading.WebScraper.GUI.Properties.Settings;

namespace WebScraper.Tests
{
	[Collection( "Session database" )]
	public class ProxySettingsTests : IDisposable
	{
		private readonly string folder = Path.Combine( Path.GetTempPath(), "wsproxy_" + Guid.NewGuid().ToString( "N" ) );
		private readonly string listFile;

		public ProxySettingsTests()
		{
			WebScraperEngine.DataFolder = folder;
			// Mono's file dialog opens on the desktop folder and stops on a message box without one.
			Directory.CreateDirectory( Environment.GetFolderPath( Environment.SpecialFolder.DesktopDirectory ) );
			listFile = Path.Combine( WebScraperEngine.DataFolder, "ProxyServers.txt" );
			// Each line holds host;port;user;password;check;number. After "Deselect all" and a
			// save, every fifth field reads False, so that field holds the item's check.
			File.WriteAllLines( listFile, new[] { "10.0.0.1;8080;;;True;0", "10.0.0.2;3128;user;pw;False;5", "gate.local;80;;;True;0" } );
		}

		public void Dispose()
		{
			Settings.Default.Reset();
			Directory.Delete( folder, true );
		}

		/// <summary>
		/// Acts on the dialog of that name (or form type) once the program has opened it: a timer
		/// ticks inside the dialog's modal loop.
		/// </summary>
		private static void Answer( string formName, Action<Form> act )
		{
			// A Windows Forms timer ticks on the UI thread, so it keeps ticking while a modal
			// dialog's loop runs.
			Timer timer = new Timer { Interval = 50 };
			timer.Tick += delegate
			{
				// The most recently opened visible form whose name or type name matches wins.
				Form form = Application.OpenForms.Cast<Form>().LastOrDefault( f => f.Visible && ( f.Name == formName || f.GetType().Name == formName ) );
				if ( form != null )
				{
					// Disposed before acting, because the action may open another modal loop in
					// which the timer would tick again and act twice.
					timer.Dispose();
					act( form );
				}
			};
			timer.Start();
		}

		private static IEnumerable<Control> All( Control root )
		{
			// Each control comes before its children, depth-first.
			return root.Controls.Cast<Control>().SelectMany( c => new[] { c }.Concat( All( c ) ) );
		}

		private static T Find<T>( Control root, string name ) where T : Control
		{
			// Throws unless exactly one control of that type has the name.
			return All( root ).OfType<T>().Single( c => c.Name == name );
		}

		private static void Click( Control root, string menuName )
		{
			// List commands are reached through the list view's context menu items, by item name.
			Find<ListView>( root, "lvProxyServers" ).ContextMenuStrip.Items[menuName].PerformClick();
		}

		private static string[] Rows( Control root )
		{
			// One "host:port" string per row, from the item text and its second column.
			return Find<ListView>( root, "lvProxyServers" ).Items.Cast<ListViewItem>().Select( i => i.Text + ":" + i.SubItems[1].Text ).ToArray();
		}

		private static void Edit( string host, string port )
		{
			// Queues the answer to the next editor, so it is called before the click that opens
			// the editor.
			Answer( "ShellForm", editor =>
			{
				Find<TextBox>( editor, "tbHost" ).Text = host;
				Find<TextBox>( editor, "tbPort" ).Text = port;
				Find<Button>( editor, "btnOK" ).PerformClick();
			} );
		}

		/// <summary>
		/// A page of the proxy list in a form of its own, shown.
		/// </summary>
		private static ShellForm ShowPage()
		{
			SettingsProxyServersControl page = new SettingsProxyServersControl();
			// The list is read from the file in the data folder; the form is shown without
			// blocking, unlike the settings dialog.
			page.LoadSettings();
			ShellForm form = new ShellForm( page );
			form.Show();
			return form;
		}

		[Fact]
		public void SettingsCommandEditsTheListAndOkKeepsIt()
		{
			string[] shown = null, reloaded = null;
			bool allChecked = false;
			using ( CurrentSessionForm main = new CurrentSessionForm() )
			{
				main.Show();
				Button settings = All( main ).OfType<Button>().Single( b => b.Text == "Settings" );
				// Queued before the click below, because that click blocks until the dialog
				// closes.
				Answer( "SettingsForm", dialog =>
				{
					shown = Rows( dialog );
					Edit( "10.0.0.3", "80" );
					Click( dialog, "toolStripMenuItemAddProxyServer" );
					Edit( "10.0.0.4", "81" );
					Click( dialog, "editToolStripMenuItem" );
					ListView list = Find<ListView>( dialog, "lvProxyServers" );
					list.SelectedItems.Clear();
					list.Items[0].Selected = true;
					Answer( "MessageBoxForm", box => box.DialogResult = DialogResult.Yes );
					Click( dialog, "removeProxyServerToolStripMenuItem" );
					Find<Button>( dialog, "btnSelectAll" ).PerformClick();
					allChecked = list.Items.Cast<ListViewItem>().All( i => i.Checked );
					Find<Button>( dialog, "btnDeselectAll" ).PerformClick();
					// An edited proxy keeps its check and distrust.
					list.Items[0].Selected = true;
					// Only the port changes: the saved line keeps user, pw and 5, and has False
					// from "Deselect all".
					Edit( "10.0.0.2", "3129" );
					Click( dialog, "editToolStripMenuItem" );
					Find<CheckBox>( dialog, "cbUseProxy" ).Checked = true;
					Find<Button>( dialog, "btnOK" ).PerformClick();
				} );
				// Opens the dialog, which the queued answer fills in and closes with OK, saving
				// the list file and UseProxy.
				settings.PerformClick();
				// Cancel keeps nothing of what the dialog changed.
				Answer( "SettingsForm", dialog =>
				{
					// The second opening reads the list back from the saved file.
					reloaded = Rows( dialog );
					Find<CheckBox>( dialog, "cbUseProxy" ).Checked = false;
					Find<Button>( dialog, "btnCancel" ).PerformClick();
				} );
				settings.PerformClick();
				main.Close();
			}
			Assert.Equal( new[] { "10.0.0.1:8080", "10.0.0.2:3128", "gate.local:80" }, shown );
			Assert.True( allChecked );
			Assert.Equal( new[] { "10.0.0.2;3129;user;pw;False;5", "10.0.0.4;81;;;False;0", "gate.local;80;;;False;0" }, File.ReadAllLines( listFile ) );
			Assert.Equal( new[] { "10.0.0.2:3129", "10.0.0.4:81", "gate.local:80" }, reloaded );
			// UseProxy is still true after reloading, so Cancel did not save the unticked box.
			Settings.Default.Reload();
			Assert.True( Settings.Default.UseProxy );
		}

		[Fact]
		public void ASaveKeepsTheSettingsThatWereNotTouched()
		{
			Settings.Default.Reload();
			// Every setting except the one being saved.
			string[] names = Settings.Default.Properties.Cast<SettingsProperty>().Select( p => p.Name ).Where( n => n != "UseProxy" ).ToArray();
			object[] loaded = names.Select( n => Settings.Default[n] ).ToArray();
			// Reloading here drops nothing, since nothing was changed after the first reload.
			Settings.Default.Reload();
			Settings.Default.UseProxy = true;
			Settings.Default.Save();
			Settings.Default.Reload();
			Assert.True( Settings.Default.UseProxy );
			// Each setting that was not touched reads back with the value it had before the save.
			Assert.Equal( loaded, names.Select( n => Settings.Default[n] ).ToArray() );
		}

		[Fact]
		public void ImportsFromACsvFileAndFromAPageEachProxyOnce()
		{
			string csv = Path.Combine( folder, "import.csv" );
			File.WriteAllLines( csv, new[] { "host;port", "10.0.0.1;8080", "10.0.0.5:8000", "10.0.0.5:8001" } );
			using ( TestSite site = new TestSite() )
			using ( ShellForm form = ShowPage() )
			{
				site.Pages["/list?p=1"] = "<td>10.0.0.6:3128</td> <td>10.0.0.5:8000</td>";
				site.Pages["/list?p=2"] = "<td>10.0.0.6:3128</td> <td>10.0.0.7:80</td>";
				// {0} in the template takes the page number.
				Settings.Default.ProxyImportUrlTemplate = site.Root + "list?p={0}";
				// Answers Yes to the first message box that opens.
				Answer( "MessageBoxForm", box => box.DialogResult = DialogResult.Yes );
				Answer( "DialogForm", dialog =>
				{
					// The file name box is a plain, editable ComboBox; the path is typed into it
					// and Open pressed.
					All( dialog ).OfType<ComboBox>().First( c => c.GetType() == typeof( ComboBox ) && c.DropDownStyle != ComboBoxStyle.DropDownList ).Text = csv;
					All( dialog ).OfType<Button>().Single( b => b.Text == "Open" ).PerformClick();
				} );
				Click( form, "tsmiImportProxiesFromCSV" );
				Assert.Equal( new[] { "10.0.0.1:8080", "10.0.0.2:3128", "gate.local:80", "10.0.0.5:8000" }, Rows( form ) );

				Click( form, "toolStripMenuItemImportOnline" );
				// The four rows from before stay in order; the rows added online are compared
				// sorted, so their order does not matter.
				Assert.Equal( new[] { "10.0.0.1:8080", "10.0.0.2:3128", "gate.local:80", "10.0.0.5:8000", "10.0.0.6:3128", "10.0.0.7:80" }, Rows( form ).Take( 4 ).Concat( Rows( form ).Skip( 4 ).OrderBy( r => r ) ) );
			}
		}

		[Fact]
		public void FilterNarrowsTheListAndRestoreBringsBackTheShippedOne()
		{
			using ( ShellForm form = ShowPage() )
			{
				ListViewSearcherControl searcher = Find<ListViewSearcherControl>( form, "listViewSearcherControl" );
				// Upper-case "GATE" matches gate.local, so the filter ignores case.
				searcher.Filter = "GATE";
				Stopwatch watch = Stopwatch.StartNew();
				// The filter is applied after a delay, so the rows are polled for up to 5 seconds
				// while messages are pumped.
				while ( Rows( form ).Length != 1 && watch.ElapsedMilliseconds < 5000 )
				{
					Application.DoEvents();
				}
				Assert.Equal( new[] { "gate.local:80" }, Rows( form ) );

				// Restoring copies the list that comes with the program over the user's file,
				// shows one row per line of it and clears the filter.
				Click( form, "restoreOriginal" );
				string shipped = Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "Resources", "ProxyServers.txt" );
				Assert.Equal( File.ReadAllText( shipped ), File.ReadAllText( listFile ) );
				Assert.Equal( File.ReadAllLines( shipped ).Length, Rows( form ).Length );
				Assert.Equal( string.Empty, searcher.Filter );
			}
		}
	}
}
