// Stand-in for the licensing web service's generated SOAP client (a licence server that cannot be
// had here). It offers no operation, so every licence check through it is refused.
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Engine.MultiThreading.AppLicensingServiceReference
{
	public class AppLicensingServicePortTypeClient
	{
		public AppLicensingServicePortTypeClient( Binding binding, EndpointAddress remoteAddress )
		{
		}
	}
}
