/*
 * Builds employee certificates for one department, as printable HTML or as PDF files. Page_Load
 * fills the department dropdown with a placeholder row and sets the certificate heading from the
 * rtype query value, which it also copies to hdnType. When the dropdown changes, client script can
 * call ShowEmployees, which returns a checkbox table that keeps employee id, gender and joining
 * date in cell title attributes. The Generate methods take per-employee values as parallel arrays,
 * where index i of every array describes the same employee. HTML generators return markup for a
 * div with id tblReport, one page-breaking table per employee; PDF generators write a per-session
 * file and record its name in Session["receiptno"].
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

public partial class Employee_empcertificates : System.Web.UI.Page
{
    #region Declaration
    /// <summary>
    /// Assigned and used only inside the first-request branch of Page_Load; a page instance serves
    /// a single request, so nothing carries over between requests.
    /// </summary>
    CAPAdminDAL objAdmin;
    #endregion
    
    /// <summary>
    /// Registration runs on every request, while the dropdown binding and heading setup run only on
    /// the first GET, because view state restores them on postback.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Outside the IsPostBack check so the client proxies for the [AjaxMethod] members are
        // emitted on postbacks as well; without it, calls such as ShowEmployees could not be made
        // from the page.
        Ajax.Utility.RegisterTypeForAjax(typeof(Employee_empcertificates));

        if (!IsPostBack)
        {
            // The null check lets the page render under a master without a MasterBody control; in
            // that case the body simply gets no onload handler.
            HtmlGenericControl s = (HtmlGenericControl)Master.FindControl("MasterBody");
            if (s != null)
            {
                s.Attributes.Add("onload", "_onBodyLoad()");
            }

            // Rebuilt on each first load rather than cached, so the dropdown reflects the current
            // department list every time the page is opened.
            objAdmin = new CAPAdminDAL();
            DataTable dt = objAdmin.GetDepartments(0);
            // The placeholder row goes in at index 0 with id 0, so it heads the list ahead of the
            // real departments and the dropdown's initial value is "0".
            DataRow dr = dt.NewRow();
            dr["DepartmentId"] = 0;
            dr["DepartmentName"] = "-Select Department-";
            dt.Rows.InsertAt(dr, 0);
            ddlDept.DataTextField = "DepartmentName";
            ddlDept.DataValueField = "DepartmentId";
            ddlDept.DataSource = dt;
            ddlDept.DataBind();

            // Passes the select element itself to the client handler, which can then read the
            // chosen DepartmentId from its value.
            ddlDept.Attributes.Add("onchange", "_fillEmployees(this)");
            // Without an rtype value the heading and hdnType keep their markup defaults. Example:
            // ?rtype=SL sets the heading to "SERVICE CERTIFICATE-LEAVING" and hdnType to "SL".
            if (Request.QueryString["rtype"] != null)
            {
                string rType = Request.QueryString["rtype"];


                if (rType == "ND")
                {
                    lblHead.Text = "NO DUES CERTIFICATE";
                }
                else if (rType == "NO")
                {
                    lblHead.Text = "NO OBJECTION CERTIFICATE";
                }
                else if (rType == "SC")
                {
                    lblHead.Text = "SERVICE CERTIFICATE";
                }
                else if (rType == "SL")
                {
                    lblHead.Text = "SERVICE CERTIFICATE-LEAVING";
                }
                else if (rType == "RC")
                {
                    lblHead.Text = "RELIEVING CERTIFICATE";
                }
                else if (rType == "SY")
                {
                    lblHead.Text = "SALARY CERTIFICATE";
                }
                // Set after the chain and outside it, so an rtype outside the six known codes
                // still reaches hdnType even though the heading stays unchanged.
                hdnType.Value = rType;
            }

        }
    }
    /// <summary>
    /// Returns an empty string when the data layer gives back a null DataSet; otherwise it reads
    /// the first table and emits one header row plus one row per employee, numbered from 1.
    /// </summary>
    [AjaxMethod]
    public string ShowEmployees(int deptId)
    {
        CAPEmpDAL objEmp = new CAPEmpDAL();
        StringBuilder sb = new StringBuilder();
        DataSet ds = objEmp.GetEmployeesList(deptId);
        if (ds != null)
        {
            DataTable dt = ds.Tables[0];
            // The 1 passed to both handlers matches the checkbox column's position: the header row
            // puts Sl.No at index 0 and the checkbox at index 1, and each data row follows the
            // same order.
            string strHeadCheckBox = "<input type='checkbox' onclick=\"OnClickHeaderCheckBox('tblEmployees',1,this)\"/>";
            string strRowCheckBox = "<input type='checkbox' onclick=\"OnClickRowCheckBox('tblEmployees',1)\"/>";

            sb.Append("<table width='75%' class='popupTable' id='tblEmployees' cellspacing='0' cellpadding='2'>");
            sb.Append("<tr class='gvHeaderStyle' align='left'>");
            sb.Append("<td>Sl.No</td><td>" + strHeadCheckBox + "</td>");
            sb.Append("<td>Emp.Code</td><td>Emp.Name</td><td>Designation</td>");

            sb.Append("</tr>");
            int count = 1;
            // count is a running serial and is independent of EmployeeId. For example, three
            // returned rows are numbered 1, 2 and 3 whatever their ids.
            foreach (DataRow dr in dt.Rows)
            {
                sb.Append("<tr align='left'>");
                sb.Append("<td>" + count + "</td>");
                sb.Append("<td>" + strRowCheckBox + "</td>");
                // Each visible cell carries a hidden value in its title: the code cell holds
                // EmployeeId, the name cell holds Gender and the designation cell holds DOJ. The
                // Generate methods need those values but the table does not display them. Values
                // are concatenated into the markup without encoding.
                sb.Append("<td title='" + dr["EmployeeId"].ToString() + "'>" + dr["EmployeeCode"].ToString() + "</td>");
                sb.Append("<td title='" + dr["Gender"].ToString() + "'>" + dr["EmployeeName"].ToString() + "</td>");
                sb.Append("<td title='" + dr["DOJ"].ToString() + "'>" + dr["Designation"].ToString() + "</td>");
                sb.Append("</tr>");
                count++;
            }
            sb.Append("</table>");
        }
        // With a null DataSet nothing was appended, so the caller receives "" instead of an empty
        // table.
        return sb.ToString();
    }
    /// <summary>
    /// Emits one certificate per element of arrEmpName, and arrDesignation must be at least as
    /// long. deptName is the employee's own department, while arrDeptName lists the departments
    /// that make up the clearance table. Example: two employees and three departments give two
    /// tables, each with rows numbered 1 to 3.
    /// </summary>
    [AjaxMethod]
    public string GenerateNoDues(string deptName, string[] arrEmpName,string[] arrDesignation,string[] arrDeptName)
    {
        StringBuilder sbReport = new StringBuilder();
        sbReport.Append("<center><div id='tblReport' style='background-color:White;'>");

        for (int i = 0; i < arrEmpName.Length; i++)
        {
            // page-break-after on each table makes every employee's certificate print on its own
            // sheet.
            sbReport.Append("<table width='95%' cellspacing='0' cellpadding='2' style='page-break-after:always'>");

            sbReport.Append("<tr><td>");
            sbReport.Append(General.ReportHead());
            sbReport.Append("</td></tr>");

            // The date is produced at generation time and uses dd-MM-yyyy with hyphens. The other
            // HTML certificates use dd/MM/yyyy.
            sbReport.Append("<tr><td align='right' class='certificateHead'>&nbsp;<b>Date :</b>&nbsp;" + General.ConvertUTCTimeToIndianTime().ToString("dd-MM-yyyy") + "</td></tr>");
            sbReport.Append("<tr><td class='certificateMain'>NO DUES CERTIFICATE</td></tr>");
            sbReport.Append("<tr><td style='height:20px'>&nbsp;</td></tr>");
            
            sbReport.Append("<tr><td class='certificateData'><p style='text-align:justify;text-indent:100px'>");
            // Name, designation and department are inserted verbatim; no article is added here
            // because SetDesignationPrefix is not called in this method.
            sbReport.Append("Dues / No Dues Certificate of " + arrEmpName[i]+", "+arrDesignation[i] + " in the department of "+deptName+".");
            sbReport.Append("</p></td></tr>");

            sbReport.Append("<tr><td style='height:5px'>&nbsp;</td></tr>");
            
            sbReport.Append("<tr><td><table width='80%' border='1' cellspacing='0' cellpadding='2'>");
            sbReport.Append("<tr class='certificateHead' align='left'><td>S.No</td><td>Department</td><td>Dues/No Dues</td><td>Signature</td></tr>");
            
            // The Dues and Signature cells stay blank (&nbsp;) so they can be filled in by hand on
            // the printed sheet.
            for (int j = 0; j < arrDeptName.Length; j++)
            {
                sbReport.Append("<tr class='certificateData' align='left'>");
                sbReport.Append("<td>" + Convert.ToString(j + 1) + "</td>");
                sbReport.Append("<td>" + arrDeptName[j] + "</td>");
                sbReport.Append("<td>&nbsp;</td><td>&nbsp;</td>");                
                sbReport.Append("</tr>");
            }
            sbReport.Append("</table></td></tr>");
            sbReport.Append("<tr ><td style='height:100px'>&nbsp;</td></tr>");
            sbReport.Append("<tr class='certificateData'><td align='right'>Signature of the Applicant.</td></tr>");
           
            
           
            sbReport.Append("</table>");
        }
            sbReport.Append("</div></center>");

        return sbReport.ToString();
    }
    /// <summary>
    /// Serves three report types: NO, SC and SL. For any other reportType the title cell and the
    /// opening sentence come out empty, but the conduct, purpose and remarks sentences are still
    /// written. Designations get an "a"/"an" article before the loop starts.
    /// </summary>
    [AjaxMethod]
    public string GenerateNoObjection(string deptName, string[] arrEmpName, string[] arrDesignation,string[] arrDoj,string[] arrGender, string conduct, string purpose, string remarks,string reportType)
    {
        StringBuilder sbReport = new StringBuilder();
        sbReport.Append("<center><div id='tblReport' style='background-color:White;'>");
        // The return value is ignored here. That works because SetDesignationPrefix rewrites the
        // elements of the array it receives, so arrDesignation already holds the prefixed text
        // when the loop reads it.
        SetDesignationPrefix(arrDesignation);
        for (int i = 0; i < arrEmpName.Length; i++)
        {
            sbReport.Append("<table width='80%' cellspacing='0' cellpadding='2' style='page-break-after:always'>");

            sbReport.Append("<tr><td style='height:100px'></td></tr>");
            sbReport.Append("<tr><td align='right' class='certificateData'>" + General.CollegePlace + ",<br/>Date :&nbsp;" + General.ConvertUTCTimeToIndianTime().ToString("dd/MM/yyyy") + "</td></tr>");
            sbReport.Append("<tr><td style='height:20px'>&nbsp;</td></tr>");                                           
            sbReport.Append("<tr><td class='certificateMain'>");
            // SC and SL produce the same title; the two types differ only in the sentence chosen
            // further down.
            if (reportType == "NO")
            {
                sbReport.Append("NO OBJECTION CERTIFICATE");
            }
            else if (reportType == "SC")
            {
                sbReport.Append("SERVICE CERTIFICATE");
            }
            else if (reportType == "SL")
            {
                    sbReport.Append("SERVICE CERTIFICATE");
               
            }
            sbReport.Append("</td></tr>");
            sbReport.Append("<tr><td style='height:20px'>&nbsp;</td></tr>");
            sbReport.Append("<tr class='certificateData'><td><p style='text-align:justify;text-indent:100px;line-height:30px'>");
            // NO and SC say "has been working ... since" the joining date. SL uses the past tense
            // and closes the span with today's date. Example: SL with Professor becomes "has
            // worked as a Professor ... since <doj> to <today>".
            if (reportType == "NO" || reportType == "SC")
            {
                sbReport.Append("This is to certify that " + arrEmpName[i] + " has been working as " + arrDesignation[i] + " in the department of " + deptName + " since " + arrDoj[i] + ".");
            }
            else if (reportType == "SL")
            {
                sbReport.Append("This is to certify that " + arrEmpName[i] + " has worked as " + arrDesignation[i] + " in the department of " + deptName + " since " + arrDoj[i] + " to " + General.ConvertUTCTimeToIndianTime().ToString("dd/MM/yyyy") + ".");
            }
            // Only the exact value "F" yields Her. Any other gender value, including an empty
            // string, yields His.
            sbReport.Append((arrGender[i]=="F"?" Her ":" His ") + " conduct and character is " + conduct + ". ");
            // An empty purpose or remarks string leaves its sentence out entirely. Non-empty
            // remarks are appended with only a period added.
            if (purpose != "")
            {
                sbReport.Append("This certificate is issued to " + purpose + ". ");
            }
            if (remarks != "")
            {
                sbReport.Append(remarks + ".");
            }

            sbReport.Append("</p></td></tr>");
            sbReport.Append("<tr ><td style='height:100px'>&nbsp;</td></tr>");
            // The signature block is filled from General's principal and college name settings.
            sbReport.Append("<tr class='certificateData'><td align='right'>" + General.PrincipalName + "<br/>PRINCIPAL, "+General.CollegeShortName+"</td></tr>");

            sbReport.Append("</table>");
        }


        sbReport.Append("</div></center>");

        return sbReport.ToString();
    }
    /// <summary>
    /// Writes one relieving certificate per employee. regDate is inserted as text into the
    /// reference line and is not parsed. The relieving date in the body is the generation date, not
    /// regDate. Only arrEmpName, arrDesignation, arrGender, deptName, conduct and regDate appear in
    /// the output.
    /// </summary>
    [AjaxMethod]
    public string GenerateReleiving(string deptName, string[] arrEmpName, string[] arrDesignation, string[] arrDoj, string[] arrGender, string conduct, string purpose, string remarks,string regDate)
    {
        StringBuilder sbReport = new StringBuilder();
        sbReport.Append("<center><div id='tblReport' style='background-color:White;'>");
        for (int i = 0; i < arrEmpName.Length; i++)
        {
            sbReport.Append("<table width='80%' cellspacing='0' cellpadding='2' style='page-break-after:always'>");
            sbReport.Append("<tr><td style='height:100px'></td></tr>");
            // The place line comes from General.CollegePlace and the date is the current date, in
            // the same layout as the other HTML certificates.
            sbReport.Append("<tr><td align='right' class='certificateData'>" + General.CollegePlace + ",<br/>Date :&nbsp;" + General.ConvertUTCTimeToIndianTime().ToString("dd/MM/yyyy") + "</td></tr>");
            sbReport.Append("<tr><td style='height:20px'>&nbsp;</td></tr>");
            sbReport.Append("<tr><td class='certificateMain'>");
            sbReport.Append("RELIEVING CERTIFICATE");
            sbReport.Append("</td></tr>");
            sbReport.Append("<tr><td style='height:50px'>&nbsp;</td></tr>");
            sbReport.Append("<tr class='certificateData'><td align='left'>Present:</td></tr>");
            sbReport.Append("<tr class='certificateData'><td align='left'>"+General.PrincipalName+"</td></tr>");
            sbReport.Append("<tr class='certificateData'><td align='left'>Principal.</td></tr>");
            sbReport.Append("<tr><td style='height:25px'>&nbsp;</td></tr>");
            // The subject and reference lines repeat the employee's name. The reference line cites
            // the resignation letter dated regDate, exactly as the caller supplied it.
            sbReport.Append("<tr class='certificateData'><td align='left'><p style='text-indent:100px'>Sub:&nbsp; Releiving of " + arrEmpName[i] + "- Reg.</p></td></td></tr>");
            sbReport.Append("<tr class='certificateData'><td align='left'><p style='text-indent:100px'>Ref:&nbsp;&nbsp;" + arrEmpName[i] + "'s resignation letter. dated&nbsp;" +regDate + ".</p></td></td></tr>");
            sbReport.Append("<tr><td style='height:35px'>&nbsp;</td></tr>");
            sbReport.Append("<tr class='certificateData'><td><p style='text-align:justify;;line-height:35px'>");
            sbReport.Append("The letter of resignation by " + arrEmpName[i] + " ");
            sbReport.Append(arrDesignation[i] + " in the department of " + deptName + " cited ");
            sbReport.Append("in the reference is accepted and ");
            // Pronouns follow arrGender[i]: "F" gives she/her and anything else gives he/his. The
            // relieving date printed here is today's date in dd/MM/yyyy.
            sbReport.Append((arrGender[i] == "F" ? " she " : " he " ) +" is relieved accordingly from all " + (arrGender[i] == "F" ? " her " : " his " )+" responsibilities in this college on " + General.ConvertUTCTimeToIndianTime().ToString("dd/MM/yyyy") + ".");
            sbReport.Append("During this period " + (arrGender[i]=="F"?" her ":" his ") + " character and conduct are found to be " + conduct);
            sbReport.Append("</p></td></tr>");
            sbReport.Append("<tr ><td style='height:100px'>&nbsp;</td></tr>");
            // This signature row uses the certificateHead class, while the other HTML certificates
            // use certificateData for the same block.
            sbReport.Append("<tr class='certificateHead'><td align='right'>" + General.PrincipalName + "<br/>PRINCIPAL, " + General.CollegeShortName + "</td></tr>");

            sbReport.Append("</table>");
        }

        sbReport.Append("</div></center>");

        return sbReport.ToString();
    }

    /// <summary>
    /// The HTML salary certificate. arrEmpId drives the loop, and the name, designation, date and
    /// gender arrays must line up with it. Tables[0] supplies earnings rows and Tables[1] deduction
    /// rows for all requested employees, and each is filtered per employee by EmployeeId. Returns
    /// "" when the DataSet is null.
    /// </summary>
    [AjaxMethod]
    public string GenerateSalaryCertificate(string deptName,string strEmpIds,int[] arrEmpId, string[] arrEmpName, string[] arrDesignation, string[] arrDoj, string[] arrGender, string purpose)
    {
        StringBuilder sbReport = new StringBuilder();
        CAPEmpDAL objEmp = new CAPEmpDAL();
        // "0" is appended to strEmpIds before the string is passed unchanged to the data layer.
        DataSet ds = objEmp.GetEmployeesSalaryDetails(strEmpIds + "0");
        if (ds != null)
        {
            DataTable dtEmployees = ds.Tables[0];
            DataTable dtDeductions = ds.Tables[1];
            
            // Unlike the no-objection method, this one assigns the returned array back. It is the
            // same array instance either way, since the method edits it in place.
            arrDesignation=SetDesignationPrefix(arrDesignation);

            sbReport.Append("<div id='tblReport' style='background-color:White'>");

            for (int i = 0; i < arrEmpId.Length; i++)
            {
                
                // The joining date is first converted by General.DateConversion and then read with
                // DateTime.Parse under the current culture. A value that cannot be parsed throws
                // here and ends the whole call.
                arrDoj[i] = General.DateConversion(arrDoj[i]);
                DateTime dtDoj = DateTime.Parse(arrDoj[i]);
                int day = dtDoj.Day;
                string strSuffix = "";
                // Picks an ordinal suffix from the day of the month. Days 1, 21 and 31 get st; 2
                // and 22 get nd; 3 and 23 get rd; every other day, including 11, 12 and 13, gets
                // th. Example: day 22 prints as 22 followed by a superscript nd, then the month
                // abbreviation and year.
                switch (day)
                {
                    case 1:
                    case 21:
                    case 31:
                        strSuffix = "<sup>st</sup>";
                        break;
                    case 2:
                    case 22:
                        strSuffix = "<sup>nd</sup>";
                        break;
                    case 3:
                    case 23:
                        strSuffix = "<sup>rd</sup>";
                        break;
                    default:
                        strSuffix = "<sup>th</sup>";
                        break;
                }
                
                // The outer table has three columns: earnings at 45%, a 10% spacer and deductions
                // at 45%. The rows above them span all three with colspan='3'.
                sbReport.Append("<table width='80%' cellspacing='0' class='certificateData' cellpadding='2' style='page-break-after:always'>");
                
                sbReport.Append("<tr><td style='height:100px' colspan='3'>&nbsp;</td></tr>");
                sbReport.Append("<tr><td align='right' class='certificateData' colspan='3'>" + General.CollegePlace + ",<br/>Date :&nbsp;" + General.ConvertUTCTimeToIndianTime().ToString("dd/MM/yyyy") + "</td></tr>");

                sbReport.Append("<tr><td style='height:20px' colspan='3'>&nbsp;</td></tr>");
                sbReport.Append("<tr><td class='certificateMain' colspan='3'>SALARY CERTIFICATE</td></tr>");
                sbReport.Append("<tr><td colspan='3' style='height:20px'>&nbsp;</td></tr>");
                sbReport.Append("<tr><td colspan='3'><p style='text-indent:100px;line-height:30px;text-align:justify'>");
                sbReport.Append("This is to certify that " + arrEmpName[i] + " has been working as " + arrDesignation[i] +
                    " in the department of " + deptName + " since " + day.ToString()+strSuffix+dtDoj.ToString(" MMM yyyy")+".");
                sbReport.Append((arrGender[i]=="F"?" Her ":" His ")+"salary particulars are given below");
                sbReport.Append("</p></td></tr>");

                sbReport.Append("<tr><td colspan='3' style='height:40px'>&nbsp;</td></tr>");

                sbReport.Append("<tr>");
                sbReport.Append("<td style='width:45%' valign='top'>");

                sbReport.Append("<table width='100%' cellspacing='0' cellpadding='5'>");
                
                sbReport.Append("<tr><td style='width:50%' align='left'>Earnings</td><td style='width:10%'></td><td></td></tr>");

                // The earnings rows for this employee are sorted by SalaryHeadId ascending. The
                // code below relies on that order, reading basic from the first row and the DA
                // percentage from the second.
                DataRow[] drEarnings = dtEmployees.Select("EmployeeId=" + arrEmpId[i], "SalaryHeadId");

                // drEBasic is the basic amount and drEDa the DA amount. drDEarnings is reused as
                // the current row's percentage, drPEarnings is the current line amount and
                // drTEarnings is the running gross. All of them reset to 0 for each employee.
                double drEBasic = 0;
                double drTEarnings = 0;
                double drEDa = 0;
                double drDEarnings = 0;
                double drPEarnings = 0;
                if (drEarnings.Length > 0)
                {
                    // Basic is taken only when the first sorted row has head id 1; otherwise
                    // drEBasic stays 0, and every percentage-based line below becomes 0 too.
                    if (drEarnings[0]["SalaryHeadId"].ToString() == "1")
                    {
                        drEBasic = Convert.ToDouble(drEarnings[0]["Amount"]);
                    }
                    // DA is taken only when a second row exists and its head id is 2. Example:
                    // basic 20000 with a 50 percent DA gives drEDa = 20000 × 0.5 = 10000.
                    if (drEarnings.Length > 1)
                    {
                        if (drEarnings[1]["SalaryHeadId"].ToString() == "2")
                        {
                            drDEarnings = Convert.ToDouble(drEarnings[1]["Percent"]);
                            if (drDEarnings > 0)
                            {
                                drEDa = drEBasic * (drDEarnings / 100);
                            }
                        }
                    }
                    // Every earnings row, basic included, is printed. A positive Percent makes the
                    // line a share of basic; otherwise the row's Amount is used. Example: basic
                    // 20000 by amount, DA 50% gives 10000 and HRA 3000 by amount, so the gross is
                    // 33000.00.
                    foreach (DataRow dr in drEarnings)
                    {
                        sbReport.Append("<tr>");
                        sbReport.Append("<td align='left'>" + dr["HeadName"].ToString() + "</td><td>:&nbsp;Rs</td>");
                        drDEarnings = Convert.ToDouble(dr["Percent"]);
                        drPEarnings = 0;
                        if (drDEarnings > 0)
                        {
                            drPEarnings = drEBasic * (drDEarnings / 100);
                        }
                        else
                        {
                            drPEarnings = Convert.ToDouble(dr["Amount"]);
                        }
                        // The gross is the sum of the printed lines, formatted to two decimals.
                        // P.Tax and ESI below depend on it.
                        drTEarnings = drTEarnings + drPEarnings;
                        sbReport.Append("<td align='right'>" +String.Format("{0:0.00}",drPEarnings) + "</td>");
                        sbReport.Append("</tr>");
                    }
                    // Gross Salary is printed only when the employee has earnings rows. With none,
                    // the earnings column shows only its header and drTEarnings stays 0.
                    sbReport.Append("<tr><td>Gross Salary</td><td>:&nbsp;Rs</td><td align='right'>" + String.Format("{0:0.00}", drTEarnings) + "</td></tr>");
                }
                sbReport.Append("</table>");
                sbReport.Append("</td>");
                sbReport.Append("<td style='width:10%'></td>");
                sbReport.Append("<td style='width:45%' valign='top'>");
                                
                sbReport.Append("<table width='100%' cellspacing='0' cellpadding='5'>");

                sbReport.Append("<tr><td style='width:50%' align='left'>Deductions</td><td style='width:10%'></td><td></td></tr>");
                
                // P.F is head 1. A positive Percent applies to basic plus DA, and only the first
                // matching row is read. Example: 12% of (20000 + 10000) = 3600.00.
                DataRow[] drDeductions = dtDeductions.Select("EmployeeId=" + arrEmpId[i] + " And DeductionId=1");
                if (drDeductions.Length > 0)
                {
                    double drProvF = 0;
                    drDEarnings = Convert.ToDouble(drDeductions[0]["Percent"]);
                    if (drDEarnings > 0)
                    {
                        // DA enters the P.F base only when it was set from head 2 above; if not,
                        // the base is basic alone.
                        drProvF = (drEBasic + drEDa) * (drDEarnings / 100);
                    }
                    else
                    {
                        drProvF = Convert.ToDouble(drDeductions[0]["Amount"]);
                    }
                    sbReport.Append("<tr><td align='left'>P.F</td><td>:&nbsp;Rs</td><td align='right'>" + String.Format("{0:0.00}",drProvF) + "</td></tr>");
                }
                // P.Tax is head 2. A positive Percent is taken of the gross earnings, not of
                // basic; otherwise the row's Amount is printed.
                drDeductions = dtDeductions.Select("EmployeeId=" + arrEmpId[i] + " And DeductionId=2");
                if (drDeductions.Length > 0)
                {
                    double drProvT = 0;
                    drDEarnings = Convert.ToDouble(drDeductions[0]["Percent"]);
                    if (drDEarnings > 0)
                    {
                        drProvT = drTEarnings * (drDEarnings / 100);
                    }
                    else
                    {
                        drProvT = Convert.ToDouble(drDeductions[0]["Amount"]);
                    }
                    sbReport.Append("<tr><td align='left'>P.Tax</td><td>:&nbsp;Rs</td><td align='right'>" + String.Format("{0:0.00}",drProvT) + "</td></tr>");
                }
                // ESI is head 3 and, like P.Tax, a percentage applies to the gross. Example: 1% of
                // 33000 = 330.00.
                drDeductions = dtDeductions.Select("EmployeeId=" + arrEmpId[i] + " And DeductionId=3");
                if (drDeductions.Length > 0)
                {
                    double drProvE = 0;
                    drDEarnings = Convert.ToDouble(drDeductions[0]["Percent"]);
                    if (drDEarnings > 0)
                    {
                        drProvE = drTEarnings * (drDEarnings / 100);
                    }
                    else
                    {
                        drProvE = Convert.ToDouble(drDeductions[0]["Amount"]);
                    }
                    sbReport.Append("<tr><td align='left'>ESI</td><td>:&nbsp;Rs</td><td align='right'>" + String.Format("{0:0.00}",drProvE) + "</td></tr>");
                }
                // Deductions with an id above 3 are listed under their own HeadName. Any
                // percentage here applies to basic. Deductions are shown line by line, and no
                // deduction total or net pay is computed.
                drDeductions = dtDeductions.Select("EmployeeId=" + arrEmpId[i] + " And DeductionId>3");
                foreach (DataRow dr in drDeductions)
                {
                    sbReport.Append("<tr>");
                    sbReport.Append("<td align='left'>" + dr["HeadName"].ToString() + "</td><td>:&nbsp;Rs</td>");
                    drDEarnings = Convert.ToDouble(dr["Percent"]);
                    drPEarnings = 0;
                    if (drDEarnings > 0)
                    {
                        drPEarnings = drEBasic * (drDEarnings / 100);
                    }
                    else
                    {
                        drPEarnings = Convert.ToDouble(dr["Amount"]);
                    }
                    sbReport.Append("<td align='right'>" +String.Format("{0:0.00}",drPEarnings) + "</td>");
                    sbReport.Append("</tr>");
                }

                
                sbReport.Append("</table>");

                sbReport.Append("</td>");
                sbReport.Append("</tr>");
                sbReport.Append("<tr><td colspan='3' style='height:50px'>&nbsp;</td></tr>");
                // The purpose line appears only when purpose is non-empty; it is centred across
                // all three columns.
                if (purpose != "")
                {
                    sbReport.Append("<tr><td colspan='3' align='center' >This certificate is issued to " + purpose + ".</td></tr>");
                }
                sbReport.Append("<tr><td colspan='3' style='height:50px'>&nbsp;</td></tr>");
                sbReport.Append("<tr><td colspan='3' align='right'><b>" + General.PrincipalName + "</b></td></tr>");
                sbReport.Append("<tr><td colspan='3' align='right'>PRINCIPAL, " + General.CollegeShortName + "</td></tr>");
                
                sbReport.Append("</table>");
            }

            // The wrapper div is opened and closed only inside the non-null branch, so a null
            // DataSet returns an empty string.
            sbReport.Append("</div>");
        }
        return sbReport.ToString();
    }
    /// <summary>
    /// Adds a leading " an " when the first letter, lowercased, is a vowel and " a " otherwise. It
    /// overwrites the caller's array elements and returns that same array. Example: "Assistant
    /// Professor" becomes " an Assistant Professor" and "Lecturer" becomes " a Lecturer". Calling
    /// it twice on one array prefixes twice.
    /// </summary>
    public string[] SetDesignationPrefix(string[] Designations)
    {
        for (int i = 0; i < Designations.Length; i++)
        {
            // Substring(0, 1) throws ArgumentOutOfRangeException on an empty designation and
            // NullReferenceException on a null one, which aborts the Ajax call.
            char cFirst = char.Parse(Designations[i].Substring(0, 1).ToLower());
            switch (cFirst)
            {
                case 'a':
                case 'e':
                case 'i':
                case 'o':
                case 'u':
                    Designations[i] = " an " + Designations[i];
                    break;
                default:
                    Designations[i] = " a " + Designations[i];
                    break;
            }
        }
        return Designations;
    }

    /// <summary>
    /// Writes a PDF with one relieving letter per employee to TempPhotos as rl_ followed by the
    /// session id. Returns "success" and stores the file name in Session["receiptno"], or returns
    /// the exception message. The attribute requests read-write session access because the method
    /// writes to Session.
    /// </summary>
    [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
    public string GenerateRelievingLetter(string deptName, string[] arrEmpName, string[] arrDesignation, string[] arrDoj, string[] arrGender, string[] arrFatherName, string conduct, string regDate)
    {
        string strResult = "";
        iTextSharp.text.Document doc = new iTextSharp.text.Document(new iTextSharp.text.Rectangle(594.9f, 841.35f), 1.16f, 1.16f, 1.16f, 1.16f);                        //a4 page size
        iTextSharp.text.Font fntTitle = iTextSharp.text.FontFactory.GetFont("Monotype Corsiva", 9, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.Black);
        iTextSharp.text.Font fntHeader = iTextSharp.text.FontFactory.GetFont("Arial", 9, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.Black);
        iTextSharp.text.Font fntHeader1 = iTextSharp.text.FontFactory.GetFont("Times-Roman", 22, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.Black);
        iTextSharp.text.Font fntHeader2 = iTextSharp.text.FontFactory.GetFont("Times-Roman", 16, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.Black);
        iTextSharp.text.Font fntTitle1 = iTextSharp.text.FontFactory.GetFont("Arial", 16, iTextSharp.text.Font.UNDERLINE, iTextSharp.text.BaseColor.Black);
        iTextSharp.text.Font fntSubTitle = iTextSharp.text.FontFactory.GetFont("Times-Roman", 12, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.Black);
        iTextSharp.text.Font fntSubTitle1 = iTextSharp.text.FontFactory.GetFont("Times-Roman", 16, iTextSharp.text.Font.UNDERLINE, iTextSharp.text.BaseColor.Black);
        iTextSharp.text.Font fntData = iTextSharp.text.FontFactory.GetFont("Times-Roman", 10, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.Black);
        iTextSharp.text.Font fntDataBold = iTextSharp.text.FontFactory.GetFont("Times-Roman", 9, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.Black);

        // The file name is keyed by session id, so different sessions write different files while
        // a repeat call in the same session replaces the earlier one (FileMode.Create truncates).
        string strpath = HttpContext.Current.Server.MapPath("~/TempPhotos/");
        string filename = strpath + @"/" + "rl_" + Session.SessionID + ".pdf";
        // doc.Close in the finally block runs before the using block disposes the stream. That
        // order lets the document finish writing to a still-open stream.
        using (System.IO.FileStream fs = new System.IO.FileStream(filename, System.IO.FileMode.Create))
        {
            // GetInstance binds the document to the stream and has to run before doc.Open, or
            // nothing is written to fs.
            iTextSharp.text.pdf.PdfWriter writer = iTextSharp.text.pdf.PdfWriter.GetInstance(doc, fs);

            try
            {
                doc.Open();

                for (int p = 0; p < arrEmpName.Length; p++)
                {
                    // Each employee starts on a new page. iText ignores a new-page request while
                    // the current page is still empty, so the first letter does not leave a blank
                    // page ahead of it.
                    doc.NewPage();
                    iTextSharp.text.pdf.PdfPTable table = new iTextSharp.text.pdf.PdfPTable(1);
                    table.DefaultCell.Border = 0;
                    iTextSharp.text.pdf.PdfPCell cell;

                    // An empty cell of fixed height pushes the title down the page in a
                    // one-column, borderless table.
                    cell = new iTextSharp.text.pdf.PdfPCell(new iTextSharp.text.Phrase(string.Empty));
                    cell.FixedHeight = 117f; ;
                    cell.Border = 0;
                    table.AddCell(cell);


                    cell = new iTextSharp.text.pdf.PdfPCell(new iTextSharp.text.Phrase("RELIEVING LETTER", fntSubTitle1));
                    cell.Border = 0;
                    cell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_CENTER;
                    table.AddCell(cell);

                    cell = new iTextSharp.text.pdf.PdfPCell(new iTextSharp.text.Phrase("Date :   " + General.ConvertUTCTimeToIndianTime().ToString("dd/MM/yyyy") + "   ", fntHeader));
                    cell.Border = 0;
                    cell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_RIGHT;
                    table.AddCell(cell);


                    // The chunks are added to one phrase in the order below, so they read as a
                    // single sentence. Gender "F" gives D/o and any other value gives S/o, and
                    // arrFatherName must line up with arrEmpName.
                    iTextSharp.text.Chunk ck1 = new iTextSharp.text.Chunk(arrEmpName[p] + " ", fntTitle);
                    iTextSharp.text.Chunk ck2 = new iTextSharp.text.Chunk((arrGender[p] == "F" ? "D/o " : "S/o ") + arrFatherName[p], fntTitle);
                    iTextSharp.text.Chunk ck3 = new iTextSharp.text.Chunk(" worked as  " + arrDesignation[p], fntTitle);
                    iTextSharp.text.Chunk ck5 = new iTextSharp.text.Chunk(" in the department of " + deptName, fntTitle);
                    // The service span runs from arrDoj[p] to regDate, both inserted as text with
                    // no date parsing.
                    iTextSharp.text.Chunk ck6 = new iTextSharp.text.Chunk(" in Westbrook Institute of Technology LAKEVIEW, from " + arrDoj[p] + " to " + regDate, fntTitle);
                    iTextSharp.text.Chunk ck7 = new iTextSharp.text.Chunk(" " + (arrGender[p] == "F" ? "She " : "He ") + " relived from the duties on " + regDate + ".", fntTitle);
                    
                    iTextSharp.text.Phrase phrase = new iTextSharp.text.Phrase();
                    phrase.Add(ck1);
                    phrase.Add(ck2);
                    phrase.Add(ck3);
                    phrase.Add(ck5);
                    phrase.Add(ck6);
                    phrase.Add(ck7);

                    iTextSharp.text.Paragraph p1 = new iTextSharp.text.Paragraph();
                    p1.Add(phrase);
                    cell = new iTextSharp.text.pdf.PdfPCell(p1);
                    p1.Alignment = iTextSharp.text.Element.ALIGN_JUSTIFIED;
                    // This is multiplied leading: no fixed part plus 2.75 times the font size.
                    // With the 9-point fntTitle that gives about 24.75 points between lines.
                    cell.SetLeading(0f, 2.75f);
                    cell.Border = 0;
                    cell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_LEFT;
                    table.AddCell(cell);

                    // The conduct text is a second paragraph in its own cell with the same
                    // spacing.
                    ck1 = new iTextSharp.text.Chunk("During this period " + (arrGender[p] == "F" ? "her " : "his ") + " service period conduct is " + conduct, fntTitle);
                    phrase = new iTextSharp.text.Phrase();
                    phrase.Add(ck1);
                    p1 = new iTextSharp.text.Paragraph();
                    p1.Add(phrase);
                    cell = new iTextSharp.text.pdf.PdfPCell(p1);
                    p1.Alignment = iTextSharp.text.Element.ALIGN_JUSTIFIED;
                    cell.SetLeading(0f, 2.75f);
                    cell.Border = 0;
                    cell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_LEFT;
                    table.AddCell(cell);

                    cell = new iTextSharp.text.pdf.PdfPCell(new iTextSharp.text.Phrase("PRINCIPAL", fntHeader));
                    cell.Border = 0;
                    cell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_RIGHT;
                    table.AddCell(cell);
                    // The finished table is added to the page only after all its cells are in
                    // place.
                    doc.Add(table);

                }
            }
            catch (Exception ex)
            {
                // Any failure while building the pages ends up here, and its message becomes the
                // return value instead of an exception reaching the client.
                strResult = ex.Message;
            }
            finally
            {
                // A non-empty strResult marks failure; only an empty one sets the session key and
                // reports success. The document is closed even after an error.
                doc.Close();
                if (strResult == string.Empty)
                {
                    strResult = "success";
                    // The session stores just the file name, not the full path.
                    HttpContext.Current.Session["receiptno"] = "rl_" + Session.SessionID + ".pdf";
                }
            
            }
        }
        // The caller tells success from failure by comparing the result with "success".
        return strResult;
    }

    /// <summary>
    /// Same PDF pattern as the relieving letter, but the file prefix is sc_. Each page holds a
    /// title, a "To Whomsoever It May Concern" line, the date, one certifying sentence and the
    /// PRINCIPAL label. The sentence uses only names, designations and deptName.
    /// </summary>
    [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
    public string GenerateServiceCertificate(string deptName, string[] arrEmpName, string[] arrDesignation, string[] arrDoj, string purpose)
    {
        string strResult = "";
        iTextSharp.text.Document doc = new iTextSharp.text.Document(new iTextSharp.text.Rectangle(594.9f, 841.35f), 1.16f, 1.16f, 1.16f, 1.16f);                        //a4 page size
        iTextSharp.text.Font fntTitle = iTextSharp.text.FontFactory.GetFont("Monotype Corsiva", 9, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.Black);
        iTextSharp.text.Font fntHeader = iTextSharp.text.FontFactory.GetFont("Arial", 9, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.Black);
        iTextSharp.text.Font fntHeader1 = iTextSharp.text.FontFactory.GetFont("Times-Roman", 22, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.Black);
        iTextSharp.text.Font fntHeader2 = iTextSharp.text.FontFactory.GetFont("Times-Roman", 16, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.Black);
        iTextSharp.text.Font fntTitle1 = iTextSharp.text.FontFactory.GetFont("Arial", 16, iTextSharp.text.Font.UNDERLINE, iTextSharp.text.BaseColor.Black);
        iTextSharp.text.Font fntSubTitle = iTextSharp.text.FontFactory.GetFont("Times-Roman", 12, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.Black);
        iTextSharp.text.Font fntSubTitle1 = iTextSharp.text.FontFactory.GetFont("Times-Roman", 16, iTextSharp.text.Font.UNDERLINE, iTextSharp.text.BaseColor.Black);
        iTextSharp.text.Font fntData = iTextSharp.text.FontFactory.GetFont("Times-Roman", 10, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.Black);
        iTextSharp.text.Font fntDataBold = iTextSharp.text.FontFactory.GetFont("Times-Roman", 9, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.Black);

        string strpath = HttpContext.Current.Server.MapPath("~/TempPhotos/");
        string filename = strpath + @"/" + "sc_" + Session.SessionID + ".pdf";
        using (System.IO.FileStream fs = new System.IO.FileStream(filename, System.IO.FileMode.Create))
        {
            iTextSharp.text.pdf.PdfWriter writer = iTextSharp.text.pdf.PdfWriter.GetInstance(doc, fs);

            try
            {
                doc.Open();

                for (int p = 0; p < arrEmpName.Length; p++)
                {
                    doc.NewPage();
                    iTextSharp.text.pdf.PdfPTable table = new iTextSharp.text.pdf.PdfPTable(1);
                    table.DefaultCell.Border = 0;
                    iTextSharp.text.pdf.PdfPCell cell;

                    cell = new iTextSharp.text.pdf.PdfPCell(new iTextSharp.text.Phrase(string.Empty));
                    cell.FixedHeight = 117f; ;
                    cell.Border = 0;
                    table.AddCell(cell);

                    cell = new iTextSharp.text.pdf.PdfPCell(new iTextSharp.text.Phrase("SERVICE CERTIFICATE", fntSubTitle1));
                    cell.Border = 0;
                    cell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_CENTER;
                    table.AddCell(cell);

                    // Both heading lines use the underlined 16-point font and are centred.
                    cell = new iTextSharp.text.pdf.PdfPCell(new iTextSharp.text.Phrase("To Whomsoever It May Concern", fntSubTitle1));
                    cell.Border = 0;
                    cell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_CENTER;
                    table.AddCell(cell);


                    cell = new iTextSharp.text.pdf.PdfPCell(new iTextSharp.text.Phrase("Date :   " + General.ConvertUTCTimeToIndianTime().ToString("dd/MM/yyyy") + "   ", fntHeader));
                    cell.Border = 0;
                    cell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_RIGHT;
                    table.AddCell(cell);


                    // The leading spaces in the first chunk act as the paragraph indent, since no
                    // indent is set on the paragraph.
                    iTextSharp.text.Chunk ck1 = new iTextSharp.text.Chunk("           This is to certify that " + arrEmpName[p] + " ", fntTitle);
                    iTextSharp.text.Chunk ck2 = new iTextSharp.text.Chunk(" is working as " + arrDesignation[p], fntTitle);
                    iTextSharp.text.Chunk ck3 = new iTextSharp.text.Chunk(" in department of " + deptName, fntTitle);

                    iTextSharp.text.Phrase phrase = new iTextSharp.text.Phrase();
                    phrase.Add(ck1);
                    phrase.Add(ck2);
                    phrase.Add(ck3);
                    iTextSharp.text.Paragraph p1 = new iTextSharp.text.Paragraph();
                    p1.Add(phrase);
                    cell = new iTextSharp.text.pdf.PdfPCell(p1);
                    p1.Alignment = iTextSharp.text.Element.ALIGN_JUSTIFIED;
                    cell.SetLeading(0f, 2.75f);
                    cell.Border = 0;
                    cell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_LEFT;
                    table.AddCell(cell);

                    // The signature line carries only the PRINCIPAL label. Unlike the HTML
                    // certificates, no principal's name is inserted.
                    cell = new iTextSharp.text.pdf.PdfPCell(new iTextSharp.text.Phrase("PRINCIPAL", fntHeader));
                    cell.Border = 0;
                    cell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_RIGHT;
                    table.AddCell(cell);
                    doc.Add(table);

                }
            }
            catch (Exception ex)
            {
                strResult = ex.Message;
            }
            finally
            {
                // As in the relieving letter, the session key records sc_ plus the session id only
                // when no exception message was captured.
                doc.Close();
                if (strResult == string.Empty)
                {
                    strResult = "success";
                    HttpContext.Current.Session["receiptno"] = "sc_" + Session.SessionID + ".pdf";
                }
            }
        }
        return strResult;
    }

    /// <summary>
    /// Overloads the HTML salary method with a different parameter list. It takes one salary string
    /// shared by all employees instead of reading salary data from the database, and writes its PDF
    /// to an rl_ file named from the session id.
    /// </summary>
    [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
    public string GenerateSalaryCertificate(string deptName, string[] arrEmpName, string[] arrDesignation, string[] arrDoj, string[] arrGender, string[] arrFatherName, string salary, string purpose)
    {
        string strResult = "";
        iTextSharp.text.Document doc = new iTextSharp.text.Document(new iTextSharp.text.Rectangle(594.9f, 841.35f), 1.16f, 1.16f, 1.16f, 1.16f);                        //a4 page size
        iTextSharp.text.Font fntTitle = iTextSharp.text.FontFactory.GetFont("Monotype Corsiva", 9, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.Black);
        iTextSharp.text.Font fntHeader = iTextSharp.text.FontFactory.GetFont("Arial", 9, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.Black);
        iTextSharp.text.Font fntHeader1 = iTextSharp.text.FontFactory.GetFont("Times-Roman", 22, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.Black);
        iTextSharp.text.Font fntHeader2 = iTextSharp.text.FontFactory.GetFont("Times-Roman", 16, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.Black);
        iTextSharp.text.Font fntTitle1 = iTextSharp.text.FontFactory.GetFont("Arial", 16, iTextSharp.text.Font.UNDERLINE, iTextSharp.text.BaseColor.Black);
        iTextSharp.text.Font fntSubTitle = iTextSharp.text.FontFactory.GetFont("Times-Roman", 12, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.Black);
        iTextSharp.text.Font fntSubTitle1 = iTextSharp.text.FontFactory.GetFont("Times-Roman", 16, iTextSharp.text.Font.UNDERLINE, iTextSharp.text.BaseColor.Black);
        iTextSharp.text.Font fntData = iTextSharp.text.FontFactory.GetFont("Times-Roman", 10, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.Black);
        iTextSharp.text.Font fntDataBold = iTextSharp.text.FontFactory.GetFont("Times-Roman", 9, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.Black);

        string strpath = HttpContext.Current.Server.MapPath("~/TempPhotos/");
        string filename = strpath + @"/" + "rl_" + Session.SessionID + ".pdf";
        using (System.IO.FileStream fs = new System.IO.FileStream(filename, System.IO.FileMode.Create))
        {
            iTextSharp.text.pdf.PdfWriter writer = iTextSharp.text.pdf.PdfWriter.GetInstance(doc, fs);

            try
            {
                doc.Open();

                for (int p = 0; p < arrEmpName.Length; p++)
                {
                    doc.NewPage();
                    iTextSharp.text.pdf.PdfPTable table = new iTextSharp.text.pdf.PdfPTable(1);
                    table.DefaultCell.Border = 0;
                    iTextSharp.text.pdf.PdfPCell cell;

                    cell = new iTextSharp.text.pdf.PdfPCell(new iTextSharp.text.Phrase(string.Empty));
                    cell.FixedHeight = 117f; ;
                    cell.Border = 0;
                    table.AddCell(cell);


                    cell = new iTextSharp.text.pdf.PdfPCell(new iTextSharp.text.Phrase("SALARY CERTIFICATE", fntSubTitle1));
                    cell.Border = 0;
                    cell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_CENTER;
                    table.AddCell(cell);


                    cell = new iTextSharp.text.pdf.PdfPCell(new iTextSharp.text.Phrase("Date :   " + General.ConvertUTCTimeToIndianTime().ToString("dd/MM/yyyy") + "   ", fntHeader));
                    cell.Border = 0;
                    cell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_RIGHT;
                    table.AddCell(cell);

                    // The converter is created once per employee page; only ConvertIntoWords is
                    // used from it.
                    AmountInWords.AmountInWords amt = new AmountInWords.AmountInWords();

                    iTextSharp.text.Chunk ck1 = new iTextSharp.text.Chunk("           This is to certify that " + arrEmpName[p] + " " + (arrGender[p] == "F" ? "D/o " : "S/o ") + arrFatherName[p], fntTitle);
                    iTextSharp.text.Chunk ck2 = new iTextSharp.text.Chunk(" working as " + arrDesignation[p], fntTitle);
                    iTextSharp.text.Chunk ck3 = new iTextSharp.text.Chunk(" in the department of " + deptName, fntTitle);
                    iTextSharp.text.Chunk ck4 = new iTextSharp.text.Chunk(" from " + arrDoj[p] + ".", fntTitle);
                    // The salary text is printed exactly as supplied and then repeated in words.
                    iTextSharp.text.Chunk ck5 = new iTextSharp.text.Chunk(" " + (arrGender[p] == "F" ? "Her" : "His") + " salary is " + salary, fntTitle);
                    // Convert.ToDecimal uses the current culture. A salary that is not numeric
                    // throws FormatException, which the catch below turns into the returned
                    // message.
                    iTextSharp.text.Chunk ck6 = new iTextSharp.text.Chunk(" " + amt.ConvertIntoWords(Convert.ToDecimal(salary)) + " per month.", fntTitle);


                    iTextSharp.text.Phrase phrase = new iTextSharp.text.Phrase();
                    phrase.Add(ck1);
                    phrase.Add(ck2);
                    phrase.Add(ck3);
                    phrase.Add(ck4);
                    phrase.Add(ck5);
                    phrase.Add(ck6);
                    iTextSharp.text.Paragraph p1 = new iTextSharp.text.Paragraph();
                    p1.Add(phrase);
                    cell = new iTextSharp.text.pdf.PdfPCell(p1);
                    p1.Alignment = iTextSharp.text.Element.ALIGN_JUSTIFIED;
                    cell.SetLeading(0f, 2.75f);
                    cell.Border = 0;
                    cell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_LEFT;
                    table.AddCell(cell);

                    // The purpose text is inserted verbatim into the closing sentence, even when
                    // it is empty.
                    ck1 = new iTextSharp.text.Chunk("           This certificate is issued on " + (arrGender[p] == "F" ? "her " : "his ") + " request for submission to " + purpose + ". The college is not responsible for re payment.", fntTitle);


                    phrase = new iTextSharp.text.Phrase();
                    phrase.Add(ck1);
                    p1 = new iTextSharp.text.Paragraph();
                    p1.Add(phrase);
                    cell = new iTextSharp.text.pdf.PdfPCell(p1);
                    p1.Alignment = iTextSharp.text.Element.ALIGN_JUSTIFIED;
                    cell.SetLeading(0f, 2.75f);
                    cell.Border = 0;
                    cell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_LEFT;
                    table.AddCell(cell);

                    cell = new iTextSharp.text.pdf.PdfPCell(new iTextSharp.text.Phrase("PRINCIPAL", fntHeader));
                    cell.Border = 0;
                    cell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_RIGHT;
                    table.AddCell(cell);
                    doc.Add(table);

                }
            }
            catch (Exception ex)
            {
                strResult = ex.Message;
            }
            finally
            {
                // Success is judged only by strResult being empty after doc.Close, the same as in
                // the other two PDF methods.
                doc.Close();
                if (strResult == string.Empty)
                {
                    strResult = "success";
                    HttpContext.Current.Session["receiptno"] = "rl_" + Session.SessionID + ".pdf";
                }
            }
        }
        // Returns "success" or the exception text. The file name for retrieval is read from
        // Session["receiptno"], not from this return value.
        return strResult;
    }
}
