/*
 * Builds the staff leaves report page on Employee_rptstaffleaves inside the master page's
 * CapPlaceHolder region. The constructor caches the string resource and dependency list in static
 * fields when the first instance is created. FrameworkInitialize applies them and builds the
 * control tree. Unlike the attendance and work load pages, this content has no render method of
 * its own. It is a resource-based literal, a server-side div named divReport and a closing
 * literal, rendered in the order they are added.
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
    public class employee_rptstaffleaves_aspx : Employee_rptstaffleaves, System.Web.IHttpHandler {
        
        /// <summary>
        /// Becomes true once the static resource and dependency fields below are filled.
        /// </summary>
        private static bool @__initialized;
        
        private static object @__stringResource;
        
        private static object @__fileDependencies;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public employee_rptstaffleaves_aspx() {
            string[] dependencies;
            this.AppRelativeVirtualPath = "~/Employee/rptstaffleaves.aspx";
            // Only the first instance runs this block; later ones reuse the cached values.
            if ((global::ASP.employee_rptstaffleaves_aspx.@__initialized == false)) {
                global::ASP.employee_rptstaffleaves_aspx.@__stringResource = this.ReadStringResource();
                dependencies = new string[4];
                dependencies[0] = "~/Employee/rptstaffleaves.aspx";
                dependencies[1] = "~/CAPMaster.master";
                dependencies[2] = "~/CAPMaster.master.cs";
                dependencies[3] = "~/Employee/rptstaffleaves.aspx.cs";
                global::ASP.employee_rptstaffleaves_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                global::ASP.employee_rptstaffleaves_aspx.@__initialized = true;
            }
            // Seconds; every instance sets it again.
            this.Server.ScriptTimeout = 30000000;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.HtmlControls.HtmlGenericControl @__BuildControldivReport() {
            System.Web.UI.HtmlControls.HtmlGenericControl @__ctrl;
            // Created as an HTML div element; the divReport field in the base class gives code
            // there access to it.
            @__ctrl = new System.Web.UI.HtmlControls.HtmlGenericControl("div");
            this.divReport = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ID = "divReport";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlContent1(System.Web.UI.Control @__ctrl) {
            System.Web.UI.IParserAccessor @__parser;
            @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            // Static text read from the string resource at offset 25480 with length 274 comes
            // before the div. The literal after the div ends a table cell, a row and a table.
            @__parser.AddParsedSubObject(this.CreateResourceBasedLiteralControl(25480, 274, true));
            System.Web.UI.HtmlControls.HtmlGenericControl @__ctrl1;
            @__ctrl1 = this.@__BuildControldivReport();
            // The div is the only server control in this content, so the container's default
            // rendering writes literal, div and literal in turn.
            @__parser.AddParsedSubObject(@__ctrl1);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("</td></tr>\r\n</table>\r\n"));
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(ASP.employee_rptstaffleaves_aspx @__ctrl) {
            @__ctrl.MasterPageFile = "~/CAPMaster.master";
            @__ctrl.Title = "Untitled Page";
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
            // Must come before the tree is built, because CreateResourceBasedLiteralControl reads
            // from this resource.
            this.SetStringResourcePointer(global::ASP.employee_rptstaffleaves_aspx.@__stringResource, 0);
            this.@__BuildControlTree(this);
            this.AddWrappedFileDependencies(global::ASP.employee_rptstaffleaves_aspx.@__fileDependencies);
            // Turns on request validation for form, query string and cookie values.
            this.Request.ValidateInput();
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {
            // Fixed value returned for this page type.
            return 1331355034;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(System.Web.HttpContext context) {
            // Passes the request to the base page lifecycle unchanged.
            base.ProcessRequest(context);
        }
    }
}
