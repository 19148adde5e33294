#region NameSpaces

using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using iTextSharp.text.pdf;
using iTextSharp.text;
using Ajax;
using NsCAPDAL;
using Excel = Microsoft.Office.Interop.Excel;
using NsBALWFUtility;

#endregion

public class Employee_EmployeeConsLeaveReport : System.Web.UI.Page
{
    protected DropDownList ddlDepartments;

    protected DropDownList ddlYear;

    protected void Page_Load(object sender, EventArgs e)
    {
        HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("MasterBody");
        if (body != null)
        {
            body.Attributes.Add("onload", "_onBodyLoad()");
        }
    }
}
