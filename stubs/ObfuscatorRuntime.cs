// Stand-in for the obfuscator's runtime that hides the program's strings and type handles.
// It decodes nothing: it holds no hidden text (every lookup is empty or false) and cannot name
// the type behind a hidden handle.
using System;

namespace ResourceCatalog
{
	public static class StringLookup
	{
		public static bool NJT398DZ8f( int id )
		{
			return false;
		}

		public static string HbK3aOVZ8D( int id )
		{
			return string.Empty;
		}
	}
}

namespace RuntimeTypes
{
	public static class TypeHandles
	{
		public static RuntimeTypeHandle e53w34m968awCm9P85taUZe( int id )
		{
			return default( RuntimeTypeHandle );
		}
	}
}
