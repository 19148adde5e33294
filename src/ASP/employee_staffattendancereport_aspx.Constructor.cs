/*
 * Prepares each staff attendance report page instance. The first instance loads the page's string
 * resource and wrapped file dependencies into static fields, and every later instance reuses them.
 * Each instance also sets its virtual path and script timeout, which FrameworkInitialize in the
 * other part of this class relies on.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
namespace ASP
{
	[global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
	public partial class employee_staffattendancereport_aspx : staffattendancereport
	{
		private static bool @__initialized;
		private static object @__stringResource;
		private static object @__fileDependencies;
		[global::System.Diagnostics.DebuggerNonUserCode()]
		public employee_staffattendancereport_aspx()
		{
			string[] dependencies;
			this.AppRelativeVirtualPath = "~/Employee/staffattendancereport.aspx";
			// Both statics are filled before the flag is set, so later constructor calls skip this
			// block entirely.
			if ((global::ASP.employee_staffattendancereport_aspx.@__initialized == false))
			{
				global::ASP.employee_staffattendancereport_aspx.@__stringResource = this.ReadStringResource();
				dependencies = new string[4];
				dependencies[0] = "~/Employee/staffattendancereport.aspx";
				dependencies[1] = "~/CAPMaster.master";
				dependencies[2] = "~/CAPMaster.master.cs";
				dependencies[3] = "~/Employee/staffattendancereport.aspx.cs";
				global::ASP.employee_staffattendancereport_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
				global::ASP.employee_staffattendancereport_aspx.@__initialized = true;
			}
			// ScriptTimeout is measured in seconds: 30000000 / 86400 is about 347 days.
			this.Server.ScriptTimeout = 30000000;
		}
	}
}
