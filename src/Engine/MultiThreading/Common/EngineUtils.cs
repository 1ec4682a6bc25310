using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;

namespace Engine.MultiThreading.Common
{
	/// <summary>
	/// Helpers of the engine that TaskUtils does not hold.
	/// </summary>
	public static class EngineUtils
	{
		/// <summary>
		/// A database value as int: null, DBNull and text that is no number give 0.
		/// </summary>
		public static int ToInt( object value )
		{
			if ( value == null || value == DBNull.Value )
			{
				return 0;
			}
			int result;
			return int.TryParse( value.ToString(), out result ) ? result : 0;
		}

		/// <summary>
		/// Doubles single quotes, so the text can stand inside a quoted SQL string.
		/// </summary>
		public static string EscapeQuotes( string value )
		{
			return value == null ? string.Empty : value.Replace( "'", "''" );
		}

		/// <summary>
		/// The text with every character a file name cannot hold (on Windows or here) as "_".
		/// </summary>
		public static string GetSafeFileName( string name )
		{
			StringBuilder result = new StringBuilder( name );
			foreach ( char c in "\\/:*?\"<>|".ToCharArray().Concat( Path.GetInvalidFileNameChars() ) )
			{
				result.Replace( c, '_' );
			}
			return result.ToString();
		}

		/// <summary>
		/// True when the filter (upper case) is empty or stands in the group or the name.
		/// </summary>
		public static bool IsGroupOrNameMatchToValue( string group, string name, string filter )
		{
			return filter == string.Empty || group.ToUpper().Contains( filter ) || name.ToUpper().Contains( filter );
		}

		/// <summary>
		/// A custom-data pattern as the parser runs it: an empty "contains" part, the lazy group
		/// "((.*?))" that only ever matches nothing, takes the whole block instead.
		/// </summary>
		public static string NormalizeCustomDataRegex( string pattern )
		{
			return pattern.Replace( "((.*?))", @"([\s\S]+)" );
		}

		public static class XML
		{
			public static bool GetAttributeValueAsBool( XmlNode node, string name, bool defaultValue )
			{
				bool result;
				XmlAttribute attribute = node.Attributes[name];
				return attribute != null && bool.TryParse( attribute.Value, out result ) ? result : defaultValue;
			}

			public static int GetAttributeValueAsInt( XmlNode node, string name, int defaultValue )
			{
				int result;
				XmlAttribute attribute = node.Attributes[name];
				return attribute != null && int.TryParse( attribute.Value, out result ) ? result : defaultValue;
			}
		}

		/// <summary>
		/// A processing time held in a DateTime as "HH:mm:ss", with the whole days before it
		/// ("1d 02:00:00").
		/// </summary>
		public static string DateTimeToProcessingFormat( DateTime dateTime )
		{
			long days = dateTime.Ticks / TimeSpan.TicksPerDay;
			return ( days > 0 ? days + "d " : string.Empty ) + dateTime.ToString( "HH:mm:ss" );
		}

		[Flags]
		public enum FormatNumberInBytesFlag
		{
			UseOneDecimal = 1,
			/// <summary>
			/// Units written out as "KBytes", "MBytes"... instead of "KB", "MB"...
			/// </summary>
			ShowAsXBytes = 2
		}

		/// <summary>
		/// A byte count in the largest unit of 1024 it reaches, e.g. 1500 gives "1.5 KB" with
		/// UseOneDecimal and "1 KB" without; bytes have no decimal.
		/// </summary>
		public static string FormatNumberInBytes( long value, FormatNumberInBytesFlag flags )
		{
			string[] units = ( flags & FormatNumberInBytesFlag.ShowAsXBytes ) != 0 ?
				new[] { "Bytes", "KBytes", "MBytes", "GBytes", "TBytes" } : new[] { "B", "KB", "MB", "GB", "TB" };
			double number = value;
			int unit = 0;
			while ( Math.Abs( number ) >= 1024 && unit < units.Length - 1 )
			{
				number /= 1024;
				unit++;
			}
			string format = ( unit > 0 && ( flags & FormatNumberInBytesFlag.UseOneDecimal ) != 0 ) ? "0.0" : "0";
			return number.ToString( format ) + " " + units[unit];
		}

		/// <summary>
		/// The text with each control character a text box cannot show (NUL and the like) as a
		/// space; with isReplaceLineBreaks, line breaks too. Tabs stay.
		/// </summary>
		public static string ReplaceEscapeSymbols( string text, bool isReplaceLineBreaks )
		{
			return Regex.Replace( text, isReplaceLineBreaks ? @"[\x00-\x08\x0A-\x1F]" : @"[\x00-\x08\x0B\x0C\x0E-\x1F]", " " );
		}

		/// <summary>
		/// Runs the action on the value in a thread of its own and waits for it at most
		/// milliseconds: then it aborts the thread and throws a TimeoutException. An exception of
		/// the action is thrown here.
		/// </summary>
		public static void RunTimed( Action<string> action, string value, int milliseconds )
		{
			Exception error = null;
			Thread thread = new Thread( () =>
			{
				try
				{
					action( value );
				}
				catch ( Exception e )
				{
					error = e;
				}
			} );
			thread.IsBackground = true;
			thread.Start();
			if ( !thread.Join( milliseconds ) )
			{
				thread.Abort();
				throw new TimeoutException();
			}
			if ( error != null )
			{
				throw error;
			}
		}

		/// <summary>
		/// Opens the URL in the system's browser; a failure is thrown with isThrowOnError,
		/// otherwise only logged.
		/// </summary>
		public static void OpenUrlInDefaultBrowser( string url, bool isThrowOnError )
		{
			try
			{
				Process.Start( url );
			}
			catch ( Exception e )
			{
				if ( isThrowOnError )
				{
					throw;
				}
				TaskLog.Exception( e );
			}
		}
	}
}
