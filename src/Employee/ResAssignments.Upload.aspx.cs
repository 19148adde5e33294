#region Namespaces

using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using System.Web.Profile;
using System.Web.Configuration;
using Ajax;

#endregion

public partial class Employee_ResAssignments : System.Web.UI.Page,IRequiresSessionState
{
    protected new void InitializeCulture()
    {
        // A missing session entry also converts to an empty string, so both cases fall back to the
        // theme stored in the user's profile.
        if (Convert.ToString (Session["DefaultTheme"]) ==  "")
        {
            this.Page.Theme = Convert.ToString(this.Profile.GetPropertyValue("Theme"));
        }
        else
        {
            this.Page.Theme = Convert.ToString(Session["DefaultTheme"]);
        }

        base.InitializeCulture();
    }

    protected DefaultProfile Profile
    {
        get { return (DefaultProfile)this.Context.Profile; }
    }

    protected new HttpApplication ApplicationInstance
    {
        get { return this.Context.ApplicationInstance; }
    }

    // The folders the responses' files pass through; an upload puts a file into ~/tmpAttachments under its name and "_" and the
    // uploader's id (no page or config runs under that name), from where saveResponse moves the uploader's own files.
    protected void Page_Init(object sender, EventArgs e)
    {
        // CreateDirectory leaves an existing folder untouched, so this may run on every request.
        System.IO.Directory.CreateDirectory(Server.MapPath("~/tmpAttachments"));
        System.IO.Directory.CreateDirectory(Server.MapPath("~/Employee/Responses"));
    }

    protected void btnUpload_Click(object sender, EventArgs e)
    {
        // GetFileName keeps only the name from the browser-supplied path. Without a UserId in
        // session the suffix comes out as "_0". A later upload of the same name by the same user
        // overwrites the file.
        if (fuAttachment.HasFile)
            fuAttachment.SaveAs(Server.MapPath("~/tmpAttachments/") + System.IO.Path.GetFileName(fuAttachment.FileName) + "_" + Convert.ToInt32(Session["UserId"]));
    }
}
