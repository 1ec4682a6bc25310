/*
 * Passes each added DataRow to a FileWriter<DataRow> as one line, and disposes that writer when
 * this object is disposed; the static constructor validates the license on first use.
 */
namespace Engine.MultiThreading.Export
{
    using System;
    using System.Collections.Concurrent;
    using System.ComponentModel;
    using System.Data;
    using System.Data.OleDb;

    [LicenseProvider(typeof(LicenseHost.ColumnLicenseProvider))]
    public class AsyncExcelFileCreator : IDisposable
    {
        private FileWriter<DataRow> fileWriter;

        public void AddDataRowToAsyncDataRowsWriter(DataRow dataRow)
        {
            this.fileWriter.AddLine(dataRow);
        }

        public void Dispose()
        {
            fileWriter.Dispose();
        }

        static AsyncExcelFileCreator() => LicenseManager.Validate(typeof(AsyncExcelFileCreator));
    }
}
