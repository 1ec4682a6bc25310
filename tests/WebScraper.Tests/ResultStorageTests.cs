/*
 * Tests the disk-backed result table and the recoverer that exports stored tables by creation
 * time. Create builds a table in a temp folder owned by the test instance and opens its streams.
 * It adds an item only when that item's hash is new, then ties the hash to the row index AddItem
 * returned. The first item gets an empty parent and the rest get "0". Dispose removes the folder
 * and the hash files that each table leaves in the temp path, named from its ListUniqueID.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Engine.MultiThreading.WebScraper;
using Xunit;

namespace WebScraper.Tests
{
	public class ResultStorageTests : IDisposable
	{
		/// <summary>
		/// Each test instance gets its own folder, which Dispose deletes with everything in it.
		/// </summary>
		private readonly string folder = Path.Combine( Path.GetTempPath(), "wsrs_" + Guid.NewGuid().ToString( "N" ) );
		private readonly List<string> ids = new List<string>();

		public void Dispose()
		{
			Directory.Delete( folder, true );
			foreach ( string id in ids )
			{
				// Hash files are written beside the temp folder, not inside it, so the folder
				// delete does not remove them.
				File.Delete( Path.Combine( Path.GetTempPath(), id + "_hashes_4x4.dat" ) );
			}
		}

		private ResultsStorableDataTable Create( string id, params string[] items )
		{
			ResultsStorableDataTable results = ResultsStorableDataTable.CreateDefaultObject();
			results.ForcedStorageFolder = Path.Combine( folder, "store" );
			results.ListUniqueID = id;
			// Init must come before OpenStreams, and both before any item is added.
			results.Init();
			results.OpenStreams();
			// The id is read from the table after Init, not from the argument, which is null in
			// one test.
			ids.Add( results.ListUniqueID );
			for ( int i = 0; i < items.Length; i++ )
			{
				int hashId;
				// AddHashValueToHashList returns false for a hash already present, so "alpha",
				// "be\"ta", "alpha", "x\ty" stores three items.
				if ( results.AddHashValueToHashList( "h" + items[i], out hashId ) )
				{
					// The key comes from the loop index, so a skipped duplicate leaves a gap: the
					// keys are k0, k1 and k3.
					int row = results.AddItem( "k" + i, i == 0 ? string.Empty : "0", new List<string> { items[i] } );
					results.UpdateHashValue( "h" + items[i], row.ToString() );
				}
			}
			return results;
		}

		[Fact]
		public void DefaultObjectStoresLoadsRemovesAndExportsItems()
		{
			using ( ResultsStorableDataTable results = Create( null, "alpha", "be\"ta", "alpha", "x\ty" ) )
			{
				Assert.Equal( 3, results.ItemsCount );
				Assert.Equal( "k1", results.GetItemByIndex( 1 )[Consts.ColumnNameItemIndex] );
				// An empty parent is stored as the root-process marker.
				Assert.Equal( Consts.ParentItemIndexAsRootProcess, results.GetItemByKey( "k0" )[Consts.ColumnNameParentItemIndex] );
				Assert.Equal( "0", results.GetItemByKey( "k3" )[Consts.ColumnNameParentItemIndex] );

				// After this Load, rows 1 to 2 count as loaded and Rows holds the second and third
				// stored items.
				results.Load( 1, 2, 3, true );
				Assert.True( results.IsAlreadyLoadedRows( 1, 2 ) );
				Assert.Equal( new object[] { "be\"", "x y" }, new[] { results.Rows[0][Consts.ColumnNameItem], results.Rows[1][Consts.ColumnNameItem] } );

				// RemoveItem is keyed by hash; the row goes away but the hash stays, so the same
				// item would still be treated as already seen.
				results.RemoveItem( "halpha" );
				Assert.Equal( 2, results.ItemsCount );
				Assert.Null( results.GetItemByKey( "k0" ) );
				Assert.True( results.ContainsHash( "halpha" ) );

				string file = Path.Combine( folder, "out.csv" );
				// The encoding setting chooses the export encoding, and the first bytes of the
				// file must be that encoding's preamble.
				foreach ( Consts.ResultCSVEncoding encoding in new[] { Consts.ResultCSVEncoding.Unicode, Consts.ResultCSVEncoding.UTF8 } )
				{
					Engine.MultiThreading.WebScraper.Properties.Settings.Default.ResultCSVEncoding = ( int )encoding;
					Encoding expected = encoding == Consts.ResultCSVEncoding.UTF8 ? Encoding.UTF8 : Encoding.Unicode;
					results.Export( file, true );
					Assert.Equal( expected.GetPreamble(), File.ReadAllBytes( file ).Take( expected.GetPreamble().Length ) );
					// Passing true includes the ParentItemIndex column, quotes inside values are
					// doubled, and the tab is kept in the export.
					Assert.Equal( new[] { "\"ItemIndex\",\"ParentItemIndex\",\"Item\"", "\"k1\",\"0\",\"be\"\"ta\"", "\"k3\",\"0\",\"x\ty\"" }, File.ReadAllLines( file ) );
					results.Export( file, false );
					// Passing false leaves out the parent column.
					Assert.Equal( new[] { "\"ItemIndex\",\"Item\"", "\"k1\",\"be\"\"ta\"", "\"k3\",\"x\ty\"" }, File.ReadAllLines( file ) );
				}
				results.CloseStreams();
			}
		}

		[Fact]
		public void RecovererExportsTheTablesCreatedInTheRange()
		{
			string store = Path.Combine( folder, "store" );
			string output = Path.Combine( folder, "results" );
			Directory.CreateDirectory( output );
			// Three tables: one item, none, and one item; closing and disposing them finishes
			// their files before recovery reads them.
			foreach ( ResultsStorableDataTable results in new[] { Create( "inside", "alpha" ), Create( "empty" ), Create( "outside", "beta" ) } )
			{
				results.CloseStreams();
				results.Dispose();
			}
			// Backdating outside.dat's creation and write times places it before the recovery
			// window.
			DateTime old = new DateTime( 2001, 1, 1 );
			File.SetCreationTime( Path.Combine( store, "outside.dat" ), old );
			File.SetLastWriteTime( Path.Combine( store, "outside.dat" ), old );

			// The window runs from one hour before now to one hour after.
			new DataRecoverer( store, output, DateTime.Now.AddHours( -1 ), DateTime.Now.AddHours( 1 ) ).ExtractData();

			string[] files = Directory.GetFiles( output );
			// Only "inside" is exported; the empty table yields no file.
			Assert.Single( files );
			Assert.EndsWith( " inside.dat", files[0] );
			Assert.Contains( "\"k0\",\"alpha\"", File.ReadAllText( files[0] ) );
		}
	}
}
