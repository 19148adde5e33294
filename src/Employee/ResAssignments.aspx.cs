/*
 * Serves an employee's assignment pages: three Ajax-callable methods read the signed-in user's id
 * from Session["UserId"] and return HTML fragments or a save message for client script to insert.
 * showAssignments lists the user's assignments, and each row links to showResponses, which shows
 * one assignment with its responses and remarks. saveResponse stores a new response. Before
 * calling it, the client must have placed attachment files in ~/tmpAttachments with names ending
 * in "_" plus the user id; saveResponse moves them into ~/Employee/Responses under
 * response-specific names. Each method builds its own CAPAdminDAL in the shared objAdmin field
 * before using it.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using NsCAPDAL;
using System.Data;
using System.IO;
using System.Text;

public partial class Employee_ResAssignments : System.Web.UI.Page
{
    /// <summary>
    /// Each Ajax method assigns a new instance here before its first DAL call, so no value is
    /// relied on between calls.
    /// </summary>
    CAPAdminDAL objAdmin;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Registration runs on every request, postbacks included, so client script can call the
        // methods marked with the Ajax attribute below.
        Ajax.Utility.RegisterTypeForAjax(typeof(Employee_ResAssignments));
        if(!IsPostBack)
        {
            // On first load only, the master page's body element gets an onload handler so the
            // client script can start. If the master has no "MasterBody" control, the step is
            // skipped.
            System.Web.UI.HtmlControls.HtmlGenericControl body = (System.Web.UI.HtmlControls.HtmlGenericControl)Master.FindControl("MasterBody");
            if(body != null)
            {
                body.Attributes.Add("onload", "_onBodyLoad()");
            }
        }
    }
    /// <summary>
    /// Declares read-write session access for the call. Without a signed-in user the method returns
    /// an empty string, not a message.
    /// </summary>
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.ReadWrite)]
    public string showAssignments()
    {
        StringBuilder sb = new StringBuilder();
        if(Session["UserId"] != null)
        {
            objAdmin = new CAPAdminDAL();
            int eid = Convert.ToInt32(Session["UserId"]);
            DataTable dtSelfAssignments = objAdmin.showSelfAssignments(eid);
            if(dtSelfAssignments != null && dtSelfAssignments.Rows.Count > 0)
            {
                sb.Append("<table id = 'tblAssignments' cellpadding='2' style='background-color:White;'>");
                sb.Append("<tr class = 'gvHeaderStyle'><td class = 'cellBorder'>Sl.No</td><td class = 'cellBorder'>Assignment</td>" +
                    "<td class = 'cellBorder'>Attachments</td><td class = 'cellBorder'>Assigned By</td><td class = 'cellBorder'>Designation</td>" +
                    "<td class = 'cellBorder'>Date</td><td class = 'cellBorder'>Status</td>");
                // Serial numbers start at 1 and follow the DataTable's row order.
                int i = 1;
                DateTime dt = new DateTime();
                String asign, Status, attachment;
                foreach(DataRow dr in dtSelfAssignments.Rows)
                {
                    dt = Convert.ToDateTime(dr["ADate"].ToString());
                    Status = dr["AStatus"].ToString();
                    // Only the exact, case-sensitive value "o" counts as open. Any other value,
                    // empty included, is shown as Closed.
                    if(Status.Equals("o"))
                    {
                        Status = "Open";
                    }
                    else
                    {
                        Status = "Closed";
                    }
                    attachment = dr["Attachments"].ToString();
                    // An empty attachment list still gets a clickable link that calls
                    // downloadAttachments with the assignment's AID. Only the displayed text
                    // changes.
                    if(attachment.Equals(""))
                    {
                        attachment = "No Attachments";
                    }
                    sb.Append("<tr>");
                    // The AID and session eid are written into the onclick call as bare values, so
                    // that client handler receives the numbers directly. Text columns are
                    // HTML-encoded; the date uses the server culture's short date format.
                    sb.Append("<td class = 'cellBorder'>" + i + "</td><td class = 'cellBorder'>" +
                    "<span class = 'spanLink' onclick = 'showResponses(" + dr["AID"].ToString() + "," + eid + ")'>"
                    + HttpUtility.HtmlEncode(dr["Assignment"].ToString()) + "</span></td>" +
                        "<td class = 'cellBorder'><span class = 'spanLink' onclick = 'downloadAttachments(" + dr["AID"].ToString() + ")'>"
                    + HttpUtility.HtmlEncode(attachment) + "</span></td><td class = 'cellBorder'>" +
                    HttpUtility.HtmlEncode(dr["AssignedBy"].ToString()) +
                       "</td><td class = 'cellBorder'>" +
                    HttpUtility.HtmlEncode(dr["Designation"].ToString()) +
                       "</td><td class = 'cellBorder'> " +
                    dt.ToShortDateString() +
                       "</td><td class = 'cellBorder'>" + Status + " </td>");
                    sb.Append("</tr>");
                    i++;
                }
                sb.Append("</table>");
            }
            else
            {
                sb.Append("<span class = 'style24' > No Assignments.</span>");
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// Needs the user id from the session. With no user it returns an empty string before touching
    /// the DAL.
    /// </summary>
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.Read)]
    public string showResponses(int aid, int eid)
    {
        if(Session["UserId"] == null)
        {
            return "";
        }
        eid = Convert.ToInt32(Session["UserId"]);   // the signed-in assignee's own responses, whatever id the client sends
        objAdmin = new CAPAdminDAL();
        StringBuilder sb = new StringBuilder();
        // The DataSet must hold at least three tables: the assignment, its responses and the
        // assignor's remarks. A DataSet with fewer throws at the index lookups below.
        DataSet dsResponses = objAdmin.showResponses(aid, eid);
        DataTable dt = dsResponses.Tables[0];
        DataTable dtResReply = dsResponses.Tables[1];
        DataTable dtRemarks = dsResponses.Tables[2];
        if(dt != null && dt.Rows.Count > 0)
        {
            // Only the first row of the assignment table is used. Any further rows are ignored.
            String attachments = dt.Rows[0]["Attachments"].ToString();
            String AStatus = dt.Rows[0]["AStatus"].ToString();
            if(AStatus.Equals("o"))
            {
                AStatus = "Open";
            }
            else
            {
                AStatus = "Closed";
            }
            if(attachments.Equals(""))
            {
                // This placeholder differs from the "No Attachments" text the list view uses. The
                // value is still wrapped in a download link.
                attachments = "---";
            }
            DateTime AssignDate = Convert.ToDateTime(dt.Rows[0]["ADate"].ToString());
            sb.Append("<table id = 'tblAttachment' cellpadding='2' style='background-color:White;'>");
            sb.Append("<tr class = 'gvHeaderStyle'><td class = 'cellBorder'>Assignment</td><td class = 'cellBorder'>Attachments</td>" +
            "<td class = 'cellBorder'>Date</td><td class = 'cellBorder'>Assigned By</td><td class = 'cellBorder'>" +
            "Designation</td><td class = 'cellBorder'>Status</td></tr>");
            sb.Append("<tr><td class = 'cellBorder'>" + HttpUtility.HtmlEncode(dt.Rows[0]["Assignment"].ToString()) +
                "</td><td class = 'cellBorder'><span class = 'spanLink' onclick = 'downloadAttachments(" + dt.Rows[0]["AID"].ToString() + ")'>" +
            HttpUtility.HtmlEncode(attachments) + "</span></td><td class = 'cellBorder'>" +
            AssignDate.ToShortDateString() + "</td><td class = 'cellBorder'>" +
            HttpUtility.HtmlEncode(dt.Rows[0]["AssignedBy"].ToString()) + "</td><td class = 'cellBorder'>" +
            HttpUtility.HtmlEncode(dt.Rows[0]["Designation"].ToString()) + "</td><td class = 'cellBorder'>" + AStatus + "</td></tr>");
            sb.Append("</table>");

            // The responses table is opened before the branch, so both branches below must close
            // it.
            sb.Append("<table id = 'tblResponses' cellpadding='2' style='background-color:White;'>");
            if(dtResReply != null && dtResReply.Rows.Count > 0)
            {
                int slno = 1;
                sb.Append("<tr ><td align = center colspan = '4'><span class = 'style24'> Reponses</span></td></tr>");
                sb.Append("<tr class = 'gvHeaderStyle'><td class = 'cellBorder'>Sl.No</td><td class = 'cellBorder'>Date</td>" +
                "<td class = 'cellBorder'>Response</td><td class = 'cellBorder'>Attachments</td></tr>");
                foreach(DataRow dr in dtResReply.Rows)
                {
                    DateTime ResDate = Convert.ToDateTime(dr["RDate"].ToString());
                    string Rattachment = dr["Attachments"].ToString();
                    if(Rattachment.Equals(""))
                    {
                        Rattachment = "No Attachments";
                    }
                    sb.Append("<tr>");
                    sb.Append("<td class = 'cellBorder'>" + slno + "</td><td class = 'cellBorder'>"
                    + ResDate.ToShortDateString() + "</td><td class = 'cellBorder'>" + HttpUtility.HtmlEncode(dr["Response"].ToString()) +
                        "</td><td class = 'cellBorder'><span class = 'spanLink' onclick = 'downloadAttachments(" + dr["RID"].ToString() + ")'>"
                    + HttpUtility.HtmlEncode(Rattachment) + "</span></td>");
                    sb.Append("</tr>");
                    slno++;
                }
                // The New Response button appears only while the assignment is Open, in both the
                // with-responses and no-responses branches.
                if(AStatus.Equals("Open"))
                {
                    sb.Append("<tr><td class = 'cellBorder' align = 'center' colspan = '4'><input type = 'button' id = 'btn1' value = 'New Response' class = 'buttonStyle' onclick = 'newResponse()' /></td></tr>");
                }
                sb.Append("</table>");
            }
            else
            {
                // This message row goes inside tblResponses, which was already opened above.
                sb.Append("<tr><td  colspan = '4' align = 'center'><span class = 'style24'> No Responses. Click on New Response button to add Reponse.</span></td></tr>");
                if(AStatus.Equals("Open"))
                {
                    sb.Append("<tr><td  align = 'center' colspan = '4'><input type = 'button' id = 'btn1' value = 'New Response' class = 'buttonStyle' onclick = 'newResponse()' /></td></tr>");
                }
                sb.Append("</table>");
            }
            // The remarks table is emitted only when remarks exist; with no remarks nothing is
            // added for this section.
            if(dtRemarks != null && dtRemarks.Rows.Count > 0)
            {
                sb.Append("<table id = 'tblRemarks' cellpadding='2' style='background-color:White;'>");
                sb.Append("<tr><td align = 'center' colspan = '4'><span class = 'style24'> Assignor's Remarks</span></td></tr>");
                sb.Append("<tr class = 'gvHeaderStyle'><td class = 'cellBorder'>Sl.No</td><td class = 'cellBorder'>Date</td><td class = 'cellBorder' colspan = '2'>Remarks</td></tr>");
                int slno = 1;
                DateTime ResDate = new DateTime();
                foreach(DataRow dr in dtRemarks.Rows)
                {
                    ResDate = Convert.ToDateTime(dr["RDate"].ToString());
                    sb.Append("<tr>");
                    sb.Append("<td class = 'cellBorder'>" + slno + "</td><td class = 'cellBorder'>"
                    + ResDate.ToShortDateString() + " </td><td class = 'cellBorder' colspan = '2'>"
                    + HttpUtility.HtmlEncode(dr["Remarks"].ToString()) + "</td>");
                    sb.Append("</tr>");
                    slno++;
                }
                sb.Append("</table>");
            }
        }
        else
        {
            // This message is reached only when the assignment table is null or empty.
            sb.Append("<span class = 'style24'> Responses could not retrieved. Please try again.</span>");
        }
        return sb.ToString();
    }

    /// <summary>
    /// Returns the DAL's message on success. It returns an empty string when there is no session
    /// user or no positive response id could be derived.
    /// </summary>
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.ReadWrite)]
    public string saveResponse(int aid, string response)
    {
        String msg = "";
        if(Session["UserId"] != null)
        {
            int eid = Convert.ToInt32(Session["UserId"]);
            int ResposeID = 0;
            objAdmin = new CAPAdminDAL();
            // The new id is the current maximum plus one. For example, MaxNo 7 gives 8. An empty
            // table or a negative MaxNo leaves the id at 0 or below, so nothing is saved and no
            // files move.
            DataTable dt = objAdmin.getMaxResponseID();
            if(dt != null && dt.Rows.Count >= 1)
            {
                ResposeID = Convert.ToInt32(dt.Rows[0]["MaxNo"].ToString());
                if(ResposeID >= 0)
                {
                    ResposeID = ResposeID + 1;
                }
            }
            if(ResposeID > 0)
            {
                // Picks up only the temporary files whose names end in "_" plus this user's id.
                // This ties the uploads to the user without a separate record.
                string[] files = System.IO.Directory.GetFiles(HttpContext.Current.Server.MapPath("~/tmpAttachments"), "*_" + eid);
                int i = 1;
                string applicationPath = Server.MapPath("~");
                String newFname;
                String newPath;
                String attachments = "";
                foreach(string s in files)
                {
                    // Strips the "_eid" suffix and appends the response id and a counter. With eid
                    // 42, response 8 and counter 1, "report.pdf_42" becomes "report.pdf_8_1".
                    newFname = Path.GetFileName(s).Remove(Path.GetFileName(s).Length - ("_" + eid).Length) + "_" + ResposeID + "_" + i;
                    // Names are prepended, so the list runs in reverse enumeration order with a
                    // trailing comma. Two files a and b give "b_8_2,a_8_1,". With no files the
                    // list stays empty.
                    attachments = newFname + "," + attachments;
                    newPath = Server.MapPath("~/Employee/Responses/");
                    // The move empties the temporary folder of this user's files, so a later save
                    // will not pick them up again.
                    File.Move(s, newPath + newFname);
                    i++;
                }
                // The response is saved only after every file has been moved. A failed move throws
                // before anything is written.
                msg = objAdmin.saveResponse(ResposeID, eid, aid, response, attachments);
            }
        }
        return msg;
    }
}
