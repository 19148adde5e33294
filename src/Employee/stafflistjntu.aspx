<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="stafflistjntu.aspx.cs" Inherits="Employee_stafflistjntu" Title="Untitled Page" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
<script language="javascript" type="text/javascript">
    var _ddlDept;

    function _onBodyLoad()
    {
        _ddlDept = document.getElementById("<%= ddlDept.ClientID %>");
        Employee_stafflistjntu.FillFields(_ddlDept.title, function(response) { $("#divfields").attr("innerHTML", response.value); ResizeIFrame(); }, onFailCall_Call);
        fillDesignations();
    }

    function fillDesignations()
    {
        clearList();
        Employee_stafflistjntu.FillDesignations($("#ddlStaffType").val(), function(response) { $("#spnDesig").attr("innerHTML", response.value); }, onFailCall_Call);
    }

    function clearList()
    {
        $("#divreport").attr("innerHTML", "");
        ResizeIFrame();
    }

    function onStaffListShowClick()
    {
        var arrhead = new Array(), arrcol = new Array();
        $("#tbl_ped tr, #tbl_qld tr, #tbl_otd tr").each(function(index, item) {
            var checkbox = $(item.cells[0]).find(":checkbox")[0];
            if(checkbox && checkbox.checked && checkbox.value != "0")
            {
                arrcol.push(checkbox.value);
                arrhead.push($(item.cells[1]).text());
            }
        });
        if(arrcol.length == 0)
        {
            alert("Select the fields of the report");
            return false;
        }
        show_progress("divreport");
        Employee_stafflistjntu.FillStaffData(_ddlDept.value, $("#ddlDesig").val(), arrhead, arrcol, _ddlDept.title, $("#ddlStaffType").val(), onReportCallBack, onFailCall_Call);
    }

    function onShowListClick()
    {
        var arrdeptid = new Array(), arrdeptname = new Array();
        $(_ddlDept).find("option").each(function(index, item) {
            if(item.value != "0" && (_ddlDept.value == "0" || item.value == _ddlDept.value))
            {
                arrdeptid.push(item.value);
                arrdeptname.push($(item).text());
            }
        });
        show_progress("divreport");
        Employee_stafflistjntu.ShowEmployeesList(_ddlDept.value, _ddlDept.title, $("#ddlDesig").val(), arrdeptid, arrdeptname, $("#ddlStaffType").val(), onReportCallBack, onFailCall_Call);
    }

    function onReportCallBack(response)
    {
        $("#divreport").attr("innerHTML", response.value);
        ResizeIFrame();
    }
</script>
<table class="formStyle" cellpadding="2" cellspacing="0">
<tr>
    <td align="right">Department</td><td><asp:DropDownList ID="ddlDept" runat="server"></asp:DropDownList></td>
    <td align="right">Staff Type</td>
    <td><select id="ddlStaffType" onchange="fillDesignations()"><option value="A">All</option><option value="T">Teaching</option><option value="N">Non-Teaching</option></select></td>
    <td align="right">Designation</td><td><span id="spnDesig"></span></td>
    <td><input type="button" value="Staff List" class="buttonStyle" onclick="onShowListClick()" /></td>
</tr>
</table>
<div id="divfields"></div>
<div id="divreport"></div>
</asp:Content>
