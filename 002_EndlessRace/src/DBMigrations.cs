/*
 * Runs database migrations at startup and keeps the last applied version in PlayerPrefs under
 * "DBVersion". DBVersion parses and orders major.minor numbers. DBMigrationCommandExecuter runs
 * one step: first its SQL file, then its optional command. DBMigrationController walks the steps
 * in array order once per process. It runs only steps newer than the version reached so far, so a
 * step listed after a higher one is skipped.
 */
using UnityEngine;
using SimpleSQL;
using System;
using System.Text.RegularExpressions;

public abstract class DBMigrationCommand : MonoBehaviour
{
	public abstract void Execute ();
}

[System.Serializable]
public class DBVersion
{
	public int Major;	
	public int Minor;	
	
	public DBVersion (string version)
	{
		// "1.10" gives Major 1 and Minor 10; with no match, both fields stay 0.
		Match match = Regex.Match(version, @"(\d+).(\d+)");
		if (match.Success)
		{
			Major = Convert.ToInt32(match.Groups[1].Value);
			Minor =	Convert.ToInt32(match.Groups[2].Value);
		}
		
		// PlayerPrefs returns an empty string for a missing key, which becomes 0.0, so on first
		// launch every step above 0.0 runs.
		if (String.IsNullOrEmpty(version))
		{
			Major = 0;
			Minor =	0;
		}
	}
	
	public override bool Equals(System.Object obj)
	{
		return this == (obj as DBVersion);
	}
	
	public override int GetHashCode()
	{
		return base.GetHashCode();
	}
	
	public override string ToString()
	{
		return String.Format("{0}.{1}", Major, Minor);
	}
	
	public static bool operator ==(DBVersion a, DBVersion b)
	{
		return (a.Major == b.Major && a.Minor == b.Minor);
	}

	public static bool operator !=(DBVersion a, DBVersion b)
	{
		return !(a == b);
	}	
	
	/// <summary>
	/// Major is compared first and then Minor as integers, so 1.9 &lt; 2.0 and 2.3 &lt; 2.10.
	/// </summary>
	public static bool operator <(DBVersion a, DBVersion b)
	{
		if (a.Major < b.Major || (a.Major == b.Major && a.Minor < b.Minor))
			return true;
		return false;
	}
	
	public static bool operator >(DBVersion a, DBVersion b)
	{
		if (a.Major > b.Major || (a.Major == b.Major && a.Minor > b.Minor))
			return true;			
		return false;
	}
}

[System.Serializable]
public class DBMigrationCommandExecuter
{
	public DBVersion	DBVersion;		
	public TextAsset	SqlFile;			
	public DBMigrationCommand command;		

	public void ExecuteAll(SimpleSQLManager dbManager)
	{
		// With no manager the step does nothing, yet the controller still records its version.
		if (dbManager == null) 
			return;
		if (SqlFile != null)
			RunSqlCommandsFromFile(dbManager);
		if (command != null)
			command.Execute();
	}
	
	/// <summary>
	/// Each line of the file is passed to Execute as one statement, and a single Commit follows the
	/// last line.
	/// </summary>
	private void RunSqlCommandsFromFile(SimpleSQLManager dbManager)
	{
		ByteReader reader = new ByteReader(SqlFile);
		string currentLine = reader.ReadLine();
		while (currentLine != null)
		{
			dbManager.Execute(currentLine);
			currentLine = reader.ReadLine();
		}		 
		dbManager.Commit();
	}
}

public class DBMigrationController : MonoBehaviour
{
	public DBMigrationCommandExecuter[]	cmdExecuters;
	public SimpleSQLManager		DBManager;
	/// <summary>
	/// Static, so a controller created again by a later scene load skips the migration.
	/// </summary>
	static private bool IsAwaked = false; 
		
	void Reset()
	{
		DBManager = FindObjectOfType(typeof(SimpleSQLManager)) as SimpleSQLManager;		
	}
	
	void Start()
	{
		if (DBManager==null)
			DBManager = FindObjectOfType(typeof(SimpleSQLManager)) as SimpleSQLManager;
	}
	
	/// <summary>
	/// Awake runs before Start, so a DBManager not set in the inspector or by Reset is looked up
	/// here.
	/// </summary>
	void Awake()
	{
		if (!IsAwaked)
		{
			if (DBManager==null)
				DBManager = FindObjectOfType(typeof(SimpleSQLManager)) as SimpleSQLManager;
			DBVersion currentDBVersion = new DBVersion(PlayerPrefs.GetString("DBVersion"));
			bool changed = false;
			for (int i=0; i<cmdExecuters.Length; i++)
			{
				DBMigrationCommandExecuter cmdExecuter = cmdExecuters[i]; 
				// Stored 1.0 with steps 1.0, 1.1, 2.0 runs 1.1 and then 2.0, leaving 2.0 stored.
				if (currentDBVersion < cmdExecuter.DBVersion)
				{
					Log("Migrating to " + cmdExecuter.DBVersion);
					cmdExecuter.ExecuteAll(DBManager);
					Log("Done");
					currentDBVersion = cmdExecuter.DBVersion;
					PlayerPrefs.SetString("DBVersion", currentDBVersion.ToString());
					changed = true;
				}				
			}
			// The version is saved after each step, so if a later step throws the earlier ones
			// do not run again on the next launch.
			if (changed)
				PlayerPrefs.SetString("DBVersion", currentDBVersion.ToString());	
			Log("Latest version is " + currentDBVersion.ToString());	
			IsAwaked = true;
		}
	}
	
	private void Log(string str)
	{
		DebugExt.Log(str);
	}
}
