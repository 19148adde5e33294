/*
 * Turns a request that carries an empid into a redirect to EditSalaryDetails.aspx. The redirect
 * adds the employee's name, email and contact number, looked up through CAPEmpDAL, to the query
 * string. Requests with no query string, or without an empid key, go to EmpSearch.aspx.
 */
#region Namespaces
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Web.SessionState;
using System.Web.Profile;
using System.Web.Configuration;
using NsCAPDAL;

#endregion

public partial class EmployeeEdit : System.Web.UI.Page, IRequiresSessionState
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request.QueryString.Count > 0)
        {
            if (Request.QueryString.AllKeys.Contains("empid"))
            {
                CAPEmpDAL dalEmpObj = new NsCAPDAL.CAPEmpDAL();
                string strEmpId = Request.QueryString["empid"];
                string strEmpName = string.Empty;
                string strEmpEmail = string.Empty;
                // If no row comes back, the redirect still happens, with an empty name and email
                // and CellNum=0.
                long iStaffContactNo = 0;

                DataTable dtEmpBasicData = dalEmpObj.GetAllEmployeesBasicData(strEmpId);
                if (dtEmpBasicData != null && dtEmpBasicData.Rows.Count > 0)
                {
                    strEmpName = Convert.ToString(dtEmpBasicData.Rows[0]["stname"]);
                    strEmpEmail = Convert.ToString(dtEmpBasicData.Rows[0]["email"]);
                    iStaffContactNo = Convert.ToInt64(dtEmpBasicData.Rows[0]["StaffContactNo"]);
                }

                // The text values are escaped with Uri.EscapeDataString, so a space or an & in a
                // name cannot break the query string; the numeric contact number needs no
                // escaping.
                ResponseHelper.Redirect("EditSalaryDetails.aspx?empid=" + Uri.EscapeDataString(strEmpId) + "&Name=" + Uri.EscapeDataString(strEmpName) + "&Email=" + Uri.EscapeDataString(strEmpEmail) + "&CellNum=" + iStaffContactNo, "_self", "");
			}
            else
            {
                ResponseHelper.Redirect("EmpSearch.aspx", "_self", "");
            }
        }
        else
        {
            ResponseHelper.Redirect("EmpSearch.aspx", "_self", "");
        }
    }
}
