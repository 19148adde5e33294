/*
 * Serves the offline page, whose CapPlaceHolder content is a single literal block taken from a
 * string resource, with no server controls. The first instance caches that resource and the file
 * dependency list in static fields. Each request then sets the resource pointer, builds the tree
 * under the master page, registers the dependencies and turns on request input validation.
 */
namespace ASP
{
    using Ajax;
    using AmountInWords;
    using Microsoft.CSharp;
    using Microsoft.VisualBasic;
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
    public class employee_empoffline_aspx : Employee_empoffline, IHttpHandler
    {
        /// <summary>
        /// Guards the one-time static setup; once it is true, later instances reuse the cached
        /// resource and dependency list.
        /// </summary>
        private static bool __initialized;
        private static object __stringResource;
        private static object __fileDependencies;

        [DebuggerNonUserCode]
        public employee_empoffline_aspx()
        {
            this.AppRelativeVirtualPath = "~/Employee/empoffline.aspx";
            if (!__initialized)
            {
                __stringResource = this.ReadStringResource();
                __fileDependencies = GetWrappedFileDependencies(new string[] { "~/Employee/empoffline.aspx", "~/CAPMaster.master", "~/CAPMaster.master.cs", "~/Employee/empoffline.aspx.cs" });
                __initialized = true;
            }
            // Applied on each construction, independent of the one-time setup above.
            this.Server.ScriptTimeout = 0x1c9c380;
        }

        [DebuggerNonUserCode]
        private void __BuildControlContent1(Control __ctrl)
        {
            IParserAccessor accessor1 = (IParserAccessor) __ctrl;
            // The offset and length select this page's markup within the cached resource; nothing
            // else is added to the placeholder.
            accessor1.AddParsedSubObject(this.CreateResourceBasedLiteralControl(0x1d553, 0xa46, true));
        }

        [DebuggerNonUserCode]
        private void __BuildControlTree(employee_empoffline_aspx __ctrl)
        {
            __ctrl.MasterPageFile = "~/CAPMaster.master";
            __ctrl.Title = "Untitled Page";
            this.InitializeCulture();
            this.AddContentTemplate("CapPlaceHolder", new CompiledTemplateBuilder(new BuildTemplateMethod(this.__BuildControlContent1)));
            IParserAccessor accessor1 = (IParserAccessor) __ctrl;
            // Only whitespace is added at page level; all of this page's markup arrives through
            // the placeholder content.
            accessor1.AddParsedSubObject(new LiteralControl("\r\n\r\n"));
        }

        [DebuggerNonUserCode]
        protected override void FrameworkInitialize()
        {
            base.FrameworkInitialize();
            // Set before the tree is built, since the literal added in __BuildControlContent1
            // reads through this pointer.
            this.SetStringResourcePointer(__stringResource, 0);
            this.__BuildControlTree(this);
            this.AddWrappedFileDependencies(__fileDependencies);
            this.Request.ValidateInput();
        }

        [DebuggerNonUserCode]
        public override int GetTypeHashCode()
        {
            return -1005266328;
        }

        [DebuggerNonUserCode]
        public override void ProcessRequest(HttpContext context)
        {
            base.ProcessRequest(context);
        }
    }
}
