/*
 * Builds assignment reports as HTML strings that client script fetches through the Ajax-registered
 * methods of this page. On first load the page fills the department list, adds placeholder entries
 * to both lists and wires the department list's change event to a client-side fillStaff call.
 * fillStaff returns a department's staff. showReport and showAssignmentsReport read the signed-in
 * user's id from session, query CAPAdminDAL and turn each returned row into a table row, or a
 * message when nothing comes back. Each method assigns a fresh CAPAdminDAL to the shared field
 * before using it, so no call depends on an instance left by another.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using NsCAPDAL;
using System.Text;
using System.Web.UI.HtmlControls;

public partial class Employee_AssignmentsReports : System.Web.UI.Page
{
    /// <summary>
    /// Shared by all methods but overwritten with a new instance at the start of each, so it
    /// carries nothing between requests that the code relies on.
    /// </summary>
    CAPAdminDAL objAdmin;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Sits outside the IsPostBack check, so registration runs on every load and not only on
        // the first.
        Ajax.Utility.RegisterTypeForAjax(typeof(Employee_AssignmentsReports));
        if (!IsPostBack)
        {
            // Assumes the master page holds a control with ID "MasterBody" that casts to
            // HtmlGenericControl; if FindControl returns null, the Attributes call throws.
            HtmlGenericControl MasterBody = (HtmlGenericControl)Master.FindControl("MasterBody");
            MasterBody.Attributes.Add("onload", "OnBodyLoad()");
            objAdmin = new CAPAdminDAL();
          
            // These names must match the columns GetDepartments returns, or DataBind fails to find
            // them.
            ddlDepartments.DataValueField = "DepartmentId";
            ddlDepartments.DataTextField = "DepartmentName";
            DataTable dtDepartment = objAdmin.GetDepartments(0);
            ddlDepartments.DataSource = dtDepartment;
            ddlDepartments.DataBind();
            // Inserted after DataBind so that binding does not replace it; it stays at index 0
            // with value "0".
            ListItem selectItem = new ListItem();
            selectItem.Text = "Select";
            selectItem.Value = "0";
            ddlDepartments.Items.Insert(0, selectItem);

            // The value "0" lines up with showAssignmentsReport, where empid 0 selects the
            // department-wide report instead of a single employee.
            ListItem allItem = new ListItem();
            allItem.Text = "All";
            allItem.Value = "0";
            ddlEmployees.Items.Insert(0, allItem);
            ddlDepartments.Attributes.Add("onchange", "fillStaff()");
            
        }
    }

    /// <summary>
    /// Needs no session access; it hands GetStaff's table for the given department id straight back
    /// to the caller.
    /// </summary>
    [Ajax.AjaxMethod()]
    public DataTable fillStaff(int deptid)
    {
        objAdmin = new CAPAdminDAL();
        DataTable dt = objAdmin.GetStaff(deptid);
        return dt;
    }

    /// <summary>
    /// The Read session requirement is what lets this Ajax call see Session["UserId"].
    /// </summary>
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.Read)]
    public string showReport(string fdate,string tdate)
    {
        StringBuilder sbAssignments = new StringBuilder();
        // With no UserId in session nothing is appended, and the caller receives an empty string.
        if (Session["UserId"] != null)
        {
            int empid =Convert.ToInt32(Session["UserId"]);
            objAdmin = new CAPAdminDAL();
            DataTable dtAssignements = objAdmin.getAssignments(empid, fdate, tdate);
            
            // A null table and a table with zero rows both lead to the "No Pending Assignments"
            // message.
            if (dtAssignements != null && dtAssignements.Rows.Count > 0)
            {
                sbAssignments.Append("<table id = 'tblReport' cellpadding='2' style='background-color:White;'>");
                // The colspan of 8 matches the eight header cells below, so the title spans the
                // whole table.
                sbAssignments.Append("<tr align = 'center'><td colspan = '8'><span class = 'style24'>Details of Assignments assigned between &nbsp;" +fdate+" &nbsp;and &nbsp; "+tdate+ "</span></td></tr>");
                sbAssignments.Append("<tr class = 'gvHeaderStyle'><td class = 'cellBorder' >Sl.No</td><td class = 'cellBorder'>Employee Name</td>" +
                    "<td class = 'cellBorder'>Designation</td><td class = 'cellBorder'>Department</td><td class = 'cellBorder'>Assignment</td>" +
                    "<td class = 'cellBorder'>Attachments</td><td class = 'cellBorder'>Date</td><td class = 'cellBorder'>Days Pending</td></tr>");
                // The running serial number starts at 1 and rises per row, so the third row shows
                // 3.
                int sno = 1;
                string attachments;
                DateTime assgndate;

                foreach (DataRow dr in dtAssignements.Rows)
                {
                    // A DBNull value converts to an empty string, so a null Attachments column
                    // also shows "No Attachments".
                    if (!dr["Attachments"].ToString().Equals(""))
                    {
                        attachments = dr["Attachments"].ToString();
                    }
                    else
                    {
                        attachments = "No Attachments";
                    }
                    // The value is converted through its string form using the current culture,
                    // and it is printed back with ToShortDateString in that same culture.
                    assgndate = Convert.ToDateTime(dr["ADate"].ToString());
                    sbAssignments.Append("<tr>");
                    // Text columns are HTML-encoded before being inserted; the serial number, the
                    // date and PDays are inserted as they are.
                    sbAssignments.Append("<td class = 'cellBorder'>" + sno + "</td>" +
                                         "<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(dr["EName"].ToString()) + "</td>" +
                                         "<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(dr["Designation"].ToString()) + "</td>" +
                                         "<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(dr["Department"].ToString()) + "</td>" +
                                         "<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(dr["Assignment"].ToString()) + "</td>" +
                                         "<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(attachments) + "</td>" +
                                          "<td class = 'cellBorder'>" + assgndate.ToShortDateString() + "</td>" +
                                         "<td class = 'cellBorder'>" + dr["PDays"].ToString() + "</td>"
                                         );
                    sbAssignments.Append("</tr>");
                    sno++;
                }
                sbAssignments.Append("</table>");
            }
            else
            {
                sbAssignments.Append("<span class = 'style24'>No Pending Assignments between the dates selected.</span>");
            }
        }
        return sbAssignments.ToString();
    }

    /// <summary>
    /// A nonzero empid gives one employee's report and zero gives the department report for did;
    /// ename and dname are used only in headings and messages.
    /// </summary>
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.Read)]
    public string showAssignmentsReport(int empid,string ename,string dname, int did)
    {
        StringBuilder sbAssignments = new StringBuilder();
        if (Session["UserId"] != null)
        {
            // The session user's id is passed as the first argument to getAssignmentsReport in
            // both branches.
            int adminid = Convert.ToInt32(Session["UserId"]);
            objAdmin = new CAPAdminDAL();
            if (empid != 0)
            {
                // The third argument is 0 here because the employee id selects the rows.
                DataTable dtAssignments = objAdmin.getAssignmentsReport(adminid,empid,0);
                if (dtAssignments != null && dtAssignments.Rows.Count > 0)
                {
                    sbAssignments.Append("<table id = 'tblAsignmentsReport' cellpadding = '2' style = 'background-color:White;'>");
                    // colspan 5 matches the five columns of the per-employee table, which has no
                    // name, designation or department columns.
                    sbAssignments.Append("<tr align = 'center'><td colspan='5' ><span>Details of Assignments assigned to &nbsp;" + HttpUtility.HtmlEncode(ename) +"</span></td></tr>");
                    sbAssignments.Append("<tr class = 'gvHeaderStyle'><td class = 'cellBorder'>Sl.No</td><td class = 'cellBorder'>Assignment</td><td class = 'cellBorder'>Attachments</td>" +
                                            "<td class = 'cellBorder'>Date</td><td class = 'cellBorder'>Days Pending</td></tr>");
                    int sno = 1;
                    string attachments;
                    DateTime assigndt;

                    foreach (DataRow dr in dtAssignments.Rows)
                    {
                        // Same fallback as in showReport: an empty or DBNull Attachments value
                        // shows "No Attachments".
                        if (dr["Attachments"].ToString().Equals(""))
                        {
                            attachments = "No Attachments";
                        }
                        else
                        {
                            attachments = dr["Attachments"].ToString();
                        }
                        // Converts the column object directly, without going through ToString
                        // first as showReport does.
                        assigndt = Convert.ToDateTime(dr["ADate"]);
                        sbAssignments.Append("<tr>");
                        sbAssignments.Append("<td class = 'cellBorder'>" + sno + "</td>" +
                                             "<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(dr["Assignment"].ToString()) + "</td>" +
                                             "<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(attachments) + "</td>" +
                                             "<td class = 'cellBorder'>" + assigndt.ToShortDateString() + "</td>" +
                                             "<td class = 'cellBorder'>" + dr["PDays"].ToString() + "</td>");
                        sbAssignments.Append("</tr>");
                        sno++;
                    }
                    sbAssignments.Append("</table>");
                }
                else
                {
                    sbAssignments.Append("<span class = 'style24'>No Assignments pending from &nbsp;" + HttpUtility.HtmlEncode(ename)+"</span>");
                }
            }
            else
            {
                // Reached when empid is 0, which includes the "All" entry; the employee argument
                // is 0 and the department id filters the rows.
                DataTable dt = objAdmin.getAssignmentsReport(adminid,0, did);
                if (dt != null && dt.Rows.Count > 0)
                {
                    sbAssignments.Append("<table id = 'tblAsignmentsReport' cellpadding = '2' style = 'background-color:White;'>");
                    // colspan 7 matches the seven header cells of the department table, which adds
                    // name and designation.
                    sbAssignments.Append("<tr><td colspan = '7'><span class = 'style24'>Details of Assessments pending from staff of &nbsp;" + HttpUtility.HtmlEncode(dname) + "</span></td></tr>");
                    sbAssignments.Append("<tr class = 'gvHeaderStyle'><td class = 'cellBorder'>Sl.No</td><td class = 'cellBorder'>EmployeeName</td><td class = 'cellBorder'>Designation</td>" +
                                        "<td class = 'cellBorder'>Assignment</td><td class = 'cellBorder'>Attachments</td>" +
                                        "<td class = 'cellBorder'>Date</td><td class = 'cellBorder'>Days Pending</td></tr>");
                    int sno = 1;
                    string attachments;
                    // The initial value is never shown, because every row assigns its own date
                    // before it is printed.
                    DateTime assigneddt = new DateTime();

                    foreach (DataRow dr in dt.Rows)
                    {
                        if (dr["Attachments"].ToString().Equals(""))
                        {
                            attachments = "No Attachments";
                        }
                        else
                        {
                            attachments = dr["Attachments"].ToString();
                        }
                        assigneddt = Convert.ToDateTime(dr["ADate"]);
                        sbAssignments.Append("<tr>");
                        sbAssignments.Append("<td class = 'cellBorder'>" + sno + "</td>" +
                                             "<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(dr["EName"].ToString()) + "</td>" +
                                             "<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(dr["Designation"].ToString()) + "</td>" +
                                              "<td class = 'cellBorder'> " + HttpUtility.HtmlEncode(dr["Assignment"].ToString()) + "</td>" +
                                              "<td class = 'cellBorder'>" + HttpUtility.HtmlEncode(attachments) + "</td>" +
                                              "<td class = 'cellBorder'> " + assigneddt.ToShortDateString() + "</td>" +
                                              "<td class = 'cellBorder'> " + dr["PDays"].ToString() + "</td>");
                        sbAssignments.Append("</tr>");
                        sno++;
                    }
                    sbAssignments.Append("</table>");
                }
                else
                {
                    // The department name is encoded here as well, because it comes from the
                    // caller.
                    sbAssignments.Append("<span class = 'style24'> No Assignments to staff of &nbsp;" + HttpUtility.HtmlEncode(dname)+"</span>");
                }
            }

        }
        // Returns an empty string when the session has no UserId, the same as showReport.
        return sbAssignments.ToString();
    }
}
