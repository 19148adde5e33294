<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="rptstaffleaves.aspx.cs"
    Inherits="Employee_rptstaffleaves" Title="Untitled Page" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
<table width="100%" cellpadding="0" cellspacing="0">
<tr><td align="center"><div id="divReport" runat="server"></div></td></tr>
</table>
</asp:Content>
