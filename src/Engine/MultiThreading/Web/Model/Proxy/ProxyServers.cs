using System.Collections.Generic;
using System.IO;

namespace Engine.MultiThreading.Web.Model.Proxy
{
	public class ProxyServer
	{
		public string Host = string.Empty;
		public string Port = string.Empty;
		public string UserName = string.Empty;
		public string Password = string.Empty;
		public bool IsEnabled = true;
		public int PercentOfDistrust;
	}

	/// <summary>
	/// The proxy list of a file, a line per proxy: host;port;user;password;enabled;distrust.
	/// </summary>
	public class ProxyServers
	{
		private List<ProxyServer> proxies = new List<ProxyServer>();

		public string FileWithProxyServers;

		/// <summary>
		/// Creates the file, empty, when it does not exist.
		/// </summary>
		public void Init()
		{
			if ( !File.Exists( FileWithProxyServers ) )
			{
				File.WriteAllText( FileWithProxyServers, string.Empty );
			}
		}

		public void Load()
		{
			proxies.Clear();
			ImportFromCSVFile( FileWithProxyServers );
		}

		public void Save()
		{
			List<string> lines = new List<string>();
			foreach ( ProxyServer ps in proxies )
			{
				lines.Add( string.Join( ";", new string[] { ps.Host, ps.Port, ps.UserName, ps.Password, ps.IsEnabled.ToString(), ps.PercentOfDistrust.ToString() } ) );
			}
			File.WriteAllLines( FileWithProxyServers, lines.ToArray() );
		}

		public IEnumerable<ProxyServer> GetAllProxies()
		{
			return proxies;
		}

		public void Insert( int index, ProxyServer proxyServer )
		{
			proxies.Insert( index, proxyServer );
		}

		public void Remove( ProxyServer proxyServer )
		{
			proxies.Remove( proxyServer );
		}

		public void Remove( List<ProxyServer> proxyServers )
		{
			foreach ( ProxyServer ps in proxyServers )
			{
				proxies.Remove( ps );
			}
		}

		public ProxyServer FindByHost( string host )
		{
			return proxies.Find( ps => ps.Host == host );
		}

		/// <summary>
		/// Adds the proxy of each line, "host:port" or "host;port" with the other fields after it
		/// when given, unless its host is in the list already. A line without a numeric port,
		/// such as a heading, is passed over.
		/// </summary>
		public void ImportFromLines( string[] lines )
		{
			foreach ( string line in lines )
			{
				string[] fields = line.Trim().Split( line.Contains( ";" ) ? ';' : ':' );
				int port;
				if ( fields.Length < 2 || !int.TryParse( fields[1], out port ) || FindByHost( fields[0] ) != null )
				{
					continue;
				}
				ProxyServer ps = new ProxyServer();
				ps.Host = fields[0];
				ps.Port = fields[1];
				ps.UserName = fields.Length > 2 ? fields[2] : string.Empty;
				ps.Password = fields.Length > 3 ? fields[3] : string.Empty;
				ps.IsEnabled = fields.Length < 5 || bool.Parse( fields[4] );
				ps.PercentOfDistrust = fields.Length < 6 ? 0 : int.Parse( fields[5] );
				proxies.Add( ps );
			}
		}

		public void ImportFromCSVFile( string fileName )
		{
			ImportFromLines( File.ReadAllLines( fileName ) );
		}
	}
}
