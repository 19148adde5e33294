/*
 * Records a staff member's rejoin through an Ajax call. It checks the session, converts the join
 * date with General.DateConversion and returns whatever CAPEmpDAL.StaffRejoin returns.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Ajax;
using NsCAPDAL;
using System.Web.SessionState;


public class Employee_staffrejoin : System.Web.UI.Page,IRequiresSessionState
{
    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
    }

    protected HttpApplication ApplicationInstance
    {
        get { return Context.ApplicationInstance; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(Employee_staffrejoin));
    }

    [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
    public string RejoinStaff(string employeecode, string joindate)
    {
        // A missing UserId returns "SE" before any date conversion or data call.
        if (Session["UserId"] == null)
            return "SE";
        
        // The converted date replaces the caller's value before it reaches StaffRejoin.
        joindate = General.DateConversion(joindate);
        CAPEmpDAL objemp = new CAPEmpDAL();
        return objemp.StaffRejoin(employeecode, joindate);
    }


}
