#region NameSpaces

using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using iTextSharp.text.pdf;
using iTextSharp.text;
using Ajax;
using NsCAPDAL;
using Excel = Microsoft.Office.Interop.Excel;
using NsBALWFUtility;

#endregion

public class Employee_attendancedownload : System.Web.UI.Page
{
    protected Label lblError;

    protected FileUpload dwdFile;

    protected Button btnDownload;

    protected void Page_Load(object sender, EventArgs e)
    {

    }

    protected void btnDownload_Click(object sender, EventArgs e)
    {
        HttpResponse response = HttpContext.Current.Response;
        response.Clear();
        response.ClearContent();
        response.ClearHeaders();

        response.ContentType = "Application/octet_stream";
        response.AddHeader("Content-Disposition", "filename=Welritix-IN.dat");
        if (dwdFile.HasFile)
        {
            response.BinaryWrite(dwdFile.FileBytes);
        }
        response.End();

    }


}
