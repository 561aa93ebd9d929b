// SimpleSQL stand-in (SimpleSQLManager): the scene's database. It makes the working database file in Application.persistentDataPath from the shipped SQL script (one statement a line) when that file is missing or overwriteIfExists is set, opens it, and hands every call on to sqlite-net's SQLiteConnection.
using System.Collections.Generic;
using System.IO;
using SQLite;
using UnityEngine;

namespace SimpleSQL
{
	public class SimpleSQLManager : MonoBehaviour
	{
		// The shipped database script (002_EndlessRace/Data/EndlessRace.sql).
		public TextAsset databaseFile;
		// The working database, under Application.persistentDataPath.
		public string databaseFileName = "EndlessRace.db";
		// Make the working database anew from the script even when it exists.
		public bool overwriteIfExists;

		SQLiteConnection db;

		void Awake()
		{
			Open();
		}

		void OnDestroy()
		{
			if (db != null)
			{
				db.Close();
				db = null;
			}
		}

		// Opened on the first call, so that a model that wakes before the manager finds the database too.
		SQLiteConnection Open()
		{
			if (db == null)
			{
				string path = Path.Combine(Application.persistentDataPath, databaseFileName);
				if (overwriteIfExists || !File.Exists(path))
				{
					Make(path);
				}
				db = new SQLiteConnection(path);
			}
			return db;
		}

		// Runs the script into a new file beside the working one, then puts it in place, so a failed run leaves no half-made database.
		void Make(string path)
		{
			string made = path + ".new";
			File.Delete(made);
			using (SQLiteConnection connection = new SQLiteConnection(made))
			{
				connection.BeginTransaction();
				foreach (string line in databaseFile.text.Split('\n'))
				{
					if (line.Trim().Length > 0)
					{
						connection.Execute(line);
					}
				}
				connection.Commit();
			}
			File.Move(made, path, true);
			Debug.Log("SimpleSQLManager: made " + path + " from " + databaseFile.name);
		}

		public int Execute(string query, params object[] args)
		{
			return Open().Execute(query, args);
		}

		public List<T> Query<T>(string query, params object[] args) where T : new()
		{
			return Open().Query<T>(query, args);
		}

		public T QueryFirstRecord<T>(out bool recordExists, string query, params object[] args) where T : new()
		{
			T record = Open().FindWithQuery<T>(query, args);
			recordExists = record != null;
			return record;
		}

		public int CreateTable<T>()
		{
			return (int)Open().CreateTable<T>();
		}

		// Writes every column of the record, found by its primary key.
		public int UpdateTable(object record)
		{
			return Open().Update(record);
		}

		public void Commit()
		{
			Open().Commit();
		}
	}
}
