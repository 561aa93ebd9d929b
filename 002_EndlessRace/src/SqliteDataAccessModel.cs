/*
 * Base class for the table models. It holds the table name and startup switches, finds the
 * SimpleSQLManager lazily, and builds SQL on TableName for the query and update helpers. Derived
 * models supply InitTable and DropIndex. Start can drop, create and seed the table from a SQL text
 * asset, in that order. The update helpers turn bools into 1/0 and throw
 * ObjectDoesNotExistException when no row changes. Reset fills TableName from the class name.
 */
using System.Globalization;
using System;
using UnityEngine;
using SimpleSQL;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Sqlite model for save/load player data 
/// </summary>
public abstract class SqliteDataAccessModel : GameObjectController
{
    /// <summary>
    /// Concatenated into every query, so it must match the table that InitTable creates.
    /// </summary>
    public string TableName;
    public bool CreateTableOnStart = false;
    public bool RunSqlFileOnStart;
    public bool DropTableBeforCreate = false;
    public TextAsset SqlFile;
    public string ClassNamePostfix = "Model";
    SimpleSQLManager _dbManager;

    public abstract void InitTable();
    public abstract void DropIndex();

    /// <summary>
    /// The first SimpleSQLManager found is cached; with none in the scene this returns null and
    /// every query fails.
    /// </summary>
    public SimpleSQLManager dbManager
    {
        get
        {
            if (_dbManager == null)
            {
                _dbManager = FindObjectOfType(typeof(SimpleSQLManager)) as SimpleSQLManager;
            }
            return _dbManager;
        }
    }

    protected virtual void Start()
    {
        // The drop comes before the create so the table starts fresh, and the SQL file then runs
        // against the new table.
        if (DropTableBeforCreate) DropTable();
        if (CreateTableOnStart) InitTable();
        if (RunSqlFileOnStart && SqlFile != null) RunSqlCommandsFromFile();
        if (string.IsNullOrEmpty(TableName))
        {
            Debug.Log("Set Table Name in " + gameObject);
        }
    }

    public void DropTable()
    {
        // Indexes are dropped through the derived class before the table itself.
        DropIndex();
        string query = "DROP TABLE IF EXISTS \"" + TableName + "\"";
        dbManager.Execute(query);
    }


    public void RunSqlCommandsFromFile()
    {
        // Each line is executed as one statement, so every statement must fit on a single line;
        // one Commit follows all of them.
        ByteReader reader = new ByteReader(SqlFile);

        string line = reader.ReadLine();

        while (line != null)
        {
            dbManager.Execute(line);

            line = reader.ReadLine();
        }

        dbManager.Commit();
    }

    public List<T> QueryAll<T>() where T : new()
    {
        string query = "SELECT * FROM " + TableName;
        return dbManager.Query<T>(query);
    }

    public List<T> QueryRecordsByColumnValues<T>(string column, string[] values) where T : new()
    {
        // Builds an OR chain and skips empty values. Example: {"3","","5"} gives "col = ? OR col =
        // ? OR 1 != 1" with args 3 and 5.
        string query = "SELECT * FROM " + TableName + " WHERE ";
        List<object> args = new List<object>();
        for (int i = 0; i < values.Length; i++)
        {
            if (!string.IsNullOrEmpty(values[i]))
            {
                query += column + " = ? OR ";
                args.Add(values[i]);
            }
        }
        // Closes the trailing OR; when every value is empty, the false condition returns no rows.
        query += "1 != 1";
        return dbManager.Query<T>(query, args.ToArray());
    }

    public T QueryFirstRecordByColumnValue<T>(string column, object value) where T : class, new()
    {
        string query = "SELECT * FROM " + TableName + " WHERE " + column + " = ?";
        var found = false;
        var result = dbManager.QueryFirstRecord<T>(out found, query, value);

        // The found flag turns "no row" into null, so callers check for null.
        return found ? result : null;
    }

    public T QueryFirstRecordByColumnValue<T>(string whereExpression) where T : class, new()
    {
        // The expression is used raw; callers concatenate their own values into it.
        string query = "SELECT * FROM " + TableName + " WHERE " + whereExpression;
        var found = false;
        var result = dbManager.QueryFirstRecord<T>(out found, query);

        return found ? result : null;
    }

    public List<T> QueryRecordsByColumnValue<T>(string column, object value) where T : class, new()
    {
        string query = "SELECT * FROM " + TableName + " WHERE " + column + " = ?";
        return dbManager.Query<T>(query, value);
    }

    public T QueryRecordByTwoColumnValues<T>(string column1, object value1, string column2, object value2) where T : class, new()
    {
        string query = "SELECT * FROM " + TableName + " WHERE " + column1 + " = ? AND " + column2 + " = ?";
        var found = false;
        var result = dbManager.QueryFirstRecord<T>(out found, query, value1, value2);
        return found ? result : null;
    }

    public List<T> QueryRecordsByTwoColumnValues<T>(string column1, string value1, string column2, string value2) where T : class, new()
    {
        string query = "SELECT * FROM " + TableName + " WHERE " + column1 + " = ? AND " + column2 + " = ?";
        return dbManager.Query<T>(query, value1, value2);
    }

    public List<T> QueryRecordsWhereColumnLikeValue<T>(string value) where T : class, new()
    {
        // Always searches the fixed Key column for rows that contain the value anywhere.
        string query = "SELECT * FROM " + TableName + " WHERE Key LIKE '%' || ? || '%'";
        return dbManager.Query<T>(query, value);
    }

    public T Get<T>(string key, string defaultKeyFieldName = "Key") where T : class, new()
    {
        return QueryFirstRecordByColumnValue<T>(defaultKeyFieldName, key);
    }

    public T QueryRecordByPrimaryKey<T>(int pk) where T : class, new()
    {
        Type type = typeof(T);
        // The first property carrying PrimaryKeyAttribute becomes the lookup column, and pk is
        // formatted with the invariant culture. A type with no key returns null.
        PropertyInfo[] props = type.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        foreach (PropertyInfo prop in props)
        {
            object[] propAttrs = prop.GetCustomAttributes(true);
            foreach (Attribute attr in propAttrs)
            {
                if (attr is PrimaryKeyAttribute)
                {
                    return Get<T>(pk.ToString(CultureInfo.InvariantCulture), prop.Name);
                }
            }
        }
        return null;
    }

    public void UpdateRecord<T>(T rec)
    {
        Type type = rec.GetType();
        IList<PropertyInfo> columns = new List<PropertyInfo>(type.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance));
        StringBuilder sqlUpdate = new StringBuilder("UPDATE " + TableName + " SET ");
        List<object> args = new List<object>();
        object primaryKeyValue = null;
        string primaryKeyColumn = string.Empty;

        foreach (PropertyInfo column in columns)
        {
            object val = column.GetValue(rec, null);
            // Until the key is found, properties are only checked for the key attribute, so any
            // property examined before the key is not written; the key is declared first in these
            // row classes.
            if (primaryKeyValue == null)
            {
                object[] propAttrs = column.GetCustomAttributes(true);
                foreach (Attribute attr in propAttrs)
                {
                    if (attr is PrimaryKeyAttribute)
                    {
                        primaryKeyColumn = column.Name;
                        primaryKeyValue = val;
                    }
                }
            }
            else
            {
                // Null values are left out of the SET list, so they keep their stored value.
                if ((null != val))
                {
                    if (val is bool && (bool)val)
                    {
                        val = 1;
                    }
                    else if (val is bool)
                    {
                        val = 0;
                    }

                    if (val is Enum)
                    {
                        val = (int)val;
                    }

                    sqlUpdate.Append(column.Name + " = ?, ");
                    args.Add(val);
                }
            }
        }
        // Drops the trailing ", " left by the last column.
        sqlUpdate.Remove(sqlUpdate.Length - 2, 2);
        sqlUpdate.Append(" WHERE " + primaryKeyColumn + " = ?");
        args.Add(primaryKeyValue);

        // A key that matches no row updates nothing and raises ObjectDoesNotExistException.
        if (dbManager.Execute(sqlUpdate.ToString(), args.ToArray()) <= 0)
        {
            throw new ObjectDoesNotExistException();
        }
    }

    public void UpdateRow<T>(T row)
    {
        UpdateRecord<T>(row);
    }

    /// <summary>
    /// The optional arguments are further column/value pairs. Example: ("Id = 3", "IsBought", true,
    /// "IsActive", false) gives "SET IsBought = ?, IsActive = ? WHERE Id = 3" with args 1 and 0. A
    /// trailing column without a value is ignored.
    /// </summary>
    public void UpdateRecord(string whereExpression, object column, object value, params object[] more)
    {
        StringBuilder sqlUpdate = new StringBuilder("UPDATE " + TableName + " SET ");
        List<object> args = new List<object>();
        if (value is bool && (bool)value)
        {
            value = 1;
        }
        else if (value is bool)
        {
            value = 0;
        }
        sqlUpdate.Append(column + " = ?, ");
        args.Add(value);
        int i = 0;
        foreach (var o in more)
        {
            if (i % 2 == 0)
            {
                column = o;
                i++;
            }
            else
            {
                value = o;
                if (o is bool && (bool)o)
                {
                    value = 1;
                }
                else if (o is bool)
                {
                    value = 0;
                }
                sqlUpdate.Append(column + " = ?, ");
                args.Add(value);
                i++;
            }
        }
        sqlUpdate.Remove(sqlUpdate.Length - 2, 2);
        sqlUpdate.Append(" WHERE " + whereExpression);
        // Matching zero rows counts as an error, so callers must be sure the where expression hits
        // a row.
        if (dbManager.Execute(sqlUpdate.ToString(), args.ToArray()) <= 0)
        {
            throw new ObjectDoesNotExistException();
        }
    }

    public int Count()
    {
        string query = "SELECT COUNT(*) AS Count FROM " + TableName;
        var found = false;
        var result = dbManager.QueryFirstRecord<SqliteRowCount>(out found, query);
        // Returns 0 when the count query gives no row.
        return found ? result.Count : 0;
    }

    /// <summary>
    /// Escapes a value for use inside a quoted SQL string literal.
    /// </summary>
    protected static string EscapeSqlString(string value)
    {
        // Doubles single quotes, e.g. a'b becomes a''b; null is passed through unchanged.
        return value == null ? null : value.Replace("'", "''");
    }

    /// <summary>
    /// Whenenver the script, is Added or the Reset from the context menu is clicked
    /// Reset is called.
    /// </summary>
    void Reset()
    {
        // For a class in the global namespace, "CarPaintModel" finds the postfix at 8 and sets
        // TableName to "CarPaint". A postfix at position 0 or absent only logs.
        string scriptName = this.GetType().ToString();
        int indexofModel = scriptName.IndexOf(ClassNamePostfix);
        if (indexofModel > 0)
        {
            TableName = scriptName.Substring(0, indexofModel);
        }
        else
        {
            Debug.Log("Set Table Name in " + gameObject);
        }
    }
}

/// <summary>
/// Thrown by the update helpers when a statement changes no rows.
/// </summary>
public class ObjectDoesNotExistException : Exception
{
    public ObjectDoesNotExistException()
    {
    }
}
