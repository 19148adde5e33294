<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="EmployeeEdit.aspx.cs" Inherits="EmployeeEdit" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
<script language="javascript" type="text/javascript">
function _onBodyLoad()
{
}
</script>
<asp:Label ID="lblErr" runat="server" CssClass="style24"></asp:Label>
</asp:Content>
