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

        // A request of a site at Site (~/ maps there; ~/TempPhotos/ exists) with a fresh session, made HttpContext.Current.
        public static readonly string Site = Path.Combine(Path.GetTempPath(), "cap-test-site");

        class SiteRequest : SimpleWorkerRequest
        {
            public SiteRequest() : base("/", Site, "default.aspx", "", TextWriter.Null) { }
            public override string MapPath(string path) { return Path.Combine(Site, path.TrimStart('/')); }
        }

        public static HttpContext Request()
        {
            Directory.CreateDirectory(Path.Combine(Site, "TempPhotos"));
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            HttpContext.Current = new HttpContext(new SiteRequest());
            SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current, new HttpSessionStateContainer("t", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            return HttpContext.Current;
        }

        // A request with a session holding the keys and values given, for code that reads Session. Give it to a page
        // (Page._context) rather than making it HttpContext.Current: with a current context outside ASP.NET,
        // System.Web's configuration fails to read appSettings (General.CollegeName).
        public static HttpContext Session(params string[] keysAndValues)
        {
            var context = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
            var items = new SessionStateItemCollection();
            for (int i = 0; i + 1 < keysAndValues.Length; i += 2)
                items[keysAndValues[i]] = keysAndValues[i + 1];
            SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer(
                "t", items, new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            return context;
        }

        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }
    }
}
