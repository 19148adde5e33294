/*
 * Records a faculty member's additional work. On first load the page fills a department drop-down.
 * Browser script then calls the Ajax methods to list a department's staff, to render one
 * employee's work entries as an HTML table, and to save or delete entries through CAPAdminDAL.
 * Each Ajax method creates its own CAPAdminDAL and stores it in objAdmin, so no data-access state
 * is shared between methods. Dates are converted by General.DateConversion before saving, and the
 * one-letter type codes arrive as strings and are parsed to chars.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using Ajax;
using NsCAPDAL;

public partial class Employee_additionalworkload : System.Web.UI.Page
{
    /// <summary>
    /// Reassigned at the start of every method that uses it, so no method relies on a value left by
    /// another.
    /// </summary>
    CAPAdminDAL objAdmin;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Registers this page class with the Ajax library so that methods marked [AjaxMethod] can
        // be called from browser script.
        Utility.RegisterTypeForAjax(typeof(Employee_additionalworkload));
        // The body onload hook and the department list are set up on the first request only, not
        // on postbacks.
        if (!IsPostBack)
        {
            HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("MasterBody");
            if (body != null)
            {
                body.Attributes.Add("onload", "_onBodyLoad()");
            }

            General objGen = new General();
            // The drop-down's client change handler is _fillEmployees(this), and "-Select
            // Department-" is the unselected entry.
            objGen.FillDepartmentDropDown(ddlDept, "-Select Department-", "_fillEmployees(this)");
        }
    }

    [AjaxMethod]
    public string FillEmployees(int deptId)
    {
        General objGen = new General();
        // Returns list-box markup for the department's staff, with _onStaffClick() as the client
        // click handler.
        return objGen.EmployeesListBox(deptId, 100, "_onStaffClick()");
    }

    [AjaxMethod]
    public string SaveFacultyLoad(int serialNo,int employeeId,string workType,string workPeriodType,string fromDate,string toDate,int workYear,string workName,string workDescription)
    {
        objAdmin = new CAPAdminDAL();
        // Both dates go through General.DateConversion before reaching the data layer.
        fromDate = General.DateConversion(fromDate);
        toDate = General.DateConversion(toDate);
        // char.Parse needs workType and workPeriodType to be exactly one character: an empty or
        // longer string throws FormatException, and null throws ArgumentNullException.
        return objAdmin.SaveFacultyAdditionalWork(serialNo, employeeId, char.Parse(workType), char.Parse(workPeriodType),fromDate,toDate,workYear,workName,workDescription);
    }

    [AjaxMethod]
    public string DeleteFacultyLoad(int serialNo)
    {
        objAdmin = new CAPAdminDAL();
        return objAdmin.DeleteFacultyAdditionalWork(serialNo);
    }

    [AjaxMethod]
    public string FillFacultyWorkLoads(int employeeId)
    {
        StringBuilder strHTML = new StringBuilder();
        objAdmin = new CAPAdminDAL();
        DataTable dtWorkLoads = objAdmin.GetFacultyAdditionalWork(employeeId);

        // The New Entery button is emitted before the data check, so an employee with no entries
        // still gets a way to add one.
        strHTML.Append("<table width='90%' cellpadding='2' cellspacing='0'>");
        strHTML.Append("<tr><td align='left'><input type='button' value='New Entery' class='newbuttonStyle' onclick='_onNewClick()'/></td></tr>");
        strHTML.Append("</table>");
        if (dtWorkLoads != null && dtWorkLoads.Rows.Count > 0)
        {
            

            strHTML.Append("<table width='90%' class='popupTable' cellpadding='2' cellspacing='0' id='tblWorks'>");
            strHTML.Append("<tr class='gvHeaderStyle'>");
            strHTML.Append("<td>Sl.No</td>");
            strHTML.Append("<td align='left'>Name of the work</td>");
            strHTML.Append("<td align='left'>Period</td>");
            strHTML.Append("<td>Edit</td><td>Delete</td>");
            strHTML.Append("</tr>");
            int sno = 1;
            foreach (DataRow drw in dtWorkLoads.Rows)
            {
                // Period type 'P' shows FDate-TDate joined by a hyphen, and any other code shows
                // WorkYear alone.
                char workPeriodType = Convert.ToChar(drw["WorkPeriodType"]);
                string performanceYears = "";
                if(workPeriodType=='P')
                {
                    performanceYears = drw["FDate"].ToString()+"-"+drw["TDate"].ToString();
                }
                else
                {
                    performanceYears = drw["WorkYear"].ToString();
                }
                int serialNo = Convert.ToInt32(drw["SerialNo"]);

                strHTML.Append("<tr title='" + drw["WorkType"].ToString() + "'>");
                strHTML.Append("<td>"+sno+"</td>");
                sno++;
                // Both the name and the description are HTML-encoded. The description appears only
                // as the cell's tooltip.
                strHTML.Append("<td title='" + HttpUtility.HtmlEncode(drw["WorkDescription"].ToString()) + "' align='left'>"+HttpUtility.HtmlEncode(drw["NameOfWork"].ToString())+"</td>");
                // The raw period code is kept in the cell's title next to the shown period text.
                strHTML.Append("<td title='" + workPeriodType + "' align='left'>" + performanceYears + "</td>");

                // sno was already incremented above, so for the first data row _onEditClick
                // receives 2 while the Sl.No cell shows 1.
                strHTML.Append("<td><span class='spanLink' onclick='_onEditClick(" + sno + "," + serialNo + ")'>Edit</span></td>");
                strHTML.Append("<td><span class='spanLink' onclick='_onDeleteClick("+serialNo+")'>Delete</span></td>");
                strHTML.Append("</tr>");
            }
            strHTML.Append("</table>");
        }
        return strHTML.ToString();
    }

    [AjaxMethod]
    public string DeleteLoad(int serialNo)
    {
        // Makes the same data-layer call as DeleteFacultyLoad, removing the entry by its SerialNo.
        objAdmin = new CAPAdminDAL();
        return objAdmin.DeleteFacultyAdditionalWork(serialNo);
    }
}
