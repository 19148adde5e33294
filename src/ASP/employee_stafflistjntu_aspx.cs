/*
 * Builds the stafflistjntu page's content for CapPlaceHolder in CAPMaster.master as a block of
 * resource text, a department drop-down named ddlDept and a closing block of resource text. The
 * container has no render delegate, so these three children render in the order added.
 * FrameworkInitialize sets the resource pointer before building, so both literals can read their
 * text.
 */
namespace ASP {
    
    
    /// <summary>
    /// employee_stafflistjntu_aspx class.
    /// </summary>
    /// <remarks>
    /// Auto-generated class.
    /// </remarks>
    public partial class employee_stafflistjntu_aspx : global::Employee_stafflistjntu {
        
        /// <summary>
        /// __BuildControlddlDept builder method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.DropDownList __BuildControlddlDept() {
            global::System.Web.UI.WebControls.DropDownList @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.DropDownList();
            // The ddlDept field gives server code this instance, and no items are added while it
            // is built.
            this.ddlDept = @__ctrl;
            @__ctrl.TemplateControl = this;
            // The theme skin is applied before the ID is set, so the explicit ID is what remains.
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "ddlDept";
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
            // The opening literal holds 4042 bytes from offset 137828. The closing one starts at
            // 137828 + 4042 = 141870 and runs for 864 bytes, so the drop-down sits between two
            // adjacent stretches of the resource.
            @__parser.AddParsedSubObject(this.CreateResourceBasedLiteralControl(137828, 4042, true));
            System.Web.UI.WebControls.DropDownList @__ctrl1;
            @__ctrl1 = this.__BuildControlddlDept();
            @__parser.AddParsedSubObject(@__ctrl1);
            @__parser.AddParsedSubObject(this.CreateResourceBasedLiteralControl(141870, 864, true));
        }
        
        /// <summary>
        /// BuildControlTree method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private void __BuildControlTree(employee_stafflistjntu_aspx @__ctrl) {
            @__ctrl.MasterPageFile = "~/CAPMaster.master";
            @__ctrl.Title = "Untitled Page";
            this.InitializeCulture();
            // CapPlaceHolder must match a ContentPlaceHolder ID in the master page, and the stored
            // delegate runs when the master instantiates it.
            this.AddContentTemplate("CapPlaceHolder", new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.__BuildControlContent1)));
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n\r\n"));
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
            // The pointer is set before the tree is built, since the resource-based literals read
            // from it.
            this.SetStringResourcePointer(@__stringResource, 0);
            this.__BuildControlTree(this);
            this.AddWrappedFileDependencies(@__fileDependencies);
            // This enables request validation for later reads of Form, QueryString and Cookies.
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
            // This fixed number for the page type is used with view state, so it must stay
            // constant across requests.
            return -827712073;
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
