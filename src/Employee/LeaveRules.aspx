<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true"
    CodeBehind="LeaveRules.aspx.cs" Inherits="LeaveRules" EnableSessionState="True" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
<script language="javascript" type="text/javascript">
var _desigType = "", _editDesigId = null;
function LeaveRulesOnLoad()
{
    GetPermissions();
    LeaveRules.getLeaveTypes(function(response){
        $("#divLeaveTypes").attr("innerHTML", response.value);
    });
}
function _loadDesignations()
{
    _desigType = $("#ddlDesigType").val();
    $("#divRules").attr("innerHTML", "");
    $("#divDesignations").attr("innerHTML", "");
    OnCanClick();
    $("#btnSave,#btnCancel").attr("disabled", "disabled");
    if (_desigType == "")
        return;
    LeaveRules.LoadDesignations(_desigType, function(response){
        $("#divDesignations").attr("innerHTML", response.value);
        getleaveRuleTable();
    });
}
function getleaveRuleTable()
{
    OnCanClick();
    $("#btnSave,#btnCancel").removeAttr("disabled");
    LeaveRules.getLeavesTable(_desigType, parseInt($("#ddlDesignations").val()), aduserallowedit, aduserallowdelete, function(response){
        $("#divRules").attr("innerHTML", response.value);
        ResizeIFrame();
    });
}
function EditClick(ctl)
{
    var row = ctl.parentNode.parentNode;
    _editDesigId = $.trim(row.cells[0].innerHTML);
    $("#tblLeaveTypes :text").each(function(i){
        this.value = $.trim(row.cells[3 + i].innerHTML);
    });
    $("#spnRuleFor").attr("innerHTML", row.cells[2].innerHTML);
}
function OnSavClick(ctl)
{
    var lids = [], days = [], desigIds = [];
    $("#tblLeaveTypes tr").each(function(){
        var txt = $(this).find(":text");
        if (txt.length)
        {
            lids.push($.trim(this.cells[0].innerHTML));
            days.push(txt.val());
        }
    });
    $("#ddlDesignations option").each(function(){
        if (this.value != "0") desigIds.push(this.value);
    });
    var desigId = _editDesigId || $("#ddlDesignations").val();
    LeaveRules.InserUpdtLeave(lids, days, desigId, _desigType, desigIds, function(response){
        if (response.value == "1")
            getleaveRuleTable();
        else
            alert(response.value);
    }, function(error){
        alert(error.Message);
    });
}
function OnCanClick()
{
    _editDesigId = null;
    $("#tblLeaveTypes :text").val("0");
    $("#spnRuleFor").attr("innerHTML", "the designation chosen");
}
function OnLeaveRuleDelete(ctl)
{
    var row = ctl.parentNode.parentNode;
    if (!confirm("Delete the leave rule of " + $.trim($(row.cells[2]).text()) + " ?"))
        return;
    LeaveRules.DeleteLeaveRule(parseInt($.trim(row.cells[0].innerHTML)), function(response){
        if (response.value != "1")
            alert(response.value);
        getleaveRuleTable();
    });
}
</script>
<br />
    <table width="90%" align="center" class="formStyle">
        <tr>
            <td style="width: 15%">Staff Type</td>
            <td>
                <select id="ddlDesigType" onchange="_loadDesignations()">
                    <option value="">Select</option>
                    <option value="T">Teaching</option>
                    <option value="N">Non-Teaching</option>
                </select>
            </td>
            <td style="width: 15%">Designation</td>
            <td><div id="divDesignations"></div></td>
        </tr>
        <tr>
            <td colspan="4"><div id="divRules"></div></td>
        </tr>
        <tr>
            <td colspan="4">Days per leave type for <span id="spnRuleFor"></span>
                <div id="divLeaveTypes"></div></td>
        </tr>
    </table>
</asp:Content>
