<%@ Page Title="Untitled Page" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeFile="~/Employee/empcertificates.aspx.cs" Inherits="Employee_empcertificates" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
    <center>
        <table cellspacing="0" cellpadding="0" width="100%">
            <tr class="pageHeading">
                <td>
                <asp:Label ID="lblHead" runat="server"></asp:Label></td>
            </tr>
            <tr>
                <td>
                    &nbsp;</td>
            </tr>
            <tr>
                <td>
                    <asp:DropDownList ID="ddlDept" runat="server">
                        </asp:DropDownList>
                        <asp:HiddenField ID="hdnType" runat="server" />
    </center>
 
</asp:Content>
