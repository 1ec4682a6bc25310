using System;
using System.ComponentModel;
using Engine.MultiThreading.License;

namespace LicenseHost
{
	/// <summary>
	/// Grants the engine's types a licence while the licence state allows use: a trial, or a
	/// licence that carries its owner's information. Anything else is refused.
	/// </summary>
	public class ColumnLicenseProvider : LicenseProvider
	{
		public override System.ComponentModel.License GetLicense( LicenseContext context, Type type, object instance, bool allowExceptions )
		{
			IntelliLockLicense license = LicenseUtils.License;
			if ( license != null && ( license.IsTrial || license.ReadAdditonalLicenseInformation( false ).Trim() != string.Empty ) )
			{
				return new GrantedLicense( type.FullName );
			}
			if ( allowExceptions )
			{
				throw new LicenseException( type, instance );
			}
			return null;
		}

		private class GrantedLicense : System.ComponentModel.License
		{
			private string key;

			public GrantedLicense( string key )
			{
				this.key = key;
			}

			public override string LicenseKey
			{
				get { return key; }
			}

			public override void Dispose()
			{
			}
		}
	}
}
