<%@ Page Title="" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="staffrejoin.aspx.cs" Inherits="Employee_staffrejoin" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
<script language="javascript" type="text/javascript">
    $(document).ready(function() {
        $("#txtJoinDate").datepicker({ dateFormat: "dd/mm/yy" });
    });

    function onRejoinClick()
    {
        var code = $.trim($("#txtEmpCode").val());
        var joindate = $.trim($("#txtJoinDate").val());
        if(code=="" || joindate=="")
        {
            $("#spnMsg").attr("innerHTML","Enter the employee code and the join date");
            return false;
        }
        $("#spnMsg").attr("innerHTML","");
        Employee_staffrejoin.RejoinStaff(code, joindate, onRejoinCallBack, onFailCall_Call);
    }

    function onRejoinCallBack(response)
    {
        var result = response.value;
        $("#spnMsg").attr("innerHTML", result=="SE" ? "Session expired, please sign in again" : result);
    }
</script>
<table class="formStyle" cellpadding="2" cellspacing="0">
<tr><td colspan="2" class="reportHeading1">Staff Rejoin</td></tr>
<tr><td align="right">Employee Code</td><td><input type="text" id="txtEmpCode" /></td></tr>
<tr><td align="right">Join Date</td><td><input type="text" id="txtJoinDate" class="textbox_date" /></td></tr>
<tr><td colspan="2" align="center"><input type="button" value="Rejoin" class="buttonStyle" onclick="onRejoinClick()" /></td></tr>
<tr><td colspan="2"><span id="spnMsg" class="style24"></span></td></tr>
</table>
</asp:Content>
