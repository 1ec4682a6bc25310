/*
 * Serves fixed HTML over HttpListener on a free loopback port. The constructor asks the system for
 * an unused port, registers both host names for it and starts a background accept thread, which
 * passes each request to the thread pool. Answer logs the host and path, waits for any delay set
 * for that path, then sends the page with its placeholders filled in, or a 404. Dispose closes the
 * listener, which ends the accept loop.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace WebScraper.Tests
{
	/// <summary>
	/// A small site on this machine: pages by path and query, served at Root (127.0.0.1) and at
	/// OtherRoot (localhost, another host name for the same site). "{root}" and "{other}" in a page
	/// stand for the two.
	/// </summary>
	public sealed class TestSite : IDisposable
	{
		public readonly string Root;
		public readonly string OtherRoot;
		public readonly Dictionary<string, string> Pages = new Dictionary<string, string>();
		public readonly Dictionary<string, int> Delays = new Dictionary<string, int>();
		public readonly ConcurrentQueue<string> Requested = new ConcurrentQueue<string>();
		private readonly HttpListener listener = new HttpListener();

		public TestSite()
		{
			// Port 0 lets the system pick a free port. The probe is stopped at once so
			// HttpListener can bind that port.
			TcpListener probe = new TcpListener( IPAddress.Loopback, 0 );
			probe.Start();
			int port = ( (IPEndPoint)probe.LocalEndpoint ).Port;
			probe.Stop();
			Root = "http://127.0.0.1:" + port + "/";
			OtherRoot = "http://localhost:" + port + "/";
			listener.Prefixes.Add( Root );
			listener.Prefixes.Add( OtherRoot );
			listener.Start();
			new Thread( Serve ) { IsBackground = true }.Start();
		}

		private void Serve()
		{
			while ( listener.IsListening )
			{
				HttpListenerContext context;
				try
				{
					// GetContext throws once Dispose closes the listener; returning then ends the
					// background thread.
					context = listener.GetContext();
				}
				catch ( Exception )
				{
					return;
				}
				// Each request runs on its own pool thread, so a delayed page does not hold up
				// other requests.
				ThreadPool.QueueUserWorkItem( _ => Answer( context ) );
			}
		}

		private void Answer( HttpListenerContext context )
		{
			string path = context.Request.Url.PathAndQuery;
			Requested.Enqueue( context.Request.Url.Host + path );
			int delay;
			// Delays and Pages are keyed by path plus query, so "/search?q=tea" is a separate key
			// from "/search".
			if ( Delays.TryGetValue( path, out delay ) )
			{
				Thread.Sleep( delay );
			}
			string page;
			if ( Pages.TryGetValue( path, out page ) )
			{
				byte[] body = Encoding.UTF8.GetBytes( page.Replace( "{root}", Root ).Replace( "{other}", OtherRoot ) );
				context.Response.ContentType = "text/html; charset=utf-8";
				context.Response.OutputStream.Write( body, 0, body.Length );
			}
			else
			{
				context.Response.StatusCode = 404;
			}
			// Close can throw when the client has already gone, for example after a stopped run.
			// The throw is swallowed because an unhandled exception on a pool thread ends the
			// process.
			try
			{
				context.Response.Close();
			}
			catch ( Exception )
			{
			}
		}

		public void Dispose()
		{
			listener.Close();
		}
	}
}
