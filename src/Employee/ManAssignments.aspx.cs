/*
 * Serves the assignor's assignment screen through Ajax methods that page script calls. Each method
 * either builds an HTML table fragment from CAPAdminDAL query results or passes a comma-joined id
 * list to a CAPAdminDAL update and returns its message. The signed-in employee comes from
 * Session["UserId"]. Every method that takes a single assignment id first runs isOwnAssignment and
 * returns an empty string when that check fails. Values read from the data are HTML-encoded as
 * they go into the markup.
 */
#region NameSpaces

using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using Ajax;
using NsCAPDAL;

#endregion

public class Employee_ManAssignments : System.Web.UI.Page, IRequiresSessionState
{
    /// <summary>
    /// Reassigned by every method and by isOwnAssignment, so a method that checks ownership first
    /// then replaces the instance with a new one.
    /// </summary>
    private CAPAdminDAL objAdmin;

    protected TextBox txtRemarks;

    protected void Page_Load(object sender, EventArgs e)
    {

        // Registers the [AjaxMethod] methods below so the page's client script can call them; this
        // runs on every load, postbacks included.
        Utility.RegisterTypeForAjax(typeof(Employee_ManAssignments));
        // The body onload hook is wired only on the first GET, not on postbacks.
        if (!IsPostBack)
        {
            
            HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("MasterBody");
            if (body != null)
            {
                body.Attributes.Add("onload", "_onBodyLoad()");
            }
        }
    }

    [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
    public string showAllAssignments()
    {
        StringBuilder strbui = new StringBuilder("");
          
        // With no signed-in user the empty builder is returned, giving an empty string rather than
        // a message.
        if (Session["UserId"] != null)
        {
            int eid = Convert.ToInt32(Session["UserId"]);
            objAdmin = new CAPAdminDAL();
            // Null as the first argument together with the user id lists this user's assignments;
            // isOwnAssignment runs the same query to decide ownership.
            DataTable dtbl = objAdmin.showAssignments(null, eid);
            if (dtbl != null && dtbl.Rows.Count > 0)
            {
                strbui.Append("<table id = 'tblAssignments' cellspacing='0' cellpadding='2' class='popupTable' >");
                // Header checkbox chk_ starts checked and calls onCBClick, and the Delete link
                // calls the client-side deleteAssignments.
                strbui.Append("<tr class = 'gvHeaderStyle'><td class='cellBorder'><input type = 'checkbox' id = 'chk_' checked = 'checked' onclick = 'onCBClick()'/><span class = 'spanLink' onclick = 'deleteAssignments()' >Delete</span></td><td class='cellBorder'>Sl.No</td><td class='cellBorder'>Date</td><td class='cellBorder'>Assignment</td><td clas='cellBorder'colspan = '2'>Attachments</td></tr>");
                // Counter i numbers the rows from 1 and keeps each checkbox id unique: three rows
                // give chk1_1, chk1_2 and chk1_3, while each checkbox name carries the AID that a
                // delete needs.
                int i = 1;
                string attachmentNames,downloadText;
                DateTime aDate;
                int assignmentId;
                foreach (DataRow dr in dtbl.Rows)
                {
                    downloadText = "Download";
                    attachmentNames = dr["Attachments"].ToString();
                    // An empty Attachments value switches both the name cell and the link text to
                    // "No Attachments"; the link still calls attachmentsDownload.
                    if (attachmentNames.Equals(""))
                    {
                        attachmentNames = "No Attachments";
                        downloadText = "No Attachments";
                    }
                    // ADate goes through ToString and Convert.ToDateTime, so it is parsed with the
                    // current culture, and ToShortDateString formats it in that culture too.
                    aDate = Convert.ToDateTime(dr["ADate"].ToString());
                    assignmentId = Convert.ToInt32(dr["AID"].ToString());
                    strbui.Append("<tr>");
                    // Only the assignment text and the attachment names are HTML-encoded; the
                    // counter and AID are ints and the date is formatted, so they carry no markup.
                    strbui.Append("<td class = 'cellBorder' align = 'center' ><input type = 'checkbox' id = 'chk1_" + i + "' checked = 'checked' name =  '" + assignmentId + "' /></td><td class = 'cellBorder' align = 'center'>" + i + "</td><td class = 'cellBorder' align = 'center'>" + aDate.ToShortDateString() + " </td><td class = 'cellBorder' align = 'center'><span class = 'spanLink' onclick = 'showAssignedStaff(" + assignmentId + ")' >" + HttpUtility.HtmlEncode(dr["Assignment"].ToString()) + "</span></td><td class = 'cellBorder' align = 'center'>" + HttpUtility.HtmlEncode(attachmentNames) + "</td><td class = 'cellBorder' align = 'center'><span class = 'spanLink' onclick = 'attachmentsDownload(" + assignmentId + " )'>" + downloadText + "</span></td>");
                    strbui.Append("</tr>");
                    i++;
                }
                strbui.Append("</table>");
            }
            else
            {
                strbui.Append("<span class = 'style24'> No Assignments.</span>");
            }
        }
        return strbui.ToString();
    }

    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string download(int aid)
    {
        // Passing true also admits a user who was given the assignment, so assignees can download
        // as well as the assignor.
        if (!isOwnAssignment(aid, true))
        {
            return "";
        }
        string msg = "";
        objAdmin = new CAPAdminDAL();
        DataTable dtbl = objAdmin.getAttachments(aid);
        if (dtbl != null && dtbl.Rows.Count > 0)
        {
            HttpResponse resp = HttpContext.Current.Response;
            foreach (DataRow dr in dtbl.Rows)
            {
                // The Attachments column holds a file name under ~/Employee/Assignments, and
                // Path.GetFileName keeps only its last segment for the download name.
                string filePath = Server.MapPath("~/Employee/Assignments/" + dr["Attachments"]);
                resp.Clear();
                resp.ClearContent();
                resp.ClearHeaders();
                // Clearing content and headers first keeps any buffered page output out of the
                // file.
                resp.ContentType = "application/octet-stream";
                resp.AddHeader("Content-Disposition", "attachment; filename=" + Path.GetFileName(filePath));
                resp.TransmitFile(filePath);
                // Response.End stops the request, so the first row's file is the one sent, and
                // neither the loop nor the return below is reached once a file goes out.
                resp.End();
            }

        }
        else
        {
            // "error" is returned only when getAttachments yields no rows.
            msg = "error";
        }

        return msg;
    }

    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string deleteAssignments(string[] assignments)
    {
        // This method checks only that a user is signed in; the user id is passed to the DAL along
        // with the ids.
        if (Session["UserId"] == null)
        {
            return "";
        }
        objAdmin = new CAPAdminDAL();
        int n = assignments.Length;
        string arr = "";
        string msg;
        // Joins the ids with commas and then drops the last one: {"4","9"} gives "4,9," and then
        // "4,9". An empty array leaves arr empty and Remove(-1) throws, so at least one id must be
        // sent.
        for (int i = 0; i < n; i++)
        {
            arr += assignments[i] + ",";
        }
        arr = arr.Remove(arr.Length - 1);
        msg = objAdmin.deleteAssignments(arr, Convert.ToInt32(Session["UserId"]));
        return msg;
    }

    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string showAssignedStaff(int aid)
    {
        // False admits only a user whose own list holds the assignment, not someone it was given
        // to.
        if (!isOwnAssignment(aid, false))
        {
            return "";
        }
        StringBuilder strbuil = new StringBuilder();
        objAdmin = new CAPAdminDAL();
        DataTable dtbl = objAdmin.showAssignedStaff(aid);
        if (dtbl != null && dtbl.Rows.Count > 0)
        {
            int i = 1;
            strbuil.Append("<table id = 'tblDetails' cellspacing='0' cellpadding='2' style='background-color:White;'>");
            string status;
            string ecode;
            // The Delete and Change Status header links both carry aid, so the later calls target
            // this assignment.
            strbuil.Append("<tr class = 'gvHeaderStyle'><td class='cellBorder'><span class = 'spanLink' onclick = 'deleteStaff(" + aid + " )' >Delete</span></td><td class='cellBorder'>Sl.No</td><td class='cellBorder'>E.Code</td><td class='cellBorder'>Employee Name</td><td clas='cellBorder'>Department</td><td clas='cellBorder'>Designation</td><td clas='cellBorder'>Status</td><td class = 'cellBorder' ><span class = 'spanLink' onclick = 'changeStatus(" + aid + ")'>Change Status</span></td></tr>");
            foreach (DataRow dr in dtbl.Rows)
            {
                // Any AStatus other than "o" shows as Closed, including a DBNull, whose ToString
                // is empty.
                if (dr["AStatus"].ToString().Equals("o"))
                {
                    status = "Open";
                }
                else
                {
                    status = "Closed";
                }
                // The code goes into a double-quoted JavaScript string inside an onclick
                // attribute, so it is JavaScript-escaped first and HTML-escaped second: ab"c
                // becomes ab\"c and then ab\&quot;c, which the browser turns back into ab\"c
                // inside the script.
                ecode = HttpUtility.HtmlEncode(HttpUtility.JavaScriptStringEncode(dr["ECode"].ToString()));
                strbuil.Append("<tr>");
                // Each row has two checkboxes: chb_i carries the ECode in its title, padded with a
                // space on each side, and chk3_i carries it in its name.
                strbuil.Append("<td align = 'center' class = 'cellBorder'><input type = 'checkbox' id = 'chb_" + i + "' title = ' " + HttpUtility.HtmlEncode(dr["ECode"].ToString()) + " ' /></td><td align = 'center' class = 'cellBorder'>" + i + "</td><td align = 'center' class = 'cellBorder'>" + HttpUtility.HtmlEncode(dr["ECode"].ToString()) + "</td><td align = 'center' class = 'cellBorder'><span class = 'spanLink' onclick = 'showStaffResponses(" + aid + ",\"" + ecode + "\")'>" + HttpUtility.HtmlEncode(dr["EName"].ToString()) + "</span></td><td align = 'center' class = 'cellBorder'>" + HttpUtility.HtmlEncode(dr["Department"].ToString()) + "</td><td align = 'center' class = 'cellBorder'> " + HttpUtility.HtmlEncode(dr["Designation"].ToString()) + "</td><td align = 'center' class = 'cellBorder'> " + status + "</td><td class = 'cellBorder'><input type = 'checkbox' id = 'chk3_" + i + "' name = '" + HttpUtility.HtmlEncode(dr["ECode"].ToString()) + "'  /></td>");
                strbuil.Append("</tr>");
                i++;
            }
            strbuil.Append("</table>");
        }
        else
        {
            strbuil.Append("<span class = 'style24'> Staff Details could not be retrieved.</span>");
        }
        return strbuil.ToString();
    }

    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string deleteStaff(string[] staff, int aid)
    {
        if (!isOwnAssignment(aid, false))
        {
            return "";
        }
        objAdmin = new CAPAdminDAL();
        int n = staff.Length;
        string arr = "";
        string msg;
        for (int i = 0; i < n; i++)
        {
            // Same comma join as deleteAssignments; an empty staff array makes Remove(-1) throw.
            arr = arr + staff[i] + ",";
        }
        arr = arr.Remove(arr.Length - 1);
        // Trim removes whitespace only at the two ends of the joined list, not around each comma.
        arr = arr.Trim();
        msg = objAdmin.deleteAssignedStaff(arr, aid);
        return msg;
    }

    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string changeStatus(string[] staff, int aid)
    {
        if (!isOwnAssignment(aid, false))
        {
            return "";
        }
        objAdmin = new CAPAdminDAL();
        int n = staff.Length;
        string arr = "";
        string msg;
        for (int i = 0; i < n; i++)
        {
            // Comma-joined employee codes go to ModifyStatus together with aid; an empty array
            // throws at Remove as above.
            arr = arr + staff[i] + ",";
        }
        arr = arr.Remove(arr.Length - 1);
        msg = objAdmin.ModifyStatus(arr, aid);
        return msg;

    }

    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string showResponses(int aid, string ecode)
    {
        if (!isOwnAssignment(aid, false))
        {
            return "";
        }
        objAdmin = new CAPAdminDAL();
        StringBuilder strbuil = new StringBuilder();
        // The three tables are taken by position: responses, the assignor's remarks, then employee
        // details. The indexes below rely on that order.
        DataSet dset = objAdmin.getResponses(aid, ecode);
        DataTable dtblresp = dset.Tables[0];
        DataTable dtblrem = dset.Tables[1];
        DataTable dtbldet = dset.Tables[2];
        if (dtblresp != null && dtblresp.Rows.Count > 0)
        {

            int i = 1;
            strbuil.Append("<table id = 'tblResponses' cellpadding='2' style='background-color:White;'>");
            // The employee name comes from the first row of the details table and is read only
            // when responses exist.
            strbuil.Append("<tr ><td align = center colspan = '4'><span class = 'style24'> Reponses of &nbsp; " + HttpUtility.HtmlEncode(dtbldet.Rows[0]["EName"].ToString()) + " </span></td></tr>");
            strbuil.Append("<tr class = 'gvHeaderStyle'><td class = 'cellBorder'>Sl.No</td><td class = 'cellBorder'>Date</td><td class = 'cellBorder'>Response</td><td class = 'cellBorder'>Attachments</td></tr>");
            DateTime rDate;
            string attachments;
            foreach (DataRow dr in dtblresp.Rows)
            {
                rDate = Convert.ToDateTime(dr["RDate"].ToString());
                attachments = dr["Attachments"].ToString();
                if (attachments.Equals(""))
                {
                    attachments = "No Attachments";
                }
                strbuil.Append("<tr>");
                // Each attachment cell is a link that calls downloadAttachments with that
                // response's RID.
                strbuil.Append("<td class = 'cellBorder'>" + i + "</td><td class = 'cellBorder'>" + rDate.ToShortDateString() + "</td><td class = 'cellBorder'>" + HttpUtility.HtmlEncode(dr["Response"].ToString()) + "</td><td class = 'cellBorder'><span class = 'spanLink' onclick = 'downloadAttachments(" + dr["RID"].ToString() + ")'>" + HttpUtility.HtmlEncode(attachments) + "</span></td>");
                strbuil.Append("</tr>");
                i++;
            }

            strbuil.Append("</table>");
        }

        else
        {
            strbuil.Append("<span class = 'style24'> No Responses. </span>");

        }

        // Remarks are rendered independently of responses, so the result can hold a "No Responses"
        // note followed by a remarks table.
        if (dtblrem != null && dtblrem.Rows.Count > 0)
        {

            strbuil.Append("<table id = 'tblRemarks' cellpadding='2' style='background-color:White;'>");
            strbuil.Append("<tr><td align = 'center' colspan = '4'><span class = 'style24'> Assignor's Remarks</span></td></tr>");
            strbuil.Append("<tr class = 'gvHeaderStyle'><td class = 'cellBorder'>Sl.No</td><td class = 'cellBorder'>Date</td><td class = 'cellBorder' colspan = '2'>Remarks</td></tr>");
            int i = 1;
            DateTime rDate = new DateTime();
            foreach (DataRow dr in dtblrem.Rows)
            {
                rDate = Convert.ToDateTime(dr["RDate"].ToString());

                strbuil.Append("<tr>");
                strbuil.Append("<td class = 'cellBorder'>" + i + "</td><td class = 'cellBorder'>" + rDate.ToShortDateString() + " </td><td class = 'cellBorder' colspan = '2'>" + HttpUtility.HtmlEncode(dr["Remarks"].ToString()) + "</td>");
                strbuil.Append("</tr>");
                i++;

            }
            // Add Remarks becomes a button inside the table when remarks exist; otherwise the note
            // below offers a link that calls the same addRemarks.
            strbuil.Append("<tr><td colspan = '4'><input type = 'button' id = 'btnAddRemarks' class = 'buttonStyle' value = 'Add Remarks' onclick = 'addRemarks()' /></td></tr>");
            strbuil.Append("</table>");
        }
        else
        {
            strbuil.Append("<span class = 'style24'> No Remarks. Click &nbsp;</span><span class = 'spanLink' style = 'color:red' onclick = 'addRemarks()'>Here &nbsp;</span><span class = 'style24'>to add Remarks.</span>");
        }

        return strbuil.ToString();
    }

    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string saveRemarks(int aid, string ecode, string remarks)
    {
        if (!isOwnAssignment(aid, false))
        {
            return "";
        }
        objAdmin = new CAPAdminDAL();
        // The DAL's message is returned to the caller unchanged.
        string msg = objAdmin.saveAssignerRemarks(aid, ecode, remarks);
        return msg;

    }

    // Whether the signed-in user gave the assignment (or, with assignee, was given it); the methods of the assignor's screen answer "" when not.
    private bool isOwnAssignment(int aid, bool assignee)
    {
        if (Session["UserId"] == null)
        {
            return false;
        }
        int eid = Convert.ToInt32(Session["UserId"]);
        objAdmin = new CAPAdminDAL();
        // DataTable.Select filters the user's list with a filter such as "AID = 12"; since aid is
        // an int, this is a plain number comparison. Because of ||, showSelfAssignments is queried
        // only when assignee is true and the first list has no match.
        return objAdmin.showAssignments(null, eid).Select("AID = " + aid).Length > 0 || (assignee && objAdmin.showSelfAssignments(eid).Select("AID = " + aid).Length > 0);
    }

}
