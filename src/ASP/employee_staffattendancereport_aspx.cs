/*
 * Builds the staff attendance report page's content for CapPlaceHolder in CAPMaster.master as
 * three children: a block of resource text, a department drop-down and a second block of resource
 * text. No render delegate is installed, so the container renders its children in the order they
 * are added, and the drop-down appears between the two text blocks.
 */
namespace ASP {
    
    
    /// <summary>
    /// employee_staffattendancereport_aspx class.
    /// </summary>
    /// <remarks>
    /// Auto-generated class.
    /// </remarks>
    public partial class employee_staffattendancereport_aspx : global::staffattendancereport {
        
        /// <summary>
        /// __BuildControlddlDepartment builder method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.DropDownList __BuildControlddlDepartment() {
            global::System.Web.UI.WebControls.DropDownList @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.DropDownList();
            // Server code reaches the list through this field, and no items are added in this
            // builder.
            this.ddlDepartment = @__ctrl;
            @__ctrl.TemplateControl = this;
            // The skin is applied before ID and Width, so those values override any the skin sets.
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "ddlDepartment";
            // Width is 95% of the enclosing element.
            @__ctrl.Width = System.Web.UI.WebControls.Unit.Parse("95%");
            return @__ctrl;
        }
        
        /// <summary>
        /// __BuildControlContent1 builder method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private void __BuildControlContent1(System.Web.UI.Control @__ctrl) {
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            // The leading markup is a literal built from the string resource, 2692 bytes from
            // offset 126416. The trailing block starts at 126416 + 2692 = 129108, so the two
            // blocks follow each other in the resource while the drop-down sits between them on
            // the page.
            @__parser.AddParsedSubObject(this.CreateResourceBasedLiteralControl(126416, 2692, true));
            System.Web.UI.WebControls.DropDownList @__ctrl1;
            @__ctrl1 = this.__BuildControlddlDepartment();
            // Adding the list between the two literals fixes its place in the output, because the
            // children render in Controls order.
            @__parser.AddParsedSubObject(@__ctrl1);
            @__parser.AddParsedSubObject(this.CreateResourceBasedLiteralControl(129108, 1966, true));
        }
        
        /// <summary>
        /// BuildControlTree method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private void __BuildControlTree(employee_staffattendancereport_aspx @__ctrl) {
            @__ctrl.MasterPageFile = "~/CAPMaster.master";
            @__ctrl.Title = "Untitled Page";
            this.InitializeCulture();
            // CapPlaceHolder must match a ContentPlaceHolder ID in CAPMaster.master;
            // __BuildControlContent1 runs only when the master instantiates this template.
            this.AddContentTemplate("CapPlaceHolder", new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.__BuildControlContent1)));
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n"));
        }
        
        /// <summary>
        /// FrameworkInitialize method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            // The pointer must be set before building, because CreateResourceBasedLiteralControl
            // reads its text from this resource by offset.
            this.SetStringResourcePointer(@__stringResource, 0);
            this.__BuildControlTree(this);
            this.AddWrappedFileDependencies(@__fileDependencies);
            // This call turns on request validation for later reads of Form, QueryString and
            // Cookies.
            base.Request.ValidateInput();
        }
        
        /// <summary>
        /// GetTypeHashCode method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        public override int GetTypeHashCode() {
            // This fixed number for the page type is used with view state, so it must stay the
            // same across requests.
            return -364163792;
        }
        
        /// <summary>
        /// ProcessRequest method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        public override void ProcessRequest(global::System.Web.HttpContext context) {
            base.ProcessRequest(context);
        }
    }
}
