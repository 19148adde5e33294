/*
 * Sets up the staff attendance page. During init it checks that the user's profile can be read,
 * and before rendering it registers the page's script include once.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Web.SessionState;
using System.Web.Profile;
using System.Web.Configuration;
using NsCAPDAL;
public partial class StaffAttendance : System.Web.UI.Page,IRequiresSessionState
{
    CAPEmpDAL dalObj = new NsCAPDAL.CAPEmpDAL();
    protected override void OnInit(EventArgs e)
    {
        try
        {
            // Reading the UserName property serves only as a check. If the read throws, the user
            // is sent to the login page and base.OnInit is not called.
            this.Profile.GetPropertyValue("UserName");
            base.OnInit(e);
        }
        catch
        {
            Response.Redirect("../Login.aspx");
        }
    } 
    protected void Page_PreRender(object sender, EventArgs e)
    {
        try
        {
            // The key check stops the same include from being registered twice. Any exception here
            // is ignored, so rendering continues.
            if (!this.ClientScript.IsClientScriptIncludeRegistered("App_StaffAttGraph"))
            {
                this.ClientScript.RegisterClientScriptInclude("App_StaffAttGraph", this.ResolveUrl("~/JS/StaffAttendance.js"));
            }
        }
        catch (Exception)
        {
        }

    }
}
