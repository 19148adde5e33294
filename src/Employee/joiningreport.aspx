<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true"
    CodeBehind="joiningreport.aspx.cs" Inherits="Employee_joiningreport" Title="Joining Report" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">

<script language="javascript" type="text/javascript">
function _onBodyLoad()
{
    GetPermissions();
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
        return [ctlDept.options[ctlDept.selectedIndex].text, ctlDesig.options[ctlDesig.selectedIndex].text];
    }
    return null;
}
function _onShowClick()
{
    var _sel = _checkFields();
    if (_sel == null) return;
    Employee_joiningreport.GenerateReport(_sel[0], _sel[1], $("#txtOrderNo").val(), $("#txtOrderDate").val(), $("#txtReportDate").val(),
        $("#txtName").val(), $("#ddlCopyTo").val(), aduserallowadd, function (response)
    {
        $("#divReport").html(response.value);
        ResizeIFrame();
    });
}
function _onPdfClick()
{
    var _sel = _checkFields();
    if (_sel == null) return;
    Employee_joiningreport.GenerateJoiningReport(_sel[0], _sel[1], $("#txtOrderDate").val(), $("#txtReportDate").val(),
        $("#txtName").val(), $("#txtFather").val(), $("#ddlGender").val(), $("#txtAddress").val(), ShowPdf);
}
</script>
<br />
    <table width="60%" align="center">
        <tr>
            <td align="center" colspan="2"><b><span style="color:#7f9db9">Joining Report</span></b><br />
                <span class="style2" id="_msg"></span></td>
        </tr>
        <tr><td>Department</td><td><asp:DropDownList ID="ddlDept" runat="server"></asp:DropDownList></td></tr>
        <tr><td>Designation</td><td><asp:DropDownList ID="ddlDesig" runat="server"></asp:DropDownList></td></tr>
        <tr><td>Appointment Order No.</td><td><input type="text" id="txtOrderNo" /></td></tr>
        <tr><td>Order Date</td><td><input type="text" id="txtOrderDate" class="datePicker" /></td></tr>
        <tr><td>Reporting Date</td><td><input type="text" id="txtReportDate" class="datePicker" /></td></tr>
        <tr><td>Name</td><td><input type="text" id="txtName" /></td></tr>
        <tr><td>Father's Name</td><td><input type="text" id="txtFather" /></td></tr>
        <tr><td>Gender</td><td><select id="ddlGender"><option value="M">Male</option><option value="F">Female</option></select></td></tr>
        <tr><td>Address</td><td><textarea id="txtAddress" rows="3" cols="30"></textarea></td></tr>
        <tr><td>Copy To</td><td><select id="ddlCopyTo"><option value="P">Principal</option><option value="S">Secretary</option><option value="B">Both</option></select></td></tr>
        <tr>
            <td align="center" colspan="2">
                <input type="button" class="buttonStyle" value="Show" onclick="_onShowClick()" />
                <input type="button" class="buttonStyle" value="PDF" onclick="_onPdfClick()" />
            </td>
        </tr>
    </table>
    <div id="divReport"></div>
</asp:Content>
