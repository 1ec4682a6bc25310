/*
 * Writes lists of objects or DataTables to .xlsx workbooks with the Open XML SDK, one worksheet
 * per table. ExportList first turns the list into a DataTable by reflection, while ExportTable
 * wraps a given table in a DataSet. Both go through SaveWorkbook, which creates the package and
 * hands it to WriteWorkbook to build the workbook, an empty stylesheet and the sheets.
 * FillWorksheet then writes a header row of column names and one row per selected DataRow. The
 * ColumnFilter and RowSelector delegates, set before an export, are passed to DataTableExtension
 * to pick the columns and rows written.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Engine.MultiThreading.Common;
using SpreadSheet = DocumentFormat.OpenXml.Spreadsheet;

namespace Engine.Export.Excel
{
    class ExcelExporter
    {
        /// <summary>
        /// Handed to DataTableExtension.YieldRows in FillWorksheet to choose which rows of each
        /// table are written.
        /// </summary>
        public Func<DataTable, IEnumerable<DataRow>> RowSelector
        {
            get { return rowSelector; }
            set { rowSelector = value; }
        }
        Func<DataTable, IEnumerable<DataRow>> rowSelector;

        /// <summary>
        /// Handed to DataTableExtension.FilteredColumns in FillWorksheet to choose which columns
        /// are written.
        /// </summary>
        public Func<DataColumn, bool> ColumnFilter
        {
            get { return columnFilter; }
            set { columnFilter = value; }
        }
        Func<DataColumn, bool> columnFilter;

        public bool ExportList<T>(List<T> list, string fileName)
        {
            var dataSet = new DataSet();
            dataSet.Tables.Add(this.ToDataTable(list));

            return SaveWorkbook(dataSet, fileName);
        }

        /// <summary>
        /// Each public property of T becomes a column, and each list item becomes one row holding
        /// that property's value.
        /// </summary>
        public DataTable ToDataTable<T> (List<T> list)
        {
            var dataTable = new DataTable();

            foreach (PropertyInfo info in typeof(T).GetProperties())
            {
                // Nullable<T> properties get a column of the underlying type, since a DataColumn
                // cannot be typed as Nullable; for example int? becomes an Int32 column.
                dataTable.Columns.Add(new DataColumn(info.Name, this.GetCoreType(info.PropertyType)));
            }

            foreach (var t in list)
            {
                var row = dataTable.NewRow();

                foreach (PropertyInfo info in typeof(T).GetProperties())
                {
                    // For strings, arrays and Nullable types, a null value is stored as
                    // DBNull.Value, the marker a DataRow uses for a missing value; other types are
                    // assigned as they are.
                    if (!this.AllowsNull(info.PropertyType))
                        row[info.Name] = info.GetValue(t, null);
                    else
                        row[info.Name] = info.GetValue(t, null) ?? DBNull.Value;
                }

                dataTable.Rows.Add(row);
            }

            return dataTable;
        }

        public bool ExportTable(DataTable dataTable, string fileName)
        {
            var dataSet = new DataSet();
            dataSet.Tables.Add(dataTable);

            var result = SaveWorkbook(dataSet, fileName);

            // A DataTable can belong to only one DataSet at a time, so the table is taken back out
            // to leave the caller free to add it elsewhere.
            dataSet.Tables.Remove(dataTable);

            return result;
        }

        #region Private

        /// <summary>
        /// Returns true once the file is written; any exception is traced and turned into false
        /// rather than thrown.
        /// </summary>
        public bool SaveWorkbook(DataSet dataSet, string fileName)
        {
            try
            {
                // Disposing the document at the end of the using block is what writes the package
                // to the file.
                using (var document = SpreadsheetDocument.Create(fileName, SpreadsheetDocumentType.Workbook))
                {
                    this.WriteWorkbook(dataSet, document);
                }

                Trace.WriteLine("SUCCESSFULLY CREATED " + fileName);

                return true;
            }
            catch (Exception exception)
            {
                Trace.WriteLine("EXCEPTION: " + exception.Message);

                return false;
            }
        }

        private Type GetCoreType(Type t)
        {
            var returnValue = t;

            if (t.IsGenericType && t.GetGenericTypeDefinition().Equals(typeof(Nullable<>)))
            {
                returnValue = Nullable.GetUnderlyingType(t);
            }
            return returnValue;
        }

        private bool AllowsNull(Type t)
        {
            return ((t == typeof(string)) || t.IsArray) || (t.IsGenericType && t.GetGenericTypeDefinition().Equals(typeof(Nullable<>)));
        }

        private void WriteWorkbook(DataSet dataSet, SpreadsheetDocument spreadsheetDocument)
        {
            // Create the WorkbookPart.
            spreadsheetDocument.AddWorkbookPart();

            // Create the Excel workbook.
            spreadsheetDocument.WorkbookPart.Workbook = new SpreadSheet.Workbook();

            // Add the book views.
            spreadsheetDocument.WorkbookPart.Workbook.Append(new BookViews(new WorkbookView()));

            // Add a WorkbookStylesPart.
            WorkbookStylesPart stylesPart = spreadsheetDocument.WorkbookPart.AddNewPart<WorkbookStylesPart>("StyleIdPart1");

            // Create the Stylesheet.
            Stylesheet stylesheet = new Stylesheet();

            // Attach the style set.
            stylesPart.Stylesheet = stylesheet;

            // Sheet ids start at 1 and rise by one per table, so the second table becomes sheet 2.
            uint sheetId = 1;
            foreach (DataTable dataTable in dataSet.Tables) 
            {
                // For each worksheet you want to create
                string relationshipId = "rId" + sheetId.ToString();
                string worksheetName = dataTable.TableName;

                // Add a new worksheet part
                WorksheetPart worksheetPart = spreadsheetDocument.WorkbookPart.AddNewPart<WorksheetPart>();
                worksheetPart.Worksheet = new Worksheet();

                worksheetPart.Worksheet.AppendChild(new SheetData());
                // The empty SheetData must be appended first, because FillWorksheet finds it with
                // GetFirstChild and adds rows to it.
                this.FillWorksheet(dataTable, worksheetPart);
                worksheetPart.Worksheet.Save();

                // Add Sheets to the Workbook.
                if (sheetId == 1)
                    spreadsheetDocument.WorkbookPart.Workbook.AppendChild<SpreadSheet.Sheets>(new SpreadSheet.Sheets());

                // Get the sheets collection
                Sheets sheets = spreadsheetDocument.WorkbookPart.Workbook.GetFirstChild<SpreadSheet.Sheets>();

                // Defines the sheet
                Sheet sheet = new Sheet()
                {
                    Id = spreadsheetDocument.WorkbookPart.GetIdOfPart(worksheetPart),
                    SheetId = sheetId,
                    Name = dataTable.TableName
                };

                // Add it to the sheet collection in the workbook
                sheets.AppendChild(sheet);

                sheetId++;
            }

            spreadsheetDocument.WorkbookPart.Workbook.Save();
        }

        private void FillWorksheet(DataTable dataTable, WorksheetPart worksheetPart)
        {
            // A table with no rows gets no header either and leaves the worksheet with an empty
            // SheetData.
            if (dataTable.Rows.Count == 0) return;

            Worksheet worksheet = worksheetPart.Worksheet;

            string text = "";
            DataColumn[] dataColumnAll = DataTableExtension.FilteredColumns(dataTable, this.ColumnFilter).ToArray();
            int count = dataColumnAll.Length;
            bool[] isNumbers = new bool[count];
            string[] columnNames = new string[count];

            // Column letters are worked out once per table and reused for every row's cell
            // references.
            for (int i = 0; i < count; i++)
            {
                columnNames[i] = this.GetColumnName(i);
            }

            // mengisi header
            uint contentRowIndex = 1;
            Row cells = new Row { RowIndex = contentRowIndex };
            worksheet.GetFirstChild<SheetData>().Append(cells);

            for (int i = 0; i < count; i++)
            {
                DataColumn dataColumn = dataColumnAll[i];
                // String plus int concatenation gives the header references, for example "A" + 1 =
                // "A1".
                this.AppendTextCell(columnNames[i] + 1, dataColumn.ColumnName, cells);

                // Only Int32 and Double columns are written as numeric cells; every other type,
                // decimals included, goes out as text.
                isNumbers[i] = dataColumn.DataType.FullName == "System.Int32" || dataColumn.DataType.FullName == "System.Double";
            }

            double parsedValue = 0;
            // mengisi konten
            foreach (DataRow dataRow in DataTableExtension.YieldRows(dataTable, this.RowSelector))
            {
                // Data rows start at row 2, just under the header.
                contentRowIndex++;

                var cells2 = new Row { RowIndex = contentRowIndex };
                
                worksheet.GetFirstChild<SheetData>().Append(cells2);

                for (int i = 0; i < count; i++)
                {
                    text = dataRow[dataColumnAll[i].ColumnName].ToString();

                    if (isNumbers[i])
                    {
                        parsedValue = 0;
                        // The value's text is parsed back to a double so the cell can be stored as
                        // a number rather than as text.
                        if (double.TryParse(text, out parsedValue))
                        {
                            // Writing the parsed double back keeps the stored text to what double
                            // formatting produces, with the point that the file format reads as
                            // the decimal separator.
                            text = parsedValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
                            this.AppendNumberCell(columnNames[i] + contentRowIndex.ToString(), text, cells2);
                        }
                    }
                    else
                    {
                        this.AppendTextCell(columnNames[i] + contentRowIndex.ToString(), text, cells2);
                    }
                }
            }
        }

        /// <summary>
        /// The cell is marked CellValues.String so its value is kept as inline text and not read as
        /// a number.
        /// </summary>
        private void AppendTextCell(string cellReference, string cellValue, Row Rows)
        {
            // Add a cell with string text
            var cell = new Cell
            {
                CellReference = cellReference,
                DataType = CellValues.String
            };

            // Add text to text cell
            var cellValue2 = new CellValue
            {
                Text = cellValue
            };

            cell.AppendChild(cellValue2);
            Rows.AppendChild(cell);
        }

        /// <summary>
        /// No DataType is set, so the cell's value is read as a number, the default cell type in
        /// the format.
        /// </summary>
        private void AppendNumberCell(string cellReference, string cellValue, Row Rows)
        {
            // Add a cell with a numeric value
            var cell = new Cell
            {
                CellReference = cellReference
            };

            // Add the value to the cell
            var cellValue2 = new CellValue
            {
                Text = cellValue
            };

            cell.AppendChild(cellValue2);
            Rows.AppendChild(cell);
        }

        /// <summary>
        /// Turns a zero-based column index into spreadsheet letters: 0 gives "A", 25 gives "Z", and
        /// past that a two-letter name is built.
        /// </summary>
        private string GetColumnName(int i)
        {
            if (i < 26) return ((char)('A' + i)).ToString();

            // For i = 27, i / 26 = 1 gives 'A' and i % 26 = 1 gives 'B', making "AB"; i = 52 gives
            // "BA".
            var index1 = (char)('A' + i / 26 - 1);
            var index2 = (char)('A' + i % 26);

            return $"{index1}{index2}";
        }
        #endregion
    }
}
