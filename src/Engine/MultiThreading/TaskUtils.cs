/*
 * Holds small formatting helpers for unique names, durations, grouped numbers and timestamp
 * strings used in log file names.
 */
using System;

namespace Engine.MultiThreading
{
	public static class TaskUtils
	{
		public static string GenerateUniqueName()
		{
			// Gives a 36-character GUID string with underscores in place of hyphens.
			return Guid.NewGuid().ToString().Replace( '-', '_' );
		}
		
		/// <summary>
		/// Negative spans become zero. Only the time of day is shown, so a 25-hour span formats as
		/// "01:00:00.000".
		/// </summary>
		public static string FormatTimeSpan( TimeSpan value )
		{
			long ticks = value.Ticks;
			if ( ticks < 0 )
			{
				ticks = 0;
			}
			DateTime dt = new DateTime( ticks );
			return dt.ToString( "HH:mm:ss.fff" );
		}
		
		public static string FormatNumber( long value )
		{
			// Group separators follow the current culture: 1234567 gives "1,234,567" under en-US.
			return string.Format( "{0:#,0}", value );
		}

		public static string DateTimeToNormalizeString(DateTime dateTime)
		{
			// Parts are not zero-padded, so 9 seconds appears as "9", not "09".
			return dateTime.Year.ToString() + "_" + dateTime.Month.ToString() + "_" + dateTime.Day.ToString() + "_" +
				 dateTime.Hour.ToString() + "_" + dateTime.Minute.ToString() + "_" + dateTime.Second.ToString();
		}
	}
}
