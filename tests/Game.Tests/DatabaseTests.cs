// Local database (job 18): UserData_Query and Item_A_Query on a SimpleSQLManager over a real SQLite file
// in a temp folder. Nothing in the game calls Init, so the test does it while the objects are built.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SimpleSQL;
using UnityEngine;
using Xunit;

namespace Game.Tests {
	/// <summary>
	/// Each test gets a fresh engine and its own SQLite file, built in the constructor and removed
	/// in Dispose, which xUnit calls after every test.
	/// </summary>
	public class DatabaseTests : IDisposable {
		/// <summary>
		/// The GUID in the folder name keeps each test's database apart, since xUnit builds a new
		/// instance for each test.
		/// </summary>
		readonly string dir = Path.Combine(Path.GetTempPath(), "db-test-" + Guid.NewGuid().ToString("N"));
		SimpleSQLManager db;
		UserData_Query users;

		public DatabaseTests () {
			Directory.CreateDirectory(dir);
			Host.Reset();
			Host.Echo = false;
			Host.Build(() => {
				db = Example.Levels.Obj("DBManager", typeof(SimpleSQLManager)).GetComponent<SimpleSQLManager>();
				db.databaseFile = Path.Combine(dir, "game.db");
				users = Example.Levels.Obj("UserData_Query", typeof(UserData_Query)).GetComponent<UserData_Query>();
				users.Init(db);
			});
		}

		/// <summary>
		/// In Unity, Destroy takes effect at the end of a frame, so one frame runs before the
		/// folder holding game.db is deleted with its contents.
		/// </summary>
		public void Dispose () {
			UnityEngine.Object.Destroy(db.gameObject);
			Host.Frame();
			Directory.Delete(dir, true);
		}

		static UserData U (int id, int type1) { return new UserData { UserID = id, CharaCterType1 = type1 }; }
		/// <summary>
		/// ImgFileName follows the name, so a test can check that a whole row was stored and not
		/// only its name.
		/// </summary>
		static Item_A I (int id, string name) { return new Item_A { ItemID = id, ItemName = name, ImgFileName = name + ".png" }; }
		int Type1 (int id) { return users.GetDataWithUserID(id).CharaCterType1; }

		[Fact]
		public void UserDataInsertSkipsAndUpdateIgnoresUnknownIds () {
			// Inserting an id that is already stored is skipped, so the second insert of id 1
			// leaves type 5. In the batch, id 1 is skipped as already stored and the second id 2
			// as already added, which leaves types 5, 6, 7.
			users.InsertQuery(U(1, 5));
			users.InsertQuery(U(1, 9));
			Assert.Equal(5, Type1(1));
			users.InsertAllQuery(new List<UserData> { U(1, 9), U(2, 6), U(2, 9), U(3, 7) });
			Assert.Equal(new[] { 5, 6, 7 }, users.GetAllDataQuery().OrderBy(u => u.UserID).Select(u => u.CharaCterType1));
			Assert.True(Play.Logged("[UserData_Query] GetAllDataQuery : CharaCterType1:7"));

			// Updates change only stored ids, so ids 4 and 5 stay absent.
			users.UpdateQuery(U(1, 8));
			users.UpdateQuery(U(4, 8));
			users.UpdateAllQuery(new List<UserData> { U(2, 8), U(5, 8) });
			Assert.Equal(8, Type1(1));
			Assert.Equal(8, Type1(2));
			Assert.Null(users.GetDataWithUserID(4));
			Assert.Null(users.GetDataWithUserID(5));

			// InsertOrUpdate changes id 3 to 1 and id 1 to 3, and adds ids 4 and 5, so by id the
			// types read 3, 8, 1, 2, 4.
			users.InsertOrUpdateQuery(U(3, 1));
			users.InsertOrUpdateQuery(U(4, 2));
			users.InsertOrUpdateAllQuery(new List<UserData> { U(1, 3), U(5, 4) });
			Assert.Equal(new[] { 3, 8, 1, 2, 4 }, users.GetAllDataQuery().OrderBy(u => u.UserID).Select(u => u.CharaCterType1));
		}

		[Fact]
		public void UserDataDeleteAllKeepsTheTableAndDbdelDropsIt () {
			users.InsertAllQuery(new List<UserData> { U(1, 1), U(2, 2) });
			// DeleteAllQuery leaves an empty table that can still be queried, while DBdel drops
			// it. Lookups then give null, and the next insert works again.
			users.DeleteAllQuery();
			Assert.Empty(db.Query<UserData>("SELECT * FROM UserData"));
			users.InsertQuery(U(1, 4));
			users.DBdel();
			Assert.ThrowsAny<Exception>(() => db.Query<UserData>("SELECT * FROM UserData"));
			Assert.Null(users.GetDataWithUserID(1));
			users.InsertQuery(U(1, 6));
			Assert.Equal(6, Type1(1));
		}

		[Fact]
		public void ItemATableKeepsItsRowsOverAStartUntilDbdelThenToDeleteAll () {
			Item_A_Query items = null;
			Host.Build(() => {
				items = Example.Levels.Obj("Item_A_Query", typeof(Item_A_Query)).GetComponent<Item_A_Query>();
				items.Init(db);
			});
			items.InsertAllQuery(new List<Item_A> { I(1, "a"), I(2, "b") });
			Host.Frame(); // the first frame starts the component: the stored items stay
			Assert.Equal("a b", string.Join(" ", items.GetAllDataQuery().OrderBy(i => i.ItemID).Select(i => i.ItemName)));
			// DBdel drops the Item_A table too, so a raw query throws until the inserts below run.
			items.DBdel();
			Assert.ThrowsAny<Exception>(() => db.Query<Item_A>("SELECT * FROM Item_A"));

			// The UserData rules hold here as well: both duplicate ids named x are skipped, the
			// updates of ids 3 and 4 are ignored, and id 2 becomes B, giving "a B".
			items.InsertQuery(I(1, "a"));
			items.InsertQuery(I(1, "x"));
			items.InsertAllQuery(new List<Item_A> { I(2, "b"), I(2, "x"), I(1, "x") });
			items.UpdateQuery(I(3, "c"));
			items.UpdateAllQuery(new List<Item_A> { I(2, "B"), I(4, "d") });
			Assert.Equal("a B", string.Join(" ", items.GetAllDataQuery().OrderBy(i => i.ItemID).Select(i => i.ItemName)));
			Assert.Null(items.GetDataWithItemID(3));

			// Id 1 is updated to A, id 2 goes back to b, and id 3 is inserted with its image name,
			// giving "A b c".
			items.InsertOrUpdateQuery(I(1, "A"));
			items.InsertOrUpdateAllQuery(new List<Item_A> { I(2, "b"), I(3, "c") });
			Assert.Equal("c.png", items.GetDataWithItemID(3).ImgFileName);
			Assert.Equal("A b c", string.Join(" ", items.GetAllDataQuery().OrderBy(i => i.ItemID).Select(i => i.ItemName)));
			items.DeleteAllQuery();
			Assert.Empty(db.Query<Item_A>("SELECT * FROM Item_A"));
		}
	}
}
