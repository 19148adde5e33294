using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.Hosting;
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

        // Signs an employee in for a page's [AjaxMethod]: HttpContext.Current becomes a request of a site whose root is Folder, with UserId in its session.
        public SiteRequest SignIn(int userId)
        {
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            var request = new SiteRequest(Folder);
            HttpContext.Current = new HttpContext(request);
            SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current, new HttpSessionStateContainer("t", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            HttpContext.Current.Session["UserId"] = userId.ToString();
            return request;
        }

        // A request of the site at root: maps virtual paths into it and keeps the headers and files of the response.
        public class SiteRequest : SimpleWorkerRequest
        {
            readonly string _root;
            public readonly Dictionary<string, string> Headers = new Dictionary<string, string>();
            public readonly List<string> Files = new List<string>();

            public SiteRequest(string root) : base("/", root, "page.aspx", "", TextWriter.Null) { _root = root; }
            public override string MapPath(string path) { return Path.Combine(_root, path.TrimStart('/')); }
            public override void SendUnknownResponseHeader(string name, string value) { Headers[name] = value; }
            public override void SendResponseFromFile(string filename, long offset, long length) { Files.Add(filename); }
        }

        public void Dispose()
        {
            HttpContext.Current = null;
            Directory.Delete(Folder, true);
        }
    }
}
