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
    /// <summary>
    /// The compiler recognizes [ModuleInitializer] by this full name, so declaring it here is
    /// enough to use it below.
    /// </summary>
    sealed class ModuleInitializerAttribute : Attribute { }
}

namespace CAP.Tests
{
    // A fresh database built from src/App_Data/cap.sql in a temp folder, for one test.
    public class TestDb : IDisposable
    {
        /// <summary>
        /// A unique folder per test, so no two tests share a cap.db; Dispose deletes it.
        /// </summary>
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
            // Climbs from the test's build output to the repository, so it depends on that folder
            // depth.
            string sql = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../src/App_Data/cap.sql");
            File.Copy(sql, Path.Combine(Folder, "cap.sql"));
            // DataDirectory is process-wide, as is HttpContext.Current, which is why the assembly
            // runs its tests one at a time.
            AppDomain.CurrentDomain.SetData("DataDirectory", Folder);
            new NsCAPDAL.CAPAdminDAL().GetDesignations(0); // creates cap.db from cap.sql
        }

        public void Exec(string sql)
        {
            // Each call opens its own connection. The string may hold several statements, and all
            // of them run.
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

        // Calls an [AjaxMethod] through the Ajax handler of stubs/Ajax, as the page's script does; answers {value, error}.
        public static Dictionary<string, object> Ajax(Type type, string method, params object[] args)
        {
            var json = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };
            // Arguments go as a JSON array, as the page's script posts them. The raised length
            // limit keeps large HTML answers from being rejected by the serializer's default.
            return (Dictionary<string, object>)json.DeserializeObject(global::Ajax.AjaxHandler.Invoke(type, method, json.Serialize(args)));
        }

        // Points ConfigurationManager back at the test's App.config once a page has switched it to System.Web's configuration (no site here).
        public static void AppConfig()
        {
            // Reaches the private configSystem field and an internal type by name through
            // reflection.
            typeof(System.Configuration.ConfigurationManager).GetField("configSystem", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null,
                Activator.CreateInstance(typeof(System.Configuration.ConfigurationManager).Assembly.GetType("System.Configuration.ClientConfigurationSystem"), true));
        }

        // An Ajax request (/ajax/x.ashx) of the test site (~/ maps to the test's Folder, where ~/TempPhotos/ exists), made HttpContext.Current,
        // whose session holds these keys and values (name, value, ...) as the sign-in leaves them; no keys: nobody signed in.
        // ASP.NET's configuration needs an application path once there is a request.
        public static string Site { get { return (string)AppDomain.CurrentDomain.GetData("DataDirectory"); } }

        public static HttpContext Session(params object[] keysAndValues)
        {
            Directory.CreateDirectory(Path.Combine(Site, "TempPhotos"));
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            AppDomain.CurrentDomain.SetData(".appPath", Site + "/");
            // Every call replaces the current context, so calling with no arguments signs the
            // previous user out.
            HttpContext.Current = new HttpContext(new SiteRequest());
            var items = new SessionStateItemCollection();
            // A trailing key without a value is ignored.
            for (int i = 0; i + 1 < keysAndValues.Length; i += 2)
                items[(string)keysAndValues[i]] = keysAndValues[i + 1];
            // A new, writable in-process session with id "t" and a 20-minute timeout.
            SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current, new HttpSessionStateContainer("t", items,
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            return HttpContext.Current;
        }

        // The request of the current context, with the headers and files of its response.
        public static SiteRequest Request { get { return (SiteRequest)((IServiceProvider)HttpContext.Current).GetService(typeof(HttpWorkerRequest)); } }

        public class SiteRequest : SimpleWorkerRequest
        {
            public readonly Dictionary<string, string> Headers = new Dictionary<string, string>();
            public readonly List<string> Files = new List<string>();

            /// <summary>
            /// The response body goes to TextWriter.Null; only the headers and file sends below are
            /// recorded.
            /// </summary>
            public SiteRequest() : base("/", Site, "default.aspx", "", TextWriter.Null) { }
            /// <summary>
            /// Any virtual path maps under Site, the test's folder.
            /// </summary>
            public override string MapPath(string path) { return Path.Combine(Site, path.TrimStart('/')); }
            public override string GetFilePath() { return "/ajax/x.ashx"; }
            public override string GetUriPath() { return "/ajax/x.ashx"; }
            public override string GetPathInfo() { return ""; }
            public override void SendUnknownResponseHeader(string name, string value) { Headers[name] = value; }
            public override void SendResponseFromFile(string filename, long offset, long length) { Files.Add(filename); }
        }

        public void Dispose()
        {
            // Cleared first so the next test does not start with this test's request and session.
            HttpContext.Current = null;
            Directory.Delete(Folder, true);
        }
    }
}
