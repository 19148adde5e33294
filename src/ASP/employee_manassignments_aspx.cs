/*
 * Builds the assignment page's content for the CapPlaceHolder region of CAPMaster.master. The
 * content is one multi-line remarks text box surrounded by markup and script that __RenderContent1
 * writes. FrameworkInitialize sets the string resource pointer, and __BuildControlTree registers
 * the content template. __BuildControlContent1 then adds the text box and installs the renderer,
 * which refers to the box by child index 0 and by its ClientID.
 */
namespace ASP {
    
    
    /// <summary>
    /// employee_manassignments_aspx class.
    /// </summary>
    /// <remarks>
    /// Auto-generated class.
    /// </remarks>
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public partial class employee_manassignments_aspx : global::Employee_ManAssignments {
        
        /// <summary>
        /// __BuildControltxtRemarks builder method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private global::System.Web.UI.WebControls.TextBox __BuildControltxtRemarks() {
            global::System.Web.UI.WebControls.TextBox @__ctrl;
            @__ctrl = new global::System.Web.UI.WebControls.TextBox();
            // Server code uses the txtRemarks field for this instance, while the page script
            // reaches the box only through its ClientID.
            this.txtRemarks = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "txtRemarks";
            // MultiLine makes the box render as a textarea element.
            @__ctrl.TextMode = global::System.Web.UI.WebControls.TextBoxMode.MultiLine;
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("style", "width:250px;height:50px; margin-left: 0px;");
            @__ctrl.Width = System.Web.UI.WebControls.Unit.Parse("234px");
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
            System.Web.UI.WebControls.TextBox @__ctrl1;
            @__ctrl1 = this.__BuildControltxtRemarks();
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            // The text box is the only child, so it sits at Controls[0], the index that
            // __RenderContent1 renders.
            @__parser.AddParsedSubObject(@__ctrl1);
            // With this delegate the container renders only what __RenderContent1 writes, so the
            // text box appears solely where that method renders Controls[0].
            @__ctrl.SetRenderMethodDelegate(new System.Web.UI.RenderMethod(this.__RenderContent1));
        }
        
        /// <summary>
        /// __RenderContent1 method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        private void __RenderContent1(System.Web.UI.HtmlTextWriter __w, System.Web.UI.Control parameterContainer) {
            // Writes 5425 bytes of resource text from offset 4302, ending where the script needs
            // the box's id. The next slice begins at 4302 + 5425 = 9727.
            this.WriteUTF8ResourceString(__w, 4302, 5425, true);
            // Each ClientID is placed inside a jQuery selector of the form $("#id"), so hiding,
            // showing and reading the box all target the element actually rendered inside the
            // placeholder.
            __w.Write(this.txtRemarks.ClientID);
            __w.Write("\").hide();\r\n     $(\"#spn1\").hide();\r\n     $(\"#btnRemarks\").hide();\r\n }\r\n \r\n function showcontrols()\r\n {\r\n     $(\"#");
            __w.Write(this.txtRemarks.ClientID);
            // showcontrols shows the box, a span and the Save Remarks button and then calls
            // ResizeIFrame, while addRemarks only calls showcontrols.
            __w.Write("\").show();\r\n     $(\"#spn1\").show();\r\n     $(\"#btnRemarks\").show();\r\n     ResizeIFrame();\r\n }\r\n \r\n function addRemarks()\r\n {\r\n   showcontrols();\r\n   \r\n }\r\n function saveRemarks()\r\n {\r\n   var _remarks = $(\"#");
            __w.Write(this.txtRemarks.ClientID);
            this.WriteUTF8ResourceString(__w, 9727, 1554, true);
            // Controls[0], the remarks box, is rendered here, followed by the Save Remarks button
            // whose click calls saveRemarks.
            parameterContainer.Controls[0].RenderControl(__w);
            __w.Write("</td>\r\n</tr>\r\n<tr align = 'center'><td colspan = '2' align = 'center'>&nbsp; <input type = 'button' id = 'btnRemarks' value = 'Save Remarks' class =\"buttonStyle\" onclick = 'saveRemarks()' /></td></tr>\r\n</table>\r\n\r\n</center>\r\n \r\n \r\n \r\n \r\n \r\n");
        }
        
        /// <summary>
        /// BuildControlTree method.
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        private void __BuildControlTree(employee_manassignments_aspx @__ctrl) {
            @__ctrl.MasterPageFile = "~/CAPMaster.master";
            @__ctrl.Title = "Untitled Page";
            this.InitializeCulture();
            // CapPlaceHolder must match a ContentPlaceHolder ID in the master page; the template
            // runs when the master instantiates it.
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
            // The pointer is set before the tree is built, because the renderer reads resource
            // slices from it by offset.
            this.SetStringResourcePointer(@__stringResource, 0);
            this.__BuildControlTree(this);
            this.AddWrappedFileDependencies(@__fileDependencies);
            // After this call, reading Form, QueryString or Cookies throws
            // HttpRequestValidationException for values that look like markup or script.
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
            // This fixed number for the page type is used with view state, so it must not change
            // between requests.
            return -871498982;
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
