// Stand-in for the SimpleSQL plug-in (SimpleSQLManager, PrimaryKey): hands each call on to
// sqlite-net-pcl's SQLiteConnection on a real SQLite file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using SQLite;
using UnityEngine;

namespace SimpleSQL {
	/// <summary>Marks the property that UpdateTable matches rows by.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class PrimaryKey : Attribute {
	}

	/// <summary>
	/// The database component. The connection opens on first use, on databaseFile (a file under the
	/// system temp folder unless the host sets another before the first call).
	/// </summary>
	public class SimpleSQLManager : MonoBehaviour {
		public string databaseFile = Path.Combine(Path.GetTempPath(), "game.db");

		SQLiteConnection connection;

		SQLiteConnection Connection {
			get {
				if (connection == null)
					connection = new SQLiteConnection(databaseFile);
				return connection;
			}
		}

		public int Execute(string query, params object[] args) {
			return Connection.Execute(query, args);
		}

		/// <summary>A call while a transaction is already open joins it.</summary>
		public void BeginTransaction() {
			if (!Connection.IsInTransaction)
				Connection.BeginTransaction();
		}

		public void Commit() {
			Connection.Commit();
		}

		public List<T> Query<T>(string query, params object[] args) where T : new() {
			return Connection.Query<T>(query, args);
		}

		/// <summary>The first row the query finds, or default(T) with recordExists false.</summary>
		public T QueryFirstRecord<T>(out bool recordExists, string query, params object[] args) where T : new() {
			List<T> rows = Connection.Query<T>(query, args);
			recordExists = rows.Count > 0;
			return recordExists ? rows[0] : default(T);
		}

		public int Insert(object obj) {
			return Connection.Insert(obj);
		}

		/// <summary>
		/// Updates the row whose [PrimaryKey] column matches obj (by hand, since sqlite-net knows only its
		/// own primary key attribute).
		/// </summary>
		public int UpdateTable(object obj) {
			TableMapping map = Connection.GetMapping(obj.GetType());
			PropertyInfo key = null;
			foreach (PropertyInfo property in obj.GetType().GetProperties())
				if (property.GetCustomAttribute<PrimaryKey>() != null)
					key = property;
			if (key == null)
				throw new InvalidOperationException("Cannot update " + map.TableName + ": it has no [PrimaryKey]");
			List<string> sets = new List<string>();
			List<object> values = new List<object>();
			foreach (TableMapping.Column column in map.Columns) {
				if (column.PropertyName == key.Name)
					continue;
				sets.Add("\"" + column.Name + "\" = ?");
				values.Add(column.GetValue(obj));
			}
			values.Add(key.GetValue(obj));
			string query = "UPDATE \"" + map.TableName + "\" SET " + string.Join(", ", sets) + " WHERE \"" + map.FindColumnWithPropertyName(key.Name).Name + "\" = ?";
			return Connection.Execute(query, values.ToArray());
		}

		void OnDestroy() {
			if (connection != null) {
				connection.Close();
				connection = null;
			}
		}
	}
}
