/*
 * Builds a consolidated leave report of staff per leave type for a chosen year, department and
 * staff type. Page_Load fills the year list with the current and previous year by
 * General.ConvertUTCTimeToIndianTime, and fills the department list with an "-All-" entry of id 0.
 * ShowEmployeeLeaves is callable from client script and returns the whole report as an HTML
 * string. It has three column groups (total, used, balance) with one column per leave type in
 * each, then a title row per department followed by that department's employees. Employee rows
 * appear only when the per-employee leave table has rows.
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
using System.Text;

using NsCAPDAL;

public partial class Employee_EmployeeConsLeaveReport : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Registration lets client script call ShowEmployeeLeaves, which is marked as an Ajax
        // method.
        Ajax.Utility.RegisterTypeForAjax(typeof(Employee_EmployeeConsLeaveReport));
        if (!IsPostBack)
        {
            // The list gets the current year first and then the previous one, for example Y and
            // then Y-1.
            int yr = General.ConvertUTCTimeToIndianTime().Year;
            ddlYear.Items.Add(yr.ToString());
            yr = yr - 1;
            ddlYear.Items.Add(yr.ToString());
            // The placeholder is inserted at index 0 after both years are added, so it shows first
            // with value -1.
            ddlYear.Items.Insert(0, new ListItem("Year", "-1"));
            CAPAdminDAL adminDAL = new CAPAdminDAL();
            DataTable dtDepts = adminDAL.GetDepartments(0);
            // A row with id 0 is put at position 0 before binding, so "-All-" becomes the first
            // department option.
            DataRow dr = dtDepts.NewRow();
            dr["DepartmentId"] = 0;
            dr["DepartmentName"] = "-All-";
            dtDepts.Rows.InsertAt(dr, 0);
            ddlDepartments.DataTextField = "DepartmentName";
            ddlDepartments.DataValueField = "DepartmentId";
            ddlDepartments.DataSource = dtDepts;
            ddlDepartments.DataBind();
            // This runs after DataBind, so it sees the bound list, including the "-All-" item.
            General.SetStaffDepartment(ddlDepartments);
        }
    }
    [Ajax.AjaxMethod]
    public string ShowEmployeeLeaves(int DeptId,string EmpType,int Year)
    {
        StringBuilder sb = new StringBuilder();
        CAPEmpDAL EmpDAL = new CAPEmpDAL();
        DataSet ds = EmpDAL.GetEmployeeConsLeaves(Year,DeptId,EmpType);
        DataTable dtEmp=null;
        DataTable dtOtherLeave = null;
        DataTable dtLeave = null;
        DataTable dtDepartment = null;
        // Tables are taken by position: 0 employees, 1 departments, 2 leave types, 3 per-employee
        // figures. Any count other than exactly four leaves all four null.
        if (ds != null && ds.Tables.Count == 4)
        {
            dtEmp = ds.Tables[0];
            dtLeave = ds.Tables[2];
            dtDepartment = ds.Tables[1];
            dtOtherLeave = ds.Tables[3];
        }
        string header = "NON - TEACHING STAFF CONSOLIDATED LEAVE REPORT FOR THE YEAR " + Year;
        // Only EmpType "T" gives the teaching title; any other value keeps the non-teaching one.
        if (EmpType == "T") { header = "TEACHING STAFF CONSOLIDATED LEAVE REPORT FOR THE YEAR "+Year; }
        sb.Append("<div id='tblReport' style='background-color:White;width:1000px; overflow-x:auto; overflow-y:hidden;'>");
        sb.Append("<table width='100%' cellspacing='0'><tr><td>" + General.ReportHead(header) + "</td></tr></table>");
        sb.Append("<table width='100%' id='tblEmployees' cellspacing='1' cellpadding='2' style='background-color:gray;'>");
        sb.Append("<tr class='reportHeading2WithBackground'>");
        sb.Append("<td rowspan='2'>S.No.</td>");
        sb.Append("<td rowspan='2'>Employee Code</td>");
        sb.Append("<td rowspan='2'>Employee Name</td>");
        // Each group spans one column per leave type, so three leave types give three groups of
        // three columns.
        sb.Append("<td colspan='" + dtLeave.Rows.Count + "'>Total Leaves</td>");
        sb.Append("<td colspan='" + dtLeave.Rows.Count + "'>Used Leaves</td>");
        sb.Append("<td colspan='" + dtLeave.Rows.Count + "'>Balance Leaves</td>");
        sb.Append("</tr>");
        StringBuilder reportHead = new StringBuilder();
        int cols=0;
        foreach (DataRow row in dtLeave.Rows)
        {
            reportHead.Append("<td>" + HttpUtility.HtmlEncode(row["LSName"].ToString()) + "</td>");
            cols = cols + 1;
        }
        sb.Append("<tr  class='reportHeading2WithBackground'>");
        // The same sub-header is written three times so that every group lists the leave types in
        // the same order as the data cells below.
        sb.Append(reportHead.ToString());
        sb.Append(reportHead.ToString());
        sb.Append(reportHead.ToString());
        sb.Append("</tr>");
        int sno = 1;
        if (dtOtherLeave != null && dtOtherLeave.Rows.Count > 0)
        {
            foreach (DataRow department in dtDepartment.Rows)
            {
                // Employees are filtered by the current department id and sorted by the hierarchy
                // column.
                DataRow[] drEmps = dtEmp.Select("DepartmentId=" + department["DepartmentId"].ToString(), "hierarchy");
                if (drEmps.Length > 0)
                {
                    // The title row spans the three groups plus the three fixed columns, for
                    // example 4 leave types give 4*3+3 = 15. It is written only when the
                    // department has employees.
                    sb.Append("<tr class='reportData1' style='background-color:White'><td colspan='" + ((cols * 3) + 3) + "' align='left'><strong>" + HttpUtility.HtmlEncode(department["DepartmentName"].ToString()) + "</strong></td></tr>");
                }
                foreach (DataRow dr in drEmps)
                {
                    StringBuilder totalLeave = new StringBuilder();
                    StringBuilder UsedLeave = new StringBuilder();
                    StringBuilder bLeave = new StringBuilder();
                    foreach (DataRow leaveType in dtLeave.Rows)
                    {
                        // Only the first match for this employee and leave type is used; no match
                        // gives zeros in all three groups.
                        DataRow[] drLs = dtOtherLeave.Select("EmployeeId=" + dr["EmployeeId"].ToString() + " AND LId=" + leaveType["Lid"].ToString());
                        if (drLs != null && drLs.Length > 0)
                        {
                            // OL feeds the total group, UL the used group and AL the balance
                            // group.
                            totalLeave.Append("<td>" + drLs[0]["OL"].ToString() + "</td>");
                            UsedLeave.Append("<td>" + drLs[0]["UL"].ToString() + "</td>");
                            bLeave.Append("<td>" + drLs[0]["AL"].ToString() + "</td>");
                        }
                        else
                        {
                            // Each builder still gets exactly one cell per leave type, so the
                            // columns stay aligned with the header.
                            totalLeave.Append("<td>0</td>");
                            bLeave.Append("<td>0</td>");
                            UsedLeave.Append("<td>0</td>");
                        }
                    }
                    sb.Append("<tr  class='reportData1' style='background-color:White' >");
                    sb.Append("<td>" + sno + "</td>");
                    sb.Append("<td>" + HttpUtility.HtmlEncode(dr["EmployeeCode"].ToString()) + "</td>");
                    sb.Append("<td>" + HttpUtility.HtmlEncode(dr["EmployeeName"].ToString()) + "</td>");
                    sb.Append(totalLeave.ToString());
                    sb.Append(UsedLeave.ToString());
                    sb.Append(bLeave.ToString());
                    sb.Append("</tr>");
                    // The serial number keeps counting across departments and does not restart.
                    sno = sno + 1;
                }
            }
        }
        sb.Append("</table>");
        sb.Append("</div>");
        sb.Append(General.AppendUtilityButtons(true, "_refreshReport()"));
        return sb.ToString();
    }
}
