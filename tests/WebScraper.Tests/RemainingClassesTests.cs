/*
 * Tests several small parts of the scraper on their own: the XML round trip of the saved-result
 * settings, the progress model's percent, the checkable image button, the list view's designer
 * serialization, the generic task serializer and the cross-thread GUI invoker. Each test builds
 * its object, drives it through public members and compares the outcome. The class belongs to the
 * "Session database" collection, so xUnit runs it in turn with the other classes there rather than
 * in parallel with them. The invoker test sets the static GUIInvoker.GUIManagedThreadId and puts
 * it back to 0 at the end.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Engine.MultiThreading;
using Engine.MultiThreading.WebScraper;
using Engine.MultiThreading.WebScraper.GUI;
using Engine.MultiThreading.WebScraper.GUI.Controls;
using Engine.MultiThreading.WebScraper.GUI.ViewModel;
using Xunit;

namespace WebScraper.Tests
{
	[Collection( "Session database" )]
	public class RemainingClassesTests
	{
		[Fact]
		public void SavedResultStructureReadsBackWhatItWrites()
		{
			// Sets non-default values so the read-back can tell written fields from defaults; the
			// flags left unset are expected back as false.
			SavedResultStructure saved = new SavedResultStructure { SaveDoubleQuotes = true, LastSavedFileName = "out.csv", SplitSize = 500, UseSingleLineMerge = false };
			saved.FieldTitles.AddRange( new[] { "Name", "Price" } );
			SavedResultStructure loaded = new SavedResultStructure();
			loaded.SetXml( saved.GetXml() );
			// The seven scalar properties are compared in one array, in the same order on both
			// sides.
			Assert.Equal( new object[] { false, true, false, "out.csv", false, 500, false },
				new object[] { loaded.SaveRemoveLineBreaks, loaded.SaveDoubleQuotes, loaded.SaveAppendToFile, loaded.LastSavedFileName, loaded.ExportToExcelFile, loaded.SplitSize, loaded.UseSingleLineMerge } );
			Assert.Equal( saved.FieldTitles, loaded.FieldTitles );
		}

		[Fact]
		public void ProgressViewModelTellsItsPercentToSubscribers()
		{
			// With the range 10 to 60 and value 35, the percent is (35 - 10) / (60 - 10) = 25 / 50
			// = 50.
			ProgressViewModel model = new ProgressViewModel( 10, 60 ) { CurrentValue = 35 };
			// Starting at -1 means the assertion fails if Changed is never raised, instead of
			// passing on a default 0.
			int seen = -1;
			model.Changed += m => seen = m.Percent;
			model.NotifyAboutChanges();
			Assert.Equal( 50, seen );
			// When the minimum equals the maximum, the range is empty and the percent must come
			// out as 0.
			Assert.Equal( 0, new ProgressViewModel( 5, 5 ).Percent );
		}

		/// <summary>
		/// Exposes the protected mouse handlers so a test can press the button without a window or
		/// real input.
		/// </summary>
		private class PressableButton : ButtonControl
		{
			public void Press()
			{
				// Mouse-down comes before click, the same order a real left click produces.
				OnMouseDown( new MouseEventArgs( MouseButtons.Left, 1, 0, 0, 0 ) );
				OnClick( EventArgs.Empty );
			}
		}

		[Fact]
		public void CheckableButtonTogglesOnPressAndADisabledOneNeitherTogglesNorRaisesAClick()
		{
			// Three separate 1x1 bitmaps let Assert.Same tell which background the button shows.
			using ( Bitmap normal = new Bitmap( 1, 1 ), pressed = new Bitmap( 1, 1 ), disabled = new Bitmap( 1, 1 ) )
			using ( PressableButton button = new PressableButton { BackgroundNormal = normal, BackgroundPressed = pressed, BackgroundDisabled = disabled, IsCheckable = true } )
			{
				List<bool> clicks = new List<bool>();
				// Records IsChecked at each ButtonClick, so the list shows both how many clicks
				// were raised and the state each one saw.
				button.ButtonClick += ( s, e ) => clicks.Add( button.IsChecked );
				button.Press();
				Assert.Same( pressed, button.BackgroundImage );
				button.Press();
				Assert.Same( normal, button.BackgroundImage );
				button.Enabled = false;
				// A press while disabled must neither toggle nor raise ButtonClick, so clicks
				// keeps only its two entries.
				button.Press();
				Assert.Same( disabled, button.BackgroundImage );
				Assert.False( button.IsChecked );
				Assert.Equal( new[] { true, false }, clicks );
				// Checking the button while it is disabled keeps the disabled image, and
				// re-enabling it must then choose the pressed image from the checked state.
				button.IsChecked = true;
				button.Enabled = true;
				Assert.Same( pressed, button.BackgroundImage );
			}
		}

		[Fact]
		public void TheDesignerWritesADoubleClickCheckingListsSetting()
		{
			using ( ListViewNonFlick list = new ListViewNonFlick { DoubleClickDoesCheck = true } )
			{
				// ShouldSerializeValue returning true means the designer writes this property into
				// generated code.
				Assert.True( TypeDescriptor.GetProperties( list )["DoubleClickDoesCheck"].ShouldSerializeValue( list ) );
			}
		}

		[Fact]
		public void TaskSerializatorLoadsWhatItSaved()
		{
			// A unique temp name keeps repeated or concurrent runs from sharing the file.
			string file = Path.Combine( Path.GetTempPath(), "wsser_" + Guid.NewGuid().ToString( "N" ) + ".xml" );
			TaskSerializator<List<string>> serializator = new TaskSerializator<List<string>>();
			try
			{
				// The non-ASCII item checks that the text encoding survives the save and load.
				serializator.Save( new List<string> { "a", "b", "café" }, file );
				Assert.Equal( new[] { "a", "b", "café" }, serializator.Load( file ) );
				// LoadXml takes the file's text instead of its path and must give the same list.
				Assert.Equal( new[] { "a", "b", "café" }, serializator.LoadXml( File.ReadAllText( file ) ) );
			}
			finally
			{
				File.Delete( file );
			}
			// Once the file is deleted, Load returns null for the missing file instead of
			// throwing.
			Assert.Null( serializator.Load( file ) );
		}

		[Fact]
		public void GUIInvokerRunsAWorkersDelegateOnTheGuiThread()
		{
			// The test thread is registered as the GUI thread; ranOn stays 0 unless the delegate
			// actually runs.
			int guiThread = Thread.CurrentThread.ManagedThreadId, ranOn = 0;
			string text = null;
			using ( Control control = new Control() )
			{
				// Reading Handle creates the window handle, which must exist before calls from
				// other threads can be marshaled to the control.
				IntPtr handle = control.Handle;
				GUIInvoker.GUIManagedThreadId = guiThread;
				try
				{
					Thread worker = new Thread( () => GUIInvoker.Invoke( control, new Action<string>( s => { text = s; ranOn = Thread.CurrentThread.ManagedThreadId; } ), "done" ) );
					worker.Start();
					DateTime until = DateTime.Now.AddSeconds( 10 );
					// Pumps messages on this thread so the call posted by the worker can run here;
					// the 10-second limit stops a hang from blocking the run.
					while ( worker.IsAlive && DateTime.Now < until )
					{
						Application.DoEvents();
						Thread.Sleep( 10 );
					}
				}
				finally
				{
					// Resetting the static id keeps later tests from treating this thread as the
					// GUI thread.
					GUIInvoker.GUIManagedThreadId = 0;
				}
			}
			Assert.Equal( "done", text );
			Assert.Equal( guiThread, ranOn );
		}
	}
}
