/*
 * Sets up the leave report page: at init it finds the master page's body element and sets its
 * onload to call the client function _onBodyLoad.
 */
#region NameSpaces

using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Ajax;
using NsCAPDAL;

#endregion

public partial class Employee_EmployeeConsLeaveReport : System.Web.UI.Page
{
    protected DropDownList ddlDepartments;

    protected DropDownList ddlYear;

    protected void Page_Init(object sender, EventArgs e)
    {
        HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("MasterBody");
        // FindControl returns null when the master has no MasterBody control, and then no onload
        // is set.
        if (body != null)
        {
            body.Attributes.Add("onload", "_onBodyLoad()");
        }
    }
}
