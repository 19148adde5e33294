/*
 * Builds the monthly salary statement for a page. On the first request it fills the department,
 * year, month and employee drop-downs. Its Ajax methods load employees, compute and save payslips,
 * and return the statement as an HTML string. A salary call with isDeleteExisting set first runs
 * ShowMusterReport, which through AddMusterRecordsToListview replaces the static _dtUsers table
 * with one row per employee carrying day counts. The payslip loop then reads _dtUsers, builds
 * earning and deduction rows and saves them with SavePaySlipDetails. Unless saving returns an
 * error, each GenerateSalary method reloads the saved payslips, lists them by department and adds
 * column grand totals.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Globalization;
using Ajax;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Drawing.Drawing2D;
using NsCAPDAL;

public partial class Employee_SalaryStatement : System.Web.UI.Page
{
    /// <summary>
    /// Static, so one table is shared by every instance of this page and every Ajax call in the
    /// process. AddMusterRecordsToListview replaces it and the GenerateSalary methods read it, so
    /// the payslip loop only sees the employees of the latest ShowMusterReport call. While it is
    /// still the empty initial table, the loop adds no payslip rows.
    /// </summary>
    private static DataTable _dtUsers = new DataTable();

    /// <summary>
    /// Incremented once for each Sunday walked in AddMusterRecordsToListview, for every user with a
    /// device id. It is an instance field, so the count lasts only as long as this page object.
    /// </summary>
    double _Holidays = 0;


    /// <summary>
    /// Registers the page class for Ajax on every request. The drop-downs are filled only on the
    /// first request, so postbacks do not append the same items again.
    /// </summary>
    protected void Page_Load(object sender, System.EventArgs e)
    {
        // The Ajax library emits client proxies for this type, which lets script call the
        // [AjaxMethod] members such as FillEmployees, GenerateSalary and FillMonthsByYear.
        Utility.RegisterTypeForAjax(typeof(Employee_SalaryStatement));
        if (IsPostBack == false)
        {
            // Hooks the master page body's onload to the client function SalaryStmtOnLoad. If the
            // master has no MasterBody control, the cast yields null and the next line throws a
            // NullReferenceException.
            HtmlGenericControl _MasterBody = (HtmlGenericControl)Master.FindControl("MasterBody");
            _MasterBody.Attributes.Add("onload", "SalaryStmtOnLoad()");
            CAPAdminDAL _CapAdminDAL = new CAPAdminDAL();
            // GetDepartments(0) supplies the list. A row with id 0 and text -All- is inserted at
            // index 0, so it is the first item and the default selection after binding.
            DataTable dt = _CapAdminDAL.GetDepartments(0);
            DataRow dr = dt.NewRow();
            dr["DepartmentId"] = 0;
            dr["DepartmentName"] = "-All-";
            dt.Rows.InsertAt(dr,0);
            ddlDepartment.DataTextField = "DepartmentName";
            ddlDepartment.DataValueField = "DepartmentId";
            ddlDepartment.DataSource = dt;
            ddlDepartment.DataBind();

            int _selYear, _selMonth, _cnt;

            // Only the current year and the one before it are offered, newest first. For a current
            // year Y the list is Year(-1), Y, Y-1, with the placeholder inserted at index 0
            // afterwards.
            DateTime todatDate = General.ConvertUTCTimeToIndianTime();
            _selYear = todatDate.Year;
            ddlYear.Items.Add(_selYear.ToString());
            _selYear = _selYear - 1;
            ddlYear.Items.Add(_selYear.ToString());
            ddlYear.Items.Insert(0, new ListItem("Year", "-1"));
            // Changing the year runs the client function _fillMonths.
            ddlYear.Attributes.Add("onchange", "_fillMonths(this)");

            // The employee list starts with only the -All- entry valued -1; no employees are added
            // on the server here.
            ddlEmployees.Items.Add(new ListItem("-All-", "-1"));

            // Receives the department list after -All- has been inserted and bound, so any
            // selection it makes can include that entry.
            General.SetStaffDepartment(ddlDepartment);

            DateTime dt1 = General.ConvertUTCTimeToIndianTime();
            _selMonth = dt1.Month;
            // Months run from 1 to the current month, but before the 25th the current month is
            // left out. On day 10 of month 6 the list holds months 1 to 5; from day 25 it holds 1
            // to 6. In month 1 before the 25th, _selMonth becomes 0, the loop adds nothing and
            // only the placeholder remains.
            if (General.ConvertUTCTimeToIndianTime().Day < 25 ) _selMonth -= 1;
            for (_cnt = 1; _cnt <= _selMonth; _cnt++)
            {
                ddlMonth.Items.Add(new ListItem(General.GetMonthName(_cnt, true), _cnt.ToString()));
            }
            // The placeholder is inserted after the loop so it sits above the month names with
            // value -1.
            ddlMonth.Items.Insert(0, new ListItem("Month", "-1"));
            // Changing the month runs the client function _clearPayslip.
            ddlMonth.Attributes.Add("onchange", "_clearPayslip()");

        }
    }
    /// <summary>
    /// Returns one department's employees for the Teaching or Non-teaching choice. TOrN must be
    /// exactly one character or char.Parse throws. That error, or any error from the DAL, is
    /// swallowed, and the caller then gets an empty DataSet with no tables.
    /// </summary>
    [AjaxMethod]
    public DataSet FillEmployees(String TOrN, int deptId)
    {
        DataSet _dsEmployees = new DataSet();

        try
        {
            CAPEmpDAL _capEmpDAL = new CAPEmpDAL();
            DataTable dt = _capEmpDAL.GetEmployeeList(deptId, char.Parse(TOrN));

            // A DataTable can belong to only one DataSet, and Tables.Add throws if it already has
            // one. Adding a copy avoids that, whoever owns the DAL's table.
            _dsEmployees.Tables.Add(dt.Copy());
        }
        catch (Exception)
        {
        }
        return _dsEmployees;
    }
    /// <summary>
    /// Ajax call that can rebuild and save the month's payslips and then return the salary
    /// statement HTML. It needs read access to session state to check LevelId. In this variant the
    /// day rate uses the real length of the month, and percentage earnings are taken of basic
    /// alone.
    /// </summary>
    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string GenerateSalary_Old(int Year, int Month, string DeptId, string DeptName, string EmpId, string EmpName, string _strTorN, string deptIds, string deptNames, bool AllowPrint, bool isDeleteExisting)
    {
        // A session without LevelId gets this plain text instead of HTML, and nothing is computed
        // or saved.
        if (Session["LevelId"] == null) return "Not an authorized user";
        TextInfo txtinfo = new CultureInfo("en-US", false).TextInfo;

        DateTime prefDt = Convert.ToDateTime(General.ConvertUTCTimeToIndianTime().ToString("MM/yyyy"));
        DateTime selDate = Convert.ToDateTime(Month + "/" + Year);

        // The calendar length of the selected month, 28 to 31, is the divisor for daily pay. For
        // February of a leap year it is 29.
        int _totDaysinMonth = DateTime.DaysInMonth(Year, Month);

        CAPEmpDAL _capEmpDAL = new CAPEmpDAL();
        // Payslips are recomputed and saved only when isDeleteExisting is true. Otherwise the
        // method just renders what getPaySlipDetails returns for the month.
        if (isDeleteExisting == true)
        {
            // Refills the static _dtUsers with the month's attendance counts. The loop below reads
            // that table, so this call must come first. DeptId and EmpId must be integer strings
            // or int.Parse throws.
            ShowMusterReport(Year, Month, int.Parse(DeptId), int.Parse(EmpId), _strTorN);
            // Header table passed to SavePaySlipDetails. It holds one row per employee with code,
            // name, type, department, joining date, designation and the two day counts.
            DataTable dtTempMusterReportPrint = new DataTable();
            dtTempMusterReportPrint.Columns.Add("EmpCode", typeof(string));
            dtTempMusterReportPrint.Columns.Add("EmpName", typeof(string));
            dtTempMusterReportPrint.Columns.Add("EmpType", typeof(string));
            dtTempMusterReportPrint.Columns.Add("Department", typeof(string));
            dtTempMusterReportPrint.Columns.Add("DOJ", typeof(string));
            dtTempMusterReportPrint.Columns.Add("Designation", typeof(string));
            dtTempMusterReportPrint.Columns.Add("LOPDays", typeof(double));
            dtTempMusterReportPrint.Columns.Add("NoOfDaysPaid", typeof(double));

            // Line-item table, keyed by EmpCode. It holds one row per earning head (Type E), per
            // deduction head (Type D) and a gross-salary record (Type N). Amount is a string
            // column, so the numbers assigned below are stored as text.
            DataTable dtTempPaySlipEarningDeduction = new DataTable();
            dtTempPaySlipEarningDeduction.Columns.Add("EmpCode", typeof(string));
            dtTempPaySlipEarningDeduction.Columns.Add("HeadName", typeof(string));
            dtTempPaySlipEarningDeduction.Columns.Add("Amount", typeof(string));
            dtTempPaySlipEarningDeduction.Columns.Add("Type", typeof(string));
            dtTempPaySlipEarningDeduction.Columns.Add("SeqNo", typeof(int));

            DataTable dtEmp = new DataTable();
            DataTable dtEmpDeductions = new DataTable();
            DataTable dtLeaves = new DataTable();
            DataTable dtSalaryHeads = new DataTable();
            DataTable dtDeductionSlab = new DataTable();
            DataTable dtDeductions = new DataTable();
            DataTable dtAdditionalHolidays = new DataTable();
            DataTable dtIndividualHolidays = new DataTable();

            string strMonthName = General.GetMonthName(Month, true);

            // The result is read by position, so the index order below must match the order of the
            // DAL's result sets. No month or department is passed, so month limits come only from
            // the StartMonth and EndMonth filter further down.
            DataSet dsEmpEarnings = _capEmpDAL.getPayslipHeadAmountByEmployee();

            // Judging by the columns read, table 0 is matched on EmployeeId and Earning, and table
            // 1 on EmployeeId and Deduction. Table 3 gives the HeadName of each earning head,
            // table 4 the AmtFrom and AmtTo slabs, and table 5 the DeductionHead and DeductionId
            // of each deduction head.
            dtEmp = dsEmpEarnings.Tables[0];
            dtEmpDeductions = dsEmpEarnings.Tables[1];
            dtLeaves = dsEmpEarnings.Tables[2];
            dtSalaryHeads = dsEmpEarnings.Tables[3];
            dtDeductionSlab = dsEmpEarnings.Tables[4];
            dtDeductions = dsEmpEarnings.Tables[5];
            dtAdditionalHolidays = dsEmpEarnings.Tables[6];
            dtIndividualHolidays = dsEmpEarnings.Tables[7];

            string[] _depts = deptIds.Split(',');
            string[] _deptNames = deptNames.Split(',');
            int deptIndex = 1;
            int _totEarningsRows = dtSalaryHeads.Rows.Count;
            int _totDeductionsRows = dtDeductions.Rows.Count;

            // When the muster step found no users, no rows are built. SavePaySlipDetails is still
            // called below, with both tables empty.
            if (_dtUsers.Rows.Count > 0)
            {
                DataRow dr = null;
                foreach (DataRow dRow in _dtUsers.Rows)
                {
                    dr = dtTempMusterReportPrint.NewRow();
                    double _EmpSalary = 0;
                    double _Deductions = 0;
                    string _EmpId = EmpId;
                    string _EmpCode = "";

                    // An EmpId of 0 or less is the -All- choice, and the employee's identity comes
                    // from the muster row. For a specific EmpId, _EmpCode stays empty and the
                    // header columns other than the day counts stay null. Convert.ToInt16 throws
                    // for ids above 32767.
                    if (Convert.ToInt16(EmpId) <= 0)
                    {
                        _EmpId= dRow["EmployeeId"].ToString();
                        _EmpCode = dRow["EmployeeCode"].ToString();
                        String _EmpName = dRow["EmployeeName"].ToString().PadRight(23, '~').Replace("~", "&nbsp;");
                        dr["EmpCode"] = _EmpCode;
                        dr["EmpName"] = dRow["EmployeeName"].ToString();
                        dr["EmpType"] = dRow["EmployeeType"].ToString();
                        dr["Department"] = dRow["DepartmentCode"].ToString();
                        dr["DOJ"] = dRow["DOJ"].ToString();
                        dr["Designation"] = dRow["Designation"].ToString();
                    }

                    DataRow[] _dRows;
                    // Gets all earning records of this employee. The id is concatenated into the
                    // filter text, so it must be numeric.
                    _dRows = dtEmp.Select("EmployeeId=" + _EmpId);
                    DataRow[] _drLeaves = dtLeaves.Select("EmployeeId=" + _EmpId + " And MonthName='" + Month + "/" + Year.ToString().Substring(2, 2) + "'");
                    double _grossPay = 0;
                    double _basic = 0;
                    // DaysAbsent and DaysPres were filled by AddMusterRecordsToListview, and
                    // DaysPres already includes leave days. They are stored as LOPDays and
                    // NoOfDaysPaid and drive all proration below.
                    double _absentDays = Convert.ToDouble(dRow["DaysAbsent"].ToString());
                    double _presentDays = Convert.ToDouble(dRow["DaysPres"].ToString());
                    dr["LOPDays"] = _absentDays;
                    dr["NoOfDaysPaid"] = _presentDays;

                    dtTempMusterReportPrint.Rows.Add(dr);

                    // headIndex counts every earning head, matched or not, so SeqNo is the head's
                    // position in table 3, with gaps where the employee has no value.
                    int headIndex = 1;
                    foreach(DataRow drPay in dtSalaryHeads.Rows)
                    {
                        DataRow drEarn;
                        string _HeadName = drPay["HeadName"].ToString().ToLower();
                        double _eAmount = 0;
                        double _ePercentage=0  ;
                        // Heads are matched by name, ignoring case. Only the first matching record
                        // is used, because every path ends in a break.
                        if (_dRows != null && _dRows.Length > 0)
                        {
                            foreach (DataRow _drEmpRow in _dRows)
                            {
                                if (_drEmpRow["Earning"].ToString().ToLower() == _HeadName)
                                {
                                    _eAmount = Convert.ToDouble(_drEmpRow["Amount"].ToString());
                                    _ePercentage = Convert.ToDouble(_drEmpRow["Percent"].ToString());

                                    // A gross salary head is not an earning line. It is saved as
                                    // Type N with SeqNo 0 and the full monthly amount, and
                                    // _grossPay is reset to the prorated figure. Example: 31000
                                    // over 31 days with 20 paid days gives 20000. Earnings added
                                    // before this head are lost by the assignment, so head order
                                    // in table 3 matters.
                                    if (_HeadName.ToLower() == "gross salary")
                                    {
                                        drEarn = dtTempPaySlipEarningDeduction.NewRow();
                                        drEarn["EmpCode"] =  _EmpCode;
                                        drEarn["HeadName"] = _HeadName;
                                        drEarn["Amount"] = _eAmount;
                                        drEarn["Type"] = "N";
                                        drEarn["SeqNo"] = 0;
                                        dtTempPaySlipEarningDeduction.Rows.Add(drEarn);

                                        _EmpSalary = _eAmount;
                                        _grossPay = Math.Round(_EmpSalary / _totDaysinMonth * _presentDays, MidpointRounding.AwayFromZero);
                                        break;
                                    }
                                    double _finalAmount = 0;
                                    // _basic is only set once the basic head is reached, so a
                                    // percentage head that comes earlier in table 3 is computed on
                                    // 0.
                                    if (_HeadName.ToLower() == "basic")
                                    {
                                        _basic = _eAmount;
                                    }
                                    // A positive Percent makes the head a share of basic, rounded
                                    // half away from zero: basic 25000 at 12 percent gives 3000.
                                    // Otherwise the fixed Amount is used. Neither kind is prorated
                                    // by days here.
                                    if (_ePercentage > 0)
                                    {
                                        _finalAmount = Math.Round(_basic * _ePercentage / 100, MidpointRounding.AwayFromZero);
                                    }
                                    else
                                    {
                                        _finalAmount = _eAmount;
                                    }
                                    drEarn = dtTempPaySlipEarningDeduction.NewRow();

                                    drEarn["EmpCode"] = _EmpCode;
                                    drEarn["HeadName"] = _HeadName;
                                    drEarn["Amount"] = _finalAmount;
                                    drEarn["Type"] = "E";
                                    drEarn["SeqNo"] = headIndex;
                                    dtTempPaySlipEarningDeduction.Rows.Add(drEarn);
                                    // Each earning line adds to _grossPay, which then selects
                                    // deduction slabs and serves as the base for percentage
                                    // deductions.
                                    _grossPay += _finalAmount;
                                    break;
                                }
                                
                            }
                        }
                        headIndex++;
                    }
                    DataRow[] _dEmpDeduct;
                    // Builds the first day of the selected month as Year-Month-01, without
                    // zero-padding the month number.
                    string _selDeductRow = Year + "-" + Month + "-01";
                    string _strfilter = "EmployeeId=" + _EmpId;
                    _dEmpDeduct = dtEmpDeductions.Select(_strfilter);
                    // Only the first deduction row of the employee is checked. If it has a
                    // StartMonth, all of that employee's rows are narrowed to those whose
                    // StartMonth to EndMonth range contains the first of the selected month.
                    // Values wrapped in # are date literals in DataTable filter syntax.
                    if (_dEmpDeduct != null && _dEmpDeduct.Length > 0 && _dEmpDeduct[0]["StartMonth"].ToString() != "")
                    {
                        _strfilter = "EmployeeId=" + _EmpId + " and #" + _selDeductRow + "#>=StartMonth and #" + _selDeductRow + "#<=EndMonth";
                    }
                    // Re-selects with the narrowed filter, or with the plain EmployeeId filter
                    // when no StartMonth was found.
                    _dEmpDeduct = dtEmpDeductions.Select(_strfilter);

                    // Deduction SeqNo starts again at 1, so E and D rows are told apart only by
                    // Type.
                    headIndex = 1;
                    foreach (DataRow drDeduct in dtDeductions.Rows)
                    {
                        string _Deduction = drDeduct["DeductionHead"].ToString().ToLower();
                        double _perc =0 , _Amt =0 ,_finalAmt = 0;
                        //employee level
                        if (_dEmpDeduct != null && _dEmpDeduct.Length > 0 && _grossPay > 0)
                        {
                            // A deduction is charged only if the employee has a row for that head
                            // and _grossPay is positive. A D row is still written for every head,
                            // with 0 when nothing applies, so every employee gets one line per
                            // deduction head.
                            foreach (DataRow _drEmpDeductRow in _dEmpDeduct)
                            {
                                if (_drEmpDeductRow["Deduction"].ToString().ToLower() == _Deduction)
                                {
                                    _perc = Convert.ToDouble(_drEmpDeductRow["Percent"].ToString());
                                    _Amt = Convert.ToDouble(_drEmpDeductRow["Amount"].ToString());
                                    // Rules in order: a positive fixed Amount wins. Otherwise a
                                    // DeductionId of 3 or less uses the first matching slab from
                                    // table 4. Any other id takes Percent of _grossPay.
                                    if (_Amt > 0)
                                    {
                                        _finalAmt = _Amt;
                                        break;
                                    }
                                    if (int.Parse(drDeduct["DeductionId"].ToString()) <= 3)
                                    {
                                        // The slab must contain _grossPay, with both ends
                                        // included. Example: gross 15000 in a slab from 10001 to
                                        // 20000 with DedAmt 200 gives 200. With DedAmt 0 and
                                        // DedPerc 1.5 it gives 225.
                                        string _strfilterDeduction = "DeductionID=" + drDeduct["DeductionId"] + " AND " + _grossPay + " >=AmtFrom AND " + _grossPay + "<=AmtTo";
                                        DataRow[] drSlabRow =dtDeductionSlab.Select(_strfilterDeduction);
                                        if (drSlabRow != null && drSlabRow.Length > 0)
                                        {
                                            double _finalDedAmt = Convert.ToDouble(drSlabRow[0]["DedAmt"].ToString());
                                            double _finalDedPer = Convert.ToDouble(drSlabRow[0]["DedPerc"].ToString());
                                            if (_finalDedAmt > 0)
                                            {
                                                _finalAmt = _finalDedAmt;
                                                break;
                                            }
                                            _finalAmt = Math.Round(_grossPay * _finalDedPer / 100, MidpointRounding.AwayFromZero);
                                            break;
                                        }
                                        // When no slab matches, _finalAmt stays 0 and a zero line
                                        // is still written.
                                        break;
                                    }
                                    else
                                    {
                                        // Other ids use the employee's own Percent: gross 20000 at
                                        // 10 percent gives 2000.
                                        _finalAmt = Math.Round(_grossPay * _perc / 100, MidpointRounding.AwayFromZero);
                                        break;
                                    }
                                }
                            }
                        }
                        _Deductions += _finalAmt;


                        DataRow drDeductedData = dtTempPaySlipEarningDeduction.NewRow();
                        drDeductedData["EmpCode"] = _EmpCode;
                        drDeductedData["HeadName"] = _Deduction;
                        drDeductedData["Amount"] = _finalAmt;
                        drDeductedData["Type"] = "D";
                        drDeductedData["SeqNo"] = headIndex;
                        dtTempPaySlipEarningDeduction.Rows.Add(drDeductedData);
                        headIndex++;
                    }
                    if ((_grossPay - _Deductions) > 0)
                    {
                        Math.Round(_grossPay - _Deductions, MidpointRounding.AwayFromZero).ToString();
                    }
                    deptIndex++;
                }
            }
            // All employees are saved in one call, keyed by the month text Month/Year with no zero
            // padding. A non-empty return is taken as an error message and sent to the client in
            // place of the report.
            string _strerror = _capEmpDAL.SavePaySlipDetails(dtTempMusterReportPrint, dtTempPaySlipEarningDeduction, Month + "/" + Year, "");
            if (_strerror != "")
            {
                return _strerror;
            }

        }

        // From here the report is built from the saved payslips, so it shows the last save for the
        // month even when isDeleteExisting is false.
        StringBuilder sb = new StringBuilder();
        StringBuilder sbLeaves = new StringBuilder();

        StringBuilder sbHeader = new StringBuilder();

        StringBuilder sbRowByDept = new StringBuilder();

        StringBuilder sbTableStructure = new StringBuilder();
        StringBuilder sbHeadTotal = new StringBuilder();
        StringBuilder sbDeductionTotals = new StringBuilder();
        // Fixed-width container that scrolls sideways when the statement is wider than the page.
        sb.Append("<div id='tblReport' style='background-color:White;width:785px; overflow-x:auto; overflow-y:hidden;'>");
        string _strMonth = General.GetMonthName(Month, true);
        string _strStaffType = "";
        // 'T' and 'N' select the teaching and non-teaching titles. Any other value, such as an
        // empty string, gives the generic title.
        if (_strTorN == "T")
        {
           _strStaffType = "Teaching Staff - Salary Statement for the month of " + _strMonth + " " + Year;
        }
        else if (_strTorN == "N")
        {
           _strStaffType = "Non-Teaching Staff - Salary Statement for the month of " + _strMonth + " " + Year;
        }
        else
        {
           _strStaffType = "Salary Statement for the month of " + _strMonth + " " + Year;
        }

        // Read by position, judging by the columns used. Table 0 holds the payslip headers, with
        // PaySlipId, Department, EmpName, Designation, LopDays, NoOfDaysPaid, AccountNo and
        // EmployeeId. Table 1 holds the line items, table 2 the departments and table 3 the leave
        // figures.
        DataSet dsPaySlipEmployeesInformation = _capEmpDAL.getPaySlipDetails(Month + "/" + Year, DeptId);
        // If the DAL returns null or no tables, the header and row builders stay empty, and only
        // the signing block and buttons are returned.
        if (dsPaySlipEmployeesInformation != null && dsPaySlipEmployeesInformation.Tables.Count > 0)
        {
            sb.Append("<table width='100%' cellspacing='0'><tr><td>" + General.ReportHead("<u>" + _strStaffType + "</u>") + "</td></tr></table>");
            // Here the header row is wrapped in a thead and uses th cells, with a fixed table
            // height.
            sb.Append("<table width='100%' cellspacing='1' cellpadding='2' style='background-color:Gray;height:400px' id='tblsalarystatement'>");

            sbTableStructure.Append("<tr class='reportData1' style='background-color:White'>");

            sbHeader.Append("<thead>");
            sbHeader.Append("<tr style='background-color:White' class='reportHeading2'>");
            sbHeader.Append("<th valign='middle' align='left' rowspan='2'>SNO</th>");
            sbHeader.Append("<th valign='middle' align='left' rowspan='2'>NAME</th>");
            sbHeader.Append("<th valign='middle' align='left' rowspan='2'>DESIGNATION</th>");
            // Holds the colspan for the department banner rows. It grows as the header parts are
            // appended.
            int _totHeaderColSpan = 3;
            //------------------
            DataView dvEarnDeduct = dsPaySlipEmployeesInformation.Tables[1].DefaultView;
            // ToTable with distinct set to true collapses the line items to one row per HeadName,
            // Type and SeqNo, which gives the column set. A head saved under two different SeqNo
            // values would produce two columns.
            DataTable dtEarnDeduct = dvEarnDeduct.ToTable(true, "HeadName", "Type", "SeqNo");
            // Columns follow SeqNo, the order in which heads were saved.
            DataRow[] drEarnHeads = dtEarnDeduct.Select("Type='E'", "SeqNo ASC");
            DataRow[] drDeductHeads = dtEarnDeduct.Select("Type='D'", "SeqNo ASC"); 
            //------------------
            DataTable dtDepartments = dsPaySlipEmployeesInformation.Tables[2];
            // The distinct leave types across all employees become the sub-columns of both leave
            // groups.
            DataView dvLeaveHeads = dsPaySlipEmployeesInformation.Tables[3].DefaultView;
            DataTable dtLeaveHeads = dvLeaveHeads.ToTable(true, "Lid", "LName", "LSName");
            int _totLeaves = 0;
            if (dtLeaveHeads.Rows.Count > 0) _totLeaves = dtLeaveHeads.Rows.Count;
            //------------------

            sbHeader.Append("<th valign='middle' align='left' colspan='" + _totLeaves + "' >NO OF LEAVES AVAILED</th>");
            // Each leave group spans _totLeaves columns. The second header row puts one short name
            // under each.
            sbHeader.Append("<th valign='middle' align='left' colspan='" + _totLeaves + "'>LEAVES AT CREDIT</th>");
            _totHeaderColSpan += _totLeaves;
            sbHeader.Append("<th valign='middle' align='left' rowspan='2'>LOP DAYS</th>");
            sbHeader.Append("<th valign='middle' align='left' rowspan='2'>NO OF DAYS PAID</th>");
            _totHeaderColSpan += 2;

            // Grand totals by output column: each earning head, then gross, then each deduction
            // head, then LOP, total deductions and net pay. The extra 4 slots are for gross, LOP,
            // total deductions and net. Example: 3 earning and 2 deduction heads give 9 slots: 0
            // to 2 earnings, 3 gross, 4 and 5 deductions, 6 LOP, 7 total deductions, 8 net.
            double[] _totals = new double[drEarnHeads.Length + drDeductHeads.Length + 4];
            sbTableStructure.Append("<th colspan='13' >&nbsp;</th>");
            _totHeaderColSpan += 13;

            foreach (DataRow headRow in drEarnHeads)
            {
                sbHeader.Append("<th valign='middle' align='center' rowspan='2'>" + headRow["HeadName"].ToString().ToUpper() + "</th>");
                _totHeaderColSpan++;
            }

            sbHeader.Append("<th  align='right'  rowspan='2'>");
            sbHeader.Append("GROSS SALARY");
            sbHeader.Append("</th>"); 
            //===================
            _totHeaderColSpan++;
            foreach (DataRow headRow in drDeductHeads)
            {
                sbHeader.Append("<th valign='middle' align='center' rowspan='2'>" + headRow["HeadName"].ToString().ToUpper() + "</th>");
                sbDeductionTotals.Append("<td align='right'>"+dsPaySlipEmployeesInformation.Tables[1].Compute("SUM(Amount)", "HeadName='"+headRow["HeadName"].ToString()+"'")+"</td>");
                _totHeaderColSpan++;
            }
            // LOP, total deductions, net pay, bank account and signature follow the deduction
            // heads in every data row, in this same order.
            sbHeader.Append("<th valign='middle' align='left' rowspan='2'>LOP</th>");
            sbHeader.Append("<th  align='center' rowspan='2'>");
            sbHeader.Append("TOTAL DEDUCTIONS");
            sbHeader.Append("</th>");
            sbHeader.Append("<th  align='center' rowspan='2'>");
            sbHeader.Append("NET SALARY PAYBLE");
            sbHeader.Append("</th>");
            //===================
            sbHeader.Append("<th rowspan='2'>Bank A/C No.</th>");
            sbHeader.Append("<th rowspan='2'>Signature</th>");
            _totHeaderColSpan+= 5;
        //=======================================
            sbHeader.Append("</tr>");
            sbHeader.Append("</thead>");
            sbHeader.Append("<tr style='background-color:White' class='reportHeading2'>");
            
            // The leave short names are written twice, once under each group, in the same order
            // the data rows use.
            foreach (DataRow headRow in dtLeaveHeads.Rows)
            {
                sbHeader.Append("<td>" + headRow["LSName"].ToString() + "</td>");
            }

            foreach (DataRow headRow in dtLeaveHeads.Rows)
            {
                sbHeader.Append("<td>" + headRow["LSName"].ToString() + "</td>");
            }
            // With no leave types, one 0 cell stands in for each group, and the data rows do the
            // same so the columns stay lined up.
            if (_totLeaves == 0)
            {
                sbHeader.Append("<td>0</td>");
                sbHeader.Append("<td>0</td>");
            }
            sbHeader.Append("</tr>");

            // The serial number runs across all departments; it does not restart for each one.
            int _totRowsAdded = 1;
            // Departments come from table 2 in DAL order. Each gets a banner row even if it has no
            // employees on the saved payslips.
            foreach (DataRow dRowDept in dtDepartments.Rows)
            {
                sbRowByDept.Append("<tr class='reportData1' style='background-color:White'><td align='left' colspan='" + _totHeaderColSpan + "'><b>Department : " + dRowDept["DepartmentName"].ToString() + "</b></td></tr>");
                // Employees are matched to a department by DepartmentCode, compared with the
                // Department value saved from the muster row.
                DataRow[] drEmployees = dsPaySlipEmployeesInformation.Tables[0].Select("Department='" + dRowDept["DepartmentCode"].ToString() + "'");
                foreach (DataRow drEmp in drEmployees)
                {
                    // The earning and deduction items of this payslip, each sorted by SeqNo.
                    DataRow[] drEarnings = dsPaySlipEmployeesInformation.Tables[1].Select("PayslipId='" + drEmp["PaySlipId"].ToString() + "' AND Type='E'", "SeqNo ASC");
                    DataRow[] drDeductions = dsPaySlipEmployeesInformation.Tables[1].Select("PayslipId='" + drEmp["PaySlipId"].ToString() + "' AND Type='D'", "SeqNo ASC");
                    DataRow[] drNetPaySalary = dsPaySlipEmployeesInformation.Tables[1].Select("PayslipId='" + drEmp["PaySlipId"].ToString() + "' AND Type='N'");
                    // The employee's leave rows, matched to the columns by leave id. UL fills the
                    // availed group and AL the at-credit group.
                    DataRow[] employeeLeaves = dsPaySlipEmployeesInformation.Tables[3].Select("EmployeeId=" + drEmp["EmployeeId"].ToString());

                    double _totEarn = 0;
                    double _totDeduct = 0;
                    double _netPayable = 0;

                    sbRowByDept.Append("<tr class='reportData1' style='background-color:White'>");
                    sbRowByDept.Append("<td>");
                    sbRowByDept.Append(_totRowsAdded);
                    sbRowByDept.Append("</td>");

                    sbRowByDept.Append("<td align='left' nowrap='nowrap'>");
                    sbRowByDept.Append(drEmp["EmpName"].ToString());
                    sbRowByDept.Append("</td>");

                    sbRowByDept.Append("<td align='left' nowrap='nowrap'>");
                    sbRowByDept.Append(drEmp["Designation"].ToString());
                    sbRowByDept.Append("</td>");

                    bool foundRec = false;

                    // For each leave type column, the first matching record is written, or a blank
                    // cell. Every row therefore has exactly _totLeaves cells per group, matching
                    // the header.
                    foreach (DataRow dRowLeaveHeading in dtLeaveHeads.Rows)
                    {
                        foundRec = false;
                        foreach (DataRow dRowLeaves in employeeLeaves)
                        {
                            if (dRowLeaves["LId"].ToString() == dRowLeaveHeading["Lid"].ToString())
                            {
                                sbRowByDept.Append("<td>" + dRowLeaves["UL"].ToString() + "</td>");
                                foundRec = true;
                                break;
                            }
                        }
                        if (foundRec == false)
                        {
                            sbRowByDept.Append("<td>&nbsp;</td>");
                        }
                    }
                    foreach (DataRow dRowLeaveHeading in dtLeaveHeads.Rows)
                    {
                        foundRec = false;
                        foreach (DataRow dRowLeaves in employeeLeaves)
                        {
                            if (dRowLeaves["LId"].ToString() == dRowLeaveHeading["Lid"].ToString())
                            {
                                sbRowByDept.Append("<td>" + dRowLeaves["AL"].ToString() + "</td>");
                                foundRec = true;
                                break;
                            }
                        }
                        if (foundRec == false)
                        {
                            sbRowByDept.Append("<td>&nbsp;</td>");
                        }
                    }
                    if (_totLeaves == 0)
                    {
                        sbRowByDept.Append("<td>0</td>");
                        sbRowByDept.Append("<td>0</td>");
                    }
                    // These are the DaysAbsent and DaysPres values saved by the muster step.
                    // double.Parse throws if either is empty.
                    double _ltDays = double.Parse(drEmp["LopDays"].ToString());
                    double _NoOfDays = double.Parse(drEmp["NoOfDaysPaid"].ToString());

                    sbRowByDept.Append("<td align='center' nowrap='nowrap'>");
                    sbRowByDept.Append(_ltDays);
                    sbRowByDept.Append("</td>");

                    sbRowByDept.Append("<td align='center' nowrap='nowrap'>");
                    sbRowByDept.Append(_NoOfDays);
                    sbRowByDept.Append("</td>");

                    // Walks the _totals slots in the same order as the cells being written.
                    int _totEarningsColumn = 0;
                    // Looks each earning column up by HeadName, ignoring case. Columns are read by
                    // position: column 1 is compared with the head name and column 2 is read as
                    // the amount, so table 1 must keep that column order. A missing item prints 0
                    // and adds nothing.
                    foreach (DataRow headRow in drEarnHeads)
                    {
                        foundRec = false;
                        for (int deptRows = 0; deptRows < drEarnings.Length; deptRows++)
                        {
                            if (headRow["HeadName"].ToString().ToUpper() == drEarnings[deptRows][1].ToString().ToUpper())
                            {
                                double _amt = Convert.ToDouble(drEarnings[deptRows][2].ToString());

                                sbRowByDept.Append("<td align='right'>");
                                // The format #.00 drops a leading zero, so 0.5 prints as .50 and 0
                                // prints as .00.
                                sbRowByDept.Append(_amt.ToString("#.00"));
                                sbRowByDept.Append("</td>");
                                _totEarn += _amt;
                                _totals[_totEarningsColumn] += _amt;
                                foundRec = true;
                                break;
                            }
                        }
                        if (foundRec == false)
                        {
                            sbRowByDept.Append("<td>0</td>");
                        }
                        _totEarningsColumn++;
                    }

                    // LOP is the day rate of total earnings times the LOP days: 31000 over 31 days
                    // with 2 LOP days gives 2000. When no days were paid, all of the earnings
                    // count as LOP.
                    double _finalAmount = 0;
                    if (_NoOfDays > 0)
                    {
                        _finalAmount = Math.Round(_totEarn / _totDaysinMonth * _ltDays, MidpointRounding.AwayFromZero);
                    }
                    else
                    {
                        _finalAmount = _totEarn;
                    }

                    sbRowByDept.Append("<td align='right' >");
                    sbRowByDept.Append(_totEarn.ToString("#.00"));
                    sbRowByDept.Append("</td>");

                    // The gross total goes into the slot just after the earning heads.
                    _totals[_totEarningsColumn] += _totEarn;

                    // The index moves on before each deduction cell, so deductions start right
                    // after the gross slot.
                    foreach (DataRow headRow in drDeductHeads)
                    {
                        _totEarningsColumn++;
                        foundRec = false;
                        for (int deptRows = 0; deptRows < drDeductions.Length; deptRows++)
                        {
                            if (headRow["HeadName"].ToString().ToUpper() == drDeductions[deptRows][1].ToString().ToUpper())
                            {
                                double _amt = 0;
                                // Deductions are shown and counted only when some days were paid.
                                // With no paid days each one shows 0, LOP equals full earnings,
                                // and net pay ends at 0.
                                if (_NoOfDays > 0)
                                {
                                    _amt = Convert.ToDouble(drDeductions[deptRows][2].ToString());
                                }
                                sbRowByDept.Append("<td align='right'>");
                                // Padded on the left to 8 characters with non-breaking spaces.
                                // Default number formatting is used here, so decimals are not
                                // fixed at two places.
                                sbRowByDept.Append(_amt.ToString().PadLeft(8, '~').Replace("~", "&nbsp;"));
                                sbRowByDept.Append("</td>");
                                _totDeduct += _amt;
                                _totals[_totEarningsColumn] += _amt;
                                foundRec = true;
                                break;
                            }
                        }
                        if (foundRec == false)
                        {
                            sbRowByDept.Append("<td>0</td>");
                        }
                    }
                    _totEarningsColumn++;

                    _totals[_totEarningsColumn] +=_finalAmount;

                    sbRowByDept.Append("<td align='right' nowrap='nowrap'>");
                    sbRowByDept.Append(_finalAmount);
                    sbRowByDept.Append("</td>");
                    // LOP joins total deductions after its own slot has been credited.
                    _totDeduct += _finalAmount;

                    _totEarningsColumn++;
                    _totals[_totEarningsColumn] += _totDeduct;

                    sbRowByDept.Append("<td align='right'>");
                    sbRowByDept.Append(_totDeduct.ToString().PadLeft(10, '~').Replace("~", "&nbsp;"));
                    sbRowByDept.Append("</td>");
                    // Net pay is earnings minus deductions, left at 0 when deductions reach or
                    // pass earnings. Example: 31000 earnings, 2000 LOP and 1800 other deductions
                    // give 27200.
                    if (_totEarn > _totDeduct)
                    {
                        _netPayable = _totEarn - _totDeduct;
                    }

                    _totEarningsColumn++;
                    _totals[_totEarningsColumn] += _netPayable;

                    sbRowByDept.Append("<td align='right'>");
                    sbRowByDept.Append(_netPayable.ToString("#.00"));
                    sbRowByDept.Append("</td>");

                    // The bank account, then an empty cell left for a handwritten signature.
                    sbRowByDept.Append("<td>" + drEmp["AccountNo"].ToString() + "</td>");
                    sbRowByDept.Append("<td>&nbsp;</td>");
                    sbRowByDept.Append("</tr>");


                    _totRowsAdded++;
                }
            }

            // The Grand Total label spans SNO, name, designation, both leave groups, LOP days and
            // days paid, so the _totals cells sit under the money columns. With 2 leave types it
            // spans 9 columns.
            int _colCounts = 5;
            _colCounts += _totLeaves * 2;

            sbRowByDept.Append("<tr class='reportHeading1' style='background-color:White'><td colspan='" + _colCounts + "' align='right'>Grand Total</td>");

            for(int counts=0;counts<_totals.Length;counts++)
            {
                sbRowByDept.Append("<td align='right'>" + _totals[counts].ToString("#.00") + "</td>");
            }
            // Two blank cells under the bank account and signature columns close the total row.
            sbRowByDept.Append("<td colspan='2'>&nbsp;</td></tr>");

            // The closing tag is part of the row text, so it ends up after both the header and the
            // rows once they are appended to sb below.
            sbRowByDept.Append("</table></br>");

        }

        // The header and rows are appended only now, after the table opening added inside the if
        // block. When the DAL returned nothing, both are empty.
        sb.Append(sbHeader.ToString());
        sb.Append(sbRowByDept.ToString());
        sb.Append("<table width='100%' style='background-color:White' border='0'>");
        sb.Append("<tr><td colspan='4' style='height:30px'>&nbsp;</td></tr>");
        // The signing strip is always added, even when there is no data.
        sb.Append("<tr class='reportHeading1'><td style='width:25%'>Prepared By</td><td style='width:25%' align='left'>Accountant</td>");
        sb.Append("<td style='width:25%' align='center'>Principal</td>");
        sb.Append("<td align='right'>Secretary</td>");
        sb.Append("</table>");
        sb.Append("</div><br />");
        // Ends with the HTML returned by General.AppendUtilityButtons.
        sb.Append(General.AppendUtilityButtons(true, ""));
        return sb.ToString();
    }

    /// <summary>
    /// Does the same rebuild-and-save steps as GenerateSalary_Old, with the real month length as
    /// the day divisor and percentage earnings on basic alone. Its output differs only in using td
    /// header cells without a thead and no fixed table height.
    /// </summary>
    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string GenerateSalary_WithoutAGP(int Year, int Month, string DeptId, string DeptName, string EmpId, string EmpName, string _strTorN, string deptIds, string deptNames, bool AllowPrint, bool isDeleteExisting)
    {
        // Same session check as the other salary methods: without LevelId only the refusal text
        // comes back.
        if (Session["LevelId"] == null) return "Not an authorized user";
        TextInfo txtinfo = new CultureInfo("en-US", false).TextInfo;

        DateTime prefDt = Convert.ToDateTime(General.ConvertUTCTimeToIndianTime().ToString("MM/yyyy"));
        DateTime selDate = Convert.ToDateTime(Month + "/" + Year);

        // Calendar length again. A 28-day month with 28 paid days prorates the gross-salary head
        // to its full amount.
        int _totDaysinMonth = DateTime.DaysInMonth(Year, Month);

        CAPEmpDAL _capEmpDAL = new CAPEmpDAL();
        if (isDeleteExisting == true)
        {
            // Rebuilds _dtUsers. An EmpId above zero narrows the muster to one employee, and the
            // loop below goes through whatever rows _dtUsers then holds.
            ShowMusterReport(Year, Month, int.Parse(DeptId), int.Parse(EmpId), _strTorN);
            DataTable dtTempMusterReportPrint = new DataTable();
            dtTempMusterReportPrint.Columns.Add("EmpCode", typeof(string));
            dtTempMusterReportPrint.Columns.Add("EmpName", typeof(string));
            dtTempMusterReportPrint.Columns.Add("EmpType", typeof(string));
            dtTempMusterReportPrint.Columns.Add("Department", typeof(string));
            dtTempMusterReportPrint.Columns.Add("DOJ", typeof(string));
            dtTempMusterReportPrint.Columns.Add("Designation", typeof(string));
            dtTempMusterReportPrint.Columns.Add("LOPDays", typeof(double));
            dtTempMusterReportPrint.Columns.Add("NoOfDaysPaid", typeof(double));

            DataTable dtTempPaySlipEarningDeduction = new DataTable();
            dtTempPaySlipEarningDeduction.Columns.Add("EmpCode", typeof(string));
            dtTempPaySlipEarningDeduction.Columns.Add("HeadName", typeof(string));
            dtTempPaySlipEarningDeduction.Columns.Add("Amount", typeof(string));
            dtTempPaySlipEarningDeduction.Columns.Add("Type", typeof(string));
            dtTempPaySlipEarningDeduction.Columns.Add("SeqNo", typeof(int));

            DataTable dtEmp = new DataTable();
            DataTable dtEmpDeductions = new DataTable();
            DataTable dtLeaves = new DataTable();
            DataTable dtSalaryHeads = new DataTable();
            DataTable dtDeductionSlab = new DataTable();
            DataTable dtDeductions = new DataTable();
            DataTable dtAdditionalHolidays = new DataTable();
            DataTable dtIndividualHolidays = new DataTable();

            string strMonthName = General.GetMonthName(Month, true);

            DataSet dsEmpEarnings = _capEmpDAL.getPayslipHeadAmountByEmployee();

            dtEmp = dsEmpEarnings.Tables[0];
            dtEmpDeductions = dsEmpEarnings.Tables[1];
            dtLeaves = dsEmpEarnings.Tables[2];
            dtSalaryHeads = dsEmpEarnings.Tables[3];
            dtDeductionSlab = dsEmpEarnings.Tables[4];
            dtDeductions = dsEmpEarnings.Tables[5];
            dtAdditionalHolidays = dsEmpEarnings.Tables[6];
            dtIndividualHolidays = dsEmpEarnings.Tables[7];

            string[] _depts = deptIds.Split(',');
            string[] _deptNames = deptNames.Split(',');
            int deptIndex = 1;
            int _totEarningsRows = dtSalaryHeads.Rows.Count;
            int _totDeductionsRows = dtDeductions.Rows.Count;

            if (_dtUsers.Rows.Count > 0)
            {
                DataRow dr = null;
                foreach (DataRow dRow in _dtUsers.Rows)
                {
                    dr = dtTempMusterReportPrint.NewRow();
                    double _EmpSalary = 0;
                    double _Deductions = 0;
                    string _EmpId = EmpId;
                    string _EmpCode = "";

                    // A single-employee run writes an empty EmpCode on every line item, because
                    // _EmpCode is set only in this branch.
                    if (Convert.ToInt16(EmpId) <= 0)
                    {
                        _EmpId= dRow["EmployeeId"].ToString();
                        _EmpCode = dRow["EmployeeCode"].ToString();
                        String _EmpName = dRow["EmployeeName"].ToString().PadRight(23, '~').Replace("~", "&nbsp;");
                        dr["EmpCode"] = _EmpCode;
                        dr["EmpName"] = dRow["EmployeeName"].ToString();
                        dr["EmpType"] = dRow["EmployeeType"].ToString();
                        dr["Department"] = dRow["DepartmentCode"].ToString();
                        dr["DOJ"] = dRow["DOJ"].ToString();
                        dr["Designation"] = dRow["Designation"].ToString();
                    }

                    DataRow[] _dRows;
                    _dRows = dtEmp.Select("EmployeeId=" + _EmpId);
                    DataRow[] _drLeaves = dtLeaves.Select("EmployeeId=" + _EmpId + " And MonthName='" + Month + "/" + Year.ToString().Substring(2, 2) + "'");
                    double _grossPay = 0;
                    double _basic = 0;
                    double _absentDays = Convert.ToDouble(dRow["DaysAbsent"].ToString());
                    double _presentDays = Convert.ToDouble(dRow["DaysPres"].ToString());
                    dr["LOPDays"] = _absentDays;
                    dr["NoOfDaysPaid"] = _presentDays;

                    dtTempMusterReportPrint.Rows.Add(dr);

                    int headIndex = 1;
                    foreach(DataRow drPay in dtSalaryHeads.Rows)
                    {
                        DataRow drEarn;
                        string _HeadName = drPay["HeadName"].ToString().ToLower();
                        double _eAmount = 0;
                        double _ePercentage=0  ;
                        if (_dRows != null && _dRows.Length > 0)
                        {
                            foreach (DataRow _drEmpRow in _dRows)
                            {
                                if (_drEmpRow["Earning"].ToString().ToLower() == _HeadName)
                                {
                                    _eAmount = Convert.ToDouble(_drEmpRow["Amount"].ToString());
                                    _ePercentage = Convert.ToDouble(_drEmpRow["Percent"].ToString());

                                    // With the calendar divisor, a gross-salary amount of 28000 in
                                    // a 28-day month with 14 paid days gives 14000.
                                    if (_HeadName.ToLower() == "gross salary")
                                    {
                                        drEarn = dtTempPaySlipEarningDeduction.NewRow();
                                        drEarn["EmpCode"] =  _EmpCode;
                                        drEarn["HeadName"] = _HeadName;
                                        drEarn["Amount"] = _eAmount;
                                        drEarn["Type"] = "N";
                                        drEarn["SeqNo"] = 0;
                                        dtTempPaySlipEarningDeduction.Rows.Add(drEarn);

                                        _EmpSalary = _eAmount;
                                        _grossPay = Math.Round(_EmpSalary / _totDaysinMonth * _presentDays, MidpointRounding.AwayFromZero);
                                        break;
                                    }
                                    double _finalAmount = 0;
                                    if (_HeadName.ToLower() == "basic")
                                    {
                                        _basic = _eAmount;
                                    }
                                    if (_ePercentage > 0)
                                    {
                                        // Percentage heads use _basic alone: basic 30000 at 8
                                        // percent gives 2400. An AGP head, if one exists, is
                                        // treated as an ordinary fixed head in this variant.
                                        _finalAmount = Math.Round(_basic * _ePercentage / 100, MidpointRounding.AwayFromZero);
                                    }
                                    else
                                    {
                                        _finalAmount = _eAmount;
                                    }
                                    drEarn = dtTempPaySlipEarningDeduction.NewRow();

                                    drEarn["EmpCode"] = _EmpCode;
                                    drEarn["HeadName"] = _HeadName;
                                    drEarn["Amount"] = _finalAmount;
                                    drEarn["Type"] = "E";
                                    drEarn["SeqNo"] = headIndex;
                                    dtTempPaySlipEarningDeduction.Rows.Add(drEarn);
                                    _grossPay += _finalAmount;
                                    break;
                                }
                                
                            }
                        }
                        headIndex++;
                    }
                    DataRow[] _dEmpDeduct;
                    string _selDeductRow = Year + "-" + Month + "-01";
                    string _strfilter = "EmployeeId=" + _EmpId;
                    _dEmpDeduct = dtEmpDeductions.Select(_strfilter);
                    if (_dEmpDeduct != null && _dEmpDeduct.Length > 0 && _dEmpDeduct[0]["StartMonth"].ToString() != "")
                    {
                        _strfilter = "EmployeeId=" + _EmpId + " and #" + _selDeductRow + "#>=StartMonth and #" + _selDeductRow + "#<=EndMonth";
                    }
                    _dEmpDeduct = dtEmpDeductions.Select(_strfilter);

                    headIndex = 1;
                    foreach (DataRow drDeduct in dtDeductions.Rows)
                    {
                        string _Deduction = drDeduct["DeductionHead"].ToString().ToLower();
                        double _perc =0 , _Amt =0 ,_finalAmt = 0;
                        //employee level
                        if (_dEmpDeduct != null && _dEmpDeduct.Length > 0 && _grossPay > 0)
                        {
                            foreach (DataRow _drEmpDeductRow in _dEmpDeduct)
                            {
                                if (_drEmpDeductRow["Deduction"].ToString().ToLower() == _Deduction)
                                {
                                    _perc = Convert.ToDouble(_drEmpDeductRow["Percent"].ToString());
                                    _Amt = Convert.ToDouble(_drEmpDeductRow["Amount"].ToString());
                                    // A positive fixed Amount on the employee's row is charged as
                                    // it is, whatever the gross or Percent: Amount 500 yields 500.
                                    if (_Amt > 0)
                                    {
                                        _finalAmt = _Amt;
                                        break;
                                    }
                                    if (int.Parse(drDeduct["DeductionId"].ToString()) <= 3)
                                    {
                                        // If several slabs contain the gross, the first row Select
                                        // returns is used.
                                        string _strfilterDeduction = "DeductionID=" + drDeduct["DeductionId"] + " AND " + _grossPay + " >=AmtFrom AND " + _grossPay + "<=AmtTo";
                                        DataRow[] drSlabRow =dtDeductionSlab.Select(_strfilterDeduction);
                                        if (drSlabRow != null && drSlabRow.Length > 0)
                                        {
                                            double _finalDedAmt = Convert.ToDouble(drSlabRow[0]["DedAmt"].ToString());
                                            double _finalDedPer = Convert.ToDouble(drSlabRow[0]["DedPerc"].ToString());
                                            if (_finalDedAmt > 0)
                                            {
                                                _finalAmt = _finalDedAmt;
                                                break;
                                            }
                                            _finalAmt = Math.Round(_grossPay * _finalDedPer / 100, MidpointRounding.AwayFromZero);
                                            break;
                                        }
                                        break;
                                    }
                                    else
                                    {
                                        _finalAmt = Math.Round(_grossPay * _perc / 100, MidpointRounding.AwayFromZero);
                                        break;
                                    }
                                }
                            }
                        }
                        _Deductions += _finalAmt;


                        DataRow drDeductedData = dtTempPaySlipEarningDeduction.NewRow();
                        drDeductedData["EmpCode"] = _EmpCode;
                        drDeductedData["HeadName"] = _Deduction;
                        drDeductedData["Amount"] = _finalAmt;
                        drDeductedData["Type"] = "D";
                        drDeductedData["SeqNo"] = headIndex;
                        dtTempPaySlipEarningDeduction.Rows.Add(drDeductedData);
                        headIndex++;
                    }
                    if ((_grossPay - _Deductions) > 0)
                    {
                        Math.Round(_grossPay - _Deductions, MidpointRounding.AwayFromZero).ToString();
                    }
                    deptIndex++;
                }
            }
            // Saving happens once, after the loop. An exception while building any employee leaves
            // the method before anything reaches the DAL.
            string _strerror = _capEmpDAL.SavePaySlipDetails(dtTempMusterReportPrint, dtTempPaySlipEarningDeduction, Month + "/" + Year, "");
            if (_strerror != "")
            {
                return _strerror;
            }

        }

        StringBuilder sb = new StringBuilder();
        StringBuilder sbLeaves = new StringBuilder();

        StringBuilder sbHeader = new StringBuilder();

        StringBuilder sbRowByDept = new StringBuilder();

        StringBuilder sbTableStructure = new StringBuilder();
        StringBuilder sbHeadTotal = new StringBuilder();
        StringBuilder sbDeductionTotals = new StringBuilder();
        sb.Append("<div id='tblReport' style='background-color:White;width:785px; overflow-x:auto; overflow-y:hidden;'>");
        string _strMonth = General.GetMonthName(Month, true);
        string _strStaffType = "";
        if (_strTorN == "T")
        {
           _strStaffType = "Teaching Staff - Salary Statement for the month of " + _strMonth + " " + Year;
        }
        else if (_strTorN == "N")
        {
           _strStaffType = "Non-Teaching Staff - Salary Statement for the month of " + _strMonth + " " + Year;
        }
        else
        {
           _strStaffType = "Salary Statement for the month of " + _strMonth + " " + Year;
        }

        // DeptId goes to the DAL as text, and -All- has value 0.
        DataSet dsPaySlipEmployeesInformation = _capEmpDAL.getPaySlipDetails(Month + "/" + Year, DeptId);
        if (dsPaySlipEmployeesInformation != null && dsPaySlipEmployeesInformation.Tables.Count > 0)
        {
            sb.Append("<table width='100%' cellspacing='0'><tr><td>" + General.ReportHead("<u>" + _strStaffType + "</u>") + "</td></tr></table>");
            // A plain table: no thead, and the header cells are td elements in reportHeading2
            // rows.
            sb.Append("<table width='100%' cellspacing='1' cellpadding='2' style='background-color:Gray' >");

            sbTableStructure.Append("<tr class='reportData1' style='background-color:White'>");

            sbHeader.Append("<tr style='background-color:White' class='reportHeading2'>");
            sbHeader.Append("<td valign='middle' align='left' rowspan='2'>SNO</td>");
            sbHeader.Append("<td valign='middle' align='left' rowspan='2'>NAME</td>");
            sbHeader.Append("<td valign='middle' align='left' rowspan='2'>DESIGNATION</td>");
            int _totHeaderColSpan = 3;
            //------------------
            DataView dvEarnDeduct = dsPaySlipEmployeesInformation.Tables[1].DefaultView;
            DataTable dtEarnDeduct = dvEarnDeduct.ToTable(true, "HeadName", "Type", "SeqNo");
            DataRow[] drEarnHeads = dtEarnDeduct.Select("Type='E'", "SeqNo ASC");
            DataRow[] drDeductHeads = dtEarnDeduct.Select("Type='D'", "SeqNo ASC"); 
            //------------------
            DataTable dtDepartments = dsPaySlipEmployeesInformation.Tables[2];
            DataView dvLeaveHeads = dsPaySlipEmployeesInformation.Tables[3].DefaultView;
            DataTable dtLeaveHeads = dvLeaveHeads.ToTable(true, "Lid", "LName", "LSName");
            int _totLeaves = 0;
            if (dtLeaveHeads.Rows.Count > 0) _totLeaves = dtLeaveHeads.Rows.Count;
            //------------------

            sbHeader.Append("<td valign='middle' align='left' colspan='" + _totLeaves + "' >NO OF LEAVES AVAILED</td>");
            sbHeader.Append("<td valign='middle' align='left' colspan='" + _totLeaves + "'>LEAVES AT CREDIT</td>");
            _totHeaderColSpan += _totLeaves;
            sbHeader.Append("<td valign='middle' align='left' rowspan='2'>LOP DAYS</td>");
            sbHeader.Append("<td valign='middle' align='left' rowspan='2'>NO OF DAYS PAID</td>");
            _totHeaderColSpan += 2;

            double[] _totals = new double[drEarnHeads.Length + drDeductHeads.Length + 4];
            sbTableStructure.Append("<td colspan='13' >&nbsp;</td>");
            _totHeaderColSpan += 13;

            foreach (DataRow headRow in drEarnHeads)
            {
                sbHeader.Append("<td valign='middle' align='center' rowspan='2'>" + headRow["HeadName"].ToString().ToUpper() + "</td>");
                _totHeaderColSpan++;
            }

            sbHeader.Append("<td  align='right'  rowspan='2'>");
            sbHeader.Append("GROSS SALARY");
            sbHeader.Append("</td>"); 
            //===================
            _totHeaderColSpan++;
            foreach (DataRow headRow in drDeductHeads)
            {
                sbHeader.Append("<td valign='middle' align='center' rowspan='2'>" + headRow["HeadName"].ToString().ToUpper() + "</td>");
                sbDeductionTotals.Append("<td align='right'>"+dsPaySlipEmployeesInformation.Tables[1].Compute("SUM(Amount)", "HeadName='"+headRow["HeadName"].ToString()+"'")+"</td>");
                _totHeaderColSpan++;
            }
            sbHeader.Append("<td valign='middle' align='left' rowspan='2'>LOP</td>");
            sbHeader.Append("<td  align='center' rowspan='2'>");
            sbHeader.Append("TOTAL DEDUCTIONS");
            sbHeader.Append("</td>");
            sbHeader.Append("<td  align='center' rowspan='2'>");
            sbHeader.Append("NET SALARY PAYBLE");
            sbHeader.Append("</td>");
            //===================
            sbHeader.Append("<td rowspan='2'>Bank A/C No.</td>");
            sbHeader.Append("<td rowspan='2'>Signature</td>");
            _totHeaderColSpan+= 5;
        //=======================================
            sbHeader.Append("</tr>");
            // The second header row holds only the leave short names, because every other header
            // cell above spans two rows.
            sbHeader.Append("<tr style='background-color:White' class='reportHeading2'>");
            
            foreach (DataRow headRow in dtLeaveHeads.Rows)
            {
                sbHeader.Append("<td>" + headRow["LSName"].ToString() + "</td>");
            }

            foreach (DataRow headRow in dtLeaveHeads.Rows)
            {
                sbHeader.Append("<td>" + headRow["LSName"].ToString() + "</td>");
            }
            if (_totLeaves == 0)
            {
                sbHeader.Append("<td>0</td>");
                sbHeader.Append("<td>0</td>");
            }
            sbHeader.Append("</tr>");

            int _totRowsAdded = 1;
            foreach (DataRow dRowDept in dtDepartments.Rows)
            {
                // The banner spans _totHeaderColSpan columns. Every department in table 2 gets
                // one, even with no employees.
                sbRowByDept.Append("<tr class='reportData1' style='background-color:White'><td align='left' colspan='" + _totHeaderColSpan + "'><b>Department : " + dRowDept["DepartmentName"].ToString() + "</b></td></tr>");
                DataRow[] drEmployees = dsPaySlipEmployeesInformation.Tables[0].Select("Department='" + dRowDept["DepartmentCode"].ToString() + "'");
                foreach (DataRow drEmp in drEmployees)
                {
                    DataRow[] drEarnings = dsPaySlipEmployeesInformation.Tables[1].Select("PayslipId='" + drEmp["PaySlipId"].ToString() + "' AND Type='E'", "SeqNo ASC");
                    DataRow[] drDeductions = dsPaySlipEmployeesInformation.Tables[1].Select("PayslipId='" + drEmp["PaySlipId"].ToString() + "' AND Type='D'", "SeqNo ASC");
                    DataRow[] drNetPaySalary = dsPaySlipEmployeesInformation.Tables[1].Select("PayslipId='" + drEmp["PaySlipId"].ToString() + "' AND Type='N'");
                    DataRow[] employeeLeaves = dsPaySlipEmployeesInformation.Tables[3].Select("EmployeeId=" + drEmp["EmployeeId"].ToString());

                    double _totEarn = 0;
                    double _totDeduct = 0;
                    double _netPayable = 0;

                    sbRowByDept.Append("<tr class='reportData1' style='background-color:White'>");
                    sbRowByDept.Append("<td>");
                    sbRowByDept.Append(_totRowsAdded);
                    sbRowByDept.Append("</td>");

                    sbRowByDept.Append("<td align='left' nowrap='nowrap'>");
                    sbRowByDept.Append(drEmp["EmpName"].ToString());
                    sbRowByDept.Append("</td>");

                    sbRowByDept.Append("<td align='left' nowrap='nowrap'>");
                    sbRowByDept.Append(drEmp["Designation"].ToString());
                    sbRowByDept.Append("</td>");

                    bool foundRec = false;

                    foreach (DataRow dRowLeaveHeading in dtLeaveHeads.Rows)
                    {
                        foundRec = false;
                        foreach (DataRow dRowLeaves in employeeLeaves)
                        {
                            if (dRowLeaves["LId"].ToString() == dRowLeaveHeading["Lid"].ToString())
                            {
                                sbRowByDept.Append("<td>" + dRowLeaves["UL"].ToString() + "</td>");
                                foundRec = true;
                                break;
                            }
                        }
                        if (foundRec == false)
                        {
                            sbRowByDept.Append("<td>&nbsp;</td>");
                        }
                    }
                    foreach (DataRow dRowLeaveHeading in dtLeaveHeads.Rows)
                    {
                        foundRec = false;
                        foreach (DataRow dRowLeaves in employeeLeaves)
                        {
                            if (dRowLeaves["LId"].ToString() == dRowLeaveHeading["Lid"].ToString())
                            {
                                sbRowByDept.Append("<td>" + dRowLeaves["AL"].ToString() + "</td>");
                                foundRec = true;
                                break;
                            }
                        }
                        if (foundRec == false)
                        {
                            sbRowByDept.Append("<td>&nbsp;</td>");
                        }
                    }
                    if (_totLeaves == 0)
                    {
                        sbRowByDept.Append("<td>0</td>");
                        sbRowByDept.Append("<td>0</td>");
                    }
                    double _ltDays = double.Parse(drEmp["LopDays"].ToString());
                    double _NoOfDays = double.Parse(drEmp["NoOfDaysPaid"].ToString());

                    sbRowByDept.Append("<td align='center' nowrap='nowrap'>");
                    sbRowByDept.Append(_ltDays);
                    sbRowByDept.Append("</td>");

                    sbRowByDept.Append("<td align='center' nowrap='nowrap'>");
                    sbRowByDept.Append(_NoOfDays);
                    sbRowByDept.Append("</td>");

                    int _totEarningsColumn = 0;
                    foreach (DataRow headRow in drEarnHeads)
                    {
                        foundRec = false;
                        for (int deptRows = 0; deptRows < drEarnings.Length; deptRows++)
                        {
                            if (headRow["HeadName"].ToString().ToUpper() == drEarnings[deptRows][1].ToString().ToUpper())
                            {
                                double _amt = Convert.ToDouble(drEarnings[deptRows][2].ToString());

                                sbRowByDept.Append("<td align='right'>");
                                sbRowByDept.Append(_amt.ToString("#.00"));
                                sbRowByDept.Append("</td>");
                                _totEarn += _amt;
                                _totals[_totEarningsColumn] += _amt;
                                foundRec = true;
                                break;
                            }
                        }
                        if (foundRec == false)
                        {
                            sbRowByDept.Append("<td>0</td>");
                        }
                        _totEarningsColumn++;
                    }

                    double _finalAmount = 0;
                    // With the calendar divisor, 29000 earnings in a 29-day month with 1 LOP day
                    // give an LOP of 1000.
                    if (_NoOfDays > 0)
                    {
                        _finalAmount = Math.Round(_totEarn / _totDaysinMonth * _ltDays, MidpointRounding.AwayFromZero);
                    }
                    else
                    {
                        _finalAmount = _totEarn;
                    }

                    sbRowByDept.Append("<td align='right' >");
                    sbRowByDept.Append(_totEarn.ToString("#.00"));
                    sbRowByDept.Append("</td>");

                    _totals[_totEarningsColumn] += _totEarn;

                    foreach (DataRow headRow in drDeductHeads)
                    {
                        _totEarningsColumn++;
                        foundRec = false;
                        for (int deptRows = 0; deptRows < drDeductions.Length; deptRows++)
                        {
                            if (headRow["HeadName"].ToString().ToUpper() == drDeductions[deptRows][1].ToString().ToUpper())
                            {
                                double _amt = 0;
                                // With no paid days each deduction cell shows 0, so the LOP cell
                                // carries the whole of the earnings.
                                if (_NoOfDays > 0)
                                {
                                    _amt = Convert.ToDouble(drDeductions[deptRows][2].ToString());
                                }
                                sbRowByDept.Append("<td align='right'>");
                                sbRowByDept.Append(_amt.ToString().PadLeft(8, '~').Replace("~", "&nbsp;"));
                                sbRowByDept.Append("</td>");
                                _totDeduct += _amt;
                                _totals[_totEarningsColumn] += _amt;
                                foundRec = true;
                                break;
                            }
                        }
                        if (foundRec == false)
                        {
                            sbRowByDept.Append("<td>0</td>");
                        }
                    }
                    _totEarningsColumn++;

                    _totals[_totEarningsColumn] +=_finalAmount;

                    sbRowByDept.Append("<td align='right' nowrap='nowrap'>");
                    sbRowByDept.Append(_finalAmount);
                    sbRowByDept.Append("</td>");
                    _totDeduct += _finalAmount;

                    _totEarningsColumn++;
                    _totals[_totEarningsColumn] += _totDeduct;

                    sbRowByDept.Append("<td align='right'>");
                    sbRowByDept.Append(_totDeduct.ToString().PadLeft(10, '~').Replace("~", "&nbsp;"));
                    sbRowByDept.Append("</td>");
                    // When deductions equal earnings, net pay stays 0 and prints as .00.
                    if (_totEarn > _totDeduct)
                    {
                        _netPayable = _totEarn - _totDeduct;
                    }

                    _totEarningsColumn++;
                    _totals[_totEarningsColumn] += _netPayable;

                    sbRowByDept.Append("<td align='right'>");
                    sbRowByDept.Append(_netPayable.ToString("#.00"));
                    sbRowByDept.Append("</td>");

                    sbRowByDept.Append("<td>" + drEmp["AccountNo"].ToString() + "</td>");
                    sbRowByDept.Append("<td>&nbsp;</td>");
                    sbRowByDept.Append("</tr>");


                    _totRowsAdded++;
                }
            }

            // The label spans 5 fixed columns plus two cells per leave type.
            int _colCounts = 5;
            _colCounts += _totLeaves * 2;

            sbRowByDept.Append("<tr class='reportHeading1' style='background-color:White'><td colspan='" + _colCounts + "' align='right'>Grand Total</td>");

            for(int counts=0;counts<_totals.Length;counts++)
            {
                sbRowByDept.Append("<td align='right'>" + _totals[counts].ToString("#.00") + "</td>");
            }
            sbRowByDept.Append("<td colspan='2'>&nbsp;</td></tr>");

            sbRowByDept.Append("</table></br>");

        }

        sb.Append(sbHeader.ToString());
        sb.Append(sbRowByDept.ToString());
        sb.Append("<table width='100%' style='background-color:White' border='0'>");
        sb.Append("<tr><td colspan='4' style='height:30px'>&nbsp;</td></tr>");
        sb.Append("<tr class='reportHeading1'><td style='width:25%'>Prepared By</td><td style='width:25%' align='left'>Accountant</td>");
        sb.Append("<td style='width:25%' align='center'>Principal</td>");
        sb.Append("<td align='right'>Secretary</td>");
        sb.Append("</table>");
        sb.Append("</div><br />");
        sb.Append(General.AppendUtilityButtons(true, ""));
        return sb.ToString();
    }



    /// <summary>
    /// Current salary variant. It uses a flat 30-day divisor and reads earnings in displayorder.
    /// Percentage earnings are taken of basic plus AGP, and slab deductions for ids up to 3 apply
    /// without an employee row. The statement shows BASIC and AGP as separate columns followed by
    /// their sum as Basic Pay.
    /// </summary>
    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string GenerateSalary(int Year, int Month, string DeptId, string DeptName, string EmpId, string EmpName, string _strTorN, string deptIds, string deptNames, bool AllowPrint, bool isDeleteExisting)
    {
        
        // The whole body runs only when LevelId is in session; otherwise the else branch returns
        // the refusal text.
        if (Session["LevelId"]!=null) {
            TextInfo txtinfo = new CultureInfo("en-US", false).TextInfo;

            DateTime prefDt = Convert.ToDateTime(General.ConvertUTCTimeToIndianTime().ToString("MM/yyyy"));
            DateTime selDate = Convert.ToDateTime(Month + "/" + Year);

            // A fixed 30 replaces the month's length, so every month uses the same day rate: 30000
            // with 28 paid days gives 28000 in any month.
            int _totDaysinMonth = 30;

            CAPEmpDAL _capEmpDAL = new CAPEmpDAL();
            if (isDeleteExisting == true)
            {
                // As in the other variants, this must run before the loop so that _dtUsers holds
                // this month's day counts.
                ShowMusterReport(Year, Month, int.Parse(DeptId), int.Parse(EmpId), _strTorN);
                DataTable dtTempMusterReportPrint = new DataTable();
                dtTempMusterReportPrint.Columns.Add("EmpCode", typeof(string));
                dtTempMusterReportPrint.Columns.Add("EmpName", typeof(string));
                dtTempMusterReportPrint.Columns.Add("EmpType", typeof(string));
                dtTempMusterReportPrint.Columns.Add("Department", typeof(string));
                dtTempMusterReportPrint.Columns.Add("DOJ", typeof(string));
                dtTempMusterReportPrint.Columns.Add("Designation", typeof(string));
                dtTempMusterReportPrint.Columns.Add("LOPDays", typeof(double));
                dtTempMusterReportPrint.Columns.Add("NoOfDaysPaid", typeof(double));

                DataTable dtTempPaySlipEarningDeduction = new DataTable();
                dtTempPaySlipEarningDeduction.Columns.Add("EmpCode", typeof(string));
                dtTempPaySlipEarningDeduction.Columns.Add("HeadName", typeof(string));
                dtTempPaySlipEarningDeduction.Columns.Add("Amount", typeof(string));
                dtTempPaySlipEarningDeduction.Columns.Add("Type", typeof(string));
                dtTempPaySlipEarningDeduction.Columns.Add("SeqNo", typeof(int));

                DataTable dtEmp = new DataTable();
                DataTable dtEmpDeductions = new DataTable();
                DataTable dtLeaves = new DataTable();
                DataTable dtSalaryHeads = new DataTable();
                DataTable dtDeductionSlab = new DataTable();
                DataTable dtDeductions = new DataTable();
                DataTable dtAdditionalHolidays = new DataTable();
                DataTable dtIndividualHolidays = new DataTable();

                string strMonthName = General.GetMonthName(Month, true);

                // Same result sets in the same positions as the other variants. None of them
                // depend on the selected month.
                DataSet dsEmpEarnings = _capEmpDAL.getPayslipHeadAmountByEmployee();
                dtEmp = dsEmpEarnings.Tables[0];
                dtEmpDeductions = dsEmpEarnings.Tables[1];
                dtLeaves = dsEmpEarnings.Tables[2];
                dtSalaryHeads = dsEmpEarnings.Tables[3];
                dtDeductionSlab = dsEmpEarnings.Tables[4];
                dtDeductions = dsEmpEarnings.Tables[5];
                dtAdditionalHolidays = dsEmpEarnings.Tables[6];
                dtIndividualHolidays = dsEmpEarnings.Tables[7];

                string[] _depts = deptIds.Split(',');
                string[] _deptNames = deptNames.Split(',');
                int deptIndex = 1;
                int _totEarningsRows = dtSalaryHeads.Rows.Count;
                int _totDeductionsRows = dtDeductions.Rows.Count;

                if (_dtUsers.Rows.Count > 0)
                {
                    DataRow dr = null;
                    foreach (DataRow dRow in _dtUsers.Rows)
                    {
                        dr = dtTempMusterReportPrint.NewRow();
                        double _EmpSalary = 0;
                        double _Deductions = 0;
                        string _EmpId = EmpId;
                        string _EmpCode = "";

                        if (Convert.ToInt16(EmpId) <= 0)
                        {
                            _EmpId = dRow["EmployeeId"].ToString();
                            _EmpCode = dRow["EmployeeCode"].ToString();
                            String _EmpName = dRow["EmployeeName"].ToString().PadRight(23, '~').Replace("~", "&nbsp;");
                            dr["EmpCode"] = _EmpCode;
                            dr["EmpName"] = dRow["EmployeeName"].ToString();
                            dr["EmpType"] = dRow["EmployeeType"].ToString();
                            dr["Department"] = dRow["DepartmentCode"].ToString();
                            dr["DOJ"] = dRow["DOJ"].ToString();
                            dr["Designation"] = dRow["Designation"].ToString();
                        }
                        DataRow[] _dRows;
                        // When several rows share an Earning name, the one with the lowest
                        // displayorder is used, because the scan stops at the first match.
                        _dRows = dtEmp.Select("EmployeeId=" + _EmpId,"displayorder");
                        DataRow[] _drLeaves = dtLeaves.Select("EmployeeId=" + _EmpId + " And MonthName='" + Month + "/" + Year.ToString().Substring(2, 2) + "'");

                        double _grossPay = 0;
                        double _basic = 0;
                        // AGP is captured in the same way as basic when its head is reached, and
                        // percentage heads use the sum of the two.
                        double _AGP = 0;
                        double _absentDays = Convert.ToDouble(dRow["DaysAbsent"].ToString());
                        double _presentDays = Convert.ToDouble(dRow["DaysPres"].ToString());
                        dr["LOPDays"] = _absentDays;
                        dr["NoOfDaysPaid"] = _presentDays;

                        dtTempMusterReportPrint.Rows.Add(dr);

                        int headIndex = 1;
                        foreach (DataRow drPay in dtSalaryHeads.Rows)
                        {
                            DataRow drEarn;
                            string _HeadName = drPay["HeadName"].ToString().ToLower();
                            double _eAmount = 0;
                            double _ePercentage = 0;
                            if (_dRows != null && _dRows.Length > 0)
                            {
                                foreach (DataRow _drEmpRow in _dRows)
                                {
                                    if (_drEmpRow["Earning"].ToString().ToLower() == _HeadName)
                                    {
                                        _eAmount = Convert.ToDouble(_drEmpRow["Amount"].ToString());
                                        _ePercentage = Convert.ToDouble(_drEmpRow["Percent"].ToString());

                                        if (_HeadName.ToLower() == "gross salary")
                                        {
                                            drEarn = dtTempPaySlipEarningDeduction.NewRow();
                                            drEarn["EmpCode"] = _EmpCode;
                                            drEarn["HeadName"] = _HeadName;
                                            drEarn["Amount"] = _eAmount;
                                            drEarn["Type"] = "N";
                                            drEarn["SeqNo"] = 0;
                                            dtTempPaySlipEarningDeduction.Rows.Add(drEarn);

                                            _EmpSalary = _eAmount;
                                            // The gross-salary head is prorated over 30 days:
                                            // 36000 with 25 paid days gives 30000.
                                            _grossPay = Math.Round(_EmpSalary / _totDaysinMonth * _presentDays, MidpointRounding.AwayFromZero);
                                            break;
                                        }
                                        double _finalAmount = 0;
                                        if (_HeadName.ToLower() == "basic")
                                        {
                                            _basic = _eAmount;
                                        }
                                        else if (_HeadName.ToLower() == "agp")
                                        {
                                            // The name test comes after the basic test, so a head
                                            // is taken as basic or as AGP, never both.
                                            _AGP = _eAmount;
                                        }
                                        // Example: basic 20000 and AGP 5000 with a 50 percent head
                                        // give 12500. A percentage head met before both are known
                                        // uses whatever has been seen so far.
                                        if (_ePercentage > 0)
                                        {
                                            _finalAmount = Math.Round((_basic + _AGP) * _ePercentage / 100, MidpointRounding.AwayFromZero);
                                        }
                                        else
                                        {
                                            _finalAmount = _eAmount;
                                        }
                                        drEarn = dtTempPaySlipEarningDeduction.NewRow();

                                        drEarn["EmpCode"] = _EmpCode;
                                        drEarn["HeadName"] = _HeadName;
                                        drEarn["Amount"] = _finalAmount;
                                        drEarn["Type"] = "E";
                                        drEarn["SeqNo"] = headIndex;
                                        dtTempPaySlipEarningDeduction.Rows.Add(drEarn);
                                        _grossPay += _finalAmount;
                                        break;
                                    }

                                }
                            }
                            headIndex++;
                        }
                        DataRow[] _dEmpDeduct;
                        string _selDeductRow = Year + "-" + Month + "-01";
                        string _strfilter = "EmployeeId=" + _EmpId;
                        _dEmpDeduct = dtEmpDeductions.Select(_strfilter);
                        if (_dEmpDeduct != null && _dEmpDeduct.Length > 0 && _dEmpDeduct[0]["StartMonth"].ToString() != "")
                        {
                            _strfilter = "EmployeeId=" + _EmpId + " and #" + _selDeductRow + "#>=StartMonth and #" + _selDeductRow + "#<=EndMonth";
                        }
                        _dEmpDeduct = dtEmpDeductions.Select(_strfilter);

                        headIndex = 1;
                        foreach (DataRow drDeduct in dtDeductions.Rows)
                        {
                            string _Deduction = drDeduct["DeductionHead"].ToString().ToLower();
                            double _perc = 0, _Amt = 0, _finalAmt = 0;
                            // Reads the deduction id to choose a branch. Ids above 3 need a
                            // matching employee deduction row; ids up to 3 are taken from the slab
                            // table alone.
                            int _DeductionId = System.Convert.ToInt16(drDeduct["deductionid"]);
                            double _finalDedPer = 0;
                            //employee level
                            if (_DeductionId > 3)
                            {
                                // For ids above 3, a deduction applies only with a matching
                                // employee row and a positive gross. Otherwise a zero line is
                                // written.
                                if (_dEmpDeduct != null && _dEmpDeduct.Length > 0 && _grossPay > 0)
                                {
                                    foreach (DataRow _drEmpDeductRow in _dEmpDeduct)
                                    {
                                        if (_drEmpDeductRow["Deduction"].ToString().ToLower() == _Deduction)
                                        {
                                            _perc = Convert.ToDouble(_drEmpDeductRow["Percent"].ToString());
                                            _Amt = Convert.ToDouble(_drEmpDeductRow["Amount"].ToString());
                                            // A positive fixed Amount on the employee's row wins
                                            // over any percentage.
                                            if (_Amt > 0)
                                            {
                                                _finalAmt = _Amt;
                                                break;
                                            }
                                            if (int.Parse(drDeduct["DeductionId"].ToString()) <= 3)
                                            {
                                                string _strfilterDeduction = "DeductionID=" + drDeduct["DeductionId"] + " AND " + _grossPay + " >=AmtFrom AND " + _grossPay + "<=AmtTo";
                                                DataRow[] drSlabRow = dtDeductionSlab.Select(_strfilterDeduction);
                                                if (drSlabRow != null && drSlabRow.Length > 0)
                                                {
                                                    double _finalDedAmt = Convert.ToDouble(drSlabRow[0]["DedAmt"].ToString());
                                                    _finalDedPer = Convert.ToDouble(drSlabRow[0]["DedPerc"].ToString());
                                                    if (_finalDedAmt > 0)
                                                    {
                                                        _finalAmt = _finalDedAmt;
                                                        break;
                                                    }
                                                    _finalAmt = Math.Round(_grossPay * _finalDedPer / 100, MidpointRounding.AwayFromZero);
                                                    break;
                                                }
                                                break;
                                            }
                                            else
                                            {
                                                // Otherwise the employee's Percent of gross is
                                                // charged: 40000 at 2 percent gives 800.
                                                _finalAmt = Math.Round(_grossPay * _perc / 100, MidpointRounding.AwayFromZero);
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Ids up to 3 need no employee row and no positive gross. The
                                // first slab whose AmtFrom to AmtTo range holds _grossPay gives a
                                // fixed DedAmt, or else DedPerc of gross. Example: gross 18000
                                // with DedAmt 0 and DedPerc 0.75 gives 135. Without a matching
                                // slab the amount stays 0.
                                string _strfilterDeduction = "DeductionID=" + drDeduct["DeductionId"] + " AND " + _grossPay + " >=AmtFrom AND " + _grossPay + "<=AmtTo";
                                DataRow[] drSlabRow = dtDeductionSlab.Select(_strfilterDeduction);
                                if (drSlabRow != null && drSlabRow.Length > 0)
                                {
                                    double _finalDedAmt = Convert.ToDouble(drSlabRow[0]["DedAmt"].ToString());
                                    _finalDedPer = Convert.ToDouble(drSlabRow[0]["DedPerc"].ToString());
                                    if (_finalDedAmt > 0)
                                    {
                                        _finalAmt = _finalDedAmt;
                                    }
                                    else
                                    {
                                        _finalAmt = Math.Round(_grossPay * _finalDedPer / 100, MidpointRounding.AwayFromZero);

                                    }
                                }
                            }

                            // Total deductions for this employee, all heads included.
                            _Deductions += _finalAmt;


                            DataRow drDeductedData = dtTempPaySlipEarningDeduction.NewRow();
                            drDeductedData["EmpCode"] = _EmpCode;
                            drDeductedData["HeadName"] = _Deduction;
                            drDeductedData["Amount"] = _finalAmt;
                            drDeductedData["Type"] = "D";
                            drDeductedData["SeqNo"] = headIndex;
                            dtTempPaySlipEarningDeduction.Rows.Add(drDeductedData);
                            headIndex++;
                        }
                        if ((_grossPay - _Deductions) > 0)
                        {
                            Math.Round(_grossPay - _Deductions, MidpointRounding.AwayFromZero).ToString();
                        }
                        deptIndex++;
                    }
                }
                // Saves all rows in one call. A non-empty return is an error message and replaces
                // the report.
                string _strerror = _capEmpDAL.SavePaySlipDetails(dtTempMusterReportPrint, dtTempPaySlipEarningDeduction, Month + "/" + Year, "");
                if (_strerror != "")
                {
                    return _strerror;
                }

            }

            StringBuilder sb = new StringBuilder();
            StringBuilder sbLeaves = new StringBuilder();

            StringBuilder sbHeader = new StringBuilder();

            StringBuilder sbRowByDept = new StringBuilder();

            StringBuilder sbTableStructure = new StringBuilder();
            StringBuilder sbHeadTotal = new StringBuilder();
            StringBuilder sbDeductionTotals = new StringBuilder();

            // A wider container to make room for the extra Basic Pay column.
            sb.Append("<div id='tblReport' style='background-color:White;width:1000px; overflow-x:auto; overflow-y:hidden;'>");
            
            string _strMonth = General.GetMonthName(Month, true);
            string _strStaffType = "";
            
            if(_strTorN=="T")
            {
                _strStaffType = "Teaching Staff - Salary Statement for the month of " + _strMonth + " " + Year;
            }
            else if (_strTorN == "N")
            {
                _strStaffType = "Non-Teaching Staff - Salary Statement for the month of " + _strMonth + " " + Year;
            }
            else
            {
                _strStaffType = "Salary Statement for the month of " + _strMonth + " " + Year;
            }

        
            DataSet dsPaySlipEmployeesInformation = _capEmpDAL.getPaySlipDetails(Month + "/" + Year, DeptId);
            if (dsPaySlipEmployeesInformation != null && dsPaySlipEmployeesInformation.Tables.Count > 0)
            {
                // Title line built by General.ReportHead with the underlined staff title.
                sb.Append("<table width='100%' cellspacing='0'><tr><td>" + General.ReportHead("<u>" + _strStaffType + "</u>") + "</td></tr></table>");
                sb.Append("<table width='100%' cellspacing='1' cellpadding='2' style='background-color:Gray' >");

                sbTableStructure.Append("<tr class='reportData1' style='background-color:White'>");

                sbHeader.Append("<tr style='background-color:White' class='reportHeading2'>");
                sbHeader.Append("<td valign='middle' align='left' rowspan='2'>SNO</td>");
                sbHeader.Append("<td valign='middle' align='left' rowspan='2'>NAME</td>");
                sbHeader.Append("<td valign='middle' align='left' rowspan='2'>DESIGNATION</td>");
            
                int _totHeaderColSpan = 3;
                
                //------------------
                DataView dvEarnDeduct = dsPaySlipEmployeesInformation.Tables[1].DefaultView;
                DataTable dtEarnDeduct = dvEarnDeduct.ToTable(true, "HeadName", "Type", "SeqNo");
                // Earning heads are split into the BASIC and AGP pair, shown first, and all other
                // heads. DataTable string comparison ignores case by default, so the lower-case
                // names saved above still match.
                DataRow[] drEarnHeads = dtEarnDeduct.Select("Type='E' and (headname='BASIC' or headname='AGP')","SeqNo ASC");
                DataRow[] drEarnDAHeads = dtEarnDeduct.Select("Type='E' and (headname<>'BASIC' and headname<>'AGP')","SeqNo ASC");
                DataRow[] drDeductHeads = dtEarnDeduct.Select("Type='D'", "SeqNo ASC");
                //------------------
                DataTable dtDepartments = dsPaySlipEmployeesInformation.Tables[2];
                DataView dvLeaveHeads = dsPaySlipEmployeesInformation.Tables[3].DefaultView;
                DataTable dtLeaveHeads = dvLeaveHeads.ToTable(true, "Lid", "LName", "LSName");
                int _totLeaves = 0;
                if (dtLeaveHeads.Rows.Count > 0) _totLeaves = dtLeaveHeads.Rows.Count;
                //------------------

                sbHeader.Append("<td valign='middle' align='left' colspan='" + _totLeaves + "' >NO OF LEAVES AVAILED</td>");
                sbHeader.Append("<td valign='middle' align='left' colspan='" + _totLeaves + "'>LEAVES AT CREDIT</td>");
                _totHeaderColSpan += _totLeaves;
                sbHeader.Append("<td valign='middle' align='left' rowspan='2'>LOP DAYS</td>");
                sbHeader.Append("<td valign='middle' align='left' rowspan='2'>NO OF DAYS PAID</td>");
                _totHeaderColSpan += 2;

                // One extra slot holds the Basic Pay sum. With BASIC, AGP, 2 other earnings and 3
                // deductions the 12 slots are: 0 and 1 basic and AGP, 2 Basic Pay, 3 and 4 other
                // earnings, 5 gross, 6 to 8 deductions, 9 LOP, 10 total deductions, 11 net.
                double[] _totals = new double[drEarnHeads.Length + 1 + drEarnDAHeads.Length + drDeductHeads.Length + 4];
                sbTableStructure.Append("<td colspan='13' >&nbsp;</td>");
                _totHeaderColSpan += 13;

                foreach (DataRow headRow in drEarnHeads)
                {
                    sbHeader.Append("<td valign='middle' align='center' rowspan='2'>" + headRow["HeadName"].ToString().ToUpper() + "</td>");
                    _totHeaderColSpan++;
                }

                // Basic Pay shows the employee's BASIC plus AGP.
                sbHeader.Append("<td valign='middle' align='center' rowspan='2'>Basic Pay</td>");
                _totHeaderColSpan++;

                foreach (DataRow headRow in drEarnDAHeads)
                {
                    sbHeader.Append("<td valign='middle' align='center' rowspan='2'>" + headRow["HeadName"].ToString().ToUpper() + "</td>");
                    _totHeaderColSpan++;
                }
            
                sbHeader.Append("<td  align='right'  rowspan='2'>");
                sbHeader.Append("GROSS SALARY");
                sbHeader.Append("</td>"); 

                _totHeaderColSpan++;
                foreach (DataRow headRow in drDeductHeads)
                {
                    sbHeader.Append("<td valign='middle' align='center' rowspan='2'>" + headRow["HeadName"].ToString().ToUpper() + "</td>");
                    sbDeductionTotals.Append("<td align='right'>"+dsPaySlipEmployeesInformation.Tables[1].Compute("SUM(Amount)", "HeadName='"+headRow["HeadName"].ToString()+"'")+"</td>");
                    _totHeaderColSpan++;
                }
                sbHeader.Append("<td valign='middle' align='left' rowspan='2'>LOP</td>");
                sbHeader.Append("<td  align='center' rowspan='2'>");
                sbHeader.Append("TOTAL DEDUCTIONS");
                sbHeader.Append("</td>");
                sbHeader.Append("<td  align='center' rowspan='2'>");
                sbHeader.Append("NET SALARY PAYBLE");
                sbHeader.Append("</td>");
                sbHeader.Append("<td rowspan='2'>Bank A/C No.</td>");
                sbHeader.Append("<td rowspan='2'>Signature</td>");
                _totHeaderColSpan+= 5;

                sbHeader.Append("</tr>");
                sbHeader.Append("<tr style='background-color:White' class='reportHeading2'>");

                foreach (DataRow headRow in dtLeaveHeads.Rows)
                {
                    sbHeader.Append("<td>" + headRow["LSName"].ToString() + "</td>");
                }

                foreach (DataRow headRow in dtLeaveHeads.Rows)
                {
                    sbHeader.Append("<td>" + headRow["LSName"].ToString() + "</td>");
                }
                if (_totLeaves == 0)
                {
                    sbHeader.Append("<td>0</td>");
                    sbHeader.Append("<td>0</td>");
                }
                sbHeader.Append("</tr>");
                int _totRowsAdded = 1;

                foreach (DataRow dRowDept in dtDepartments.Rows)
                {
                    DataRow[] drEmployees = dsPaySlipEmployeesInformation.Tables[0].Select("Department='" + dRowDept["DepartmentCode"].ToString() + "'");
                    // Departments with no employees on the saved payslips are skipped, banner
                    // included.
                    if (drEmployees.Length > 0)
                    {
                        sbRowByDept.Append("<tr class='reportData1' style='background-color:White'><td align='left' colspan='"+ _totHeaderColSpan +"'><b>Department : " + dRowDept["DepartmentName"].ToString() + "</b></td></tr>");
                        foreach (DataRow drEmp in drEmployees)
                        {
                            // Three item sets per payslip: the other earnings, the deductions, and
                            // the BASIC and AGP pair, each sorted by SeqNo.
                            DataRow[] drEarnings = dsPaySlipEmployeesInformation.Tables[1].Select("PayslipId='" + drEmp["PaySlipId"].ToString() + "' AND Type='E' and (headname<>'BASIC' and headname<>'AGP')","SeqNo ASC");
                            DataRow[] drDeductions = dsPaySlipEmployeesInformation.Tables[1].Select("PayslipId='" + drEmp["PaySlipId"].ToString() + "' AND Type='D'", "SeqNo ASC");
                            DataRow[] drBasics = dsPaySlipEmployeesInformation.Tables[1].Select("PayslipId='" + drEmp["PaySlipId"].ToString() + "' AND Type='E' and (headname='BASIC' or headname='AGP')","SeqNo Asc");
                            DataRow[] employeeLeaves = dsPaySlipEmployeesInformation.Tables[3].Select("EmployeeId=" + drEmp["EmployeeId"].ToString());
                        
                            double _totEarn = 0;
                            double _totDeduct = 0;
                            double _netPayable = 0;

                            sbRowByDept.Append("<tr class='reportData1' style='background-color:White'>");
                            sbRowByDept.Append("<td>");
                            sbRowByDept.Append(_totRowsAdded);
                            sbRowByDept.Append("</td>");
                    
                            sbRowByDept.Append("<td align='left' nowrap='nowrap'>");
                            sbRowByDept.Append(drEmp["EmpName"].ToString());
                            sbRowByDept.Append("</td>");

                            sbRowByDept.Append("<td align='left' nowrap='nowrap'>");
                            sbRowByDept.Append(drEmp["Designation"].ToString());
                            sbRowByDept.Append("</td>");

                            bool foundRec = false;

                            foreach (DataRow dRowLeaveHeading in dtLeaveHeads.Rows)
                            {
                                foundRec = false;
                                foreach (DataRow dRowLeaves in employeeLeaves)
                                {
                                    if (dRowLeaves["LId"].ToString() == dRowLeaveHeading["Lid"].ToString())
                                    {
                                        sbRowByDept.Append("<td>" + dRowLeaves["UL"].ToString() + "</td>");
                                        foundRec = true;
                                        break;
                                    }
                                }
                                if (foundRec == false)
                                {
                                    sbRowByDept.Append("<td>&nbsp;</td>");
                                }
                            }
                            foreach (DataRow dRowLeaveHeading in dtLeaveHeads.Rows)
                            {
                                foundRec = false;
                                foreach (DataRow dRowLeaves in employeeLeaves)
                                {
                                    if (dRowLeaves["LId"].ToString() == dRowLeaveHeading["Lid"].ToString())
                                    {
                                        sbRowByDept.Append("<td>" + dRowLeaves["AL"].ToString() + "</td>");
                                        foundRec = true;
                                        break;
                                    }
                                }
                                if (foundRec == false)
                                {
                                    sbRowByDept.Append("<td>&nbsp;</td>");
                                }
                            }
                            if (_totLeaves == 0)
                            {
                                sbRowByDept.Append("<td>0</td>");
                                sbRowByDept.Append("<td>0</td>");
                            }
                            double _ltDays = double.Parse(drEmp["LopDays"].ToString());
                            double _NoOfDays = double.Parse(drEmp["NoOfDaysPaid"].ToString());

                            sbRowByDept.Append("<td align='center' nowrap='nowrap'>");
                            sbRowByDept.Append(_ltDays);
                            sbRowByDept.Append("</td>");

                            sbRowByDept.Append("<td align='center' nowrap='nowrap'>");
                            sbRowByDept.Append(_NoOfDays);
                            sbRowByDept.Append("</td>");

                            double _totBasicAmount = 0;
                            int _totEarningsColumn = 0;
                            // The two basic cells are filled only when exactly two BASIC or AGP
                            // items exist, in SeqNo order as in the header. With one or none, both
                            // print 0 and the sum is 0. The index still moves on by 2, so later
                            // slots keep their place.
                            if (drBasics.Length == 2)
                            {
                                foreach (DataRow basicRow in drBasics)
                                {
                                    double _amt = Convert.ToDouble(basicRow["amount"]);
                                    sbRowByDept.Append("<td align='right'>");
                                    sbRowByDept.Append(string.Format("{0:0.00}", _amt));
                                    sbRowByDept.Append("</td>");
                                    _totBasicAmount += _amt;
                                    _totals[_totEarningsColumn] += _amt;
                                    _totEarningsColumn++;
                                }
                            }
                            else
                            {
                                sbRowByDept.Append("<td>0</td><td>0</td>"); _totEarningsColumn += 2;
                            }
                            // Basic Pay counts toward total earnings before the other heads are
                            // added.
                            _totEarn += _totBasicAmount;
                            sbRowByDept.Append("<td align='right'>");
                            sbRowByDept.Append(string.Format("{0:0.00}", _totBasicAmount));
                            sbRowByDept.Append("</td>");
                            _totals[_totEarningsColumn] += _totBasicAmount;
                            _totEarningsColumn++;

                            foreach (DataRow headRow in drEarnDAHeads)
                            {
                                foundRec = false;
                                for (int deptRows = 0; deptRows < drEarnings.Length; deptRows++)
                                {
                                    if (headRow["HeadName"].ToString().ToUpper() == drEarnings[deptRows][1].ToString().ToUpper())
                                    {
                                        double _amt = Convert.ToDouble(drEarnings[deptRows][2].ToString());

                                        sbRowByDept.Append("<td align='right'>");
                                        sbRowByDept.Append(_amt.ToString("#.00"));
                                        sbRowByDept.Append("</td>");
                                        _totEarn += _amt;
                                        _totals[_totEarningsColumn] += _amt;
                                        foundRec = true;
                                        break;
                                    }
                                }
                                if (foundRec == false)
                                {
                                    sbRowByDept.Append("<td>0</td>");
                                }
                                _totEarningsColumn++;
                            }

                            double _finalAmount = 0;
                            if (_NoOfDays > 0)
                            {
                                // With the flat 30-day divisor, 30000 total earnings and 3 LOP
                                // days give an LOP of 3000.
                                _finalAmount = Math.Round(_totEarn / _totDaysinMonth * _ltDays, MidpointRounding.AwayFromZero);
                            }
                            else
                            {
                                _finalAmount = _totEarn;
                            }

                            sbRowByDept.Append("<td align='right' >");
                            sbRowByDept.Append(_totEarn.ToString("#.00"));
                            sbRowByDept.Append("</td>");

                            _totals[_totEarningsColumn] += _totEarn;

                            foreach (DataRow headRow in drDeductHeads)
                            {
                                _totEarningsColumn++;
                                foundRec = false;
                                for (int deptRows = 0; deptRows < drDeductions.Length; deptRows++)
                                {
                                    if (headRow["HeadName"].ToString().ToUpper() == drDeductions[deptRows][1].ToString().ToUpper())
                                    {
                                        double _amt = 0;
                                        if (_NoOfDays > 0)
                                        {
                                            // Deduction amounts are taken only when days were
                                            // paid; otherwise each cell shows 0.
                                            _amt = Convert.ToDouble(drDeductions[deptRows][2].ToString());
                                        }
                                        sbRowByDept.Append("<td align='right'>");
                                        sbRowByDept.Append(_amt.ToString().PadLeft(8, '~').Replace("~", "&nbsp;"));
                                        sbRowByDept.Append("</td>");
                                        _totDeduct += _amt;
                                        _totals[_totEarningsColumn] += _amt;
                                        foundRec = true;
                                        break;
                                    }
                                }
                                if (foundRec == false)
                                {
                                    sbRowByDept.Append("<td>0</td>");
                                }
                            }
                            _totEarningsColumn++;

                            _totals[_totEarningsColumn] += _finalAmount;

                            sbRowByDept.Append("<td align='right' nowrap='nowrap'>");
                            sbRowByDept.Append(_finalAmount);
                            sbRowByDept.Append("</td>");
                            _totDeduct += _finalAmount;

                            _totEarningsColumn++;
                            _totals[_totEarningsColumn] += _totDeduct;

                            sbRowByDept.Append("<td align='right'>");
                            sbRowByDept.Append(_totDeduct.ToString().PadLeft(10, '~').Replace("~", "&nbsp;"));
                            sbRowByDept.Append("</td>");
                            if (_totEarn > _totDeduct)
                            {
                                // Net pay is left at 0 when deductions reach or pass earnings.
                                _netPayable = _totEarn - _totDeduct;
                            }

                            _totEarningsColumn++;
                            _totals[_totEarningsColumn] += _netPayable;

                            sbRowByDept.Append("<td align='right'>");
                            sbRowByDept.Append(_netPayable.ToString("#.00"));
                            sbRowByDept.Append("</td>");

                            sbRowByDept.Append("<td>" + drEmp["AccountNo"].ToString() + "</td>");
                            sbRowByDept.Append("<td>&nbsp;</td>");
                            sbRowByDept.Append("</tr>");

                            _totRowsAdded++;
                        }
                    }
                }

                int _colCounts = 5;
                // With no leave types each group shows one placeholder 0 cell, so the label spans
                // 5 + 2 = 7 columns. With 3 leave types it spans 11.
                _colCounts += (_totLeaves == 0 ? 1 : _totLeaves) * 2;

                sbRowByDept.Append("<tr class='reportHeading1' style='background-color:White'><td colspan='" + _colCounts + "' align='right'>Grand Total</td>");

                for(int counts=0;counts<_totals.Length;counts++)
                {
                    sbRowByDept.Append("<td align='right'>" + _totals[counts].ToString("#.00") + "</td>");
                }
                sbRowByDept.Append("<td colspan='2'>&nbsp;</td></tr>");

                sbRowByDept.Append("</table></br>");

            }

            sb.Append(sbHeader.ToString());
            sb.Append(sbRowByDept.ToString());
            sb.Append("<table width='100%' style='background-color:White' border='0'>");
            sb.Append("<tr><td colspan='4' style='height:30px'>&nbsp;</td></tr>");
            sb.Append("<tr class='reportHeading1'><td style='width:25%'>Prepared By</td><td style='width:25%' align='left'>Accountant</td>");
            sb.Append("<td style='width:25%' align='center'>Principal</td>");
            sb.Append("<td align='right'>Secretary</td>");
            sb.Append("</table>");
            sb.Append("</div><br />");
            sb.Append(General.AppendUtilityButtons(true, ""));
            return sb.ToString();
        } else {
            // Sent when the session has no LevelId.
            return "Not an authorized user";        
        }
    }

    /// <summary>
    /// Prorates an amount by the row's DaysPres over the length of the month at the time of the
    /// call, not the salary month. Example: 3100 with 20 present days in a 31-day month gives 2000.
    /// A blank, zero or negative DaysPres yields 0.
    /// </summary>
    private void addEarnandDeductionData(double ActualAmount, DataRow drPay, out double AfterAmount)
    {
        int day_val = DateTime.DaysInMonth(General.ConvertUTCTimeToIndianTime().Year, General.ConvertUTCTimeToIndianTime().Month);

        // An empty DaysPres is read as 0. Any other text that is not a number makes double.Parse
        // throw.
        double presentdays=double.Parse(drPay["DaysPres"].ToString() == "" ? "0" : drPay["DaysPres"].ToString());
        if (presentdays > 0)
        {
            double beforeAmount = ActualAmount / day_val;
            AfterAmount = Math.Round(beforeAmount * presentdays, MidpointRounding.AwayFromZero);
        }
        else
        {
            AfterAmount = 0;
        }
    }


    /// <summary>
    /// Loads attendance for the whole calendar month and rebuilds _dtUsers. This overload passes no
    /// employee type to the DAL.
    /// </summary>
    private void ShowMusterReport(int Year, int Month, int DeptId, int EmpId)
    {
        DateTime _fromDt = new DateTime(Year, Month, 1);
        // The last day of the month: the first day plus its length minus one, so day 30 for a
        // 30-day month.
        DateTime _toDt = _fromDt.AddDays(DateTime.DaysInMonth(_fromDt.Year, _fromDt.Month) - 1);

        DataSet dsAttMuster = null;

        CAPEmpDAL _capEmpDAL = new CAPEmpDAL();
        // A positive EmpId limits the load to that employee and is passed on. Otherwise 0 asks for
        // every employee of DeptId. Dates are sent as dd-MMM-yyyy text.
        if (EmpId > 0)
        {
            dsAttMuster = _capEmpDAL.GetStaffAttendanceMaster(EmpId, DeptId, _fromDt.ToString("dd-MMM-yyyy"), _toDt.ToString("dd-MMM-yyyy"));
            AddMusterRecordsToListview(dsAttMuster, _fromDt, _toDt, EmpId);
        }
        else
        {
            dsAttMuster = _capEmpDAL.GetStaffAttendanceMaster(0, DeptId, _fromDt.ToString("dd-MMM-yyyy"), _toDt.ToString("dd-MMM-yyyy"));
            AddMusterRecordsToListview(dsAttMuster, _fromDt, _toDt, 0);
        }
    }
    /// <summary>
    /// Overload used by the GenerateSalary methods. It also forwards EmpType ('T', 'N' or another
    /// value) to the DAL.
    /// </summary>
    private void ShowMusterReport(int Year, int Month, int DeptId, int EmpId,string EmpType)
    {
        DateTime _fromDt = new DateTime(Year, Month, 1);
        DateTime _toDt = _fromDt.AddDays(DateTime.DaysInMonth(_fromDt.Year, _fromDt.Month) - 1);

        DataSet dsAttMuster = null;

        CAPEmpDAL _capEmpDAL = new CAPEmpDAL();
        if (EmpId > 0)
        {
            dsAttMuster = _capEmpDAL.GetStaffAttendanceMaster(EmpId, DeptId, _fromDt.ToString("dd-MMM-yyyy"), _toDt.ToString("dd-MMM-yyyy"), EmpType);
            AddMusterRecordsToListview(dsAttMuster, _fromDt, _toDt, EmpId);
        }
        else
        {
            dsAttMuster = _capEmpDAL.GetStaffAttendanceMaster(0, DeptId, _fromDt.ToString("dd-MMM-yyyy"), _toDt.ToString("dd-MMM-yyyy"), EmpType);
            AddMusterRecordsToListview(dsAttMuster, _fromDt, _toDt, 0);
        }
    }

    /// <summary>
    /// Replaces the static _dtUsers with table 1 of the muster data and adds four computed columns.
    /// For each user with a DeviceId, it walks every day of the range and counts it as present,
    /// absent, half day or leave from holidays, leaves, LOP dates, punches and the day schedule. It
    /// then applies the whole-month overrides. Users without a DeviceId end with zero in every
    /// count.
    /// </summary>
    private void AddMusterRecordsToListview(DataSet _dsAttMuster, DateTime _fromDt, DateTime _toDt, int _EmpId)
    {
        // Tables are read by position: 0 holidays, 1 users, 2 leaves, 3 punches, 4 day schedule, 5
        // rows with RelaxDays, 6 LOP dates.
        DataTable dtHoliDays = _dsAttMuster.Tables[0];
        _dtUsers = _dsAttMuster.Tables[1];
        // The columns are added to the table the DAL returned. DataColumnCollection.Add throws if
        // a column with the same name already exists.
        _dtUsers.Columns.Add("DaysPres", System.Type.GetType("System.Double"));
        _dtUsers.Columns.Add("DaysAbsent", System.Type.GetType("System.Double"));
        _dtUsers.Columns.Add("TotWorkingDays", System.Type.GetType("System.Double"));
        _dtUsers.Columns.Add("TotLeaves", System.Type.GetType("System.Double"));
        DataTable dtLeaves = _dsAttMuster.Tables[2];
        DataTable dtPunchDates = _dsAttMuster.Tables[3];
        DataTable dtBreachDates = _dsAttMuster.Tables[5];
        DataTable dtLOPDates = _dsAttMuster.Tables[6];
        DataTable dtDaySchedule = _dsAttMuster.Tables[4];

        for (int counter = 0; counter < _dtUsers.Rows.Count; counter++)
        {
            double _daysAbsent = 0;
            double _daysPres = 0;
            double _daysonLeave = 0;
            DataRow drRow = _dtUsers.Rows[counter];
            string _devCode = _dtUsers.Rows[counter]["DeviceId"].ToString();
            // A nonzero resignedday makes days on or after that day of the month absent; 0 leaves
            // every day to the normal checks. Convert.ToInt16 throws on DBNull.
            int resday = System.Convert.ToInt16(_dtUsers.Rows[counter]["resignedday"]);
            // Users without a DeviceId skip the whole day walk.
            if (_devCode != "")
            {
                string _strEmp=_EmpId.ToString();
                // With _EmpId 0, the row's own EmployeeId is used in the per-employee filters.
                if (_EmpId == 0)
                {
                    _strEmp = _dtUsers.Rows[counter]["EmployeeId"].ToString();
                }
                drRow["DaysPres"] = 0;
                for (DateTime _loopDt = _fromDt; _loopDt <= _toDt; _loopDt = _loopDt.AddDays(1))
                {
                    int _day = _loopDt.Day;
                    string _strDt = General.DateConversion(General.IndianDateFormat(_loopDt));
                    // Sundays are checked before holidays and always count as present. On or after
                    // resignedday they also count as absent, so such a day appears in both counts.
                    if (_loopDt.DayOfWeek == DayOfWeek.Sunday)
                    {
                        if (resday != 0 && _day >= resday)
                        {
                            _daysAbsent += 1;
                        }
                        _Holidays++;
                        _daysPres+=1;
                        continue;
                    }
                    // Holiday rows cover HolidayDate to ToDate with both ends included. _strDt is
                    // the loop date as returned by General.DateConversion, wrapped in # as a date
                    // literal.
                    DataRow[] _holidays = dtHoliDays.Select("#" + _strDt + "#>=HolidayDate And #" + _strDt + "#<=ToDate");

                    // The normal checks run only on days that are not holidays and, when
                    // resignedday is set, fall before it.
                    if ((_holidays.Length == 0 && resday == 0) || (_holidays.Length == 0 && resday != 0 && _day < resday))
                    {
                        DataRow[] _LeaveDays;
                        // With a single employee the leave and punch tables are used without an
                        // employee filter. With _EmpId 0 they are filtered by EmployeeId or by
                        // device UserId.
                        if (_EmpId > 0)
                        {
                            _LeaveDays = dtLeaves.Select("#" + _strDt + "#>=LeaveFrom And #" + _strDt + "#<=LeaveTo");
                        }
                        else
                        {
                            _LeaveDays = dtLeaves.Select("#" + _strDt + "#>=LeaveFrom And #" + _strDt + "#<=LeaveTo And EmployeeId='" + _strEmp + "'");
                        }
                        if (_LeaveDays.Length == 0)
                        {
                            // A recorded LOP date skips all counting for that day. LOP days are
                            // added as absences from Noofdays after the walk.
                            if (dtLOPDates.Select("EmployeeId=" + _strEmp + " And LOPDate='" + General.IndianDateFormat(_loopDt) + "'").Length == 0)
                            {
                                DataRow[] drPresent;
                                if (_EmpId > 0)
                                {
                                    drPresent = dtPunchDates.Select("CheckDate='" + General.IndianDateFormat(_loopDt) + "'", "CheckTime");
                                }
                                else
                                {
                                    drPresent = dtPunchDates.Select("UserId='" + _devCode + "' and CheckDate='" + General.IndianDateFormat(_loopDt) + "'", "CheckTime");
                                }

                                if (drPresent != null)
                                {
                                    if (_holidays.Length == 0)
                                    {
                                        // With two or more punches, the span from the first to the
                                        // last CheckTime, in whole hours, is compared with the
                                        // weekday's scheduled duration. Meeting it is a full day;
                                        // otherwise the day is half present and half absent.
                                        // Example: 09:00 to 17:30 is 8 hours, a full day when the
                                        // duration is 8 and a half day when it is 9.
                                        if (drPresent.Length > 1)
                                        {
                                            // The schedule row is found by dayid, the DayOfWeek
                                            // number with Sunday as 0. Indexing [0] throws if the
                                            // row is missing, and the cast needs duration to hold
                                            // an Int32.
                                            int _noOfHours = (int)dtDaySchedule.Select("dayid=" + ((int)_loopDt.DayOfWeek).ToString())[0]["duration"];
                                            DateTime _start = DateTime.Parse(drPresent[0]["CheckTime"].ToString());
                                            TimeSpan diff = DateTime.Parse(drPresent[drPresent.Length - 1]["CheckTime"].ToString()) - _start;
                                            // diff.Hours drops the minutes, so 7 hours 59 minutes
                                            // counts as 7. A span under one hour never counts as a
                                            // full day, even when the duration is 0.
                                            if (diff.Hours > 0 && diff.Hours >= _noOfHours)
                                            {
                                                _daysPres += 1;
                                            }
                                            else
                                            {
                                                _daysAbsent += 0.5;
                                                _daysPres += 0.5;
                                            }
                                        }
                                        else if (drPresent.Length == 1)
                                        {
                                            // A single punch counts as half present and half
                                            // absent.
                                            _daysAbsent += 0.5;
                                            _daysPres += 0.5;
                                        }
                                        else
                                        {
                                            // No punch on a normal day counts as a full absence.
                                            _daysAbsent += 1;
                                        }
                                    }
                                    else
                                    {
                                        _daysPres += 1;
                                    }
                                }
                            }
                        }
                        else if (_LeaveDays[0]["isHalfDay"] != DBNull.Value)
                        {
                            // A non-null isHalfDay counts half as leave and half as present;
                            // otherwise the whole day is leave. Only the first matching leave row
                            // is checked.
                            _daysonLeave += 0.5;
                            _daysPres += 0.5;
                        }
                        else
                        {
                            _daysonLeave += 1;
                        }
                    }
                    else if (resday != 0 && _day >= resday)
                    {
                        // Holidays on or after resignedday count as absent; other holidays count
                        // as present.
                        _daysAbsent += 1;
                    }
                    else
                    {
                        // A holiday before resignedday, or with no resignedday set, counts as a
                        // present day.
                        _daysPres += 1;
                    }
                }

                DataRow[] _dLopDailydays;
                // Each LOP record of the employee adds its Noofdays to the absences, on top of the
                // day walk.
                _dLopDailydays = dtLOPDates.Select("EmployeeId=" + _strEmp);
                if (_dLopDailydays.Length > 0)
                {
                    foreach (DataRow _dLop in _dLopDailydays)
                        _daysAbsent += System.Convert.ToDouble(_dLop["Noofdays"].ToString());
                }
                // A device id with no punches at all overrides the walk: absent for every day of
                // the range, 30 for a 30-day month, and present 0. Leave days are not reset, so
                // they still reach DaysPres.
                if (dtPunchDates.Select("Userid='" + _devCode + "'").Length == 0)
                {
                    _daysAbsent = (_toDt - _fromDt).TotalDays + 1;
                    _daysPres = 0;
                }

                DataRow[] _relaxeddays;

                if (_EmpId > 0)
                {
                    _relaxeddays = dtBreachDates.Select("EmployeeId='" + _EmpId + "'");
                }
                else
                {
                    _relaxeddays = dtBreachDates.Select("EmployeeId='" + drRow["EmployeeId"].ToString() + "'");
                }
                // A positive RelaxDays on the first matching row overrides both the walk and the
                // no-punch rule: the whole month counts as present, and absences come only from
                // the LOP Noofdays.
                if (_relaxeddays.Length > 0 && System.Convert.ToDouble(_relaxeddays[0]["RelaxDays"].ToString()) > 0)
                {
                    _daysAbsent = 0;
                    _daysPres = (_toDt - _fromDt).TotalDays + 1;
                    if (_dLopDailydays.Length > 0)
                    {
                        foreach (DataRow _dLop in _dLopDailydays)
                            _daysAbsent += System.Convert.ToDouble(_dLop["Noofdays"].ToString());
                    }
                }
            }
            // DaysPres includes leave, so paid days are present plus leave days, while
            // TotWorkingDays leaves leave out. Example: 20 present, 4 leave and 2 absent give
            // DaysPres 24, DaysAbsent 2, TotWorkingDays 22 and TotLeaves 4.
            drRow["DaysPres"] = _daysPres + _daysonLeave;
            drRow["DaysAbsent"] = _daysAbsent;
            drRow["TotWorkingDays"] = _daysPres + _daysAbsent;
            drRow["TotLeaves"] = _daysonLeave;
        }
    }

    /// <summary>
    /// Ajax call that returns the month names for the chosen year from General.GetMonthsForYear.
    /// </summary>
    [AjaxMethod]
    public string[] FillMonthsByYear(int yearId)
    {
        General _gen = new General();
        return _gen.GetMonthsForYear(yearId);
    }

   
}
