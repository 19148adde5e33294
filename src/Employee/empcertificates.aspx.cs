/*
 * Sets up the certificate page on first request from the Type query value, setting the heading,
 * storing the code in a hidden field, and for "EC" hooking the department list to a client script.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using NsCAPDAL;
using Ajax;
using AmountInWords;
using iTextSharp.text;
using iTextSharp.text.pdf;

public partial class Employee_empcertificates : System.Web.UI.Page
{
    protected void Page_LoadComplete(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // A missing or unrecognised Type leaves the heading and hidden field as the markup
            // sets them.
            if (Request.QueryString["Type"] != null)
            {
                if (Request.QueryString["Type"] == "IP")
                {
                    lblHead.Text = "Income Proof";
                    hdnType.Value = "IP";
                }
                else if (Request.QueryString["Type"] == "EC")
                {
                    lblHead.Text = "Experience Certificate";
                    hdnType.Value = "EC";
                    // Only the Experience Certificate mode calls openMulDate when the department
                    // changes.
                    ddlDept.Attributes.Add("onchange", "openMulDate(this)");
                }
            }
        }
    }
}
