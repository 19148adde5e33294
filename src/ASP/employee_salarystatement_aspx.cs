/*
 * Serves the salary statement page. Its CapPlaceHolder content holds four drop-downs (department,
 * employees, year and month) and is drawn by a custom render method instead of literal controls.
 * __BuildControlContent1 adds the lists as children in a fixed order and hooks __RenderContent1,
 * which writes resource markup and inline HTML around them and renders each child by its index.
 * The first instance caches the string resource and the file dependency list in static fields, and
 * FrameworkInitialize sets the resource pointer before building the tree.
 */
namespace ASP
{
    using Ajax;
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
    public class employee_salarystatement_aspx : Employee_SalaryStatement, IHttpHandler
    {
        /// <summary>
        /// True once the first instance has filled the two static caches; shared by all requests.
        /// </summary>
        private static bool __initialized;
        private static object __stringResource;
        private static object __fileDependencies;

        [DebuggerNonUserCode]
        public employee_salarystatement_aspx()
        {
            this.AppRelativeVirtualPath = "~/Employee/SalaryStatement.aspx";
            if (!__initialized)
            {
                __stringResource = this.ReadStringResource();
                __fileDependencies = GetWrappedFileDependencies(new string[] { "~/Employee/SalaryStatement.aspx", "~/CAPMaster.master", "~/CAPMaster.master.cs", "~/Employee/SalaryStatement.aspx.cs" });
                __initialized = true;
            }
            // Set per instance, outside the one-time setup.
            this.Server.ScriptTimeout = 0x1c9c380;
        }

        [DebuggerNonUserCode]
        private DropDownList __BuildControlddlDepartment()
        {
            DropDownList list1 = new DropDownList();
            // Assigned to the page's ddlDepartment field, which __RenderContent1 later reads to
            // get its ClientID.
            this.ddlDepartment = list1;
            list1.TemplateControl = this;
            list1.ApplyStyleSheetSkin(this);
            list1.ID = "ddlDepartment";
            // Takes 91 percent of the width of its containing cell.
            list1.Width = Unit.Percentage(91.0);
            return list1;
        }

        [DebuggerNonUserCode]
        private DropDownList __BuildControlddlEmployees()
        {
            DropDownList list1 = new DropDownList();
            this.ddlEmployees = list1;
            list1.TemplateControl = this;
            list1.ApplyStyleSheetSkin(this);
            list1.ID = "ddlEmployees";
            // Takes 94 percent of its cell's width; that cell is hidden by the inline style
            // written in __RenderContent1.
            list1.Width = Unit.Percentage(94.0);
            return list1;
        }

        [DebuggerNonUserCode]
        private DropDownList __BuildControlddlYear()
        {
            DropDownList list1 = new DropDownList();
            this.ddlYear = list1;
            list1.TemplateControl = this;
            list1.ApplyStyleSheetSkin(this);
            list1.ID = "ddlYear";
            return list1;
        }

        [DebuggerNonUserCode]
        private DropDownList __BuildControlddlMonth()
        {
            DropDownList list1 = new DropDownList();
            this.ddlMonth = list1;
            list1.TemplateControl = this;
            list1.ApplyStyleSheetSkin(this);
            list1.ID = "ddlMonth";
            return list1;
        }

        [DebuggerNonUserCode]
        private void __BuildControlContent1(Control __ctrl)
        {
            // The order of the children here fixes the indexes used in __RenderContent1: 0 is
            // department, 1 employees, 2 year and 3 month. Reordering these calls would render the
            // lists in the wrong cells.
            DropDownList list1 = this.__BuildControlddlDepartment();
            IParserAccessor accessor1 = (IParserAccessor) __ctrl;
            accessor1.AddParsedSubObject(list1);
            DropDownList list2 = this.__BuildControlddlEmployees();
            accessor1.AddParsedSubObject(list2);
            DropDownList list3 = this.__BuildControlddlYear();
            accessor1.AddParsedSubObject(list3);
            DropDownList list4 = this.__BuildControlddlMonth();
            accessor1.AddParsedSubObject(list4);
            // Once a render delegate is set, the container draws through __RenderContent1 instead
            // of rendering its children in sequence, so every child must be written out there
            // explicitly.
            __ctrl.SetRenderMethodDelegate(new RenderMethod(this.__RenderContent1));
        }

        [DebuggerNonUserCode]
        private void __BuildControlTree(employee_salarystatement_aspx __ctrl)
        {
            __ctrl.MasterPageFile = "~/CAPMaster.master";
            __ctrl.Title = "Untitled Page";
            this.InitializeCulture();
            this.AddContentTemplate("CapPlaceHolder", new CompiledTemplateBuilder(new BuildTemplateMethod(this.__BuildControlContent1)));
            IParserAccessor accessor1 = (IParserAccessor) __ctrl;
            accessor1.AddParsedSubObject(new LiteralControl("\r\n\r\n"));
        }

        /// <summary>
        /// Interleaves resource markup, inline table HTML and the four child lists;
        /// parameterContainer is the placeholder content built by __BuildControlContent1.
        /// </summary>
        private void __RenderContent1(HtmlTextWriter __w, Control parameterContainer)
        {
            this.WriteUTF8ResourceString(__w, 0x2c11, 0x1d9, true);
            // The department list's client-side id is written into the markup, between two
            // resource blocks.
            __w.Write(this.ddlDepartment.ClientID);
            this.WriteUTF8ResourceString(__w, 0x2dea, 0x14de, true);
            parameterContainer.Controls[0].RenderControl(__w);
            __w.Write("</td>\r\n            <td style=\"width: 10%;display:none\" >\r\n                Employee</td>\r\n            <td style=\"display:none\">\r\n                ");
            // The employee list is still rendered, but both its label cell and its own cell carry
            // display:none, so it does not show in the browser.
            parameterContainer.Controls[1].RenderControl(__w);
            __w.Write("</td>\r\n        </tr>\r\n        <tr>\r\n            <td style=\"width: 15%\">\r\n                Month & Year</td>\r\n            <td style=\"width: 35%\">\r\n                ");
            parameterContainer.Controls[2].RenderControl(__w);
            // Year and month share one cell, separated by a non-breaking space.
            __w.Write("&nbsp;");
            parameterContainer.Controls[3].RenderControl(__w);
            this.WriteUTF8ResourceString(__w, 0x42c8, 0x2c9, true);
        }

        [DebuggerNonUserCode]
        protected override void FrameworkInitialize()
        {
            base.FrameworkInitialize();
            // The resource offsets used by the literals and by __RenderContent1 are resolved
            // through this pointer.
            this.SetStringResourcePointer(__stringResource, 0);
            this.__BuildControlTree(this);
            this.AddWrappedFileDependencies(__fileDependencies);
            this.Request.ValidateInput();
        }

        [DebuggerNonUserCode]
        public override int GetTypeHashCode()
        {
            return 0x39ea70a;
        }

        [DebuggerNonUserCode]
        public override void ProcessRequest(HttpContext context)
        {
            base.ProcessRequest(context);
        }
    }
}
