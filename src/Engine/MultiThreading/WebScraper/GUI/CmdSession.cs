/*
 * Static command-line state: switch names, input session and output CSV file names, and an
 * exit-after-session flag.
 */
using System;

namespace Engine.MultiThreading.WebScraper.GUI {
	public static class CmdSession {

		public const string ArgLoad = "/load";
		public const string ArgOutput = "/output";
		public const string ArgExit = "/exit";

		public static string InputSessionFileName;
		public static string OutputCSVFileName;

		public static bool ShouldExitWhenSessionWillDone;

		/// <summary>
		/// Active only while an input file name is set; assigning any value, true or false, clears
		/// both file names.
		/// </summary>
		public static bool IsActive {
			get { return !String.IsNullOrEmpty(InputSessionFileName); }
			set {
				InputSessionFileName = String.Empty;
				OutputCSVFileName = String.Empty;
			}
		}
	}
}
