// Stand-in for the IntelliLock licensing SDK (outside code that cannot be had here).
// No licence file exists on this machine and none is made: the licence it reports is what an
// install without one has, a trial licence with no additional licence information.
using System;
using System.ComponentModel;

namespace Engine.MultiThreading.License
{
	public class IntelliLockLicense
	{
		public bool IsTrial
		{
			get { return true; }
		}

		public string ReadAdditonalLicenseInformation( bool decrypt )
		{
			return string.Empty;
		}
	}

	public static class LicenseUtils
	{
		private static readonly IntelliLockLicense license = new IntelliLockLicense();

		public static IntelliLockLicense License
		{
			get { return license; }
		}
	}

	/// <summary>
	/// Validates against the same licence state as the program's own providers.
	/// </summary>
	public class IntelliLockLicenseProvider : LicenseHost.ColumnLicenseProvider
	{
	}
}
