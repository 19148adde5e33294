using System;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.Text;
using System.Web;
using System.Web.UI.WebControls;

// Shared helpers of the College Automation Package that the Employee pages call.
public class General
{
    public static string CollegeName { get { return ConfigurationManager.AppSettings["CollegeName"]; } }

    public static string CollegePlace { get { return ConfigurationManager.AppSettings["CollegePlace"]; } }

    public static string CollegeShortName { get { return ConfigurationManager.AppSettings["CollegeShortName"]; } }

    public static string PrincipalName { get { return ConfigurationManager.AppSettings["PrincipalName"]; } }

    public static string SocietyName { get { return ConfigurationManager.AppSettings["SocietyName"]; } }

    public static string Village { get { return ConfigurationManager.AppSettings["Village"]; } }

    public static string District { get { return ConfigurationManager.AppSettings["District"]; } }

    // India Standard Time, UTC + 5:30.
    public static DateTime ConvertUTCTimeToIndianTime()
    {
        // 330 minutes is 5 hours 30 minutes. No daylight saving is applied.
        return DateTime.UtcNow.AddMinutes(330);
    }

    // A date typed in Indian order, dd/MM/yyyy, as dd-MMM-yyyy (05/01/2024 -> 05-Jan-2024); other text is returned as it is.
    public static string DateConversion(string date)
    {
        DateTime d;
        // d/M/yyyy also accepts unpadded input such as 5/1/2024, and surrounding spaces are
        // allowed. The invariant culture keeps month names in English whatever the server's
        // culture.
        if (DateTime.TryParseExact(date, new[] { "dd/MM/yyyy", "d/M/yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out d))
            return d.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture);
        return date;
    }

    public static string IndianDateFormat(DateTime date)
    {
        return date.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// month runs from 1 to 12. Outside 1 to 13 the call throws ArgumentOutOfRangeException.
    /// </summary>
    public static string GetMonthName(int month, bool fullName)
    {
        return fullName ? CultureInfo.InvariantCulture.DateTimeFormat.GetMonthName(month) : CultureInfo.InvariantCulture.DateTimeFormat.GetAbbreviatedMonthName(month);
    }

    // Keeps a user who is not an administrator (LevelId 1) to his own department in a department list.
    public static void SetStaffDepartment(DropDownList ddl)
    {
        var session = HttpContext.Current.Session;
        // Without a session, or for LevelId 1, the list is left as it is.
        if (session == null || Convert.ToString(session["LevelId"]) == "1")
            return;
        ListItem item = ddl.Items.FindByValue(Convert.ToString(session["DepartmentId"]));
        if (item != null)
            ddl.SelectedValue = item.Value;
        // A disabled select is not sent back with a form. The list is disabled even when the
        // user's department is not among its items.
        ddl.Attributes.Add("disabled", "disabled");
    }

    // The letter-head of a printable report with its heading.
    public static string ReportHead(string heading)
    {
        return "<table width='100%' class='reportHead'><tr><td align='center'><b>" + CollegeName + "</b><br/>" + CollegePlace
            + "</td></tr><tr><td align='center' class='reportHeading1'>" + heading + "</td></tr></table>";
    }

    // The letter-head of a printable certificate, without a heading.
    public static string ReportHead()
    {
        return "<table width='100%' class='reportHead'><tr><td align='center'><b>" + CollegeName + "</b><br/>" + CollegePlace + "</td></tr></table>";
    }

    // The buttons under a report: Print and Close, which runs onCloseScript or, given none, clears the report they stand under.
    public static string AppendUtilityButtons(bool allowPrint, string onCloseScript)
    {
        // Only an empty string selects the default. A null is concatenated as nothing.
        if (onCloseScript == "")
            onCloseScript = "$(this).parent().parent().html('');ResizeIFrame();";
        // onCloseScript sits inside a double-quoted attribute, so it may only use single quotes.
        return "<div class='utilityButtons'>" + (allowPrint ? "<input type='button' class='buttonStyle' value='Print' onclick='window.print()' /> " : "")
            + "<input type='button' class='buttonStyle' value='Close' onclick=\"" + onCloseScript + "\" /></div>";
    }

    // The text encrypted with TripleDES (ECB) under the MD5 hash of the key, as Base64; the same text always gives the same result.
    public static string EncryptFromBase64String(string plainText, string key)
    {
        using (var _des = TripleDes(key))
        {
            byte[] _bytes = System.Text.Encoding.UTF8.GetBytes(plainText);
            return Convert.ToBase64String(_des.CreateEncryptor().TransformFinalBlock(_bytes, 0, _bytes.Length));
        }
    }

    // The inverse of EncryptFromBase64String.
    public static string DecryptFromBase64String(string cipherText, string key)
    {
        using (var _des = TripleDes(key))
        {
            // A wrong key or altered text usually fails the PKCS7 padding check and throws. Text
            // that is not Base64 throws FormatException.
            byte[] _bytes = Convert.FromBase64String(cipherText);
            return System.Text.Encoding.UTF8.GetString(_des.CreateDecryptor().TransformFinalBlock(_bytes, 0, _bytes.Length));
        }
    }

    /// <summary>
    /// The MD5 hash is 16 bytes, which TripleDES takes as a two-part key. Both methods must get the
    /// same key string. ECB uses no IV.
    /// </summary>
    static System.Security.Cryptography.TripleDES TripleDes(string key)
    {
        var _des = System.Security.Cryptography.TripleDES.Create();
        using (var _md5 = System.Security.Cryptography.MD5.Create())
            _des.Key = _md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(key));
        _des.Mode = System.Security.Cryptography.CipherMode.ECB;
        _des.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
        return _des;
    }

    // The total of experiences given in years (2.5 = 2 years 6 months) as "2 Years 6 Months".
    public static string CalculateYearsAndMonths(decimal[] experiences)
    {
        decimal _years = 0;
        foreach (decimal _experience in experiences)
            _years += _experience;
        // The total is rounded to whole months. For example, 2.5 + 1.25 = 3.75 years = 45 months,
        // which gives "3 Years 9 Months". An empty array gives "0 Years 0 Months".
        int _months = (int)Math.Round(_years * 12);
        return _months / 12 + " Years " + _months % 12 + " Months";
    }

    // The names of the months of a year whose salary can be worked out: all of a past year; of this year up to this month,
    // the one before until the 25th.
    public string[] GetMonthsForYear(int year)
    {
        DateTime _today = ConvertUTCTimeToIndianTime();
        // For the current year, 20 March gives 2 (January and February) and 25 March gives 3. A
        // day before the 25th in January gives an empty array, as does any later year.
        int _months = year < _today.Year ? 12 : year > _today.Year ? 0 : _today.Day < 25 ? _today.Month - 1 : _today.Month;
        string[] _names = new string[_months];
        for (int i = 0; i < _months; i++)
            _names[i] = GetMonthName(i + 1, true);
        return _names;
    }

    // Binds the departments to a drop-down list under a first item of value 0 and runs onChangeScript when another is chosen.
    public void FillDepartmentDropDown(DropDownList ddl, string firstItemText, string onChangeScript)
    {
        ddl.DataValueField = "DepartmentId";
        ddl.DataTextField = "DepartmentName";
        ddl.DataSource = new NsCAPDAL.CAPAdminDAL().GetDepartments(0);
        ddl.DataBind();
        // The first item is inserted after DataBind, because binding replaces the list's items.
        ddl.Items.Insert(0, new ListItem(firstItemText, "0"));
        ddl.Attributes.Add("onchange", onChangeScript);
    }

    // A list box (id lstEmployees, width in %) of the present staff of a department (0 = all) that runs onClickScript when clicked;
    // an option's value is the EmployeeId, its title the DepartmentId.
    public string EmployeesListBox(int departmentId, int width, string onClickScript)
    {
        // onClickScript sits inside a single-quoted attribute, so it may only use double quotes.
        StringBuilder sb = new StringBuilder("<select id='lstEmployees' size='10' style='width:" + width + "%' onclick='" + onClickScript + "'>");
        foreach (DataRow dr in new NsCAPDAL.CAPEmpDAL().GetEmployeesList(departmentId).Tables[0].Rows)
            sb.Append("<option value='" + dr["EmployeeId"] + "' title='" + dr["DepartmentId"] + "'>" + HttpUtility.HtmlEncode(dr["EmployeeCode"] + " - " + dr["EmployeeName"]) + "</option>");
        return sb.Append("</select>").ToString();
    }

    // A table of one employee's additional work: name, related to (department, college or society), period or year, description.
    public string FillEmployeeAdditionalWork(int employeeId)
    {
        DataTable dt = new NsCAPDAL.CAPAdminDAL().GetFacultyAdditionalWork(employeeId);
        if (dt.Rows.Count == 0)
            return "<span class='style24'>No additional work.</span>";
        StringBuilder sb = new StringBuilder("<table width='100%' cellspacing='0' cellpadding='2' border='1'><tr class='reportHeading2' align='left'>"
            + "<td>Sl.No</td><td>Name Of Work</td><td>Related To</td><td>Period</td><td>Description</td></tr>");
        int sno = 1;
        foreach (DataRow row in dt.Rows)
        {
            string workType = row["WorkType"].ToString();
            // An unknown WorkType leaves the Related To cell empty. Any WorkPeriodType other than
            // "P" shows WorkYear.
            sb.Append("<tr class='reportData1' align='left'><td>" + sno++ + "</td><td>" + HttpUtility.HtmlEncode(row["NameOfWork"]) + "</td><td>"
                + (workType == "D" ? "Department" : workType == "C" ? "College" : workType == "S" ? "Society" : "") + "</td><td>"
                + (row["WorkPeriodType"].ToString() == "P" ? row["FDate"] + " To " + row["TDate"] : "For the year " + row["WorkYear"]) + "</td><td>" + HttpUtility.HtmlEncode(row["WorkDescription"]) + "</td></tr>");
        }
        return sb.Append("</table>").ToString();
    }

    // The attendance register of one employee, a department or all (0) from fromDate to toDate (dd/MM/yyyy): each employee's
    // days with the first and the last punch, and the leave, Sunday, holiday or absence.
    public string GenerateStaffAttendanceRegistr(int employeeId, int departmentId, string employeeName, string fromDate, string toDate)
    {
        // Tables used: [0] holidays (HolidayDate to ToDate), [1] employees, [2] leaves (LeaveFrom
        // to LeaveTo), [3] punches keyed by the device's Userid and by CheckDate as dd/MM/yyyy
        // text.
        DataSet _ds = new NsCAPDAL.CAPEmpDAL().GetStaffAttendanceMaster(employeeId, departmentId, DateConversion(fromDate), DateConversion(toDate));
        // Text that is not dd/MM/yyyy passes through DateConversion unchanged, and Parse may then
        // throw FormatException.
        DateTime _from = DateTime.Parse(DateConversion(fromDate), CultureInfo.InvariantCulture), _to = DateTime.Parse(DateConversion(toDate), CultureInfo.InvariantCulture);
        StringBuilder _sb = new StringBuilder("<div id='tblReport' style='background-color:White'>");
        _sb.Append(ReportHead("STAFF ATTENDANCE REGISTER ( " + fromDate + " to " + toDate + " )"));
        if (employeeId > 0)
            _sb.Append("<div align='center' class='reportHeading2'>" + HttpUtility.HtmlEncode(employeeName) + "</div>");
        foreach (DataRow _emp in _ds.Tables[1].Rows)
        {
            _sb.Append("<br/><table width='95%' cellspacing='0' cellpadding='2' class='reportTable'><tr class='reportHeading2WithBackground'><td colspan='5' align='left'>"
                + HttpUtility.HtmlEncode(_emp["EmployeeCode"].ToString()) + "&nbsp;" + HttpUtility.HtmlEncode(_emp["EmployeeName"].ToString()) + "</td></tr><tr class='reportHeading2WithBackground'><td class='cellBorder'>Date</td>"
                + "<td class='cellBorder'>Day</td><td class='cellBorder'>In-Time</td><td class='cellBorder'>Out-Time</td><td class='cellBorder'>Remarks</td></tr>");
            // Both ends are included. A fromDate after toDate leaves each employee's table with
            // headings only.
            for (DateTime _day = _from; _day <= _to; _day = _day.AddDays(1))
            {
                // The #...# form is a date literal in DataTable expressions. CheckDate is compared
                // as text, so it must match the dd/MM/yyyy form.
                string _date = IndianDateFormat(_day), _literal = "#" + _day.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture) + "#";
                DataRow[] _punches = _ds.Tables[3].Select("Userid='" + _emp["DeviceId"] + "' And CheckDate='" + _date + "'", "CheckTime");
                DataRow[] _leaves = _ds.Tables[2].Select("EmployeeId=" + _emp["EmployeeId"] + " And " + _literal + ">=LeaveFrom And " + _literal + "<=LeaveTo");
                // Precedence is leave, then Sunday, then holiday, then Absent. A leave day with
                // punches still shows the leave type.
                string _remarks = _leaves.Length > 0 ? _leaves[0]["LeaveType"].ToString()
                    : _day.DayOfWeek == DayOfWeek.Sunday ? "Sunday"
                    : _ds.Tables[0].Select(_literal + ">=HolidayDate And " + _literal + "<=ToDate").Length > 0 ? "Holiday"
                    : _punches.Length == 0 ? "Absent" : "";
                // Punches are sorted by CheckTime. The first is the in-time, and the last is shown
                // as the out-time only when there are at least two.
                _sb.Append("<tr><td class='cellBorder'>" + _date + "</td><td class='cellBorder'>" + _day.DayOfWeek + "</td><td class='cellBorder'>"
                    + (_punches.Length > 0 ? Convert.ToDateTime(_punches[0]["CheckTime"]).ToString("hh:mm tt", CultureInfo.InvariantCulture) : "") + "</td><td class='cellBorder'>"
                    + (_punches.Length > 1 ? Convert.ToDateTime(_punches[_punches.Length - 1]["CheckTime"]).ToString("hh:mm tt", CultureInfo.InvariantCulture) : "")
                    + "</td><td class='cellBorder'>" + _remarks + "</td></tr>");
            }
            _sb.Append("</table>");
        }
        // Close clears #divReport instead of the default target.
        return _sb.Append("</div>" + AppendUtilityButtons(true, "$('#divReport').html('')")).ToString();
    }
}
