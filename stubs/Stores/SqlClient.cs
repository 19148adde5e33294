// Stand-in for System.Data.SqlClient as the attendance download reaches the ETime SQL Server database of the
// attendance software (employees, attendancelogs). No SQL Server runs here: the connection string names a SQLite
// file ("Data Source=|DataDirectory|etime.db") that stands for that database; the commands' SQL Server text
// (convert(smalldatetime, x), convert(varchar(10), x, 103)) runs on it through Device.
using System;
using System.Collections.Generic;
using System.Data;

namespace Stores.SqlClient
{
    public class SqlConnection : IDisposable
    {
        internal readonly Mono.Data.Sqlite.SqliteConnection Device;

        public SqlConnection(string connectionString) { Device = Stores.Device.Connection(connectionString); }

        public void Open() { Device.Open(); }

        public void Dispose() { Device.Dispose(); }
    }

    public class SqlCommand
    {
        public string CommandText { get; set; }
        public CommandType CommandType { get; set; }
        public SqlConnection Connection { get; set; }
        public readonly SqlParameterCollection Parameters = new SqlParameterCollection();

        public SqlDataReader ExecuteReader() { return new SqlDataReader(Stores.Device.ExecuteReader(Connection.Device, CommandText, Parameters.Values)); }
    }

    public class SqlParameterCollection
    {
        internal readonly List<KeyValuePair<string, object>> Values = new List<KeyValuePair<string, object>>();

        public void AddWithValue(string parameterName, object value) { Values.Add(new KeyValuePair<string, object>(parameterName, value)); }
    }

    public class SqlDataReader : IDisposable
    {
        readonly IDataReader _reader;

        internal SqlDataReader(IDataReader reader) { _reader = reader; }

        public object this[string name] { get { return _reader[name]; } }

        public bool Read() { return _reader.Read(); }

        public void Dispose() { _reader.Dispose(); }
    }
}
