/*
 * Returns a staff attendance register for a date range through an Ajax call, using the session
 * user's ID and name. Page_Load registers both this class and AjaxGeneral for Ajax on every
 * request.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Ajax;
using System.Web.SessionState;



public class Employee_rptstaffregister : System.Web.UI.Page, IRequiresSessionState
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
        Utility.RegisterTypeForAjax(typeof(Employee_rptstaffregister));
        Utility.RegisterTypeForAjax(typeof(AjaxGeneral));
    }

    [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
    public string ShowStaffAttendanceRegister(string fromdate, string todate)
    {
        // A missing LevelId returns the marker "SE" instead of report HTML, so the caller has to
        // test for it.
        if (Session["LevelId"] == null)
            return "SE";
        
        General objgen = new General();
        // The from and to dates pass through as strings, with 0 as the second argument; the
        // resulting register text is returned as it comes back from
        // General.GenerateStaffAttendanceRegistr.
        return objgen.GenerateStaffAttendanceRegistr(Convert.ToInt16(Session["UserId"]), 0, Session["UserName"].ToString(), fromdate, todate);

    }

}
