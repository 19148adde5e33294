using System;
using System.Configuration;
using System.Globalization;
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

    // Text encrypted with a key (AES, key and IV derived from the key text; the same text and key always give the same result), as Base64.
    public static string EncryptFromBase64String(string plainText, string key)
    {
        using (var aes = Aes(key))
        using (var encryptor = aes.CreateEncryptor())
        {
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(plainText);
            return Convert.ToBase64String(encryptor.TransformFinalBlock(bytes, 0, bytes.Length));
        }
    }

    // The text that EncryptFromBase64String gave as cipherText with the same key.
    public static string DecryptFromBase64String(string cipherText, string key)
    {
        using (var aes = Aes(key))
        using (var decryptor = aes.CreateDecryptor())
        {
            byte[] bytes = Convert.FromBase64String(cipherText);
            return System.Text.Encoding.UTF8.GetString(decryptor.TransformFinalBlock(bytes, 0, bytes.Length));
        }
    }

    static System.Security.Cryptography.Aes Aes(string key)
    {
        var aes = System.Security.Cryptography.Aes.Create();
        using (var sha = System.Security.Cryptography.SHA256.Create())
            aes.Key = sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(key));
        using (var md5 = System.Security.Cryptography.MD5.Create())
            aes.IV = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(key));
        return aes;
    }
}
