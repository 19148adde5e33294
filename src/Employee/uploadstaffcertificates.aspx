<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="uploadstaffcertificates.aspx.cs"
    Inherits="Employee_uploadstaffcertificates" Title="" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">
    <table align="center">
        <tr>
            <td align="center" class="capHeadStyle">
                Staff Certificates Verification
            </td>
        </tr>
        <tr>
            <td align="center">
                <iframe height="600" width="1000" scrolling="auto" frameborder="0" src="StaffcertificateslistFrame.aspx">
                
                </iframe>
            </td>
        </tr>
    </table>
</asp:Content>
