<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true"
    CodeFile="LeaveRules.aspx.cs" Inherits="LeaveRules" EnableSessionState="True" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
</asp:Content>
