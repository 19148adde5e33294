/*
 * Page code for viewing, editing and previewing employee leave balances. Page_Load fills the year
 * and department drop-downs. The AJAX methods return data or HTML fragments: FillMonths builds the
 * month list for a year. ShowEmployeeLeaves combines seven data-layer tables into an editable grid
 * with Open and Used columns per leave type. SaveEmployeeLeaves packs parallel string arrays into
 * a table for the data layer. ShowEmployeeLeavesPreview renders a read-only report with fixed
 * C.L., S.L. and E.L. column groups. The grid's input ids encode leave id and employee id, and a
 * hidden field carries the leave ids in column order.
 */
using System;
using System.Data;
using System.Text;
using System.Web.UI.WebControls;
using NsCAPDAL;

public partial class Employee_ManageLeaves : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Registers the page type with the Ajax library so that the methods marked AjaxMethod
        // below can be called from client script.
        Ajax.Utility.RegisterTypeForAjax(typeof(Employee_ManageLeaves));
        int currentYear = DateTime.Now.Year;
        // Only the current year is offered; the "Year" placeholder with value -1 is inserted in
        // front of it at index 0.
        ddlYear.Items.Add(currentYear.ToString());
        ddlYear.Items.Insert(0, new ListItem("Year", "-1"));

        CAPAdminDAL adminDal = new CAPAdminDAL();
        ddldept.DataTextField = "departmentname";
        ddldept.DataValueField = "departmentid";
        ddldept.DataSource = adminDal.GetDepartments(0);
        ddldept.DataBind();
        // The "-All-" entry uses value 0, placed ahead of the bound departments.
        ddldept.Items.Insert(0, new ListItem("-All-", "0"));
        // Changing the department clears the rendered leave particulars and resizes the frame, so
        // an old grid never stays next to a new selection.
        ddldept.Attributes.Add("onchange", "$('#divLeaveParticulars').html('');ResizeIFrame()");
        // The list is rendered disabled, so the user cannot change it; the department stored in
        // session, when present, decides which entry is selected.
        ddldept.Attributes.Add("disabled", "disabled");
        if (Session["DepartmentId"] != null)
        {
            ddldept.SelectedIndex = ddldept.Items.IndexOf(ddldept.Items.FindByValue(Session["DepartmentId"].ToString()));
        }
    }

    [Ajax.AjaxMethod]
    public DataSet FillMonths(int Year)
    {
        DataSet result = new DataSet();
        DataTable months = new DataTable();
        months.Columns.Add("MonthName", typeof(string));
        months.Columns.Add("MonthValue", typeof(short));

        // Past and future years list all twelve months; the current year is cut off so that only
        // months whose period has closed are offered.
        int lastMonth = 12;
        if (Year == DateTime.Now.Year)
        {
            lastMonth = DateTime.Now.Month;
            // A month is counted only from its 25th on, matching the 26th-to-25th period in the
            // preview title. On 10 March, lastMonth is 3 and drops to 2, giving January and
            // February. On 25 March, March is included. Before 25 January the loop adds nothing,
            // and only the placeholder remains.
            if (DateTime.Now.Day < 25)
            {
                lastMonth--;
            }
        }

        // The first row is a "Month" placeholder with value -1, ahead of the real months.
        DataRow row = months.NewRow();
        row["MonthName"] = "Month";
        row["MonthValue"] = -1;
        months.Rows.Add(row);
        for (int month = 1; month <= lastMonth; month++)
        {
            row = months.NewRow();
            row["MonthName"] = General.GetMonthName(month, true);
            row["MonthValue"] = month;
            months.Rows.Add(row);
        }
        months.AcceptChanges();
        result.Tables.Add(months.Copy());
        return result;
    }

    [Ajax.AjaxMethod]
    public string ShowEmployeeLeaves(bool _isDeleteChkd, int Year, int departmentid)
    {
        StringBuilder html = new StringBuilder();
        string currentEmployeeId = "";
        try
        {
            CAPEmpDAL empDal = new CAPEmpDAL();
            // The result is read by position, so the data layer must return the tables in exactly
            // this order: employees, entitlements, leave types, previous balances, saved leaves,
            // used leaves and departments.
            DataSet leaveData = empDal.GetEmployeeLeaves(Year, _isDeleteChkd, departmentid);
            DataTable employees = leaveData.Tables[0];
            DataTable entitlements = leaveData.Tables[1];
            DataTable leaveTypes = leaveData.Tables[2];
            DataTable previousBalances = leaveData.Tables[3];
            DataTable savedLeaves = leaveData.Tables[4];
            DataTable usedLeaves = leaveData.Tables[5];
            DataTable departments = leaveData.Tables[6];

            if (employees != null)
            {
                if (employees.Rows.Count > 0)
                {
                    html.Append("<table width='100%' id='tblEmployees' cellspacing='1' cellpadding='2' class='popupTable' >");
                    html.Append("<tr  class='gvHeaderStyle'>");
                    html.Append("<td width='55'  rowspan='2' align='center'>S.No.</td>");
                    html.Append("<td  rowspan='2' style='display:none;' align='center'>EmpId</td>");
                    html.Append("<td rowspan='2' width='250'>Employee</td>");
                    html.Append("<td width='77' rowspan='2' align='center'>D.O.J.</td>");

                    // Leave type 1000 is left out. Every later loop uses this same filtered array,
                    // so header columns, input cells and the hidden id list stay aligned.
                    DataRow[] leaveTypeRows = leaveTypes.Select("LId<>1000");
                    int leaveTypeCount = leaveTypeRows.Length;
                    string leaveIds = "";
                    // Each group spans one column per leave type, so the Open and Used headers
                    // line up with the cells written per employee.
                    html.Append("<td colspan='" + leaveTypeCount + "' align='center'>Open</td>");
                    html.Append("<td colspan='" + leaveTypeCount + "' align='center'>Used</td>");
                    html.Append("</tr>");
                    html.Append("<tr height='40' class='gvHeaderStyle'>");
                    // The header writes the same short names twice: first for Open, then for Used.
                    // The id list is built only on the first pass, so each id appears once,
                    // comma-separated, in column order.
                    for (int pass = 0; pass < 2; pass++)
                    {
                        foreach (DataRow leaveType in leaveTypeRows)
                        {
                            html.Append("<td width='33' align='center'>" + System.Web.HttpUtility.HtmlEncode(leaveType["LSName"].ToString()) + "</td>");
                            if (pass == 0)
                            {
                                if (leaveIds == "")
                                {
                                    leaveIds = leaveType["Lid"].ToString();
                                }
                                else
                                {
                                    leaveIds = leaveIds + "," + leaveType["Lid"].ToString();
                                }
                            }
                        }
                    }
                    html.Append("</tr>");

                    // The serial number runs across all departments and is not reset per
                    // department.
                    int serialNo = 1;
                    foreach (DataRow department in departments.Rows)
                    {
                        // Employees are grouped under departments in the order of the departments
                        // table. Within a group they are sorted by EmployeeType, highest first.
                        // Employees whose department is not in that table are not shown.
                        DataRow[] departmentEmployees = employees.Select("DepartmentId=" + department["DepartmentId"].ToString(), "EmployeeType DESC");
                        html.Append("<tr class='reportData1' style='background-color:Gray; color:yellow;'><td colspan='17'>" + System.Web.HttpUtility.HtmlEncode(department["DepartmentName"].ToString()) + "</td></tr>");
                        foreach (DataRow employee in departmentEmployees)
                        {
                            string employeeId = employee["EmployeeId"].ToString();
                            currentEmployeeId = employeeId;
                            html.Append("<tr class='reportData1'  style='background-color:White'>");
                            html.Append("<td align='left'>" + serialNo + "</td>");
                            html.Append("<td align='left' style='display:none;'><input id='txt_EmplId_" + employeeId + "' type='text' value='" + employeeId + "' /></td>");
                            html.Append("<td align='left'>");
                            html.Append(System.Web.HttpUtility.HtmlEncode(employee["EmployeeName"].ToString()));
                            html.Append("</td>");
                            html.Append("<td align='center' nowrap='nowrap'>");
                            html.Append(employee["Doj"].ToString());
                            html.Append("</td>");

                            StringBuilder openCells = new StringBuilder();
                            StringBuilder usedCells = new StringBuilder();
                            // The joining date is split on slash, dash or dot and read as day,
                            // month, year. For example, "15/06/2023" gives month 6 and year 2023.
                            // With fewer than three parts both stay 0, so joinYear never equals
                            // Year and the full entitlement applies.
                            string[] dojParts = employee["DOJ"].ToString().Split(new char[] { '/', '-', '.' });
                            int joinYear = 0;
                            int joinMonth = 0;
                            if (dojParts != null && dojParts.Length > 2)
                            {
                                joinYear = Convert.ToInt16(dojParts[2]);
                                joinMonth = Convert.ToInt16(dojParts[1]);
                            }

                            foreach (DataRow leaveType in leaveTypeRows)
                            {
                                string leaveId = leaveType["LId"].ToString();
                                bool checkEligibility = leaveType["CheckEligibility"].ToString().Equals("Y");
                                double usedDays = 0;
                                double openDays = 0;
                                double carriedDays = 0;

                                // Only leave types whose LType is "Y" carry a balance from the
                                // previous-balance table. The carry is OL minus UL, so OL 10 and
                                // UL 3 give 7.
                                if (previousBalances != null && previousBalances.Rows.Count > 0 && leaveType["LType"].ToString() == "Y")
                                {
                                    DataRow[] balance = previousBalances.Select("EmployeeId = " + employeeId + " AND LId=" + leaveId);
                                    if (balance != null && balance.Length > 0)
                                    {
                                        carriedDays = Convert.ToDouble(balance[0]["OL"]) - Convert.ToDouble(balance[0]["UL"]);
                                    }
                                }

                                DataRow[] taken = usedLeaves.Select("EmployeeId = " + employeeId + " AND LeaveId=" + leaveId);
                                // The check looks for any saved row for the employee, not for this
                                // leave type. An employee with nothing saved gets values computed
                                // from entitlements. An employee with any saved row gets stored
                                // values for every type.
                                if (savedLeaves.Select("EmployeeId=" + employeeId).Length == 0)
                                {
                                    double entitledDays = 0;
                                    // The entitlement depends on both the leave type and the
                                    // employee's designation. If no row matches, entitledDays
                                    // stays 0.
                                    DataRow[] entitlement = entitlements.Select("LId=" + leaveId + " AND DesigId=" + employee["DesignationId"].ToString());
                                    if (checkEligibility)
                                    {
                                        if (entitlement != null && entitlement.Length > 0)
                                        {
                                            entitledDays = Convert.ToDouble(entitlement[0]["NoOfDays"].ToString());
                                        }
                                        if (joinYear == Year)
                                        {
                                            // For a join in the selected year, the entitlement is
                                            // prorated over the months after the joining month.
                                            // Joining in June with 12 days gives 12 / 12 * 6 = 6.
                                            // Joining in December gives 0.
                                            double remainingMonths = 12 - joinMonth;
                                            openDays = entitledDays / 12d * remainingMonths;
                                        }
                                        else
                                        {
                                            openDays = entitledDays;
                                        }
                                    }
                                    else
                                    {
                                        // -1 marks a leave type the employee is not eligible for.
                                        // Later it turns the Open cell into a disabled "NA" input,
                                        // and it blocks the carry-over.
                                        openDays = -1;
                                    }
                                    if (taken != null && taken.Length > 0)
                                    {
                                        // Used days come from the first matching row's TotLeaves;
                                        // without a match they stay 0.
                                        usedDays = Convert.ToDouble(taken[0]["TotLeaves"].ToString());
                                    }
                                }
                                else
                                {
                                    DataRow[] saved = savedLeaves.Select("EmployeeId=" + employeeId + " and LId=" + leaveId);
                                    if (saved != null && saved.Length > 0)
                                    {
                                        usedDays = Convert.ToDouble(saved[0]["UL"].ToString());
                                        openDays = checkEligibility ? Convert.ToDouble(saved[0]["OL"].ToString()) : -1;
                                    }
                                    else
                                    {
                                        // An employee with saved data but no row for this type
                                        // shows 0 used. Open is 0 when eligible and -1 (NA)
                                        // otherwise.
                                        usedDays = 0;
                                        openDays = checkEligibility ? 0 : -1;
                                    }
                                }

                                // The carry-over is added only when the caller's _isDeleteChkd
                                // flag is set and the type is not NA. Positive carries are capped
                                // at 6, so 7.5 becomes 6 and Open 12 becomes 18. A negative carry
                                // is not capped and lowers the Open value.
                                if (openDays != -1 && _isDeleteChkd)
                                {
                                    if (carriedDays > 6)
                                    {
                                        carriedDays = 6;
                                    }
                                    openDays += carriedDays;
                                }

                                openCells.Append("<td width='33' align='center'>");
                                // The id follows the pattern txt_OL_{leaveId}_{employeeId}, so
                                // each editable Open value can be traced to its employee and leave
                                // type.
                                openCells.Append("<input type='text' id='txt_OL_" + leaveId + "_" + employeeId + "'  align='right' style='width:40px; text-align:right;'  value='");
                                if (openDays != -1)
                                {
                                    // The double is appended in its default string form, so
                                    // fractional prorated values such as 5.5 appear as-is.
                                    openCells.Append(openDays);
                                    openCells.Append("' onfocus=\"selectContent(this)\" onkeypress='validate(event);' onblur='validateEmpty(this)' ");
                                }
                                else
                                {
                                    openCells.Append("NA' disabled = 'disabled'");
                                }
                                openCells.Append(" />");
                                openCells.Append("</td>");

                                usedCells.Append("<td width='33' align='center'>");
                                usedCells.Append("<input type='text' id='txt_UL_" + leaveId + "_" + employeeId + "' align='right' style='width:40px; text-align:right;'  value='");
                                usedCells.Append(usedDays);
                                // Used inputs are always rendered disabled; only Open values are
                                // editable in the grid.
                                usedCells.Append("' onfocus=\"selectContent(this)\" onkeypress='validate(event);' onblur='validateEmpty(this)' disabled='disabled'");
                                usedCells.Append(" />");
                                usedCells.Append("</td>");
                            }
                            // Each employee's Open cells are written as a block, followed by the
                            // Used block, matching the two header groups.
                            html.Append(openCells);
                            html.Append(usedCells);
                            html.Append("</tr>");
                            serialNo++;
                        }
                    }
                    html.Append("</table>");
                    html.Append("<table><tr><td>");
                    html.Append("<input type='button' value='Save' class='buttonStyle' onclick=\"_onSaveClick('N')\" />&nbsp;<input type='button' value='Preview' class='buttonStyle' onclick=\"_onPreview_Click()\" />");
                    // hdnLeaves holds the comma-separated leave ids collected in the first header
                    // pass, in the same order as the input columns.
                    html.Append("&nbsp;<input type='button' value='Cancel' class='buttonStyle' onclick='_onCancelClick();'/><input type='hidden' id='hdnLeaves' value='" + leaveIds + "' ></td></tr></table>");
                }
                else
                {
                    html.Append("<span class='style24'>No data found !</span>");
                }
            }
            else
            {
                html.Append("<span class='style24'>Error when getting data !</span>");
            }
        }
        catch (Exception ex)
        {
            // On any failure the caller receives the exception message and the id of the employee
            // last reached, instead of HTML. The id is empty if the failure happened before the
            // first employee.
            return ex.Message + " " + currentEmployeeId;
        }
        return html.ToString();
    }

    [Ajax.AjaxMethod]
    public string SaveEmployeeLeaves(string Year, string[] strEmpIds, string[] strLeaveTypIds, string[] strOpenLeaves, string[] strUsedLeaves, int departmentid)
    {
        DataTable leaves = new DataTable();
        leaves.Columns.Add("EmployeeId", typeof(short));
        leaves.Columns.Add("LId", typeof(short));
        leaves.Columns.Add("OL", typeof(double));
        leaves.Columns.Add("UL", typeof(double));
        leaves.Columns.Add("Year", typeof(string));

        // The four arrays are read in parallel, element by element. Their length is taken from
        // strEmpIds, so each other array must be at least as long or indexing throws.
        for (int index = 0; index < strEmpIds.Length; index++)
        {
            double openLeaves = Convert.ToDouble(strOpenLeaves[index]);
            double usedLeaves = Convert.ToDouble(strUsedLeaves[index]);
            DataRow row = leaves.NewRow();
            // The string ids are stored into Int16 columns, so they must be numeric text that fits
            // a short.
            row["EmployeeId"] = strEmpIds[index];
            row["LId"] = strLeaveTypIds[index];
            row["OL"] = openLeaves;
            row["UL"] = usedLeaves;
            row["Year"] = Year;
            leaves.Rows.Add(row);
        }

        CAPEmpDAL empDal = new CAPEmpDAL();
        // The data layer receives all rows for the year and department at once, and its string
        // result is returned unchanged to the caller.
        return empDal.saveEmployeeLeaves(Year, leaves, departmentid);
    }

    [Ajax.AjaxMethod]
    public string ShowEmployeeLeavesPreview(int Month, int Year)
    {
        StringBuilder html = new StringBuilder();
        CAPEmpDAL empDal = new CAPEmpDAL();
        // This overload takes month and year and is expected to return exactly two tables:
        // employees, then departments.
        DataSet leaveData = empDal.GetEmployeeLeaves(Month, Year);
        DataTable employees = null;
        DataTable departments = null;
        // With any other table count both stay null, and only the title and headers are returned
        // without data rows.
        if (leaveData != null && leaveData.Tables.Count == 2)
        {
            employees = leaveData.Tables[0];
            departments = leaveData.Tables[1];
        }

        string previousMonthName;
        // The period runs from the 26th of the previous month, with January wrapping to December.
        // Month 1 of Year 2024 reads "26th December TO 25th January 2024", and only the closing
        // year is shown.
        if (Month == 1)
        {
            previousMonthName = General.GetMonthName(12, true);
        }
        else
        {
            previousMonthName = General.GetMonthName(Month - 1, true);
        }
        string monthName = General.GetMonthName(Month, true);
        string title = "LEAVE PARTICULARS FOR THE PERIOD OF  26<sup>th</sup> " + previousMonthName + " TO 25<sup>th</sup> " + monthName + " " + Year;

        html.Append("<div id='tblReport' style='background-color:White;width:785px; overflow-x:auto; overflow-y:hidden;'>");
        html.Append("<table width='100%' cellspacing='0'><tr><td>" + General.ReportHead(title) + "</td></tr></table>");
        html.Append("<table width='100%' id='tblEmployees' cellspacing='1' cellpadding='2' style='background-color:gray' >");
        html.Append("<tr  class='gvHeaderStyle' style='background-color:White;'>");
        html.Append("<td width='55'  rowspan='2' align='center'>S.No.</td>");
        html.Append("<td  rowspan='2' style='display:none;' align='center'>EmpId</td>");
        html.Append("<td rowspan='2' width='250'>Name of the Employee</td>");
        html.Append("<td width='77' rowspan='2' align='center'>D.O.J.</td>");
        html.Append("<td colspan='3' align='center'>Opening Balance</td>");
        html.Append("<td colspan='3' align='center'>Credited</td>");
        html.Append("<td colspan='3' align='center'>&nbsp;Availed</td>");
        html.Append("<td colspan='3' align='center'>Closing  Balance</td>");
        html.Append("<td width='38' align='center'>LOP</td>");
        html.Append("</tr>");
        html.Append("<tr height='40' class='gvHeaderStyle'  style='background-color:White;'>");
        html.Append("<td width='33' height='40' align='center'>C.L.</td>");
        html.Append("<td width='33' align='center'>S.L.</td>");
        html.Append("<td width='33' align='center'>E.L</td>");
        html.Append("<td width='33' align='center'>C.L.</td>");
        html.Append("<td width='33' align='center'>S.L.</td>");
        html.Append("<td width='33' align='center'>E.L</td>");
        html.Append("<td width='33' align='center'>C.L.</td>");
        html.Append("<td width='33' align='center'>S.L.</td>");
        html.Append("<td width='33' align='center'>E.L</td>");
        html.Append("<td width='33' align='center'>C.L.</td>");
        html.Append("<td width='33' align='center'>S.L.</td>");
        html.Append("<td width='33' align='center'>E.L</td>");
        html.Append("<td width='38'>&nbsp;</td>");
        html.Append("</tr>");

        // These twelve column names must stay in the same order as the four header groups, each
        // listing C.L., S.L. and E.L.
        string[] leaveColumns = new string[] {
            "CLOpen", "SLOpen", "ELOpen",
            "CLCredit", "SLCredit", "ELCredit",
            "CLAvailed", "SLAvailed", "ELAvailed",
            "CLClosed", "SLClosed", "ELClosed" };

        int serialNo = 1;
        if (employees != null && employees.Rows.Count > 0)
        {
            foreach (DataRow department in departments.Rows)
            {
                DataRow[] departmentEmployees = employees.Select("DepartmentId=" + department["DepartmentId"].ToString());
                // Department rows here show DepartmentCode, not the department name used by the
                // editable grid.
                html.Append("<tr class='reportData1' style='background-color:White'><td colspan='17'>" + System.Web.HttpUtility.HtmlEncode(department["DepartmentCode"].ToString()) + "</td></tr>");
                foreach (DataRow employee in departmentEmployees)
                {
                    html.Append("<tr class='reportData1' style='background-color:White' >");
                    // An employee with a positive credit in any of the three leave types has the
                    // name and joining date shown in red.
                    bool credited = Convert.ToDouble(employee["CLCredit"].ToString()) > 0d
                        || Convert.ToDouble(employee["ELCredit"].ToString()) > 0d
                        || Convert.ToDouble(employee["SLCredit"].ToString()) > 0d;

                    html.Append("<td align='left'>" + serialNo + "</td>");
                    html.Append("<td align='left' style='display:none;'><input type='text' value='" + employee["EmployeeId"].ToString() + "' /></td>");
                    html.Append("<td align='left'>");
                    if (credited)
                    {
                        html.Append("<span style='color:red;'>");
                        html.Append(System.Web.HttpUtility.HtmlEncode(employee["EmployeeName"].ToString()));
                        html.Append("</span>");
                    }
                    else
                    {
                        html.Append(System.Web.HttpUtility.HtmlEncode(employee["EmployeeName"].ToString()));
                    }
                    html.Append("</td>");
                    html.Append("<td align='center' nowrap='nowrap'>");
                    if (credited)
                    {
                        html.Append("<span style='color:red;'>");
                        html.Append(employee["Doj"].ToString());
                        html.Append("</span>");
                    }
                    else
                    {
                        html.Append(employee["Doj"].ToString());
                    }
                    html.Append("</td>");

                    foreach (string column in leaveColumns)
                    {
                        html.Append("<td align='center'>");
                        html.Append(employee[column].ToString());
                        html.Append("</td>");
                    }
                    // The LOP column is written empty for every employee.
                    html.Append("<td align='center'>&nbsp;</td>");
                    html.Append("</tr>");
                    serialNo++;
                }
            }
        }
        html.Append("</table>");
        html.Append("</div>");
        // The utility buttons are appended after the report div, so they sit outside the scrolling
        // area.
        html.Append(General.AppendUtilityButtons(true, ""));
        return html.ToString();
    }
}
