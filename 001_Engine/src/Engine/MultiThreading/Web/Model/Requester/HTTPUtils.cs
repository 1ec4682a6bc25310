using System;

namespace Engine.MultiThreading.Web.Model.Requester
{
	public static class HTTPUtils
	{
		/// <summary>
		/// The URL's host in lower case; a URL without scheme is read as http://, and one that
		/// cannot be parsed gives "".
		/// </summary>
		public static string GetHost( string url )
		{
			Uri uri;
			if ( url != null && !url.Contains( "://" ) )
			{
				url = "http://" + url;
			}
			return Uri.TryCreate( url, UriKind.Absolute, out uri ) ? uri.Host.ToLowerInvariant() : string.Empty;
		}

		/// <summary>
		/// The URL itself when at most 50 characters long, else its first 47 characters and "...".
		/// </summary>
		public static string GetShortUrl( string url )
		{
			return url.Length <= 50 ? url : url.Substring( 0, 47 ) + "...";
		}
	}
}
