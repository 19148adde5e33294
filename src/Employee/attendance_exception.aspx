<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true"
    CodeBehind="attendance_exception.aspx.cs" Inherits="Employee_attendance_exception" Title="Attendance Exception" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">

<script language="javascript" type="text/javascript">
var _ctldept,_ctldate,_ctlhh,_ctlmin,_ctlam,_ctlemployee;
function _onBodyLoad()
{
    GetPermissions();
    _ctldept=document.getElementById('<%= ddlDepartment.ClientID %>');
    _ctldate=document.getElementById('<%= txtDate.ClientID %>');
    _ctlhh=document.getElementById('<%= ddlHour.ClientID %>');
    _ctlmin=document.getElementById('<%= ddlMinute.ClientID %>');
    _ctlam=document.getElementById('<%= ddlAm.ClientID %>');
    $(_ctldate).datepicker({ dateFormat: "dd/mm/yy" });
}
function _showError(text)
{
    $("#<%= lblError.ClientID %>").html(text);
}
function _fillEmployees()
{
    _showError("");
    $("#divEmployee").html("");
    _ctlemployee=null;
    if(_ctldept.value=="0")
        return;
    Employee_attendance_exception.FillEmployees(_ctldept.value, function(response)
    {
        $("#divEmployee").html(response.value);
        _ctlemployee=document.getElementById('ddlEmployee');
    });
}
function _onDropDownChange(ctl)
{
    _showError("");
}
function _onSaveClick()
{
    if(_ctlemployee==null || _ctlemployee.value=="0")
    {
        _showError("Select Employee ?");
        return;
    }
    if(_ctldate.value=="")
    {
        _showError("Pick Date ?");
        return;
    }
    var _time=_ctlhh.value + ":" + _ctlmin.value + " " + _ctlam.value;
    var _type=document.getElementById('rbOut').checked ? "O" : "I";
    Employee_attendance_exception.StaffAttendanceException(_ctlemployee.value, _ctldate.value, _time, _type, function(response)
    {
        _showError(response.value);
    },
    function(error)
    {
        _showError("Error : " + error.Message);
    });
}
</script>
<br />
    <table width="50%" class="formStyle">
        <tr>
            <td class="style25" align="center" colspan="2">
                Attendance Exception<br />
                <asp:Label ID="lblError" runat="server" CssClass="style24"></asp:Label></td>
        </tr>
        <tr>
            <td style="width: 20%">Department</td>
            <td><asp:DropDownList ID="ddlDepartment" runat="server"></asp:DropDownList></td>
        </tr>
        <tr>
            <td>Employee</td>
            <td><div id="divEmployee"></div></td>
        </tr>
        <tr>
            <td>Date</td>
            <td><input type="text" id="txtDate" runat="server" style="width: 25%" readonly="readonly" /></td>
        </tr>
        <tr>
            <td>Time</td>
            <td>
                <asp:DropDownList ID="ddlHour" runat="server">
                    <asp:ListItem>01</asp:ListItem>
                    <asp:ListItem>02</asp:ListItem>
                    <asp:ListItem>03</asp:ListItem>
                    <asp:ListItem>04</asp:ListItem>
                    <asp:ListItem>05</asp:ListItem>
                    <asp:ListItem>06</asp:ListItem>
                    <asp:ListItem>07</asp:ListItem>
                    <asp:ListItem>08</asp:ListItem>
                    <asp:ListItem>09</asp:ListItem>
                    <asp:ListItem>10</asp:ListItem>
                    <asp:ListItem>11</asp:ListItem>
                    <asp:ListItem>12</asp:ListItem>
                </asp:DropDownList>&nbsp;
                <asp:DropDownList ID="ddlMinute" runat="server">
                    <asp:ListItem>00</asp:ListItem>
                    <asp:ListItem>05</asp:ListItem>
                    <asp:ListItem>10</asp:ListItem>
                    <asp:ListItem>15</asp:ListItem>
                    <asp:ListItem>20</asp:ListItem>
                    <asp:ListItem>25</asp:ListItem>
                    <asp:ListItem>30</asp:ListItem>
                    <asp:ListItem>35</asp:ListItem>
                    <asp:ListItem>40</asp:ListItem>
                    <asp:ListItem>45</asp:ListItem>
                    <asp:ListItem>50</asp:ListItem>
                    <asp:ListItem>55</asp:ListItem>
                </asp:DropDownList>&nbsp;
                <asp:DropDownList ID="ddlAm" runat="server">
                    <asp:ListItem>AM</asp:ListItem>
                    <asp:ListItem>PM</asp:ListItem>
                </asp:DropDownList>
            </td>
        </tr>
        <tr>
            <td>Punch</td>
            <td>
                <input type="radio" name="CheckType" id="rbIn" value="I" checked="checked" /><label for="rbIn">In</label>
                <input type="radio" name="CheckType" id="rbOut" value="O" /><label for="rbOut">Out</label>
            </td>
        </tr>
        <tr>
            <td colspan="2" align="center">
                <input type="button" value="Save" class="buttonStyle" onclick="_onSaveClick()" />
            </td>
        </tr>
    </table>
</asp:Content>
