<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true"
    CodeBehind="rptadditionalworkload.aspx.cs" Inherits="Employee_rptadditionalworkload" Title="Untitled Page" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">

<script language="javascript" type="text/javascript">
var _ddldept;
function _onBodyLoad()
{
    _ddldept=$("#<%= ddlDept.ClientID %>");
    _fillEmployees(_ddldept[0]);
}

function _fillEmployees(ddl)
{
    _onClear();
    Employee_rptadditionalworkload.FillEmployees(parseInt(ddl.value), function (response) {
        $("#divEmployees").html(response.value);
        ResizeIFrame();
    });
}

function _onClear()
{
    $("#divReport").html("");
    ResizeIFrame();
}

// The report of the employee chosen in the list, or else of the department chosen (of every department for -All-).
function _onShowClick()
{
    var _employee = $("#lstEmployees option:selected"), _response;
    if (_employee.length > 0)
    {
        var _department = _ddldept.find("option[value='" + _employee.attr("title") + "']").text();
        _response = Employee_rptadditionalworkload.ShowEmployeeLoad(parseInt(_employee.val()), _employee.text().replace(/^.* - /, ""), _department);
    }
    else
    {
        var _options = _ddldept.val() == "0" ? _ddldept.find("option:gt(0)") : _ddldept.find("option:selected"), _ids = [], _names = [];
        _options.each(function () { _ids.push(parseInt(this.value)); _names.push($(this).text()); });
        _response = Employee_rptadditionalworkload.ShowDepartmentLoad(_ids, _names);
    }
    $("#divReport").html(_response.error ? _response.error.Message : _response.value);
    ResizeIFrame();
}
</script>
<br />
<center>
<table style="width:800px;">
<tr><td align="center" class="gvHeaderStyle" colspan="2">Additional Work Load Report</td></tr>
<tr><td style="width:20%">Department</td><td><asp:DropDownList ID="ddlDept" runat="server"></asp:DropDownList></td></tr>
<tr><td>Employee</td><td><div id="divEmployees"></div></td></tr>
<tr><td colspan="2" align="center"><input type="button" class="buttonStyle" value="Show" onclick="_onShowClick()" /></td></tr>
</table>
<div id="divReport"></div>
</center>
</asp:Content>
