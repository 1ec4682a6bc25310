/*
 * Holds an id, a location string and a parent id, which default to 0, empty and 0, and validates
 * the license on first use.
 */
namespace Engine.State
{
    using System;
    using System.ComponentModel;

    [LicenseProvider(typeof(LicenseHost.ColumnLicenseProvider))]
    internal class ConnectionOptions
    {
        public Int32 Id = 0;
        public string Location = string.Empty;
        public Int32 ParentId = 0;

        static ConnectionOptions()
        {
            LicenseManager.Validate(typeof(ConnectionOptions));
        }
    }
}
