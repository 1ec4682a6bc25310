/*
 * Keeps one shared FileDatabase, created by the static constructor after a license check, and
 * builds every query through it by string formatting, with text values passed through escape
 * helpers and placed in quotes. Schema setup comes first: UpgradeSchema creates the tables and
 * seeds the version row, and RunMigrations then runs the migration entries past the stored
 * version. The session methods insert, load, save, list and delete session rows. They check
 * IsConnected first and return 0, null or nothing when it is false. The other methods manage items
 * grouped by parent id, a name table and per-owner key/value library rows, without that check.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Text;
using System.Data;
using Engine.MultiThreading;
using Engine.MultiThreading.Common;
using DataAccessProviders;
using Engine.State;
using LicenseHost;

namespace SessionStorage
{
    /// <summary>
    /// The attribute names the provider that LicenseManager.Validate consults in the static
    /// constructor. A failed validation throws from the type initializer, so no member of this
    /// class can be used afterwards.
    /// </summary>
    [LicenseProvider(typeof(ColumnLicenseProvider))]
    internal static class SessionDatabase
    {
        /// <summary>
        /// Written into the version row the first time UpgradeSchema creates it. RunMigrations also
        /// uses it as the stored version when reading that row fails.
        /// </summary>
        private const int SchemaVersion = 2;
        #region Variables
        /// <summary>
        /// Not assigned in this class. The session methods read it to decide whether to touch
        /// Database at all.
        /// </summary>
        internal static bool IsConnected;
        internal static SessionInfo CurrentSession;
        internal static bool IsSaving;
        /// <summary>
        /// The single instance behind every query here and behind GetConnection. Its transaction
        /// state is therefore shared by every caller.
        /// </summary>
        private static FileDatabase Database;

        #endregion

        #region Delegates
        /// <summary>
        /// Invoked by SaveSession before the row is written, so a handler can still change the
        /// session's fields and those changes are saved.
        /// </summary>
        public static SessionInfo.SessionSavingHandler SessionSaving;

        #endregion

        /// <summary>
        /// Validate runs before Database is created, so a rejected license leaves no database
        /// instance behind.
        /// </summary>
        static SessionDatabase()
        {
            LicenseManager.Validate(typeof(SessionDatabase));
            Database = new FileDatabase();
        }

        #region Properties
        /// <summary>
        /// Hands out the same instance this class uses, so a transaction started through it also
        /// covers this class's statements.
        /// </summary>
        internal static FileDatabase GetConnection()
        {
            return Database;
        }
        #endregion

        #region Static Methods

        /// <summary>
        /// Makes the base schema. Every statement is CREATE TABLE IF NOT EXISTS, and the seed uses
        /// INSERT OR IGNORE, so a second call changes nothing and never resets a stored version.
        /// </summary>
        public static void UpgradeSchema()
        {
            if (!IsConnected)
            {
                return;
            }

            // One transaction covers all the statements, so either the whole schema appears or
            // none of it does.
            Database.StartTransaction();
            try
            {
                // The version row always gets ID 1, which is the row RunMigrations reads back with
                // "where Id=1".
                Database.Execute(string.Format("CREATE TABLE IF NOT EXISTS {0} (ID integer PRIMARY KEY, Version integer); INSERT OR IGNORE INTO {0}(Id, Version) VALUES(1, {1})", SessionSchema.VersionTable, SchemaVersion));

                Database.Execute(string.Format("CREATE TABLE IF NOT EXISTS {0} (ID INTEGER PRIMARY KEY NOT NULL, Name text NULL)", SessionSchema.GroupsTable));

                Database.Execute(string.Format("CREATE TABLE IF NOT EXISTS {0} (ID INTEGER PRIMARY KEY NOT NULL, Name text NULL)", SessionSchema.TitlesTable));

                Database.Execute(string.Format("CREATE TABLE IF NOT EXISTS {0} (ID INTEGER PRIMARY KEY NOT NULL, Name text NULL)", SessionSchema.NamesTable));

                Database.Execute(string.Format("CREATE TABLE IF NOT EXISTS {0} (ID INTEGER PRIMARY KEY NOT NULL, SessionId INTEGER NULL, GroupName TEXT, Name TEXT, Data TEXT NULL, StartTime TEXT NULL, PauseTime TEXT NULL, StopTime TEXT NULL)", SessionSchema.SessionsTable));

                Database.Execute(string.Format("CREATE TABLE IF NOT EXISTS {0} (ID INTEGER PRIMARY KEY NOT NULL, MsgType integer NULL, msgText Text, DateTime Text, Progress Real Not Null, Att1 text NULL, Att2 Text NULL, Att3 Text NULL, SessionId Integer, Disk Text, Tag Text)", SessionSchema.MessagesTable));

                Database.Execute(string.Format("CREATE TABLE IF NOT EXISTS {0} (ID INTEGER PRIMARY KEY NOT NULL, MessageId integer NOT NULL)", SessionSchema.MessageLinksTable));

                Database.Execute(string.Format("CREATE TABLE IF NOT EXISTS {0} (ID INT PRIMARY KEY NOT NULL, DateTime TEXT NOT NULL, Count INTEGER NOT NULL, Bytes INTEGER NULL, ElapsedMilliseconds TEXT NULL)", SessionSchema.StatisticsTable));

                Database.CommitTransaction();
            }
            catch
            {
                // A failed statement undoes the whole upgrade, so no transaction is left open.
                Database.RollbackTransaction();
                // A bare throw passes the original exception and its stack trace on to the caller
                // after the rollback.
                throw;
            }
        }

        /// <summary>
        /// Reads the stored schema version, runs every migration entry whose index is above it,
        /// then writes the last index back. Failures are logged through TaskLog and never reach the
        /// caller.
        /// </summary>
        public static void RunMigrations()
        {
            try
            {
                if (Database == null)
                    return;

                // Each array index is a schema version. Entry i holds the statements that bring
                // the database to version i, joined with "#". Entry 0 holds seven statements and
                // entry 1 holds one.
                string[] sqls = new string[] { string.Format("CREATE TABLE IF NOT EXISTS {0} (ID INTEGER PRIMARY KEY NOT NULL, FiledName text NULL, Filed2Name text NULL)", SessionSchema.GroupsTable) + "#" +
                    string.Format("CREATE TABLE IF NOT EXISTS {0} (ID INTEGER PRIMARY KEY NOT NULL, FiledName text NULL, Filed2Name text NULL)", SessionSchema.TitlesTable) + "#" +
                    string.Format("CREATE TABLE IF NOT EXISTS {0} (ID INTEGER PRIMARY KEY NOT NULL, FiledName text NULL, Filed2Name text NULL)", SessionSchema.NamesTable) + "#" +
                    string.Format("CREATE TABLE IF NOT EXISTS {0} (ID INTEGER PRIMARY KEY NOT NULL, SessionId INTEGER NULL, GroupName TEXT NULL, Name TEXT NULL, Name2 TEXT NULL, Data TEXT NULL, Data2 TEXT NULL, StartTime TEXT NULL, PauseTime TEXT NULL, StopTime TEXT NULL)", SessionSchema.SessionsTable) + "#" +
                    string.Format("CREATE TABLE IF NOT EXISTS {0} (ID INTEGER PRIMARY KEY NOT NULL, MsgType integer NULL, msgText Text, DateTime Text, Att0 Real Not Null, Att1 text NULL, Att2 Text NULL, Att3 Text NULL, Att4 Text, Att5 Text, SessionId Integer)", SessionSchema.MessagesTable) + "#" +
                    string.Format("CREATE TABLE IF NOT EXISTS {0} (ID INTEGER PRIMARY KEY NOT NULL, MessageId integer NOT NULL, Attribute1 text NULL, Attribute2 text NULL)", SessionSchema.MessageLinksTable) + "#" +
                     string.Format("CREATE TABLE IF NOT EXISTS {0} (ID INTEGER PRIMARY KEY NOT NULL, DateTime TEXT NOT NULL, Count INTEGER NULL, Bytes INTEGER NULL, ElapsedMilliseconds TEXT NULL)", SessionSchema.StatisticsTable),
                     string.Format("CREATE TABLE IF NOT EXISTS {0} (ID INTEGER PRIMARY KEY NOT NULL, DateTime TEXT NOT NULL, Count INTEGER NULL, Bytes INTEGER NULL, ElapsedMilliseconds TEXT NULL)", SessionSchema.StatisticsTable) };

                int version = -1;
                try
                {
                    // If the row is missing, the read fails or the value won't cast to int, the
                    // catch assumes SchemaVersion.
                    version = (int)Database.GetScalar(string.Format("select {1} from {0} where Id=1", SessionSchema.VersionTable, SessionSchema.VersionColumn));
                }
                catch
                {
                    version = SchemaVersion;
                }

                int lastVersion = version;
                // For example, a stored version of 0 skips entry 0, runs only sqls[1] and leaves
                // lastVersion at 1. A stored version of 1 or more, including the fallback of 2,
                // runs no entry because the array has two entries.
                for (int i = version + 1; i < sqls.Length; i++)
                {
                    string q = sqls[i];
                    // Each entry is split on "#", and each resulting statement runs in its own
                    // transaction. When one fails, it is rolled back and logged, and the rest of
                    // the entry still runs.
                    string[] setArray = q.Split(new String[] { "#" }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string sql in setArray)
                    {
                        try
                        {
                            Database.StartTransaction();
                            Database.Execute(sql);
                            Database.CommitTransaction();
                        }
                        catch (Exception ex)
                        {
                            Database.RollbackTransaction();
                            TaskLog.Exception(ex);
                        }
                    }

                    // The version advances even when statements in the entry failed, because those
                    // failures are only logged above.
                    lastVersion = i;
                }

                // The version row is written only when at least one entry ran.
                if (lastVersion > version)
                {
                    try
                    {
                        Database.StartTransaction();
                        // There is no WHERE clause, so every row of the version table gets the new
                        // value.
                        Database.Execute(string.Format("UPDATE {0} SET {1} = {2}", SessionSchema.VersionTable, SessionSchema.VersionColumn, lastVersion.ToString()));
                        Database.CommitTransaction();
                    }
                    catch (Exception ex)
                    {
                        Database.RollbackTransaction();
                        TaskLog.Exception(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches anything outside the per-statement handlers, so the migration never
                // throws.
                TaskLog.Exception(ex);
            }
        }
        /// <summary>
        /// Returns 0 when not connected. Otherwise it returns what ToInt makes of max() over the
        /// session id column.
        /// </summary>
        public static int GetMaxSessionId()
        {
            if (!IsConnected)
            {
                return 0;
            }

            return EngineUtils.ToInt(Database.GetScalar(string.Format("SELECT max({1}) FROM {0}", SessionSchema.SessionsTable, SessionSchema.SessionIdColumn)));
        }
        /// <summary>
        /// Inserts the name and the current time, takes the new row's key, and then sets that row's
        /// session id column to 1. Both statements run inside one transaction. For example, a new
        /// key of 42 gives row 42 a session id of 1, and 42 is returned.
        /// </summary>
        public static int InsertSession(string sessionName)
        {
            if (!IsConnected)
            {
                return 0;
            }

            int sessionId = 0;

            Database.StartTransaction();

            sessionId = Database.ExecuteWithGetLastInsertedId(string.Format("INSERT INTO {0}({1}, {2}) VALUES('{3}' , '{4}')", SessionSchema.SessionsTable, SessionSchema.SessionNameColumn, SessionSchema.CreatedColumn, EngineUtils.EscapeQuotes(sessionName), Database.ConvertDateTimeToSql(DateTime.Now)));

            // The WHERE matches on the key column, using the id that the insert just returned.
            Database.Execute(string.Format("UPDATE {0} SET {1} = 1 WHERE {2} = {3}", SessionSchema.SessionsTable, SessionSchema.SessionIdColumn, SessionSchema.KeyColumn, sessionId));

            Database.CommitTransaction();

            return sessionId;
        }
        /// <summary>
        /// Fills e from the row whose Id equals e.Id. When no row matches, e is left unchanged.
        /// e.Id itself is never overwritten.
        /// </summary>
        public static void LoadSession(SessionInfo e)
        {
            if (!IsConnected)
            {
                return;
            }

            System.Data.DataRow row = Database.GetRow(string.Format("SELECT * FROM {0} WHERE Id = {1}", SessionSchema.SessionsTable, e.Id));

            if (row != null)
            {
                try
                {
                    e.SessionId = EngineUtils.ToInt(row[SessionSchema.SessionIdColumn]);
                    e.SessionGroup = row[SessionSchema.GroupColumn].ToString();
                    e.SessionTitle = row[SessionSchema.TitleColumn].ToString();
                    e.SessionData = row[SessionSchema.DataColumn].ToString();
                    e.DateTimeStarted = Database.ConvertDateTimeFromSql(row[SessionSchema.StartTimeColumn]);
                    e.DateTimePaused = Database.ConvertDateTimeFromSql(row[SessionSchema.PauseTimeColumn]);
                    e.DateTimeStopped = Database.ConvertDateTimeFromSql(row[SessionSchema.StopTimeColumn]);
                }
                finally
                {
                    // Disposing the row's table frees the DataTable that GetRow created to hold
                    // the row, even when a conversion above throws.
                    row.Table.Dispose();
                }
            }
        }
        /// <summary>
        /// REPLACE INTO keys on e.Id, so an existing row with that key is replaced as a whole and a
        /// missing one is inserted. Numbers go in unquoted, text is escaped and quoted, and dates
        /// go through ConvertDateTimeToSql.
        /// </summary>
        public static void SaveSession(SessionInfo e)
        {
            if (!IsConnected)
            {
                return;
            }

            if (SessionSaving != null)
            {
                SessionSaving(e);
            }

            Database.Execute(string.Format("REPLACE INTO {0} ({1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}) VALUES({9},{10}, '{11}', '{12}','{13}', '{14}', '{15}', '{16}')",
                SessionSchema.SessionsTable, SessionSchema.KeyColumn, SessionSchema.SessionIdColumn, SessionSchema.GroupColumn, SessionSchema.TitleColumn, SessionSchema.DataColumn, SessionSchema.StartTimeColumn, SessionSchema.PauseTimeColumn, SessionSchema.StopTimeColumn,
                e.Id,
                e.SessionId, Database.EscapeSqlString(e.SessionGroup),
                Database.EscapeSqlString(e.SessionTitle), Database.EscapeSqlString(e.SessionData),
                Database.ConvertDateTimeToSql(e.DateTimeStarted), Database.ConvertDateTimeToSql(e.DateTimePaused), Database.ConvertDateTimeToSql(e.DateTimeStopped)));

            // A default DateTime has 0 ticks, so this branch runs only once a stop time is set. It
            // then clears the session id of other rows that point at this one. For example, with
            // e.Id 7 it runs "SET SessionId = null WHERE SessionId = 7 AND key <> 7", so row 7
            // keeps its own value.
            if (e.DateTimeStopped.Ticks != 0)
            {
                Database.Execute(string.Format("UPDATE {0} SET {1} = null WHERE {2} = {3} AND {4} <> {3}",
                    SessionSchema.SessionsTable, SessionSchema.SessionIdColumn, SessionSchema.SessionIdColumn, e.Id.ToString(), SessionSchema.KeyColumn));
            }
        }
        /// <summary>
        /// Both deletes run in one transaction, so the messages and the session rows are removed
        /// together.
        /// </summary>
        public static void DeleteSession(int sessionId)
        {
            if (!IsConnected)
            {
                return;
            }

            Database.StartTransaction();

            // The subquery reads the messages table itself. Every message whose message-session
            // value matches a message carrying this session id is deleted.
            Database.Execute(string.Format("DELETE FROM {0} WHERE {1} IN ( SELECT {1} FROM {0} WHERE {2} = {3})", SessionSchema.MessagesTable, SessionSchema.MessageSessionColumn, SessionSchema.SessionIdColumn, sessionId));

            Database.Execute(string.Format("DELETE FROM {0} WHERE {1} = {2}", SessionSchema.SessionsTable, SessionSchema.SessionIdColumn, sessionId));

            Database.CommitTransaction();
        }
        /// <summary>
        /// Groups the sessions table by the data column, keeps only values that occur more than
        /// five times and returns the largest of them through ToInt. For example, "3" occurring six
        /// times and "9" twice gives 3.
        /// </summary>
        public static int CountAllSessions()
        {
            if (!IsConnected)
            {
                return 0;
            }

            return EngineUtils.ToInt(Database.GetScalar(
                string.Format(
                "SELECT  MAX(S.{0}) AS {0} FROM ( SELECT {0} FROM {1} GROUP BY {0} HAVING  COUNT({0}) > 5 ORDER BY {0} DESC ) AS S",
                SessionSchema.DataColumn, SessionSchema.SessionsTable)));
        }
        /// <summary>
        /// Returns null when not connected, and otherwise an array that may be empty. Rows qualify
        /// when the end-time column lies between the converted bounds, both inclusive, and StopTime
        /// is neither null nor empty. They come back newest StopTime first. Errors are logged, and
        /// the sessions read so far are returned.
        /// </summary>
        public static SessionInfo[] GetSessions(DateTime dateTimeStart, DateTime dateTimeEnd, string sessionGroup)
        {
            if (!IsConnected)
            {
                return null;
            }

            List<SessionInfo> sessions = new List<SessionInfo>();

            try
            {
                using (System.Data.DataTable table = Database.GetTable(
                    string.Format("SELECT * FROM {0} WHERE ({1} >= '{2}' and {1} <= '{3}' and COALESCE(StopTime, '') <> '') {4} ORDER BY StopTime DESC",
                        SessionSchema.SessionsTable,
                    SessionSchema.EndTimeColumn, Database.ConvertDateTimeToSql(dateTimeStart), Database.ConvertDateTimeToSql(dateTimeEnd),
                    sessionGroup != string.Empty ? " AND " + SessionSchema.GroupColumn + "= '" + Database.EscapeSqlString(sessionGroup) + "' " : "")))
                {

                    if (table != null)
                    {
                        foreach (System.Data.DataRow row in table.Rows)
                        {
                            SessionInfo session = new SessionInfo();
                            sessions.Add(session);

                            // Unlike LoadSession, this reads Id from the row and leaves
                            // SessionData unset.
                            session.Id = EngineUtils.ToInt(row[SessionSchema.IdColumn]);
                            session.SessionId = EngineUtils.ToInt(row[SessionSchema.SessionIdColumn]);
                            session.SessionGroup = row[SessionSchema.GroupColumn].ToString();
                            session.SessionTitle = row[SessionSchema.TitleColumn].ToString();
                            session.DateTimeStarted = Database.ConvertDateTimeFromSql(row[SessionSchema.StartTimeColumn]);
                            session.DateTimePaused = Database.ConvertDateTimeFromSql(row[SessionSchema.PauseTimeColumn]);
                            session.DateTimeStopped = Database.ConvertDateTimeFromSql(row[SessionSchema.StopTimeColumn]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                TaskLog.Exception(ex);
            }

            return sessions.ToArray();
        }
        /// <summary>
        /// Returns the name of the item whose key equals e.Id, or an empty string when no row is
        /// found.
        /// </summary>
        public static string GetItemText(ConnectionOptions e)
        {
            object textObj = Database.GetScalar(string.Format("SELECT {1} FROM {0} WHERE {2} = {3}", SessionSchema.ItemsTable, SessionSchema.ItemNameColumn, SessionSchema.KeyColumn, e.Id));

            if (textObj != null)
            {
                return textObj.ToString();
            }
            else
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Passes an empty data value, so saving an existing item this way also overwrites its data
        /// column with an empty string.
        /// </summary>
        public static void SaveItem(ConnectionOptions e, string text)
        {
            UpsertItem(e, text, string.Empty);
        }

        public static void UpsertItem(ConnectionOptions e, string text, string data)
        {
            string query = string.Empty;
            // A nonzero Id is taken as the id of an existing row, which is updated in place.
            if (e.Id != 0)
            {
                // e.Location is stored in the type column, and text in the name column.
                query = string.Format("UPDATE {0} SET {1} = {2}, {4} = '{5}', {6} = '{7}', {8} = '{9}' WHERE ID={3}", SessionSchema.ItemsTable, SessionSchema.ParentColumn, e.ParentId, e.Id, SessionSchema.TypeColumn, Database.EscapeSqlString(e.Location), SessionSchema.ItemNameColumn, Database.EscapeSqlString(text), SessionSchema.ItemDataColumn, Database.EscapeSqlString(data));
                Database.Execute(query);
            }
            else
            {
                query = string.Format("INSERT INTO {0}({1}, {2}, {3}, {4}) VALUES({5}, '{6}' , '{7}', '{8}')",
                   SessionSchema.ItemsTable, SessionSchema.ParentColumn, SessionSchema.TypeColumn, SessionSchema.ItemNameColumn, SessionSchema.ItemDataColumn, e.ParentId, Database.EscapeSqlString(e.Location), Database.EscapeSqlString(text), Database.EscapeSqlString(data));
                // The new id is written back into e.Id, so the next save of the same object
                // updates the row instead of inserting another.
                e.Id = Database.ExecuteWithGetLastInsertedId(query);
            }
        }

        /// <summary>
        /// An id of 0 is ignored, matching the "not yet saved" meaning that UpsertItem gives to 0.
        /// </summary>
        public static void RenameItem(int itemId, string name)
        {
            if (itemId != 0)
            {
                string query = string.Format("UPDATE {0} SET {1} = '{2}' WHERE ID= {3}", SessionSchema.ItemsTable, SessionSchema.ItemNameColumn, Database.EscapeSqlString(name), itemId);
                Database.Execute(query);
            }
        }
        /// <summary>
        /// A parent id of 0 is ignored, so this never deletes the items stored with parent 0.
        /// </summary>
        public static void DeleteChildren(int parentId)
        {
            if (parentId != 0)
            {
                string query = string.Format("DELETE FROM {0} WHERE {1} ={2}", SessionSchema.ItemsTable, SessionSchema.ParentColumn, parentId);
                Database.Execute(query);
            }
        }
        /// <summary>
        /// Clears the list and refills it with one pair for each item under parentId. Location
        /// comes from the name column and the pair's string comes from the value column. When no
        /// rows or no table come back, the list is left empty.
        /// </summary>
        public static void LoadChildren(int parentId, List<KeyValuePair<ConnectionOptions, string>> childs)
        {
            childs.Clear();

            using (System.Data.DataTable dt = Database.GetTable(string.Format("SELECT * FROM {0} WHERE {1} ={2}", SessionSchema.ItemsTable, SessionSchema.ParentColumn, parentId)))
            {
                if (dt != null)
                {
                    ConnectionOptions option = null;
                    foreach (System.Data.DataRow row in dt.Rows)
                    {
                        option = new ConnectionOptions();
                        // A direct cast, unlike the ToInt conversion used in the id-and-name
                        // loaders below.
                        option.Id = (int)row[SessionSchema.IdColumn];
                        option.Location = row[SessionSchema.ItemNameColumn].ToString();
                        // Children carry the parent id in ParentId, so passing them to UpsertItem
                        // keeps them under the same parent.
                        option.ParentId = parentId;
                        childs.Add(new KeyValuePair<ConnectionOptions, string>(option, row[SessionSchema.ValueColumn].ToString()));
                    }
                }
            }

        }
        /// <summary>
        /// Clears the dictionary and maps each item id under parentId whose type column equals type
        /// to that item's name.
        /// </summary>
        public static void LoadChildIdsAndTypes(int parentId, string type, Dictionary<int, string> childsIdAndType)
        {
            childsIdAndType.Clear();

            using (System.Data.DataTable dt = Database.GetTable(string.Format("SELECT * FROM {0} WHERE {1} ={2} AND {3} ='{4}'", SessionSchema.ItemsTable, SessionSchema.ParentColumn, parentId, SessionSchema.TypeColumn, Database.EscapeSqlString(type))))
            {
                if (dt != null)
                {
                    foreach (System.Data.DataRow row in dt.Rows)
                    {
                        childsIdAndType.Add(EngineUtils.ToInt(row[SessionSchema.IdColumn]), row[SessionSchema.ItemNameColumn].ToString());
                    }
                }
            }
        }
        /// <summary>
        /// The same as LoadChildIdsAndTypes, except that the row whose id equals excludedId is left
        /// out.
        /// </summary>
        public static void LoadChildIdsAndTypesFiltered(int parentId, string type, int excludedId, Dictionary<int, string> childsIdAndType)
        {
            childsIdAndType.Clear();

            using (System.Data.DataTable dt = Database.GetTable(string.Format("SELECT * FROM {0} WHERE {1} ={2} AND {3} ='{4}' AND {5} <> {6}", SessionSchema.ItemsTable, SessionSchema.ParentColumn, parentId, SessionSchema.TypeColumn, Database.EscapeSqlString(type), SessionSchema.IdColumn, excludedId)))
            {
                if (dt != null)
                {
                    foreach (System.Data.DataRow row in dt.Rows)
                    {
                        childsIdAndType.Add(EngineUtils.ToInt(row[SessionSchema.IdColumn]), row[SessionSchema.ItemNameColumn].ToString());
                    }
                }
            }
        }
        /// <summary>
        /// Counts the session items for sessionId. A null scalar is treated as 0 before the int
        /// cast.
        /// </summary>
        public static int CountSessionItems(int sessionId)
        {
            object result = Database.GetScalar(
                string.Format("SELECT Count(*) FROM {0} WHERE {1} = {2}",
                SessionSchema.SessionItemsTable, SessionSchema.SessionIdColumn, sessionId));

            if (result == null)
            {
                result = 0;
            }
            return (int)result;
        }
        /// <summary>
        /// Builds a comma list of the ids of this session's messages, for example "4,9,12". It
        /// deletes attachments with those message ids, then the messages, then the session's
        /// session items, and finally the items whose type column equals e.Id. Attachments go first
        /// because they are found through the message ids.
        /// </summary>
        public static void DeleteSessionGroup(SessionInfo e)
        {
            System.Text.StringBuilder ids = new System.Text.StringBuilder();

            using (System.Data.DataTable dt = Database.GetTable(
                string.Format("SELECT * FROM {0} WHERE {1} ={2}", SessionSchema.MessagesTable, SessionSchema.MessageSessionColumn, e.SessionId)))
            {
                if (dt != null)
                {
                    foreach (System.Data.DataRow row in dt.Rows)
                    {
                        if (ids.Length > 0)
                        {
                            ids.Append(",");
                        }
                        ids.Append(row[SessionSchema.IdColumn]);
                    }
                }
            }

            // With no messages the list is empty, and the attachment and message deletes are
            // skipped, since IN () would not be valid SQL.
            if (ids.Length != 0)
            {
                Database.Execute(string.Format("DELETE FROM {0} WHERE {1} IN ({2})", SessionSchema.AttachmentsTable, SessionSchema.MessageIdColumn, ids.ToString()));

                Database.Execute(string.Format("DELETE FROM {0} WHERE {1} IN ({2})", SessionSchema.MessagesTable, SessionSchema.IdColumn, ids.ToString()));
            }

            Database.Execute(string.Format("DELETE FROM {0} WHERE {1} = {2}", SessionSchema.SessionItemsTable, SessionSchema.SessionIdColumn, e.SessionId));

            Database.Execute(string.Format("DELETE FROM {0} WHERE {1} = {2}", SessionSchema.ItemsTable, SessionSchema.TypeColumn, e.Id));
        }
        /// <summary>
        /// Looks up a positive id for the name in the names table and returns it. Otherwise it
        /// inserts the name and returns the id of the new row.
        /// </summary>
        public static int GetOrCreateId(string name)
        {
            object id = Database.GetScalar(string.Format("SELECT {1} FROM {0} WHERE {1} IS NOT NULL AND {1} > 0 AND {2} = '{3}' ", SessionSchema.NamesTable, SessionSchema.NameIdColumn, SessionSchema.ItemNameColumn, Database.EscapeSqlString(name)));

            if (id != null && (int)id > 0)
            {
                return (int)id;
            }

            // Insert.

            id = Database.ExecuteWithGetLastInsertedId(string.Format("INSERT INTO {0}({1}) VALUES('{2}') ", SessionSchema.NamesTable, SessionSchema.ItemNameColumn, Database.EscapeSqlString(name)));

            return (int)id;
        }
        /// <summary>
        /// Returns true when a new row was inserted, with id holding its new id. It returns false
        /// when the owner and key already have a row.
        /// </summary>
        public static bool TryAddItem(int ownerId, string key, string value, out int id)
        {
            // FindItemId returns the id of an existing row. When the id is
            // positive, the out parameter holds that id and nothing is inserted.
            id = FindItemId(ownerId, key);

            if (id > 0)
            {
                return false;
            }

            id = Database.ExecuteWithGetLastInsertedId("INSERT INTO " + SessionSchema.LibraryTable + "(" + SessionSchema.LibraryOwnerColumn + "," + SessionSchema.LibraryKeyColumn + "," + SessionSchema.LibraryValueColumn + @") 
				VALUES(" + ownerId + ",'" + Database.EscapeSqlString(key) + "','" + Database.EscapeSqlString(value) + "')");

            return true;
        }
        /// <summary>
        /// Does nothing when the owner has no row with this key. Otherwise it sets the value of
        /// every row matching the owner and key. The id returned by ExecuteWithGetLastInsertedId is
        /// discarded.
        /// </summary>
        public static void UpdateExistingItem(int ownerId, string key, string value)
        {
            object existingId = Database.GetScalar(string.Format("SELECT {5} FROM {0} WHERE {1} ={2} AND {3} ='{4}'",
                SessionSchema.LibraryTable, SessionSchema.LibraryOwnerColumn,
                ownerId, SessionSchema.LibraryKeyColumn, Database.EscapeSqlString(key), SessionSchema.IdColumn));

            if (existingId == null || (int)existingId == 0)
                return;

            Database.ExecuteWithGetLastInsertedId(@"UPDATE " + SessionSchema.LibraryTable + @" SET " + SessionSchema.LibraryValueColumn + @"= '" + Database.EscapeSqlString(value) +
                @"' WHERE " + SessionSchema.LibraryOwnerColumn + " =" + ownerId + @" AND " + SessionSchema.LibraryKeyColumn + " ='" + Database.EscapeSqlString(key) + "'");
        }
        /// <summary>
        /// Deletes every library row for this owner and key. When none match, nothing changes.
        /// </summary>
        public static void RemoveItemLink(int ownerId, string key)
        {
            Database.Execute(string.Format("DELETE FROM {0} WHERE {1} ={2} AND {3} ='{4}'",
                SessionSchema.LibraryTable, SessionSchema.LibraryOwnerColumn, ownerId,
                SessionSchema.LibraryKeyColumn, Database.EscapeSqlString(key)));
        }
        /// <summary>
        /// Returns true only when a row is found with a positive id. The value is copied whenever a
        /// row comes back. The key column is matched here by the literal name LibraryKey.
        /// </summary>
        public static bool TryGetItem(int ownerId, string key, out string value)
        {
            bool retVal = false;
            value = string.Empty;
            System.Data.DataRow row = Database.GetRow(string.Format("SELECT Id, {3} FROM {0} WHERE {4} ={1} AND LibraryKey = '{2}'",
                SessionSchema.LibraryTable, ownerId, Database.EscapeSqlString(key), SessionSchema.LibraryValueColumn, SessionSchema.LibraryOwnerColumn));

            try
            {
                if (row != null)
                {
                    object idObject = row[SessionSchema.IdColumn];
                    retVal = idObject != null && (int)idObject > 0;

                    value = row[SessionSchema.LibraryValueColumn].ToString();
                }
            }
            finally
            {
                if (row != null && row.Table != null)
                {
                    // Disposes the DataTable that holds the row once the values are copied out.
                    row.Table.Dispose();
                }
            }

            return retVal;
        }
        /// <summary>
        /// Reads the type column of the link row keyed by id. When that is 0, it takes the largest
        /// key among the link rows whose type column equals id and writes it back through
        /// UpdateItemId. For example, with row 10 at type 0 and keys 3 and 8 typed 10, it stores 8
        /// in row 10 and returns 8.
        /// </summary>
        public static int GetItemId(int id)
        {
            object valueObj = null;

            int result = 0;

            valueObj = EngineUtils.ToInt(Database.GetScalar(string.Format("SELECT {2} FROM {0} WHERE {1} = {3}", SessionSchema.ItemLinksTable, SessionSchema.KeyColumn, SessionSchema.TypeColumn, id)));
            if (valueObj == null || (int)valueObj == 0)
            {
                valueObj = EngineUtils.ToInt(Database.GetScalar(string.Format("SELECT MAX({2}) FROM {0} WHERE {1} = {3}", SessionSchema.ItemLinksTable, SessionSchema.TypeColumn, SessionSchema.KeyColumn, id)));
                if (valueObj != null)
                {
                    UpdateItemId(id, (int)valueObj);
                }
            }

            if (valueObj == null || (int)valueObj == 0)
            {
                result = 0;
            }
            else
            {
                result = (int)valueObj;
            }
            return result;
        }
        /// <summary>
        /// Sets the type column of the link row keyed by id to newId.
        /// </summary>
        public static void UpdateItemId(int id, int newId)
        {
            Database.Execute(
                string.Format("UPDATE {0} SET {1} = {2} WHERE {3} = {4}",
                SessionSchema.ItemLinksTable, SessionSchema.TypeColumn, newId,
                SessionSchema.KeyColumn, id));
        }
        /// <summary>
        /// Returns the id of the library row for this owner and key, or 0 when there is none or the
        /// id isn't positive.
        /// </summary>
        public static int FindItemId(int ownerId, string key)
        {
            int ret = 0;
            object value = Database.GetScalar(
                string.Format("SELECT {3} FROM {0} WHERE {1} ={2} AND {4} ='{5}'",
                SessionSchema.LibraryTable, SessionSchema.LibraryOwnerColumn,
                ownerId, SessionSchema.IdColumn,
                SessionSchema.LibraryKeyColumn, Database.EscapeSqlString(key)));
            if (value != null && (int)value > 0)
            {
                ret = (int)value;
            }
            return ret;
        }
        /// <summary>
        /// Returns the stored value for this owner and key, or an empty string when no row is
        /// found.
        /// </summary>
        public static string GetItemName(int ownerId, string key)
        {
            string name = string.Empty;
            object value = Database.GetScalar(
                string.Format("SELECT {3} FROM {0} WHERE {1} ={2} AND {4} ='{5}'",
                SessionSchema.LibraryTable, SessionSchema.LibraryOwnerColumn,
                ownerId, SessionSchema.LibraryValueColumn,
                SessionSchema.LibraryKeyColumn, Database.EscapeSqlString(key)));
            if (value != null)
            {
                name = value.ToString();
            }
            return name;
        }

        #endregion
    }

}
