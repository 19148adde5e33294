/*
 * Builds and renders the additional work load report page on Employee_rptadditionalworkload,
 * placing its content in the master page's CapPlaceHolder region. The constructor caches the
 * string resource and file dependency list in static fields for the first instance only.
 * FrameworkInitialize applies them and builds the tree. The content holds a single drop-down,
 * ddlDept. The render method writes an inline script whose opening is a literal string, then the
 * drop-down's client ID, then resource text around the rendered control.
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
    public class employee_rptadditionalworkload_aspx : Employee_rptadditionalworkload, System.Web.IHttpHandler {
        
        /// <summary>
        /// Guards the one-time load of the two static fields below.
        /// </summary>
        private static bool @__initialized;
        
        private static object @__stringResource;
        
        private static object @__fileDependencies;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public employee_rptadditionalworkload_aspx() {
            string[] dependencies;
            this.AppRelativeVirtualPath = "~/Employee/rptadditionalworkload.aspx";
            // Only the first instance runs this block; later instances reuse the cached resource
            // and dependency list.
            if ((global::ASP.employee_rptadditionalworkload_aspx.@__initialized == false)) {
                global::ASP.employee_rptadditionalworkload_aspx.@__stringResource = this.ReadStringResource();
                dependencies = new string[4];
                dependencies[0] = "~/Employee/rptadditionalworkload.aspx";
                dependencies[1] = "~/CAPMaster.master";
                dependencies[2] = "~/CAPMaster.master.cs";
                dependencies[3] = "~/Employee/rptadditionalworkload.aspx.cs";
                global::ASP.employee_rptadditionalworkload_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                global::ASP.employee_rptadditionalworkload_aspx.@__initialized = true;
            }
            // Timeout in seconds, applied on every construction of the page.
            this.Server.ScriptTimeout = 30000000;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.WebControls.DropDownList @__BuildControlddlDept() {
            System.Web.UI.WebControls.DropDownList @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.DropDownList();
            // Assigned to the ddlDept field, which Page_Load in the base class fills with
            // departments on first load.
            this.ddlDept = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this);
            @__ctrl.ID = "ddlDept";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlContent1(System.Web.UI.Control @__ctrl) {
            System.Web.UI.IParserAccessor @__parser;
            @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            System.Web.UI.WebControls.DropDownList @__ctrl1;
            @__ctrl1 = this.@__BuildControlddlDept();
            @__parser.AddParsedSubObject(@__ctrl1);
            @__ctrl.SetRenderMethodDelegate(new System.Web.UI.RenderMethod(this.@__RenderContent1));
        }
        
        private void @__RenderContent1(System.Web.UI.HtmlTextWriter @__w, System.Web.UI.Control parameterContainer) {
            // The literal stops inside a jQuery selector string, so the client ID written next
            // completes the selector that _onBodyLoad stores in _ddldept; the base class's
            // Page_Load sets _onBodyLoad as the body onload handler.
            @__w.Write("\r\n<script language=\"javascript\" type=\"text/javascript\">\r\nvar _ddldept;\r\nfunction _onBodyLoad()\r\n{\r\n    _ddldept=$(\"#");
            @__w.Write(this.ddlDept.ClientID);
            // The resource slice starts at 105925 with length 2048, and the next slice starts at
            // 107973, which is 105925 plus 2048.
            this.WriteUTF8ResourceString(@__w, 105925, 2048, true);
            // Index 0 is ddlDept, the only child added in __BuildControlContent1.
            parameterContainer.Controls[0].RenderControl(@__w);
            this.WriteUTF8ResourceString(@__w, 107973, 350, true);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(ASP.employee_rptadditionalworkload_aspx @__ctrl) {
            @__ctrl.MasterPageFile = "~/CAPMaster.master";
            @__ctrl.Title = "Untitled Page";
            this.InitializeCulture();
            // The content for CapPlaceHolder is created through __BuildControlContent1 when the
            // template is instantiated.
            this.AddContentTemplate("CapPlaceHolder", new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControlContent1)));
            System.Web.UI.IParserAccessor @__parser;
            @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n\r\n"));
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            // Needed before the tree is built so WriteUTF8ResourceString can read from the
            // resource.
            this.SetStringResourcePointer(global::ASP.employee_rptadditionalworkload_aspx.@__stringResource, 0);
            this.@__BuildControlTree(this);
            this.AddWrappedFileDependencies(global::ASP.employee_rptadditionalworkload_aspx.@__fileDependencies);
            // Request validation for form, query string and cookie values.
            this.Request.ValidateInput();
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {
            // Fixed value returned for this page type.
            return 1749433852;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(System.Web.HttpContext context) {
            base.ProcessRequest(context);
        }
    }
}
