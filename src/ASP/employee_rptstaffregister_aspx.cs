/*
 * Builds the staff register page on Employee_rptstaffregister inside the master page's
 * CapPlaceHolder region. The constructor caches the string resource and file dependency list in
 * static fields for the first instance. FrameworkInitialize applies them and builds the tree. Its
 * whole content is one literal taken from the string resource, so it declares no server controls
 * of its own.
 */
namespace ASP {
    using System.Web;
    using System.Web.Security;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using ASP;
    
    
    [System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class employee_rptstaffregister_aspx : Employee_rptstaffregister, System.Web.IHttpHandler {
        
        /// <summary>
        /// Becomes true once the static fields below are filled.
        /// </summary>
        private static bool @__initialized;
        
        private static object @__stringResource;
        
        private static object @__fileDependencies;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public employee_rptstaffregister_aspx() {
            string[] dependencies;
            this.AppRelativeVirtualPath = "~/Employee/rptstaffregister.aspx";
            // Only the first instance runs this block; later ones reuse the cached resource and
            // dependencies.
            if ((global::ASP.employee_rptstaffregister_aspx.@__initialized == false)) {
                global::ASP.employee_rptstaffregister_aspx.@__stringResource = this.ReadStringResource();
                dependencies = new string[4];
                dependencies[0] = "~/Employee/rptstaffregister.aspx";
                dependencies[1] = "~/CAPMaster.master";
                dependencies[2] = "~/CAPMaster.master.cs";
                dependencies[3] = "~/Employee/rptstaffregister.aspx.cs";
                global::ASP.employee_rptstaffregister_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                global::ASP.employee_rptstaffregister_aspx.@__initialized = true;
            }
            // Timeout in seconds, set by every instance.
            this.Server.ScriptTimeout = 30000000;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlContent1(System.Web.UI.Control @__ctrl) {
            System.Web.UI.IParserAccessor @__parser;
            @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(this.CreateResourceBasedLiteralControl(46185, 1879, true));
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(ASP.employee_rptstaffregister_aspx @__ctrl) {
            // An empty title is set here, where the report pages above use a fixed title.
            @__ctrl.Title = "";
            @__ctrl.MasterPageFile = "~/CAPMaster.master";
            this.InitializeCulture();
            // The content is created through __BuildControlContent1 when the CapPlaceHolder
            // template is instantiated.
            this.AddContentTemplate("CapPlaceHolder", new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControlContent1)));
            System.Web.UI.IParserAccessor @__parser;
            @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n\r\n"));
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            // Must come before the tree is built, because the resource-based literal reads from
            // this resource.
            this.SetStringResourcePointer(global::ASP.employee_rptstaffregister_aspx.@__stringResource, 0);
            this.@__BuildControlTree(this);
            this.AddWrappedFileDependencies(global::ASP.employee_rptstaffregister_aspx.@__fileDependencies);
            // Request validation for form, query string and cookie values.
            this.Request.ValidateInput();
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {
            // Fixed value returned for this page type.
            return -1005266328;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(System.Web.HttpContext context) {
            // Passes the request to the base page lifecycle unchanged.
            base.ProcessRequest(context);
        }
    }
}
