<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true"
    CodeBehind="ManAssignments.aspx.cs" Inherits="Employee_ManAssignments" Title="Untitled Page" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">

<script type="text/javascript">
 var _aid = 0, _ecode = "";

 function _onBodyLoad()
 {
     hidecontrols();
     showAllAssignments();
 }

 function _showResult(result)
 {
     $("#spnMessage").html(result.error ? result.error.Message : result.value);
 }

 function showAllAssignments()
 {
     Employee_ManAssignments.showAllAssignments(function (response) {
         $("#divAssignments").html(response.value);
         ResizeIFrame();
     });
 }

 function onCBClick()
 {
     $("#tblAssignments :checkbox").attr("checked", $("#chk_").attr("checked"));
 }

 function deleteAssignments()
 {
     var _ids = [];
     $("#tblAssignments :checkbox:checked").not("#chk_").each(function () { _ids.push(this.name); });
     if (_ids.length == 0 || !confirm("Delete the checked assignments?"))
         return;
     _showResult(Employee_ManAssignments.deleteAssignments(_ids));
     $("#divStaff").html("");
     $("#divResponses").html("");
     hidecontrols();
     showAllAssignments();
 }

 function showAssignedStaff(aid)
 {
     _aid = aid;
     $("#divResponses").html("");
     hidecontrols();
     Employee_ManAssignments.showAssignedStaff(aid, function (response) {
         $("#divStaff").html(response.value);
         ResizeIFrame();
     });
 }

 function deleteStaff(aid)
 {
     var _codes = [];
     $("#tblDetails :checkbox[id^='chb_']:checked").each(function () { _codes.push($.trim(this.title)); });
     if (_codes.length == 0 || !confirm("Take the checked staff off this assignment?"))
         return;
     _showResult(Employee_ManAssignments.deleteStaff(_codes, aid));
     showAssignedStaff(aid);
 }

 function changeStatus(aid)
 {
     var _codes = [];
     $("#tblDetails :checkbox[id^='chk3_']:checked").each(function () { _codes.push(this.name); });
     if (_codes.length == 0)
         return;
     _showResult(Employee_ManAssignments.changeStatus(_codes, aid));
     showAssignedStaff(aid);
 }

 function showStaffResponses(aid, ecode)
 {
     _aid = aid;
     _ecode = ecode;
     hidecontrols();
     Employee_ManAssignments.showResponses(aid, ecode, function (response) {
         $("#divResponses").html(response.value);
         ResizeIFrame();
     });
 }

 // The assignment's attachment comes as a download into a hidden frame; the frame shows the answer when there is none.
 function attachmentsDownload(aid)
 {
     $("#ifrDownload").attr("src", "../ajax/Employee_ManAssignments,CAP.ashx?m=download&args=" + encodeURIComponent("[" + aid + "]"));
 }

 function onDownloadLoad(frame)
 {
     if (/"value":"error"/.test($(frame.contentWindow.document.body).text()))
         alert("The assignment has no attachment.");
 }

 // A response's files, named in the clicked cell, lie under Responses/.
 function downloadAttachments(rid)
 {
     var _names = window.event ? $(window.event.target).text().split(",") : [];
     $.each(_names, function (i, name) {
         name = $.trim(name);
         if (name != "" && name != "No Attachments")
             $("<iframe style='display:none'></iframe>").attr("src", "Responses/" + encodeURIComponent(name)).appendTo("body");
     });
 }

 function hidecontrols()
 {
     $("#<%= txtRemarks.ClientID %>").hide();
     $("#spn1").hide();
     $("#btnRemarks").hide();
 }
 
 function showcontrols()
 {
     $("#<%= txtRemarks.ClientID %>").show();
     $("#spn1").show();
     $("#btnRemarks").show();
     ResizeIFrame();
 }
 
 function addRemarks()
 {
   showcontrols();
   
 }
 function saveRemarks()
 {
   var _remarks = $("#<%= txtRemarks.ClientID %>").val();
   if ($.trim(_remarks) == "")
   {
       alert("Enter the remarks.");
       return;
   }
   _showResult(Employee_ManAssignments.saveRemarks(_aid, _ecode, _remarks));
   $("#<%= txtRemarks.ClientID %>").val("");
   showStaffResponses(_aid, _ecode);
 }
</script>
<br />
<center>
<table style="width:800px;">
<tr><td align="center" class="gvHeaderStyle">My Assignments</td></tr>
<tr><td><span id="spnMessage" class="style24"></span></td></tr>
<tr><td><div id="divAssignments"></div></td></tr>
<tr><td><div id="divStaff"></div></td></tr>
<tr><td><div id="divResponses"></div></td></tr>
</table>
<table>
<tr>
<td><span id="spn1">Remarks :</span></td>
<td><asp:TextBox ID="txtRemarks" runat="server" TextMode="MultiLine" style="width:250px;height:50px; margin-left: 0px;" Width="234px"></asp:TextBox></td>
</tr>
<tr align = 'center'><td colspan = '2' align = 'center'>&nbsp; <input type = 'button' id = 'btnRemarks' value = 'Save Remarks' class ="buttonStyle" onclick = 'saveRemarks()' /></td></tr>
</table>

</center>
<iframe id="ifrDownload" style="display:none" onload="onDownloadLoad(this)"></iframe>
</asp:Content>
