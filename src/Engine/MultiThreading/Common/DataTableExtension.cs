/*
 * Extension helpers that let a caller's delegate choose which columns or rows of a DataTable are
 * produced, falling back to all of them when the delegate is null.
 */
namespace Engine.MultiThreading.Common
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Collections;

    [LicenseProvider(typeof(LicenseHost.ColumnLicenseProvider))]
    public static class DataTableExtension
    {
        static DataTableExtension() => LicenseManager.Validate(typeof(DataTableExtension));

        public static IEnumerable<DataColumn> FilteredColumns(
    this DataTable dataTable, Func<DataColumn, bool> columnsFilter)
        {
            // Lazy: the filter runs on each column only as the caller enumerates.
            foreach (DataColumn column in dataTable.Columns)
            {
                if (columnsFilter == null || columnsFilter(column))
                    {
                    yield return column;
                }
            }
        }
        public static IEnumerable<DataRow> YieldRows(this DataTable dataTable, 
            Func<DataTable, IEnumerable<DataRow>> rowsProducer)
        {
            // With a null producer, every row is returned in table order; Cast adapts the
            // non-generic DataRowCollection.
            if (rowsProducer == null)
            {
                return dataTable.Rows.Cast<DataRow>();
            }
            else
            {
                return rowsProducer(dataTable);
            }
        }
    }
}
