/*
 * Serves a page for maintaining the amount bands of a deduction head through client-side Ajax
 * calls. On the first load, Page_Load fills the head dropdown and hooks script handlers to it and
 * to the body. The client then calls GetDedCriteriaTable to get a head's bands as an HTML string,
 * InsertUpdateDedCriteria to save a band and DeleteCreteria to remove one by Id. All data access
 * goes through the dalEmpObj field.
 */
#region NameSpaces
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using NsCAPDAL;
using System.Web.Configuration;
using System.Web.Profile;
using Ajax;
#endregion

public class Employee_PFMaster : System.Web.UI.Page, IRequiresSessionState
{
    protected DropDownList ddlDeductionHead;

    /// <summary>
    /// Shared by the Ajax methods below; Page_Load and DeleteCreteria each replace it with a fresh
    /// instance before use.
    /// </summary>
    NsCAPDAL.CAPEmpDAL dalEmpObj = new NsCAPDAL.CAPEmpDAL();

    protected DefaultProfile Profile
    {
        get
        {
            return (DefaultProfile)this.Context.Profile;
        }
    }
    
    protected new HttpApplication ApplicationInstance
    {
        get
        {
            return this.Context.ApplicationInstance;
        }
    }
    
    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(Employee_PFMaster));

        if (!IsPostBack)
        {
            // The body onload handler is added only on the first request, and is skipped if the
            // master page has no MasterBody control.
            HtmlGenericControl MasterBody = (HtmlGenericControl)Master.FindControl("MasterBody");
            if (MasterBody != null )
            {
                MasterBody.Attributes.Add("onload", "PFMasterOnLoad()");
            }

            dalEmpObj = new CAPEmpDAL();
            DataTable dtAllHeads = dalEmpObj.GetDeductionHeads();
            // Keeps only heads with a positive DeductionId, so no real head can share the
            // placeholder's value of 0.
            DataRow[] drDeductionHeads = dtAllHeads.Select("DeductionId>0");

            this.ddlDeductionHead.Items.Add(new ListItem("-Select-", "0"));
            //Binding the HeadIds
            for (int i = 0; i < drDeductionHeads.Length; i++)
            {
                this.ddlDeductionHead.Items.Add(new ListItem(drDeductionHeads[i]["deductionhead"].ToString(), drDeductionHeads[i]["deductionid"].ToString()));
            }

            ddlDeductionHead.Attributes.Add("onchange", "loadTable()");
        }
    }

    /// <summary>
    /// this method will create a html table and return back to javascript function
    /// </summary>    
    /// <returns></returns>
    [AjaxMethod]
    public string GetDedCriteriaTable(int DedId, bool AllowEdit, bool AllowDelete)
    {

        try
        {
            StringBuilder strformData = new StringBuilder();
            // A null result and an empty result give different output: the plain text No Data
            // Found versus a one-cell No Heads Found table.
            DataTable dt = dalEmpObj.getDeductionMasterDetails(DedId);
            if (dt != null)
            {

                if (dt.Rows.Count > 0)
                {
                    strformData.Append("<table class='popupTable' cellpadding='2' cellspacing='0' id='tblHeads' border='0' style='width:80%;'>");
                    strformData.Append("<tr class='gvHeaderStyle'>");
                    // The Id column is hidden but still holds each band's key in the first cell of
                    // every row.
                    strformData.Append("<th style='width:5%;display:none'>Id</th>");
                    strformData.Append("<th style='width:15%'>Amount From</th>");
                    strformData.Append("<th style='width:15%'>Amount To</th>");
                    strformData.Append("<th style='width:15%'>Deduction Amount</th>");
                    strformData.Append("<th style='width:15%'>Deduction Percent</th>");
                    strformData.Append("<th style='width:15%'>Modify</th>");
                    strformData.Append("<th style='width:15%'>Delete</th>");
                    strformData.Append("</tr>");

                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        strformData.Append("<tr class='gvItemStyleNew'>");
                        strformData.Append("<td style='display:none'>" + dt.Rows[i]["Id"].ToString() + "</td>");
                        strformData.Append("<td align='right'>" + dt.Rows[i]["AmtFrom"].ToString() + "</td>");
                        strformData.Append("<td align='right'>" + dt.Rows[i]["AmtTo"].ToString() + "</td>");
                        strformData.Append("<td align='right'>" + dt.Rows[i]["DedAmt"].ToString() + "</td>");
                        strformData.Append("<td align='right'>" + dt.Rows[i]["DedPerc"].ToString() + "</td>");
                        // Edit passes the clicked span itself to the client and Delete passes the
                        // row's Id. AllowEdit and AllowDelete only switch display between block
                        // and none, so both links are always present in the markup.
                        strformData.Append("<td ><span class='spanLink' id='editbutt' onclick='editButtClick(this);' style='display:" + ((AllowEdit) ? "block" : "none") + "'>Edit</span></td>");
                        strformData.Append("<td ><span class='spanLink' id='delbutt' onclick='delClick(" + dt.Rows[i]["Id"].ToString() + ");' style='display:" + ((AllowDelete) ? "block" : "none") + "'>Delete</span></td>");
                        strformData.Append("</tr>");
                    }
                    strformData.Append("</table>");
                }
                else
                {
                    strformData.Append("<table class='gvStyleNew' border='0' style='width:80%;'>");
                    strformData.Append("<tr class='gvHeaderStyle'>");
                    strformData.Append("<td><span class='subMainHead'>No Heads Found</span></td>");                 
                    strformData.Append("</tr>");
                    strformData.Append("</table>");
                }
            }
            else
            {
                strformData.Append("No Data Found");
            }
            return strformData.ToString();
        }
        catch (Exception ex)
        {
            // On any failure the client gets the exception's message text in place of table
            // markup.
            return ex.Message ;
        }
    }
    /// <summary>
    /// Deduction Criteria data will be inserted here..
    /// </summary>
    /// <returns></returns>
    [AjaxMethod]
    public string InsertUpdateDedCriteria(string mode, int Id, string AmtFrom, string AmtTo, string DedAmt, string DedPerc, int DedId)
    {
        try
        {
            // An upper bound of "0" or empty is replaced before saving. For example, AmtFrom
            // "1000" with AmtTo "" is stored as the band 1000 to 500000.
            if (AmtTo == "0" || AmtTo == "")
            {
                AmtTo = "500000";
            }
            // char.Parse needs mode to be exactly one character; a null, empty or longer string
            // throws, and the catch returns the message. The amounts are passed on as strings.
            return dalEmpObj.InsertUpdateDeductionMaster (char .Parse (mode), Id, AmtFrom, AmtTo, DedAmt, DedPerc, DedId);
        }
        catch(Exception ex )
        {
            return ex.Message ;
        }
    }

    [AjaxMethod]
    public string DeleteCreteria(int id)
	{
         // Unlike the other two Ajax methods, this one has no catch, so a data-layer exception
         // propagates to the caller.
         dalEmpObj = new NsCAPDAL.CAPEmpDAL();
         return dalEmpObj.DeleteDeductionCreteria(id);
    }
}
