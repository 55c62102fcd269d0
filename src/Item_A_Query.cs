/*
 * Wraps the Item_A table through SimpleSQLManager with read, insert, update and delete helpers
 * keyed on ItemID. Init has to run first, since it supplies the manager and the DBG logger the
 * other methods use. Each method besides DBdel calls CreateTableQuery before touching the table,
 * then looks up the record's ItemID to decide whether to write. The list variants share one
 * transaction and skip failing records rather than stopping.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleSQL;

using System.Security.Cryptography;




public class Item_A_Query : MonoBehaviour {
	private DBG dbg;

	private SimpleSQLManager dbManager;

	/// <summary>
	/// Drops the whole table without creating it first; any later method that calls
	/// CreateTableQuery rebuilds it with no rows.
	/// </summary>
	public void DBdel()
	{
		string query = "Drop Table Item_A";
		dbManager.Execute(query);
	}
	/// <summary>
	/// Must run before any other method; each call adds another DBG component to the same object.
	/// </summary>
	public void Init(SimpleSQLManager _dbManager)

	{
		this.dbManager = _dbManager;
		this.dbg = this.gameObject.AddComponent(typeof(DBG)) as DBG;
		this.dbg.fileName = "Item_A_Query";
		this.dbg.MyDebug("Init", "Start!");
	}


	/// <summary>
	/// IF NOT EXISTS makes repeat calls harmless, which is why the query methods start with it; an
	/// existing table keeps its columns even if this statement is changed.
	/// </summary>
	public void CreateTableQuery()

	{
		dbg.MyDebug("CreateTableQuery", "Called!");
		dbManager.BeginTransaction();

		string queryCreateTable = "CREATE TABLE IF NOT EXISTS \"Item_A\" (\"ItemID\" INTEGER PRIMARY KEY NOT NULL, \"AID\" INTEGER NOT NULL, \"DeviceDiv\" INTEGER NOT NULL, \"ItemDiv\" INTEGER NOT NULL, \"ItemName\" TEXT NOT NULL, \"ImgFileName\" TEXT NOT NULL, \"DelFlg\" INTEGER NOT NULL )";
		dbManager.Execute(queryCreateTable);
		
		dbManager.Commit();
	}
	public List<Item_A> GetAllDataQuery()

	{
		dbg.MyDebug("GetAllDataQuery", "Called!");
		CreateTableQuery();

		// An empty table yields no rows, so only the START and END lines are logged.
		List<Item_A> item = dbManager.Query<Item_A>("SELECT * FROM Item_A ");
		dbg.MyDebug("GetAllDataQuery","------- START ----------");
		foreach (Item_A itemdata in item)
			{
				dbg.MyDebug("GetAllDataQuery","-----------------------");
				dbg.MyDebug("GetAllDataQuery","ItemID:"          + itemdata.ItemID);
				dbg.MyDebug("GetAllDataQuery","AID:"             + itemdata.AID);
				dbg.MyDebug("GetAllDataQuery","DeviceDiv:"       + itemdata.DeviceDiv);
				dbg.MyDebug("GetAllDataQuery","ItemDiv:"         + itemdata.ItemDiv);
				dbg.MyDebug("GetAllDataQuery","ItemName:"        + itemdata.ItemName);
				dbg.MyDebug("GetAllDataQuery","ImgFileName:"     + itemdata.ImgFileName);
				dbg.MyDebug("GetAllDataQuery","DelFlg:"          + itemdata.DelFlg);
				dbg.MyDebug("GetAllDataQuery","-----------------------");
			}
		dbg.MyDebug("GetAllDataQuery","------- END ----------");
		return item;

	}
	public Item_A GetDataWithItemID(int _ItemID)
	{
		
		dbg.MyDebug("GetDataWithItemID", "Called!");
		CreateTableQuery();
		string query = "SELECT * FROM Item_A WHERE ItemID = ?";
		bool _exist;
		// The out flag, not the returned record, tells whether a row matched; a miss returns null.
		var result = dbManager.QueryFirstRecord<Item_A>(out _exist,query,_ItemID);
		if(_exist)
		{ 
			return result;
		}
		return null;
	}

	public void InsertQuery(Item_A item)
		{
	
			dbg.MyDebug("InsertQuery", "Called!");
			CreateTableQuery();
			string query = "SELECT * FROM Item_A WHERE ItemID = ?";
			bool exist;
			// A duplicate ItemID is ignored, so the stored row is left as it was rather than
			// overwritten.
			dbManager.QueryFirstRecord<Item_A>(out exist,query,item.ItemID);
			if (exist) 
			{
				return;
			}
			dbManager.BeginTransaction();
			dbManager.Insert(item);
			dbManager.Commit();

	
		}
		public void InsertAllQuery(List<Item_A> items)
		{
	
			dbg.MyDebug("InsertAllQuery", "Called!");
			CreateTableQuery();
			dbManager.BeginTransaction();
			foreach(Item_A item in items )
			{
				string query = "SELECT * FROM Item_A WHERE ItemID = ?";
				bool exist;
				dbManager.QueryFirstRecord<Item_A>(out exist,query,item.ItemID);
				if (exist) 
				{
					continue;
				}
				// Stored rows are skipped without ending the loop: with IDs 1 and 2 stored, a list
				// of 2 and 3 inserts only 3, under one commit.
				dbManager.Insert(item);
			}
			dbManager.Commit();
	
		}
		public void UpdateQuery(Item_A item)
		{

			dbg.MyDebug("UpdateQuery", "Called!");
			CreateTableQuery();
			string query = "SELECT * FROM Item_A WHERE ItemID = ?";
			bool exist;
			dbManager.QueryFirstRecord<Item_A>(out exist,query,item.ItemID);
			// An ItemID with no row makes this a silent no-op; nothing is inserted.
			if (!exist) 
			{
				return;
			}
			dbManager.BeginTransaction();
			dbManager.UpdateTable(item);
			dbManager.Commit();
	
		}
		public void UpdateAllQuery(List<Item_A> items)
		{

			dbg.MyDebug("UpdateAllQuery", "Called!");
			CreateTableQuery();
			dbManager.BeginTransaction();
			foreach(Item_A item in items )
			{
				string query = "SELECT * FROM Item_A WHERE ItemID = ?";
				bool exist;
				dbManager.QueryFirstRecord<Item_A>(out exist,query,item.ItemID);
				if (!exist) 
				{
					continue;
				}
				dbManager.UpdateTable(item);
			}
			dbManager.Commit();
	
		}
		public void InsertOrUpdateQuery(Item_A item)
		{

			dbg.MyDebug("InsertOrUpdateQuery", "Called!");
			CreateTableQuery();
			// The transaction opens before the existence check, so the check and the write share
			// it.
			dbManager.BeginTransaction();
			string query = "SELECT * FROM Item_A WHERE ItemID = ?";
			bool exist;
			dbManager.QueryFirstRecord<Item_A>(out exist,query,item.ItemID);
			if (exist) 
			{
				dbManager.UpdateTable(item);
			}
			else
			{
				dbManager.Insert(item);
			}
			dbManager.Commit();

		}
		public void InsertOrUpdateAllQuery(List<Item_A> items)
		{
	
			dbg.MyDebug("InsertOrUpdateAllQuery", "Called!");
			CreateTableQuery();
			dbManager.BeginTransaction();
			foreach(Item_A item in items )
			{
				string query = "SELECT * FROM Item_A WHERE ItemID = ?";
				bool exist;
				dbManager.QueryFirstRecord<Item_A>(out exist,query,item.ItemID);
				if (exist) 
				{
					dbManager.UpdateTable(item);
				}
				else
				{
					dbManager.Insert(item);
				}
			}
			dbManager.Commit();
		}

		public void DeleteAllQuery()
		{
	
			dbg.MyDebug("DeleteAllQuery", "Called!");
			CreateTableQuery();
			dbManager.BeginTransaction();
			// Removes every row but keeps the table, unlike DBdel.
			dbManager.Execute("DELETE FROM Item_A ");
			dbManager.Commit();
	
		}
	
}
