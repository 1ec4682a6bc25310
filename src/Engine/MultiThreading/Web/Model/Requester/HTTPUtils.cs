using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Engine.MultiThreading.Web.Model.Requester.Web;

namespace Engine.MultiThreading.Web.Model.Requester
{
	public static class HTTPUtils
	{
		/// <summary>
		/// The empty page a browser shows until the URL is loaded.
		/// </summary>
		public const string DEFAULT_HTML_WRITE = "<html><body></body></html>";

		/// <summary>
		/// Seconds: a host whose request and download took less than this counts as active.
		/// </summary>
		public const int MAX_SITE_ACTIVITY_TIME = 60;

		/// <summary>
		/// A URL carries a cookie after this mark, e.g. "http://site/page Cookie: a=1; b=2".
		/// </summary>
		private const string COOKIE_MARK = " Cookie: ";

		/// <summary>
		/// When on, each host's activity is also written to the task log.
		/// </summary>
		public static bool IsCollectStatistics;

		private static Dictionary<string, TimeSpan> siteActivity = new Dictionary<string, TimeSpan>();

		/// <summary>
		/// Adds the time the host was active to its total, when it is less than
		/// MAX_SITE_ACTIVITY_TIME.
		/// </summary>
		public static void AddSiteActivityHost( string host, TimeSpan time )
		{
			if ( time.TotalSeconds >= MAX_SITE_ACTIVITY_TIME )
			{
				return;
			}
			lock ( siteActivity )
			{
				TimeSpan total;
				siteActivity.TryGetValue( host, out total );
				siteActivity[host] = total + time;
				if ( IsCollectStatistics )
				{
					TaskLog.Message( "Site activity: " + host + " " + siteActivity[host] );
				}
			}
		}

		/// <summary>
		/// A URL without a scheme is read as http://.
		/// </summary>
		public static Uri CreateUri( string url )
		{
			url = url.Trim();
			return new Uri( url.Contains( "://" ) ? url : "http://" + url );
		}

		/// <summary>
		/// The URL's host in lower case, or "" when the URL cannot be read.
		/// </summary>
		public static string GetHost( string url )
		{
			try
			{
				return CreateUri( url ).Host.ToLower();
			}
			catch
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// The URL for a menu: itself up to 50 characters, else its first 47 and "...".
		/// </summary>
		public static string GetShortUrl( string url )
		{
			return url.Length <= 50 ? url : url.Substring( 0, 47 ) + "...";
		}

		/// <summary>
		/// The URL carrying the cookie in place of any it carried; an empty cookie gives the URL alone.
		/// </summary>
		public static string AddCookieToUrl( string url, string cookie )
		{
			string pureUrl = url.Trim();
			string oldCookie = string.Empty;
			ExtractCookieFromURL( url, ref pureUrl, ref oldCookie );
			return string.IsNullOrEmpty( cookie ) ? pureUrl : pureUrl + COOKIE_MARK + cookie;
		}

		/// <summary>
		/// Splits a URL that carries a cookie into the URL and the cookie; for a URL without one,
		/// pureUrl stays as it is and the cookie is "".
		/// </summary>
		public static void ExtractCookieFromURL( string url, ref string pureUrl, ref string cookie )
		{
			int index = url.IndexOf( COOKIE_MARK, StringComparison.OrdinalIgnoreCase );
			cookie = index < 0 ? string.Empty : url.Substring( index + COOKIE_MARK.Length ).Trim();
			if ( index >= 0 )
			{
				pureUrl = url.Substring( 0, index ).Trim();
			}
		}

		/// <summary>
		/// The request context of a URL, which may carry a cookie.
		/// </summary>
		public static WebContext CreateWebContext( string url, WebRequestMethod method )
		{
			string pureUrl = url.Trim();
			string cookie = string.Empty;
			ExtractCookieFromURL( url, ref pureUrl, ref cookie );
			return new WebContext( CreateUri( pureUrl ), cookie, method );
		}

		/// <summary>
		/// The text of the page in the stream, read from its start. With isCheckMetaCharset, a
		/// charset that a meta tag of the first size bytes names is used instead of characterSet;
		/// a charset that is missing or unknown reads as UTF-8. characterSet gets the one used.
		/// </summary>
		public static string GetHtmlPageFromStream( Stream stream, int size, ref string characterSet, bool isCheckMetaCharset )
		{
			stream.Position = 0;
			if ( isCheckMetaCharset )
			{
				byte[] head = new byte[size];
				int count = stream.Read( head, 0, size );
				Match match = Regex.Match( Encoding.ASCII.GetString( head, 0, count ), @"<meta[^>]+charset\s*=\s*[""']?([\w-]+)", RegexOptions.IgnoreCase );
				if ( match.Success )
				{
					characterSet = match.Groups[1].Value;
				}
				stream.Position = 0;
			}
			Encoding encoding;
			try
			{
				encoding = Encoding.GetEncoding( characterSet );
			}
			catch ( ArgumentException )
			{
				encoding = Encoding.UTF8;
			}
			characterSet = encoding.WebName;
			return new StreamReader( stream, encoding, true ).ReadToEnd();
		}
	}
}
