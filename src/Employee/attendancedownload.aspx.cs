/*
 * Echoes an uploaded file back to the browser. The button handler clears the response, marks it as
 * binary with a fixed file name, writes the upload's bytes if a file was chosen, and ends the
 * response.
 */
#region NameSpaces

using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Ajax;
using NsCAPDAL;

#endregion

public partial class Employee_attendancedownload : System.Web.UI.Page
{
    protected Label lblError;

    protected FileUpload dwdFile;

    protected Button btnDownload;

    protected void btnDownloadDat_Click(object sender, EventArgs e)
    {
        HttpResponse response = HttpContext.Current.Response;
        response.Clear();
        response.ClearContent();
        response.ClearHeaders();

        response.ContentType = "application/octet-stream";
        response.AddHeader("Content-Disposition", "filename=Welritix-IN.dat");
        if (dwdFile.HasFile)
        {
            response.BinaryWrite(dwdFile.FileBytes);
        }
        // Ending here keeps the page's own HTML out of the download; with no file chosen the
        // response is sent empty.
        response.End();

    }


}
