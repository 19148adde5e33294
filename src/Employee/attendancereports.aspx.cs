/*
 * Builds the staff attendance reports for this page as HTML strings. On the first load it sets the
 * heading and fills the department and leave-type lists. After that, client script calls the Ajax
 * methods with the chosen dates, department and employee, and places the returned markup into the
 * page. Each report converts its date strings with General.DateConversion, loads DataTables
 * through CAPEmpDAL, and walks departments, employees and each date in the range. Employees are
 * joined to punch logs by matching their DeviceId to the log UserId, and log dates are matched as
 * General.IndianDateFormat strings. Most reports write into the shared sbReport field and then
 * call AppendButtons, which appends to that same builder.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Xml.Schema;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Runtime.InteropServices;
using System.Drawing.Printing;
using NsCAPDAL;

/// <summary>
/// Page class whose Ajax methods return markup. Each report method reassigns objEmp, and all but
/// two reassign sbReport, so nothing from one report call leaks into the next.
/// </summary>
public class Employee_attendancereports : System.Web.UI.Page
{
    protected System.Web.UI.WebControls.Label lblHead;
    protected System.Web.UI.WebControls.DropDownList ddlDepartment;
    protected System.Web.UI.WebControls.DropDownList ddlleavetype;
    /// <summary>
    /// Holds the report code taken from the rpttype query string. Page_Load switches on this value
    /// to choose the heading text.
    /// </summary>
    protected System.Web.UI.WebControls.HiddenField hdnType;

    /// <summary>
    /// Hides the base Profile property so the page gets the profile already cast to DefaultProfile.
    /// </summary>
    new protected DefaultProfile Profile
    {
        get { return (DefaultProfile)Context.Profile; }
    }

    /// <summary>
    /// Hides the base member and returns the HttpApplication from the current HttpContext.
    /// </summary>
    new protected HttpApplication ApplicationInstance
    {
        get
        {
            return this.Context.ApplicationInstance;
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // Registers this page class and AjaxGeneral with the Ajax library, so client script can
        // call their methods marked Ajax.AjaxMethod.
        Ajax.Utility.RegisterTypeForAjax(typeof(Employee_attendancereports));
        Ajax.Utility.RegisterTypeForAjax(typeof(AjaxGeneral));
        // The heading and list setup runs only on the first request. Postbacks keep the bound
        // lists and the label text through view state.
        if (!IsPostBack)
        {
            General.ConvertUTCTimeToIndianTime();
            // When rpttype is missing, hdnType keeps whatever value it already had, and the switch
            // below works on that value.
            if (Request.QueryString["rpttype"] != null)
            {
                hdnType.Value = Request.QueryString["rpttype"];
            }
            // Maps each two-letter report code to the heading text. A code that is not listed
            // leaves lblHead unchanged.
            switch (hdnType.Value)
            {
                case "LI":
                    lblHead.Text = "Staff Late-In Report";
                    break;
                case "EO":
                    lblHead.Text = "Staff Early-Out Report";
                    break;
                case "AM":
                    lblHead.Text = "Staff Attendance Muster Report";
                    break;
                case "AR":
                    lblHead.Text = "Attendance Register";
                    break;
                case "LR":
                    lblHead.Text = "Staff Leave Register";
                    break;
                case "PR":
                    lblHead.Text = "Staff Permissions Register";
                    break;
                case "AB":
                    lblHead.Text = "ABSENTEES";
                    break;
                case "NP":
                    lblHead.Text = "BIO-METRIC NOT USED STAFF";
                    break;
            }
            CAPAdminDAL objAdmin = new CAPAdminDAL();
            // Adds a row with DepartmentId 0 and the text "-All-" at position 0 of the DataTable
            // before binding, so it becomes the first item in the list. FillEmployees returns no
            // employee list for id 0.
            DataTable dtDept = objAdmin.GetDepartments(0);
            DataRow drow = dtDept.NewRow();
            drow["DepartmentId"] = 0;
            drow["DepartmentName"] = "-All-";
            dtDept.Rows.InsertAt(drow, 0);
            ddlDepartment.DataTextField = "DepartmentName";
            ddlDepartment.DataValueField = "DepartmentId";
            ddlDepartment.DataSource = dtDept;
            ddlDepartment.DataBind();
            // Changing the department runs the client function _fillEmployees, which is expected
            // to call FillEmployees for the new department.
            ddlDepartment.Attributes.Add("onchange", "_fillEmployees()");
            // Called after DataBind, so the list it receives already contains its items.
            General.SetStaffDepartment(ddlDepartment);
            // FindControl returns null when the master page has no MasterBody control; the check
            // below skips the onload hook in that case.
            HtmlGenericControl MasterBody = (HtmlGenericControl)Master.FindControl("MasterBody");
            if (MasterBody != null)
            {
                MasterBody.Attributes.Add("onload", "_onBodyLoad()");
            }
            ddlleavetype.DataValueField = "lid";
            ddlleavetype.DataTextField = "lname";
            ddlleavetype.DataSource = objAdmin.GetLeaveTypes(0);
            ddlleavetype.DataBind();
            // The "All" item with value 0 is inserted after DataBind, because binding would
            // otherwise replace the list's items.
            ddlleavetype.Items.Insert(0, new System.Web.UI.WebControls.ListItem("All", "0"));
        }
    }

    /// <summary>
    /// Data access object, created afresh at the start of each report method that uses it.
    /// </summary>
    private NsCAPDAL.CAPEmpDAL objEmp;
    /// <summary>
    /// Output buffer shared between the report methods and AppendButtons. A method must assign a
    /// new builder before it calls AppendButtons.
    /// </summary>
    private System.Text.StringBuilder sbReport;

    /// <summary>
    /// Returns the markup for a select element with id ddlEmployee for the given department. The
    /// first option is "-All-" with value 0, and each further option has EmployeeId as its value.
    /// Changing the selection calls _refreshReport on the client.
    /// </summary>
    [Ajax.AjaxMethod]
    public string FillEmployees(int DepartmentId)
    {
        System.Text.StringBuilder sbSection = new System.Text.StringBuilder();
        // A DepartmentId of 0 or less, like the "-All-" item, returns an empty string, and so does
        // a department with no employees.
        if (DepartmentId > 0)
        {
            objEmp = new NsCAPDAL.CAPEmpDAL();
            DataTable dtEmp = objEmp.GetEmployeesList(DepartmentId).Tables[0];
            if (dtEmp.Rows.Count > 0)
            {
                sbSection.Append("<select id='ddlEmployee' onchange='_refreshReport();'><option value='0'>-All-</option>");
                foreach (DataRow drow in dtEmp.Rows)
                {
                    // Pads the code with non-breaking spaces to 15 characters so the names line up
                    // in the option text. For example, the code E12 gets 12 padding characters,
                    // then the name follows.
                    string code = drow["EmployeeCode"].ToString().PadRight(15, Convert.ToChar(Server.HtmlDecode("&nbsp;"))) + drow["EmployeeName"].ToString();
                    sbSection.Append("<option value='" + drow["EmployeeId"].ToString() + "'>" + HttpUtility.HtmlEncode(code) + "</option>");
                }
                sbSection.Append("</select>");
            }
        }
        return sbSection.ToString();
    }
    //&&&&&&&&&&&&&&&&&&&&&  Late-In Report   &&&&&&&&&&&&&&&&
    [Ajax.AjaxMethod]
    public string ShowLateInReportAll(string FromDate, string ToDate, int departmentid, int employeeid, string employeename)
    {
        // Late-in report. For each department, date and employee, it compares the first punch of
        // the day with the shift's on-duty time plus the late-in allowance. It lists only days
        // where that punch is at least a whole minute later.
        sbReport = new System.Text.StringBuilder();
        objEmp = new NsCAPDAL.CAPEmpDAL(); string sqlError = "";
        FromDate = General.DateConversion(FromDate);
        ToDate = General.DateConversion(ToDate);
        // Returns the tables by position and reports failure through sqlError. A null DataSet or
        // too few tables sends control to the error branch at the end.
        DataSet ds = objEmp.GetStaffReport(employeeid, departmentid, FromDate, ToDate, ref sqlError);
        if (ds != null && ds.Tables.Count > 1)
        {
            // Table order expected from GetStaffReport: 0 shifts, 1 employees, 2 punch logs, 3
            // departments.
            DataTable dtShift = ds.Tables[0];
            DataTable dtEmp = ds.Tables[1];
            DataTable dtLogs = ds.Tables[2];
            DataTable dtDept = ds.Tables[3];
            DateTime FDate = Convert.ToDateTime(FromDate);
            DateTime TDate = Convert.ToDateTime(ToDate);
            sbReport.Append("<div id='tblReport' style='background-color:White'>");
            sbReport.Append("<table width='95%' cellspacing='0' cellpadding='2'>");
            // The heading shows FromDate and ToDate as they were after DateConversion.
            string rpthead = "STAFF LATE-IN REPORT ( " + FromDate + " To " + ToDate;
            sbReport.Append("<tr><td>" + General.ReportHead(rpthead) + "</td></tr>");
            // With a single employee selected, the name is shown once in the heading, and the code
            // and name columns are left out of the grid below.
            if (employeeid > 0)
            {
                sbReport.Append("<tr><td align='center' class='reportHeading2'>" + HttpUtility.HtmlEncode(employeename) + "</td></tr>");
            }
            sbReport.Append("<tr><td><hr/></td></tr>");
            sbReport.Append("<tr><td valign='top'>");
            sbReport.Append("<table width='100%' cellspacing='0' cellpadding='2'>");
            // Serial numbers run on across departments; they are not restarted for each department
            // group.
            int srno = 1;            
            sbReport.Append("<tr class='reportHeading2WithBackground'>");
            sbReport.Append("<td align='center' class='cellBorder'>Sl.No</td>");
            if (employeeid == 0)
            {
                sbReport.Append("<td align='left' class='cellBorder'>E.Code</td>");
                sbReport.Append("<td align='left' class='cellBorder'>E.Name</td>");
            }
            sbReport.Append("<td align='center' class='cellBorder'>Date</td>");
            sbReport.Append("<td align='center' class='cellBorder'>Act.In Time</td>");
            sbReport.Append("<td align='center' class='cellBorder'>In-Time</td>");
            sbReport.Append("<td align='center' class='cellBorder'>Late(hh:mm)</td>");
            sbReport.Append("</tr>");            
            // Rows are first built in sbDept and sbDetails, then copied into sbReport only when
            // sbDetails has content. A department with no late days therefore prints no heading.
            foreach (DataRow drowDept in dtDept.Rows)
            {
                StringBuilder sbDept = new StringBuilder();
                StringBuilder sbDetails = new StringBuilder();
                // Employees are filtered by the department row's DepartmentId, so an employee
                // whose department is not in table 3 never appears.
                DataRow[] drowEmps = dtEmp.Select("DepartmentId=" + drowDept["DepartmentId"].ToString());                
                if (employeeid == 0)
                {
                    sbDept.Append("<tr class='reportHeading2WithBackground'><td colspan='9' align='left'>Department :&nbsp;" + HttpUtility.HtmlEncode(drowDept["DepartmentName"].ToString()) + "</td></tr>");
                }
                // FDate is reset to the start date for each department, because the while loop
                // below moves it forward to TDate.
                FDate = Convert.ToDateTime(FromDate);
                while (FDate <= TDate)
                {
                    //append the details                    
                    foreach (DataRow drowEmp in drowEmps)
                    {
                        int latemin = 0, earlymin = 0;
                        // Looks up the shift row for this employee's shiftid on this weekday.
                        // DayOfWeek is cast to int, where Sunday is 0. If there is no row for that
                        // day, the employee is skipped for that date.
                        DataRow[] drowShifts = dtShift.Select("shiftid=" + drowEmp["shiftid"].ToString() + " and dayid=" + ((int)FDate.DayOfWeek).ToString());
                        if (drowShifts.Length > 0)
                        {
                            Int16 InAllowance = Convert.ToInt16(drowShifts[0]["LateInAllowance"]);
                            // Builds the latest allowed in-time on the report date. For example,
                            // an on-duty time of 09:00 with a LateInAllowance of 10 gives 09:10 on
                            // FDate.
                            DateTime ODTime = FDate.Add(Convert.ToDateTime(drowShifts[0]["OnDutyTime"]).TimeOfDay).AddMinutes(InAllowance);
                            DateTime OFDTime = Convert.ToDateTime(drowShifts[0]["OffDutyTime"]);
                            // Selects the punch rows for the employee's device on this date,
                            // sorted by CheckTime, so row 0 is the first punch. A day with no
                            // punches produces no row in this report.
                            DataRow[] drowLogs = dtLogs.Select("UserId='" + drowEmp["DeviceId"].ToString() + "' And CheckDate='" + General.IndianDateFormat(FDate) + "'", "CheckTime");
                            int prescnt = drowLogs.Length;
                            DateTime time1 = new DateTime();
                            if (prescnt > 0)
                            {
                                time1 = Convert.ToDateTime(drowLogs[0]["CheckTime"]);
                                if (time1 > ODTime)
                                {
                                    TimeSpan tspan = time1 - ODTime;
                                    // Only the hours and minutes parts of the TimeSpan are used;
                                    // days and seconds are dropped. For example, a first punch at
                                    // 09:25:40 against 09:10 gives 15 minutes 40 seconds, which
                                    // becomes latemin 15.
                                    latemin = tspan.Hours * 60 + tspan.Minutes;
                                }
                                if (latemin > 0)
                                {
                                    sbDetails.Append("<tr><td align='center' class='cellBorder'>" + srno + "</td>");
                                    if (employeeid == 0)
                                    {
                                        sbDetails.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(drowEmp["EmployeeCode"].ToString()) + "</td>");
                                        sbDetails.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(drowEmp["EmployeeName"].ToString()) + "</td>");
                                    }
                                    sbDetails.Append("<td align='center' class='cellBorder'>" + FDate.ToString("dd-MM-yyyy") + "</td>");
                                    // The "Act.In Time" column shows ODTime, which already
                                    // includes the allowance, not the bare shift start.
                                    sbDetails.Append("<td align='center' class='cellBorder'>" + ODTime.ToString("hh:mm tt") + "</td>");
                                    if (latemin > 0)
                                    {
                                        int latehour = (latemin + earlymin) / 60,
                                            lateminute = (latemin + earlymin) % 60;
                                        sbDetails.Append("<td align='center' class='cellBorder'>" + time1.ToString("hh:mm tt") + "</td>");
                                        // Splits the minutes into hours and minutes, padded to two
                                        // digits each. For example, 75 minutes is shown as 01:15.
                                        sbDetails.Append("<td align='center' class='cellBorder'>" + latehour.ToString().PadLeft(2, '0') + ":" + lateminute.ToString().PadLeft(2, '0') + "</td>");
                                    }
                                    else
                                    {
                                        sbDetails.Append("<td align='center' class='cellBorder'>-</td><td align='center' class='cellBorder'>-</td>");
                                    }
                                    sbDetails.Append("</tr>");
                                    srno++;
                                }
                            }
                        }
                    }
                    //incriment the date by 1
                    FDate = FDate.AddDays(1);
                }
                if (sbDetails.Length > 0)
                {
                    sbReport.Append(sbDept.ToString());
                    sbReport.Append(sbDetails.ToString());
                }
            }
            sbReport.Append("</table>");
            sbReport.Append("</td></tr>");
            sbReport.Append("</table>");
            sbReport.Append("</div>");
            // Appends the utility buttons to sbReport, wired to _refreshReport, after the report
            // markup has been closed.
            AppendButtons();
        }
        else
        {
            // When the DataSet is unusable, the DAL's sqlError text is shown if one was set;
            // otherwise a fixed message is shown.
            if (sqlError != "")
                sbReport.Append("<span class='style24'>" + sqlError + "</span>");
            else
                sbReport.Append("<span class='style24'>Databse error...</span>");
        }
        return sbReport.ToString();
    }
    //  &&&&&&&&&&&&&&&&&&&&&   Early-out Report   &&&&&&&&&&&&&&&&
    [Ajax.AjaxMethod]
    public string ShowEarlyOutReportAll(string FromDate, string ToDate, int departmentid, int employeeid, string employeename)
    {
        sbReport = new System.Text.StringBuilder();
        string sqlError = "";
        objEmp = new NsCAPDAL.CAPEmpDAL();
        FromDate = General.DateConversion(FromDate);
        ToDate = General.DateConversion(ToDate);
        // Uses the same GetStaffReport call and the same table positions as the late-in report:
        // shifts, employees, logs, departments.
        DataSet ds = objEmp.GetStaffReport(employeeid, departmentid, FromDate, ToDate, ref sqlError);
        if (ds != null && ds.Tables.Count > 1)
        {
            DataTable dtShift = ds.Tables[0];
            DataTable dtEmp = ds.Tables[1];
            DataTable dtLogs = ds.Tables[2];
            DataTable dtDept = ds.Tables[3];
            DateTime FDate = Convert.ToDateTime(FromDate);
            DateTime TDate = Convert.ToDateTime(ToDate);
            sbReport.Append("<div id='tblReport' style='background-color:White'>");
            sbReport.Append("<table width='95%' cellspacing='0' cellpadding='2'>");
            string rpthead = "STAFF EARLY-OUT REPORT ( " + FromDate + " - " + ToDate + ")";
            sbReport.Append("<tr><td class='reportMainHeading'>" + General.ReportHead(rpthead) + "</td></tr>");
            if (employeeid > 0)
            {
                sbReport.Append("<tr><td align='center' class='reportHeading2'>" + HttpUtility.HtmlEncode(employeename) + "</td></tr>");
            }
            sbReport.Append("<tr><td></hr></td></tr>");            
            sbReport.Append("<tr><td valign='top'>");
            sbReport.Append("<table width='100%' cellspacing='0' cellpadding='2'>");
            int srno = 1;            
            sbReport.Append("<tr class='reportHeading2WithBackground'>");
            sbReport.Append("<td class='cellBorder'>Sl.No</td>");
            if (employeeid == 0)
            {
                sbReport.Append("<td align='left' class='cellBorder'>E.Code</td>");
                sbReport.Append("<td align='left' class='cellBorder'>E.Name</td>");
            }
            sbReport.Append("<td align='center' class='cellBorder'>Date</td>");
            sbReport.Append("<td align='center' class='cellBorder'>Act. Out Time</td>");
            sbReport.Append("<td align='center' class='cellBorder'>Out-Time</td>");            
            sbReport.Append("<td align='center' class='cellBorder'>Early-Out(hh:mm)</td>");
            sbReport.Append("</tr>");            
            foreach (DataRow drowDept in dtDept.Rows)
            {
                DataRow[] drowEmps = dtEmp.Select("DepartmentId=" + drowDept["DepartmentId"].ToString());
                StringBuilder sbDept = new StringBuilder();               
                StringBuilder sbDetails = new StringBuilder();

                if (employeeid == 0)
                {
                    sbDept.Append("<tr class='reportHeading2WithBackground'><td colspan='9' align='left' >Department :&nbsp" + HttpUtility.HtmlEncode(drowDept["DepartmentName"].ToString()) + "</td></tr>");
                }
                FDate = Convert.ToDateTime(FromDate);
                while (FDate <= TDate)
                {
                    //append the details                    
                    foreach (DataRow drowEmp in drowEmps)
                    {
                        int latemin = 0, earlymin = 0;
                        // Punch rows for the device and date, sorted by CheckTime, so the last
                        // element is the latest punch.
                        DataRow[] drowLogs = dtLogs.Select("Userid='" + drowEmp["DeviceId"].ToString() + "' And CheckDate='" + General.IndianDateFormat(FDate) + "'", "CheckTime");
                        int prescnt = drowLogs.Length;
                        DateTime time1 = new DateTime();
                        if (prescnt > 0)
                        {
                            // The shift is looked up only when the employee has punches that day.
                            // Without a shift row for that weekday, no row is produced.
                            DataRow[] drowShifts = dtShift.Select("shiftid=" + drowEmp["shiftid"].ToString() + " and dayid=" + ((int)FDate.DayOfWeek).ToString());
                            if (drowShifts.Length > 0)
                            {                                
                                // The off-duty time-of-day is placed on the report date. No
                                // allowance is applied here, unlike the late-in report.
                                DateTime OFDTime = FDate.Add(Convert.ToDateTime(drowShifts[0]["OffDutyTime"]).TimeOfDay);
                                // At least two punches are needed before the last one counts as an
                                // out punch. With one punch, earlymin stays 0.
                                if (prescnt >= 2)
                                {
                                    time1 = Convert.ToDateTime(drowLogs[prescnt - 1]["CheckTime"]);
                                    if (time1 < OFDTime)
                                    {
                                        TimeSpan tspan = OFDTime - time1;
                                        // For example, an off-duty time of 17:30 and a last punch
                                        // at 17:05 give 25 minutes, which is shown as 00:25. Days
                                        // and seconds are dropped as in the late-in report.
                                        earlymin = tspan.Hours * 60 + tspan.Minutes;
                                    }
                                }
                                // A row is written either when exactly one punch exists, which
                                // shows as "No out punch", or when the last punch was at least a
                                // minute early.
                                if (prescnt == 1 || earlymin > 0)
                                {
                                    sbDetails.Append("<tr><td class='cellBorder'>" + srno + "</td>");
                                    if (employeeid == 0)
                                    {
                                        sbDetails.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(drowEmp["EmployeeCode"].ToString()) + "</td>");
                                        sbDetails.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(drowEmp["EmployeeName"].ToString()) + "</td>");
                                    }
                                    sbDetails.Append("<td align='center' class='cellBorder'>" + FDate.ToString("dd-MM-yyyy") + "</td>");
                                    sbDetails.Append("<td align='center' class='cellBorder'>" + OFDTime.ToString("hh:mm tt") + "</td>");
                                    if (earlymin > 0)
                                    {
                                        int latehour = (latemin + earlymin) / 60,
                                            lateminute = (latemin + earlymin) % 60;
                                        sbDetails.Append("<td class='cellBorder' align='center'>" + time1.ToString("hh:mm tt") + "</td>");                                        
                                        sbDetails.Append("<td class='cellBorder' align='center'>" + latehour.ToString().PadLeft(2, '0') + ":" + lateminute.ToString().PadLeft(2, '0') + "</td>");                                        
                                    }                                
                                    else
                                    {
                                        sbDetails.Append("<td colspan='2' class='cellBorder' align='left'>No out punch</td>");                                        
                                    }
                                    sbDetails.Append("</tr>");
                                    srno++;                                    
                                }
                            }
                        }
                    }
                    //incriment the date by 1
                    FDate = FDate.AddDays(1);
                }
                // As in the late-in report, the department heading is emitted only when that
                // department produced at least one detail row.
                if (sbDetails.Length > 0)
                {
                    sbReport.Append(sbDept.ToString());
                    sbReport.Append(sbDetails.ToString());
                }
            }
            sbReport.Append("</table>");
            sbReport.Append("</td></tr>");
            sbReport.Append("</table>");
            sbReport.Append("</div>");
            AppendButtons();
        }
        else
        {
            if (sqlError != "")
                sbReport.Append("<span class='style24'>" + sqlError + "</span>");
            else
                sbReport.Append("<span class='style24'>Databse error...</span>");
        }
        return sbReport.ToString();
    }
    /// <summary>
    /// Leave register. It takes one DataTable from the DAL and groups its rows by the department
    /// ids the client passes in. arrdeptid and arrdeptname are parallel arrays matched by index.
    /// </summary>
    [Ajax.AjaxMethod]
    public string ShowLeaveregisterAll(string FromDate, string ToDate, int departmentid, int employeeid, string employeename, int leaveid, int[] arrdeptid, string[] arrdeptname)
    {
        sbReport = new System.Text.StringBuilder();
        objEmp = new NsCAPDAL.CAPEmpDAL();
        FromDate = General.DateConversion(FromDate);
        ToDate = General.DateConversion(ToDate);
        // leaveid narrows the register to one leave type; the "All" item sends 0.
        DataTable dtLeave = objEmp.GetStaffLeaveRegister(employeeid, departmentid, FromDate, ToDate,leaveid);
        if (dtLeave != null)
        {
            sbReport.Append("<div id='tblReport' style='background-color:White'>");
            sbReport.Append("<table width='95%' cellspacing='0' cellpadding='2'>");
            string rpthead = "STAFF LEAVE REGISTER (" + FromDate + " to " + ToDate + " )";
            sbReport.Append("<tr><td>" + General.ReportHead(rpthead) + "</td></tr>");
            if (employeeid > 0)
            {
                sbReport.Append("<tr><td align='center' class='reportHeading2'>" + HttpUtility.HtmlEncode(employeename) + "</td></tr>");
            }
            sbReport.Append("<tr><td><hr/></td></tr>");
            sbReport.Append("<tr><td valign='top'>");
            sbReport.Append("<table cellspacing='0' cellpadding='2' width='100%'>");
            sbReport.Append("<tr class='reportHeading2WithBackground'>");
            sbReport.Append("<td class='cellBorder' align='center'>Sl.No</td>");
            if (employeeid == 0)
            {
                sbReport.Append("<td class='cellBorder' align='left'>E.Code</td>");
                sbReport.Append("<td class='cellBorder' align='left'>E.Name</td>");
            }
            sbReport.Append("<td class='cellBorder' align='left'>Leave Type</td>");
            sbReport.Append("<td class='cellBorder' align='center'>From</td>");
            sbReport.Append("<td class='cellBorder' align='center'>To</td>");
            sbReport.Append("<td class='cellBorder' align='center'>No.Of<br/>Days</td>");
            sbReport.Append("</tr>");
            int srno = 1;
            // Departments are listed in the order of arrdeptid. Leave rows whose DepartmentId is
            // not in that array are never shown.
            for (int deptindex = 0; deptindex < arrdeptid.Length; deptindex++)
            {
                DataRow[] drows = dtLeave.Select("DepartmentId=" + arrdeptid[deptindex]);
                // Departments with no leave rows are skipped entirely, including their heading.
                if (drows.Length != 0)
                {
                    if (employeeid == 0)
                    {
                        sbReport.Append("<tr class='reportHeading2WithBackground' align='left'><td colspan='7' class='cellBorder'>Department :&nbsp;" + HttpUtility.HtmlEncode(arrdeptname[deptindex]) + "</td></tr>");
                    }
                    foreach (DataRow drow in drows)
                    {
                        sbReport.Append("<tr>");
                        sbReport.Append("<td class='cellBorder'>" + srno + "</td>");
                        if (employeeid == 0)
                        {
                            sbReport.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(drow["EmployeeCode"].ToString()) + "</td>");
                            sbReport.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(drow["EmployeeName"].ToString()) + "</td>");
                        }
                        // The leave type, dates and day count are written exactly as the DAL
                        // returns them, with no reformatting.
                        sbReport.Append("<td align='left' class='cellBorder'>" + drow["LeaveType"].ToString() + "</td>");
                        sbReport.Append("<td align='center' class='cellBorder'>" + drow["FromDate"].ToString() + "</td>");
                        sbReport.Append("<td align='center' class='cellBorder'>" + drow["ToDate"].ToString() + "</td>");
                        sbReport.Append("<td align='center' class='cellBorder'>" + drow["NoOfDays"].ToString() + "</td></tr>");
                        srno++;
                    }
                }
            }
            sbReport.Append("</table></td></tr>");
            sbReport.Append("</table></div>");
            AppendButtons();
        }
        else
        {
            sbReport.Append("<span class='style24'>Sorry, database error !</span>");
        }
        return sbReport.ToString();
    }

    /// <summary>
    /// Permissions register. Rows from GetStaffPermissionsRegister are grouped by the department
    /// ids passed in, with parallel arrdeptid and arrdeptname arrays as in the leave register.
    /// </summary>
    [Ajax.AjaxMethod]
    public string ShowPermissionregisterAll(string FromDate, string ToDate, int departmentid, int employeeid, string employeename, int[] arrdeptid, string[] arrdeptname)
    {
        sbReport = new System.Text.StringBuilder();
        objEmp = new NsCAPDAL.CAPEmpDAL();
        FromDate = General.DateConversion(FromDate);
        ToDate = General.DateConversion(ToDate);
        DataTable dtPermissions = objEmp.GetStaffPermissionsRegister(employeeid, departmentid, FromDate, ToDate);
        if (dtPermissions != null)
        {
            sbReport.Append("<div id='tblReport' style='background-color:White'>");
            sbReport.Append("<table width='95%' cellspacing='0' cellpadding='2' class='reportTable'>");
            string rpthead = "STAFF PERMISSIONS REGISTER (" + FromDate + " to " + ToDate + " )";
            sbReport.Append("<tr><td>" + General.ReportHead(rpthead) + "</td></tr>");
            if (employeeid > 0)
            {
                sbReport.Append("<tr><td>" + HttpUtility.HtmlEncode(employeename) + "</td></tr>");
            }
            sbReport.Append("<tr><td valign='top'>");
            sbReport.Append("<table cellspacing='0' cellpadding='2' width='100%'>");
            int srno = 1;
            // Iterates the client's department order, skipping departments that have no permission
            // rows.
            for (int deptindex = 0; deptindex < arrdeptid.Length; deptindex++)
            {
                DataRow[] drows = dtPermissions.Select("DepartmentId=" + arrdeptid[deptindex]);
                if (drows.Length != 0)
                {
                    if (employeeid == 0)
                    {
                        sbReport.Append("<tr><td colspan='7'><span class='reportHeading1'>Department :&nbsp;</span><span class='reportData1'>" + HttpUtility.HtmlEncode(arrdeptname[deptindex]) + "</span></td></tr>");
                    }
                    // The column header row is repeated inside each department group, not written
                    // once at the top. The code and name columns appear only when no single
                    // employee is selected.
                    sbReport.Append("<tr class='reportHeading1'><td>Sl.No</td>" + (employeeid == 0 ? "<td align='left'>E.Code</td><td align='left'>E.Name</td>" : ""));
                    sbReport.Append("<td align='left'>Date</td><td>Time (Min)</td></tr>");
                    foreach (DataRow drow in drows)
                    {
                        sbReport.Append("<tr class='reportData1'><td>" + srno + "</td>");
                        if (employeeid == 0)
                        {
                            sbReport.Append("<td align='left'>" + HttpUtility.HtmlEncode(drow["EmployeeCode"].ToString()) + "</td>");
                            sbReport.Append("<td align='left'>" + HttpUtility.HtmlEncode(drow["EmployeeName"].ToString()) + "</td>");
                        }
                        sbReport.Append("<td align='left'>" + drow["PDate"].ToString() + "</td>");
                        // PermissionTime is shown as returned; the column heading labels it in
                        // minutes.
                        sbReport.Append("<td>" + drow["PermissionTime"].ToString() + "</td></tr>");
                        srno++;
                    }
                }
            }
            sbReport.Append("</table>");
            sbReport.Append("</td></tr></table>");
            sbReport.Append("</div>");
            AppendButtons();
        }
        else
        {
            sbReport.Append("<span class='style24'>Sorry, database error !</span>");
        }
        return sbReport.ToString();
    }

    /// <summary>
    /// Attendance muster. It builds one grid row per employee with a cell for each date in the
    /// range, followed by the totals present (DP), absent (DA) and leave (L). Each cell is resolved
    /// in this order: leave, then Sunday, then holiday, then punch count.
    /// </summary>
    [Ajax.AjaxMethod]
    public string ShowStaffAttendanceMusterAll(string FromDate, string ToDate, int departmentid, int employeeid, string employeename, int[] arrdeptid, string[] arrdeptname)
    {
        sbReport = new System.Text.StringBuilder();
        FromDate = General.DateConversion(FromDate);
        ToDate = General.DateConversion(ToDate);
        objEmp = new NsCAPDAL.CAPEmpDAL();
        // Table order expected from GetStaffAttendanceMaster: 0 holidays, 1 employees, 2 leaves, 3
        // punch logs, 4 shifts, 5 relaxation, 6 pending leave counts.
        DataSet ds = objEmp.GetStaffAttendanceMaster(employeeid, departmentid, FromDate, ToDate);
        if (ds != null)
        {
            DateTime fdate = Convert.ToDateTime(FromDate);
            DateTime tdate = Convert.ToDateTime(ToDate);
            // Keeps the start date so that each employee's row can restart its date walk from it.
            DateTime actFdate = fdate;
            DataTable dtHolidays = ds.Tables[0];
            DataTable dtEmps = ds.Tables[1];
            DataTable dtleave = ds.Tables[2];
            DataTable dtLogs = ds.Tables[3];
            DataTable dtShift = ds.Tables[4];
            DataTable dtrelax = ds.Tables[5];
            DataTable dtpendingleavecount = ds.Tables[6];
            sbReport.Append("<div id='tblReport' style='background-color:White;width:1000px'>");
            sbReport.Append("<table  cellspacing='0' cellpadding='2' width='95%'  class='reportTable'>");
            sbReport.Append("<tr><td class='reportHeading1'>");
            string rpthead = "STAFF ATTENDANCE MUSTER ( " + FromDate + " to " + ToDate + " )";
            sbReport.Append(General.ReportHead(rpthead));
            sbReport.Append("</td></tr>");
            if (employeeid > 0)
            {
                sbReport.Append("<tr><td align='center' class='reportHeading2'>" + HttpUtility.HtmlEncode(employeename) + "</td></tr>");
            }
            sbReport.Append("<tr><td><hr/></td></tr>");
            sbReport.Append("<tr><td  valign='top'>");
            sbReport.Append("<table cellspacing='0' cellpadding='2' width='100%'>");
            // The header row is built once in its own builder and appended again under each
            // department, because it carries a column for each date.
            StringBuilder sbheadinfo = new StringBuilder();
            sbheadinfo.Append("<tr class='reportHeading2WithBackground'>");
            sbheadinfo.Append("<td align='center' class='cellBorder'>Sl.No</td>");
            if (employeeid == 0)
            {
                sbheadinfo.Append("<td align='left' class='cellBorder'>Emp ID</td>");
                sbheadinfo.Append("<td  align='left' class='cellBorder'>Emp Name</td>");
            }
            // Number of dates, counting both ends. For example, the 1st to the 7th gives 7
            // columns, which is also the size of the two marker arrays below.
            int cols = (tdate - fdate).Days + 1;
            // Day markers per date index, filled once for the whole range. holidayarr is left
            // unset on Sundays because it is read only when sundayarr is not 'Y'.
            char[] sundayarr = new char[cols], holidayarr = new char[cols];
            int index = 0; string holidate = string.Empty;
            while (fdate <= tdate)
            {
                holidate = General.DateConversion(General.IndianDateFormat(fdate));
                if ((int)fdate.DayOfWeek == (int)DayOfWeek.Sunday)
                {
                    sundayarr[index] = 'Y';
                }
                else
                {
                    sundayarr[index] = 'N';
                    // A date counts as a holiday when it falls inside a holiday row's HoliDayDate
                    // to ToDate span, both ends included. The date is written as a #...# date
                    // literal in the DataTable filter expression.
                    if (dtHolidays.Select("#" + holidate + "#>=HoliDayDate And #" + holidate + "#<=ToDate").Length != 0)
                    {                        
                        holidayarr[index] = 'Y';
                    }
                    else
                    {
                        holidayarr[index] = 'N';
                    }
                }
                index = index + 1;
                // The header cell shows only the day of the month.
                sbheadinfo.Append("<td class='cellBorder' align='center'>" + fdate.ToString("dd") + "</td>");                
                fdate = fdate.AddDays(1);
            }
            sbheadinfo.Append("<td class='cellBorder' align='center'>DP</td>");
            sbheadinfo.Append("<td class='cellBorder' align='center'>DA</td>");
            sbheadinfo.Append("<td class='cellBorder' align='center'>L</td>");
            sbheadinfo.Append("</tr>");
            int srno = 1;
            for (int deptindex = 0; deptindex < arrdeptid.Length; deptindex++)
            {
                DataRow[] drows = dtEmps.Select("DepartmentId=" + arrdeptid[deptindex]);
                if (drows.Length != 0)
                {
                    if (employeeid == 0)
                    {
                        // The department heading spans cols + 6 columns, covering the date columns
                        // and the fixed columns.
                        sbReport.Append("<tr class='reportHeading2WithBackground'><td  align='left' colspan='" + (cols + 6) + "'><span class='reportHeading1'>Department :&nbsp;</span><span class='reportData1'>" + HttpUtility.HtmlEncode(arrdeptname[deptindex]) + "</span></td></tr>");
                    }
                    sbReport.Append(sbheadinfo.ToString());                    
                    foreach (DataRow drow in drows)
                    {
                        // fdate and index are reset for each employee, so index matches the
                        // positions in sundayarr and holidayarr for the same date.
                        fdate = actFdate;
                        // Counters are doubles because half days add 0.5 to present, absent or
                        // leave.
                        double psent = 0, pabsent = 0, leavecnt=0;
                        index = 0;
                        sbReport.Append("<tr>");
                        sbReport.Append("<td class='cellBorder'>" + srno + "</td>");
                        if (employeeid == 0)
                        {
                            sbReport.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(drow["EmployeeCode"].ToString()) + "</td>");
                            sbReport.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(drow["EmployeeName"].ToString()) + "</td>");
                        }
                        while (fdate <= tdate)
                        {
                            holidate = General.DateConversion(General.IndianDateFormat(fdate));
                            // Finds this employee's leave covering the date, inclusive of
                            // LeaveFrom and LeaveTo. Leave takes precedence over Sunday, holiday
                            // and punch status for that cell.
                            DataRow[] drowLevs = dtleave.Select("EmployeeId=" + drow["EmployeeId"].ToString() + " And #" + holidate + "#>=LeaveFrom And #" + holidate + "#<=LeaveTo");
                            if (drowLevs.Length != 0)
                            {
                                int leaveid = Convert.ToInt16(drowLevs[0]["leaveid"]);
                                sbReport.Append("<td align='center' class='cellBorder' bgcolor='lightblue'>");
                                sbReport.Append(drowLevs[0]["LeaveType"].ToString());
                                // ishalfday "F" marks the first day of the leave as a half day and
                                // "L" marks the last day. Any other day of the same leave counts
                                // as a full day of leave.
                                if (drowLevs[0]["ishalfday"].ToString() != string.Empty)
                                {
                                    if ((drowLevs[0]["ishalfday"].ToString() == "F" && General.IndianDateFormat(Convert.ToDateTime(drowLevs[0]["leavefrom"])) ==
                                        General.IndianDateFormat(fdate)) || (drowLevs[0]["ishalfday"].ToString() == "L" && General.IndianDateFormat(Convert.ToDateTime(drowLevs[0]["leaveto"])) ==
                                        General.IndianDateFormat(fdate)))
                                    {
                                        sbReport.Append("(HD)");
                                        // A half-day leave counts 0.5 leave and 0.5 present. The
                                        // punches for that day then add a suffix to the cell, and
                                        // this suffix does not change the totals.
                                        leavecnt = leavecnt + 0.5; psent = psent + 0.5;
                                        DataRow[] drowemployee = dtLogs.Select("Userid='" + drow["DeviceId"].ToString() + "' And CheckDate='" + General.IndianDateFormat(fdate) + "'");
                                        if (drowemployee.Length > 1)
                                        {
                                            // Takes the duration from the first shift row for this
                                            // weekday. The row is selected by dayid only, not by
                                            // the employee's shift.
                                            int duration = (int)dtShift.Select("dayid=" + ((int)fdate.DayOfWeek).ToString())[0]["duration"];
                                            DateTime inpunch = DateTime.Parse(drowemployee[0]["CheckTime"].ToString());
                                            // Only the Hours part of the span between the first
                                            // and last punch is compared, so 8 hours 59 minutes
                                            // counts as 8. Meeting the duration gives " /P";
                                            // otherwise " /HD".
                                            if ((DateTime.Parse(drowemployee[drowemployee.Length - 1]["CheckTime"].ToString()) - inpunch).Hours >= duration)
                                            {
                                                sbReport.Append(" /P");
                                            }
                                            else
                                            {
                                                sbReport.Append(" /HD");
                                            }
                                        }
                                        else if (drowemployee.Length == 1)
                                        {
                                            sbReport.Append(" /HD");
                                        }
                                        else
                                        {
                                            sbReport.Append(" /A");
                                        }
                                    }
                                    else
                                    {
                                        // A leave day that is not the marked half day counts as
                                        // one full day of leave and adds nothing to present.
                                        leavecnt++;
                                    }
                                }
                                else
                                {
                                    leavecnt++;
                                }
                                sbReport.Append("</td>");
                            }
                            else
                            {
                                DataRow[] drowpunch = dtLogs.Select("Userid='" + drow["DeviceId"].ToString() + "' And CheckDate='" + General.IndianDateFormat(fdate) + "'");
                                // A Sunday counts as a full present day whether or not the
                                // employee punched. A punch only adds " /P" to the cell.
                                if (sundayarr[index] == 'Y')
                                {
                                    sbReport.Append("<td class='cellBorder' align='center' bgcolor='lightgreen'>");
                                    sbReport.Append("S");
                                    psent = psent + 1;
                                    if (drowpunch.Length != 0)
                                    {
                                        sbReport.Append(" /P");
                                    }
                                }
                                else if (holidayarr[index] == 'Y')
                                {
                                    sbReport.Append("<td class='cellBorder' align='center' bgcolor='yellow'>");
                                    sbReport.Append("H");
                                    psent = psent + 1;
                                    if (drowpunch.Length != 0)
                                    {
                                        sbReport.Append(" /P");
                                    }
                                }
                                else
                                {
                                    drowLevs = dtLogs.Select("Userid='" + drow["DeviceId"].ToString() + "' And CheckDate='" + General.IndianDateFormat(fdate) + "'");
                                    // On a working day, two or more punches are needed before the
                                    // first-to-last span is checked against the shift duration.
                                    if (drowLevs.Length > 1)
                                    {
                                        int duration = (int)dtShift.Select("dayid=" + ((int)fdate.DayOfWeek).ToString())[0]["duration"];
                                        DateTime inpunch = DateTime.Parse(drowLevs[0]["CheckTime"].ToString());
                                        // For example, with a duration of 8, punches at 09:00 and
                                        // 17:30 give 8 whole hours, so the day is marked P and
                                        // counts 1 present.
                                        if ((DateTime.Parse(drowLevs[drowLevs.Length - 1]["CheckTime"].ToString()) - inpunch).Hours >= duration)
                                        {
                                            sbReport.Append("<td class='cellBorder' align='center' text='green'>");
                                            sbReport.Append("P");
                                            psent = psent + 1;
                                        }
                                        else
                                        {
                                            // Two or more punches that fall short of the duration
                                            // count as half present and half absent.
                                            sbReport.Append("<td class='cellBorder' align='center' bgcolor='red'>");
                                            sbReport.Append("HD");
                                            pabsent = pabsent + 0.5;
                                            psent = psent + 0.5;
                                        }
                                    }
                                    else if (drowLevs.Length == 1)
                                    {
                                        // A single punch also counts as half present and half
                                        // absent, since no span can be measured.
                                        sbReport.Append("<td class='cellBorder' align='center' bgcolor='red'>");
                                        sbReport.Append("HD");
                                        psent = psent + 0.5;
                                        pabsent = pabsent + 0.5;
                                    }
                                    else
                                    {
                                        // No punches on a working day that is not on leave counts
                                        // as one full absent day.
                                        sbReport.Append("<td class='cellBorder' align='center' bgcolor='red'>");
                                        sbReport.Append("A");
                                        pabsent++;
                                    }
                                }
                                sbReport.Append("</td>");
                            }
                            index = index + 1;
                            fdate = fdate.AddDays(1);
                        }
                        // Adds the employee's pending leave days, if any, to the absent total.
                        DataRow[] drowpendingLevCount = dtpendingleavecount.Select("EmployeeId=" + drow["EmployeeId"].ToString());
                        if (drowpendingLevCount.Length != 0)
                        {
                            pabsent = pabsent + Convert.ToDouble(drowpendingLevCount[0]["noofdays"].ToString());
                        }
                        DataRow[] drowRelaxMaster = dtrelax.Select("EmployeeId='" + drow["EmployeeId"].ToString() + "'");
                        // A positive RelaxDays value replaces the computed totals. Absent becomes
                        // 0 and present becomes the full number of days in the range; for example,
                        // the 1st to the 30th gives 30.
                        if (drowRelaxMaster != null && drowRelaxMaster.Length != 0 && Convert.ToDouble(drowRelaxMaster[0]["RelaxDays"].ToString()) > 0)
                        {
                            Convert.ToDouble(drowRelaxMaster[0]["RelaxDays"].ToString());
                            if (Convert.ToDouble(drowRelaxMaster[0]["RelaxDays"].ToString()) > 0)
                            {
                                pabsent = 0; psent = (Convert.ToDateTime(ToDate) - Convert.ToDateTime(FromDate)).TotalDays + 1;
                            }
                            // The reset above dropped the pending-leave days added earlier, so
                            // they are added back to the absent total here.
                            if (drowpendingLevCount.Length != 0)
                            {
                                pabsent = pabsent + Convert.ToDouble(drowpendingLevCount[0]["noofdays"].ToString());
                            }
                        }
                        // An employee with no log rows anywhere in the range is shown as absent
                        // for every day and present for none. This overrides the relaxation
                        // figures, but the leave total is left as it was.
                        if (dtLogs.Select("Userid='" + drow["DeviceId"].ToString() + "'").Length == 0) 
                        {
                            pabsent=(Convert.ToDateTime(ToDate)-Convert.ToDateTime(FromDate)).TotalDays + 1;
                            psent=0;
                        }
                        // The totals are written with the default double formatting, so half days
                        // appear as values like 12.5.
                        sbReport.Append("<td class='cellBorder' align='center'>" + psent + "</td>");
                        sbReport.Append("<td class='cellBorder' align='center'>" + pabsent + "</td>");
                        sbReport.Append("<td class='cellBorder' align='center'>" + leavecnt + "</td></tr>");
                        srno++;
                    }
                }
            }
            sbReport.Append("</table>");
            sbReport.Append("</td></tr>");
            sbReport.Append("</table>");
            sbReport.Append("</div>");
            AppendButtons();
        }
        else
        {
            sbReport.Append("<span class='style24'>Sorry, database error !</span>");
        }
        return sbReport.ToString();
    }
    /// <summary>
    /// Delegates the whole attendance register to General.GenerateStaffAttendanceRegistr and
    /// returns its markup unchanged. No date conversion is done here.
    /// </summary>
    [Ajax.AjaxMethod]
    public string ShowAllRegister(string FromDate, string ToDate, int departmentid, int employeeid, string employeename)
    {
        General general = new General();
        return general.GenerateStaffAttendanceRegistr(employeeid, departmentid, employeename, FromDate, ToDate);
    }
    /// <summary>
    /// Absentees report. It lists every employee who has no punch log at all in the range, with an
    /// "A" in each date column. It builds its markup in a local builder rather than in sbReport.
    /// </summary>
    [Ajax.AjaxMethod]
    public string ShowAbsentees(int employeeid, int deptid, int[] arrdeptid, string[] arrdeptname, string fromdate, string todate, string employeename)
    {
        StringBuilder sbRep = new StringBuilder();
        objEmp = new NsCAPDAL.CAPEmpDAL();
        fromdate = General.DateConversion(fromdate);
        todate = General.DateConversion(todate);

        string sqlError = string.Empty;
        // Success is judged only by an empty sqlError here, not by checking the DataSet for null.
        DataSet ds = objEmp.GetStaffReport(employeeid, deptid, fromdate, todate, ref sqlError);
        if (sqlError == string.Empty)
        {
            DataTable dtEmps = new DataTable();
            DataTable dtLogs = new DataTable();
            // For a single employee, a one-row employees table is built from the arguments. The
            // code is left blank, and the DeviceId comes from the first row of table 1.
            if (employeeid > 0)
            {
                dtEmps.Columns.Add("employeeid", typeof(int));
                dtEmps.Columns.Add("employeecode", typeof(string));
                dtEmps.Columns.Add("employeename", typeof(string));
                dtEmps.Columns.Add("departmentid", typeof(int));
                dtEmps.Columns.Add("deviceid", typeof(string));
                dtLogs = ds.Tables[0];
                DataRow drow = dtEmps.NewRow();
                drow["employeeid"] = employeeid;
                drow["employeecode"] = string.Empty;
                drow["employeename"] = employeename;
                drow["departmentid"] = deptid;
                drow["deviceid"] = ds.Tables[1].Rows[0]["DeviceId"];
                dtEmps.Rows.Add(drow);
                // In both branches the logs end up taken from table 2, matching the layout
                // GetStaffReport returns.
                dtLogs = ds.Tables[2];
            }
            else
            {
                dtEmps = ds.Tables[1];
                // For all employees, table 1 supplies the employee rows with their department and
                // device ids.
                dtLogs = ds.Tables[2];
            }
            DateTime fdate = DateTime.Parse(fromdate);
            DateTime tdate = DateTime.Parse(todate);
            sbRep.Append("<div id='tblReport' style='background-color:White'>");
            sbRep.Append("<table width='95%' cellpadding='2' cellspacing='0'>");
            sbRep.Append("<tr><td align='center'>" + General.ReportHead("ABSENTEES REPORT FOR DATE RANGE " + fromdate + " - " + todate) + "</td></tr>");
            sbRep.Append("<tr><td valign='top'>");
            sbRep.Append("<table width='100%' cellpadding='2' cellspacing='0'>");
            sbRep.Append("<tr class='reportHeading2WithBackground'>");
            sbRep.Append("<td class='headcellBorder'>Sl.No</td>");
            sbRep.Append("<td class='headcellBorder' align='left'>Emp.Code</td>");
            sbRep.Append("<td class='headcellBorder' align='left'>Emp.Name</td>");
            // One header column per date, shown as day/month.
            while (fdate <= tdate)
            {
                sbRep.Append("<td class='headcellBorder'>" + fdate.ToString("dd/MM") + "</td>");
                fdate = fdate.AddDays(1);
            }
            sbRep.Append("</tr>");
            int srno = 1;
            for (int deptindex = 0; deptindex < arrdeptid.Length; deptindex++)
            {
                DataRow[] drows = dtEmps.Select("departmentid=" + arrdeptid[deptindex]);
                foreach (DataRow drow in drows)
                {
                    // Any log row for the device in the whole range keeps the employee off this
                    // report. Absence on individual days is not checked here.
                    if (dtLogs.Select("userid='" + drow["deviceid"].ToString() + "'").Length == 0)
                    {
                        fdate = DateTime.Parse(fromdate);
                        sbRep.Append("<tr>");
                        sbRep.Append("<td class='cellBorder'>" + srno + "</td>");
                        sbRep.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(drow["employeecode"].ToString()) + "</td>");
                        sbRep.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(drow["employeename"].ToString()) + "</td>");
                        while (fdate <= tdate)
                        {
                            sbRep.Append("<td class='cellBorder' style='color:Red'>A</td>");
                            fdate = fdate.AddDays(1);
                        }
                        sbRep.Append("</tr>");
                        srno++;
                    }
                }
            }
            sbRep.Append("</table>");
            sbRep.Append("</td></tr>");
            sbRep.Append("</table>");
            sbRep.Append("</div>");
            // Adds the utility buttons with an empty script argument, unlike AppendButtons, which
            // passes _refreshReport.
            sbRep.Append("<br/>" + General.AppendUtilityButtons(true, ""));
        }
        else
        {
            sbRep.Append("<span class='style24'>" + sqlError + "</span>");
        }
        return sbRep.ToString();
    }
    /// <summary>
    /// Appends the utility buttons to the current sbReport. It must be called only after the
    /// calling method has assigned a new builder to sbReport.
    /// </summary>
    private void AppendButtons()
    {
        sbReport.Append(General.AppendUtilityButtons(true, "_refreshReport()"));
    }
    /// <summary>
    /// Lists staff who had at least one working day in the range with neither leave nor a punch.
    /// Each of those days shows "A", and every other date shows "-".
    /// </summary>
    [Ajax.AjaxMethod]
    public string ShowNotPunchesStaff(string FromDate, string ToDate, int[] arrdeptid, string[] arrdeptname, int employeeid)
    {
        sbReport = new System.Text.StringBuilder();
        FromDate = General.DateConversion(FromDate);
        ToDate = General.DateConversion(ToDate);
        objEmp = new NsCAPDAL.CAPEmpDAL();
        // Passes 0 for both employee and department, loading all staff; the filtering happens in
        // the loops below.
        DataSet ds = objEmp.GetStaffAttendanceMaster(0, 0, FromDate, ToDate);
        if (ds != null)
        {
            DateTime fdate = Convert.ToDateTime(FromDate);
            DateTime tdate = Convert.ToDateTime(ToDate);
            DateTime actFdate = fdate;
            DataTable dtHolidays = ds.Tables[0];
            DataTable dtEmps = ds.Tables[1];
            DataTable dtleave = ds.Tables[2];
            DataTable dtLogs = ds.Tables[3];
            sbReport.Append("<div id='tblReport' style='background-color:White;width:1000px;overflow-x:scroll'>");
            sbReport.Append("<table  cellspacing='0' cellpadding='2' width='95%'  class='reportTable'>");
            sbReport.Append("<tr><td valign='top'>");
            string rpthead = "NOT PUNCHES STAFF( " + FromDate + " - " + ToDate + " )";
            sbReport.Append(General.ReportHead(rpthead));
            sbReport.Append("</td></tr>");
            sbReport.Append("<tr><td valign='top'>");
            sbReport.Append("<table cellspacing='0' cellpadding='2' width='100%'>");
            StringBuilder sbheadinfo = new StringBuilder();
            sbReport.Append("<tr class='reportHeading2WithBackground'>");
            sbReport.Append("<td class='headcellBorder' >Sl.No</td>");
            sbReport.Append("<td align='left' class='headcellBorder'>E.Code</td>");
            sbReport.Append("<td align='left' class='headcellBorder'>E.Name</td>");
            // As in the muster report, the column count includes both end dates.
            int cols = (tdate - fdate).Days + 1;
            char[] sundayarr = new char[cols];
            int index = 0; string holidate = string.Empty;
            while (fdate <= tdate)
            {
                holidate = General.DateConversion(General.IndianDateFormat(fdate));
                // Here one array marks both Sundays and holidays with 'Y', since both are treated
                // the same way as non-working days.
                if ((int)fdate.DayOfWeek == (int)DayOfWeek.Sunday || dtHolidays.Select("#" + holidate + "#>=HoliDayDate And #" + holidate + "#<=ToDate").Length != 0)
                {
                    sundayarr[index] = 'Y';                    
                }
                else
                {
                    sundayarr[index] = 'N';                    
                }
                index = index + 1;
                sbReport.Append("<td class='headcellBorder' align='center'>" + fdate.ToString("dd") + "</td>");
                fdate = fdate.AddDays(1);
            }
            sbReport.Append("</tr>");
            int srno = 1;
            for (int deptindex = 0; deptindex < arrdeptid.Length; deptindex++)
            {
                DataRow[] drows;
                // With no employee chosen, each department lists its own staff. Otherwise, every
                // department pass selects rows by employeeid alone.
                if (employeeid == 0)
                {
                    drows = dtEmps.Select("DepartmentId=" + arrdeptid[deptindex]);
                }
                else
                {
                    drows = dtEmps.Select("employeeid=" + employeeid);
                }
                if (drows.Length != 0)
                {
                    sbReport.Append("<tr>");
                    sbReport.Append("<td  align='left' colspan='" + Convert.ToString(cols + 3) + "' class='cellBorder'><span class='reportHeading2'>Department :&nbsp;" + HttpUtility.HtmlEncode(arrdeptname[deptindex]) + "</span></td>");
                    sbReport.Append("</tr>");
                    sbReport.Append(sbheadinfo.ToString());
                    foreach (DataRow drow in drows)
                    {
                        StringBuilder punch = new StringBuilder();
                        fdate = actFdate;
                        index = 0;
                        bool boolcheckemp = false;
                        while (fdate <= tdate)
                        {
                            // Only non-working days skip the checks. On working days, leave
                            // covering the date takes precedence over punches.
                            if (sundayarr[index] == 'N')
                            {
                                holidate = General.DateConversion(General.IndianDateFormat(fdate));
                                DataRow[] drowsleavels = dtleave.Select("EmployeeId=" + drow["EmployeeId"].ToString() + " And #" + holidate + "#>=LeaveFrom And #" + holidate + "#<=LeaveTo");
                                if (drowsleavels.Length == 0)
                                {
                                    // No log row for the device on this date, and no leave, marks
                                    // an absence and flags the employee for output.
                                    if (dtLogs.Select("Userid='" + drow["DeviceId"].ToString() + "' And CheckDate='" + General.IndianDateFormat(fdate) + "'").Length == 0)
                                    {
                                        punch.Append("<td class='cellBorder' align='center'>A</td>");
                                        boolcheckemp = true;
                                    }
                                    else
                                    {
                                        punch.Append("<td class='cellBorder' align='center'>-</td>");
                                    }
                                }
                                else
                                {
                                    punch.Append("<td class='cellBorder' align='center'>-</td>");
                                }
                            }
                            else
                            {
                                punch.Append("<td class='cellBorder' align='center'>-</td>");
                            }
                            index = index + 1;
                            fdate = fdate.AddDays(1);
                        }                        
                        // The row is written only when at least one absence was found. The cells
                        // were buffered in punch until that was known.
                        if (boolcheckemp)
                        {
                            sbReport.Append("<tr>");
                            sbReport.Append("<td class='cellBorder'>" + srno + "</td>");
                            sbReport.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(drow["EmployeeCode"].ToString()) + "</td>");
                            sbReport.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(drow["EmployeeName"].ToString()) + "</td>");
                            sbReport.Append(punch.ToString());
                            sbReport.Append("</tr>");
                            srno++;
                        }
                    }
                }
            }
            sbReport.Append("</table>");
            sbReport.Append("</td></tr>");
            sbReport.Append("</table>");
            sbReport.Append("</div>");
            AppendButtons();
        }
        else
        {
            sbReport.Append("<span class='style24'>Sorry, database error !</span>");
        }
        return sbReport.ToString();
    }    
}
