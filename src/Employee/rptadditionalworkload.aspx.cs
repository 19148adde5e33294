/*
 * Serves the additional work load report. On first load it fills the department drop-down and
 * hooks the body onload. Its Ajax methods return HTML fragments for an employee list, for one
 * employee's load or for the loads of chosen departments. Each report fragment is wrapped in a
 * tblReport div with a report heading, followed by utility buttons wired to _onClear.
 * ShowDepartmentLoad reads all work rows once and then filters them per department ID in memory.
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
using Ajax;
using System.Text;
using System.Web.SessionState;

public class Employee_rptadditionalworkload : System.Web.UI.Page,IRequiresSessionState
{
    protected DropDownList ddlDept;
    /// <summary>
    /// Assigned only inside ShowDepartmentLoad.
    /// </summary>
    CAPAdminDAL objAdmin;
    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
    }

    protected HttpApplication ApplicationInstance
    {
        get { return Context.ApplicationInstance; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, postback or not, so the Ajax methods below stay callable.
        Utility.RegisterTypeForAjax(typeof(Employee_rptadditionalworkload));
        if (!IsPostBack)
        {
            HtmlGenericControl body = (HtmlGenericControl)this.Master.FindControl("MasterBody");
            if (body != null)
            {
                body.Attributes.Add("onload", "_onBodyLoad()");
            }

            General obj = new General();
            obj.FillDepartmentDropDown(this.ddlDept, "-All-", "_fillEmployees(this)");
        }
    }

    [AjaxMethod]
    public string FillEmployees(int deptId)
    {
        General obj = new General();
        return obj.EmployeesListBox(deptId, 40, "_onClear()");
    }

    [AjaxMethod]
    public string ShowEmployeeLoad(int empId, string employeeName, string departmentName)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("<div id='tblReport' style='background-color:White'>");
        // Employee and department names are HTML-encoded before they go into the heading.
        string headLine = "ADDITIONAL WORK LOAD OF "+ HttpUtility.HtmlEncode(employeeName) +" ("+ HttpUtility.HtmlEncode(departmentName) +")";
        sb.Append(General.ReportHead(headLine));
        General objGen = new General();
        // The body of the report comes entirely from General.FillEmployeeAdditionalWork for empId;
        // unlike ShowDepartmentLoad, the buttons are always added.
        sb.Append(objGen.FillEmployeeAdditionalWork(empId));
        sb.Append("</div>");
        sb.Append("<br/>"+ General.AppendUtilityButtons(true, "_onClear()"));
        return sb.ToString();
    }

    [AjaxMethod]
    public string ShowDepartmentLoad(int[] arrDeptId, string[] arrDeptName)
    {
        StringBuilder sb = new StringBuilder();
        objAdmin = new CAPAdminDAL();
        DataTable dt = objAdmin.GetFacultyAdditionalWork();
        sb.Append("<div id='tblReport' style='background-color:White'>");
        string headLine = "EMPLOYEE(s) ADDITIONAL WORK LOAD";
        sb.Append(General.ReportHead(headLine));
        sb.Append("<table width='100%' cellspacing='0' cellpadding='2' border='1'>");
        bool displayUtility = false;
        for (int i = 0; i < arrDeptId.Length; i++)
        {
            // The filter is built from the integer ID, e.g. DepartmentId=3, and matches rows of
            // the table loaded once above.
            DataRow[] rows = dt.Select("DepartmentId="+ arrDeptId[i]);
            // A department with no rows adds nothing, not even its heading.
            if(rows.Length > 0)
            {
                displayUtility = true;
                sb.Append("<tr class='reportHeading1'><td colspan='7'>Department : "+ HttpUtility.HtmlEncode(arrDeptName[i]) +"</td></tr>");
                sb.Append("<tr class='reportHeading2' align='left'>");
                sb.Append("<td>Sl.No</td><td>Emp.Code</td><td>Emp.Name</td><td>Name Of Work</td><td>Related To</td><td>Period</td><td>Description</td>");
                sb.Append("</tr>");
                // Serial numbers restart at 1 for each department.
                int sno = 1;
                foreach (DataRow row in rows)
                {
                    char workType = Convert.ToChar(row["WorkType"]);
                    char periodType = Convert.ToChar(row["WorkPeriodType"]);
                    sb.Append("<tr class='reportData1' align='left'>");
                    sb.Append("<td>"+ sno +"</td>");
                    sb.Append("<td>"+ HttpUtility.HtmlEncode(row["EmployeeCode"].ToString()) +"</td>");
                    sb.Append("<td>"+ HttpUtility.HtmlEncode(row["EmployeeName"].ToString()) +"</td>");
                    sb.Append("<td>"+ HttpUtility.HtmlEncode(row["NameOfWork"].ToString()) +"</td>");
                    sb.Append("<td>");
                    // Work type codes D, C and S become Department, College and Society; any other
                    // code leaves the cell empty.
                    if (workType=='D')
                    {
                        sb.Append("Department");
                    }
                    else if (workType=='C')
                    {
                        sb.Append("College");
                    }
                    else if (workType=='S')
                    {
                        sb.Append("Society");
                    }
                    sb.Append("</td>");
                    string periodText = "";
                    // Period type P shows the FDate to TDate range and A shows the work year; any
                    // other type leaves the cell empty.
                    if (periodType=='P')
                    {
                        periodText = row["FDate"].ToString() +" To "+ row["TDate"].ToString();
                    }
                    else if (periodType == 'A')
                    {
                        periodText = "For the year " + row["WorkYear"].ToString();
                    }
                    sb.Append("<td>" + periodText + "</td>");
                    sb.Append("<td>"+ HttpUtility.HtmlEncode(row["WorkDescription"].ToString()) +"</td>");
                    sb.Append("</tr>");
                    sno += 1;
                }
            }
        }
        sb.Append("</table>");
        sb.Append("</div>");
        // The empty table and div are still returned when no department had rows, but the buttons
        // are added only if at least one did.
        if (displayUtility)
        {
            sb.Append("<br/>" + General.AppendUtilityButtons(true, "_onClear()"));
        }
        return sb.ToString();
    }
}
