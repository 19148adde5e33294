<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeFile="EmployeeLeavesReport.aspx.cs" Inherits="Employee_EmployeeLeavesReport"
 %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">
    <script type="text/javascript">
        var objddlYear=document.getElementById("<%=ddlYear.ClientID%>");
        var objddlMonth=document.getElementById("<%=ddlMonth.ClientID%>");
    </script>
    <table border="0" cellspacing="0" cellpadding="1" align="center">
        <tr>
            <td height="38" align="center">
                &nbsp;Year
                <asp:DropDownList ID="ddlYear" Width="45%" runat="server">
                </asp:DropDownList>&nbsp;<asp:DropDownList ID="ddlMonth" Width="45%" runat="server">
                    <asp:ListItem Text="Month" Value="-1" />
                </asp:DropDownList>
                &nbsp;
            </td>
        </tr>
    </table>
    <div id="divLeaveReport">
    </div>
</asp:Content>
