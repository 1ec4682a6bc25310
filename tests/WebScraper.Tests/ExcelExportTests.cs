using System;
using System.Data;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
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
				using ( AsyncExcelFileCreatorCore creator = new AsyncExcelFileCreatorCore( file, 0, "Hidden" ) )
				{
					foreach ( DataRow row in table.Rows )
					{
						creator.AddDataRowToAsyncDataRowsWriter( row );
					}
				}

				using ( SpreadsheetDocument document = SpreadsheetDocument.Open( file, false ) )
				{
					Sheet sheet = document.WorkbookPart.Workbook.Descendants<Sheet>().Single();
					Assert.Equal( "Results", sheet.Name.Value );
					WorksheetPart part = ( WorksheetPart )document.WorkbookPart.GetPartById( sheet.Id );
					Row[] rows = part.Worksheet.Descendants<Row>().ToArray();
					Assert.Equal( 3, rows.Length );
					Assert.Equal( new[] { "Email", "Count" }, rows[0].Elements<Cell>().Select( c => c.CellValue.Text ) );
					Assert.Equal( new[] { "b@example.com", "12" }, rows[2].Elements<Cell>().Select( c => c.CellValue.Text ) );
					Cell count = rows[1].Elements<Cell>().ElementAt( 1 );
					Assert.Equal( "B2", count.CellReference.Value );
					Assert.Null( count.DataType );
				}
			}
			finally
			{
				File.Delete( file );
			}
		}
	}
}
