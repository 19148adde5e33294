/*
 * Drives an employee promotion page. First load fills department and designation dropdowns, and a
 * change to either calls the client function fillEmployees. FillEmployeesForPromotion renders the
 * matching employees as a checkbox table, where each row has a "promote to" dropdown and a w.e.f
 * date box. EmployeesPromotion receives parallel arrays collected from that table and saves a
 * history DataTable together with a batch of designation updates in one data-layer call.
 * FillPromotionDetails lists one employee's earlier promotions, and its delete icons lead to
 * DeletePromotionDetails. The saving methods return "SE" when the session has no UserId.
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

public partial class Employee_employeepromotion : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Registration runs on every request, so the Ajax methods stay callable after postbacks.
        Utility.RegisterTypeForAjax(typeof(Employee_employeepromotion));
        if (!IsPostBack)
        {
            CAPAdminDAL objAdmin = new CAPAdminDAL();
            ddldept.DataTextField = "departmentname";
            ddldept.DataValueField = "departmentid";
            ddldept.DataSource = objAdmin.GetDepartments(0);
            ddldept.DataBind();
            // The placeholder is inserted after DataBind, because binding replaces the list items.
            // Its value 0 is passed to the Ajax call as "no filter" by whatever the data layer
            // does with it.
            ddldept.Items.Insert(0, new ListItem("-Department-", "0"));

            ddldesignation.DataTextField = "designation";
            ddldesignation.DataValueField = "designationid";
            ddldesignation.DataSource = objAdmin.GetDesignations(0);
            ddldesignation.DataBind();
            ddldesignation.Items.Insert(0, new ListItem("-Designation-", "0"));

            ddldept.Attributes.Add("onchange", "fillEmployees()");
            // Both dropdowns call the same client function, so changing either one reloads the
            // employee list.
            ddldesignation.Attributes.Add("onchange", "fillEmployees()");
        }
    }
    [AjaxMethod]
    public string FillEmployeesForPromotion(int deptid, int designationid)
    {
        StringBuilder strhtml = new StringBuilder();
        CAPEmpDAL objEmp = new CAPEmpDAL();
        // A null table and an empty table lead to different messages: an error text for null, "No
        // employees" for zero rows.
        DataTable dtemployees = objEmp.GetEmployeesListForPromotion(deptid, designationid);
        if (dtemployees != null)
        {
            if (dtemployees.Rows.Count > 0)
            {
                //get designations names.
                CAPAdminDAL objAdmin = new CAPAdminDAL();
                // The designation select is built once and the same markup is copied into every
                // row. Each row's select has no id, so it can only be found by its position in the
                // row.
                DataTable dtdesignations = objAdmin.GetDesignations(0);
                StringBuilder strddl = new StringBuilder();
                strddl.Append("<select>");
                strddl.Append("<option value='0'>-Designation-</option>");
                foreach (DataRow dr in dtdesignations.Rows)
                {
                    strddl.Append("<option value='" + dr["designationid"].ToString() + "'>" + HttpUtility.HtmlEncode(dr["designation"].ToString()) + "</option>");
                }
                strddl.Append("</select>");
                
                    strhtml.Append("<table width='100%' cellpadding='2' cellspacing='0' class='popupTable' id='tblemployees'>");
                    strhtml.Append("<tr class='gvHeaderStyle'>");
                    strhtml.Append("<td align='center'>S.No</td>");
                    // The header checkbox passes the table id and column index 1, which is the
                    // checkbox column in each row.
                    strhtml.Append("<td align='center'><input type='checkbox' onclick=\"OnClickHeaderCheckBox('tblemployees',1,this,null)\"/></td>");
                    strhtml.Append("<td align='left'>Emp.Code</td>");
                    strhtml.Append("<td align='left'>Emp.Name</td>");
                    strhtml.Append("<td align='center'>Join/Promotion(Last)<br/>Date</td>");
                    strhtml.Append("<td></td>");
                    strhtml.Append("<td align='left'>Promote To</td>");
                    strhtml.Append("<td align='center'>w.e.f</td>");
                    strhtml.Append("</tr>");

                    int cnt = 1;
                    foreach (DataRow dr in dtemployees.Rows)
                    {
                        strhtml.Append("<tr>");
                        strhtml.Append("<td align='center'>" + cnt + "</td>");
                        // The checkbox value carries the employeeid, which ties a selected row to
                        // the employee being promoted.
                        strhtml.Append("<td align='center'><input type='checkbox' onclick=\"OnClickRowCheckBox('tblemployees',1,null)\" value='"+dr["employeeid"].ToString()+"'/></td>");
                        strhtml.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["employeecode"].ToString()) + "</td>");
                        strhtml.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["employeename"].ToString()) + "</td>");
                        strhtml.Append("<td align='center'>");
                        // The date cell shows the last promotion date when one exists, otherwise
                        // the joining date. When both are DBNull, the cell stays empty.
                        if (dr["lastpromotiondate"] != DBNull.Value)
                        {
                            strhtml.Append(General.IndianDateFormat(Convert.ToDateTime(dr["lastpromotiondate"])));
                        }
                        else if (dr["doj"] != DBNull.Value)
                        {
                            strhtml.Append(General.IndianDateFormat(Convert.ToDateTime(dr["doj"])));
                        }
                        strhtml.Append("</td>");
                        strhtml.Append("<td align='center'>");
                        if (dr["lastpromotiondate"] != DBNull.Value)
                        {
                            // The view icon appears only for employees who already have a
                            // promotion. The employeeid is written as a bare numeric argument to
                            // the click handler.
                            strhtml.Append("<div class='viewimage' title='previous promotion details' onclick='onViewPreviousDetailsClick(" + dr["employeeid"].ToString() + ")'></div>");
                        }
                        strhtml.Append("</td>");
                        strhtml.Append("<td align='left'>" + strddl.ToString() + "</td>");
                        // This text box supplies the w.e.f date that arrives later in arrwef.
                        strhtml.Append("<td align='center'><input type='text' class='datePicker'/></td>");
                        strhtml.Append("</tr>");
                        cnt++;
                    }
                    strhtml.Append("<tfoot><tr><td colspan='7' nowrap='nowrap' align='center'><input type='button' value='Promote' class='buttonStyle' onclick='onEmployeePromotionClick()'/></td></tr></tfoot>");
                    strhtml.Append("</table>");
                
            }
            else
            {
                strhtml.Append("<span class='style24'>No employees</span>");
            }
        }
        else
        {
            strhtml.Append("<span class='style24'>Error while employees details</span>");
        }

        return strhtml.ToString();
    }

    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string EmployeesPromotion(int[] arrempid, int[] arrpromotedesigid, string[] arrpromotedesignation, string[] arrwef, string prevdesignation)
    {
        string result = "";
        // With no UserId in the session, the method skips all work and returns "SE".
        if (Session["UserId"] != null)
        {
            // UserId must fit in Int16. A value above 32767 throws an OverflowException.
            Int16 userid = Convert.ToInt16(Session["UserId"]);
            //update tblemployees and add details to tblemployeepromotion.


            StringBuilder strupd = new StringBuilder();
            DataTable dtpromotion = new DataTable();
            dtpromotion.Columns.Add("serialno", typeof(int));
            dtpromotion.Columns.Add("employeeid",typeof(Int16));
            dtpromotion.Columns.Add("prevdesignation",typeof(string));
            dtpromotion.Columns.Add("promoteto",typeof(string));
            dtpromotion.Columns.Add("wef",typeof(DateTime));
            dtpromotion.Columns.Add("insertedby",typeof(Int16));
            dtpromotion.Columns.Add("insertedon",typeof(DateTime));
            // Every array is read with the same index i, so arrpromotedesignation, arrwef and
            // arrpromotedesigid must each be at least as long as arrempid. prevdesignation is one
            // value copied to every row.
            for (int i = 0; i < arrempid.Length; i++)
            {
                DataRow dr = dtpromotion.NewRow();
                dr["employeeid"] = arrempid[i];
                dr["prevdesignation"] = prevdesignation;
                dr["promoteto"] = arrpromotedesignation[i];
                dr["wef"] = General.DateConversion(arrwef[i]);
                dr["insertedby"] = userid;
                dr["insertedon"] = General.ConvertUTCTimeToIndianTime();
                dtpromotion.Rows.Add(dr);
                // Each employee adds one statement ending in a semicolon. For example, employee 12
                // moving to designation 4 gives "update tblemployees set designationid=4 where
                // employeeid=12;".
                strupd.Append("update tblemployees set designationid=" + arrpromotedesigid[i] + " where employeeid=" + arrempid[i] + ";");

            }

            CAPEmpDAL objemp = new CAPEmpDAL();
            // The update batch and the history table go to the data layer in a single call, and
            // its return string is passed back to the client unchanged.
            result = objemp.SaveEmployeesPromotion(strupd.ToString(), dtpromotion);

        }
        else
        {
            result = "SE";
        }

        return result;
    }

    [AjaxMethod]
    public string FillPromotionDetails(int employeeid,bool allowdelete)
    {
        StringBuilder strhtml = new StringBuilder();
        CAPEmpDAL objEmp = new CAPEmpDAL();
        // As in the employee list, a null table means an error and an empty table means there is
        // no history.
        DataTable dtpromotions = objEmp.GetEmployeePromotionDetails(employeeid);
        if (dtpromotions != null)
        {
            if (dtpromotions.Rows.Count > 0)
            {

                strhtml.Append("<table width='100%' cellpadding='2' cellspacing='0' id='tbldetails'>");
                strhtml.Append("<tr>");
                strhtml.Append("<td align='center'><b>Promoted on</b></td>");
                strhtml.Append("<td align='left'><b>Promoted to</b></td>");
                strhtml.Append("<td align='left'><b>Previous designation</b></td>");
                strhtml.Append("<td align='left'><b>Updated by</b></td>");
                strhtml.Append("<td align='center'><b>Updated on</b></td>");
                strhtml.Append("<td></td>");
                strhtml.Append("</tr>");
                foreach (DataRow dr in dtpromotions.Rows)
                {
                    strhtml.Append("<tr>");
                    // wef and updatedon are written with the default ToString of the stored value,
                    // so their format follows the server culture rather than
                    // General.IndianDateFormat.
                    strhtml.Append("<td align='center'>" + dr["wef"].ToString() + "</td>");
                    strhtml.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["promoteto"].ToString()) + "</td>");
                    strhtml.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["prevdesignation"].ToString()) + "</td>");
                    strhtml.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["updatedby"].ToString()) + "</td>");
                    strhtml.Append("<td align='center'>" + dr["updatedon"].ToString() + "</td>");
                    strhtml.Append("<td align='center'>");
                    if (allowdelete)
                    {
                        // The row's serialno is passed to the click handler and is the key that
                        // DeletePromotionDetails receives.
                        strhtml.Append("<div class='deleteimage' onclick='onPromotionDeleteClick(" + dr["serialno"].ToString() + ")'></div>");
                    }
                    strhtml.Append("</td>");
                    
                    strhtml.Append("</tr>");
                }
                strhtml.Append("</table>");
            }
            else
            {
                strhtml.Append("No previous details");
            }
        }
        else
        {
            strhtml.Append("Error while getting details");
        }

        return strhtml.ToString();
    }


    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string DeletePromotionDetails(int serialno)
    {
        // The session check comes first, so a missing session gives "SE" before the level check.
        // Only LevelId "1" may delete.
        if (Session["UserId"] == null) return "SE";
        if (Convert.ToString(Session["LevelId"]) != "1") return "You are not authorised to delete";
        CAPEmpDAL objemp = new CAPEmpDAL();
        return objemp.DeleteEmployeePromotion(serialno);
    }
}
