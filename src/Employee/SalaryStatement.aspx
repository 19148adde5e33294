<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true"
    CodeBehind="SalaryStatement.aspx.cs" Inherits="Employee_SalaryStatement" Title="Untitled Page" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">

<script language="javascript" type="text/javascript">
function SalaryStmtOnLoad()
{
    $("#" + '<%= ddlDepartment.ClientID %>').change(_fillEmployees);
    _clearPayslip();
    _fillEmployees();
}
function _fillMonths(ctl)
{
    _clearPayslip();
    var ctlMonth = document.getElementById('<%= ddlMonth.ClientID %>');
    ctlMonth.options.length = 0;
    ctlMonth.options[0] = new Option("Month", "-1");
    if(ctl.value == -1) return;
    Employee_SalaryStatement.FillMonthsByYear(ctl.value, function(response){
        var _months = response.value;
        for(var i = 0; i < _months.length; i++)
            ctlMonth.options[i + 1] = new Option(_months[i], i + 1);
    });
}
function _fillEmployees()
{
    _clearPayslip();
    var ctlEmp = document.getElementById('<%= ddlEmployees.ClientID %>');
    Employee_SalaryStatement.FillEmployees($("#ddlType").val(), $("#" + '<%= ddlDepartment.ClientID %>').val(), function(response){
        ctlEmp.options.length = 0;
        ctlEmp.options[0] = new Option("-All-", "-1");
        var _rows = response.value.Tables.length > 0 ? response.value.Tables[0].Rows : [];
        for(var i = 0; i < _rows.length; i++)
            ctlEmp.options[i + 1] = new Option(_rows[i].EmployeeName, _rows[i].EmployeeId);
    });
}
function _clearPayslip()
{
    $("#divReport").attr("innerHTML","");
    $("#_msg").attr("innerHTML","");
}
function _generateSalary()
{
    var ctlDept = document.getElementById('<%= ddlDepartment.ClientID %>');
    var ctlEmp = document.getElementById('<%= ddlEmployees.ClientID %>');
    var _year = $("#" + '<%= ddlYear.ClientID %>').val();
    var _month = $("#" + '<%= ddlMonth.ClientID %>').val();
    if(_year == -1 || _month == -1 || _month == null)
    {
        $("#_msg").attr("innerHTML","Select Month & Year ?");
        return false;
    }
    var _deptIds = [], _deptNames = [];
    for(var i = 1; i < ctlDept.options.length; i++)
    {
        _deptIds.push(ctlDept.options[i].value);
        _deptNames.push(ctlDept.options[i].text);
    }
    $("#_msg").attr("innerHTML","Please wait...");
    Employee_SalaryStatement.GenerateSalary(_year, _month, ctlDept.value, ctlDept.options[ctlDept.selectedIndex].text,
        ctlEmp.value, ctlEmp.options[ctlEmp.selectedIndex].text, $("#ddlType").val(), _deptIds.join(","), _deptNames.join(","),
        true, document.getElementById("chkRegenerate").checked, function(response){
        $("#_msg").attr("innerHTML","");
        $("#divReport").attr("innerHTML",response.value);
        ResizeIFrame();
    }, function(ex){
        $("#_msg").attr("innerHTML","Error while executing query !!!");
    });
}
</script>
<br />
    <table width="60%">
        <tr>
            <td style="background-color: White; padding: 10px" class="style13" align="center">
                <b><span style="color:#7f9db9">Salary Statement</span></b><br />
                <span class="style2" id="_msg"></span>
                <table width="100%" class="formStyle">
                    <tr>
                        <td style="width: 15%">
                            Department</td>
                        <td style="width: 35%">
                            <asp:DropDownList ID="ddlDepartment" runat="server" Width="91%">
                            </asp:DropDownList></td>
                        <td style="width: 10%;display:none" >
                            Employee</td>
                        <td style="display:none">
                            <asp:DropDownList ID="ddlEmployees" runat="server" Width="94%">
                            </asp:DropDownList></td>
                    </tr>
                    <tr>
                        <td style="width: 15%">
                            Month & Year</td>
                        <td style="width: 35%">
                            <asp:DropDownList ID="ddlYear" runat="server">
                            </asp:DropDownList>&nbsp;<asp:DropDownList ID="ddlMonth" runat="server">
                            </asp:DropDownList></td>
                    </tr>
                    <tr>
                        <td>
                            Staff</td>
                        <td>
                            <select id="ddlType" class="dropdownStyle" onchange="_fillEmployees()">
                                <option value="A">-All-</option>
                                <option value="T">Teaching</option>
                                <option value="N">Non-Teaching</option>
                            </select>
                            <input type="checkbox" id="chkRegenerate" /><label for="chkRegenerate">Regenerate</label></td>
                    </tr>
                </table>
                <br />
                <input type="button" class="buttonStyle" value="Generate" onclick="_generateSalary()" />
                <input type="button" value="Cancel" class="buttonStyle" onclick="_clearPayslip()" />
            </td>
        </tr>
    </table>
    <div id="divReport">
    </div>
</asp:Content>
