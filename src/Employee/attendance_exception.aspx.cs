/*
 * Records an attendance exception for one staff member. The first load fills the department list
 * and presets the hour, minute and AM/PM pickers from General.ConvertUTCTimeToIndianTime.
 * FillEmployees returns an employee drop-down as HTML for a chosen department.
 * StaffAttendanceException sends the employee, the joined date and time, and a check type to
 * CAPEmpDAL. Both Ajax methods create their own DAL object and keep no state between calls.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Ajax;
using System.Text;
using NsCAPDAL;

public partial class Employee_attendance_exception : System.Web.UI.Page
{
    #region Member Declarations

    protected System.Web.UI.WebControls.Label lblError;
    protected System.Web.UI.WebControls.DropDownList ddlDepartment;
    protected System.Web.UI.HtmlControls.HtmlInputText txtDate;
    protected System.Web.UI.WebControls.DropDownList ddlHour;
    protected System.Web.UI.WebControls.DropDownList ddlMinute;
    protected System.Web.UI.WebControls.DropDownList ddlAm;
    #endregion

    #region Properties

    /// <summary>
    /// Set the Default Profile Object in the Page.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }
    /// <summary>
    /// Set the Application Instance object in Page.
    /// </summary>
    protected HttpApplication ApplicationInstance
    {
        get { return Context.ApplicationInstance; }
    }

    #endregion

    #region Events

    /// <summary>
    /// This Method will be called when form is loaded
    /// </summary>
    /// <param name="sender">Object.</param>
    /// <param name="e">Event Arguements.</param>

    protected void Page_Load(object sender, EventArgs e)
    {
        // Registered on every request, postbacks included, so client script can call the Ajax
        // methods at any time.
        Ajax.Utility.RegisterTypeForAjax(typeof(Employee_attendance_exception));
        // Lists and defaults are set only on the first load; postbacks keep the user's choices.
        if (!IsPostBack)
        {
            CAPAdminDAL objAdminDAL = new CAPAdminDAL();
            ddlDepartment.DataTextField = "DepartmentName";
            ddlDepartment.DataValueField = "DepartmentId";
            try
            {                
                DataTable dt = objAdminDAL.GetDepartments(0);                                
                DataRow dr = dt.NewRow();
                dr["DepartmentId"] = 0;
                dr["DepartmentName"] = "-Select-";
                // A "-Select-" row with id 0 goes in at the top of the department table before
                // binding.
                dt.Rows.InsertAt(dr, 0);
                ddlDepartment.DataSource = dt;
                ddlDepartment.DataBind();
                // Choosing a department runs the client _fillEmployees function.
                ddlDepartment.Attributes.Add("onchange", "_fillEmployees()");

                // Items are matched by text on a 12-hour clock: "hh" and "mm" give two digits and
                // "tt" the AM/PM marker, so item texts must use those forms. An unmatched text
                // gives index -1.
                ddlHour.SelectedIndex = ddlHour.Items.IndexOf(ddlHour.Items.FindByText(General.ConvertUTCTimeToIndianTime().ToString("hh")));
                ddlMinute.SelectedIndex = ddlMinute.Items.IndexOf(ddlMinute.Items.FindByText(General.ConvertUTCTimeToIndianTime().ToString("mm")));
                ddlAm.SelectedIndex = ddlAm.Items.IndexOf(ddlAm.Items.FindByText(General.ConvertUTCTimeToIndianTime().ToString("tt")));

                // The body onload handler is added only when the master page has a MasterBody
                // control.
                HtmlGenericControl htmlBody = (HtmlGenericControl)Master.FindControl("MasterBody");

                if (htmlBody != null) { htmlBody.Attributes.Add("onload", "_onBodyLoad()"); }
            }
            catch (Exception exp)
            {
                // Any failure above shows its message in lblError and the page still loads.
                lblError.Text = "Error : " + exp.Message;
            }
        }
    }
    #endregion

    #region Ajax Methods

    [Ajax.AjaxMethod]
    public string FillEmployees(int DepartmentId)
    {
        CAPEmpDAL objEmpDAL = new CAPEmpDAL();
        DataSet dsEmployee = objEmpDAL.GetEmployeesList(DepartmentId);

        StringBuilder sb = new StringBuilder();
        // Returned as raw select markup with id ddlEmployee; value 0 is the placeholder option.
        sb.Append("<select id='ddlEmployee' style='width:65%' onchange='_onDropDownChange(this)'>");
        sb.Append("<option value='0'>-Select Employee-</option>");
        if (dsEmployee != null)
        {
            DataTable dtEmp = dsEmployee.Tables[0];
            string Emp = "";
            foreach (DataRow dr in dtEmp.Rows)
            {         
                // The short name is padded to 10 characters with non-breaking spaces, which
                // browsers do not collapse, so names line up. Longer short names are not cut.
                Emp = dr["ShortName"].ToString().PadRight(10, '\u00A0') + dr["EmployeeName"].ToString();                                            
                sb.Append("<option value='" + dr["EmployeeId"].ToString() + "'>" + HttpUtility.HtmlEncode(Emp) + "</option>");
                
            }
        }
        sb.Append("</select>");

        return sb.ToString();
    }

    [Ajax.AjaxMethod]
    public string StaffAttendanceException(string EmployeeId, string Date,string Time, string CheckType)
    {
        CAPEmpDAL objEmpDAL = new CAPEmpDAL();
        Date = General.DateConversion(Date);
        Date = Date + " " + Time;
        // Date is reformatted by General.DateConversion and joined to Time with a space.
        // EmployeeId must parse as Int16 and CheckType must be exactly one character, or Convert
        // throws.
        return objEmpDAL.StaffAttendanceException(Convert.ToInt16(EmployeeId), Date, Convert.ToChar(CheckType));
    }
    #endregion          
}
