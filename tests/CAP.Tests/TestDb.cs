using System;
using System.Collections.Generic;
using System.IO;
using System.Web.Script.Serialization;
using Mono.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace System.Runtime.CompilerServices
{
    sealed class ModuleInitializerAttribute : Attribute { }
}

namespace CAP.Tests
{
    // A fresh database built from src/App_Data/cap.sql in a temp folder, for one test.
    public class TestDb : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "cap-test-" + Guid.NewGuid().ToString("N"));

        // The DAL reads the connection string once; it must do so before a page or an HttpContext
        // switches ConfigurationManager to System.Web's configuration, which has no site outside ASP.NET.
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void ReadConnectionString()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof(NsCAPDAL.CAPEmpDAL).Assembly.GetType("NsCAPDAL.CAPDatabase").TypeHandle);
        }

        public TestDb()
        {
            Directory.CreateDirectory(Folder);
            string sql = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../src/App_Data/cap.sql");
            File.Copy(sql, Path.Combine(Folder, "cap.sql"));
            AppDomain.CurrentDomain.SetData("DataDirectory", Folder);
            new NsCAPDAL.CAPAdminDAL().GetDesignations(0); // creates cap.db from cap.sql
        }

        public void Exec(string sql)
        {
            using (var connection = new SqliteConnection("Data Source=" + Path.Combine(Folder, "cap.db")))
            {
                connection.Open();
                using (var command = new SqliteCommand(sql, connection))
                    command.ExecuteNonQuery();
            }
        }

        public System.Data.DataTable Query(string sql)
        {
            var table = new System.Data.DataTable();
            using (var adapter = new SqliteDataAdapter(sql, "Data Source=" + Path.Combine(Folder, "cap.db")))
                adapter.Fill(table);
            return table;
        }

        // A session holding LevelId (none when null), as the sign-in leaves it; outside ASP.NET a page can be given it only by
        // overriding Page.Session (an HttpContext.Current would send System.Web's configuration, and so the JSON serializer, to a missing site).
        public static System.Web.SessionState.HttpSessionState Session(string levelId)
        {
            var context = new System.Web.HttpContext(new System.Web.HttpRequest("", "http://localhost/", ""), new System.Web.HttpResponse(TextWriter.Null));
            var items = new System.Web.SessionState.SessionStateItemCollection();
            items["LevelId"] = levelId;
            System.Web.SessionState.SessionStateUtility.AddHttpSessionStateToContext(context, new System.Web.SessionState.HttpSessionStateContainer("t", items,
                new System.Web.HttpStaticObjectsCollection(), 20, true, System.Web.HttpCookieMode.UseCookies, System.Web.SessionState.SessionStateMode.InProc, false));
            return context.Session;
        }

        // Calls an [AjaxMethod] through the Ajax stand-in's handler, as the page's script does; answers {value, error}.
        public static Dictionary<string, object> Ajax(Type type, string method, params object[] args)
        {
            var json = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };
            return (Dictionary<string, object>)json.DeserializeObject(global::Ajax.AjaxHandler.Invoke(type, method, json.Serialize(args)));
        }

        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }
    }
}
