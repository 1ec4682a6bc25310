using System;

namespace Engine.MultiThreading.Common.TaskExceptions
{
	/// <summary>
	/// A database file could not be opened; it was moved aside to BrokenFilePath.
	/// </summary>
	public class DatabaseWasDamaged : Exception
	{
		public string BrokenFilePath { get; private set; }

		public DatabaseWasDamaged( string brokenFilePath, string message )
			: base( message )
		{
			BrokenFilePath = brokenFilePath;
		}
	}
}
