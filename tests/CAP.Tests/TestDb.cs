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

        // Points ConfigurationManager back at the test's App.config once a page has switched it to System.Web's configuration (no site here).
        public static void AppConfig()
        {
            typeof(System.Configuration.ConfigurationManager).GetField("configSystem", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null,
                Activator.CreateInstance(typeof(System.Configuration.ConfigurationManager).Assembly.GetType("System.Configuration.ClientConfigurationSystem"), true));
        }

        // The folder of the site that AjaxRequest's requests are made to (~/ maps to it).
        public static readonly string Site = Path.Combine(Path.GetTempPath(), "cap-test-site");

        // Makes HttpContext.Current an Ajax request of the site (/ajax/x.ashx) with a session of id "t", as an [AjaxMethod(ReadWrite)] runs in.
        public static void AjaxRequest()
        {
            AppDomain.CurrentDomain.SetData(".appPath", Site + "/");
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            HttpContext.Current = new HttpContext(new AjaxWorkerRequest());
            SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current, new HttpSessionStateContainer("t", new SessionStateItemCollection(),
                    new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
        }

        class AjaxWorkerRequest : SimpleWorkerRequest
        {
            public AjaxWorkerRequest() : base("", "", TextWriter.Null) { }
            public override string GetFilePath() { return "/ajax/x.ashx"; }
            public override string GetUriPath() { return "/ajax/x.ashx"; }
            public override string GetPathInfo() { return ""; }
        }

        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }
    }
}
