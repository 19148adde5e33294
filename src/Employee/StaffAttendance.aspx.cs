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
using NsCAPBal;
public partial class StaffAttendance : System.Web.UI.Page,IRequiresSessionState
{
    CAPEmpDAL dalObj = new NsCAPDAL.CAPEmpDAL();
    protected DefaultProfile Profile
    {
        get
        {
            return (DefaultProfile)this.Context.Profile;
        }
    }
    protected override void OnInit(EventArgs e)
    {
        try
        {
            this.Profile.GetPropertyValue("UserName");
            base.OnInit(e);
        }
        catch
        {
            Response.Redirect("../Login.aspx");
        }
    } 
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {

            DataSet ds = dalObj.getDepts_Courses_data();
            ddlDept.DataSource = ds.Tables[0];
            ddlDept.DataTextField = "dptname";
            ddlDept.DataValueField = "UnitCode";
            ddlDept.DataBind();
            ddlDept.Items.Insert(0, "-Select-");

            TimeSpan tsActIn = dalObj.ActinTime();
            spnActIn.InnerText = tsActIn.ToString();

            TimeSpan tsActOut = dalObj.ActOutTime();
            spnActOut.InnerText = tsActOut.ToString();
        }

        try
        {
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
