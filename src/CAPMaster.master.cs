using System.Web.UI;

// The master page of every Employee page: body MasterBody, a form and the placeholder CapPlaceHolder.
public partial class CAPMaster : MasterPage
{
}
