/*
 * Supplies fixed column names for service data storage and a check that rejects reserved names.
 * CheckName compares a name against strings from a resource lookup and throws on an exact match,
 * unless a lookup flag skips the check. The static constructor validates a license before the
 * class is first used.
 */
namespace Engine.MultiThreading.Storage
{
    [System.ComponentModel.LicenseProvider(typeof(LicenseHost.ColumnLicenseProvider))]
    public static class ServiceDataColumns
    {
        public const string KeyColumnName = "Key";
        
        public const string ParentItemIndexColumnName = "ParentItemIndex";
        
        public const string DefaultColumnName = "Value";
        
        public const string StandardColumnURL = "URL";
        
        public const string StandardColumnPosition = "Position";
        
        public const string StandardColumnValue = "Value";



        public static void CheckName(string name)
        {


            // When this lookup returns true, every name is accepted and no list is built.
            if (ResourceCatalog.StringLookup.NJT398DZ8f(92))
                return;



            string[] controlNames = new string[]
   {
            ResourceCatalog.StringLookup.HbK3aOVZ8D(5578),
            ResourceCatalog.StringLookup.HbK3aOVZ8D(5524),
            ResourceCatalog.StringLookup.HbK3aOVZ8D(5588),
            ResourceCatalog.StringLookup.HbK3aOVZ8D(5602),
            ResourceCatalog.StringLookup.HbK3aOVZ8D(5558),
            ResourceCatalog.StringLookup.HbK3aOVZ8D(5588)
   };











            foreach (var controlName in controlNames)
            {
                // String equality here is ordinal and case-sensitive, so a name differing only in
                // case passes.
                if (controlName == name)
                {
                    throw new System.Exception(string.Format(ResourceCatalog.StringLookup.HbK3aOVZ8D(5612), name));



                }
            }
        }



        /// <summary>
        /// A failed validation throws LicenseException, which callers see as
        /// TypeInitializationException on first use of the class.
        /// </summary>
        static ServiceDataColumns() => System.ComponentModel.LicenseManager.Validate(System.Type.GetTypeFromHandle(RuntimeTypes.TypeHandles.e53w34m968awCm9P85taUZe(33554472)));
    }
}
