/*
 * Builds a monthly leave-balance screen for C.L., S.L. and E.L. leave. The page offers this year
 * and last year. The client asks FillMonths for the months that may be chosen. ShowEmployeeLeaves
 * then returns an editable HTML table of each employee's figures, grouped by department. Edited
 * figures come back through SaveEmployeeLeaves as delimited strings and go to CAPEmpDAL in one
 * DataTable. ShowEmployeeLeavesPreview renders the stored figures read-only under a report
 * heading. The methods keep no shared state: each DAL call builds its own CAPEmpDAL, and every
 * current-date check reads General.ConvertUTCTimeToIndianTime.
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
using NsCAPDAL;
using Ajax;

public partial class Employee_EmployeeLeavesReport :System.Web.UI.Page
{
    #region Members Declarations

    /// <summary>
    /// Year picker, filled in Page_Load with the current and previous year under a "Year"
    /// placeholder whose value is -1.
    /// </summary>
    protected System.Web.UI.WebControls.DropDownList ddlYear;
    protected System.Web.UI.WebControls.DropDownList ddlMonth;
    #endregion

    #region Properties

    /// <summary>
    /// Set the Default Profile Object in the Page.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }
    /// <summary>
    /// Set the Application Instance object in Page.
    /// </summary>
    protected HttpApplication ApplicationInstance
    {
        get { return Context.ApplicationInstance; }
    }

    #endregion

    #region Events

    protected void Page_Load(object sender, EventArgs e)
    {
        // Exposes the methods marked [Ajax.AjaxMethod] below to the page's client script through
        // the Ajax.NET utility.
        Ajax.Utility.RegisterTypeForAjax(typeof(Employee_EmployeeLeavesReport));
        // Year comes from General.ConvertUTCTimeToIndianTime, the same clock that FillMonths and
        // the lock check in ShowEmployeeLeaves read.
        int year = General.ConvertUTCTimeToIndianTime().Year;

        ddlYear.Items.Add(year.ToString());
        // Only two years are offered; in 2024, for example, the list reads Year, 2024, 2023.
        year = year - 1;
        ddlYear.Items.Add(year.ToString());
        // The placeholder goes in at index 0 after the years are added, so it stays first; -1
        // marks no year chosen.
        ddlYear.Items.Insert(0, new ListItem("Year", "-1"));         

        // Changing the year runs the client-side FillMonths script function.
        ddlYear.Attributes.Add("onchange", "FillMonths()");

    }

    #endregion
    
   
    #region Ajx Methods
    /// <summary>
    /// Fills the Months based on Year.
    /// </summary>
    /// <returns>Returns Dataset with Months based on Year</returns>
    [Ajax.AjaxMethod]
    public DataSet FillMonths(int Year)
    {
        DataSet ds = new DataSet();
        DataTable dt = new DataTable();
        dt.Columns.Add("MonthName", typeof(String));
        dt.Columns.Add("MonthValue", typeof(Int16));

        // Past years offer all 12 months; only the current year is cut short below.
        int maxMonth = 12;
        
        // In the current year, a month is offered only once its 25th has been reached. On 20 March
        // maxMonth becomes 3 and then 2, listing January and February; on 25 March, March is
        // included. From 1 to 24 January the result holds only the placeholder row.
        if (Year == General.ConvertUTCTimeToIndianTime().Year)
        {
            maxMonth = General.ConvertUTCTimeToIndianTime().Month;
            if (General.ConvertUTCTimeToIndianTime().Day < 25) { maxMonth--; }
            
        }
        DataRow dr = null;
        dr = dt.NewRow();
        dr["MonthName"] = "Month";
        // The placeholder row with value -1 is always the first row, even when no months follow
        // it.
        dr["MonthValue"] = -1;
        dt.Rows.Add(dr);

        for (int i = 1; i <= maxMonth; i++)
        {
            dr = dt.NewRow();
            // GetMonthName(i, true) supplies the display text, while MonthValue keeps the 1-based
            // month number that the other methods take as Month.
            dr["MonthName"] = General.GetMonthName(i, true);
            dr["MonthValue"] = i;
            dt.Rows.Add(dr);
        }

        dt.AcceptChanges();
        // A copy of the table goes into the returned DataSet, which holds exactly this one table.
        ds.Tables.Add(dt.Copy());
        return ds;

    }

    /// <summary>
    /// Returns the editable leave table and its buttons as one HTML string for Month and Year.
    /// Month must be 1–12, because the DaysInMonth and DateTime calls near the end throw otherwise.
    /// </summary>
    [Ajax.AjaxMethod]
    public string ShowEmployeeLeaves(int Month, int Year)
    {
        StringBuilder sb = new StringBuilder();
        CAPEmpDAL objEmpDAL = new CAPEmpDAL();

        // This is the three-argument overload with an empty last argument; the read-only preview
        // uses the two-argument one.
        DataSet ds = objEmpDAL.GetEmployeeLeaves(Month, Year, "");
        DataTable dtEmp = null;

        DataTable dtDept = null;

        // Expects exactly two tables, employees first and departments second. Any other shape
        // leaves both null, and the result is the header, an empty body and the buttons.
        if (ds != null && ds.Tables.Count == 2)
        {
            dtEmp = ds.Tables[0];
            dtDept = ds.Tables[1];
        }

        // The header spans 17 columns: serial number, hidden EmpId, name, joining date, four
        // groups of three leave kinds, and LOP. Department rows use colspan 17 to match.
        sb.Append("<table width='100%' id='tblEmployees' cellspacing='1' cellpadding='2' class='popupTable' >");
        sb.Append("<tr  class='gvHeaderStyle'>");
        sb.Append("<td width='55'  rowspan='2' align='center'>S.No.</td>");
        sb.Append("<td  rowspan='2' style='display:none;' align='center'>EmpId</td>");
        sb.Append("<td rowspan='2' width='250'>Name of the Employee</td>");
        sb.Append("<td width='77' rowspan='2' align='center'>D.O.J.</td>");
        sb.Append("<td colspan='3' align='center'>Opening Balance</td>");
        sb.Append("<td colspan='3' align='center'>Credited</td>");
        sb.Append("<td colspan='3' align='center'>&nbsp;Availed</td>");
        sb.Append("<td colspan='3' align='center'>Closing  Balance</td>");
        sb.Append("<td width='38' align='center'>LOP</td>");
        sb.Append("</tr>");

        // The second header row orders each group C.L., S.L., E.L.; the inputs below follow that
        // order, and SaveEmployeeLeaves reads amounts in it.
        sb.Append("<tr height='40' class='gvHeaderStyle'>");
        sb.Append("<td width='33' height='40' align='center'>C.L.</td>");
        sb.Append("<td width='33' align='center'>S.L.</td>");
        sb.Append("<td width='33' align='center'>E.L</td>");
        sb.Append("<td width='33' align='center'>C.L.</td>");
        sb.Append("<td width='33' align='center'>S.L.</td>");
        sb.Append("<td width='33' align='center'>E.L</td>");
        sb.Append("<td width='33' align='center'>C.L.</td>");
        sb.Append("<td width='33' align='center'>S.L.</td>");
        sb.Append("<td width='33' align='center'>E.L</td>");
        sb.Append("<td width='33' align='center'>C.L.</td>");
        sb.Append("<td width='33' align='center'>S.L.</td>");
        sb.Append("<td width='33' align='center'>E.L</td>");
        sb.Append("<td width='38'>&nbsp;</td>");
        sb.Append("</tr>");
        
        // The serial number runs on across departments instead of restarting in each one.
        int sno = 1;
        
        if (dtEmp != null && dtEmp.Rows.Count > 0)
        {         
            // Departments appear in the order of the second table. An employee whose DepartmentId
            // matches none of its rows is not listed.
            foreach (DataRow dr in dtDept.Rows)
            {
                // Employees of this department, sorted by EmployeeType descending.
                DataRow[] dRows = dtEmp.Select("DepartmentId=" + dr["DepartmentId"].ToString(), "EmployeeType DESC");
                
                sb.Append("<tr class='reportData1' style='background-color:White'><td colspan='17'>" + HttpUtility.HtmlEncode(dr["DepartmentCode"].ToString()) + "</td></tr>");
                
                // hasCredit is declared per department but reset after each employee's date cell,
                // so it colours one row at a time.
                bool hasCredit = false;
                double ob_cl, ob_sl, ob_el, cr_cl, cr_sl, cr_el;
                double cn_cl = 0, cn_sl = 0, cn_el = 0;
                double av_cl, av_sl, av_el;
                double ccl_cl, ccl_el, ccl_sl;
                foreach (DataRow Emp in dRows)
                {

                    ob_cl = 0; ob_sl = 0; ob_el = 0;
                    cr_cl = 0; cr_sl = 0; cr_el = 0;
                    cn_cl = 0; cn_sl = 0; cn_el = 0;
                    av_cl = 0; av_sl = 0; av_el = 0;
                    ccl_cl = 0; ccl_el = 0; ccl_sl = 0;
                     
                    // Each column must hold text that double.Parse accepts in the current culture.
                    // An empty or DBNull value gives an empty string, which throws and aborts the
                    // whole report.
                    ob_cl = double.Parse(Emp["CLOpen"].ToString());
                    ob_sl = double.Parse(Emp["SLOpen"].ToString());
                    ob_el = double.Parse(Emp["ELOpen"].ToString());

                    cr_cl = double.Parse(Emp["CLCredit"].ToString());
                    cr_sl = double.Parse(Emp["SLCredit"].ToString());
                    cr_el = double.Parse(Emp["ELCredit"].ToString());

                    // Credits are rounded down to the nearest half by splitting the number's text
                    // at '.' and checking the first decimal digit.
                    string[] crCl = cr_cl.ToString().Split('.');
                    string[] crSl = cr_sl.ToString().Split('.');
                    string[] crEl = cr_el.ToString().Split('.');

                    // Length 2 means the text has a fractional part; a whole number such as 3 has
                    // no '.', so it is used unchanged.
                    if (crCl.Length == 2)
                    {
                        // A first decimal below 5 drops the fraction, so 1.25 becomes 1.0. A digit
                        // of 5 or more gives .5, so 1.83 becomes 1.5 and 2.5 stays 2.5. A negative
                        // credit keeps its sign: -1.7 becomes -1.5.
                        if (Convert.ToInt16(crCl[1].Substring(0, 1)) < 5)
                        {
                            cn_cl = Convert.ToDouble(crCl[0] + ".0");
                        }
                        else if (Convert.ToInt16(crCl[1].Substring(0, 1)) >= 5)
                        {
                            cn_cl = Convert.ToDouble(crCl[0] + "." + 5);
                        }
                    }
                    else { cn_cl = cr_cl; }

                    // Same half-step rounding for the S.L. credit.
                    if (crSl.Length == 2)
                    {
                        if (Convert.ToInt16(crSl[1].Substring(0, 1)) < 5)
                        {
                            cn_sl = Convert.ToDouble(crSl[0] + ".0");
                        }
                        else if (Convert.ToInt16(crSl[1].Substring(0, 1)) >= 5)
                        {
                            cn_sl = Convert.ToDouble(crSl[0] + "." + 5);
                        }
                    }
                    else { cn_sl = cr_sl; }

                    // Same half-step rounding for the E.L. credit.
                    if (crEl.Length == 2)
                    {
                        if (Convert.ToInt16(crEl[1].Substring(0, 1)) < 5)
                        {
                            cn_el = Convert.ToDouble(crEl[0] + ".0");
                        }
                        else if (Convert.ToInt16(crEl[1].Substring(0, 1)) >= 5)
                        {
                            cn_el = Convert.ToDouble(crEl[0] + "." + 5);
                        }
                    }
                    else { cn_el = cr_el; }
                    
                    // Availed values are used as stored, without rounding.
                    av_cl = double.Parse(Emp["CLAvailed"].ToString());
                    av_sl = double.Parse(Emp["SLAvailed"].ToString());
                    av_el = double.Parse(Emp["ELAvailed"].ToString());

                    // Closing balance is opening plus rounded credit minus availed. For example,
                    // opening 2, credit 1.83 rounded to 1.5, and availed 0.5 give 3.0.
                    ccl_cl = ob_cl + cn_cl - av_cl;
                    ccl_el = ob_el + cn_el - av_el;
                    ccl_sl = ob_sl + cn_sl - av_sl;

                    sb.Append("<tr class='reportData1' >");

                    // A row is marked when any rounded credit is non-zero; a credit of 0.3 rounds
                    // to 0 and does not count.
                    if (cn_cl != 0 || cn_el != 0 || cn_sl != 0)
                    {
                        hasCredit = true;
                    }

                    sb.Append("<td align='left'>" + sno + "</td>");
                    // The hidden cell carries the employee id in an input, under the hidden EmpId
                    // header.
                    sb.Append("<td align='left' style='display:none;'><input type='text' value='" + Emp["EmployeeId"].ToString() + "' /></td>");
                    sb.Append("<td align='left'>");
                    if (hasCredit) { sb.Append("<span style='color:red;'>"); sb.Append(HttpUtility.HtmlEncode(Emp["EmployeeName"].ToString())); sb.Append("</span>"); }
                    else { sb.Append(HttpUtility.HtmlEncode(Emp["EmployeeName"].ToString())); }
                    sb.Append("</td>");
                    sb.Append("<td align='center' nowrap='nowrap'>");
                    // The joining date shows the column's ToString() text, in red under the same
                    // rule as the name.
                    if (hasCredit) { sb.Append("<span style='color:red;'>"); sb.Append(Emp["Doj"].ToString()); sb.Append("</span>"); }
                    else { sb.Append(Emp["Doj"].ToString());}
                    // Reset here so the next employee starts unmarked.
                    hasCredit = false;
                    sb.Append("</td>");
                    // Each leave cell is a 30px text box whose id is a prefix plus the employee id
                    // (txtclOpen_, txtslCredit_ and so on), giving every employee twelve distinct
                    // ids. The background marks the kind: #DFEFCD for C.L., #FFDDAA for S.L.,
                    // #CEECFF for E.L.
                    sb.Append("<td align='center' style='background-color:#DFEFCD'>");
                    sb.Append("<input type='text'  align='right' style='width:30px; text-align:right;'  value='");
                    // The format shows one decimal, negatives in brackets, and zero as 0.0: 3
                    // becomes 3.0 and -2.5 becomes (2.5).
                    sb.Append(string.Format("{0:###0.0;(###0.0);0.0}", ob_cl));
                    // Editing an opening, credit or availed box calls the client CalculateCl,
                    // CalculateSl or CalculateEl with this employee's id.
                    sb.Append("' onfocus=\"selectContent(this)\" onkeypress='validate(event);' onblur='validateEmpty(this)'  onchange=\"CalculateCl('"+Emp["EmployeeId"].ToString()+"')\"  id='txtclOpen_");
                    sb.Append(Emp["EmployeeId"].ToString()+"' />");
                    sb.Append("</td>");
                    sb.Append("<td align='center' style='background-color:#FFDDAA'>");
                    sb.Append("<input type='text' align='right' style='width:30px; text-align:right;' value='");
                    sb.Append(string.Format("{0:###0.0;(###0.0);0.0}", ob_sl));
                    sb.Append("' onfocus=\"selectContent(this)\" onkeypress='validate(event);' onblur='validateEmpty(this)' onchange=\"CalculateSl('" + Emp["EmployeeId"].ToString() + "')\" id='txtslOpen_");
                    sb.Append(Emp["EmployeeId"].ToString() + "' />");
                    sb.Append("</td>");
                    sb.Append("<td align='center' style='background-color:#CEECFF'>");
                    sb.Append("<input type='text' align='right' style='width:30px; text-align:right;' value='");
                    sb.Append(string.Format("{0:###0.0;(###0.0);0.0}", ob_el));
                    sb.Append("' onfocus=\"selectContent(this)\" onkeypress='validate(event);' onblur='validateEmpty(this);' onchange=\"CalculateEl('" + Emp["EmployeeId"].ToString() + "')\" id='txtelOpen_");
                    sb.Append(Emp["EmployeeId"].ToString() + "' />");
                    sb.Append("</td>");
                    sb.Append("<td align='center'  style='background-color:#DFEFCD'>");
                    sb.Append("<input type='text' align='right' style='width:30px; text-align:right;' value='");
                    sb.Append(string.Format("{0:###0.0;(###0.0);0.0}", cn_cl));
                    sb.Append("'  onfocus=\"selectContent(this)\"  onkeypress='validate(event);' onblur='validateEmpty(this)' onchange=\"CalculateCl('" + Emp["EmployeeId"].ToString() + "')\"  id='txtclCredit_");
                    sb.Append(Emp["EmployeeId"].ToString() + "' />");
                    sb.Append("</td>");
                    sb.Append("<td align='center' style='background-color:#FFDDAA'>");
                    sb.Append("<input type='text' align='right' style='width:30px; text-align:right;' value='");
                    sb.Append(string.Format("{0:###0.0;(###0.0);0.0}", cn_sl));
                    sb.Append("'  onfocus=\"selectContent(this)\" onkeypress='validate(event);' onblur='validateEmpty(this)' onchange=\"CalculateSl('" + Emp["EmployeeId"].ToString() + "')\" id='txtslCredit_");
                    sb.Append(Emp["EmployeeId"].ToString() + "' />");
                    sb.Append("</td>");
                    sb.Append("<td align='center' style='background-color:#CEECFF'>");
                    sb.Append("<input type='text' align='right' style='width:30px; text-align:right;' value='");
                    sb.Append(string.Format("{0:###0.0;(###0.0);0.0}", cn_el));
                    sb.Append("'  onfocus=\"selectContent(this)\" onkeypress='validate(event);' onblur='validateEmpty(this)' onchange=\"CalculateEl('" + Emp["EmployeeId"].ToString() + "')\" id='txtelCredit_");
                    sb.Append(Emp["EmployeeId"].ToString() + "' />");
                    sb.Append("</td>");
                    sb.Append("<td align='center' style='background-color:#DFEFCD'>");
                    sb.Append("<input type='text' align='right' style='width:30px; text-align:right;' value='");
                    sb.Append(string.Format("{0:###0.0;(###0.0);0.0}", av_cl));
                    sb.Append("'  onfocus=\"selectContent(this)\" onkeypress='validate(event);' onblur='validateEmpty(this)' onchange=\"CalculateCl('" + Emp["EmployeeId"].ToString() + "')\" id='txtclAvailed_");
                    sb.Append(Emp["EmployeeId"].ToString() + "' />");
                    sb.Append("</td>");
                    sb.Append("<td align='center' style='background-color:#FFDDAA'>");
                    sb.Append("<input type='text' align='right' style='width:30px; text-align:right;'  value='");
                    sb.Append(string.Format("{0:###0.0;(###0.0);0.0}", av_sl));
                    sb.Append("'  onfocus=\"selectContent(this)\" onkeypress='validate(event);' onblur='validateEmpty(this)' onchange=\"CalculateSl('" + Emp["EmployeeId"].ToString() + "')\" id='txtslAvailed_");
                    sb.Append(Emp["EmployeeId"].ToString() + "' />");
                    sb.Append("</td>");
                    sb.Append("<td align='center' style='background-color:#CEECFF'>");
                    sb.Append("<input type='text' align='right' style='width:30px; text-align:right;' value='");
                    sb.Append(string.Format("{0:###0.0;(###0.0);0.0}", av_el));
                    sb.Append("'  onfocus=\"selectContent(this)\" onkeypress='validate(event);' onblur='validateEmpty(this)' onchange=\"CalculateEl('" + Emp["EmployeeId"].ToString() + "')\" id='txtelAvailed_");
                    sb.Append(Emp["EmployeeId"].ToString() + "' /></td>");
                    sb.Append("<td align='center' style='background-color:#DFEFCD'>");
                    sb.Append("<input type='text' align='right' style='width:30px; text-align:right;'  value='");
                    sb.Append(string.Format("{0:###0.0;(###0.0);0.0}", ccl_cl));
                    // Closing boxes carry no onchange handler, unlike the nine boxes before them.
                    sb.Append("'  onfocus=\"selectContent(this)\"  onkeypress='validate(event);' onblur='validateEmpty(this)' id='txtclClosed_");
                    sb.Append(Emp["EmployeeId"].ToString() + "' />");
                    sb.Append("</td>");
                    sb.Append("<td align='center' style='background-color:#FFDDAA'>");
                    sb.Append("<input type='text' align='right' style='width:30px; text-align:right;'  value='");
                    sb.Append(string.Format("{0:###0.0;(###0.0);0.0}", ccl_sl));
                    sb.Append("'  onfocus=\"selectContent(this)\" onkeypress='validate(event);' onblur='validateEmpty(this)' id='txtslClosed_");
                    sb.Append(Emp["EmployeeId"].ToString() + "' />");
                    sb.Append("</td>");
                    sb.Append("<td align='center' style='background-color:#CEECFF'>");
                    sb.Append("<input type='text' align='right' style='width:30px; text-align:right;' value='");
                    sb.Append(string.Format("{0:###0.0;(###0.0);0.0}", ccl_el));
                    sb.Append("'  onfocus=\"selectContent(this)\" onkeypress='validate(event);' onblur='validateEmpty(this)' id='txtelClosed_");
                    sb.Append(Emp["EmployeeId"].ToString() + "' />");
                    sb.Append("</td>");
                    // The empty LOP cell keeps the row at 17 columns.
                    sb.Append("<td align='center'>&nbsp;</td>");
                    sb.Append("</tr>");     
                    sno++;
                }
            }
        }
        sb.Append("</table>");
        sb.Append("<table><tr><td>");
        // Today's day is clamped to the selected month's length so the DateTime below is valid. If
        // today is the 31st and February 2024 is chosen, the day becomes 29.
        int currentDay = Math.Min(General.ConvertUTCTimeToIndianTime().Day, DateTime.DaysInMonth(Year, Month));
        DateTime currentDateTime = new DateTime(Year, Month, currentDay);
        // The lock date is today minus one month, with the time dropped by a round trip through a
        // short-date string.
        DateTime LockedDate = System.Convert.ToDateTime(General.ConvertUTCTimeToIndianTime().AddMonths(-1).ToShortDateString());
        // A month whose same-day date falls before the lock date gets separate Save ('N') and
        // Preview buttons; later months get one Save & Preview button passing 'Y'. On 10 March,
        // choosing January gives 10 Jan < 10 Feb and both buttons. Choosing February gives 10 Feb,
        // which is not earlier, so Save & Preview appears.
        if (currentDateTime < LockedDate)
        {
            sb.Append("<input type='button' value='Save' class='buttonStyle' onclick=\"_onSaveClick('N')\" />");
            sb.Append("&nbsp;<input type='button' value='Preview' class='buttonStyle' onclick=\"_onPreview_Click()\" />");             
        }
        else
        {
            sb.Append("<input type='button' value='Save & Preview' class='buttonStyle' onclick=\"_onSaveClick('Y')\" />");
        }
        // Cancel is added in both cases.
        sb.Append("&nbsp;<input type='button' value='Cancel' class='buttonStyle' onclick='_onCancelClick();'/></td></tr></table>"); 
       
        return sb.ToString();
    }

    /// <summary>
    /// Turns the client's delimited strings into one DataTable, passes it to
    /// CAPEmpDAL.saveEmployeeLeaves, and returns that call's string.
    /// </summary>
    [Ajax.AjaxMethod]
    public string SaveEmployeeLeaves(int Month, int Year, string strEmpIds, string strAmounts,string preview)
    {
        DataTable dt = new DataTable();
        // Columns run CL, EL, SL within each group, while amounts arrive CL, SL, EL as on screen;
        // the index mapping below reorders them.
        dt.Columns.Add("EmployeeId", System.Type.GetType("System.Int16"));
        dt.Columns.Add("OCL",System.Type.GetType("System.Double"));
        dt.Columns.Add("OEL", System.Type.GetType("System.Double"));
        dt.Columns.Add("OSL", System.Type.GetType("System.Double"));
        dt.Columns.Add("CCL", System.Type.GetType("System.Double"));
        dt.Columns.Add("CEL", System.Type.GetType("System.Double"));
        dt.Columns.Add("CSL", System.Type.GetType("System.Double"));
        dt.Columns.Add("ACL", System.Type.GetType("System.Double"));
        dt.Columns.Add("AEL", System.Type.GetType("System.Double"));
        dt.Columns.Add("ASL", System.Type.GetType("System.Double"));
        dt.Columns.Add("CLCL", System.Type.GetType("System.Double"));
        dt.Columns.Add("CLEL", System.Type.GetType("System.Double"));
        dt.Columns.Add("CLSL", System.Type.GetType("System.Double"));
        dt.Columns.Add("MonthYear", System.Type.GetType("System.String"));
        
        // strEmpIds is comma-separated. strAmounts holds one '|'-separated block per employee, in
        // the same order as the ids.
        string[] empIds = strEmpIds.Split(',');
        string[] amounts = strAmounts.Split('|');
        
        // The loop stops one short of the id count, so the last piece is skipped: "12,15," splits
        // into 12, 15 and an empty piece, giving two rows. Each block needs at least 12
        // comma-separated values, or the indexing below throws.
        for (int i = 0; i < empIds.Length - 1; i++) {
            string[] amtArray = amounts[i].Split(',');
            DataRow row = dt.NewRow();
            // The strings are converted to the column types on assignment; text that is not a
            // valid Int16 or Double throws.
            row["EmployeeId"] = empIds[i];
            // Indexes 0–2 are opening C.L., S.L., E.L., 3–5 are credited, 6–8 availed and 9–11
            // closing. A block starting "2,1,5" puts 2 in OCL, 1 in OSL and 5 in OEL.
            row["OCL"] = amtArray[0];
            row["OEL"] = amtArray[2];
            row["OSL"] = amtArray[1];
            row["CCL"] = amtArray[3];
            row["CEL"] = amtArray[5];
            row["CSL"] = amtArray[4];
            row["ACL"] = amtArray[6];
            row["AEL"] = amtArray[8];
            row["ASL"] = amtArray[7];
            row["CLCL"] = amtArray[9];
            row["CLEL"] = amtArray[11];
            row["CLSL"] = amtArray[10];
            // Month and year are written without padding, for example 3/2024; the same text goes
            // to the DAL call.
            row["MonthYear"] = Month + "/" + Year;
            dt.Rows.Add(row);
        }

        CAPEmpDAL objEmpDAL = new CAPEmpDAL();
        return objEmpDAL.saveEmployeeLeaves(Month + "/" + Year, dt,0);
    }


    /// <summary>
    /// Returns a read-only HTML report of the stored figures for Month and Year, titled with the
    /// leave period and followed by the General.AppendUtilityButtons output.
    /// </summary>
    [Ajax.AjaxMethod]
    public string ShowEmployeeLeavesPreview(int Month, int Year)
    {
        StringBuilder sb = new StringBuilder();
        CAPEmpDAL objEmpDAL = new CAPEmpDAL();

        // Two-argument overload, read with the same two-table shape as in ShowEmployeeLeaves.
        DataSet ds = objEmpDAL.GetEmployeeLeaves(Month, Year);
        DataTable dtEmp = null;

        DataTable dtDept = null;

        if (ds != null && ds.Tables.Count == 2)
        {
            dtEmp = ds.Tables[0];
            dtDept = ds.Tables[1];
        }

        string preMonthName = "";
        // The period starts on the 26th of the previous month, and January wraps to December. Only
        // the selected year is printed, so Month 1, Year 2024 reads 26th December to 25th January
        // 2024.
        if (Month == 1)
        {
            preMonthName = General.GetMonthName(12, true);
        }
        else
        {
            preMonthName = General.GetMonthName(Month - 1, true);

        }
        string monthName = General.GetMonthName(Month, true);
        string currentMonthYear = "LEAVE PARTICULARS FOR THE PERIOD OF  26<sup>th</sup> " + preMonthName + " TO 25<sup>th</sup> " + monthName + " " + Year;
        
        // The wrapper is fixed at 785px wide and scrolls sideways when the 17-column table is
        // wider.
        sb.Append("<div id='tblReport' style='background-color:White;width:785px; overflow-x:auto; overflow-y:hidden;'>");
        sb.Append("<table width='100%' cellspacing='0'><tr><td>" + General.ReportHead(currentMonthYear) + "</td></tr></table>");
        sb.Append("<table width='100%' id='tblEmployees' cellspacing='1' cellpadding='2' style='background-color:gray' >");
        sb.Append("<tr  class='gvHeaderStyle' style='background-color:White;'>");
        sb.Append("<td width='55'  rowspan='2' align='center'>S.No.</td>");
        sb.Append("<td  rowspan='2' style='display:none;' align='center'>EmpId</td>");
        sb.Append("<td rowspan='2' width='250'>Name of the Employee</td>");
        sb.Append("<td width='77' rowspan='2' align='center'>D.O.J.</td>");
        sb.Append("<td colspan='3' align='center'>Opening Balance</td>");
        sb.Append("<td colspan='3' align='center'>Credited</td>");
        sb.Append("<td colspan='3' align='center'>&nbsp;Availed</td>");
        sb.Append("<td colspan='3' align='center'>Closing  Balance</td>");        
        sb.Append("<td width='38' align='center'>LOP</td>");
        sb.Append("</tr>");

        sb.Append("<tr height='40' class='gvHeaderStyle'  style='background-color:White;'>");
                
        sb.Append("<td width='33' height='40' align='center'>C.L.</td>");
        sb.Append("<td width='33' align='center'>S.L.</td>");
        sb.Append("<td width='33' align='center'>E.L</td>");
        
        sb.Append("<td width='33' align='center'>C.L.</td>");
        sb.Append("<td width='33' align='center'>S.L.</td>");
        sb.Append("<td width='33' align='center'>E.L</td>");
       
        sb.Append("<td width='33' align='center'>C.L.</td>");
        sb.Append("<td width='33' align='center'>S.L.</td>");
        sb.Append("<td width='33' align='center'>E.L</td>");
        
        sb.Append("<td width='33' align='center'>C.L.</td>");
        sb.Append("<td width='33' align='center'>S.L.</td>");
        sb.Append("<td width='33' align='center'>E.L</td>");
        sb.Append("<td width='38'>&nbsp;</td>");
        sb.Append("</tr>");

        int sno = 1;

        if (dtEmp != null && dtEmp.Rows.Count > 0)
        {            
            foreach (DataRow dr in dtDept.Rows)
            {
                // No sort order is given here, unlike in the editable table.
                DataRow[] dRows = dtEmp.Select("DepartmentId=" + dr["DepartmentId"].ToString());

                sb.Append("<tr class='reportData1' style='background-color:White'><td colspan='17'>" + HttpUtility.HtmlEncode(dr["DepartmentCode"].ToString()) + "</td></tr>");

                bool hasCredit = false;
                

                foreach (DataRow Emp in dRows)
                {

                    sb.Append("<tr class='reportData1' style='background-color:White' >");
                    double cn_cl = 0, cn_sl = 0, cn_el = 0;
                    // Marking here needs a raw credit above zero. The editable table tests rounded
                    // credits for non-zero, so the two views can mark different rows.
                    cn_cl = double.Parse(Emp["CLCredit"].ToString());
                    cn_el = double.Parse(Emp["ELCredit"].ToString());
                    cn_sl = double.Parse(Emp["SLCredit"].ToString());
                    if (cn_cl > 0 || cn_el > 0 || cn_sl > 0)
                    {
                        hasCredit = true;
                    }

                    sb.Append("<td align='left'>" + sno + "</td>");
                    sb.Append("<td align='left' style='display:none;'><input type='text' value='" + Emp["EmployeeId"].ToString() + "' /></td>");
                    sb.Append("<td align='left'>");
                    if (hasCredit) { sb.Append("<span style='color:red;'>"); sb.Append(HttpUtility.HtmlEncode(Emp["EmployeeName"].ToString())); sb.Append("</span>"); }
                    else { sb.Append(HttpUtility.HtmlEncode(Emp["EmployeeName"].ToString())); }
                    sb.Append("</td>");
                    sb.Append("<td align='center' nowrap='nowrap'>");
                    if (hasCredit) { sb.Append("<span style='color:red;'>"); sb.Append(Emp["Doj"].ToString()); sb.Append("</span>"); }
                    else { sb.Append(Emp["Doj"].ToString()); }
                    hasCredit = false;
                    sb.Append("</td>");
                    sb.Append("<td align='center'>");
                    // Stored values are written in their raw string form, without the one-decimal
                    // format or half-step rounding. Closing balances come from the stored
                    // CLClosed, SLClosed and ELClosed columns rather than being computed.
                    sb.Append(Emp["CLOpen"].ToString());
                    sb.Append("</td>");
                    sb.Append("<td align='center'>");
                    sb.Append(Emp["SLOpen"].ToString());
                    sb.Append("</td>");
                    sb.Append("<td align='center'>");
                    sb.Append(Emp["ELOpen"].ToString());
                    sb.Append("</td>");
                    sb.Append("<td align='center'>");
                    sb.Append(Emp["CLCredit"].ToString());
                    sb.Append("</td>");
                    sb.Append("<td align='center'>");
                    sb.Append(Emp["SLCredit"].ToString());
                    sb.Append("</td>");
                    sb.Append("<td align='center'>");
                    sb.Append(Emp["ELCredit"].ToString());

                    sb.Append("</td>");
                    sb.Append("<td align='center'>");

                    sb.Append(Emp["CLAvailed"].ToString());
                    sb.Append("</td>");
                    sb.Append("<td align='center'>");

                    sb.Append(Emp["SLAvailed"].ToString());
                    sb.Append("</td>");
                    sb.Append("<td align='center'>");

                    sb.Append(Emp["ELAvailed"].ToString());
                    sb.Append("</td>");
                    sb.Append("<td align='center'>");

                    sb.Append(Emp["CLClosed"].ToString());
                    sb.Append("</td>");
                    sb.Append("<td align='center'>");

                    sb.Append(Emp["SLClosed"].ToString());
                    sb.Append("</td>");
                    sb.Append("<td align='center'>");

                    sb.Append(Emp["ELClosed"].ToString());
                    sb.Append("</td>");
                    sb.Append("<td align='center'>&nbsp;</td>");
                    sb.Append("</tr>");
                    sno++;
                    
                }
            }
        }
        sb.Append("</table>");
        sb.Append("</div>");
        // Utility buttons are appended after the report wrapper closes.
        sb.Append(General.AppendUtilityButtons(true, ""));
        return sb.ToString();
    }
    #endregion   
}
