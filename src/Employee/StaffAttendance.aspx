<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true"
    CodeBehind="StaffAttendance.aspx.cs" Inherits="StaffAttendance" Title="Staff Attendance" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
<br />
    <table width="60%" class="formStyle">
        <tr>
            <td class="style25" align="center" colspan="2">
                Staff Attendance</td>
        </tr>
        <tr>
            <td style="width: 20%">Duty Time</td>
            <td>In <span id="spnActIn" runat="server"></span>&nbsp;&nbsp;Out <span id="spnActOut" runat="server"></span></td>
        </tr>
        <tr>
            <td>Department</td>
            <td><asp:DropDownList ID="ddlDept" runat="server"></asp:DropDownList></td>
        </tr>
        <tr>
            <td>Staff Type</td>
            <td>
                <select id="ddlEmpType" onchange="_fillEmployees()">
                    <option value="T">Teaching</option>
                    <option value="N">Non-Teaching</option>
                </select>
            </td>
        </tr>
        <tr>
            <td>Date</td>
            <td><input type="text" id="txtDate" class="textbox_date" readonly="readonly" />
                <span class="style24" id="spnMsg"></span></td>
        </tr>
        <tr>
            <td colspan="2" style="background-color: White">
                <div id="divStaff"></div>
            </td>
        </tr>
    </table>
</asp:Content>
