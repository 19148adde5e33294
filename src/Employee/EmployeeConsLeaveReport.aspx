<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="EmployeeConsLeaveReport.aspx.cs"
    Inherits="Employee_EmployeeConsLeaveReport" Title="Consolidated Leave Report" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
<script language="javascript" type="text/javascript">
function _onBodyLoad()
{
    _refreshReport();
}
function _refreshReport()
{
    $("#divReport").attr("innerHTML", "");
    $("#_msg").attr("innerHTML", "");
}
function _showReport()
{
    var ctlYear = document.getElementById('<%= ddlYear.ClientID %>');
    if (ctlYear.value == -1)
    {
        $("#_msg").attr("innerHTML", "Select Year ?");
        return;
    }
    _refreshReport();
    Employee_EmployeeConsLeaveReport.ShowEmployeeLeaves(parseInt($("#<%= ddlDepartments.ClientID %>").val()), $("#ddlEmpType").val(), parseInt(ctlYear.value), function(response){
        $("#divReport").attr("innerHTML", response.value);
        ResizeIFrame();
    }, function(error){
        $("#divReport").attr("innerHTML", error.Message);
    });
}
</script>
<br />
    <table width="90%" align="center" class="formStyle">
        <tr>
            <td>Department <asp:DropDownList ID="ddlDepartments" runat="server" onchange="_refreshReport()"></asp:DropDownList></td>
            <td>Staff <select id="ddlEmpType" onchange="_refreshReport()">
                    <option value="T">Teaching</option>
                    <option value="N">Non-Teaching</option>
                </select></td>
            <td>Year <asp:DropDownList ID="ddlYear" runat="server" onchange="_refreshReport()"></asp:DropDownList></td>
            <td><input type="button" class="buttonStyle" value="Show" onclick="_showReport()" />
                <span class="style2" id="_msg"></span></td>
        </tr>
    </table>
    <div id="divReport"></div>
</asp:Content>
