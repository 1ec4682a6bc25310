/*
 * Provides a process-wide static logger. Write prefixes each message with the time to milliseconds
 * and the managed thread id, then appends it to a shared buffer under logLock. With autoFlush on,
 * each line goes straight to the file opened by Init. Until Init finds an existing Log folder,
 * logEnabled stays false and every message is discarded.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Engine.MultiThreading
{
	public static class TaskLog
	{
		private static string logDirectory = string.Empty;
		private static FileStream logStream = null;
		private static object logLock = new object();
		private static int bufferLimit = 2048;
		private static StringBuilder buffer = new StringBuilder();
		private static bool autoFlush = true;
		private static bool logEnabled = false;
		private static string currentDirectory = string.Empty;

		public static string CurrentDirectory
		{
			get { return currentDirectory; }
		}

		/// <summary>
		/// The directory is resolved on the first call only. Logging is enabled only if a Log
		/// folder already exists under the current directory. Each call closes the previous file
		/// and creates a new one.
		/// </summary>
		public static void Init()
		{
			if ( logDirectory == string.Empty )
			{
				currentDirectory = Directory.GetCurrentDirectory();
				logDirectory = currentDirectory + "\\Log\\";
				logEnabled = Directory.Exists( logDirectory );
			}

			Close();
			if ( logEnabled )
				logStream = new FileStream( logDirectory + TaskUtils.DateTimeToNormalizeString( DateTime.Now ) + ".txt", FileMode.Create, FileAccess.Write );
		}
		
		public static void Message( string message )
		{
			Write( message );
		}
		
		public static void Exception( Exception ex )
		{
			// Wraps the stack trace in brace lines from BlockBegin and BlockEnd after the message.
			Write( ex.Message + Environment.NewLine + "Stack trace:" + Environment.NewLine + BlockBegin() +
					ex.StackTrace + Environment.NewLine + BlockEnd() );
		}
		
		private static void Write( string s )
		{
			lock ( logLock )
			{
				if ( logEnabled )
				{
					buffer.Append( DateTime.Now.ToString( "HH:mm:ss.fff" ) + " [Th-" + Thread.CurrentThread.ManagedThreadId + "] " + s +
														Environment.NewLine );
					// With autoFlush true, every line is written at once. Otherwise the buffer is
					// written only once it exceeds bufferLimit, which is 2048 characters.
					if ( ( autoFlush ) || ( ( buffer.Length > bufferLimit ) && ( !autoFlush ) ) )
					{
						Flush();
					}
				}
			}
		}
		
		public static string BlockBegin()
		{
			return "{" + Environment.NewLine;
		}
		
		public static string BlockEnd()
		{
			return "}" + Environment.NewLine;
		}
		
		private static void Flush()
		{
			if ( logStream == null )
			{
				// With no file open the lines have nowhere to go, so they are dropped.
				buffer.Remove( 0, buffer.Length );
				return;
			}
			// Encoding.ASCII turns any non-ASCII character into '?'.
			byte[] bytes = Encoding.ASCII.GetBytes( buffer.ToString() );
			try
			{
				logStream.Write( bytes, 0, bytes.Length );
				logStream.Flush();
			}
			catch
			{
			}
			// The buffer is cleared even when the write failed, so those lines are lost rather
			// than retried.
			buffer.Remove( 0, buffer.Length );
		}

		public static void Close()
		{
			// Close takes logLock itself, so calling it from inside Write would still work because
			// lock is re-entrant on the same thread.
			if ( logStream != null )
			{
				lock ( logLock )
				{
					if ( buffer.Length > 0 )
					{
						try
						{
							Flush();
						}
						catch
						{
						}
					}
					logStream.Close();
					logStream = null;
				}
			}
		}
	}
}
