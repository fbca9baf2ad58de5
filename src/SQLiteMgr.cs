/*
 * Wraps one shared SQLite connection that BindConnection opens by name and that both execute
 * methods need opened first; command text is passed to the database unchanged.
 */
using System.Data;
using UnityEngine;

public class SQLiteMgr
{
    #region foundamental member definition of singleton module

    public static SQLiteMgr Instance = new SQLiteMgr();

    #endregion

    private SqliteDatabase connection = null;

    public SQLiteMgr() { }

    public void BindConnection(string dbName)
    {
        connection = new SqliteDatabase(dbName);
    }

    public void ExecuteNonQuery(string command)
    {
        try
        {
            connection.ExecuteNonQuery(command);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.ToString());
            // Logs and rethrows, so a failed write reaches the caller, whereas ExecuteQuery logs
            // and returns null.
            throw;
        }
    }

    public DataTable ExecuteQuery(string command)
    {
        DataTable result = null;
        try
        {
            result = connection.ExecuteQuery(command);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.ToString());
        }

        return result;
    }
}
