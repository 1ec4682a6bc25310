/*
 * Wraps one Mono.Data.Sqlite connection that Open creates and Close disposes, so Open must come
 * first and every other call runs on that connection. Each statement gets its own SqliteCommand.
 * Transactions are plain SQL statements on the same connection. GetValueAt, GetTable and Query
 * with returnLastInsertId pass their results through ToInt32.
 */
namespace DataAccessProviders
{
    using System;
    using System.Data;
    using System.Text;
    using Mono.Data.Sqlite;

    /// <summary>
    /// One connection to an SQLite file for FileDatabase. Integer values come back as Int32, in
    /// scalars and in table columns alike, as the session store reads them.
    /// </summary>
    internal class NativeConnection
    {
        private SqliteConnection connection;
        private string filePath = string.Empty;
        /// <summary>
        /// Read only inside Open, so it must be set before Open; changing it later does not affect
        /// a connection that is already open.
        /// </summary>
        internal bool isExclusive;

        public string FilePath()
        {
            return filePath;
        }

        /// <summary>
        /// Opens or creates the file and reads its schema, so a file that is no database throws.
        /// </summary>
        public void Open(string path)
        {
            filePath = path;
            connection = new SqliteConnection("Data Source=" + path + ";Version=3;");
            try
            {
                connection.Open();
                GetValueAt("SELECT count(*) FROM sqlite_master");
                if (isExclusive)
                {
                    Query("PRAGMA locking_mode = EXCLUSIVE");
                }
            }
            catch
            {
                // Close sets connection back to null, so a failed Open leaves no half-open
                // connection and a later Open starts afresh; the bare throw rethrows the original
                // exception.
                Close();
                throw;
            }
        }

        public void Close()
        {
            // The null check means Close does nothing when called before Open or a second time.
            if (connection != null)
            {
                connection.Close();
                connection.Dispose();
                connection = null;
            }
        }

        /// <summary>
        /// These are SQL statements, not ADO.NET transaction objects, so the caller must pair each
        /// Begin with a Commit or Rollback; SQLite rejects a BEGIN inside an open transaction.
        /// </summary>
        public void BeginTransaction()
        {
            Query("BEGIN TRANSACTION");
        }

        public void CommitTransaction()
        {
            Query("COMMIT TRANSACTION");
        }

        public void RollbackTransaction()
        {
            Query("ROLLBACK TRANSACTION");
        }

        public object GetValueAt(string sql)
        {
            using (SqliteCommand command = new SqliteCommand(sql, connection))
            {
                // ExecuteScalar yields the first column of the first row, or null when there are
                // no rows; ToInt32 passes null through unchanged.
                return ToInt32(command.ExecuteScalar());
            }
        }

        public void Query(string sql)
        {
            using (SqliteCommand command = new SqliteCommand(sql, connection))
            {
                command.ExecuteNonQuery();
            }
        }

        public int Query(string sql, bool returnLastInsertId)
        {
            Query(sql);
            // The unboxing cast to int works because GetValueAt has already narrowed SQLite's long
            // to int.
            return returnLastInsertId ? (int)GetValueAt("SELECT last_insert_rowid()") : 0;
        }

        public void NonQuery(StringBuilder sql)
        {
            Query(sql.ToString());
        }

        public DataTable GetTable(string sql)
        {
            DataTable table = new DataTable();
            using (SqliteCommand command = new SqliteCommand(sql, connection))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    Type type = reader.GetFieldType(i);
                    // Only long columns become typed int columns; all other columns are typed
                    // object and accept any value.
                    table.Columns.Add(reader.GetName(i), type == typeof(long) ? typeof(int) : typeof(object));
                }
                while (reader.Read())
                {
                    object[] values = new object[reader.FieldCount];
                    for (int i = 0; i < values.Length; i++)
                    {
                        values[i] = ToInt32(reader.GetValue(i));
                    }
                    table.Rows.Add(values);
                }
            }
            return table;
        }

        private static object ToInt32(object value)
        {
            // Only a boxed long is narrowed; every other type passes through as is. In an
            // unchecked context, values beyond the int range wrap, e.g. 4294967297 becomes 1.
            return value is long ? (object)(int)(long)value : value;
        }
    }
}
