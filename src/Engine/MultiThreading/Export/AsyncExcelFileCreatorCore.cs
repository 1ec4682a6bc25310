/*
 * Streams DataRows into an xlsx file on a background task. The first added row starts a task that
 * runs ExcelExporter.ExportTable, whose RowSelector drains a BlockingCollection as rows arrive and
 * whose ColumnFilter drops ignored column names. Dispose marks the collection complete, which ends
 * that enumeration, then waits for the task. The first row's table is the one exported.
 */
namespace Engine.MultiThreading.Export
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Threading.Tasks;

    [LicenseProvider(typeof(LicenseHost.ColumnLicenseProvider))]
    public class AsyncExcelFileCreatorCore : IDisposable
    {
        public AsyncExcelFileCreatorCore(string xlsxFileName, int splitSize, params string[] ignoredColumnNames)
        {
            fileName = xlsxFileName;
            // A null params array leaves the list empty, so every column is exported.
            if (ignoredColumnNames != null)
            {
                ignoredColumns.AddRange(ignoredColumnNames);
            }
            InitializeExporter();
        }
        static AsyncExcelFileCreatorCore() => LicenseManager.Validate(typeof(AsyncExcelFileCreatorCore));
        private Task writeTask;
        private string fileName;
        private Engine.Export.Excel.ExcelExporter exporter;
        private BlockingCollection<DataRow> rows = new BlockingCollection<DataRow>();
        private List<string> ignoredColumns = new List<string>();
        private int rowsWritten = 0;

        public void AddDataRowToAsyncDataRowsWriter(DataRow dataRow)
        {
            this.rows.Add(dataRow);
            // Only the first call starts the task; later calls find writeTask already set.
            this.StartWriting(dataRow.Table);
        }

        public void Dispose()
        {
            this.FinishWriting();
        }

        private void InitializeExporter()
        {
            if (this.exporter != null)
            {
                this.exporter.RowSelector = null;
                this.exporter.ColumnFilter = null;
            }

            this.exporter = new Engine.Export.Excel.ExcelExporter();
            this.exporter.RowSelector = this.ConsumeRows;
            this.exporter.ColumnFilter = this.IsColumnIncluded;
        }
        private void StartWriting(DataTable dataTable)
        {
            if (this.writeTask == null)
            {
                this.writeTask = Task.Factory.StartNew(() =>
                {
                    TaskLog.Message("Start save document...");
                    if (!this.exporter.ExportTable(dataTable, this.fileName))
                        throw new System.IO.IOException("The workbook could not be saved: " + this.fileName);
                }).ContinueWith(this.OnWriteCompleted);
            }
        }
        private void FinishWriting()
        {
            if (this.writeTask != null)
            {
                // Without this, GetConsumingEnumerable would never end once the queue is empty,
                // and Wait would block forever.
                this.rows.CompleteAdding();
                this.writeTask.Wait();
                // Cleared so a second Dispose does nothing.
                this.writeTask = null;
                TaskLog.Message("End save document...");
            }
        }

        private bool IsColumnIncluded(DataColumn column)
        {
            return !ignoredColumns.Contains(column.ColumnName);
        }

        private IEnumerable<DataRow> ConsumeRows(DataTable table)
        {
            // Blocks while the queue is empty, until another row is added or adding is completed.
            foreach (var childRow in this.rows.GetConsumingEnumerable())
            {
                yield return childRow;

                // Counted only when the exporter asks for the next row, so it counts rows the
                // exporter has taken.
                rowsWritten++;
            }
        }

        private void OnWriteCompleted(Task task)
        {
            TaskLog.Message(string.Format("End save document... Rows writed {0}", rowsWritten));
            // Rethrows a failed export, so the Wait in Dispose reports it.
            task.GetAwaiter().GetResult();
        }
    }
}
