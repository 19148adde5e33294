/*
 * Serves an Ajax check on the employee edit page that returns a screen identifier when the current
 * session may edit a given employee code. Page_Init registers the class for Ajax calls on every
 * request and, on first load, hooks the master page's body onload to _onBodyLoad.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.SessionState;
using Ajax;
using NsCAPDAL;

public partial class EmployeeEdit : System.Web.UI.Page,IRequiresSessionState
{
    protected Label lblErr;

    protected void Page_Init(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(EmployeeEdit));
        if (!IsPostBack)
        {
            // The master page must have a body control with ID MasterBody; if it is not found, no
            // onload handler is added.
            HtmlGenericControl body = (HtmlGenericControl)this.Master.FindControl("MasterBody");
            if (body != null)
            {
                body.Attributes.Add("onload", "_onBodyLoad()");
            }
        }
    }

    [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
    public int IsEmployee(string empcode, bool allowedit)
    {
        int rtn = 0;
        if (Session["UserId"] != null && Session["LevelId"] != null)
        {
            int curUserLevelId = Convert.ToInt16(Session["LevelId"]);
            if (curUserLevelId == 1 || Session["EmpCode"].ToString() == empcode)
            {
                CAPEmpDAL objemp = new CAPEmpDAL();
                DataSet ds = objemp.GetEmployeeDetails(empcode);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    CAPAdminDAL objAdmin = new CAPAdminDAL();
                    // The screen lookup is keyed by the link page after it passes through
                    // General.EncryptFromBase64String.
                    DataTable dt = objAdmin.GetScreenDetailsByLinkPage(General.EncryptFromBase64String("EmployeeMaster.aspx?scrid=56", "CHANGEME"));
                    // Zero or several matching screens leave rtn at 0.
                    if (dt.Rows.Count == 1)
                    {
                        rtn = int.Parse(dt.Rows[0]["ScreenId"].ToString());
                    }
                }
            }
        }
        return rtn;
    }

    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
    }

    protected HttpApplication ApplicationInstance
    {
        get { return Context.ApplicationInstance; }
    }
}
