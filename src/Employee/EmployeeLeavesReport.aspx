<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="EmployeeLeavesReport.aspx.cs" Inherits="Employee_EmployeeLeavesReport"
 %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">
    <table border="0" cellspacing="0" cellpadding="1" align="center">
        <tr>
            <td height="38" align="center">
                &nbsp;Year
                <asp:DropDownList ID="ddlYear" Width="45%" runat="server">
                </asp:DropDownList>&nbsp;<asp:DropDownList ID="ddlMonth" Width="45%" runat="server" onchange="_onMonthChange()">
                    <asp:ListItem Text="Month" Value="-1" />
                </asp:DropDownList>
                &nbsp;
            </td>
        </tr>
    </table>
    <div id="divLeaveReport">
    </div>
    <script type="text/javascript">
        var objddlYear=document.getElementById("<%=ddlYear.ClientID%>");
        var objddlMonth=document.getElementById("<%=ddlMonth.ClientID%>");
        function FillMonths() {
            $("#divLeaveReport").html("");
            objddlMonth.options.length = 1;
            if (objddlYear.value != -1)
                Employee_EmployeeLeavesReport.FillMonths(parseInt(objddlYear.value), function (response) {
                    var rows = response.value.Tables[0].Rows;
                    for (var i = 1; i < rows.length; i++)
                        objddlMonth.options.add(new Option(rows[i].MonthName, rows[i].MonthValue));
                });
        }
        function _onMonthChange() {
            $("#divLeaveReport").html("");
            if (objddlMonth.value == -1)
                return;
            Employee_EmployeeLeavesReport.ShowEmployeeLeaves(parseInt(objddlMonth.value), parseInt(objddlYear.value), function (response) {
                $("#divLeaveReport").html(response.value);
                ResizeIFrame();
            });
        }
        function _value(id) {
            var v = $.trim($("#" + id).val());
            return (v.charAt(0) == "(" ? -parseFloat(v.substring(1)) : parseFloat(v)) || 0;
        }
        function _calculate(type, empId) {
            var v = function (kind) { return _value("txt" + type + kind + "_" + empId); };
            $("#txt" + type + "Closed_" + empId).val((v("Open") + v("Credit") - v("Availed")).toFixed(1));
        }
        function CalculateCl(empId) { _calculate("cl", empId); }
        function CalculateSl(empId) { _calculate("sl", empId); }
        function CalculateEl(empId) { _calculate("el", empId); }
        function _onSaveClick(_preview) {
            var ids = "", amounts = [];
            $("#tblEmployees input[id^='txtclOpen_']").each(function () {
                var empId = this.id.substring(10), values = [];
                $.each(["Open", "Credit", "Availed", "Closed"], function (i, kind) {
                    $.each(["cl", "sl", "el"], function (j, type) {
                        values.push(_value("txt" + type + kind + "_" + empId));
                    });
                });
                ids += empId + ",";
                amounts.push(values.join(","));
            });
            Employee_EmployeeLeavesReport.SaveEmployeeLeaves(parseInt(objddlMonth.value), parseInt(objddlYear.value), ids, amounts.join("|"), _preview, function (response) {
                if (response.value != "1")
                    alert(response.value);
                else if (_preview == 'Y')
                    _onPreview_Click();
                else
                    showStatusMessage('Employee leaves saved sucessfully !', false);
            }, function (error) { alert(error.Message); });
        }
        function _onPreview_Click() {
            Employee_EmployeeLeavesReport.ShowEmployeeLeavesPreview(parseInt(objddlMonth.value), parseInt(objddlYear.value), function (response) {
                $("#divLeaveReport").html(response.value);
                ResizeIFrame();
            });
        }
        function _onCancelClick() {
            $("#divLeaveReport").html("");
            objddlMonth.selectedIndex = 0;
        }
    </script>
</asp:Content>
