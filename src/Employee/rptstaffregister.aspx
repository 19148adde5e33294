<%@ Page Title="" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true"
    CodeBehind="rptstaffregister.aspx.cs" Inherits="Employee_rptstaffregister" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">

<script language="javascript" type="text/javascript">
$(document).ready(function()
{
    $("#txtFromDate, #txtToDate").datepicker({ dateFormat: "dd/mm/yy" });
});
function _showRegister()
{
    if ($("#txtFromDate").val() == "" || $("#txtToDate").val() == "")
    {
        $("#spnMsg").html("Pick From and To Dates ?");
        return;
    }
    $("#spnMsg").html("");
    Employee_rptstaffregister.ShowStaffAttendanceRegister($("#txtFromDate").val(), $("#txtToDate").val(), function(response)
    {
        if (response.value == "SE")
        {
            $("#divReport").html("");
            $("#spnMsg").html("Your session has expired. Sign in again.");
            return;
        }
        $("#divReport").html(response.value);
        ResizeIFrame();
    },
    function(error)
    {
        $("#spnMsg").html(error.Message);
    });
}
</script>
<br />
    <table width="60%" class="formStyle">
        <tr>
            <td class="style25" align="center">
                My Attendance Register</td>
        </tr>
        <tr>
            <td align="center">
                From <input type="text" id="txtFromDate" class="textbox_date" readonly="readonly" />
                To <input type="text" id="txtToDate" class="textbox_date" readonly="readonly" />
                <input type="button" value="Show" class="buttonStyle" onclick="_showRegister()" />
                <span class="style24" id="spnMsg"></span>
            </td>
        </tr>
    </table>
    <div id="divReport"></div>
</asp:Content>
