// Stand-in for the Ajax.NET library (Ajax.dll, namespace Ajax), which cannot be had.
// RegisterTypeForAjax puts the client script (ajax.js) and a proxy of the type on the page;
// AjaxHandlerFactory (registered in web.config for ajax/*.ashx) runs the [AjaxMethod] that a
// proxy names on a fresh instance of the type, with session state when the attribute asks for it,
// and answers {"value": ..., "error": ...} as JSON.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.SessionState;
using System.Web.UI;

namespace Ajax
{
    public enum HttpSessionStateRequirement { None, Read, ReadWrite }

    [AttributeUsage(AttributeTargets.Method)]
    public class AjaxMethodAttribute : Attribute
    {
        public AjaxMethodAttribute() : this(HttpSessionStateRequirement.None) { }
        public AjaxMethodAttribute(HttpSessionStateRequirement requirement) { Requirement = requirement; }
        public HttpSessionStateRequirement Requirement { get; private set; }
    }

    public static class Utility
    {
        public static void RegisterTypeForAjax(Type type)
        {
            Page page = (Page)HttpContext.Current.Handler;
            page.ClientScript.RegisterClientScriptInclude(typeof(Utility), "ajax", page.ResolveUrl("~/ajax/common.ashx"));
            page.ClientScript.RegisterClientScriptInclude(type, type.FullName,
                page.ResolveUrl("~/ajax/" + type.FullName + "," + type.Assembly.GetName().Name + ".ashx"));
        }
    }

    public class AjaxHandlerFactory : IHttpHandlerFactory
    {
        public IHttpHandler GetHandler(HttpContext context, string requestType, string url, string pathTranslated)
        {
            string name = Path.GetFileNameWithoutExtension(context.Request.Path);
            if (name == "common")
                return new AjaxHandler(null);
            Type type = Type.GetType(name, true, true);
            string method = context.Request.QueryString["m"];
            HttpSessionStateRequirement requirement = method == null ? HttpSessionStateRequirement.None
                : AjaxHandler.Methods(type, method).Select(m => m.GetCustomAttribute<AjaxMethodAttribute>().Requirement).DefaultIfEmpty().Max();
            if (requirement == HttpSessionStateRequirement.ReadWrite)
                return new SessionAjaxHandler(type);
            if (requirement == HttpSessionStateRequirement.Read)
                return new ReadOnlySessionAjaxHandler(type);
            return new AjaxHandler(type);
        }

        public void ReleaseHandler(IHttpHandler handler) { }
    }

    public class SessionAjaxHandler : AjaxHandler, IRequiresSessionState
    {
        public SessionAjaxHandler(Type type) : base(type) { }
    }

    public class ReadOnlySessionAjaxHandler : AjaxHandler, IReadOnlySessionState
    {
        public ReadOnlySessionAjaxHandler(Type type) : base(type) { }
    }

    public class AjaxHandler : IHttpHandler
    {
        readonly Type _type;

        public AjaxHandler(Type type) { _type = type; }

        public bool IsReusable { get { return false; } }

        public void ProcessRequest(HttpContext context)
        {
            string method = context.Request.QueryString["m"];
            if (_type == null)
            {
                context.Response.ContentType = "text/javascript";
                using (var reader = new StreamReader(typeof(AjaxHandler).Assembly.GetManifestResourceStream("ajax.js")))
                    context.Response.Write(reader.ReadToEnd());
            }
            else if (method == null)
            {
                context.Response.ContentType = "text/javascript";
                string[] names = Methods(_type, null).Select(m => "\"" + m.Name + "\"").Distinct().ToArray();
                context.Response.Write("var " + _type.Name + " = Ajax.register(\"" + context.Request.Path + "\", [" + string.Join(",", names) + "]);\n");
            }
            else
            {
                // A method that writes a file to the response is reached as a browser downloads: a GET with the arguments in ?args=.
                string body = context.Request.QueryString["args"] ?? new StreamReader(context.Request.InputStream, context.Request.ContentEncoding).ReadToEnd();
                string json = Invoke(_type, method, body);
                context.Response.ContentType = "application/json";
                context.Response.Write(json);
            }
        }

        internal static IEnumerable<MethodInfo> Methods(Type type, string name)
        {
            return type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => (name == null || m.Name == name) && m.GetCustomAttribute<AjaxMethodAttribute>() != null);
        }

        // Runs the [AjaxMethod] `method` of `type` with the JSON array `jsonArgs`; answers {value, error} as JSON.
        public static string Invoke(Type type, string method, string jsonArgs)
        {
            var serializer = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };
            var answer = new Dictionary<string, object> { { "value", null }, { "error", null } };
            try
            {
                object[] args = (object[])serializer.DeserializeObject(string.IsNullOrEmpty(jsonArgs) ? "[]" : jsonArgs) ?? new object[0];
                MethodInfo target = Methods(type, method).FirstOrDefault(m => Fits(m.GetParameters(), args));
                if (target == null)
                    throw new MissingMethodException(type.Name, method);
                ParameterInfo[] parameters = target.GetParameters();
                object[] values = new object[args.Length];
                for (int i = 0; i < args.Length; i++)
                    values[i] = ChangeType(args[i], parameters[i].ParameterType);
                answer["value"] = ToJson(target.Invoke(Activator.CreateInstance(type), values));
            }
            catch (Exception ex)
            {
                if (ex is TargetInvocationException && ex.InnerException != null)
                    ex = ex.InnerException;
                if (ex is ThreadAbortException)
                    throw;
                answer["error"] = new Dictionary<string, object> { { "Message", ex.Message }, { "Type", ex.GetType().FullName } };
            }
            return serializer.Serialize(answer);
        }

        static bool Fits(ParameterInfo[] parameters, object[] args)
        {
            if (parameters.Length != args.Length)
                return false;
            for (int i = 0; i < args.Length; i++)
                if (args[i] != null && parameters[i].ParameterType.IsArray != args[i] is object[])
                    return false;
            return true;
        }

        static object ChangeType(object arg, Type type)
        {
            if (type.IsArray)
            {
                if (arg == null)
                    return null;
                object[] items = (object[])arg;
                Array array = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++)
                    array.SetValue(ChangeType(items[i], type.GetElementType()), i);
                return array;
            }
            if (arg == null)
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            return Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
        }

        static object ToJson(object value)
        {
            DataSet ds = value as DataSet;
            if (ds != null)
                return new Dictionary<string, object> { { "Tables", ds.Tables.Cast<DataTable>().Select(ToJson).ToArray() } };
            DataTable dt = value as DataTable;
            if (dt != null)
                return new Dictionary<string, object> { { "Rows", dt.Rows.Cast<DataRow>().Select(r =>
                    dt.Columns.Cast<DataColumn>().ToDictionary(c => c.ColumnName, c => r.IsNull(c) ? null : r[c])).ToArray() } };
            return value;
        }
    }
}
