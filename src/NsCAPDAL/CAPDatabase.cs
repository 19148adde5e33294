using System;
using System.Configuration;
using System.Data;
using System.IO;
using Mono.Data.Sqlite;

namespace NsCAPDAL
{
    // The SQLite database named by the connection string CAP; created from cap.sql beside it when missing.
    internal static class CAPDatabase
    {
        static readonly object _createLock = new object();
        static readonly string _connectionString = ConfigurationManager.ConnectionStrings["CAP"].ConnectionString;

        internal static SqliteConnection Open()
        {
            string dataDirectory = AppDomain.CurrentDomain.GetData("DataDirectory") as string ?? "App_Data";
            string path = _connectionString.Replace("Data Source=", "").Replace("|DataDirectory|", dataDirectory + Path.DirectorySeparatorChar);
            lock (_createLock)
            {
                bool create = !File.Exists(path);
                var connection = new SqliteConnection("Data Source=" + path);
                connection.Open();
                if (create)
                    Execute(connection, File.ReadAllText(Path.Combine(Path.GetDirectoryName(path), "cap.sql")));
                return connection;
            }
        }

        static SqliteCommand Command(SqliteConnection connection, string sql, object[] parameters)
        {
            var command = new SqliteCommand(sql, connection);
            for (int i = 0; i + 1 < parameters.Length; i += 2)
                command.Parameters.AddWithValue((string)parameters[i], parameters[i + 1] ?? DBNull.Value);
            return command;
        }

        static int Execute(SqliteConnection connection, string sql, params object[] parameters)
        {
            using (var command = Command(connection, sql, parameters))
                return command.ExecuteNonQuery();
        }

        // Runs the statements of sql with the parameters given as name, value pairs; one table per SELECT.
        internal static DataSet Query(string sql, params object[] parameters)
        {
            var ds = new DataSet();
            using (var connection = Open())
            using (var adapter = new SqliteDataAdapter(Command(connection, sql, parameters)))
                adapter.Fill(ds);
            return ds;
        }

        internal static DataTable Table(string sql, params object[] parameters)
        {
            return Query(sql, parameters).Tables[0];
        }
    }
}
