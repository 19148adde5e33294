<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true"
    CodeBehind="additionalworkload.aspx.cs" Inherits="Employee_additionalworkload" Title="Untitled Page" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">

<script type="text/javascript">
 var _serialNo = 0;

 function _onBodyLoad()
 {
     $("#txtFromDate, #txtToDate").datepicker({ dateFormat: "dd/mm/yy" });
     $("#divEntry").hide();
 }

 function _fillEmployees(ddl)
 {
     $("#divWorks").html("");
     $("#divEntry").hide();
     if (ddl.value == "0")
     {
         $("#divEmployees").html("");
         return;
     }
     Employee_additionalworkload.FillEmployees(parseInt(ddl.value), function (response) {
         $("#divEmployees").html(response.value);
         ResizeIFrame();
     });
 }

 function _onStaffClick()
 {
     var _employeeId = $("#lstEmployees").val();
     $("#divEntry").hide();
     if (_employeeId == null)
         return;
     Employee_additionalworkload.FillFacultyWorkLoads(parseInt(_employeeId), function (response) {
         $("#divWorks").html(response.value);
         ResizeIFrame();
     });
 }

 function _onPeriodTypeChange()
 {
     var _annual = $("#rdoAnnual").attr("checked");
     $("#trPeriod").toggle(!_annual);
     $("#trYear").toggle(_annual);
 }

 function _showEntry(serialNo, workType, periodType, fromDate, toDate, year, name, description)
 {
     _serialNo = serialNo;
     $("#ddlWorkType").val(workType);
     $("#rdoPeriod").attr("checked", periodType == "P");
     $("#rdoAnnual").attr("checked", periodType == "A");
     $("#txtFromDate").val(fromDate);
     $("#txtToDate").val(toDate);
     $("#txtYear").val(year);
     $("#txtWorkName").val(name);
     $("#txtDescription").val(description);
     _onPeriodTypeChange();
     $("#divEntry").show();
     ResizeIFrame();
 }

 function _onNewClick()
 {
     _showEntry(0, "D", "P", "", "", "", "", "");
 }

 // sno is one more than the row's serial number, i.e. the index of the row in tblWorks.
 function _onEditClick(sno, serialNo)
 {
     var _row = $("#tblWorks")[0].rows[sno - 1];
     var _periodType = _row.cells[2].title, _period = $(_row.cells[2]).text().split("-");
     _showEntry(serialNo, _row.title, _periodType, _periodType == "P" ? _period[0] : "", _periodType == "P" ? _period[1] : "",
         _periodType == "A" ? _period[0] : "", $(_row.cells[1]).text(), _row.cells[1].title);
 }

 function _onSaveClick()
 {
     var _periodType = $("#rdoAnnual").attr("checked") ? "A" : "P";
     var _year = parseInt($("#txtYear").val(), 10);
     if ($.trim($("#txtWorkName").val()) == "" || (_periodType == "P" && ($("#txtFromDate").val() == "" || $("#txtToDate").val() == "")) || (_periodType == "A" && isNaN(_year)))
     {
         alert("Give the name of the work and its period or year.");
         return;
     }
     var _result = Employee_additionalworkload.SaveFacultyLoad(_serialNo, parseInt($("#lstEmployees").val()), $("#ddlWorkType").val(), _periodType,
         $("#txtFromDate").val(), $("#txtToDate").val(), isNaN(_year) ? 0 : _year, $("#txtWorkName").val(), $("#txtDescription").val());
     alert(_result.error ? _result.error.Message : _result.value);
     _onStaffClick();
 }

 function _onDeleteClick(serialNo)
 {
     if (!confirm("Delete this work?"))
         return;
     Employee_additionalworkload.DeleteFacultyLoad(serialNo);
     _onStaffClick();
 }
</script>
<br />
<center>
<table style="width:800px;">
<tr><td align="center" class="gvHeaderStyle" colspan="2">Additional Work Load</td></tr>
<tr><td style="width:30%">Department</td><td><asp:DropDownList ID="ddlDept" runat="server"></asp:DropDownList></td></tr>
<tr valign="top">
<td><div id="divEmployees"></div></td>
<td><div id="divWorks"></div>
<div id="divEntry">
<table class="formStyle">
<tr><td>Work related to</td><td><select id="ddlWorkType"><option value="D">Department</option><option value="C">College</option><option value="S">Society</option></select></td></tr>
<tr><td>Period</td><td><input type="radio" id="rdoPeriod" name="rdoPeriodType" onclick="_onPeriodTypeChange()" /> For a period
    <input type="radio" id="rdoAnnual" name="rdoPeriodType" onclick="_onPeriodTypeChange()" /> For a year</td></tr>
<tr id="trPeriod"><td>From</td><td><input type="text" id="txtFromDate" size="10" /> To <input type="text" id="txtToDate" size="10" /></td></tr>
<tr id="trYear"><td>Year</td><td><input type="text" id="txtYear" size="6" /></td></tr>
<tr><td>Name of the work</td><td><input type="text" id="txtWorkName" size="40" /></td></tr>
<tr><td>Description</td><td><textarea id="txtDescription" rows="3" cols="40"></textarea></td></tr>
<tr><td colspan="2" align="center"><input type="button" class="buttonStyle" value="Save" onclick="_onSaveClick()" />
    <input type="button" class="buttonStyle" value="Cancel" onclick="$('#divEntry').hide()" /></td></tr>
</table>
</div></td>
</tr>
</table>
</center>
</asp:Content>
