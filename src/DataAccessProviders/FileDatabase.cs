/*
 * Implements DatabaseBase over one NativeConnection to a file, taking the path and exclusive mode
 * from the Settings entries "FilePath" and "IsExclusive", so both must be set before Open. Open
 * keeps the connection when the path is unchanged and reopens it otherwise. A file that fails to
 * open is renamed with a ".broken" suffix and reported with DatabaseWasDamaged. Query and
 * statement calls run under a lock on syncObjectData; GetScalar and GetTable log failures and
 * return null, while the Execute methods let exceptions reach the caller. Dates are kept as
 * zero-padded "year-month-day hour:minute:second" text.
 */
namespace DataAccessProviders
{
    using System;
    using System.Data;
    using System.Text;
    using System.IO;
    using System.ComponentModel;
    using DataAccessAbstractions;
    using Engine.MultiThreading;
    using Engine.MultiThreading.Common;
    using Engine.MultiThreading.Common.TaskExceptions;

    [LicenseProvider(typeof(LicenseHost.ColumnLicenseProvider))]
    internal class FileDatabase : DatabaseBase, IDisposable
    {
        /// <summary>
        /// Null means closed; IsOpen tests only this field, so every path that drops the connection
        /// sets it back to null.
        /// </summary>
        private NativeConnection sqliteConnection = null;
        private TaskSettings settings = new TaskSettings();
        /// <summary>
        /// Serializes the query and execute methods so that only one SQL call uses the connection
        /// at a time.
        /// </summary>
        private Object syncObjectData = new Object();
        private object syncObjectConnection = new object();

        static FileDatabase()
        {
            LicenseManager.Validate(typeof(FileDatabase));
        }

        public override TaskSettings Settings
        {
            get
            {
                return settings;
            }
        }

        public override bool IsOpen()
        {
            return sqliteConnection != null;
        }

        public override OpenResult Open()
        {
            OpenResult result = OpenResult.None;

            string filePath = string.Empty;

            // With no "FilePath" entry the path stays empty, so an open connection is closed
            // because its path differs, and then Open throws "Invalid parameters".
            if (settings.Contains("FilePath"))
            {
                filePath = settings["FilePath"].ToString();
            }

            // For example, after opening a.db, a second Open with the same path returns Existing
            // without reconnecting, while changing FilePath to b.db closes a.db and opens b.db.
            if (IsOpen())
            {
                if (filePath != sqliteConnection.FilePath())
                {
                    Close();
                }
                else
                {
                    return OpenResult.Existing;
                }
            }

            Log("BEGIN Open");

            if (filePath != string.Empty)
            {
                // Existence is checked before the connection opens, so the result describes the
                // file as it was before this call.
                if (System.IO.File.Exists(filePath))
                {
                    result = OpenResult.Existing;
                }
                else
                {
                    result = OpenResult.Created;
                }

                Log("FilePath:" + filePath);

                sqliteConnection = new NativeConnection();
                // The unboxing cast needs the "IsExclusive" entry to hold a bool; any other value
                // makes the cast throw.
                sqliteConnection.isExclusive = (bool)settings["IsExclusive"];
                try
                {
                    // Open and check database.
                    sqliteConnection.Open(filePath);
                }
                catch (Exception ex)
                {
                    TaskLog.Exception(ex);

                    // Cleared so that IsOpen reports closed after the failed attempt.
                    sqliteConnection = null;

                    // Move broken database file.
                    String fileBrokenPath = filePath + ".broken";
                    // Any earlier .broken copy is deleted first, because File.Move throws when the
                    // destination already exists.
                    if (File.Exists(fileBrokenPath))
                    {
                        File.Delete(fileBrokenPath);
                    }
                    File.Move(filePath, fileBrokenPath);

                    // Report the damaged database.
                    // The damaged file is already moved aside, so the next Open at this path
                    // starts a new, empty database.
                    throw new DatabaseWasDamaged(fileBrokenPath, string.Format("The file [{0}] is not a database or has a broken database schema.\n{1}", fileBrokenPath, ex.Message));
                }
            }
            else
            {
                throw new Exception("Invalid parameters.");
            }

            Log("END Open");

            return result;
        }

        public override void Close()
        {
            if (IsOpen())
            {
                Log("BEGIN Close");

                sqliteConnection.Close();
                sqliteConnection = null;

                Log("END Close");
            }
        }

        /// <summary>
        /// The three transaction methods call the connection directly, without taking
        /// syncObjectData, and they need Open to have succeeded first.
        /// </summary>
        public override void StartTransaction()
        {
            sqliteConnection.BeginTransaction();
        }

        public override void CommitTransaction()
        {
            sqliteConnection.CommitTransaction();
        }

        public override void RollbackTransaction()
        {
            sqliteConnection.RollbackTransaction();
        }

        public override System.Object GetScalar(string sql)
        {
            System.Object result;

            lock (syncObjectData)
            {
                Log("BEGIN GetScalar" + Environment.NewLine + sql);

                // Any failure is logged and turned into a null result, so a caller cannot tell a
                // failed query from a null value.
                try
                {
                    result = sqliteConnection.GetValueAt(sql);
                }
                catch(Exception ex)
                {
                    TaskLog.Exception(ex);

                    try
                    {
                        TaskLog.Message("GetScaler : ERROR : Concurrency overlap. :" + sql);
                    }
                    catch { }

                    result = null;
                }
            }

            return result;
        }

        public override void Execute(string sql)
        {
            // Unlike GetScalar, exceptions from Query reach the caller; the lock statement still
            // releases the lock.
            lock (syncObjectData)
            {
                Log("BEGIN Execute" + Environment.NewLine + sql);

                sqliteConnection.Query(sql);
            }
        }

        public override void ExecuteInNonTransaction(string sql)
        {
            lock (syncObjectData)
            {
                Log("BEGIN ExecuteInNonTransaction" + Environment.NewLine + sql);

                sqliteConnection.NonQuery(new StringBuilder(sql));
            }
        }

        public override int ExecuteWithGetLastInsertedId(string sql)
        {
            int insertedId = 0;

            lock (syncObjectData)
            {
                Log("BEGIN ExecuteWithGetLastInsertedId" + Environment.NewLine + sql);

                // Passing true makes Query return the id of the inserted row, and that id is
                // returned unchanged.
                insertedId = sqliteConnection.Query(sql, true);
            }

            return insertedId;
        }

        /// <summary>
        /// Returns the first row, or null when GetTable failed or found no rows; any further rows
        /// are ignored.
        /// </summary>
        public override DataRow GetRow(string sql)
        {
            DataRow dataRow = null;
            DataTable dataTable = GetTable(sql);

            if (dataTable != null)
            {
                if (dataTable.Rows != null)
                {
                    if (dataTable.Rows.Count > 0)
                    {
                        dataRow = dataTable.Rows[0];
                    }
                }
            }

            return dataRow;
        }
        public override DataTable GetTable(string sql)
        {
            DataTable dataTable = null;

            lock (syncObjectData)
            {
                Log("BEGIN GetTable" + Environment.NewLine + sql);

                try
                {
                    dataTable = sqliteConnection.GetTable(sql);
                }
                catch (Exception ex)
                {
                    TaskLog.Exception(ex);

                    try
                    {
                        TaskLog.Message("GetScaler : ERROR : Concurrency overlap. :" + sql);
                    }
                    catch { }

                    dataTable = null;
                }
            }

            return dataTable;
        }

        /// <summary>
        /// An empty string gives default(DateTime). Otherwise the text is split at spaces into a
        /// date part and a time part, and then at '-' and ':' into year, month, day, hour, minute
        /// and second. o must not be null, because ToString is called on it.
        /// </summary>
        public override DateTime ConvertDateTimeFromSql(object o)
        {
            DateTime dt = new DateTime(0);

            string[] dateStr = null;

            string o2 = o.ToString();
            if (o2 != string.Empty)
            {
                dateStr = o2.Split(' ');
            }
            else
            {
                return default(DateTime);
            }

            string[] dStr = dateStr[0].Split('-');
            string[] tStr = dateStr[1].Split(':');
            dt = new DateTime(int.Parse(dStr[0]), int.Parse(dStr[1]), int.Parse(dStr[2]), int.Parse(tStr[0]), int.Parse(tStr[1]), int.Parse(tStr[2]));

            return dt;
        }
        /// <summary>
        /// Every field is zero-padded to a fixed width, for example month 3 becomes "03", so
        /// ConvertDateTimeFromSql can split the text back; fractions of a second are dropped.
        /// </summary>
        public override object ConvertDateTimeToSql(DateTime dt)
        {
            return string.Format("{0}-{1}-{2} {3}:{4}:{5}", dt.Year.ToString().PadLeft(4, '0'), dt.Month.ToString().PadLeft(2, '0'), dt.Day.ToString().PadLeft(2, '0'), dt.Hour.ToString().PadLeft(2, '0'), dt.Minute.ToString().PadLeft(2, '0'), dt.Second.ToString().PadLeft(2, '0'));
        }

        public string EscapeSqlString(string str)
        {
            // Single quotes are doubled, e.g. it's becomes it''s, as SQLite reads them inside '...'.
            return str.Replace("'", "''");
        }

        #region IDisposable Members

        /// <summary>
        /// Dispose only closes the connection; Settings are kept, so a later Open can reconnect.
        /// </summary>
        public void Dispose()
        {
            Close();
        }

        #endregion IDisposable Members
    }
}
