<%@ Page Title="" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="staffattendancereport.aspx.cs" Inherits="staffattendancereport" Debug="true" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
<script language="javascript" type="text/javascript">
var _employeeId = 0;
$(document).ready(function()
{
    $("#txtFromDate, #txtToDate").datepicker({ dateFormat: "dd/mm/yy" });
});
function FillEmployees(ctl)
{
    _employeeId = 0;
    $("#divEmployees, #divReport, #spnMsg").html("");
    staffattendancereport.GetEmployees(ctl.value, function(response)
    {
        $("#divEmployees").html(response.value);
        ResizeIFrame();
    });
}
function OnTableClick(i)
{
    var _rows = document.getElementById('tblEmployees').rows;
    for (var r = 1; r < _rows.length; r++)
        _rows[r].style.backgroundColor = (r == i ? "#c5d9f1" : "white");
    _employeeId = _rows[i].cells[2].innerHTML;
    $("#spnEmployee").html(_rows[i].cells[0].innerHTML + " " + _rows[i].cells[1].innerHTML);
    $("#divReport").html("");
}
function ShowReport()
{
    if (_employeeId == 0)
    {
        $("#spnMsg").html("Select Employee ?");
        return;
    }
    if ($("#txtFromDate").val() == "" || $("#txtToDate").val() == "")
    {
        $("#spnMsg").html("Pick From and To Dates ?");
        return;
    }
    $("#spnMsg").html("");
    staffattendancereport.GetReport(_employeeId, $("#txtFromDate").val(), $("#txtToDate").val(), function(response)
    {
        $("#divReport").html(response.value);
        ResizeIFrame();
    });
}
</script>
     <center>
       <table width="98%" cellspacing="1" cellpadding="1">
            <tr>
                <td colspan="3" class="pageHeading">
                    Staff Attendance Report
                </td>
            </tr>               
            <tr>
                <td>                
                    Department &nbsp;&nbsp;&nbsp;<asp:DropDownList ID="ddlDepartment" runat="server" Width="95%">
                    </asp:DropDownList>
                    <div id="divEmployees"></div>
                </td>
                <td valign="top">
                    Employee <span id="spnEmployee"></span><br />
                    From <input type="text" id="txtFromDate" readonly="readonly" />
                    To <input type="text" id="txtToDate" readonly="readonly" />
                    <input type="button" value="Show" class="buttonStyle" onclick="ShowReport()" />
                    <span class="style24" id="spnMsg"></span>
                    <div id="divReport"></div>
                </td>
           </tr>
       </table>
   </center>
</asp:Content>
