/*
 * Writes temporary .xlsx files through the program's two Excel writers and reads them back with
 * the Open XML SDK. One test writes rows through AsyncExcelFileCreatorCore and checks the sheet,
 * cells and a failing save; the other exports a list under a culture that uses a decimal comma.
 * Each file has a GUID name and is deleted in finally.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Engine.Export.Excel;
using Engine.MultiThreading.Export;
using Xunit;

namespace WebScraper.Tests
{
	public class ExcelExportTests
	{
		[Fact]
		public void AsyncCreatorWritesTheRowsWithoutTheIgnoredColumn()
		{
			string file = Path.Combine( Path.GetTempPath(), Guid.NewGuid().ToString( "N" ) + ".xlsx" );
			DataTable table = new DataTable( "Results" );
			table.Columns.Add( "Email", typeof( string ) );
			table.Columns.Add( "Count", typeof( int ) );
			table.Columns.Add( "Hidden", typeof( string ) );
			table.Rows.Add( "a@example.com", 3, "x" );
			table.Rows.Add( "b@example.com", 12, "y" );
			try
			{
				// The third argument names the column to leave out; the file is completed when the
				// creator is disposed.
				using ( AsyncExcelFileCreatorCore creator = new AsyncExcelFileCreatorCore( file, 0, "Hidden" ) )
				{
					foreach ( DataRow row in table.Rows )
					{
						creator.AddDataRowToAsyncDataRowsWriter( row );
					}
				}

				using ( SpreadsheetDocument document = SpreadsheetDocument.Open( file, false ) )
				{
					// The single sheet takes the DataTable's name.
					Sheet sheet = document.WorkbookPart.Workbook.Descendants<Sheet>().Single();
					Assert.Equal( "Results", sheet.Name.Value );
					WorksheetPart part = ( WorksheetPart )document.WorkbookPart.GetPartById( sheet.Id );
					Row[] rows = part.Worksheet.Descendants<Row>().ToArray();
					// One header row plus the two data rows.
					Assert.Equal( 3, rows.Length );
					Assert.Equal( new[] { "Email", "Count" }, rows[0].Elements<Cell>().Select( c => c.CellValue.Text ) );
					Assert.Equal( new[] { "b@example.com", "12" }, rows[2].Elements<Cell>().Select( c => c.CellValue.Text ) );
					Cell count = rows[1].Elements<Cell>().ElementAt( 1 );
					Assert.Equal( "B2", count.CellReference.Value );
					// The count 3 sits in column B of row 2 and has no cell type, which in the
					// spreadsheet format means a number.
					Assert.Null( count.DataType );
				}

				// The path uses the written file as a folder, so it cannot be created, and the
				// error shows when Dispose saves.
				AsyncExcelFileCreatorCore unsaved = new AsyncExcelFileCreatorCore( Path.Combine( file, "in-a-file.xlsx" ), 0 );
				unsaved.AddDataRowToAsyncDataRowsWriter( table.Rows[0] );
				Assert.ThrowsAny<Exception>( () => unsaved.Dispose() );
			}
			finally
			{
				File.Delete( file );
			}
		}

		[Fact]
		public void FractionsAreWrittenWithAPointUnderACommaCulture()
		{
			string file = Path.Combine( Path.GetTempPath(), Guid.NewGuid().ToString( "N" ) + ".xlsx" );
			CultureInfo culture = CultureInfo.CurrentCulture;
			try
			{
				// German formatting writes 1.5 as "1,5"; the cell must still hold the invariant
				// "1.5".
				CultureInfo.CurrentCulture = new CultureInfo( "de-DE" );
				Assert.True( new ExcelExporter().ExportList( new[] { new { Price = 1.5 } }.ToList(), file ) );
				using ( SpreadsheetDocument document = SpreadsheetDocument.Open( file, false ) )
				{
					Assert.Equal( "1.5", document.WorkbookPart.WorksheetParts.Single().Worksheet.Descendants<Cell>().Last().CellValue.Text );
				}
			}
			finally
			{
				CultureInfo.CurrentCulture = culture;
				File.Delete( file );
			}
		}
	}
}
