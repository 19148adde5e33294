<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true"
    CodeBehind="attendancereports.aspx.cs" Inherits="Employee_attendancereports" Title="Untitled Page" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">

<script language="javascript" type="text/javascript">
var _ctlDept, _ctlType;
function _onBodyLoad()
{
    GetPermissions();
    _ctlDept = document.getElementById('<%= ddlDepartment.ClientID %>');
    _ctlType = document.getElementById('<%= hdnType.ClientID %>');
    $("#txtFromDate, #txtToDate").datepicker({ dateFormat: "dd/mm/yy", onSelect: function () { _refreshReport(); } });
    if (_ctlType.value != "LR")
        $("#trLeaveType").hide();
    _fillEmployees();
}
function _fillEmployees()
{
    $("#divEmployee").html("");
    _refreshReport();
    Employee_attendancereports.FillEmployees(_ctlDept.value, function (response)
    {
        $("#divEmployee").html(response.value);
    });
}
function _refreshReport()
{
    $("#divReport").html("");
    $("#spnMsg").html("");
    ResizeIFrame();
}
function _showReport()
{
    var _from = $("#txtFromDate").val(), _to = $("#txtToDate").val();
    if (_from == "" || _to == "")
    {
        $("#spnMsg").html("Pick From and To Dates ?");
        return;
    }
    _refreshReport();
    var _dept = _ctlDept.value, _emp = 0, _name = "", _deptIds = [], _deptNames = [];
    var _ctlEmp = document.getElementById('ddlEmployee');
    if (_ctlEmp && _ctlEmp.value != "0")
    {
        _emp = _ctlEmp.value;
        _name = _ctlEmp.options[_ctlEmp.selectedIndex].text;
    }
    for (var i = 1; i < _ctlDept.options.length; i++)
        if (_dept == 0 || _ctlDept.options[i].value == _dept)
        {
            _deptIds.push(_ctlDept.options[i].value);
            _deptNames.push(_ctlDept.options[i].text);
        }
    var _show = function (response) { $("#divReport").html(response.value); ResizeIFrame(); };
    var _error = function (error) { $("#spnMsg").html(error.Message); };
    switch (_ctlType.value)
    {
        case "LI": Employee_attendancereports.ShowLateInReportAll(_from, _to, _dept, _emp, _name, _show, _error); break;
        case "EO": Employee_attendancereports.ShowEarlyOutReportAll(_from, _to, _dept, _emp, _name, _show, _error); break;
        case "AM": Employee_attendancereports.ShowStaffAttendanceMusterAll(_from, _to, _dept, _emp, _name, _deptIds, _deptNames, _show, _error); break;
        case "AR": Employee_attendancereports.ShowAllRegister(_from, _to, _dept, _emp, _name, _show, _error); break;
        case "LR": Employee_attendancereports.ShowLeaveregisterAll(_from, _to, _dept, _emp, _name, document.getElementById('<%= ddlleavetype.ClientID %>').value, _deptIds, _deptNames, _show, _error); break;
        case "PR": Employee_attendancereports.ShowPermissionregisterAll(_from, _to, _dept, _emp, _name, _deptIds, _deptNames, _show, _error); break;
        case "AB": Employee_attendancereports.ShowAbsentees(_emp, _dept, _deptIds, _deptNames, _from, _to, _name, _show, _error); break;
        case "NP": Employee_attendancereports.ShowNotPunchesStaff(_from, _to, _deptIds, _deptNames, _emp, _show, _error); break;
    }
}
</script>
<br />
    <table width="60%" class="formStyle">
        <tr>
            <td class="style25" align="center" colspan="2">
                <asp:Label ID="lblHead" runat="server" Width="100%"></asp:Label></td>
        </tr>
        <tr>
            <td style="width: 20%">From</td>
            <td><input type="text" id="txtFromDate" class="textbox_date" readonly="readonly" />
                To <input type="text" id="txtToDate" class="textbox_date" readonly="readonly" /></td>
        </tr>
        <tr>
            <td>Department</td>
            <td><asp:DropDownList ID="ddlDepartment" runat="server" Width="50%"></asp:DropDownList></td>
        </tr>
        <tr>
            <td>Employee</td>
            <td><div id="divEmployee"></div></td>
        </tr>
        <tr id="trLeaveType">
            <td>Leave Type</td>
            <td><asp:DropDownList ID="ddlleavetype" runat="server"></asp:DropDownList></td>
        </tr>
        <tr>
            <td colspan="2" align="center">
                <input type="button" value="Show" class="buttonStyle" onclick="_showReport()" />
                <span class="style24" id="spnMsg"></span>
            </td>
        </tr>
    </table>
    <div id="divReport"></div>
    <asp:HiddenField ID="hdnType" runat="server" />
</asp:Content>
