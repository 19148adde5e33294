/*
 * Builds employee reports. On first load the page fills the department drop-down, locks it to the
 * user's own department unless the session LevelId is "1", and stores a report-type code from the
 * query string on it. Browser script then calls the Ajax methods: FillDesignations renders a
 * designation select, FillFields renders the checkbox groups of selectable columns, and
 * FillStaffData or ShowEmployeesList return a finished HTML report. Report and staff types arrive
 * as one-letter strings that are parsed to chars, so each must be exactly one character. All
 * markup is built in StringBuilders and returned as strings for the client to insert.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using NsCAPDAL;
using Ajax;

using System.Text;
public partial class Employee_stafflistjntu : System.Web.UI.Page
{
    /// <summary>
    /// Created where it is used, in Page_Load and in FillDesignations.
    /// </summary>
    CAPAdminDAL objAdmin;
    /// <summary>
    /// Declared here so that code in this class can reach the page's ddlDept control.
    /// </summary>
    protected DropDownList ddlDept;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Makes the [AjaxMethod] members below callable from browser script.
        Utility.RegisterTypeForAjax(typeof(Employee_stafflistjntu));

        // Binding and attributes are applied on the first request only.
        if (!IsPostBack)
        {
            HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("MasterBody");
            if (body != null)
            {
                body.Attributes.Add("onload", "_onBodyLoad()");
            }
          
            objAdmin = new NsCAPDAL.CAPAdminDAL();

            DataTable dtblDepartments = objAdmin.GetDepartments(0);
            // Each option shows DepartmentName and carries DepartmentId as its value.
            this.ddlDept.DataTextField = "DepartmentName";
            this.ddlDept.DataValueField = "DepartmentId";
            this.ddlDept.DataSource = dtblDepartments;
            this.ddlDept.DataBind();
            // Changing the department runs clearList() in the browser.
            ddlDept.Attributes.Add("onchange", "clearList()");

            // Session["LevelId"] and Session["DepartmentId"] must be set, because calling ToString
            // on a missing session entry throws NullReferenceException. Users at any level other
            // than "1" get their own department preselected with the list disabled. Level "1"
            // instead gets an "All" option with value 0 inserted at the top.
            if (Session["LevelId"].ToString() != "1")
            {
                // If the session department is not in the list, FindByValue returns null and
                // IndexOf gives -1, and a SelectedIndex of -1 clears the selection.
                ddlDept.SelectedIndex = ddlDept.Items.IndexOf(ddlDept.Items.FindByValue(Session["DepartmentId"].ToString()));
                ddlDept.Attributes.Add("disabled", "disabled");
            }
            else
            {
                ddlDept.Items.Insert(0, new ListItem("All", "0"));
            }
            
            // The report-type code is kept in the drop-down's title attribute. It is the rtype
            // query value when one is given, otherwise "P".
            if (Request.QueryString["rtype"] != null)
            {
                ddlDept.Attributes.Add("title", Request.QueryString["rtype"]);
            }
            else
            {
                ddlDept.Attributes.Add("title", "P");
            }
        }
    }

    [AjaxMethod]
    public string FillFields(string reporttype)
    {
        // Three side-by-side groups (personal, qualification, other), each a scrolling checkbox
        // table. Each checkbox value names a data column, and its label gives the readable text.
        StringBuilder strHTML = new StringBuilder();

        strHTML.Append("<table width='100%' cellpadding='2' cellspacing='1' class='popupTable'>");
        strHTML.Append("<tr class='gvHeaderStyle'>");
        strHTML.Append("<td align='center'>Personal Details</td>");
        strHTML.Append("<td align='center'>Qualification Details</td>");
        strHTML.Append("<td align='center'>Other Details</td>");
        strHTML.Append("</tr>");
      
        #region Personal Details

        strHTML.Append("<tr>");    
        strHTML.Append("<td valign='top'  class='lightred_1'>");
        strHTML.Append("<div style='height:450px;overflow-y:scroll'>");
        strHTML.Append("<table width='100%' cellpadding='2' cellspacing='0' id='tbl_ped' >");
        // The first row of each group is an "All" box with value 0 that calls
        // OnClickHeaderCheckBox with that group's table id.
        strHTML.Append("<tr><td><input type='checkbox' value='0' onclick=\"OnClickHeaderCheckBox('tbl_ped',0,this,null) \"/></td><td align='left' class='profileSubHead'>All</td></tr>");        
        strHTML.Append("<tr><td style='width:5%'><input type='checkbox' value='EmployeeCode'/></td><td align='left'>Employee Code</td></tr>");
        strHTML.Append("<tr><td ><input type='checkbox' value='EmployeeName'/></td><td align='left'>Employee Name</td></tr>");
        strHTML.Append("<tr><td ><input type='checkbox' value='ShortName'/></td><td align='left'>Short Name</td></tr>");
        strHTML.Append("<tr><td ><input type='checkbox' value='departmentname'/></td><td align='left'>Department</td></tr>");
        strHTML.Append("<tr><td ><input type='checkbox' value='designation'/></td><td align='left'>Designation</td></tr>");
        strHTML.Append("<tr><td ><input type='checkbox' value='gender'/></td><td align='left'>Gender</td></tr>");
        strHTML.Append("<tr><td ><input type='checkbox' value='cellphone'/></td><td align='left'>Mobile.No</td></tr>");
        strHTML.Append("<tr><td ><input type='checkbox' value='EMailID'/></td><td align='left'>E-mail</td></tr>");
        strHTML.Append("<tr><td ><input type='checkbox' value='doj'/></td><td align='left'>Date of join</td></tr>");
        strHTML.Append("<tr><td ><input type='checkbox' value='dob'/></td><td align='left'>Date of birth</td></tr>");
        strHTML.Append("<tr><td ><input type='checkbox' value='Religion'/></td><td align='left'>Religion</td></tr>");
        strHTML.Append("<tr><td ><input type='checkbox' value='Category'/></td><td align='left'>Category</td></tr>");
        strHTML.Append("<tr><td ><input type='checkbox' value='castename'/></td><td align='left'>Caste</td></tr>");
        strHTML.Append("<tr><td ><input type='checkbox' value='AccountNo'/></td><td align='left'>Bank A/c</td></tr>");
        strHTML.Append("<tr><td ><input type='checkbox' value='BankName'/></td><td align='left'>Bank Name</td></tr>");        
        strHTML.Append("<tr><td ><input type='checkbox' value='IFSCCode'/></td><td align='left'>IFSC Code</td></tr>");
        strHTML.Append("<tr><td ><input type='checkbox' value='RTGSNo'/></td><td align='left'>RTGS.No</td></tr>");
        strHTML.Append("<tr><td ><input type='checkbox' value='AdharCardNo'/></td><td align='left'>Aadhar</td></tr>");
        strHTML.Append("<tr><td ><input type='checkbox' value='CorrespondenceAddress'/></td><td align='left'>Address</td></tr>");
        // Relieved On is offered only for report types "R" and "T", which FillStaffData titles as
        // the relieving and retired lists.
        if (reporttype == "R" || reporttype == "T")
        {
            strHTML.Append("<tr><td ><input type='checkbox' value='resigneddate'/></td><td align='left'>Relieved On</td></tr>");
        }
        strHTML.Append("</table>");

        strHTML.Append("</div>");
        strHTML.Append("</td>");
        #endregion

        #region Qualification Details
        strHTML.Append("<td valign='top' class='lightorange_1'>");
        strHTML.Append("<div style='height:450px;overflow-y:scroll'>");
        strHTML.Append("<table width='100%' cellpadding='2' cellspacing='0' id='tbl_qld' >");
        strHTML.Append("<tr><td><input type='checkbox' value='0' onclick=\"OnClickHeaderCheckBox('tbl_qld',0,this,null) \"/></td><td align='left' class='profileSubHead'>All</td></tr>");        
        strHTML.Append("<tr><td style='width:5%'><input type='checkbox' value='sscboard'/></td><td align='left'>SSC Board</td></tr>");
        strHTML.Append("<tr><td ><input type='checkbox' value='sscyop'/></td><td align='left'>SSC Year of pass</td></tr>");
        strHTML.Append("<tr><td ><input type='checkbox' value='sscpercent'></td><td align='left'>SSC %</td></tr>");
        strHTML.Append("<tr><td style='width:5%'><input type='checkbox' value='interboard'/></td><td align='left'>Inter Board</td></tr>");
        strHTML.Append("<tr><td ><input type='checkbox' value='interyop'/></td><td align='left'>Inter Year of pass</td></tr>");
        strHTML.Append("<tr><td ><input type='checkbox' value='interpercent'></td><td align='left'>Inter %</td></tr>");        
        strHTML.Append("<tr><td ><input type='checkbox' value='DegreeQualification'></td><td align='left'>Degree</td></tr>");
        strHTML.Append("<tr><td ><input type='checkbox' value='branch'></td><td align='left'>Degree Branch</td></tr>");
        strHTML.Append("<tr><td ><input type='checkbox' value='yop'></td><td align='left'>Degree Year of Pass</td></tr>");
        strHTML.Append("<tr><td ><input type='checkbox' value='percentage'></td><td align='left'>Degree %</td></tr>");
        // PG details is a single field that packs several parts, as its label lists.
        strHTML.Append("<tr><td ><input type='checkbox' value='pgdetails'></td><td align='left'>PG Details <br/>Qualification;Specialization;<br/>Year of pass;%;Grade;Remarks</td></tr>");
        strHTML.Append("</table>");

        strHTML.Append("</div>");
        strHTML.Append("</td>");
        #endregion

        #region Other Details
        strHTML.Append("<td valign='top' class='lightgreen_1'>");
        strHTML.Append("<div style='height:450px;overflow-y:scroll'>");
        strHTML.Append("<table width='100%' cellpadding='2' cellspacing='0' id='tbl_otd' >");
        strHTML.Append("<tr><td><input type='checkbox' value='0' onclick=\"OnClickHeaderCheckBox('tbl_otd',0,this,null) \"/></td><td align='left' class='profileSubHead'>All</td></tr>");        
        strHTML.Append("<tr><td ><input type='checkbox' value='PAN'/></td><td align='left'>PAN.No</td></tr>");
        strHTML.Append("<tr><td ><input type='checkbox' value='PFNo'/></td><td align='left'>PF.No</td></tr>");
        strHTML.Append("<tr><td ><input type='checkbox' value='Appointment'/></td><td align='left'>Appointment</td></tr>");
        strHTML.Append("<tr><td ><input type='checkbox' value='AppointmentType'/></td><td align='left'>Appointment Type</td></tr>");
        strHTML.Append("<tr><td ><input type='checkbox' value='FacultyType'/></td><td align='left'>Faculty Type</td></tr>");
        strHTML.Append("<tr><td ><input type='checkbox' value='Payscale'/></td><td align='left'>Pay Scale</td></tr>");
        strHTML.Append("<tr><td ><input type='checkbox' value='SalaryMode'/></td><td align='left'>Salary Mode</td></tr>");
        strHTML.Append("<tr><td ><input type='checkbox' value='bloodgroup'/></td><td align='left'>Blood Group</td></tr>");    
        strHTML.Append("<tr><td ><input type='checkbox' value='emergencycontactno'/></td><td align='left'>Emergency Contact No</td></tr>");
        // FillStaffData checks for the value experiencedetails and expands it into a nine-column
        // block instead of one cell.
        strHTML.Append("<tr><td style='width:5%'><input type='checkbox' value='experiencedetails'/></td><td align='left'>Experience Details</td></tr>");
        strHTML.Append("<tr><td style='width:5%'><input type='checkbox' value='familydetails'/></td><td align='left'>Family Details <br/>Member,Relation;Age;<br/>Insurance Name;Insurance.No;Aadhar;Date of birth</td></tr>");
        strHTML.Append("</table>");
        strHTML.Append("</div>");
        strHTML.Append("</td>");
        #endregion
        strHTML.Append("</tr>");
        
        // The Report button calls onStaffListShowClick() in the browser.
        strHTML.Append("<tr><td colspan='3' align='center'><input type='button' value='Report' class='buttonStyle' onclick='onStaffListShowClick()'/></td></tr>");
        strHTML.Append("</table>");
        return strHTML.ToString();
    }


    /// <summary>
    /// arrcolumhead holds header texts and arrcolumnname the matching row columns, read index by
    /// index, so the arrays must align. A column name missing from the data table throws when it is
    /// read. The body loop walks arrcolumnname while the header loops walk arrcolumhead's length.
    /// </summary>
    [AjaxMethod]
    public string FillStaffData(int departmentid, int designationid, string[] arrcolumhead, string[] arrcolumnname, string reporttype, string employeetype)
    {
        StringBuilder strHTML = new StringBuilder();
        CAPEmpDAL objEmp = new CAPEmpDAL();
        // reporttype and employeetype must each be exactly one character for char.Parse.
        DataTable dtEmp = objEmp.GetEmployeesList_ForFilter(departmentid, designationid, char.Parse(reporttype), char.Parse(employeetype));
        // A null table produces "Error while getting data", and an empty one produces "No data
        // found".
        if (dtEmp != null)
        {
            if (dtEmp.Rows.Count > 0)
            {
                string strreporttype = "STAFF LIST";
                // "R" gives the title Relieving Staff List, "T" gives Retired Staff List, and any
                // other code keeps STAFF LIST.
                if (reporttype == "R") strreporttype = "Relieving Staff List"; else if (reporttype == "T") strreporttype = "Retired Staff List";
                bool hasExpBlock = false;

               
                strHTML.Append("<div id='tblReport' style='background-color:White;overflow-x:scroll'>");
                    
                strHTML.Append("<table width='95%' cellpadding='2' cellspacing='0'>");
                strHTML.Append("<tr><td align='center'>" + General.ReportHead(strreporttype) + "</td></tr>");
                strHTML.Append("<tr><td valign='top'>");
                strHTML.Append("<table width='100%' cellpadding='2' cellspacing='0'>");
                strHTML.Append("<tr class='reportHeading2WithBackground'>");
                strHTML.Append("<td class='headcellBorder'>Sl.No</td>");
                // An experiencedetails column takes nine header cells: five under Previous
                // Experience, three under Present Experience and one blank. It also sets
                // hasExpBlock so that a second header row is emitted.
                for (int i = 0; i < arrcolumhead.Length; i++)
                {
                    if (arrcolumnname[i] != "experiencedetails")
                    {
                        strHTML.Append("<td class='headcellBorder'>" + arrcolumhead[i] + "</td>");
                    }
                    else
                    {
                        strHTML.Append("<td colspan='5' class='headcellBorder' align='center'>Previous Experience</td>");
                        strHTML.Append("<td colspan='3' class='headcellBorder' align='center'>Present Experience</td>");
                        strHTML.Append("<td class='headcellBorder'></td>");
                        hasExpBlock = true;
                    }
                }
                strHTML.Append("</tr>");

                // The sub-heading row puts one blank cell under Sl.No and under each ordinary
                // column, so that the nine sub-headings line up beneath the experience block.
                if (hasExpBlock)
                {
                    strHTML.Append("<tr class='reportHeading2WithBackground'>");
                    strHTML.Append("<td class='headcellBorder'></td>");
                    for (int i = 0; i < arrcolumhead.Length; i++)
                    {
                        if (arrcolumnname[i] != "experiencedetails")
                        {
                            strHTML.Append("<td class='headcellBorder'></td>");
                        }
                        else
                        {
                            strHTML.Append("<td class='headcellBorder' align='center'>Institute</td>");
                            strHTML.Append("<td class='headcellBorder' align='center'>Type</td>");
                            strHTML.Append("<td class='headcellBorder' align='center'>Designation</td>");
                            strHTML.Append("<td class='headcellBorder' width='150px' align='center'>Period</td>");
                            strHTML.Append("<td class='headcellBorder' align='center'>Exp</td>");

                            strHTML.Append("<td class='headcellBorder' align='center'>Designation</td>");
                            strHTML.Append("<td class='headcellBorder' align='center'>Period</td>");
                            strHTML.Append("<td class='headcellBorder' align='center'>Exp</td>");

                            strHTML.Append("<td class='headcellBorder' align='center'>Total</br>Exp</td>");
                        }
                    }
                    strHTML.Append("</tr>");
                }

                int sno = 1;
                foreach (DataRow drw in dtEmp.Rows)
                {
                    strHTML.Append("<tr>");
                    // sno numbers the rows from 1 in the table's order.
                    strHTML.Append("<td class='cellBorder'>" + sno + "</td>");

                    for (int j = 0; j < arrcolumnname.Length; j++)
                    {
                        if (arrcolumnname[j] != "experiencedetails")
                        {
                            // Leading and trailing commas are stripped, and the value is
                            // HTML-decoded and then re-encoded. Afterwards only an encoded <br/>
                            // is turned back into a line break. For example, ",A<br/>B," shows as
                            // A and B on two lines, while any other tag shows as literal text.
                            strHTML.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(Server.HtmlDecode(drw[arrcolumnname[j]].ToString().TrimStart(',').TrimEnd(','))).Replace("&lt;br/&gt;", "<br/>") + "</td>");
                        }
                        else
                        {
                            // Previous experience is one string: entries are separated by '|', and
                            // the fields inside an entry by '~', read in order as institute,
                            // designation, period and experience.
                            string[] arrInstitute = Server.HtmlDecode(drw[arrcolumnname[j]].ToString()).Split('|');

                            StringBuilder sinstname = new StringBuilder();
                            StringBuilder sinsttype = new StringBuilder();
                            StringBuilder sdesigname = new StringBuilder();
                            StringBuilder sattendeddays = new StringBuilder();
                            StringBuilder sexperience = new StringBuilder();
                            
                            // presentexperience is a comma list; it is trimmed and its trailing
                            // comma removed before splitting.
                            string[] arrpresent = drw["presentexperience"].ToString().Trim().TrimEnd(',').Split(',');

                            // One slot per previous entry, followed by one slot per present value.
                            // General.CalculateYearsAndMonths turns the whole array into the Total
                            // Exp cell.
                            decimal[] arrexperience = new decimal[arrInstitute.Length+arrpresent.Length];
                            int iexp = 0;
                            for (; iexp < arrInstitute.Length; iexp++)
                            {
                                string[] str = arrInstitute[iexp].Split('~');
                                if (str.Length > 0)
                                {
                                    sinstname.Append(HttpUtility.HtmlEncode(str[0]) + "</br>");
                                }
                                if (str.Length > 1)
                                {
                                    sdesigname.Append(HttpUtility.HtmlEncode(str[1]) + "</br>");
                                }
                                if (str.Length > 2)
                                {
                                    sattendeddays.Append(str[2] + "</br>");
                                }                                    
                                if (str.Length > 3)
                                {
                                    sexperience.Append(str[3] + "</br>");
                                    // A fourth field that is not a number makes Convert.ToDecimal
                                    // throw. Entries with fewer than four fields leave their slot
                                    // at 0.
                                    arrexperience[iexp] = Convert.ToDecimal(str[3]);
                                }                                
                            }
                            // Present values continue in the slots after the previous entries, and
                            // empty strings leave their slot at 0. For example, two previous
                            // entries with presentexperience "1.5," give the slots [prev0, prev1,
                            // 1.5].
                            for (int k = 0; k < arrpresent.Length; k++)
                            {
                                if (arrpresent[k] != "")
                                    arrexperience[iexp] += Convert.ToDecimal(arrpresent[k]);
                                iexp++;
                            }

                            strHTML.Append("<td class='cellBorder' align='left' valign='top'>" + sinstname.ToString() + "</td>");
                            // sinsttype receives no text in the loop above, so the Type column
                            // stays empty.
                            strHTML.Append("<td class='cellBorder' align='left' valign='top'>" + sinsttype.ToString() + "</td>");
                            strHTML.Append("<td class='cellBorder' align='left' valign='top'>" + sdesigname.ToString() + "</td>");
                            strHTML.Append("<td class='cellBorder' align='left' valign='top'>" + sattendeddays.ToString() + "</td>");
                            strHTML.Append("<td class='cellBorder' align='left' valign='top'>" + sexperience.ToString() + "</td>");
                            strHTML.Append("<td class='cellBorder'>" + drw["presentdesignation"].ToString().Trim().TrimEnd(',') + "</td>");
                            // The period has commas trimmed from both ends, while designation and
                            // experience have them trimmed from the end only.
                            strHTML.Append("<td class='cellBorder'>" + drw["presentexpperiod"].ToString().Trim().Trim(',') + "</td>");
                            strHTML.Append("<td class='cellBorder'>" + drw["presentexperience"].ToString().Trim().TrimEnd(',') + " </td>");
                            strHTML.Append("<td class='cellBorder' align='left' valign='middle'>" + General.CalculateYearsAndMonths(arrexperience) + "</td>");
                        }
                    }
                    
                    strHTML.Append("</tr>");
                    sno++;
                }
                strHTML.Append("</table>");
                strHTML.Append("</td></tr>");
                strHTML.Append("</table>");

                strHTML.Append("</div><br/>");

                // Adds the utility buttons with a client script that empties #divreport and calls
                // ResizeIFrame().
                strHTML.Append(General.AppendUtilityButtons(true, "$('#divreport').html('');ResizeIFrame();"));
            }
            else
            {
                strHTML.Append("<span class='style24'>No data found</span>");
            }
        }
        else
        {
            strHTML.Append("<span class='style24'>Error while getting data</span>");
        }

        return strHTML.ToString();
    }
    
    /// <summary>
    /// Groups employees by department in the order of arrDeptId, putting arrDeptName at the same
    /// index as each group's heading, so the two arrays must align. Rows whose DepartmentId is not
    /// in arrDeptId are not shown.
    /// </summary>
    [AjaxMethod]
    public string ShowEmployeesList(int deptId,string reportType,int designationId,int[] arrDeptId, string[] arrDeptName,string desigType)
    {
       

        StringBuilder strHTML = new StringBuilder();

        CAPEmpDAL objEmp = new CAPEmpDAL();
        // reportType and desigType must each be exactly one character for char.Parse.
        DataTable dtEmp = objEmp.GetEmployeesListVELTEVIO(deptId, char.Parse(reportType), designationId,char.Parse(desigType));

        if (dtEmp != null && dtEmp.Rows.Count > 0)
        {
            strHTML.Append("<div style='overflow:scroll;width:1000px;height:600px;background-color:White;'>");
            strHTML.Append("<div id='tblReport' style='width:100%;'>");
            strHTML.Append("<table width='100%' cellspacing='0' cellpadding='2'>");
            strHTML.Append("<tr class='reportHeading2WithBackground' align='left'>");
            strHTML.Append("<td class='cellBorder'>Sl.No</td>");
            
            int i = 0;
            // Column 0 is never shown and the last two columns are dropped, unless reportType is
            // not "-", in which case one more is kept. For example, an 8-column table gives
            // colCount 6 with "-" (columns 1 to 5 shown) and 7 otherwise (columns 1 to 6 shown).
            int colCount = dtEmp.Columns.Count-2;
            if (reportType != "-") colCount++;
            for (; i < colCount;i++ )
            {
                if(i>0)
                strHTML.Append("<td class='cellBorder'>"+dtEmp.Columns[i].ColumnName+"</td>");
            }
            strHTML.Append("</tr>");

            int sno;
            sno = 1;
            for (int iDept = 0; iDept < arrDeptId.Length; iDept++)
            {
                // The department id is an int, so it is concatenated into the DataTable.Select
                // filter as a bare number.
                DataRow[] dr = dtEmp.Select("DepartmentId=" + arrDeptId[iDept]);
                if (dr.Length > 0)
                {
                    // The heading spans colCount cells, matching the Sl.No cell plus the
                    // colCount-1 data cells in each row.
                    strHTML.Append("<tr><td align='left' class='reportHeading2WithBackground' colspan='" + colCount + "'>" + arrDeptName[iDept] + "</td></tr>");

                    foreach (DataRow drw in dr)
                    {
                        strHTML.Append("<tr align='left'>");
                        strHTML.Append("<td class='cellBorder'>" + sno + "</td>");
                        // i is shared with the header loop, so it is reset to 0 for every row.
                        i = 0;
                        for (; i < colCount; i++)
                        {
                            if (i > 0)
                            {
                                string strvalue = drw[i].ToString();                                
                                // Empty values are written as &nbsp; so the cell still holds
                                // content.
                                strHTML.Append("<td class='cellBorder'>" + (strvalue == "" ? "&nbsp;" : strvalue) + "</td>");   
                            }
                        }
                        strHTML.Append("</tr>");
                        // sno keeps counting across departments instead of restarting in each
                        // group.
                        sno++;
                    }
                }
            }
                    
            strHTML.Append("</table>");
            strHTML.Append("</div></div>");

            strHTML.Append("<br/>" + General.AppendUtilityButtons(true, ""));
        }
        else
        {
            strHTML.Append("<span class='style24'>No data found !</span>");
        }

        return strHTML.ToString();
    }    

    /// <summary>
    /// Returns a select with id ddlDesig whose first option is "-All-" with value 0, followed by
    /// one option per designation with its DesignationId as the value. Convert.ToChar requires
    /// staffType to be exactly one character, throwing FormatException otherwise and
    /// ArgumentNullException on null.
    /// </summary>
    [AjaxMethod]
    public string FillDesignations(string staffType)
    {
        objAdmin = new NsCAPDAL.CAPAdminDAL();

        StringBuilder strHTML = new StringBuilder();
        
        DataTable dtDesignations = objAdmin.GetDesignations(Convert.ToChar(staffType));

            strHTML.Append("<select id='ddlDesig' onchange='clearList()'><option value='0'>-All-</option>");
            // A null table still yields the select, holding only the "-All-" option.
            if (dtDesignations != null)
            {
                foreach (DataRow drw in dtDesignations.Rows)
                {
                    strHTML.Append("<option value='" + drw["DesignationId"].ToString() + "'>" + drw["Designation"].ToString() + "</option>");
                }
            }
            strHTML.Append("</select>");
        return strHTML.ToString();
    }
}
