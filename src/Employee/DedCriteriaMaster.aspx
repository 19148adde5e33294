<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true"
    CodeBehind="DedCriteriaMaster.aspx.cs" Inherits="Employee_PFMaster" Title="Deduction Criteria" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">

<script language="javascript" type="text/javascript">
function PFMasterOnLoad()
{
    GetPermissions();
    _clearForm();
    $("#divSlabs").attr("innerHTML","");
}
function _clearForm()
{
    $("#hdnMode").val("I");
    $("#hdnId").val("0");
    $("#txtFrom,#txtTo,#txtAmount,#txtPercent").val("");
    $("#btnSave").val("Save");
}
function loadTable()
{
    _clearForm();
    var _dedId = $("#" + '<%= ddlDeductionHead.ClientID %>').val();
    if(_dedId == 0)
    {
        $("#divSlabs").attr("innerHTML","");
        return false;
    }
    Employee_PFMaster.GetDedCriteriaTable(_dedId, aduserallowedit, aduserallowdelete, function(response){
        $("#divSlabs").attr("innerHTML",response.value);
        ResizeIFrame();
    });
}
function editButtClick(ctl)
{
    var _cells = ctl.parentNode.parentNode.cells;
    $("#hdnMode").val("U");
    $("#hdnId").val($(_cells[0]).text());
    $("#txtFrom").val($(_cells[1]).text());
    $("#txtTo").val($(_cells[2]).text());
    $("#txtAmount").val($(_cells[3]).text());
    $("#txtPercent").val($(_cells[4]).text());
    $("#btnSave").val("Update");
}
function delClick(id)
{
    if(!confirm("Delete this slab ?")) return false;
    Employee_PFMaster.DeleteCreteria(id, function(response){
        $("#_msg").attr("innerHTML",response.value);
        loadTable();
    });
}
function _onSaveClick()
{
    var _dedId = $("#" + '<%= ddlDeductionHead.ClientID %>').val();
    if(_dedId == 0)
    {
        $("#_msg").attr("innerHTML","Select Deduction Head ?");
        return false;
    }
    if($("#txtFrom").val() == "")
    {
        $("#_msg").attr("innerHTML","Enter Amount From ?");
        return false;
    }
    Employee_PFMaster.InsertUpdateDedCriteria($("#hdnMode").val(), $("#hdnId").val(), $("#txtFrom").val(), $("#txtTo").val(),
        $("#txtAmount").val(), $("#txtPercent").val(), _dedId, function(response){
        $("#_msg").attr("innerHTML",response.value);
        loadTable();
    });
}
</script>
<br />
    <table width="60%">
        <tr>
            <td style="background-color: White; padding: 10px" class="style13" align="center">
                <b><span style="color:#7f9db9">Deduction Criteria</span></b><br />
                <span class="style2" id="_msg"></span>
                <table width="100%" class="formStyle">
                    <tr>
                        <td style="width: 20%">Deduction Head</td>
                        <td colspan="3">
                            <asp:DropDownList ID="ddlDeductionHead" runat="server" Width="40%"></asp:DropDownList>
                        </td>
                    </tr>
                    <tr>
                        <td>Amount From</td>
                        <td><input type="text" id="txtFrom" class="textbox" /></td>
                        <td>Amount To</td>
                        <td><input type="text" id="txtTo" class="textbox" /></td>
                    </tr>
                    <tr>
                        <td>Deduction Amount</td>
                        <td><input type="text" id="txtAmount" class="textbox" /></td>
                        <td>Deduction Percent</td>
                        <td><input type="text" id="txtPercent" class="textbox" /></td>
                    </tr>
                </table>
                <input type="hidden" id="hdnMode" value="I" />
                <input type="hidden" id="hdnId" value="0" />
                <br />
                <input type="button" id="btnSave" class="buttonStyle" value="Save" onclick="_onSaveClick()" />
                <input type="button" value="Cancel" class="buttonStyle" onclick="_clearForm()" />
                <br />
                <br />
                <div id="divSlabs">
                </div>
            </td>
        </tr>
    </table>
</asp:Content>
