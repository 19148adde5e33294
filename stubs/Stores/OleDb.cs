// Stand-in for System.Data.OleDb (the Jet provider), which Mono lacks, for the two stores the pages open with it:
// - an Excel workbook ("Extended Properties='Excel 8.0;HDR=YES;...'"), read with ExcelDataReader: "Select * From [Sheet$]"
//   gives the sheet's rows, the first row holding the column names, every value as text (ImportMixedTypes=text; a date as yyyy-MM-dd HH:mm:ss);
// - the attendance device's Access .mdb (DeviceLogs), which here is a SQLite file standing for it (see Device).
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ExcelDataReader;

namespace Stores.OleDb
{
    public enum OleDbType { Date = 7 }

    public class OleDbConnection : IDisposable
    {
        internal readonly string Workbook;
        internal readonly Mono.Data.Sqlite.SqliteConnection Device;

        public OleDbConnection(string connectionString)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            object properties;
            if (builder.TryGetValue("Extended Properties", out properties) && properties.ToString().IndexOf("Excel", StringComparison.OrdinalIgnoreCase) >= 0)
                Workbook = Stores.Device.DataSource(connectionString);
            else
                Device = Stores.Device.Connection(connectionString);
        }

        public void Open()
        {
            if (Device != null)
                Device.Open();
            else if (!File.Exists(Workbook))
                throw new FileNotFoundException("Could not find file '" + Workbook + "'.");
        }

        public void Dispose()
        {
            if (Device != null)
                Device.Dispose();
        }

        // The rows of a sheet of the workbook.
        internal DataTable Sheet(string sql)
        {
            string name = Regex.Match(sql, @"\[(.*)\$\]").Groups[1].Value;
            using (var stream = File.OpenRead(Workbook))
            using (var reader = ExcelReaderFactory.CreateReader(stream))
            {
                do
                {
                    if (!string.Equals(reader.Name, name, StringComparison.OrdinalIgnoreCase))
                        continue;
                    var sheet = new DataTable(name);
                    while (reader.Read())
                    {
                        object[] values = Enumerable.Range(0, reader.FieldCount).Select(i => reader.GetValue(i)).ToArray();
                        if (sheet.Columns.Count == 0)
                        {
                            for (int i = 0; i < values.Length; i++)
                                sheet.Columns.Add(values[i] == null ? "F" + (i + 1) : Convert.ToString(values[i], CultureInfo.CurrentCulture).Trim(), typeof(string));
                        }
                        else if (values.Any(v => v != null && Convert.ToString(v) != ""))
                            sheet.Rows.Add(values.Select(v => v == null ? DBNull.Value : v is DateTime ? ((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss") : (object)Convert.ToString(v, CultureInfo.CurrentCulture)).ToArray());
                    }
                    return sheet;
                } while (reader.NextResult());
            }
            throw new ArgumentException("'" + name + "$' is not a valid name. Make sure that it does not include invalid characters or punctuation and that it is not too long.");
        }
    }

    public class OleDbCommand
    {
        public string CommandText { get; set; }
        public CommandType CommandType { get; set; }
        public OleDbConnection Connection { get; set; }
        public readonly OleDbParameterCollection Parameters = new OleDbParameterCollection();

        // OLE DB parameters are positional (?): their names are dropped.
        public OleDbDataReader ExecuteReader()
        {
            if (Connection.Workbook != null)
                return new OleDbDataReader(Connection.Sheet(CommandText).CreateDataReader());
            return new OleDbDataReader(Stores.Device.ExecuteReader(Connection.Device, CommandText, Parameters.Select(p => new KeyValuePair<string, object>(null, p.Value))));
        }
    }

    public class OleDbParameter
    {
        public object Value { get; set; }
    }

    public class OleDbParameterCollection : List<OleDbParameter>
    {
        /// <summary>
        /// The name and type are ignored and not kept on the parameter, unlike System.Data.OleDb,
        /// whose OleDbParameter holds both. Only the order in which parameters are added ties each
        /// value to its placeholder.
        /// </summary>
        public OleDbParameter Add(string name, OleDbType type)
        {
            var parameter = new OleDbParameter();
            Add(parameter);
            return parameter;
        }
    }

    public class OleDbDataReader : IDisposable
    {
        internal readonly IDataReader Reader;

        internal OleDbDataReader(IDataReader reader) { Reader = reader; }

        public object this[string name] { get { return Reader[name]; } }

        public bool Read() { return Reader.Read(); }

        public void Dispose() { Reader.Dispose(); }
    }

    public class OleDbDataAdapter
    {
        readonly OleDbCommand _command;

        public OleDbDataAdapter(OleDbCommand command) { _command = command; }

        /// <summary>
        /// Returns the table's whole row count. System.Data.OleDb's Fill returns only the number of
        /// rows it added, so the two differ when the table already held rows.
        /// </summary>
        public int Fill(DataTable table)
        {
            using (var reader = _command.ExecuteReader())
                table.Load(reader.Reader);
            return table.Rows.Count;
        }
    }
}
