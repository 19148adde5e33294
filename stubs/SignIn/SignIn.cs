// Stand-in for the package's log-in, which lives in another module. Login.aspx (registered in web.config)
// takes an employee code and a level (1 = administrator), reads that employee's row and sets the session
// keys the Employee pages read and the profile properties (UserName, Theme), then returns to ReturnUrl.
// SessionProfileProvider stands in for the package's profile store (SqlProfileProvider on SQL Server):
// it keeps a signed-in visitor's profile properties in his session; a visitor who has not signed in has none.
using System.Configuration;
using System.Configuration.Provider;
using System.Data;
using System.Web;
using System.Web.Profile;
using System.Web.SessionState;
using NsCAPDAL;

namespace SignIn
{
    public class LoginHandler : IHttpHandler, IRequiresSessionState
    {
        public bool IsReusable { get { return false; } }

        public void ProcessRequest(HttpContext context)
        {
            string code = context.Request["code"], level = context.Request["level"] ?? "1", returnUrl = context.Request["ReturnUrl"] ?? "";
            string message = "";
            if (!string.IsNullOrEmpty(code))
            {
                DataTable dt = new CAPEmpDAL().GetEmployeeDetails(code).Tables[0];
                if (dt.Rows.Count == 1)
                {
                    DataRow dr = dt.Rows[0];
                    context.Session["UserId"] = dr["EmployeeId"].ToString();
                    context.Session["UserCode"] = dr["EmployeeCode"].ToString();
                    context.Session["EmpCode"] = dr["EmployeeCode"].ToString();
                    context.Session["UserName"] = dr["EmployeeName"].ToString();
                    context.Session["DepartmentId"] = dr["DepartmentId"].ToString();
                    context.Session["LevelId"] = level;
                    context.Session["DefaultTheme"] = "";
                    context.Profile.SetPropertyValue("UserName", dr["EmployeeName"].ToString());
                    context.Profile.SetPropertyValue("Theme", "");
                    context.Profile.Save();
                    if (returnUrl != "")
                    {
                        context.Response.Redirect(returnUrl);
                        return;
                    }
                    message = "Signed in as " + HttpUtility.HtmlEncode(dr["EmployeeName"]) + " (level " + HttpUtility.HtmlEncode(level) + ").";
                }
                else
                    message = "No employee has the code " + HttpUtility.HtmlEncode(code) + ".";
            }
            context.Response.ContentType = "text/html";
            context.Response.Write("<html><body><form method='get' action='Login.aspx'><p>" + message + "</p>"
                + "Employee code <input name='code' /> Level <select name='level'><option value='1'>1 (administrator)</option><option value='2'>2</option></select>"
                + "<input type='hidden' name='ReturnUrl' value='" + HttpUtility.HtmlAttributeEncode(returnUrl) + "' /> <input type='submit' value='Sign in' /></form></body></html>");
        }
    }

    public class SessionProfileProvider : ProfileProvider
    {
        public override string ApplicationName { get; set; }

        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection properties)
        {
            var session = HttpContext.Current.Session;
            if (session == null || session["UserId"] == null)
                throw new ProviderException("The visitor has not signed in.");
            var values = new SettingsPropertyValueCollection();
            foreach (SettingsProperty property in properties)
                values.Add(new SettingsPropertyValue(property) { PropertyValue = session["Profile." + property.Name], IsDirty = false });
            return values;
        }

        /// <summary>
        /// Every value is written to the session under "Profile." plus its name, whatever its
        /// IsDirty flag. SqlProfileProvider writes to its database instead.
        /// </summary>
        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection values)
        {
            foreach (SettingsPropertyValue value in values)
                HttpContext.Current.Session["Profile." + value.Name] = value.PropertyValue;
        }

        /// <summary>
        /// SqlProfileProvider deletes, counts and searches stored profiles. In this stub, every one
        /// of these members throws NotSupportedException.
        /// </summary>
        public override int DeleteProfiles(ProfileInfoCollection profiles) { throw new System.NotSupportedException(); }
        public override int DeleteProfiles(string[] usernames) { throw new System.NotSupportedException(); }
        public override int DeleteInactiveProfiles(ProfileAuthenticationOption authenticationOption, System.DateTime userInactiveSinceDate) { throw new System.NotSupportedException(); }
        public override int GetNumberOfInactiveProfiles(ProfileAuthenticationOption authenticationOption, System.DateTime userInactiveSinceDate) { throw new System.NotSupportedException(); }
        public override ProfileInfoCollection GetAllProfiles(ProfileAuthenticationOption authenticationOption, int pageIndex, int pageSize, out int totalRecords) { throw new System.NotSupportedException(); }
        public override ProfileInfoCollection GetAllInactiveProfiles(ProfileAuthenticationOption authenticationOption, System.DateTime userInactiveSinceDate, int pageIndex, int pageSize, out int totalRecords) { throw new System.NotSupportedException(); }
        public override ProfileInfoCollection FindProfilesByUserName(ProfileAuthenticationOption authenticationOption, string usernameToMatch, int pageIndex, int pageSize, out int totalRecords) { throw new System.NotSupportedException(); }
        public override ProfileInfoCollection FindInactiveProfilesByUserName(ProfileAuthenticationOption authenticationOption, string usernameToMatch, System.DateTime userInactiveSinceDate, int pageIndex, int pageSize, out int totalRecords) { throw new System.NotSupportedException(); }
    }
}
