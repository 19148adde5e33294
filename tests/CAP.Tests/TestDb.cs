using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.SessionState;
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

        // Calls an [AjaxMethod] through the Ajax stand-in's handler, as the page's script does; answers {value, error}.
        public static Dictionary<string, object> Ajax(Type type, string method, params object[] args)
        {
            var json = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };
            return (Dictionary<string, object>)json.DeserializeObject(global::Ajax.AjaxHandler.Invoke(type, method, json.Serialize(args)));
        }

        // Makes HttpContext.Current a request whose session holds the keys given as name, value pairs (as the sign-in leaves them).
        public static void SignIn(params object[] keys)
        {
            AppDomain.CurrentDomain.SetData(".appVPath", "/");   // the site root, which System.Web's configuration asks for
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
            var items = new SessionStateItemCollection();
            for (int i = 0; i + 1 < keys.Length; i += 2)
                items[(string)keys[i]] = keys[i + 1];
            SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current, new HttpSessionStateContainer(
                "t", items, new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
        }

        public void Dispose()
        {
            HttpContext.Current = null;
            Directory.Delete(Folder, true);
        }
    }
}
