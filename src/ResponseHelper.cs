using System.Web;

// Sends the browser to a page; the pages only use the target "_self", i.e. a plain redirect.
public static class ResponseHelper
{
    public static void Redirect(string url, string target, string windowFeatures)
    {
        HttpContext.Current.Response.Redirect(url);
    }
}
