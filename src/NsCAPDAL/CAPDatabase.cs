/*
 * Wraps one SQLite file for the data layer. Open resolves the CAP connection string's
 * |DataDirectory| token, opens a connection and runs the schema script when the file is absent.
 * The other helpers take an open connection or open their own, and all pass parameters as flat
 * name, value arrays. The static constructor registers two SQL functions so that SQL Server's
 * convert(varchar(n), x, 103) in query text runs on SQLite. IsoDate turns the dates pages send
 * into the stored text form.
 */
using System;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.IO;
using Mono.Data.Sqlite;

namespace NsCAPDAL
{
    // The SQLite database named by the connection string CAP; created from cap.sql beside it when missing.
    internal static class CAPDatabase
    {
        /// <summary>
        /// Makes the exists-check and the creation one step, so two first requests cannot both find
        /// the file missing and both run the script.
        /// </summary>
        static readonly object _createLock = new object();
        static readonly string _connectionString = ConfigurationManager.ConnectionStrings["CAP"].ConnectionString;

        static CAPDatabase()
        {
            SqliteFunction.RegisterFunction(typeof(VarcharFunction));
            SqliteFunction.RegisterFunction(typeof(ConvertFunction));
        }

        internal static SqliteConnection Open()
        {
            // When the app domain sets no DataDirectory, the relative App_Data is used. For
            // example, |DataDirectory|cap.db with DataDirectory C:\site\App_Data gives
            // C:\site\App_Data\cap.db.
            string dataDirectory = AppDomain.CurrentDomain.GetData("DataDirectory") as string ?? "App_Data";
            string path = _connectionString.Replace("Data Source=", "").Replace("|DataDirectory|", dataDirectory + Path.DirectorySeparatorChar);
            lock (_createLock)
            {
                // Checked before Open because opening a missing SQLite file creates it empty.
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
            // Arguments are read in pairs, name then value, and a trailing unpaired element is
            // skipped. A null value is bound as DBNull, so it reaches SQL as NULL.
            for (int i = 0; i + 1 < parameters.Length; i += 2)
                command.Parameters.AddWithValue((string)parameters[i], parameters[i + 1] ?? DBNull.Value);
            return command;
        }

        internal static int Execute(SqliteConnection connection, string sql, params object[] parameters)
        {
            using (var command = Command(connection, sql, parameters))
                return command.ExecuteNonQuery();
        }

        internal static int Execute(string sql, params object[] parameters)
        {
            using (var connection = Open())
                return Execute(connection, sql, parameters);
        }

        // Runs work on one connection in one transaction, which commits when work returns: its answer, else the error's message.
        internal static string InTransaction(Func<SqliteConnection, string> work)
        {
            // Any exception from Open, work or Commit is caught and its message returned in place
            // of the answer. The transaction is then disposed uncommitted, so its changes roll
            // back.
            try
            {
                using (var connection = Open())
                using (var transaction = connection.BeginTransaction())
                {
                    string answer = work(connection);
                    transaction.Commit();
                    return answer;
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        internal static object Scalar(SqliteConnection connection, string sql, params object[] parameters)
        {
            using (var command = Command(connection, sql, parameters))
                return command.ExecuteScalar();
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
            // Throws when the SQL yields no result set, since the DataSet then has no table 0.
            return Query(sql, parameters).Tables[0];
        }

        // A date or date-time as the pages send it (dd-MMM-yyyy, dd/MM/yyyy, a DateTime, ...) in the stored form yyyy-MM-dd[ HH:mm:ss].
        internal static string IsoDate(object date)
        {
            // A DateTime passes through unchanged. Any other value is trimmed text that must match
            // one of DateFormats, or ParseExact throws FormatException. For example, dd-MMM-yyyy
            // hh:mm tt text with hour 02 and PM comes out with hour 14.
            DateTime d = date is DateTime ? (DateTime)date : DateTime.ParseExact(date.ToString().Trim(), DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces);
            // A value at exactly midnight is stored as a plain date with no time part.
            return d.ToString(d.TimeOfDay == TimeSpan.Zero ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        static readonly string[] DateFormats = { "dd-MMM-yyyy", "d-MMM-yyyy", "dd/MM/yyyy", "d/M/yyyy", "yyyy-MM-dd", "dd-MMM-yyyy hh:mm tt",
            "dd-MMM-yyyy h:mm tt", "dd-MMM-yyyy hh:mm:ss tt", "dd-MMM-yyyy HH:mm:ss", "dd/MM/yyyy hh:mm tt", "yyyy-MM-dd HH:mm:ss" };

        // SQL Server's convert(varchar(n), date, 103) that pages hand to the DAL: dd/MM/yyyy.
        [SqliteFunction(Name = "varchar", Arguments = 1, FuncType = FunctionType.Scalar)]
        class VarcharFunction : SqliteFunction
        {
            /// <summary>
            /// Gives the text "varchar" whatever the length argument is, so varchar(10) only fills
            /// convert's first slot.
            /// </summary>
            public override object Invoke(object[] args) { return "varchar"; }
        }

        [SqliteFunction(Name = "convert", Arguments = 3, FuncType = FunctionType.Scalar)]
        class ConvertFunction : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                DateTime d;
                // Only style 103 is converted: the stored yyyy-MM-dd text is parsed invariantly
                // and returned as dd/MM/yyyy. Any other style, or a value that fails to parse, is
                // returned unchanged.
                if (Convert.ToInt32(args[2]) == 103 && DateTime.TryParse(Convert.ToString(args[1], CultureInfo.InvariantCulture), CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
                    return d.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                return args[1];
            }
        }
    }
}
