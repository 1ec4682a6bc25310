/*
 * Starts the program: command-line options go into CmdSession, the GUI thread's id is recorded for
 * GUIInvoker, and the main window runs until closed. The engine is then flagged as disposing and
 * settings are saved. The task log is closed even if any of this throws.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Engine.MultiThreading.WebScraper.GUI.Forms;

namespace Engine.MultiThreading.WebScraper.GUI
{
	static class Program
	{
		[STAThread]
		static void Main( string[] args )
		{
			ParseCommandLine( args );
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault( false );
			GUIInvoker.GUIManagedThreadId = Thread.CurrentThread.ManagedThreadId;
			TaskLog.Init();
			try
			{
				Application.Run( new CurrentSessionForm() );
				WebScraperEngine.IsDisposing = true;
				Properties.Settings.Default.Save();
			}
			finally
			{
				TaskLog.Close();
			}
		}

		/// <summary>
		/// "/load file", "/output file" and "/exit" go into CmdSession.
		/// </summary>
		internal static void ParseCommandLine( string[] args )
		{
			for ( int i = 0; i < args.Length; i++ )
			{
				string arg = args[i].ToLowerInvariant();
				// A trailing /load or /output with no value after it is ignored.
				if ( arg == CmdSession.ArgLoad && i + 1 < args.Length )
				{
					// ++i consumes the file name, so the loop never tests it as a flag. The name
					// keeps its original case.
					CmdSession.InputSessionFileName = args[++i];
				}
				else if ( arg == CmdSession.ArgOutput && i + 1 < args.Length )
				{
					CmdSession.OutputCSVFileName = args[++i];
				}
				else if ( arg == CmdSession.ArgExit )
				{
					CmdSession.ShouldExitWhenSessionWillDone = true;
				}
			}
		}
	}
}
