using System;
using System.IO;
using System.Linq;
using System.Text;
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
		public static string UnQuote( string value )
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
	}
}
