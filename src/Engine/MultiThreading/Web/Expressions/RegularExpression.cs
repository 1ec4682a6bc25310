using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace Engine.MultiThreading.Web.Expressions
{
	/// <summary>
	/// A named pattern, and the helpers that turn the user's filter lines and data markers into
	/// patterns.
	/// </summary>
	public class RegularExpression
	{
		/// <summary>
		/// A filter line wrapped in this marker at both ends is a pattern, not plain text.
		/// </summary>
		private const string REGEX_LINE_MARKER = "(?s)";

		public string Name;
		public string Pattern;

		public RegularExpression( string name, string pattern )
		{
			Name = name;
			Pattern = pattern;
		}

		public static bool IsRegexFilterLine( string line )
		{
			return line.Length >= 2 * REGEX_LINE_MARKER.Length && line.StartsWith( REGEX_LINE_MARKER ) && line.EndsWith( REGEX_LINE_MARKER );
		}

		/// <summary>
		/// Plain text is escaped so that it matches itself; a pattern line is kept as it is.
		/// </summary>
		public static string SafeTextForRegExp( string text )
		{
			return IsRegexFilterLine( text ) ? text : Regex.Escape( text );
		}

		/// <summary>
		/// The start marker, the data as group 1, and the end marker. In the markers an unescaped
		/// "*" stands for any text and, in the end marker, an unescaped "|" separates
		/// alternatives; the rest is plain text. Without matchCase the case is ignored; with
		/// matchNewLine the data and the "*" may span lines.
		/// </summary>
		public static string GenerateBlockRegexText( string starts, string ends, bool matchCase, bool matchNewLine )
		{
			return Options( matchCase, matchNewLine ) + MarkerToPattern( starts, true, false ) + "(.*?)" + MarkerToPattern( ends, true, true );
		}

		/// <summary>
		/// The data is a pattern in which an unescaped "*" stands for any text.
		/// </summary>
		public static string GenerateDataRegexText( string text, bool matchCase, bool matchNewLine )
		{
			return Options( matchCase, matchNewLine ) + MarkerToPattern( text, false, false );
		}

		private static string Options( bool matchCase, bool matchNewLine )
		{
			return ( matchCase ? "" : "(?i)" ) + ( matchNewLine ? "(?s)" : "" );
		}

		private static string MarkerToPattern( string text, bool isEscape, bool isAlternatives )
		{
			List<string> alternatives = new List<string>();
			StringBuilder sb = new StringBuilder();
			for ( int i = 0; i < text.Length; i++ )
			{
				string c = text[i].ToString();
				if ( c == "\\" && i + 1 < text.Length )
				{
					i++;
					sb.Append( isEscape ? Regex.Escape( text[i].ToString() ) : c + text[i] );
				}
				else if ( c == "*" )
				{
					sb.Append( ".*?" );
				}
				else if ( c == "|" && isAlternatives )
				{
					alternatives.Add( sb.ToString() );
					sb.Length = 0;
				}
				else
				{
					sb.Append( isEscape ? Regex.Escape( c ) : c );
				}
			}
			alternatives.Add( sb.ToString() );
			return alternatives.Count == 1 ? alternatives[0] : "(?:" + string.Join( "|", alternatives ) + ")";
		}
	}
}
