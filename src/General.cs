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

    // India Standard Time, UTC + 5:30.
    public static DateTime ConvertUTCTimeToIndianTime()
    {
        return DateTime.UtcNow.AddMinutes(330);
    }

    // A date typed in Indian order, dd/MM/yyyy, as dd-MMM-yyyy (05/01/2024 -> 05-Jan-2024); other text is returned as it is.
    public static string DateConversion(string date)
    {
        DateTime d;
        if (DateTime.TryParseExact(date, new[] { "dd/MM/yyyy", "d/M/yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out d))
            return d.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture);
        return date;
    }

    public static string IndianDateFormat(DateTime date)
    {
        return date.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
    }

    public static string GetMonthName(int month, bool fullName)
    {
        return fullName ? CultureInfo.InvariantCulture.DateTimeFormat.GetMonthName(month) : CultureInfo.InvariantCulture.DateTimeFormat.GetAbbreviatedMonthName(month);
    }

    // Keeps a user who is not an administrator (LevelId 1) to his own department in a department list.
    public static void SetStaffDepartment(DropDownList ddl)
    {
        var session = HttpContext.Current.Session;
        if (session == null || Convert.ToString(session["LevelId"]) == "1")
            return;
        ListItem item = ddl.Items.FindByValue(Convert.ToString(session["DepartmentId"]));
        if (item != null)
            ddl.SelectedValue = item.Value;
        ddl.Enabled = false;
    }

    // The letter-head of a printable report with its heading.
    public static string ReportHead(string heading)
    {
        return "<table width='100%' class='reportHead'><tr><td align='center'><b>" + CollegeName + "</b><br/>" + CollegePlace
            + "</td></tr><tr><td align='center' class='reportHeading1'>" + heading + "</td></tr></table>";
    }

    // The buttons under a report: Print and Close, which runs onCloseScript.
    public static string AppendUtilityButtons(bool allowPrint, string onCloseScript)
    {
        return "<div class='utilityButtons'>" + (allowPrint ? "<input type='button' class='buttonStyle' value='Print' onclick='window.print()' /> " : "")
            + "<input type='button' class='buttonStyle' value='Close' onclick=\"" + onCloseScript + "\" /></div>";
    }

    // The attendance register of one employee, a department or all (0) from fromDate to toDate (dd/MM/yyyy): each employee's
    // days with the first and the last punch, and the leave, Sunday, holiday or absence.
    public string GenerateStaffAttendanceRegistr(int employeeId, int departmentId, string employeeName, string fromDate, string toDate)
    {
        DataSet _ds = new NsCAPDAL.CAPEmpDAL().GetStaffAttendanceMaster(employeeId, departmentId, DateConversion(fromDate), DateConversion(toDate));
        DateTime _from = DateTime.Parse(DateConversion(fromDate), CultureInfo.InvariantCulture), _to = DateTime.Parse(DateConversion(toDate), CultureInfo.InvariantCulture);
        StringBuilder _sb = new StringBuilder("<div id='tblReport' style='background-color:White'>");
        _sb.Append(ReportHead("STAFF ATTENDANCE REGISTER ( " + fromDate + " to " + toDate + " )"));
        if (employeeId > 0)
            _sb.Append("<div align='center' class='reportHeading2'>" + employeeName + "</div>");
        foreach (DataRow _emp in _ds.Tables[1].Rows)
        {
            _sb.Append("<br/><table width='95%' cellspacing='0' cellpadding='2' class='reportTable'><tr class='reportHeading2WithBackground'><td colspan='5' align='left'>"
                + _emp["EmployeeCode"] + "&nbsp;" + _emp["EmployeeName"] + "</td></tr><tr class='reportHeading2WithBackground'><td class='cellBorder'>Date</td>"
                + "<td class='cellBorder'>Day</td><td class='cellBorder'>In-Time</td><td class='cellBorder'>Out-Time</td><td class='cellBorder'>Remarks</td></tr>");
            for (DateTime _day = _from; _day <= _to; _day = _day.AddDays(1))
            {
                string _date = IndianDateFormat(_day), _literal = "#" + _day.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture) + "#";
                DataRow[] _punches = _ds.Tables[3].Select("Userid='" + _emp["DeviceId"] + "' And CheckDate='" + _date + "'", "CheckTime");
                DataRow[] _leaves = _ds.Tables[2].Select("EmployeeId=" + _emp["EmployeeId"] + " And " + _literal + ">=LeaveFrom And " + _literal + "<=LeaveTo");
                string _remarks = _leaves.Length > 0 ? _leaves[0]["LeaveType"].ToString()
                    : _day.DayOfWeek == DayOfWeek.Sunday ? "Sunday"
                    : _ds.Tables[0].Select(_literal + ">=HolidayDate And " + _literal + "<=ToDate").Length > 0 ? "Holiday"
                    : _punches.Length == 0 ? "Absent" : "";
                _sb.Append("<tr><td class='cellBorder'>" + _date + "</td><td class='cellBorder'>" + _day.DayOfWeek + "</td><td class='cellBorder'>"
                    + (_punches.Length > 0 ? Convert.ToDateTime(_punches[0]["CheckTime"]).ToString("hh:mm tt", CultureInfo.InvariantCulture) : "") + "</td><td class='cellBorder'>"
                    + (_punches.Length > 1 ? Convert.ToDateTime(_punches[_punches.Length - 1]["CheckTime"]).ToString("hh:mm tt", CultureInfo.InvariantCulture) : "")
                    + "</td><td class='cellBorder'>" + _remarks + "</td></tr>");
            }
            _sb.Append("</table>");
        }
        return _sb.Append("</div>" + AppendUtilityButtons(true, "$('#divReport').html('')")).ToString();
    }
}
