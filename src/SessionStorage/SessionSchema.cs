/*
 * Gathers the session database's table and column names as string constants. Several column
 * constants hold the same text, so renaming one column means changing every constant that carries
 * its name.
 */
namespace SessionStorage
{
	/// <summary>
	/// Table and column names of the session database, as the DDL in SessionDatabase creates them.
	/// </summary>
	internal static class SessionSchema
	{
		public const string VersionTable = "Version";
		public const string GroupsTable = "Groups";
		public const string TitlesTable = "Titles";
		public const string NamesTable = "Names";
		public const string SessionsTable = "Sessions";
		public const string MessagesTable = "Messages";
		public const string MessageLinksTable = "MessageLinks";
		public const string StatisticsTable = "Statistics";
		public const string ItemsTable = "Items";
		public const string ItemLinksTable = "ItemLinks";
		public const string SessionItemsTable = "SessionItems";
		public const string AttachmentsTable = "Attachments";
		public const string LibraryTable = "Library";

		public const string VersionColumn = "Version";
		/// <summary>
		/// Differs from IdColumn only in letter case, so an exact, case-sensitive string comparison
		/// treats the two as different names.
		/// </summary>
		public const string KeyColumn = "ID";
		public const string IdColumn = "Id";
		public const string SessionIdColumn = "SessionId";
		public const string SessionNameColumn = "Name";
		/// <summary>
		/// Holds the same "Name" text as SessionNameColumn and ItemNameColumn, so only the table
		/// each one is used with tells them apart.
		/// </summary>
		public const string TitleColumn = "Name";
		/// <summary>
		/// Same text as StartTimeColumn. EndTimeColumn below repeats StopTimeColumn the same way.
		/// </summary>
		public const string CreatedColumn = "StartTime";
		public const string GroupColumn = "GroupName";
		public const string DataColumn = "Data";
		public const string StartTimeColumn = "StartTime";
		public const string PauseTimeColumn = "PauseTime";
		public const string StopTimeColumn = "StopTime";
		public const string EndTimeColumn = "StopTime";
		public const string ItemNameColumn = "Name";
		public const string ParentColumn = "Parent";
		public const string TypeColumn = "Type";
		/// <summary>
		/// Same text as DataColumn.
		/// </summary>
		public const string ItemDataColumn = "Data";
		public const string ValueColumn = "Value";
		/// <summary>
		/// Same text as SessionIdColumn. NameIdColumn likewise repeats KeyColumn.
		/// </summary>
		public const string MessageSessionColumn = "SessionId";
		public const string MessageIdColumn = "MessageId";
		public const string NameIdColumn = "ID";
		public const string LibraryOwnerColumn = "LibraryOwner";
		public const string LibraryKeyColumn = "LibraryKey";
		public const string LibraryValueColumn = "LibraryValue";
	}
}
