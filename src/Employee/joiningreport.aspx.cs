/*
 * Builds a staff joining report from values entered on the page and returns it either as HTML
 * markup or as a PDF written to disk. On the first request, Page_Load fills the department and
 * designation drop-downs, and it registers the page class with the Ajax library on every request
 * so the browser can call the two Ajax methods. GenerateReport returns an HTML letter addressed to
 * the principal, the secretary or both, and uses SetDesignationPrefix to put "a" or "an" before
 * the designation. GenerateJoiningReport writes a one-page PDF named after the session ID and
 * records that file name in session state.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Ajax;
using System.Text;
using NsCAPDAL;
using System.Data;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.IO;
using System.Data.Common;

public partial class Employee_joiningreport : System.Web.UI.Page
{
    /// <summary>
    /// Bound in Page_Load from GetDepartments(0), with DepartmentName as the shown text and
    /// DepartmentId as the value; the first item is a placeholder whose value is 0.
    /// </summary>
    protected DropDownList ddlDept;
    /// <summary>
    /// Bound in the same way from GetDesignations(0), with Designation as the text and
    /// DesignationId as the value, and the same placeholder of value 0 at index 0.
    /// </summary>
    protected DropDownList ddlDesig;

    /// <summary>
    /// Data binding runs only when the page is not a postback, so the selections made by the user
    /// survive later postbacks through view state. The Ajax registration runs on every request.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Registers this page type with the Ajax library so that the methods marked AjaxMethod
        // below can be called from client script.
        Utility.RegisterTypeForAjax(typeof(Employee_joiningreport));
        if (!IsPostBack)
        {
            CAPAdminDAL objDAL = new CAPAdminDAL();

            // A "-Select-" row with id 0 is inserted at index 0 before binding, so the list starts
            // on a choice that maps to no real department; a value of 0 therefore means nothing
            // was chosen.
            DataTable dt = objDAL.GetDepartments(0);
            DataRow dr1 = dt.NewRow();
            dr1["DepartmentName"] = "-Select-";
            dr1["DepartmentId"] = 0;
            dt.Rows.InsertAt(dr1, 0);
            ddlDept.DataTextField = "DepartmentName";
            ddlDept.DataValueField = "DepartmentId";
            ddlDept.DataSource = dt;
            ddlDept.DataBind();

            // The same DataTable variable and placeholder pattern are reused for the designation
            // list; the new row must set the Designation and DesignationId columns that
            // GetDesignations returns.
            dt = objDAL.GetDesignations(0);
            dr1 = dt.NewRow();
            dr1["Designation"] = "-Select-";
            dr1["DesignationId"] = 0;
            dt.Rows.InsertAt(dr1, 0);
            ddlDesig.DataTextField = "Designation";
            ddlDesig.DataValueField = "DesignationId";
            ddlDesig.DataSource = dt;
            ddlDesig.DataBind();
            // The master page may not contain a control named MasterBody, so the null check skips
            // the onload hook in that case instead of throwing.
            HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("MasterBody");
            if (body != null)
            {
                // Makes the browser run the client function _onBodyLoad when the body finishes
                // loading.
                body.Attributes.Add("onload", "_onBodyLoad()");
            }
        }
    }
    /// <summary>
    /// Returns an HTML fragment, not a file: a div holding one or two letter tables, chosen by
    /// copyTo. "P" gives the principal's copy, "S" the secretary's copy and "B" both in that order;
    /// any other value gives an empty div. When allowNew is false, only a refusal message comes
    /// back.
    /// </summary>
    [Ajax.AjaxMethod]
    public string GenerateReport(string deptName, string designation, string orderNo, string orderDate, string reportDate, string empName, string copyTo, bool allowNew)
    {
        StringBuilder sb = new StringBuilder();
        // allowNew is supplied by the caller; this method does not work out permission itself.
        if (allowNew)
        {
            sb.Append("<div id='tblReport' style='background-color:White'>");
            // Done once before either letter is built, so both copies share the same article.
            // Input "Engineer" becomes " an Engineer" and "Lecturer" becomes " a Lecturer".
            designation = SetDesignationPrefix(designation);
            if (copyTo == "P" || copyTo == "B")
            {
                // The page-break-after style on the principal's copy makes the secretary's copy
                // start on a new printed page when copyTo is "B".
                sb.Append("<table width='80%' cellspacing='0' class='certificateData' style='page-break-after:always'>");
                sb.Append("<tr><td style='height:150px'>&nbsp;</td></tr>");
                // The date is the current time as converted by General.ConvertUTCTimeToIndianTime,
                // printed as two-digit day, two-digit month and four-digit year.
                sb.Append("<tr ><td align='right'>Date :" + General.ConvertUTCTimeToIndianTime().ToString("dd/MM/yyyy") + "</td></tr>");
                sb.Append("<tr><td align='left'>");
                sb.Append("To<br/>");
                sb.Append("The Principal<br/>");
                sb.Append(General.CollegeName+ "<br/>");
                sb.Append(General.CollegePlace);
                sb.Append("</td></tr>");
                sb.Append("<tr><td style='height:20px'>&nbsp;</td></tr>");
                sb.Append("<tr><td align='left'>Respected Sir,</td></tr>");
                sb.Append("<tr><td style='height:20px'>&nbsp;</td></tr>");
                sb.Append("<tr><td align='left'><p style='text-indent:100px'>Sub : Joining Report – Reg.</p></td></tr>");
                // Each value typed by the user is HTML-encoded before it goes into the markup, so
                // characters such as < or & show as text and do not become tags.
                sb.Append("<tr><td align='left'><p style='text-indent:100px'>Ref : Your appointment Order No. " + HttpUtility.HtmlEncode(orderNo) + " dated " + HttpUtility.HtmlEncode(orderDate) + ".</p></td></tr>");
                sb.Append("<tr><td style='height:50px'>&nbsp;</td></tr>");

                sb.Append("<tr><td><p style='text-align:justify;text-indent:50px;line-height:40px'>");
                sb.Append("With reference to your appointment order cited above, I report myself to duty on " + HttpUtility.HtmlEncode(reportDate));
                // The designation already begins with a space from SetDesignationPrefix, so " as "
                // is followed by two spaces; browsers collapse these into one when rendering.
                sb.Append(" F.N/A.N as " + HttpUtility.HtmlEncode(designation) + " in the department of " + HttpUtility.HtmlEncode(deptName) + ". I will be very much grateful ");
                sb.Append("to you and the management for the opportunity given to me to work in your esteemed organization. ");
                sb.Append("I will abide by the rules and regulations of the institution. I am sure that I will discharge my duties at your utmost satisfaction.");
                sb.Append("</p></td></tr>");

                sb.Append("<tr><td style='height:20px'>&nbsp;</td></tr>");
                sb.Append("<tr><td align='left'>Thanking you,</td></tr>");
                sb.Append("<tr><td style='height:20px'>&nbsp;</td></tr>");
                sb.Append("<tr><td align='left'>Cc to 1. Accounts Section</td></tr>");
                sb.Append("<tr><td align='left'>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;2. HOD concerned</td></tr>");
                sb.Append("<tr><td align='left'>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;3. Librarian</td></tr>");
                sb.Append("<tr><td style='height:20px'>&nbsp;</td></tr>");
                sb.Append("<tr><td align='right'>Yours faithfully,</td></tr>");
                sb.Append("<tr><td style='height:50px'>&nbsp;</td></tr>");
                sb.Append("<tr><td align='right'>NAME  IN CAPITAL LETTERS</td></tr>");
                // empName must be non-null, because ToUpper is called on it before it is encoded;
                // the name always prints in capitals.
                sb.Append("<tr><td align='right'>( " + HttpUtility.HtmlEncode(empName.ToUpper()) + " )</td></tr>");
                sb.Append("</table>");
            }
            // Not an else-branch of the check above, so "B" matches both conditions and produces
            // two tables.
            if (copyTo == "S" || copyTo == "B")
            {
                sb.Append("<table width='80%' cellspacing='0' class='certificateData' >");
                sb.Append("<tr><td style='height:150px'>&nbsp;</td></tr>");
                sb.Append("<tr ><td align='right'>Date :" + General.ConvertUTCTimeToIndianTime().ToString("dd/MM/yyyy") + "</td></tr>");
                sb.Append("<tr><td align='left'>");
                sb.Append("To<br/>");
                sb.Append("The Secretary & Correspondent<br/>");
                sb.Append(General.CollegeName + "<br/>");
                sb.Append(General.CollegePlace);
                sb.Append("</td></tr>");
                sb.Append("<tr><td style='height:20px'>&nbsp;</td></tr>");
                sb.Append("<tr><td align='left'>Respected Sir,</td></tr>");
                sb.Append("<tr><td style='height:20px'>&nbsp;</td></tr>");
                sb.Append("<tr><td align='left'><p style='text-indent:100px'>Sub : Joining Report – Reg.</p></td></tr>");
                sb.Append("<tr><td align='left'><p style='text-indent:100px'>Ref : Your appointment Order No. " + HttpUtility.HtmlEncode(orderNo) + " dated " + HttpUtility.HtmlEncode(orderDate) + ".</p></td></tr>");
                sb.Append("<tr><td style='height:50px'>&nbsp;</td></tr>");

                sb.Append("<tr><td><p style='text-align:justify;text-indent:50px;line-height:40px'>");
                sb.Append("With reference to your appointment order cited above, I report myself to duty on " + HttpUtility.HtmlEncode(reportDate));
                sb.Append(" F.N/A.N as " + HttpUtility.HtmlEncode(designation) + " in the department of " + HttpUtility.HtmlEncode(deptName) + ". I will be very much grateful ");
                sb.Append("to you and the management for the opportunity given to me to work in your esteemed organization. ");
                sb.Append("I will abide by the rules and regulations of the institution. I am sure that I will discharge my duties at your utmost satisfaction.");
                sb.Append("</p></td></tr>");

                sb.Append("<tr><td style='height:20px'>&nbsp;</td></tr>");
                sb.Append("<tr><td align='left'>Thanking you,</td></tr>");
                sb.Append("<tr><td style='height:20px'>&nbsp;</td></tr>");
                sb.Append("<tr><td align='left'>Cc to 1. Accounts Section</td></tr>");
                sb.Append("<tr><td align='left'>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;2. HOD concerned</td></tr>");
                sb.Append("<tr><td align='left'>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;3. Librarian</td></tr>");
                sb.Append("<tr><td style='height:20px'>&nbsp;</td></tr>");
                sb.Append("<tr><td align='right'>Yours faithfully,</td></tr>");
                sb.Append("<tr><td style='height:50px'>&nbsp;</td></tr>");
                sb.Append("<tr><td align='right'>NAME  IN CAPITAL LETTERS</td></tr>");
                sb.Append("<tr><td align='right'>( " + HttpUtility.HtmlEncode(empName.ToUpper()) + " )</td></tr>");
                sb.Append("</table>");
            }
            // The div is closed even when copyTo matched neither branch, so the returned markup
            // stays balanced.
            sb.Append("</div>");
        }
        else
        {
            sb.Append("<span class='style24'>You are not authorised to generate</span>");
        }
        return sb.ToString();
    }

    /// <summary>
    /// Picks the article from the first letter only, after lower-casing it, so "Assistant" and
    /// "assistant" both get "an". The input must hold at least one character, because Substring(0,
    /// 1) throws on an empty string. The returned value starts with a space.
    /// </summary>
    public string SetDesignationPrefix(string Designation)
    {
        // Substring(0, 1) always gives exactly one character, so char.Parse receives a valid
        // one-character string.
        char firstChar = char.Parse(Designation.Substring(0, 1).ToLower());
        switch (firstChar)
        {
            case 'a':
            case 'e':
            case 'i':
            case 'o':
            case 'u':
                Designation = " an " + Designation;
                break;
            default:
                Designation = " a " + Designation;
                break;
        }
        return Designation;
    }
    /// <summary>
    /// Writes the PDF to TempPhotos as "jt_" followed by the session ID and ".pdf". It returns
    /// "success", or the exception message when building the document fails. ReadWrite session
    /// access is required because the method stores the file name in Session.
    /// </summary>
    [Ajax.AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
    public string GenerateJoiningReport(string deptName,  string designation, string orderDate, string reportDate, string empName, string fathername,string gender,string address)
    {
        string strResult = "";
        // Each margin is 1.16 points; the blank space at the top of the page comes from the
        // 117-point empty cell further down, not from the margins.
        float topmargin = 1.16f, rightmargin = 1.16f, bottommargin = 1.16f, leftmargin = 1.16f;
        Document doc = new Document(new iTextSharp.text.Rectangle(594.9f, 841.35f), leftmargin, rightmargin, topmargin, bottommargin);
        Font fn2 = FontFactory.GetFont(FontFactory.TIMES_ROMAN, 22, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.Black);
        Font fn3 = FontFactory.GetFont(FontFactory.TIMES_ROMAN, 16, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.Black);
        Font fn4 = FontFactory.GetFont("Arial", 16, iTextSharp.text.Font.BOLD | iTextSharp.text.Font.UNDERLINE, iTextSharp.text.BaseColor.Black);
        Font fn5 = FontFactory.GetFont(FontFactory.TIMES_ROMAN, 12, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.Black);
        Font fn6 = FontFactory.GetFont(FontFactory.TIMES_ROMAN, 16, iTextSharp.text.Font.BOLD | iTextSharp.text.Font.UNDERLINE, iTextSharp.text.BaseColor.Black);
        Font fn7 = FontFactory.GetFont(FontFactory.TIMES_ROMAN, 10, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.Black);
        Font fn8 = FontFactory.GetFont(FontFactory.TIMES_ROMAN, 9, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.Black);
        Font fn10 = FontFactory.GetFont("Monotype Corsiva", 9, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.Black);
        Font fnBold = FontFactory.GetFont("Arial", 9, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.Black);

        string path = System.Web.HttpContext.Current.Server.MapPath("~/TempPhotos/");

        // FileMode.Create overwrites any earlier file for the same session, so each session keeps
        // only its latest report.
        string newFilepath = path + "/" + "jt_" + Session.SessionID + ".pdf";
        using (System.IO.FileStream fs = new System.IO.FileStream(newFilepath, FileMode.Create))
        {

            // The writer must be attached to the document before doc.Open, so that the content
            // added afterwards goes into the file stream.
            PdfWriter writer = PdfWriter.GetInstance(doc, fs);
            try
            {
                doc.Open();
                doc.NewPage();

                // A one-column table with no borders serves as the page layout; each line of the
                // letter is its own cell, added from top to bottom.
                PdfPTable ctable2 = new PdfPTable(1);
                ctable2.DefaultCell.Border = 0;
                
                
                // The fixed height of 117 points leaves empty space above the heading.
                PdfPCell ctable2cell = new PdfPCell(new Phrase(string.Empty));
                ctable2cell.FixedHeight = 117f;
                ctable2cell.Border = 0;
                ctable2.AddCell(ctable2cell);

                ctable2cell = new PdfPCell(new Phrase("JOINING REPORT", fn6));
                ctable2cell.Border = 0;
                ctable2cell.HorizontalAlignment = Element.ALIGN_CENTER;
                ctable2.AddCell(ctable2cell);
                ctable2cell = new PdfPCell(new Phrase("Date :   " + General.ConvertUTCTimeToIndianTime().ToString("dd/MM/yyyy")+"   ", fnBold));
                ctable2cell.Border = 0;
                ctable2cell.HorizontalAlignment = Element.ALIGN_RIGHT;
                ctable2.AddCell(ctable2cell);
                ctable2cell = new PdfPCell(new Phrase("To", fn10));
                ctable2cell.Border = 0;
                ctable2cell.HorizontalAlignment = Element.ALIGN_LEFT;
                ctable2.AddCell(ctable2cell);
                ctable2cell = new PdfPCell(new Phrase("The Principal,", fn10));
                ctable2cell.Border = 0;
                ctable2cell.HorizontalAlignment = Element.ALIGN_LEFT;
                ctable2.AddCell(ctable2cell);
                // The institution's name and place are written literally here, while
                // GenerateReport reads them from General.CollegeName and General.CollegePlace.
                ctable2cell = new PdfPCell(new Phrase("Riverbend Institute of Technology,", fn10));
                ctable2cell.Border = 0;
                ctable2cell.HorizontalAlignment = Element.ALIGN_LEFT;
                ctable2.AddCell(ctable2cell);
                ctable2cell = new PdfPCell(new Phrase("Lakeside, Northport.", fn10));
                ctable2cell.Border = 0;
                ctable2cell.HorizontalAlignment = Element.ALIGN_LEFT;
                ctable2.AddCell(ctable2cell);
                ctable2cell = new PdfPCell(new Phrase("Sir,", fn10));
                ctable2cell.Border = 0;
                ctable2cell.HorizontalAlignment = Element.ALIGN_LEFT;
                ctable2.AddCell(ctable2cell);
                ctable2cell = new PdfPCell(new Phrase("Sub: Joining Report – Reg.", fn10));
                ctable2cell.Border = 0;
                ctable2cell.HorizontalAlignment = Element.ALIGN_CENTER;
                ctable2.AddCell(ctable2cell);

                // The body sentence is assembled from seven chunks in a single font. These values
                // are inserted as they are, with no article added to the designation.
                iTextSharp.text.Chunk chunk1 = new iTextSharp.text.Chunk("           I " + empName, fn10);
                // A gender of exactly "F" gives "D/o"; any other value, including an empty string,
                // gives "S/o".
                iTextSharp.text.Chunk chunk2 = new iTextSharp.text.Chunk(" " + (gender == "F" ? "D/o " : "S/o ") + fathername, fn10);
                iTextSharp.text.Chunk chunk3 = new iTextSharp.text.Chunk(" hereby accepted your appointment order dated " + orderDate, fn10);
                iTextSharp.text.Chunk chunk4 = new iTextSharp.text.Chunk(" for the post of " + designation, fn10);
                iTextSharp.text.Chunk chunk5 = new iTextSharp.text.Chunk(" in the department of " + deptName, fn10);
                iTextSharp.text.Chunk chunk6 = new iTextSharp.text.Chunk(" in Riverbend Institute of Technology, Lakeside", fn10);
                iTextSharp.text.Chunk chunk7 = new iTextSharp.text.Chunk(" and I am reporting to my duties on " + reportDate, fn10);
                Phrase newphrase1 = new Phrase();
                newphrase1.Add(chunk1);
                newphrase1.Add(chunk2);
                newphrase1.Add(chunk3);
                newphrase1.Add(chunk4);
                newphrase1.Add(chunk5);
                newphrase1.Add(chunk6);
                newphrase1.Add(chunk7);
                Paragraph para1 = new Paragraph();
                para1.Add(newphrase1);
                ctable2cell = new PdfPCell(para1);
                para1.Alignment = Element.ALIGN_JUSTIFIED_ALL;
                ctable2cell.SetLeading(0f, 2.75f);

                ctable2cell.Border = 0;
                ctable2cell.HorizontalAlignment = Element.ALIGN_JUSTIFIED;
                ctable2.AddCell(ctable2cell);
                
                // chunk2 and the phrase, paragraph and cell variables are reused for the
                // declaration paragraph, which has the same spacing and justification as the body.
                chunk2 = new iTextSharp.text.Chunk("         I further declare that I promise to abide by the terms and conditions of Institutions", fn10);
                newphrase1 = new Phrase();
                newphrase1.Add(chunk2);
                para1 = new Paragraph();
                para1.Add(newphrase1);
                ctable2cell = new PdfPCell(para1);
                para1.Alignment = Element.ALIGN_JUSTIFIED_ALL;
                ctable2cell.SetLeading(0f, 2.75f);

                ctable2cell.Border = 0;
                ctable2cell.HorizontalAlignment = Element.ALIGN_JUSTIFIED;
                ctable2.AddCell(ctable2cell);

                ctable2cell = new PdfPCell(new Phrase("Thanking you sir,", fn10));
                ctable2cell.Border = 0;
                ctable2cell.HorizontalAlignment = Element.ALIGN_CENTER;
                ctable2.AddCell(ctable2cell);
                ctable2cell = new PdfPCell(new Phrase("yours faithfully", fn10));
                ctable2cell.Border = 0;
                ctable2cell.HorizontalAlignment = Element.ALIGN_RIGHT;
                ctable2.AddCell(ctable2cell);
                // The address goes right-aligned under the closing as a single cell; it is not
                // split into separate lines here.
                ctable2cell = new PdfPCell(new Phrase(address, fn10));
                ctable2cell.Border = 0;
                ctable2cell.HorizontalAlignment = Element.ALIGN_RIGHT;
                ctable2.AddCell(ctable2cell);

                // The whole table is added in one call at the end, so if an exception is thrown
                // earlier, nothing is added to the document.
                doc.Add(ctable2);
            }
            catch (Exception ex)
            {
                // The exception is not rethrown; its message becomes the return value, and this
                // also stops the session key from being set below.
                strResult = ex.Message;
            }
            finally
            {
                // Close runs inside the using block, so the document finishes writing before the
                // file stream is disposed.
                doc.Close();
                if (strResult == string.Empty)
                {
                    strResult = "success";
                    // Stores only the file name, not the full path, under the session key
                    // "receiptno"; this happens only when strResult is still empty, meaning no
                    // exception was caught.
                    HttpContext.Current.Session["receiptno"] = "jt_" + Session.SessionID + ".pdf";
                }
            }
       }
        // Callers should treat any value other than "success" as an error message.
        return strResult;
    }
}
