using System;
using System.Net;

namespace Engine.MultiThreading.Web.Model.Requester.Web
{
	public enum WebRequestMethod
	{
		GET
	}

	/// <summary>
	/// The requests for one URL, with the cookie it carries.
	/// </summary>
	public class WebContext
	{
		private Uri uri;
		private string cookie;
		private WebRequestMethod method;

		public WebContext( Uri uri, string cookie, WebRequestMethod method )
		{
			this.uri = uri;
			this.cookie = cookie;
			this.method = method;
		}

		/// <summary>
		/// A request for the URL that sends the cookie, and the referer when it is not "". It
		/// goes directly, not through the system's proxy.
		/// </summary>
		public WebRequest GetRequest( string referer, bool isKeepAlive )
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create( uri );
			request.Method = method.ToString();
			request.KeepAlive = isKeepAlive;
			request.Proxy = null;
			request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
			if ( referer != string.Empty )
			{
				request.Referer = referer;
			}
			if ( cookie != string.Empty )
			{
				request.Headers[HttpRequestHeader.Cookie] = cookie;
			}
			return request;
		}

		/// <summary>
		/// Sends the request (a new one when it is null) through the proxy when there is one, and
		/// gives its response and the time the response took. An HTTP error status throws, unless
		/// isAcceptErrorStatus, which gives the error's response.
		/// </summary>
		public WebResponse GetResponse( ref WebRequest request, bool isAcceptErrorStatus, out TimeSpan elapsed, IWebProxy proxy )
		{
			if ( request == null )
			{
				request = GetRequest( string.Empty, false );
			}
			if ( proxy != null )
			{
				request.Proxy = proxy;
			}
			DateTime started = DateTime.Now;
			try
			{
				return request.GetResponse();
			}
			catch ( WebException ex )
			{
				if ( !isAcceptErrorStatus || ex.Status != WebExceptionStatus.ProtocolError )
				{
					throw;
				}
				return ex.Response;
			}
			finally
			{
				elapsed = DateTime.Now - started;
			}
		}
	}
}
