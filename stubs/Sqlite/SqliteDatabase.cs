// Stand-in for the SQLite plugin's SqliteDatabase that SQLiteMgr binds to, handing on to
// Microsoft.Data.Sqlite. The name is the database file; a name that is no full path is a file
// under Application.persistentDataPath. Each call opens the file, runs the one statement and closes
// it; a query's rows come back as a DataTable.
using System.Data;
using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;

public class SqliteDatabase
{
    private readonly string connectionString;

    public SqliteDatabase(string dbName)
    {
        string path = Path.IsPathRooted(dbName) ? dbName : Path.Combine(Application.persistentDataPath, dbName);
        connectionString = new SqliteConnectionStringBuilder { DataSource = path }.ToString();
    }

    public void ExecuteNonQuery(string query)
    {
        using (SqliteConnection connection = new SqliteConnection(connectionString))
        {
            connection.Open();
            using (SqliteCommand command = new SqliteCommand(query, connection))
            {
                command.ExecuteNonQuery();
            }
        }
    }

    public DataTable ExecuteQuery(string query)
    {
        using (SqliteConnection connection = new SqliteConnection(connectionString))
        {
            connection.Open();
            using (SqliteCommand command = new SqliteCommand(query, connection))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                DataTable table = new DataTable();
                table.Load(reader);
                return table;
            }
        }
    }
}
