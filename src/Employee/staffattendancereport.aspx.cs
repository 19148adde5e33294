/*
 * Serves a staff attendance report page whose department list is filled on first load. The browser
 * then makes Ajax calls back into this class: picking a department fetches an HTML employee table
 * from GetEmployees, and the report comes back as an HTML table from GetReport. Both Ajax methods
 * need a session UserId. Every database value is HTML-encoded before being placed in markup.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using NsCAPDAL;
using System.Text;
using Ajax;

public partial class staffattendancereport : System.Web.UI.Page
{
    /// <summary>
    /// Assigned only on the first, non-postback load.
    /// </summary>
    CAPAdminDAL objAdmin;
    /// <summary>
    /// Recreated in each Ajax call rather than kept between requests.
    /// </summary>
    CAPEmpDAL objEmp;
    protected DropDownList ddlDepartment;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Registration runs on every request, postbacks included, so the client-side proxies for
        // both classes are always emitted.
        Utility.RegisterTypeForAjax(typeof(staffattendancereport));
        Utility.RegisterTypeForAjax(typeof(AjaxGeneral));
        if (!IsPostBack)
        {
            objAdmin = new CAPAdminDAL();                     
            ddlDepartment.DataTextField = "DepartmentName";
            ddlDepartment.DataValueField = "DepartmentId";
            ddlDepartment.DataSource =objAdmin.GetDepartments(0);
            ddlDepartment.DataBind();
            // The "-Select-" entry with value 0 is inserted after binding so data binding does not
            // remove it.
            ddlDepartment.Items.Insert(0, new ListItem("-Select-", "0"));
            ddlDepartment.Attributes.Add("onchange", "FillEmployees(this)");
        }
    }

    [Ajax.AjaxMethod(HttpSessionStateRequirement.Read)]
    public string GetEmployees(int DepartmentId)
    {
        // Without a logged-in session the caller gets an empty string, the same result as a
        // department with no employees.
        if (Session["UserId"] == null)
            return "";
        StringBuilder sbEmployees = new StringBuilder();
        objEmp = new CAPEmpDAL();
        DataSet ds = objEmp.GetEmployeesList(DepartmentId);
        int rCnt = ds.Tables[0].Rows.Count;
        if (rCnt > 0)
        {
            // The first row is an empty row that only fixes column widths, so employee rows start
            // at table row index 1.
            sbEmployees.Append("<table width='100%' id='tblEmployees' border='1' style='border-collapse:collapse'  cellspacing='0' cellpadding='0' >" +
                "<tr><td style='width:20%'></td><td></td><td style='display:none'></td></tr>");
            for (int i = 0; i < rCnt; i++)
            {
                DataRow dr = ds.Tables[0].Rows[i];
                // Click indexes are offset by one to skip the spacer row; the first employee (i =
                // 0) calls OnTableClick(1), which matches its row index in the table. The hidden
                // third cell carries the EmployeeId.
                sbEmployees.Append("<tr style='background-color:white' onclick='OnTableClick(" + Convert.ToString(i + 1) + ")'><td>" + HttpUtility.HtmlEncode(dr["EmployeeCode"].ToString()) + "</td><td>" + HttpUtility.HtmlEncode(dr["EmployeeName"].ToString()) + "</td><td style='display:none'>" +
                    HttpUtility.HtmlEncode(dr["EmployeeId"].ToString()) + "</td></tr>");
            }
            sbEmployees.Append("</table>");
        }
        return sbEmployees.ToString();
    }

    [Ajax.AjaxMethod(HttpSessionStateRequirement.Read)]
    public string GetReport(int EmployeeId, string FromDate, string ToDate)
    {
        if (Session["UserId"] == null)
            return "";
        StringBuilder sbReport = new StringBuilder();
        objEmp = new CAPEmpDAL();
        // Both dates are passed through General.DateConversion before the query.
        FromDate = General.DateConversion(FromDate);
        ToDate = General.DateConversion(ToDate);
        DataTable dt = objEmp.GetStaffAttendanceReport(EmployeeId, FromDate, ToDate);
        // Each result row becomes one report row with date, description, from time and to time.
        int rCnt = dt.Rows.Count;
        if (rCnt > 0)
        {
            sbReport.Append("<table width='100%' cellspacing='1' cellpadding='1'>" +
                "<tr class='gvHeaderStyle'>" +
                "<td style='width:10%'>Date</td>" +
                "<td style='width:40%'>Assignment Description</td>");
            sbReport.Append("<td style='width:15%'>From Time</td>" +
                "<td style='width:15%'>To Time</td>" +
                "</tr>");
            for (int i = 0; i < rCnt; i++)
            {
                DataRow dr = dt.Rows[i];
                sbReport.Append(
                    "<tr>" +
                    "<td>" + HttpUtility.HtmlEncode(dr["AssignedDate"].ToString()) + "</td>" +
                    "<td>" + HttpUtility.HtmlEncode(dr["AssignmentDescription"].ToString()) +
                    "</td>");
                sbReport.Append("<td>" + HttpUtility.HtmlEncode(dr["FromTime"].ToString()) + "</td>" +
                    "<td>" + HttpUtility.HtmlEncode(dr["ToTime"].ToString()) + "</td>" +
                "</tr>");
            }
        }
        else
        {
            // An empty result gives a "No data found" message in place of the table, so the caller
            // always gets markup.
            sbReport.Append("<span class='subMainHead'><br/><br/><br/>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;No data found</span>");
        }
        return sbReport.ToString();
    }
}
