using System;

// Shows the PDF that a letter or certificate generator wrote under ~/TempPhotos/ and named in Session["receiptno"].
public partial class Employee_ViewPdf : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Response.ContentType = "application/pdf";
        Response.WriteFile(Server.MapPath("~/TempPhotos/" + Session["receiptno"]));
        Response.End();
    }
}
