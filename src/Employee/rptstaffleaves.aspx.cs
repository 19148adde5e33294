/*
 * Builds an HTML leaves report for the employee whose id is in session, on the first load of the
 * page only. One data call returns three tables: leave types, each leave type's opening and used
 * totals, and individual used-leave records. Rows are joined by leave type id through
 * DataTable.Select filter strings. The page writes a summary table with the available balance
 * worked out, then a used-leave history grouped by type, into one StringBuilder. The result is
 * assigned to divReport.InnerHtml, which receives an empty string when there is no session id or
 * fewer than three tables come back.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using NsCAPDAL;
using Ajax;
using System.Web.SessionState;

public class Employee_rptstaffleaves : System.Web.UI.Page,IRequiresSessionState
{
    protected HtmlGenericControl divReport;

    /// <summary>
    /// Exposes the request context's profile cast to the default profile type.
    /// </summary>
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
        if (!IsPostBack)
        {
            StringBuilder sbres = new StringBuilder();
            if (Session["UserId"] != null)
            {
                // Convert.ToInt16 throws OverflowException for ids outside -32768 to 32767, so
                // larger session ids fail here.
                int empId = Convert.ToInt16(Session["UserId"]);
                CAPEmpDAL objemp = new CAPEmpDAL();
                DataSet ds = objemp.GetEmployeeLeaves(empId);
                // The table indexes below assume this order: 0 is leave types, 1 is the per-type
                // totals and 2 is the used-leave records.
                if (ds != null && ds.Tables.Count >= 3)
                {
                    DataTable dtLeaveType = ds.Tables[0];
                    DataTable dtEmpLeaves = ds.Tables[1];
                    DataTable dtUsedLeaves = ds.Tables[2];
                    DataRow[] arrRows = dtEmpLeaves.Select();
                    sbres.Append("<center><div id='tblReport' style='background-color:White'>");
                    sbres.Append("<table width='95%' cellpadding='2' cellspacing='0'>");
                    sbres.Append("<tr><td>" + General.ReportHead("LEAVES HISTORY") + "</td></tr>");
                    int sno = 1;
                    if (arrRows.Length > 0)
                    {
                        sbres.Append("<tr><td align='center'><table width='75%' cellspacing='0' cellpadding='2'>");
                        sbres.Append("<tr class='reportHeading2WithBackground'><td class='cellBorder'>Sl.No</td><td align='left' class='cellBorder'>Leave Type</td><td colspan='3' class='cellBorder'>Leaves History</td></tr>");
                        sbres.Append("<tr class='reportHeading2WithBackground'><td class='cellBorder' colspan='2'>&nbsp;</td><td class='cellBorder'>Opening</td><td class='cellBorder'>Used</td><td class='cellBorder'>Available</td></tr>");
                        foreach (DataRow dr in arrRows)
                        {
                            // Builds a filter such as "LId=3" from the row's value. Totals rows
                            // with no matching leave type are skipped and do not advance sno, so
                            // the serial numbers stay contiguous.
                            DataRow[] arrtype = dtLeaveType.Select("LId=" + dr["LId"].ToString());
                            if (arrtype.Length > 0)
                            {
                                double ol = Convert.ToDouble(dr["OL"]);
                                double ul = Convert.ToDouble(dr["UL"]);
                                sbres.Append("<tr><td class='cellBorder'>" + sno + "</td>");
                                sbres.Append("<td class='cellBorder' align='left'>" + arrtype[0]["LName"].ToString() + "</td>");
                                sbres.Append("<td class='cellBorder'>" + ol.ToString("0.00") + "</td>");
                                sbres.Append("<td class='cellBorder'>" + ul.ToString("0.00") + "</td>");
                                // Available is opening minus used. For example, OL 12 and UL 4.5
                                // give "7.50".
                                sbres.Append("<td class='cellBorder'>" + string.Format("{0:0.00}", ol - ul) + "</td>");
                                sbres.Append("</tr>");
                                sno += 1;
                            }
                        }
                        sbres.Append("</table></td></tr>");

                    }
                    sbres.Append("<tr><td>&nbsp;</td></tr>");
                    if (dtUsedLeaves.Rows.Count > 0)
                    {
                        // Numbering restarts for this second table. It then runs on across all
                        // leave-type groups and is not reset inside each group.
                        sno = 1;
                        sbres.Append("<tr><td align='center'><table width='75%' cellspacing='0' cellpadding='2'>");
                        sbres.Append("<tr class='reportHeading2WithBackground' ><td align='left' colspan='4'>Used Leaves History</td></tr>");
                        sbres.Append("<tr class='reportHeading2WithBackground'><td class='cellBorder'>Sl.No</td><td  class='cellBorder'>From Date</td><td class='cellBorder'>To Date</td><td class='cellBorder' align='right'>No.Of.Days</td></tr>");
                        // Groups follow the row order of the leave-type table. Used records whose
                        // LeaveId matches no leave type are never shown, and types with no used
                        // records get no group heading.
                        foreach (DataRow dr in dtLeaveType.Rows)
                        {
                            DataRow[] arrused = dtUsedLeaves.Select("LeaveId=" + dr["LId"].ToString());
                            if (arrused.Length > 0)
                            {
                                
                                sbres.Append("<tr><td class='cellBorder' colspan='4' align='left'><b>" + dr["LName"].ToString()+"</b></td></tr>");
                                foreach (DataRow usedrow in arrused)
                                {
                                    sbres.Append("<tr>");
                                    sbres.Append("<td class='cellBorder'>" + sno + "</td>");
                                    // The dates are written with the default ToString of the
                                    // column value, so their format depends on the column type and
                                    // the server culture.
                                    sbres.Append("<td class='cellBorder'>" + usedrow["LFrom"].ToString() + "</td>");
                                    sbres.Append("<td class='cellBorder'>" + usedrow["LTo"].ToString() + "</td>");
                                    sbres.Append("<td class='cellBorder' align='right'>" + usedrow["NoOfDays"].ToString() + "</td>");
                                    sbres.Append("</tr>");
                                    sno += 1;
                                }
                                
                            }
                        }
                        sbres.Append("</table></td></tr>");
                    }
                    // Closes the outer report table opened before the summary section, whether or
                    // not either inner table was written.
                    sbres.Append("</table>");
                    sbres.Append("</div></center>");
                }
            }
            // This runs outside the session and table checks, so the div is always overwritten on
            // first load, even when the string is empty.
            this.divReport.InnerHtml = sbres.ToString();
        }

    }
}
