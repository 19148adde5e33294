// The SQLite file that stands for an attendance device's database (the ETime SQL Server database, the device's
// Access .mdb), opened by the SqlClient and OleDb stand-ins, with the SQL Server functions their commands use.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace Stores
{
    internal static class Device
    {
        static Device() { SqliteFunction.RegisterFunction(typeof(ConvertFunction)); }

        // The file named by "Data Source" (|DataDirectory| as ASP.NET resolves it).
        internal static SqliteConnection Connection(string connectionString)
        {
            return new SqliteConnection("Data Source=" + DataSource(connectionString) + ";FailIfMissing=True");
        }

        internal static string DataSource(string connectionString)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            string dataDirectory = AppDomain.CurrentDomain.GetData("DataDirectory") as string ?? "";
            return ((string)builder["Data Source"]).Replace("|DataDirectory|", dataDirectory.TrimEnd('/') + "/");
        }

        // Runs the SQL Server text with its parameters (positional ? ones when the names are null); DateTime values as stored (ISO text).
        internal static IDataReader ExecuteReader(SqliteConnection connection, string sql, IEnumerable<KeyValuePair<string, object>> parameters)
        {
            var command = new SqliteCommand(Regex.Replace(sql, @"convert\s*\(\s*(\w+(\s*\(\s*\d+\s*\))?)\s*,", "convert('$1',", RegexOptions.IgnoreCase), connection);
            foreach (var p in parameters)
                command.Parameters.Add(new SqliteParameter(p.Key, p.Value is DateTime ? ((DateTime)p.Value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) : p.Value));
            return command.ExecuteReader();
        }

        // SQL Server's convert(type, value[, style]): smalldatetime gives the date-time to the nearest minute (ISO text),
        // varchar(n) with style 103 a date as dd/MM/yyyy; other conversions leave the value as it is.
        [SqliteFunction(Name = "convert", Arguments = -1, FuncType = FunctionType.Scalar)]
        class ConvertFunction : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                string type = Convert.ToString(args[0]).ToLowerInvariant();
                DateTime d;
                // A value that is not a date string, and any type or style besides these two,
                // comes back unchanged in this stub, unlike SQL Server, which converts it or
                // raises an error.
                if (!(args[1] is string) || !DateTime.TryParse((string)args[1], CultureInfo.InvariantCulture, DateTimeStyles.None, out d)
                    && !DateTime.TryParse((string)args[1], CultureInfo.CurrentCulture, DateTimeStyles.None, out d))
                    return args[1];
                if (type == "smalldatetime")
                    return new DateTime(d.AddSeconds(30).Ticks / TimeSpan.TicksPerMinute * TimeSpan.TicksPerMinute).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                if (type.StartsWith("varchar") && args.Length > 2 && Convert.ToInt32(args[2]) == 103)
                    return d.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                return args[1];
            }
        }
    }
}
