/*
 * Serves a leave-rules admin page through Ajax methods that return HTML fragments or status
 * strings. Page_Load registers the class for Ajax and, on first load, sets the master page body's
 * onload to LeaveRulesOnLoad. LoadDesignations builds a designation dropdown for a designation
 * type, getLeaveTypes builds a table of days inputs, and getLeavesTable renders the saved rules
 * grid. InserUpdtLeave and DeleteLeaveRule pass changes to CAPEmpDAL, but only when the session's
 * LevelId is "1".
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
using Ajax;
using NsCAPDAL;


public partial class LeaveRules : System.Web.UI.Page
{
    /// <summary>
    /// Both methods that use this field assign a new CAPAdminDAL to it before reading it, so no
    /// value carries from one call to the next.
    /// </summary>
    CAPAdminDAL objAdmin;

    protected void Page_Load(object sender, EventArgs e)
    {
        // This runs on every load, not only the first, so the [AjaxMethod] members stay callable
        // from the client after postbacks as well.
        Utility.RegisterTypeForAjax(typeof(LeaveRules));

        if (!IsPostBack)
        {

            // If the master page has no control with the id MasterBody, FindControl returns null
            // and the next line throws a NullReferenceException.
            HtmlGenericControl bodyTag = (HtmlGenericControl)Master.FindControl("MasterBody");
            bodyTag.Attributes.Add("onload", "LeaveRulesOnLoad()");
        }


    }


    [AjaxMethod]
    public string LoadDesignations(string desigType)
    {
        objAdmin = new CAPAdminDAL();
        // char.Parse needs a string of exactly one character. An empty or longer desigType throws
        // before any HTML is built.
        DataTable dtdesignations = objAdmin.GetDesignations(char.Parse(desigType));
         StringBuilder strHTML= new StringBuilder();;


        // The leading option has the value 0. InserUpdtLeave treats a DesigId of "0" as a request
        // to cover every designation.
        strHTML.Append("<select id='ddlDesignations' onchange='getleaveRuleTable()' style='width:75%'>" + "<option value='0'>" + "All" + "</option>");

        foreach (DataRow drdesignations in dtdesignations.Rows)
        {
            strHTML.Append("<option value='" + drdesignations["DesignationId"].ToString()
                + "'>" + HttpUtility.HtmlEncode(drdesignations["Designation"].ToString()) + "</option>");
        }

        strHTML.Append("</select>");


        return strHTML.ToString();

    }

    [AjaxMethod]
    public string getLeaveTypes()
    {

        objAdmin = new CAPAdminDAL();


        DataTable dtLeaveTypes = objAdmin.GetLeaveTypes(0);

        StringBuilder strHTML = new StringBuilder();

        strHTML.Append("<table cellpadding='2' cellspacing='0' id='tblLeaveTypes' class='popupTable'>");

        foreach (DataRow drLeaveType in dtLeaveTypes.Rows)
        {
            // Rows whose LId is "1000" get no input row.
            if (drLeaveType["LId"].ToString() != "1000")
            {
                strHTML.Append("<tr>");
                // The hidden first cell keeps the LId in the row. The text box id is built from
                // it, so LId 5 gives an input with id txt_5 and a starting value of 0.
                strHTML.Append("<td style='display:none'>" + drLeaveType["LId"].ToString() + "</td>");
                strHTML.Append("<td>" + HttpUtility.HtmlEncode(drLeaveType["LName"].ToString().Trim()) + "</td>");
                string txtid = "txt_" + drLeaveType["LId"].ToString();
                strHTML.Append("<td><input type='text' value='0' id='" + txtid.Trim() + "' /></td>");
                strHTML.Append("</tr>");
            }
        }

        strHTML.Append("<tr>");
        strHTML.Append("<td style='display:none'>&nbsp;</td>");
        // Save and Cancel start disabled. Nothing on the server enables them.
        strHTML.Append("<td> <input type='button' class='buttonStyle' id='btnSave' value='Save' onclick='OnSavClick(this)' disabled='disabled' />&nbsp;");
        strHTML.Append("<input type='button' class='buttonStyle' id='btnCancel' value='Cancel' disabled='disabled'   onclick='OnCanClick()' /></td>");
        strHTML.Append("</tr>");

        strHTML.Append("</table>");

        return strHTML.ToString();
    }


    [AjaxMethod]
    public string getLeavesTable(string desigType, int DesigId, bool AllowEdit, bool AllowDelete)
    {
        StringBuilder strHTML = new StringBuilder();
        CAPEmpDAL objEmp = new CAPEmpDAL();
        DataTable dtLeaveRules;
        string output = "";

        try
        {


            // GetLeaveRules may place a message in output through the ref parameter. When it does,
            // that message is returned as it stands and no table is built.
            dtLeaveRules = objEmp.GetLeaveRules(char.Parse(desigType),DesigId, ref output);

            if (output != "" && output != null)
            {
                return output;
            }

            strHTML.Append("<table cellpadding='2' cellspacing='0' id='tblLeaves' width='99%' class='popupTable'>");

            // With no rules, the result is an empty table element with no header row.
            if (dtLeaveRules.Rows.Count > 0)
            {

                strHTML.Append("<tr align='left' class='gvHeaderStyle'>");
                strHTML.Append("<th style='display:none;'>DesigId</th>");
                strHTML.Append("<th>S.No</th>");
                strHTML.Append("<th>Designation</th>");


                // The first three result columns are skipped. Each later column name is split on
                // '~', so "CL~Casual Leave" gives a header CL with the tooltip Casual Leave. A
                // name that does not split into exactly two parts gets no header cell.
                for (int i = 3; i < dtLeaveRules.Columns.Count; i++)
                {
                    string strName = dtLeaveRules.Columns[i].ColumnName.Trim();
                    string[] arrName = strName.Split('~');

                    if (arrName != null && arrName.Length == 2)
                    {
                        strHTML.Append("<th title='" + HttpUtility.HtmlEncode(arrName[1]) + "' align='center'>" + HttpUtility.HtmlEncode(arrName[0]) + "</th>");
                    }



                }
                // These two empty headers sit above the edit and delete icon cells of each row.
                strHTML.Append("<th></th><th></th></tr>");

                int count = 1;

                foreach (DataRow drRule in dtLeaveRules.Rows)
                {

                    strHTML.Append("<tr align='left'>");
                    // The hidden cell keeps the DesignationId in the row, where the edit and
                    // delete click handlers receive the element.
                    strHTML.Append("<td style='display:none'> " + drRule["DesignationId"].ToString() + "</td>");
                    strHTML.Append("<td> " + count + "</td>");
                    strHTML.Append("<td> " + HttpUtility.HtmlEncode(drRule["Designation"].ToString()) + "</td>");

                    for (int i = 3; i < dtLeaveRules.Columns.Count; i++)
                    {
                        strHTML.Append("<td align='center'>" + drRule[i].ToString() + "</td>");

                    }
                    // AllowEdit and AllowDelete only set the icon's CSS display. The div is
                    // written either way.
                    strHTML.Append("<td align='center'><div class='editimage' onclick='EditClick(this)' style='display:" + (AllowEdit ? "block" : "none") + "'></div></td>");
                    strHTML.Append("<td align='center'><div  class='deleteimage' onclick='OnLeaveRuleDelete(this)' style='display:" + (AllowDelete ? "block" : "none") + "'></div></td></tr>");
                    count++;

                }
            }
            strHTML.Append("</table>");

            return strHTML.ToString();


        }
        catch (Exception ex)
        {
            // Any exception becomes a red message fragment that the caller receives instead of a
            // table.
            return "<p style='color:Red'><b>" + ex.Message + "</b></p>";
        }

    }


    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string InserUpdtLeave(string[] _arrLIds, string[] _arrNoOfDays, string DesigId, string DesigType, string[] _arrDesigIds)
    {
        // A missing session value converts to an empty string, so it fails this check just as a
        // different level does.
        if (Convert.ToString(Session["LevelId"]) != "1")
            return "Not an authorized user";

        CAPEmpDAL objEmp = new CAPEmpDAL();

        DataTable dtRuleRows = new DataTable();
        // All three numeric columns are Int16. Strings that are not numbers, or that fall outside
        // -32768 to 32767, throw when they are assigned to a row.
        dtRuleRows.Columns.Add("LId", typeof(Int16));
        dtRuleRows.Columns.Add("NoOfDays", typeof(Int16));
        dtRuleRows.Columns.Add("DesigId", typeof(Int16));
        dtRuleRows.Columns.Add("DesigType", typeof(char));


        DataRow dtRow = null;



        // With "0", every designation in _arrDesigIds gets every leave type. For example, 3
        // designations and 4 leave types give 12 rows, and each leave type has the same NoOfDays
        // for all designations. _arrNoOfDays is indexed in step with _arrLIds, so it must be at
        // least as long.
        if (DesigId == "0")
        {
            for (int i = 0; i < _arrDesigIds.Length; i++)
            {

                for (int j = 0; j < _arrLIds.Length; j++)
                {
                    dtRow = dtRuleRows.NewRow();
                    dtRow["LId"] = _arrLIds[j];
                    dtRow["NoOfDays"] = _arrNoOfDays[j];
                    dtRow["DesigId"] = _arrDesigIds[i];
                    dtRow["DesigType"] = DesigType;
                    dtRuleRows.Rows.Add(dtRow);
                }


            }

        }

        else
        {
            for (int j = 0; j < _arrLIds.Length; j++)
            {
                dtRow = dtRuleRows.NewRow();
                dtRow["LId"] = _arrLIds[j];
                dtRow["NoOfDays"] = _arrNoOfDays[j];
                dtRow["DesigId"] = DesigId;
                dtRow["DesigType"] = DesigType;
                dtRuleRows.Rows.Add(dtRow);
            }

        }


        // AcceptChanges marks every added row as Unchanged before the table is handed to the data
        // layer.
        dtRuleRows.AcceptChanges();

        // When DesigId is "0", the data layer receives 0 together with rows for each listed
        // designation.
        return objEmp.InsertUpdateLeaveRule(Convert.ToInt16(DesigId), char.Parse(DesigType), dtRuleRows);
    }





    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string DeleteLeaveRule(int DesigId)
    {
        if (Convert.ToString(Session["LevelId"]) != "1")
            return "Not an authorized user";
        CAPEmpDAL objEmp = new CAPEmpDAL();
        return objEmp.DeleteLeaveRule(DesigId);
    }





}
