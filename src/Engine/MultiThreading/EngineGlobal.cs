namespace Engine.MultiThreading
{
	/// <summary>
	/// Switches that are global to the program.
	/// </summary>
	public static class EngineGlobal
	{
		/// <summary>
		/// Set to ask a running page download of the editors to give up.
		/// </summary>
		public static bool IsAborted { get; set; }

		public static class Behaviour
		{
			public static bool ShouldUseBatchSessions = true;
			public static bool UsesSaveSessionToFile = true;
			public static bool UsesAdvancedVisualCustomDataEditor = true;
			/// <summary>
			/// Keeps the body files of pages that were not processed to the end.
			/// </summary>
			public static bool ShouldNonDeleteBodyFile = false;
		}
	}

	public static class MTConst
	{
		public const string BACK_SLASH = "\\";
	}
}
