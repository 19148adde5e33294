<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true"
    CodeBehind="empoffline.aspx.cs" Inherits="Employee_empoffline" Title="Untitled Page" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">

<script runat="server">
    // Keeps the uploaded workbook as ~/TempPhotos/ED_<SessionID><ext> for the import.
    protected void btnUpload_Click(object sender, EventArgs e)
    {
        if (fuExcel.HasFile)
        {
            hdnExt.Value = System.IO.Path.GetExtension(fuExcel.FileName);
            System.IO.Directory.CreateDirectory(Server.MapPath("~/TempPhotos"));
            fuExcel.SaveAs(Server.MapPath("~/TempPhotos/ED_" + Session.SessionID + hdnExt.Value));
            lblUpload.Text = fuExcel.FileName + " uploaded";
        }
    }
</script>
<script language="javascript" type="text/javascript">
function _onBodyLoad()
{
    ResizeIFrame();
}
function _onImport()
{
    var _ext = $("#<%= hdnExt.ClientID %>").val();
    var _sheet = $("#txtSheet").val();
    if(_ext == "")
    {
        $("#_msg").attr("innerHTML","Upload the Excel file ?");
        return;
    }
    if(_sheet == "")
    {
        $("#_msg").attr("innerHTML","Give the sheet name ?");
        return;
    }
    $("#_msg").attr("innerHTML","Importing...");
    $("#divErrors").attr("innerHTML","");
    Employee_empoffline.ImportEmployeeData(_ext, _sheet, function(response)
    {
        $("#<%= hdnExt.ClientID %>").val("");
        if(response.error)
            $("#_msg").attr("innerHTML","Error : " + response.error.Message);
        else if(response.value == "")
            $("#_msg").attr("innerHTML","Employees are imported successfully");
        else
        {
            $("#_msg").attr("innerHTML","Nothing is imported:");
            $("#divErrors").attr("innerHTML",response.value);
        }
    });
}
</script>
<br />
    <table width="60%" class="formStyle">
        <tr>
            <td align="center" colspan="2">
                <b><span style="color:#7f9db9">Import Employees from Excel</span></b><br />
                <span class="style2" id="_msg"></span>
            </td>
        </tr>
        <tr>
            <td>Excel file</td>
            <td><asp:FileUpload ID="fuExcel" runat="server" />
                <asp:Button ID="btnUpload" runat="server" Text="Upload" CssClass="buttonStyle" OnClick="btnUpload_Click" />
                <asp:Label ID="lblUpload" runat="server"></asp:Label>
                <asp:HiddenField ID="hdnExt" runat="server" /></td>
        </tr>
        <tr>
            <td>Sheet name</td>
            <td><input type="text" id="txtSheet" value="Sheet1" />
                <input type="button" id="btnImport" class="buttonStyle" value="Import" onclick="_onImport()" /></td>
        </tr>
    </table>
    <div id="divErrors"></div>
</asp:Content>
