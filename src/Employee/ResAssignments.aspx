<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true"
    CodeBehind="ResAssignments.aspx.cs" Inherits="Employee_ResAssignments" Title="Untitled Page" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">

<script type="text/javascript">
 var _aid = 0, _eid = 0;

 function _onBodyLoad()
 {
     $("#divNewResponse").hide();
     Employee_ResAssignments.showAssignments(function (response) {
         $("#divAssignments").html(response.value);
         ResizeIFrame();
     });
 }

 function showResponses(aid, eid)
 {
     _aid = aid;
     _eid = eid;
     $("#divNewResponse").hide();
     Employee_ResAssignments.showResponses(aid, eid, function (response) {
         $("#divResponses").html(response.value);
         ResizeIFrame();
     });
 }

 // The assignment's attachment comes from the download of the assignor's page; a response's files, named in the clicked cell, lie under Responses/.
 function downloadAttachments(id)
 {
     var _cell = window.event ? window.event.target : null;
     if (_cell == null || $(_cell).closest("#tblResponses").length == 0)
     {
         $("#ifrDownload").attr("src", "../ajax/Employee_ManAssignments,CAP.ashx?m=download&args=" + encodeURIComponent("[" + id + "]"));
         return;
     }
     $.each($(_cell).text().split(","), function (i, name) {
         name = $.trim(name);
         if (name != "" && name != "No Attachments")
             $("<iframe style='display:none'></iframe>").attr("src", "Responses/" + encodeURIComponent(name)).appendTo("body");
     });
 }

 function onDownloadLoad(frame)
 {
     if (/"value":"error"/.test($(frame.contentWindow.document.body).text()))
         alert("The assignment has no attachment.");
 }

 function newResponse()
 {
     $("#txtResponse").val("");
     $("#spnFiles").html("");
     $("#divNewResponse").show();
     ResizeIFrame();
 }

 // Upload posts the page into a hidden frame, so that what is typed here stays.
 function onUploadClick()
 {
     var _file = $("#<%= fuAttachment.ClientID %>").val();
     if (_file == "")
         return false;
     _uploading = _file.split(/[\\\/]/).pop();
     document.forms[0].target = "ifrUpload";
     setTimeout(function () { document.forms[0].target = ""; }, 0);
     return true;
 }

 var _uploading = "";
 function onUploadLoad()
 {
     if (_uploading == "")
         return;
     $("#spnFiles").append(_uploading + " ");
     $("#<%= fuAttachment.ClientID %>").val("");
     _uploading = "";
 }

 function saveNewResponse()
 {
     var _text = $.trim($("#txtResponse").val());
     if (_text == "")
     {
         alert("Write the response.");
         return;
     }
     var _result = Employee_ResAssignments.saveResponse(_aid, _text);
     if (_result.error)
         alert(_result.error.Message);
     showResponses(_aid, _eid);
 }
</script>
<br />
<center>
<table style="width:800px;">
<tr><td align="center" class="gvHeaderStyle">Assignments given to me</td></tr>
<tr><td><div id="divAssignments"></div></td></tr>
<tr><td><div id="divResponses"></div></td></tr>
</table>
<div id="divNewResponse">
<table>
<tr><td>Response :</td><td><textarea id="txtResponse" rows="4" cols="50"></textarea></td></tr>
<tr><td>Attachment :</td><td><asp:FileUpload ID="fuAttachment" runat="server" />
    <asp:Button ID="btnUpload" runat="server" Text="Upload" CssClass="buttonStyle" OnClick="btnUpload_Click" OnClientClick="return onUploadClick();" />
    <span id="spnFiles"></span></td></tr>
<tr><td colspan="2" align="center"><input type="button" value="Save" class="buttonStyle" onclick="saveNewResponse()" />
    <input type="button" value="Cancel" class="buttonStyle" onclick="$('#divNewResponse').hide()" /></td></tr>
</table>
</div>
</center>
<iframe id="ifrDownload" style="display:none" onload="onDownloadLoad(this)"></iframe>
<iframe id="ifrUpload" name="ifrUpload" style="display:none" onload="onUploadLoad()"></iframe>
</asp:Content>
