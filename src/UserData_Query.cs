/*
 * Provides create, read, insert, update and delete helpers for the UserData table through
 * SimpleSQLManager, keyed on UserID and built the same way as Item_A_Query. Init has to come
 * first, because it supplies the manager and the DBG logger the other methods use. Each method
 * besides DBdel calls CreateTableQuery before touching the table, then decides what to write by
 * looking up the record's UserID. The list variants share one transaction and skip records that
 * fail the check rather than stopping.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleSQL;

using System.Security.Cryptography;



public class UserData_Query : MonoBehaviour {
	private DBG dbg;

	private SimpleSQLManager dbManager;
    /// <summary>
    /// Stores the manager and attaches a new DBG logger named UserData_Query; calling it again adds
    /// a second DBG component.
    /// </summary>
    public void Init(SimpleSQLManager _dbManager)

	{
		this.dbManager = _dbManager;
		this.dbg = this.gameObject.AddComponent(typeof(DBG)) as DBG;
		this.dbg.fileName = "UserData_Query";
		this.dbg.MyDebug("Init", "Start!");
	}


	public void CreateTableQuery()

	{
		dbg.MyDebug("CreateTableQuery", "Called!");
		this.dbManager.BeginTransaction();

		// The 17 columns match the UserData properties one to one. Because of IF NOT EXISTS, a
		// table created earlier keeps its old layout when a column is added here, so the class and
		// the stored table can differ.
		string queryCreateTable = "CREATE TABLE IF NOT EXISTS \"UserData\" (\"UserID\" INTEGER PRIMARY KEY NOT NULL, \"CharaCterType1\" INTEGER NOT NULL,\"CharaCterType2\" INTEGER NOT NULL,\"CharaCterType3\" INTEGER NOT NULL,\"CharaCterType4\" INTEGER NOT NULL,\"CharaCterType5\" INTEGER NOT NULL,\"CharaCterType6\" INTEGER NOT NULL,\"CharaCterType7\" INTEGER NOT NULL,\"CharaCterType8\" INTEGER NOT NULL,\"CharaCterType9\" INTEGER NOT NULL,\"CharaCterType10\" INTEGER NOT NULL,\"CharaCterType11\" INTEGER NOT NULL,\"CharaCterType12\" INTEGER NOT NULL,\"CharaCterType13\" INTEGER NOT NULL,\"CharaCterType14\" INTEGER NOT NULL,\"CharaCterType15\" INTEGER NOT NULL,\"CharaCterSelect\" INTEGER NOT NULL )";
		dbManager.Execute(queryCreateTable);
		
		dbManager.Commit();
	}
	public List<UserData> GetAllDataQuery()

	{
		dbg.MyDebug("GetAllDataQuery", "Called!");
		CreateTableQuery();

		// Each row is logged with all 17 values; an empty table logs just the START and END
		// markers.
		List<UserData> usdata = dbManager.Query<UserData>("SELECT * FROM UserData ");
		dbg.MyDebug("GetAllDataQuery","------- START ----------");
		foreach (UserData item in usdata)
			{
				dbg.MyDebug("GetAllDataQuery","-----------------------");
				dbg.MyDebug("GetAllDataQuery","UserID:"          + item.UserID);
				dbg.MyDebug("GetAllDataQuery","CharaCterType1:"  + item.CharaCterType1);
				dbg.MyDebug("GetAllDataQuery","CharaCterType2:"  + item.CharaCterType2);
				dbg.MyDebug("GetAllDataQuery","CharaCterType3:"  + item.CharaCterType3);
				dbg.MyDebug("GetAllDataQuery","CharaCterType4:"  + item.CharaCterType4);
				dbg.MyDebug("GetAllDataQuery","CharaCterType5:"  + item.CharaCterType5);
				dbg.MyDebug("GetAllDataQuery","CharaCterType6:"  + item.CharaCterType6);
                dbg.MyDebug("GetAllDataQuery","CharaCterType7:"  + item.CharaCterType7);
                dbg.MyDebug("GetAllDataQuery","CharaCterType8:"  + item.CharaCterType8);
                dbg.MyDebug("GetAllDataQuery","CharaCterType9:"  + item.CharaCterType9);
                dbg.MyDebug("GetAllDataQuery","CharaCterType10:" + item.CharaCterType10);
                dbg.MyDebug("GetAllDataQuery","CharaCterType11:" + item.CharaCterType11);
                dbg.MyDebug("GetAllDataQuery","CharaCterType12:" + item.CharaCterType12);
                dbg.MyDebug("GetAllDataQuery","CharaCterType13:" + item.CharaCterType13);
                dbg.MyDebug("GetAllDataQuery","CharaCterType14:" + item.CharaCterType14);
                dbg.MyDebug("GetAllDataQuery","CharaCterType15:" + item.CharaCterType15);
				dbg.MyDebug("GetAllDataQuery","CharaCterSelect:" + item.CharaCterSelect);
				dbg.MyDebug("GetAllDataQuery","-----------------------");
			}
		dbg.MyDebug("GetAllDataQuery","------- END ----------");
		return usdata;

	}
	public UserData GetDataWithUserID(int _UserID)
	{
		
		dbg.MyDebug("GetDataWithUserID", "Called!");
		CreateTableQuery();
		// SQLite matches column names without regard to case, so USERID finds the UserID column.
		string query = "SELECT * FROM UserData WHERE USERID = ?";
		bool _exist;
		var result = dbManager.QueryFirstRecord<UserData>(out _exist,query,_UserID);
		// Callers get null when no row has this UserID and must check for it.
		if(_exist)
		{ 
			return result;
		}
		return null;
	}

	public void InsertQuery(UserData usdata)
		{
	
			dbg.MyDebug("InsertQuery", "Called!");
			CreateTableQuery();
			string query = "SELECT * FROM UserData WHERE UserID = ?";
			bool exist;
			dbManager.QueryFirstRecord<UserData>(out exist,query,usdata.UserID);
			// An existing UserID makes the call return before the transaction starts; the stored
			// row is not changed.
			if (exist) 
			{
				return;
			}
			dbManager.BeginTransaction();
			dbManager.Insert(usdata);
			dbManager.Commit();

	
		}
		public void InsertAllQuery(List<UserData> userdata)
		{
	
			dbg.MyDebug("InsertAllQuery", "Called!");
			CreateTableQuery();
			dbManager.BeginTransaction();
			foreach(UserData item in userdata )
			{
				string query = "SELECT * FROM UserData WHERE UserID = ?";
				bool exist;
				dbManager.QueryFirstRecord<UserData>(out exist,query,item.UserID);
				if (exist) 
				{
					// A UserID already stored is skipped: with 1 stored, a list of 1, 2 and 3
					// inserts 2 and 3 in a single commit.
					continue;
				}
				dbManager.Insert(item);
			}
			dbManager.Commit();
	
		}
		public void UpdateQuery(UserData usdata)
		{

			dbg.MyDebug("UpdateQuery", "Called!");
			CreateTableQuery();
			string query = "SELECT * FROM UserData WHERE UserID = ?";
			bool exist;
			dbManager.QueryFirstRecord<UserData>(out exist,query,usdata.UserID);
			// Update needs an existing row; an unknown UserID returns without writing.
			if (!exist) 
			{
				return;
			}
			dbManager.BeginTransaction();
			dbManager.UpdateTable(usdata);
			dbManager.Commit();
	
		}
		public void UpdateAllQuery(List<UserData> userdata)
		{

			dbg.MyDebug("UpdateAllQuery", "Called!");
			CreateTableQuery();
			dbManager.BeginTransaction();
			foreach(UserData item in userdata )
			{
				string query = "SELECT * FROM UserData WHERE UserID = ?";
				bool exist;
				dbManager.QueryFirstRecord<UserData>(out exist,query,item.UserID);
				if (!exist) 
				{
					// Records with no stored row are passed over, so this method creates no users.
					continue;
				}
				dbManager.UpdateTable(item);
			}
			dbManager.Commit();
	
		}
		public void InsertOrUpdateQuery(UserData usdata)
		{

			dbg.MyDebug("InsertOrUpdateQuery", "Called!");
			CreateTableQuery();
			dbManager.BeginTransaction();
			string query = "SELECT * FROM UserData WHERE UserID = ?";
			bool exist;
			// Upsert: an existing UserID's row is replaced by this record, otherwise the record is
			// inserted.
			dbManager.QueryFirstRecord<UserData>(out exist,query,usdata.UserID);
			if (exist) 
			{
				dbManager.UpdateTable(usdata);
			}
			else
			{
				dbManager.Insert(usdata);
			}
			dbManager.Commit();

		}
		public void InsertOrUpdateAllQuery(List<UserData> userdata)
		{
	
			dbg.MyDebug("InsertOrUpdateAllQuery", "Called!");
			CreateTableQuery();
			dbManager.BeginTransaction();
			foreach(UserData item in userdata )
			{
				string query = "SELECT * FROM UserData WHERE UserID = ?";
				bool exist;
				dbManager.QueryFirstRecord<UserData>(out exist,query,item.UserID);
				// Example: with UserID 1 stored, a list of 1 and 2 updates row 1 and inserts row
				// 2, both committed together.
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
			// Empties the table but leaves it defined, so CreateTableQuery has nothing to rebuild
			// afterwards.
			dbManager.Execute("DELETE FROM UserData ");
			dbManager.Commit();
		
		}

        public void DBdel()
        {
		// Removes the table itself; the next method that calls CreateTableQuery creates it again
		// with no rows.
		string query = "Drop Table UserData";
		dbManager.Execute(query);
	    }

	
}
