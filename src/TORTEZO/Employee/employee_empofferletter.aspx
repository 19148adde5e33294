<%@ Page Title="Untitled Page" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeFile="employee_empofferletter.aspx.cs" Inherits="Employee_empofferletter" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
<table>
<tr>
    <td colspan="3"><asp:Label ID="lblHead" runat="server"></asp:Label></td>
</tr>
<tr>
    <td align="right"></td><td>:</td>
    <td align="left"><asp:DropDownList ID="ddlDept" runat="server"></asp:DropDownList></td>
</tr>
<tr>
    <td align="right">Designation</td><td>:</td>
    <td align="left"><asp:DropDownList ID="ddlDesig" runat="server"></asp:DropDownList></td>
</tr>
</table>
</asp:Content>
