/*
 * Builds temporary SQLite files from a SQL script and reads query results back into DataTables.
 * Schema reads GestionPatient.sql from the test output folder. The assembly attribute runs tests
 * one at a time, because the tests share the UI thread, the default culture and the registry.
 */
using System;
using System.Data;
using System.IO;
using Mono.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PhoenixTests
{
    /// <summary>
    /// Test databases: SQLite files made from a script, read back directly.
    /// </summary>
    static class TestDb
    {
        public static string Schema
        {
            get { return File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GestionPatient.sql")); }
        }

        public static string Create(string _Script)
        {
            // GetTempFileName creates an empty file, which SQLite opens as a new database. The
            // file is not deleted afterwards.
            string path = Path.GetTempFileName();
            Execute(path, _Script);
            return path;
        }

        public static void Execute(string _Path, string _Sql)
        {
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + _Path))
            {
                connection.Open();
                // The whole multi-statement script goes through one command.
                new SqliteCommand(_Sql, connection).ExecuteNonQuery();
            }
        }

        public static DataTable Query(string _Path, string _Sql)
        {
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + _Path))
            {
                DataTable table = new DataTable();
                // Fill opens and closes the connection itself.
                new SqliteDataAdapter(_Sql, connection).Fill(table);
                return table;
            }
        }
    }
}
