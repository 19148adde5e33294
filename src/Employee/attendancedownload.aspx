<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true"
    CodeBehind="attendancedownload.aspx.cs" Inherits="Employee_attendancedownload" Title="Attendance Download" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">

<script language="javascript" type="text/javascript">
function _onBodyLoad()
{
    ResizeIFrame();
}
function _onDownloadFile()
{
    var _file = $("#txtFile").val();
    if(_file == "")
    {
        $("#<%= lblError.ClientID %>").attr("innerHTML","Give the device file ?");
        return;
    }
    $("#<%= lblError.ClientID %>").attr("innerHTML","Downloading...");
    Employee_attendancedownload.DownloadRecords(_file, function(response)
    {
        var _msg = response.error ? "Error : " + response.error.Message : response.value;
        $("#<%= lblError.ClientID %>").attr("innerHTML", _msg == "" ? "Records are downloaded successfully" : _msg);
    });
}
</script>
<br />
    <table width="60%" class="formStyle">
        <tr>
            <td align="center" colspan="2">
                <b><span style="color:#7f9db9">Attendance Download</span></b><br />
                <asp:Label ID="lblError" runat="server" CssClass="style24"></asp:Label>
            </td>
        </tr>
        <tr>
            <td>From the attendance software</td>
            <td><asp:Button ID="btnDownload" runat="server" Text="Download" CssClass="buttonStyle" OnClick="btnDownload_Click" /></td>
        </tr>
        <tr>
            <td>From a device file (its name in TempPhotos)</td>
            <td><input type="text" id="txtFile" style="width: 60%" />
                <input type="button" id="btnDownloadFile" class="buttonStyle" value="Download" onclick="_onDownloadFile()" /></td>
        </tr>
        <tr>
            <td>Device log file</td>
            <td><asp:FileUpload ID="dwdFile" runat="server" />
                <asp:Button ID="btnDownloadDat" runat="server" Text="Save as .dat" CssClass="buttonStyle" OnClick="btnDownloadDat_Click" /></td>
        </tr>
    </table>
</asp:Content>
