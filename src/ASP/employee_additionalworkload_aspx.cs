/*
 * Serves the additional-workload page. The first instance caches the page's string resource and
 * its file dependency list in static fields. Every request then builds a control tree inside the
 * master page's CapPlaceHolder, placing a department drop-down between two literal blocks read
 * from that resource. FrameworkInitialize runs the steps in a fixed order: base setup, resource
 * pointer, tree build, dependencies, then input validation.
 */
namespace ASP
{
    using Ajax;
    using Microsoft.CSharp;
    using System.CodeDom.Compiler;
    using System.Diagnostics;
    using System.Drawing.Design;
    using System.Runtime.CompilerServices;
    using System.Security.Cryptography.X509Certificates;
    using System.Web;
    using System.Web.Security;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Xml.Serialization;

    [CompilerGlobalScope]
    public class employee_additionalworkload_aspx : Employee_additionalworkload, IHttpHandler
    {
        /// <summary>
        /// Shared by every instance and set only after both cached fields below are filled, so
        /// later constructions skip the resource read.
        /// </summary>
        private static bool __initialized;
        private static object __stringResource;
        private static object __fileDependencies;

        [DebuggerNonUserCode]
        public employee_additionalworkload_aspx()
        {
            this.AppRelativeVirtualPath = "~/Employee/additionalworkload.aspx";
            if (!__initialized)
            {
                __stringResource = this.ReadStringResource();
                __fileDependencies = GetWrappedFileDependencies(new string[] { "~/Employee/additionalworkload.aspx", "~/CAPMaster.master", "~/CAPMaster.master.cs", "~/Employee/additionalworkload.aspx.cs" });
                __initialized = true;
            }
            // Runs on every construction, not only the first, and gives each request a very large
            // script timeout, in seconds.
            this.Server.ScriptTimeout = 0x1c9c380;
        }

        [DebuggerNonUserCode]
        private DropDownList __BuildControlddlDept()
        {
            DropDownList list1 = new DropDownList();
            // Stored in the page's ddlDept field before it joins the tree, so that field refers to
            // the same list instance that is rendered.
            this.ddlDept = list1;
            list1.TemplateControl = this;
            list1.ApplyStyleSheetSkin(this);
            list1.ID = "ddlDept";
            return list1;
        }

        [DebuggerNonUserCode]
        private void __BuildControlContent1(Control __ctrl)
        {
            IParserAccessor accessor1 = (IParserAccessor) __ctrl;
            // The surrounding markup is not inline: each literal is an offset and a length into
            // the cached string resource. These pairs only make sense against the resource read in
            // the constructor.
            accessor1.AddParsedSubObject(this.CreateResourceBasedLiteralControl(0x1af45, 0x15a5, true));
            DropDownList list1 = this.__BuildControlddlDept();
            accessor1.AddParsedSubObject(list1);
            accessor1.AddParsedSubObject(this.CreateResourceBasedLiteralControl(0x1c4ea, 0x1069, true));
        }

        [DebuggerNonUserCode]
        private void __BuildControlTree(employee_additionalworkload_aspx __ctrl)
        {
            __ctrl.MasterPageFile = "~/CAPMaster.master";
            __ctrl.Title = "Untitled Page";
            this.InitializeCulture();
            this.AddContentTemplate("CapPlaceHolder", new CompiledTemplateBuilder(new BuildTemplateMethod(this.__BuildControlContent1)));
            IParserAccessor accessor1 = (IParserAccessor) __ctrl;
            accessor1.AddParsedSubObject(new LiteralControl("\r\n"));
        }

        [DebuggerNonUserCode]
        protected override void FrameworkInitialize()
        {
            base.FrameworkInitialize();
            // Must come before the tree build, because the resource-based literals created there
            // read through this pointer.
            this.SetStringResourcePointer(__stringResource, 0);
            this.__BuildControlTree(this);
            this.AddWrappedFileDependencies(__fileDependencies);
            this.Request.ValidateInput();
        }

        [DebuggerNonUserCode]
        public override int GetTypeHashCode()
        {
            return -364163792;
        }

        [DebuggerNonUserCode]
        public override void ProcessRequest(HttpContext context)
        {
            base.ProcessRequest(context);
        }
    }
}
