/*
 * Declares the abstract contract for a database backend: opening and closing, transactions,
 * running SQL for a scalar, a row, a table or a last inserted id, and converting dates to and from
 * their SQL form. Subclasses supply the settings object and every operation. The base class itself
 * only adds logging that is gated by LogEnabled, and a license check in its static constructor.
 */
namespace DataAccessAbstractions
{
    using System.ComponentModel;
    using Engine.MultiThreading;
    using Engine.MultiThreading.Common;

    [LicenseProvider(typeof(LicenseHost.ColumnLicenseProvider))]
    internal abstract class DatabaseBase
    {
        public abstract TaskSettings Settings { get; }
        /// <summary>
        /// Reports whether Open found the file already present or created it; FileDatabase never
        /// returns None, since it returns Existing or Created or throws.
        /// </summary>
        public enum OpenResult
        {
            None = 0x0000,
            Existing = 0x0001,
            Created = 0x0002
        }

        /// <summary>
        /// Off by default; when set, each step is written through TaskLog with a "[DATABASE]" prefix.
        /// </summary>
        internal bool LogEnabled = false;
        protected void Log(string line)
        {
            if (LogEnabled)
            {
                TaskLog.Message("[DATABASE] " + line);
            }
        }

        /// <summary>
        /// LicenseManager.Validate throws a LicenseException when the provider grants no license,
        /// so the first use of this type or a subclass fails before any member runs.
        /// </summary>
        static DatabaseBase()
        {
            LicenseManager.Validate(typeof(DatabaseBase));
        }

        public abstract bool IsOpen();
        public abstract OpenResult Open();
        public abstract void Close();

        public abstract void StartTransaction();
        public abstract void CommitTransaction();
        public abstract void RollbackTransaction();

        public abstract System.Object GetScalar(string sql);
        public abstract void Execute(string sql);
        public abstract void ExecuteInNonTransaction(string sql);
        public abstract int ExecuteWithGetLastInsertedId(string sql);

        public abstract System.Data.DataRow GetRow(string sql);
        public abstract System.Data.DataTable GetTable(string sql);

        public abstract System.DateTime ConvertDateTimeFromSql(System.Object dt);
        public abstract System.Object ConvertDateTimeToSql(System.DateTime dt);
    }
}
