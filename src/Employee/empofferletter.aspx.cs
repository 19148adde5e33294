/*
 * Produces a new staff member's offer letter or appointment letter in two forms: HTML markup for
 * the browser and a two-page PDF file. On first load, Page_Load fills the department and
 * designation drop-downs and sets the heading from the rtype query value. It also registers the
 * page so the browser can call the three Ajax methods. ShowOfferLetter and ShowAppointmentLetter
 * build HTML strings from their arguments and the college details held on General.
 * GenerateAppoinementOrder writes a PDF named from the session ID and stores that file name in
 * Session["receiptno"], but only after the PDF is written without an exception.
 */
using System;
using System.Data;
using NsCAPDAL;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using AmountInWords;
using Ajax;

public partial class Employee_empofferletter : System.Web.UI.Page
{
    /// <summary>
    /// Data binding happens only on the first GET, so the drop-downs keep their view-state items
    /// and the user's selection across postbacks.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, postbacks included, so the client proxies for the [AjaxMethod]
        // members are emitted each time the page renders.
        Utility.RegisterTypeForAjax(typeof(Employee_empofferletter));
      if (!IsPostBack)
        {
            // The master page's body element is looked up by ID. When it is found, the browser
            // runs _onBodyLoad once the page has loaded. When it is missing, the handler is
            // skipped without an error.
            HtmlGenericControl oBody = (HtmlGenericControl)Master.FindControl("MasterBody");
            if (oBody != null)
            {
                oBody.Attributes.Add("onload", "_onBodyLoad()");
            }
            CAPAdminDAL objCAPAdminDAL = new CAPAdminDAL();
            // Argument 0 is passed on to the data layer unchanged. The rows that come back are
            // bound as they are, apart from the placeholder inserted below.
            DataTable dt = objCAPAdminDAL.GetDepartments(0);
            DataRow dr;
            // A placeholder row is inserted at index 0, so "-Select-" is the first and default
            // item. Only DepartmentName is set on it, and its other columns stay DBNull.
            dr=dt.NewRow();
            dr["DepartmentName"]="-Select-";
            dt.Rows.InsertAt(dr,0);
            ddlDept.DataTextField = "DepartmentName";
            // Text and value come from the same column, so the selected value is the department
            // name itself rather than an ID.
            ddlDept.DataValueField = "DepartmentName";
            ddlDept.DataSource = dt;
            ddlDept.DataBind();
            // The same DataTable variable is reused for designations. The department list has
            // already been bound, so replacing dt does not affect ddlDept.
            dt = objCAPAdminDAL.GetDesignations(0);
            dr = dt.NewRow();
            dr["Designation"] = "-Select-";
            dt.Rows.InsertAt(dr, 0);
            ddlDesig.DataTextField = "Designation";
            ddlDesig.DataValueField = "Designation";
            ddlDesig.DataSource = dt;
            ddlDesig.DataBind();
            string rtype;
            // rtype picks which letter the heading names: "OL" gives "Offer Letter" and "AL" gives
            // "Appointment Letter". Any other value, or a missing one, leaves lblHead as it is in
            // the markup.
            rtype = Request.QueryString["rtype"];
            if (rtype == "OL")
            {
                lblHead.Text = "Offer Letter";
                // ToolTip keeps the short code alongside the display text, so the chosen letter
                // type can be read back from the label.
                lblHead.ToolTip = "OL";
            }
            else if (rtype == "AL")
            {
                lblHead.Text = "Appointment Letter";
                lblHead.ToolTip = "AL";
            }
        }
    }
    #region Ajax Method

    /// <summary>
    /// The Ajax library exposes this method to client script. It reads no session state and returns
    /// the letter as an HTML string for the caller to insert into the page.
    /// </summary>
    [AjaxMethod()]
    public string ShowOfferLetter(string empName, string deptCode, string designation)
    {
        // All three inputs are HTML-encoded before being concatenated into markup, so characters
        // such as < or & in a name appear as text in the letter.
        empName = HttpUtility.HtmlEncode(empName);
        deptCode = HttpUtility.HtmlEncode(deptCode);
        designation = HttpUtility.HtmlEncode(designation);
        StringBuilder sb = new StringBuilder();
        sb.Append("<div id='tblReport' style='background-color:White'>");
        sb.Append("<table width='80%' cellspacing='0' cellpadding='2'>");
        sb.Append("<tr><td style='height:150px'>&nbsp;</td></tr>");
        // The date is today's date after General's conversion from UTC, formatted as two-digit
        // day, two-digit month and four-digit year separated by dots.
        sb.Append("<tr><td align='right'><b>Date : " + General.ConvertUTCTimeToIndianTime().ToString("dd.MM.yyyy") + "</b></td></tr>");
        sb.Append("<tr><td align='center' class='certificateMain'>OFFER LETTER</td></tr>");
        sb.Append("<tr><td style='height:30px'>&nbsp;</td></tr>");
        sb.Append("<tr><td align='center' class='certificateData'><div style='width:100px;float:left'></div>");
        sb.Append("<div style='float:left'>Sub:&nbsp;</div><div style='float:left'><p style=';line-height:25px;text-align:justify'>");
        sb.Append(" Establishment- Selection of <b>" + empName + "</b> for the post of ");
        sb.Append(designation +  " - offer letter-Orders – Issued.");
        sb.Append("</p></div></td></tr>");
        sb.Append("<tr><td style='height:30px'>&nbsp;</td></tr>");
        string SocietyName, CollegeName, Collegeplace, village,District;
        // The institution details come from General rather than from the arguments, so every
        // letter issued by this method carries the same body, college, place and district.
        SocietyName= General.SocietyName;
        CollegeName = General.CollegeName;
        Collegeplace=General.CollegePlace;
        village =General.Village;
        District = General.District;
        sb.Append("<tr><td class='certificateData'><p style='text-align:justify;line-height: 30px;text-indent:100px'>");
        sb.Append("On the recommendation of the selection committee, the Management of ");
        // An empty society name makes the college the offering body. For example, SocietyName ""
        // with CollegeName "X College" gives "the Management of X College is pleased to offer...".
        if (SocietyName == "")
        {
            sb.Append(CollegeName );
        }
        else
        {
           sb.Append(SocietyName);
        }
        sb.Append(" is pleased to offer the post of "+designation+" to <b>"+empName);
        sb.Append("</b> in the department of "+deptCode+" for "+CollegeName + ", ");
        // Village is optional in the address. With village "V" the text reads "CollegeName, V,
        // Collegeplace."; with an empty village it reads "CollegeName, Collegeplace.".
        if (village != "")
        {
            sb.Append(village + ", ");
        }
        sb.Append(Collegeplace + ". ");
        sb.Append("</p></td></tr>");
        sb.Append("<tr><td style='height:20px'>&nbsp;</td></tr>");
        sb.Append("<tr><td align='left' class='certificateData'>");
        sb.Append("The appointment order will be issued to you at the time of joining with us.");
        sb.Append("</td></tr>");
        sb.Append("<tr><td style='height:75px'>&nbsp;</td></tr>");
        sb.Append("<tr><td align='right' class='certificateHead'>Secretary/Correspondent</td></tr>");
        sb.Append("<tr><td style='height:30px'>&nbsp;</td></tr>");
        sb.Append("<tr><td align='left'>To</td></tr>");
        sb.Append("<tr><td align='left' class='certificateHead'>" + empName + "</td></tr>");
        sb.Append("<tr><td style='height:15px' >&nbsp;</td></tr>");
        sb.Append("<tr><td align='left' class='certificateData'><p style='text-align:justify;line-height: 30px;text-indent:100px'>");
        sb.Append("Copy to the Principal " + CollegeName + ", ");
        // The same optional-village rule is repeated for the copy-to line, so both address lines
        // follow the same format.
        if (village != "")
        {
            sb.Append(village + ", ");
        }
        sb.Append(Collegeplace + ", " + District + " with request to verify the original documents and to intimate the date of joining.");
        sb.Append("</p></td></tr>");
        sb.Append("</table>");
        sb.Append("</div>");
        // Whatever General.AppendUtilityButtons returns is placed after the closing report div, so
        // it is outside the tblReport block.
        sb.Append("<br/>" + General.AppendUtilityButtons(true, ""));
        return sb.ToString();
    }

    /// <summary>
    /// Like ShowOfferLetter, this returns HTML, with extra inputs for salary and reference number.
    /// All five arguments are HTML-encoded before use.
    /// </summary>
    [AjaxMethod()]
    public string ShowAppointmentLetter(string empName, string deptCode, string designation, string salary,string refNo)
    {
        empName = HttpUtility.HtmlEncode(empName);
        deptCode = HttpUtility.HtmlEncode(deptCode);
        designation = HttpUtility.HtmlEncode(designation);
        salary = HttpUtility.HtmlEncode(salary);
        refNo = HttpUtility.HtmlEncode(refNo);
        StringBuilder sb = new StringBuilder();
        string CollegeName;
        CollegeName = General.CollegeName;
        sb.Append("<div id='tblReport' style='background-color:White'>");
        // page-break-after on the main letter table tells the browser's print layout to start the
        // acceptance and annexure table on a new page.
        sb.Append("<table width='80%' cellspacing='0' cellpadding='2' style='page-break-after:always'>");
        sb.Append("<tr><td style='height:200px' colspan='2'>&nbsp;</td></tr>");
        sb.Append("<tr>");
        // The row always has two cells so the date stays right-aligned. When refNo is empty, an
        // empty cell takes the left position instead of the reference.
        if (refNo != "")
        {
            sb.Append("<td align='left' class='certificateData' style='width:50%'>Ref.No:&nbsp;" + refNo + "</td>");
        }
        else
        {
            sb.Append("<td>&nbsp;</td>");
        }
        sb.Append("<td align='right'><b>Date : " + General.ConvertUTCTimeToIndianTime().ToString("dd.MM.yyyy") + "</b></td>");
        sb.Append("</tr>");
        // The letter body is a nested table inside a single cell that spans both columns of the
        // outer reference/date row.
        sb.Append("<tr><td colspan='2'><table width='100%' cellspacing='0' cellpadding='2'>");
        sb.Append("<tr><td style='height:20px'>&nbsp;</td></tr>");
        sb.Append("<tr><td align='center' class='certificateMain' >APPOINTMENT LETTER</td></tr>");
        sb.Append("<tr><td style='height:20px'>&nbsp;</td></tr>");
        sb.Append("<tr><td align='left'>To</td></tr>");
        sb.Append("<tr><td align='left' class='certificateData'><b>"+empName+"</b></td></tr>");
        sb.Append("<tr><td style='height:20px'>&nbsp;</td></tr>");
        sb.Append("<tr><td align='left' class='certificateData'><p style='text-align:justify;line-height:25px'>");
        sb.Append("On the recommendation of the selection committee the management of ");
        sb.Append(CollegeName + " is pleased to offer you the position of " + designation);
        sb.Append(" in " + deptCode + " Department. Our offer to you is based on the following terms and conditions.");
        sb.Append("</p></td></tr>");
        sb.Append("<tr><td style='height:25px'>&nbsp;</td></tr>");
        // The numbered conditions are an ordered list, so the browser numbers each li in sequence.
        sb.Append("<tr><td class='certificateData' align='left'><ol style='line-height:20px;line-break:normal;text-align:justify;'>");
        sb.Append("<li>");
        // Salary is placed exactly as entered, after HTML encoding. No number formatting or
        // conversion to words is done here.
        sb.Append("<p>You will be paid a consolidated pay of Rupees " + salary + " /- per month, and you will be provided free lunch and transportation.");
        sb.Append("</p></li>");
        sb.Append("<li><p>");
        sb.Append("The College will deduct appropriate taxes as per their Indian tax Regulation However; it is primarily the Individual’s responsibility to meet his tax liabilities.");
        sb.Append("</p></li>");
        sb.Append("<li><p>");
        sb.Append("Increments are not automatic but will be based on solely on efficient, satisfactory, and loyal discharge of duties as assessed by our performance appraisal systems.");
        sb.Append("</p></li>");
        sb.Append("<li><p>");
        sb.Append("You will be on probation for a period of One year from the date of your joining. On satisfactory completion of the period of Probation you will be confirmed the period of probation may be extended in case you fail to meet the performance standard expected of your appointment.");
        sb.Append("</p></li>");
        sb.Append("<li><p>");
        sb.Append("Your designation is merely indicative of the responsibilities, which you are required carrying out. The college shall be entitled, to require you, at any time, to perform any other administrative, managerial, supervisory or other Functions and you shall be bound to carry out such functions.");
        sb.Append("</p></li>");

        sb.Append("<li>");
        sb.Append("This is a full time appointment and you will devote your whole time and attention to your duties and responsibilities as assigned by the college. You will not engage yourself in any business, service or employment of any other college firm/ person not will you divulge to any third party or utilize against the interest of the college any information, data, documents etc. Concerning the college affairs that may come to you knowledge in the course your employment with us.");
        sb.Append("</li><br/>");

        sb.Append("<li><p>");
        sb.Append("You will attend to or undertake any work entrusted to you in accordance to the College exigency and you are liable to be transferred to any of our existing Colleges / Institutions / Facilities / establishments.");
        // The place of posting reads General.CollegePlace and General.District directly, not the
        // locals used in ShowOfferLetter. An empty district still produces ", Dist." after the
        // place.
        sb.Append(" Your present place of posting will be at our College in " + General.CollegePlace + ", " + General.District + " Dist.");
        sb.Append("</p></li>");
        sb.Append("<li><p>");
        sb.Append("This appointment is subject to your proving medically fit. For this purpose you are required to submit, at the time of joining, a medical fitness certificate from an approved registered medical practitioner. College reserves the right to send you for a medical check-up at all times.");
        sb.Append("</p></li>");
        sb.Append("<li><p>");
        sb.Append("The age of superannuation is 60 (Sixty) years.");
        sb.Append("</p></li>");
        sb.Append("<li><p>");
        sb.Append("Detailed regulations as regards P.F., leave, medical, LTA, travel, etc. shall be as per the office manual.");
        sb.Append("</p></li>");
        sb.Append("<li><p>");
        sb.Append("In addition, you will be governed by service conditions laid down in college manual as amended from time to time.");
        sb.Append("</p></li>");
        sb.Append("<li><p>");
        sb.Append("If during the period of our employment with us you achieve any invention, process improvement, operational improvement or other processes / methods,");
        sb.Append("likely to result in more efficient operation of any of the activities of the college, The Management shall be entitled to use, utilize and exploit such ");
        sb.Append(" Improvement and you shall assign all your rights to the college for the Purpose of seeking any patent rights in respect thereof or for any other purpose.");
        sb.Append("</p></li>");
        sb.Append("<li><p>");
        sb.Append("You will immediately initiate the College in writing any change in your Permanent and / or temporary / local residential address.");
        sb.Append("</p></li>");
        sb.Append("<li><p>");
        sb.Append("In the event of any information furnished by you at the time of interview and or joining is found to be incorrect, your employment can be terminated summarily.");
        sb.Append("<p></li>");
        sb.Append("<li><p>");
        sb.Append("In case of either party wishing to separate (by way of termination or  resignation.</p>");
        sb.Append("<p>For whatsoever reasons the notice period should be 60 days.</p>");
        sb.Append("<p>If these terms and conditions are acceptable to you, we will be glad if you will please sign (in the space provided) the enclosed copy of this letter and Return it to us.");
        sb.Append("</p></li>");
        sb.Append("</ol></td></tr>");
        sb.Append("<tr><td style='height:30px'>&nbsp;</td></tr>");
        // The college name is read again from General for the closing block above the signatory
        // title.
        sb.Append("<tr><td align='left' class='certificateMain'>" + General.CollegeName + "</td></tr>");
        sb.Append("<tr><td style='height:50px'>&nbsp;</td></tr>");
        sb.Append("<tr><td align='left' class='certificateHead'>Secretary  & Correspondent</td></tr>");
        sb.Append("</table>");
        sb.Append("</td></tr>");
        sb.Append("</table>");
        // The second table holds the acceptance form and Annexure A1. Its label rows have empty
        // third cells, which leave space for the candidate to fill in by hand.
        sb.Append("<table width='80%' cellspacing='0' cellpadding='2'>");
        sb.Append("<tr><td colspan='3' style='height:50px'></td></tr>");
        sb.Append("<tr><td align='left' colspan='3' class='certificateHead'><u>Acceptance</u></td></tr>");
        sb.Append("<tr><td colspan='3'>&nbsp;</td></tr>");
        sb.Append("<tr><td colspan='3' align='left' class='certificateHead'>I accept this offer with all the terms and conditions contained in the letter.</td></tr>");
        sb.Append("<tr><td colspan='3'>&nbsp;</td></tr>");
        sb.Append("<tr class='certificateData'><td style='width:40%' align='left'>Signature</td><td style='width:1%'>:</td><td align='left'></td></tr>");
        sb.Append("<tr class='certificateData'><td align='left' >Name</td><td>:</td><td align='left'></td></tr>");
        sb.Append("<tr class='certificateData'><td align='left'>Date of joining</td><td>:</td><td align='left'></td></tr>");
        sb.Append("<tr class='certificateData'><td align='left'>Date</td><td>:</td><td align='left'></td></tr>");
        sb.Append("<tr><td colspan='3' style='height:50px'>&nbsp;</td></tr>");
        sb.Append("<tr><td colspan='3' align='center' class='certificateHead'><u>Annexure – A1</u></td></tr>");
        sb.Append("<tr><td colspan='3' align='left' class='certificateHead'>Note</td></tr>");
        sb.Append("<tr><td colspan='3' align='left' class='certificateData'>");
        sb.Append("<p>At the time of joining, please submit the following documents to the HR  & ADMN, Dept,</p>");
        sb.Append("<p>6 stamp-size colored photographs</p>");
        sb.Append("<p>Attested copies of Educational Certificates & Mark sheets.</p>");
        sb.Append("<p>Relieving Letter from earlier organization (Applicable only for recruits who are presently working)</p>");
        sb.Append("<p>PF & ESIC details</p>");
        sb.Append("<p>Permanent Account Number (PAN), if any</p>");
        sb.Append("<p>Medical Fitness Certificate from a recognized General Practitioner</p>");
        sb.Append("<p>Other relevant testimonials.</p>");
        sb.Append("</td></tr>");
        sb.Append("</table>");
        sb.Append("</div>");
        // The utility buttons markup is appended after the report div, in the same way as in the
        // offer letter.
        sb.Append("</br>" + General.AppendUtilityButtons(true, ""));
        return sb.ToString();
    }


    /// <summary>
    /// ReadWrite session access is required because this method writes Session["receiptno"] and
    /// uses Session.SessionID in the file name.
    /// </summary>
    [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
    public string GenerateAppoinementOrder(string deptName, string designation, string interviewdate, string empName, string gender, string address)
    {
        // msg stays empty unless the catch block stores an exception message. The finally block
        // uses that emptiness to decide on success.
        string msg = "";
        // The page size is given in points, with equal margins of 1.16 on all four sides.
        Document doc = new Document(new Rectangle(594.9f, 841.35f), 1.16f, 1.16f, 1.16f, 1.16f);
        Font pagefoot = FontFactory.GetFont("Monotype Corsiva", 9, Font.NORMAL, BaseColor.Black);
        Font etext = FontFactory.GetFont("Arial", 9, Font.BOLD, BaseColor.Black);
        Font Page_Certify = FontFactory.GetFont("Times-Roman", 22, Font.BOLD, BaseColor.Black);
        Font headfoot = FontFactory.GetFont("Times-Roman", 16, Font.BOLD, BaseColor.Black);
        Font Para_Head = FontFactory.GetFont("Arial", 16, Font.BOLD | Font.UNDERLINE, BaseColor.Black);
        Font Para_Content = FontFactory.GetFont("Times-Roman", 12, Font.BOLD, BaseColor.Black);
        Font Certify = FontFactory.GetFont("Times-Roman", 16, Font.BOLD | Font.UNDERLINE, BaseColor.Black);
        Font Chunkk_Italic = FontFactory.GetFont("Times-Roman", 10, Font.NORMAL, BaseColor.Black);
        Font Address_Foot = FontFactory.GetFont("Times-Roman", 9, Font.BOLD, BaseColor.Black);
        // The output folder is resolved against the application root, so the PDF is written to the
        // web server's disk under TempPhotos.
        string s = HttpContext.Current.Server.MapPath("~/TempPhotos/");
        // Each session gets one file name. A later call in the same session overwrites the
        // previous PDF, because the stream is opened with FileMode.Create.
        string file1 = s + "/ao_" + Session.SessionID + ".pdf";
        using (FileStream fs = new FileStream(file1, FileMode.Create))
        {
            // The writer ties the document to the file stream. Nothing reaches the file until
            // content is added after doc.Open.
            PdfWriter writer = PdfWriter.GetInstance(doc, fs);
            try
            {
                doc.Open();
                doc.NewPage(); 
                // Page one is a single-column table, so each cell added below becomes one
                // full-width row, in the order the cells are added.
                PdfPTable pdftable = new PdfPTable(1);
                // DefaultCell settings apply only to cells the table creates from text or phrases.
                // That is why each PdfPCell built here also sets Border = 0 itself.
                pdftable.DefaultCell.Border = 0;
                PdfPCell pdfcell9 = new PdfPCell(new Phrase(string.Empty));
              
                // An empty cell with a fixed height of 117 points leaves blank space at the top of
                // the first page before the title.
                pdfcell9.FixedHeight = 117f;
                pdfcell9.Border = 0;

                pdftable.AddCell(pdfcell9);
                PdfPCell pdfcell1 = new PdfPCell(new Phrase("APPOINTMENT ORDER", Certify));
                pdfcell1.Border = 0;
                pdfcell1.HorizontalAlignment = Element.ALIGN_CENTER;
                pdftable.AddCell(pdfcell1);
                // The date uses the same converted time as the HTML letters, but with slashes
                // between day, month and year.
                PdfPCell pdfcell2 = new PdfPCell(new Phrase("Date :   "+General.ConvertUTCTimeToIndianTime().ToString("dd/MM/yyyy")+"   ", etext));
                pdfcell2.Border = 0;
                pdfcell2.HorizontalAlignment = Element.ALIGN_RIGHT;
                pdftable.AddCell(pdfcell2);
                PdfPCell pdfcell3 = new PdfPCell(new Phrase("To", pagefoot));
                pdfcell3.Border = 0;
                pdfcell3.HorizontalAlignment = Element.ALIGN_LEFT;
                pdftable.AddCell(pdfcell3);
                PdfPCell pdfcell4 = new PdfPCell(new Phrase(empName, pagefoot));
                pdfcell4.Border = 0;
                pdfcell4.HorizontalAlignment = Element.ALIGN_LEFT;
                pdftable.AddCell(pdfcell4);
                PdfPCell pdfcell5 = new PdfPCell(new Phrase(address, pagefoot));
                pdfcell5.Border = 0;
                pdfcell5.HorizontalAlignment = Element.ALIGN_LEFT;
                pdftable.AddCell(pdfcell5);
                // The salutation depends only on gender: exactly "F" gives "Madam", and any other
                // value, null included, gives "Sir".
                PdfPCell pdfcell6 = new PdfPCell(new Phrase( gender == "F" ? "Madam" : "Sir", pagefoot));
                pdfcell6.Border = 0;
                pdfcell6.HorizontalAlignment = Element.ALIGN_LEFT;
                pdftable.AddCell(pdfcell6);
                // Three chunks are joined into one phrase so the opening sentence flows as a
                // single justified paragraph. The interview date, name, designation and department
                // are inserted as passed.
                Chunk chunk1 = new Chunk ("With reference to the interview\tconduct on "+interviewdate, pagefoot);
                Chunk chunk2 = new Chunk (" the administration committee of Northfield Institute of Technology is pleased to appoint ", pagefoot);
                Chunk chunk3 = new Chunk (empName+" as "+designation+" the department of "+deptName, pagefoot);
                Phrase phrase1=new Phrase();
                phrase1.Add(chunk1);
                phrase1.Add(chunk2);
                phrase1.Add(chunk3);
                // The paragraph is wrapped in a cell rather than added to the document, so it
                // stays part of the single-column table layout.
                Paragraph pradd1=new Paragraph();
                pradd1.Add(phrase1);
                pradd1.Alignment=Element.ALIGN_JUSTIFIED_ALL;
		        PdfPCell pdfcell7 = new PdfPCell(pradd1);
                // The leading is fixed 0 plus 2.75 times the font size. With the 9-point pagefoot
                // font, that is 2.75 × 9 = 24.75 points between lines.
                pdfcell7.SetLeading(0f, 2.75f);
                pdfcell7.Border = 0;
                pdfcell7.HorizontalAlignment = Element.ALIGN_JUSTIFIED;
                pdftable.AddCell(pdfcell7);
                // The chunk, phrase and paragraph variables are reused for the next row. Each one
                // is replaced with a new object, so earlier cells keep their own content.
                chunk1 = new Chunk ("On receiving of appointment letter candidate need to report to the duties as early as possible.", pagefoot);              
                phrase1=new Phrase();
                phrase1.Add(chunk1);
                pradd1=new Paragraph();
                pradd1.Add(phrase1);
                pdfcell7 = new PdfPCell(pradd1);
                pradd1.Alignment = Element.ALIGN_JUSTIFIED_ALL;
                pdfcell7.SetLeading(0f, 2.75f);
                pdfcell7.Border = 0;
                pdfcell7.HorizontalAlignment = Element.ALIGN_JUSTIFIED;
                pdftable.AddCell(pdfcell7);
                PdfPCell pdfcell12 = new PdfPCell(new Phrase("PRINCIPAL", etext));
                pdfcell12.Border = 0;
                pdfcell12.HorizontalAlignment = Element.ALIGN_RIGHT;
                pdftable.AddCell(pdfcell12);
                PdfPCell pdfcell13 = new PdfPCell(new Phrase("Copy to:", pagefoot));
                pdfcell13.Border = 0;
                pdfcell13.HorizontalAlignment = Element.ALIGN_LEFT;
                pdftable.AddCell(pdfcell13);
                PdfPCell pdfcell14 = new PdfPCell(new Phrase("1. Personal file", pagefoot));
                pdfcell14.Border = 0;
                pdfcell14.HorizontalAlignment = Element.ALIGN_LEFT;
                pdftable.AddCell(pdfcell14);
                PdfPCell pdfcell15 = new PdfPCell(new Phrase("2. Accounts Section", pagefoot));
                pdfcell15.Border = 0;
                pdfcell15.HorizontalAlignment = Element.ALIGN_LEFT;
                pdftable.AddCell(pdfcell15);
                PdfPCell pdfcell16 = new PdfPCell(new Phrase("3. Department", pagefoot));
                pdfcell16.Border = 0;
                pdfcell16.HorizontalAlignment = Element.ALIGN_LEFT;
                pdftable.AddCell(pdfcell16);
                PdfPCell pdfcell17 = new PdfPCell(new Phrase("4. Exam section", pagefoot));
                pdfcell17.Border = 0;
                pdfcell17.HorizontalAlignment = Element.ALIGN_LEFT;
                pdftable.AddCell(pdfcell17);
                PdfPCell pdfcell18 = new PdfPCell(new Phrase("5. Computer lab", pagefoot));
                pdfcell18.Border = 0;
                pdfcell18.HorizontalAlignment = Element.ALIGN_LEFT;
                pdftable.AddCell(pdfcell18);
                PdfPCell pdfcell21 = new PdfPCell(new Phrase("6. Library", pagefoot));
                pdfcell21.Border = 0;
                pdfcell21.HorizontalAlignment = Element.ALIGN_LEFT;
                pdftable.AddCell(pdfcell21);
                // The first table is added as a whole, so all of page one's rows are laid out in
                // one go before the page break.
                doc.Add(pdftable);
                // A new page is started so the terms, declaration and signature block begin on
                // page two.
                doc.NewPage();
                // A fresh table is created for page two. Its DefaultCell border is not cleared,
                // but every cell added to it sets Border = 0 itself.
                pdftable = new PdfPTable(1);
                PdfPCell pdfcell50 = new PdfPCell(new Phrase("Terms & Conditions", etext));
                pdfcell50.Border = 0;
                pdfcell50.HorizontalAlignment = Element.ALIGN_CENTER;
                pdftable.AddCell(pdfcell50);         
                PdfPCell pdfcell52 = new PdfPCell(new Phrase("General:", pagefoot));
                pdfcell52.Border = 0;
                pdfcell52.HorizontalAlignment = Element.ALIGN_LEFT;
                pdftable.AddCell(pdfcell52);
                chunk1 = new Chunk ("1.\tThe Employee has to work with the Institution for at least one year from the date of joining.", pagefoot);
                phrase1 = new Phrase();
                phrase1.Add(chunk1);
                pradd1 = new Paragraph();
                pradd1.Add(phrase1);
                pradd1.Alignment = Element.ALIGN_JUSTIFIED_ALL;
                PdfPCell pdfcell51 = new PdfPCell(pradd1);
                // Page two's items use 2.25 times the font size. With the 9-point font, that is
                // 20.25 points between lines, tighter than page one.
                pdfcell51.SetLeading(0f, 2.25f);
                pdfcell51.Border = 0;
                pdfcell51.HorizontalAlignment = Element.ALIGN_JUSTIFIED;
                pdftable.AddCell(pdfcell51);
                chunk1 = new Chunk ("2.\tIn case of relieving from the assigned duties for what so ever the reason, the same is requested in writing to the Head of the Institution at least two months prior to the relieving day. They should submit the records, and settle accounts if any, and handover the responsibilities to the department. Failing to satisfy the above, relieving can be kept pending until the above mentioned are cleared.", pagefoot);
                phrase1 = new Phrase();
                phrase1.Add(chunk1);
                pradd1 = new Paragraph();
                pradd1.Add(phrase1);
                pradd1.Alignment = Element.ALIGN_JUSTIFIED_ALL;
                pdfcell51 = new PdfPCell(pradd1);
                pdfcell51.SetLeading(0f, 2.25f);
                pdfcell51.Border = 0;
                pdfcell51.HorizontalAlignment = Element.ALIGN_JUSTIFIED;
                pdftable.AddCell(pdfcell51);
                chunk1 = new Chunk ("3.\tApart from the class work, the employee need take the part in administration, exams, placements or any addition work assigned. ", pagefoot);
                phrase1 = new Phrase();
                phrase1.Add(chunk1);
                pradd1 = new Paragraph();
                pradd1.Add(phrase1);
                pradd1.Alignment = Element.ALIGN_JUSTIFIED_ALL;
                pdfcell51 = new PdfPCell(pradd1);
                pdfcell51.SetLeading(0f, 2.25f);
                pdfcell51.Border = 0;
                pdfcell51.HorizontalAlignment = Element.ALIGN_JUSTIFIED;
                pdftable.AddCell(pdfcell51);
                PdfPCell pdfcell58 = new PdfPCell(new Phrase("Leaves:", pagefoot));
                pdfcell58.Border = 0;
                pdfcell58.HorizontalAlignment = Element.ALIGN_LEFT;
                pdftable.AddCell(pdfcell58);
                chunk1 = new Chunk ("1.\tCasual Leaves (CL) 12 per annum can be availed with adjustment of assigned work and permission of Head of the Department.", pagefoot);
                phrase1 = new Phrase();
                phrase1.Add(chunk1);
                pradd1 = new Paragraph();
                pradd1.Add(phrase1);
                pradd1.Alignment = Element.ALIGN_JUSTIFIED_ALL;
                pdfcell51 = new PdfPCell(pradd1);
                pdfcell51.SetLeading(0f, 2.25f);
                pdfcell51.Border = 0;
                pdfcell51.HorizontalAlignment = Element.ALIGN_JUSTIFIED;
                pdftable.AddCell(pdfcell51);
                chunk1 = new Chunk ("2.\tOn Duty (OD) is granted by the Principal for the University/ Institution deputed academic activity.", pagefoot);
                phrase1 = new Phrase();
                phrase1.Add(chunk1);
                pradd1 = new Paragraph();
                pradd1.Add(phrase1);
                pradd1.Alignment = Element.ALIGN_JUSTIFIED_ALL;
                pdfcell51 = new PdfPCell(pradd1);
                pdfcell51.SetLeading(0f, 2.25f);
                pdfcell51.Border = 0;
                pdfcell51.HorizontalAlignment = Element.ALIGN_JUSTIFIED;
                pdftable.AddCell(pdfcell51);
                PdfPCell pdfcell59 = new PdfPCell(new Phrase("PRINCIPAL", etext));
                pdfcell59.Border = 0;
                pdfcell59.HorizontalAlignment = Element.ALIGN_RIGHT;
                pdftable.AddCell(pdfcell59);
                // The declaration heading uses the underlined 16-point Para_Head font and is
                // right-aligned, like the PRINCIPAL signature above it.
                PdfPCell pdfcell60 = new PdfPCell(new Phrase("DECLARATION", Para_Head));
                pdfcell60.Border = 0;
                pdfcell60.HorizontalAlignment = Element.ALIGN_RIGHT;
                pdftable.AddCell(pdfcell60);
                chunk1 = new Chunk ("I read and understood the above Terms & conditions and assure that I shall abide to the guide lines throughout my service in the Institution. I understood and accepted that, if I deny to following the above, or provide false or misleading information, that may result in dismissal from service.", pagefoot);


                phrase1 = new Phrase();
                phrase1.Add(chunk1);
                pradd1 = new Paragraph();
                pradd1.Add(phrase1);
                pradd1.Alignment = Element.ALIGN_JUSTIFIED_ALL;
                pdfcell51 = new PdfPCell(pradd1);
                pdfcell51.SetLeading(0f, 2.25f);
                pdfcell51.Border = 0;
                pdfcell51.HorizontalAlignment = Element.ALIGN_JUSTIFIED;
                pdftable.AddCell(pdfcell51);
                // The NAME, DESIGNATION, DEPARTMENT and DATE labels are printed with no values,
                // leaving space for the employee to fill them in on paper.
                PdfPCell pdfcell61 = new PdfPCell(new Phrase("NAME:", etext));
                pdfcell61.Border = 0;
                pdfcell61.HorizontalAlignment = Element.ALIGN_LEFT;
                pdftable.AddCell(pdfcell61);
                PdfPCell pdfcell66 = new PdfPCell(new Phrase("DESIGNATION:", etext));
                pdfcell66.Border = 0;
                pdfcell66.HorizontalAlignment = Element.ALIGN_LEFT;
                pdftable.AddCell(pdfcell66);
                PdfPCell pdfcell64 = new PdfPCell(new Phrase("DEPARTMENT:", etext));
                pdfcell64.Border = 0;
                pdfcell64.HorizontalAlignment = Element.ALIGN_LEFT;
                pdftable.AddCell(pdfcell64);
                PdfPCell pdfcell65 = new PdfPCell(new Phrase("DATE:", etext));
                pdfcell65.Border = 0;
                pdfcell65.HorizontalAlignment = Element.ALIGN_LEFT;
                pdftable.AddCell(pdfcell65);
                PdfPCell pdfcell71 = new PdfPCell(new Phrase("Signature of the Employee", etext));
                pdfcell71.Border = 0;
                pdfcell71.HorizontalAlignment = Element.ALIGN_RIGHT;
                pdftable.AddCell(pdfcell71);
                // The second table is added last. If an exception was thrown earlier, content
                // added up to that point still stays in the document that is closed below.
                doc.Add(pdftable);
 
            }
            catch (Exception ex)
            {
               // Any exception from layout or writing is turned into the returned message instead
               // of being rethrown, so the client receives the error text as a string.
               msg=ex.Message;
            }
            finally
            {
                // doc.Close runs whether or not an exception occurred, finishing the PDF before
                // the using block disposes the file stream.
                doc.Close();
                // Success is judged only by msg still being empty. If an exception had an empty
                // message, it would also be reported as "success".
                if (msg == string.Empty)
                {
                    msg = "success";
                    // Only the file name, not the full path, is stored in the session key, so
                    // whatever reads it must rebuild the path with the TempPhotos folder.
                    HttpContext.Current.Session["receiptno"] = "ao_" + Session.SessionID + ".pdf";                   
                }

            }
        }
        // The caller receives either "success" or the text of the exception that stopped PDF
        // generation.
        return msg;
    }

        #endregion

}
