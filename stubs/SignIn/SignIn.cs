// Stand-in for the package's log-in, which lives in another module. Login.aspx (registered in web.config)
// takes an employee code and a level (1 = administrator), reads that employee's row and sets the session
// keys the Employee pages read, then returns to ReturnUrl.
using System.Data;
using System.Web;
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
}
