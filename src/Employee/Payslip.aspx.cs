/*
 * Builds printable monthly payslips for every staff member of one designation. On first load the
 * page fills the designation and year lists, registers itself so client script can call
 * GeneratePayslip, and hooks the page body and both lists to client functions. GeneratePayslip
 * fetches three tables for a designation and month: staff, earnings and deductions. It writes one
 * HTML table per staff row, matching earnings and deductions to that row by EmployeeId. The whole
 * markup is returned as one string, laid out so that two payslips share each printed page.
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
public partial class Payslip : System.Web.UI.Page
{
    /// <summary>
    /// Set only in Page_Load on the first request; GeneratePayslip does not use it.
    /// </summary>
    CAPAdminDAL dalAdmin;
    /// <summary>
    /// Created anew on each GeneratePayslip call rather than kept between requests.
    /// </summary>
    CAPEmpDAL dalEmp;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Lists are bound only on the first request, not again on postback.
        if (!IsPostBack)
        {
            dalAdmin = new CAPAdminDAL();
            ddlDesignation.DataValueField = "DesignationId";
            ddlDesignation.DataTextField = "Designation";
            ddlDesignation.DataSource = dalAdmin.GetDesignations(0);
            ddlDesignation.DataBind();
            // The "-1" entry sits ahead of the bound designations so client code can tell that
            // none is chosen.
            ddlDesignation.Items.Insert(0, new ListItem("Select", "-1"));
            // If the converted clock gives year Y, the list reads "Year", Y, Y-1.
            int _year = General.ConvertUTCTimeToIndianTime().Year;            
            ddlYear.Items.Add(_year.ToString());
            --_year;
            ddlYear.Items.Add(_year.ToString());
            ddlYear.Items.Insert(0, new ListItem("Year", "-1"));
            Ajax.Utility.RegisterTypeForAjax(typeof(Payslip));
            // The master page must hold a control with this id; if it is absent, the next line
            // throws.
            HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("MasterBody");
            body.Attributes.Add("onload", "PayslipOnLoad()");
            // Changing either list clears a payslip that is already shown.
            ddlDesignation.Attributes.Add("onchange", "_clearPayslip()");
            ddlYear.Attributes.Add("onchange", "_clearPayslip()");
        }        
    }
    [Ajax.AjaxMethod]
    public string GeneratePayslip(int DesigId, string MonthNYear,string Head,string Designation)
    {
        StringBuilder sb = new StringBuilder();
        dalEmp = new CAPEmpDAL();
        DataSet dsPaySlip = dalEmp.GeneratePaySlip(DesigId, MonthNYear);

        // Exactly three tables are required; any other shape, or no data set at all, yields the
        // error message instead.
        if (dsPaySlip != null && dsPaySlip.Tables.Count == 3)
        {
            DataTable dtStaff = dsPaySlip.Tables[0];
            DataTable dtEarning = dsPaySlip.Tables[1];
            DataTable dtDeduction = dsPaySlip.Tables[2];
            sb.Append("<div id='tblReport' style='background-color:White'>");
            // Counts payslips within the current pair on a printed page, cycling 0, 1, 2, then
            // back to 0.
            int cnt = 0;
            DataRow[] drEarnings, drDeductions;
            int dynCellCount;
            StringBuilder sbData;
            int x;
            DataRow drSearch;
            double dblValue;
            double _grossPay, _totalDeduction;
            foreach (DataRow dr in dtStaff.Rows)
            {
                // Trace: 1st slip cnt 0, no break, then a spacer. 2nd slip cnt 1, page break after
                // it. 3rd slip cnt 2, reset to 0, so the pattern repeats.
                sb.Append("<table width='95%' " + (cnt == 1 ? "style='page-break-after:always'" : "") + "  class='reportTable' border='0'>");
                if (cnt == 2)
                {
                    cnt = 0;
                }
                sb.Append("<tr><td align='center'><table width='100%' cellspacing='0'><tr><td>" + General.ReportHead("PAYSLIP FOR THE MONTH OF " + Head) + "</td></tr></table></td></tr>");
                sb.Append("<tr><td><table width='80%' cellspacing='0' cellpadding='2'>");
                sb.Append("<tr align='left'><td style='width:15%' class='reportHeading1'>Emp.Code</td><td style='width:1%'>:</td><td style='width:30%' class='reportData1'>" + dr["EmployeeCode"].ToString() + "</td>");
                sb.Append("<td style='width:15%' class='reportHeading1'>Name</td><td style='width:1%'>:</td><td class='reportData1'>" + dr["EmployeeName"].ToString() + "</td></tr>");
                sb.Append("<tr align='left'><td class='reportHeading1'>D.O.Joining</td><td>:</td><td class='reportData1'>" + dr["DOJ"].ToString() + "</td>");
                // The designation text comes from the caller, not from the staff row.
                sb.Append("<td class='reportHeading1'>Designation</td><td style='width:1%'>:</td><td class='reportData1'>" + Designation + "</td></tr>");
                sb.Append("</table></td></tr>");
                // The filter compares EmployeeId with the row's id written as a literal in the
                // expression.
                drEarnings = dtEarning.Select("EmployeeId=" + dr["EmployeeId"].ToString());
                drDeductions = dtDeduction.Select("EmployeeId=" + dr["EmployeeId"].ToString());

                // Both rows get as many head columns as the longer of the two lists, so they line
                // up.
                dynCellCount = drEarnings.Length >= drDeductions.Length ? drEarnings.Length : drDeductions.Length;
                sbData = new StringBuilder();
                // Example: 3 earning heads and 2 deduction heads give 3 columns, and width
                // 100/(3+1) = 25% each.
                double dblWidth = 100d / (dynCellCount + 1);
                sb.Append("<tr><td><table width='100%' border='1' class='reportTable'>");
                sb.Append("<tr class='reportHeading1'><td style='width:" + dblWidth + "%'>EARNINGS</td>");
                sbData.Append("<tr class='reportData1'><td>AMOUNT</td>");
                x = 0;
                _grossPay = 0;
                _totalDeduction = 0;
              
                // x is not reset before the padding loop, so padding continues from the last real
                // earning.
                while (x < drEarnings.Length)
                {
                    dblValue = 0;
                    drSearch = drEarnings[x];
                    sb.Append("<td style='width:" + dblWidth + "%'>" + drSearch["HeadName"].ToString() + "</td>");
                    dblValue = Convert.ToDouble(drSearch["Amount"]);
                    sbData.Append("<td>" + dblValue.ToString("0.00") + "</td>");
                    _grossPay += dblValue;
                    x++;
                }

                // Pads the earnings rows with blank cells, e.g. 2 earnings against 3 deductions
                // adds one blank.
                while (x < dynCellCount)
                {
                    sb.Append("<td style='width:" + dblWidth + "%'>&nbsp;</td>");
                    sbData.Append("<td>&nbsp;</td>");
                    x++;
                }

                sb.Append("<td>GROSS PAY</td></tr>");
                sbData.Append("<td>" + _grossPay.ToString("0.00") + "</td></tr>");
                // The heading row is written first, then its amount row, which was held back in
                // sbData.
                sb.Append(sbData.ToString());
                sbData = new StringBuilder();
                x = 0;
                // Deductions rows follow in the same table, so their cells share the column widths
                // set by the earnings row.
                sb.Append("<tr class='reportHeading1'><td style='width:10%'>DEDUCTIONS</td>");
                sbData.Append("<tr class='reportData1'><td style='width:10%'>AMOUNT</td>");
                while (x < drDeductions.Length)
                {
                    dblValue = 0;
                    drSearch = drDeductions[x];
                    sb.Append("<td>" + drSearch["HeadName"].ToString() + "</td>");
                    dblValue = Convert.ToDouble(drSearch["Amount"]);
                    sbData.Append("<td>" + dblValue.ToString("0.00") + "</td>");
                    _totalDeduction += dblValue;
                    x++;
                }

                while (x < dynCellCount)
                {
                    sb.Append("<td>&nbsp;</td>");
                    sbData.Append("<td>&nbsp;</td>");
                    x++;
                }
                sb.Append("<td>TOTAL DEDUCTION</td></tr>");
                sbData.Append("<td>" + _totalDeduction.ToString("0.00") + "</td></tr>");
                sb.Append(sbData.ToString());
                // The label spans the first column plus every head column, which leaves the net
                // value under the totals column.
                dynCellCount++;
                // Example: gross 1000 less deductions 150 prints 850.00.
                sb.Append("<tr class='reportHeading1'><td colspan='" + dynCellCount + "' align='right'>NET PAY :</td><td>" + string.Format("{0:0.00}",(_grossPay-_totalDeduction)) + "</td></tr>");
                sb.Append("</table></td></tr>");
                sb.Append("</table>");
                cnt++;
                // A gap follows only the first slip of each pair, since the second one ends with a
                // page break.
                if(cnt == 1)
                {
                    sb.Append("<div style='height:200px'></div>");
                }
            }
            sb.Append("</div>");
            // The utility buttons are given _clearPayslip() as their callback.
            sb.Append("<br/>" + General.AppendUtilityButtons(true,"_clearPayslip()"));
        }
        else
        {
            sb.Append("<span class='style24'>Sorry, database error !</span>");
        }
        return sb.ToString();
    }
}
