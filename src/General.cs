using System;
using System.Configuration;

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
}
