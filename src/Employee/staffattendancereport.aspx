<%@ Page Title="" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeFile="~/Employee/staffattendancereport.aspx.cs" Inherits="staffattendancereport" Debug="true" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
     <center>
       <table width="98%" cellspacing="1" cellpadding="1">
            <tr>
                <td colspan="3" class="pageHeading">
                    Staff Attendance Report
                </td>
            </tr>               
            <tr>
                <td>                
                    Department &nbsp;&nbsp;&nbsp;<asp:DropDownList ID="ddlDepartment" runat="server">
                    </asp:DropDownList>
                </td>
           </tr>
   </center>
</asp:Content>
