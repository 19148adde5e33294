/*
 * Builds and renders the attendance reports page at ~/Employee/attendancereports.aspx on top of
 * Employee_attendancereports, filling the master page's CapPlaceHolder region. The constructor
 * loads the page's string resource and file dependency list once per type and keeps them in static
 * fields. FrameworkInitialize then points the page at that resource, builds the control tree and
 * registers the dependencies. The content template creates a label, two drop-down lists and a
 * hidden field. Its render method interleaves slices of the string resource with those controls by
 * child index, so the build order and the render order must stay in step.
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
    public class employee_attendancereports_aspx : Employee_attendancereports, System.Web.IHttpHandler {
        
        /// <summary>
        /// Set at the end of the first constructor run, so the resource and dependency fields are
        /// filled once per type rather than on every request.
        /// </summary>
        private static bool @__initialized;
        
        /// <summary>
        /// Holds the string resource read in the constructor; FrameworkInitialize hands it to
        /// SetStringResourcePointer so the WriteUTF8ResourceString calls can copy slices of it.
        /// </summary>
        private static object @__stringResource;
        
        /// <summary>
        /// Wrapped dependency list built from the four paths below and added to every page instance
        /// in FrameworkInitialize.
        /// </summary>
        private static object @__fileDependencies;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public employee_attendancereports_aspx() {
            string[] dependencies;
            this.AppRelativeVirtualPath = "~/Employee/attendancereports.aspx";
            // Only a construction that finds the flag still false runs this block; later instances
            // reuse the stored resource and dependencies.
            if ((global::ASP.employee_attendancereports_aspx.@__initialized == false)) {
                global::ASP.employee_attendancereports_aspx.@__stringResource = this.ReadStringResource();
                // Lists the page, the master page and both code files as file dependencies of this
                // page.
                dependencies = new string[4];
                dependencies[0] = "~/Employee/attendancereports.aspx";
                dependencies[1] = "~/CAPMaster.master";
                dependencies[2] = "~/CAPMaster.master.cs";
                dependencies[3] = "~/Employee/attendancereports.aspx.cs";
                global::ASP.employee_attendancereports_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                global::ASP.employee_attendancereports_aspx.@__initialized = true;
            }
            // ScriptTimeout is counted in seconds, so every instance sets the request timeout to
            // 30000000 seconds before any report work starts.
            this.Server.ScriptTimeout = 30000000;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.WebControls.Label @__BuildControllblHead() {
            System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Label();
            // Stored in the lblHead field declared in the base class so code there can reach it;
            // ApplyStyleSheetSkin applies any theme skin before the ID and width are assigned.
            this.lblHead = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this);
            @__ctrl.ID = "lblHead";
            // Full width of its container, where ddlDepartment below gets 50 percent.
            @__ctrl.Width = new System.Web.UI.WebControls.Unit(100, System.Web.UI.WebControls.UnitType.Percentage);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.WebControls.DropDownList @__BuildControlddlDepartment() {
            System.Web.UI.WebControls.DropDownList @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.DropDownList();
            this.ddlDepartment = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this);
            @__ctrl.ID = "ddlDepartment";
            @__ctrl.Width = new System.Web.UI.WebControls.Unit(50, System.Web.UI.WebControls.UnitType.Percentage);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.WebControls.DropDownList @__BuildControlddlleavetype() {
            System.Web.UI.WebControls.DropDownList @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.DropDownList();
            // No width is set here, unlike ddlDepartment, so only a skin, if any, sizes this list.
            this.ddlleavetype = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this);
            @__ctrl.ID = "ddlleavetype";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private System.Web.UI.WebControls.HiddenField @__BuildControlhdnType() {
            System.Web.UI.WebControls.HiddenField @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.HiddenField();
            this.hdnType = @__ctrl;
            @__ctrl.TemplateControl = this;
            // The hidden field gets no ApplyStyleSheetSkin call, unlike the other three controls.
            @__ctrl.ID = "hdnType";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlContent1(System.Web.UI.Control @__ctrl) {
            System.Web.UI.IParserAccessor @__parser;
            @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            System.Web.UI.WebControls.Label @__ctrl1;
            @__ctrl1 = this.@__BuildControllblHead();
            @__parser.AddParsedSubObject(@__ctrl1);
            System.Web.UI.WebControls.DropDownList @__ctrl2;
            @__ctrl2 = this.@__BuildControlddlDepartment();
            @__parser.AddParsedSubObject(@__ctrl2);
            System.Web.UI.WebControls.DropDownList @__ctrl3;
            @__ctrl3 = this.@__BuildControlddlleavetype();
            @__parser.AddParsedSubObject(@__ctrl3);
            System.Web.UI.WebControls.HiddenField @__ctrl4;
            @__ctrl4 = this.@__BuildControlhdnType();
            @__parser.AddParsedSubObject(@__ctrl4);
            // With this delegate set, the container renders through __RenderContent1 instead of
            // writing its children one after another.
            @__ctrl.SetRenderMethodDelegate(new System.Web.UI.RenderMethod(this.@__RenderContent1));
        }
        
        /// <summary>
        /// Each WriteUTF8ResourceString call passes an offset and a length into the string
        /// resource, and each slice starts where the previous one ended, e.g. 59174 plus 2760 gives
        /// 61934. The Controls indexes depend on the add order in __BuildControlContent1: 0 is
        /// lblHead, 1 ddlDepartment, 2 ddlleavetype, 3 hdnType.
        /// </summary>
        private void @__RenderContent1(System.Web.UI.HtmlTextWriter @__w, System.Web.UI.Control parameterContainer) {
            this.WriteUTF8ResourceString(@__w, 59174, 2760, true);
            // The client ID of ddlleavetype is written between the first two slices, so the
            // surrounding text can refer to the drop-down by its rendered ID.
            @__w.Write(this.ddlleavetype.ClientID);
            this.WriteUTF8ResourceString(@__w, 61934, 2172, true);
            parameterContainer.Controls[0].RenderControl(@__w);
            this.WriteUTF8ResourceString(@__w, 64106, 363, true);
            parameterContainer.Controls[1].RenderControl(@__w);
            this.WriteUTF8ResourceString(@__w, 64469, 401, true);
            parameterContainer.Controls[2].RenderControl(@__w);
            this.WriteUTF8ResourceString(@__w, 64870, 1115, true);
            parameterContainer.Controls[3].RenderControl(@__w);
            @__w.Write("\r\n");
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(ASP.employee_attendancereports_aspx @__ctrl) {
            // The master page is assigned before the content template is added, because
            // AddContentTemplate attaches the template to the CapPlaceHolder region of that
            // master.
            @__ctrl.MasterPageFile = "~/CAPMaster.master";
            @__ctrl.Title = "Untitled Page";
            this.InitializeCulture();
            this.AddContentTemplate("CapPlaceHolder", new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControlContent1)));
            System.Web.UI.IParserAccessor @__parser;
            @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            // A trailing line break is the only literal added directly under the page.
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n"));
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            // Has to run before __BuildControlTree so that rendering can read slices from the
            // resource.
            this.SetStringResourcePointer(global::ASP.employee_attendancereports_aspx.@__stringResource, 0);
            this.@__BuildControlTree(this);
            this.AddWrappedFileDependencies(global::ASP.employee_attendancereports_aspx.@__fileDependencies);
            // Turns on request validation, so form, query string and cookie values are checked
            // when they are read.
            this.Request.ValidateInput();
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {
            // Fixed value returned for this page type.
            return -416933407;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(System.Web.HttpContext context) {
            // Passes the request to the base page lifecycle unchanged.
            base.ProcessRequest(context);
        }
    }
}
