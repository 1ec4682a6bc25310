using System;

namespace Engine.MultiThreading
{
	/// <summary>
	/// One stored session as SessionDatabase reads and writes it.
	/// </summary>
	public class SessionInfo
	{
		public delegate void SessionSavingHandler( SessionInfo sessionInfo );

		public int Id { get; set; }
		public int SessionId;
		public string SessionGroup = string.Empty;
		public string SessionTitle = string.Empty;
		public string SessionData = string.Empty;
		public DateTime DateTimeStarted;
		public DateTime DateTimePaused;
		public DateTime DateTimeStopped;
	}
}
