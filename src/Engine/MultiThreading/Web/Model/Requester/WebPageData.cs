using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using Engine.MultiThreading.Web.Model.Proxy;
using Engine.MultiThreading.Web.Model.Requester.Web;

namespace Engine.MultiThreading.Web.Model.Requester
{
	/// <summary>
	/// The states a page task reports besides the HTTP status of a failed response.
	/// </summary>
	public static class HttpStatusCode
	{
		public const string Connecting = "Connecting";
		public const string Done = "Done";
		public const string Matched = "Matched";
		public const string Filtered = "Filtered";
	}

	public interface IWebPageData
	{
		WebPageInfo WebPageInfo { get; }
	}

	public class WebPageData : IWebPageData
	{
		private WebPageInfo webPageInfo = new WebPageInfo();

		public WebPageInfo WebPageInfo
		{
			get { return webPageInfo; }
		}
	}

	public class WebPageInfo
	{
		public string StateDescription = string.Empty;
		public string ErrorMessage = string.Empty;
		public Downloader Downloader = new Downloader();

		/// <summary>
		/// Downloads the URL (which may carry a cookie) into a body file in the temporary folder,
		/// through the proxy server when there is one. The state is Connecting until the response
		/// comes, then Done, or the HTTP status of an error response, or the kind of the failure
		/// with its message in ErrorMessage. A user agent and credentials go with the request when
		/// given.
		/// </summary>
		public void Download( string url, string referer, int level, ProxyServer proxyServer, string userAgent = null, ICredentials credentials = null )
		{
			Downloader d = Downloader;
			d.RequestInfo.URL = url;
			d.RequestInfo.Referer = referer;
			d.RequestInfo.Level = level;
			d.RequestInfo.Host = HTTPUtils.GetHost( url );
			StateDescription = HttpStatusCode.Connecting;
			try
			{
				WebProxy proxy = null;
				if ( proxyServer != null )
				{
					proxy = new WebProxy( proxyServer.Host, int.Parse( proxyServer.Port ) );
					if ( proxyServer.UserName != string.Empty )
					{
						proxy.Credentials = new NetworkCredential( proxyServer.UserName, proxyServer.Password );
					}
				}
				WebContext context = HTTPUtils.CreateWebContext( url, WebRequestMethod.GET );
				WebRequest request = d.Request = context.GetRequest( referer, true );
				( (HttpWebRequest)request ).UserAgent = userAgent;
				request.Credentials = credentials;
				request.PreAuthenticate = credentials != null;
				// An interval ends where it begins until its step is through, so a failed step takes no time.
				d.RequestInfo.RequestStarted = d.RequestInterval.Begin = d.RequestInterval.End = DateTime.Now;
				using ( HttpWebResponse response = (HttpWebResponse)context.GetResponse( ref request, true, out d.ResponseTime, proxy ) )
				{
					d.RequestInterval.End = d.DownloadInterval.Begin = d.DownloadInterval.End = DateTime.Now;
					if ( response.ResponseUri != request.RequestUri )
					{
						d.RequestInfo.RedirectedURL = response.ResponseUri.AbsoluteUri;
						d.RequestInfo.RedirectedHost = response.ResponseUri.Host.ToLower();
					}
					d.Size = response.ContentLength;
					d.CharacterSet = response.CharacterSet ?? string.Empty;
					d.Date = response.Headers[HttpResponseHeader.Date] ?? string.Empty;
					d.LastModified = response.Headers[HttpResponseHeader.LastModified] ?? string.Empty;
					d.Expires = response.Headers[HttpResponseHeader.Expires] ?? string.Empty;
					d.IsSaveCookie = response.Headers[HttpResponseHeader.SetCookie] != null;
					d.IsXml = ( response.ContentType ?? string.Empty ).Contains( "xml" );
					d.BodyUniqueName = TaskUtils.GenerateUniqueName();
					d.FileName = Path.Combine( Path.GetTempPath(), d.BodyUniqueName );
					using ( Stream body = response.GetResponseStream() )
					using ( FileStream file = new FileStream( d.FileName, FileMode.Create, FileAccess.ReadWrite ) )
					{
						byte[] buffer = new byte[65536];
						int count;
						while ( ( count = body.Read( buffer, 0, buffer.Length ) ) > 0 )
						{
							file.Write( buffer, 0, count );
							d.DownloadedSize += count;
						}
						d.DownloadInterval.End = DateTime.Now;
						d.Title = Regex.Match( HTTPUtils.GetHtmlPageFromStream( file, 65536, ref d.CharacterSet, true ), @"<title[^>]*>(.*?)</title>",
							RegexOptions.IgnoreCase | RegexOptions.Singleline ).Groups[1].Value.Trim();
					}
					if ( d.Size < 0 )
					{
						d.Size = d.DownloadedSize;
					}
					StateDescription = (int)response.StatusCode < 400 ? HttpStatusCode.Done : response.StatusCode.ToString();
				}
			}
			catch ( Exception ex )
			{
				WebException webException = ex as WebException;
				StateDescription = webException != null ? webException.Status.ToString() : ex.GetType().Name;
				ErrorMessage = ex.Message;
			}
		}
	}

	/// <summary>
	/// One page's request, its response's headers and the body file.
	/// </summary>
	public class Downloader
	{
		public RequestInfo RequestInfo = new RequestInfo();
		public WebRequest Request;
		public string Title = string.Empty;
		/// <summary>
		/// Bytes of the body, as the server tells them until the download ends.
		/// </summary>
		public long Size;
		public long DownloadedSize;
		public string FileName = string.Empty;
		public string BodyUniqueName = string.Empty;
		public string CharacterSet = string.Empty;
		public string LastModified = string.Empty;
		public string Date = string.Empty;
		public string Expires = string.Empty;
		/// <summary>
		/// The server sent a cookie to keep.
		/// </summary>
		public bool IsSaveCookie;
		public bool IsXml;
		public TimeSpan ResponseTime;
		public TimeInterval RequestInterval = new TimeInterval();
		public TimeInterval DownloadInterval = new TimeInterval();

		/// <summary>
		/// Ends the task's request if it still runs; the body file stays for the task.
		/// </summary>
		public void Close( string uniqueName )
		{
			if ( Request != null )
			{
				Request.Abort();
			}
		}
	}

	public class RequestInfo
	{
		public string URL = string.Empty;
		public string RedirectedURL = string.Empty;
		public string Referer = string.Empty;
		public string Host = string.Empty;
		public string RedirectedHost = string.Empty;
		public int Level;
		public DateTime? RequestStarted;
	}

	public class TimeInterval
	{
		public DateTime Begin;
		public DateTime End;

		public TimeSpan Interval
		{
			get { return End - Begin; }
		}
	}
}
