using System;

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
	}
}
