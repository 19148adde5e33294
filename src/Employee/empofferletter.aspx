<%@ Page Title="Untitled Page" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="empofferletter.aspx.cs" Inherits="Employee_empofferletter" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
<script language="javascript" type="text/javascript">
var _rtype;
function _onBodyLoad()
{
    _rtype = $("#<%= lblHead.ClientID %>").attr("title");
    if (_rtype != "AL") $(".al").hide();
    $(".datePicker").datepicker({ dateFormat: "dd/mm/yy" });
}
function _checkFields()
{
    var ctlDept = document.getElementById('<%= ddlDept.ClientID %>');
    var ctlDesig = document.getElementById('<%= ddlDesig.ClientID %>');
    if (ctlDept.selectedIndex == 0)
        $("#_msg").html("Select Department ?");
    else if (ctlDesig.selectedIndex == 0)
        $("#_msg").html("Select Designation ?");
    else if ($("#txtName").val() == "")
        $("#_msg").html("Enter Name ?");
    else
    {
        $("#_msg").html("");
        return [ctlDept.value, ctlDesig.value];
    }
    return null;
}
function _onShowClick()
{
    var _sel = _checkFields();
    if (_sel == null) return;
    var _show = function (response) { $("#divReport").html(response.value); ResizeIFrame(); };
    if (_rtype == "AL")
        Employee_empofferletter.ShowAppointmentLetter($("#txtName").val(), _sel[0], _sel[1], $("#txtSalary").val(), $("#txtRefNo").val(), _show);
    else
        Employee_empofferletter.ShowOfferLetter($("#txtName").val(), _sel[0], _sel[1], _show);
}
function _onOrderClick()
{
    var _sel = _checkFields();
    if (_sel == null) return;
    Employee_empofferletter.GenerateAppoinementOrder(_sel[0], _sel[1], $("#txtInterviewDate").val(), $("#txtName").val(), $("#ddlGender").val(), $("#txtAddress").val(), ShowPdf);
}
</script>
<table>
<tr>
    <td colspan="3"><asp:Label ID="lblHead" runat="server"></asp:Label></td>
</tr>
<tr>
    <td align="right">Department</td><td>:</td>
    <td align="left"><asp:DropDownList ID="ddlDept" runat="server"></asp:DropDownList></td>
</tr>
<tr>
    <td align="right">Designation</td><td>:</td>
    <td align="left"><asp:DropDownList ID="ddlDesig" runat="server"></asp:DropDownList></td>
</tr>
<tr><td align="right">Name</td><td>:</td><td align="left"><input type="text" id="txtName" /></td></tr>
<tr class="al"><td align="right">Salary</td><td>:</td><td align="left"><input type="text" id="txtSalary" /></td></tr>
<tr class="al"><td align="right">Ref.No</td><td>:</td><td align="left"><input type="text" id="txtRefNo" /></td></tr>
<tr class="al"><td align="right">Interview Date</td><td>:</td><td align="left"><input type="text" id="txtInterviewDate" class="datePicker" /></td></tr>
<tr class="al"><td align="right">Gender</td><td>:</td><td align="left"><select id="ddlGender"><option value="M">Male</option><option value="F">Female</option></select></td></tr>
<tr class="al"><td align="right">Address</td><td>:</td><td align="left"><textarea id="txtAddress" rows="3" cols="30"></textarea></td></tr>
<tr><td colspan="3" align="center"><span class="style2" id="_msg"></span><br />
    <input type="button" class="buttonStyle" value="Show" onclick="_onShowClick()" />
    <input type="button" class="buttonStyle al" value="Appointment Order" onclick="_onOrderClick()" /></td></tr>
</table>
<div id="divReport"></div>
</asp:Content>
