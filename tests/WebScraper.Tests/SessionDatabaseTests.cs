/*
 * Tests the static SessionDatabase against a database file in a new temp folder for each test.
 * Open points the shared connection at that file in non-exclusive mode, opens it, sets
 * IsConnected, then runs UpgradeSchema and RunMigrations, in that order, before any session call.
 * Dispose closes the connection and clears IsConnected so the next test's Open starts over.
 * Because the connection is shared, the class belongs to the "Session database" collection. Store
 * first inserts a session row to get its id, then saves the full info with a start time five
 * minutes before the stop time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Engine.MultiThreading;
using Engine.MultiThreading.Common;
using Engine.State;
using SessionStorage;
using Xunit;

namespace WebScraper.Tests
{
	[Collection( "Session database" )]
	public class SessionDatabaseTests : IDisposable
	{
		private readonly string folder = Path.Combine( Path.GetTempPath(), "wsdb_" + Guid.NewGuid().ToString( "N" ) );

		public SessionDatabaseTests()
		{
			Directory.CreateDirectory( folder );
		}

		public void Dispose()
		{
			// The connection is closed first because the database file is still open until then,
			// and the folder is deleted next.
			SessionDatabase.GetConnection().Close();
			SessionDatabase.IsConnected = false;
			Directory.Delete( folder, true );
		}

		private void Open()
		{
			SessionDatabase.GetConnection().Settings["FilePath"] = Path.Combine( folder, "sessions.db" );
			SessionDatabase.GetConnection().Settings["IsExclusive"] = false;
			SessionDatabase.GetConnection().Open();
			SessionDatabase.IsConnected = true;
			SessionDatabase.UpgradeSchema();
			SessionDatabase.RunMigrations();
		}

		private static int Store( string group, string title, DateTime stopped )
		{
			// Both Id and SessionId are set to the id that InsertSession returned.
			int id = SessionDatabase.InsertSession( title );
			SessionInfo info = new SessionInfo { Id = id, SessionId = id, SessionGroup = group, SessionTitle = title, SessionData = "<s a='1'/>",
				DateTimeStarted = stopped.AddMinutes( -5 ), DateTimeStopped = stopped };
			SessionDatabase.SaveSession( info );
			return id;
		}

		[Fact]
		public void SessionsAreInsertedSavedLoadedListedAndDeleted()
		{
			Open();
			DateTime day = new DateTime( 2026, 3, 7, 9, 5, 3 );
			int first = Store( "shop", "first", day );
			int second = Store( "news", "second", day.AddDays( 1 ) );
			Store( "shop", "later", day.AddDays( 10 ) );
			// Ids are positive and increase in insertion order.
			Assert.True( first > 0 && second > first );

			// Only Id is set; LoadSession fills in the rest from the stored row.
			SessionInfo loaded = new SessionInfo { Id = first };
			SessionDatabase.LoadSession( loaded );
			Assert.Equal( "shop", loaded.SessionGroup );
			Assert.Equal( "first", loaded.SessionTitle );
			Assert.Equal( "<s a='1'/>", loaded.SessionData );
			// Exact DateTime equality shows stored times come back to the second.
			Assert.Equal( day, loaded.DateTimeStopped );
			Assert.Equal( day.AddMinutes( -5 ), loaded.DateTimeStarted );

			// One hour before day up to two days after covers "first" and "second" but not
			// "later"; an empty group means any group, and the newest stop time comes first.
			SessionInfo[] inRange = SessionDatabase.GetSessions( day.AddHours( -1 ), day.AddDays( 2 ), string.Empty );
			Assert.Equal( new[] { "second", "first" }, Array.ConvertAll( inRange, s => s.SessionTitle ) );
			// The "shop" group drops "second", and the wider range now takes in "later".
			SessionInfo[] shop = SessionDatabase.GetSessions( day.AddHours( -1 ), day.AddDays( 20 ), "shop" );
			Assert.Equal( new[] { "later", "first" }, Array.ConvertAll( shop, s => s.SessionTitle ) );

			SessionDatabase.DeleteSession( first );
			Assert.Single( SessionDatabase.GetSessions( day.AddHours( -1 ), day.AddDays( 2 ), string.Empty ) );
			Assert.Equal( 0, SessionDatabase.CountAllSessions() );
		}

		[Fact]
		public void ItemsLinksAndASessionGroupAreDeletedByTheirOwnColumns()
		{
			Open();
			// The test creates these tables itself; Messages, used below, is not created here, so
			// it comes from the schema steps in Open.
			foreach ( string table in new[] { "Items (ID INTEGER PRIMARY KEY, Parent INTEGER, Type TEXT, Name TEXT, Data TEXT, Value TEXT)",
				"ItemLinks (ID INTEGER PRIMARY KEY, Type INTEGER)", "SessionItems (ID INTEGER PRIMARY KEY, SessionId INTEGER)", "Attachments (ID INTEGER PRIMARY KEY, MessageId INTEGER)" } )
				SessionDatabase.GetConnection().Execute( "CREATE TABLE " + table );
			ConnectionOptions parent = new ConnectionOptions { Location = "list" };
			// SaveItem sets parent.Id, which the child and the later calls use.
			SessionDatabase.SaveItem( parent, "parent" );
			SessionDatabase.SaveItem( new ConnectionOptions { Location = "url", ParentId = parent.Id }, "child" );
			// Deleting the children leaves the parent's text readable.
			SessionDatabase.DeleteChildren( parent.Id );
			List<KeyValuePair<ConnectionOptions, string>> children = new List<KeyValuePair<ConnectionOptions, string>>();
			SessionDatabase.LoadChildren( parent.Id, children );
			Assert.Empty( children );
			Assert.Equal( "parent", SessionDatabase.GetItemText( parent ) );

			SessionDatabase.GetConnection().Execute( "INSERT INTO ItemLinks VALUES (5, 9)" );
			// GetItemId looks up ItemLinks by ID and returns its Type, 9 here; an absent row gives
			// 0.
			Assert.Equal( new[] { 9, 0 }, new[] { SessionDatabase.GetItemId( 5 ), SessionDatabase.GetItemId( 6 ) } );

			// Session 3 has a message (id 40) with an attachment, session 4 has none; both have session items.
			SessionDatabase.GetConnection().Execute( "INSERT INTO Messages (ID, Progress, SessionId) VALUES (40, 0, 3); INSERT INTO Attachments VALUES (1, 40); " +
				"INSERT INTO SessionItems (SessionId) VALUES (3); INSERT INTO SessionItems (SessionId) VALUES (4)" );
			// Session 3 covers deleting a message with an attachment, and session 4 covers the
			// case with no message at all.
			SessionDatabase.DeleteSessionGroup( new SessionInfo { Id = 3, SessionId = 3 } );
			SessionDatabase.DeleteSessionGroup( new SessionInfo { Id = 4, SessionId = 4 } );
			// The sum of the three counts must be 0, so every related row is gone.
			Assert.Equal( 0, EngineUtils.ToInt( SessionDatabase.GetConnection().GetScalar( "SELECT (SELECT count(*) FROM Attachments) + (SELECT count(*) FROM Messages) + (SELECT count(*) FROM SessionItems)" ) ) );
		}

		[Fact]
		public void AFailedSchemaUpgradeLeavesNoTransactionOpen()
		{
			SessionDatabase.GetConnection().Settings["FilePath"] = Path.Combine( folder, "sessions.db" );
			SessionDatabase.GetConnection().Settings["IsExclusive"] = false;
			SessionDatabase.GetConnection().Open();
			SessionDatabase.IsConnected = true;
			// An empty Version table created in advance makes UpgradeSchema throw.
			SessionDatabase.GetConnection().Execute( "CREATE TABLE Version (Version integer)" );
			Assert.ThrowsAny<Exception>( () => SessionDatabase.UpgradeSchema() );
			// The test passes only if starting a new transaction does not throw after the failed
			// upgrade; the rollback then closes it.
			SessionDatabase.GetConnection().StartTransaction();
			SessionDatabase.GetConnection().RollbackTransaction();
		}

		[Fact]
		public void ReopeningAnExistingDatabaseKeepsItsSessions()
		{
			Open();
			int id = Store( "g", "kept", new DateTime( 2026, 1, 2, 3, 4, 5 ) );
			// Closing and calling Open again runs the upgrade and migrations over a file that
			// already exists.
			SessionDatabase.GetConnection().Close();
			Open();
			SessionInfo loaded = new SessionInfo { Id = id };
			SessionDatabase.LoadSession( loaded );
			Assert.Equal( "kept", loaded.SessionTitle );
			// New ids continue after the existing ones instead of starting over.
			Assert.True( SessionDatabase.InsertSession( "next" ) > id );
		}
	}
}
