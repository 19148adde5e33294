<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true"
    CodeBehind="staffvscourse.aspx.cs" Inherits="Employee_staffvscourse" Title="Untitled Page" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">

<script type="text/javascript">
 var _ddlDept, _ddlCourse;

 function _onBodyLoad()
 {
     GetPermissions();
     _ddlDept = $("#<%= ddlDept.ClientID %>");
     _ddlCourse = $("#<%= ddlCourse.ClientID %>");
     StaffByDeptandCourseOnLoad();
 }

 // Assign courses: the department's staff, the course's branches and semesters, Save.
 function _fillEmployees()
 {
     $("#divDetails").html("");
     if (_ddlDept.val() == "0")
     {
         $("#divStaff").html("");
         return;
     }
     Employee_staffvscourse.FillEmployees(_ddlDept.val(), function (response) {
         $("#divStaff").html(response.value);
         ResizeIFrame();
     });
 }

 function _fillSemesters()
 {
     $("#divBranches").html("");
     $("#divSemesters").html("");
     if (_ddlCourse.val() == "0")
         return;
     Employee_staffvscourse.FillBranchesAndSemesters(_ddlCourse.val(), aduserallowadd, function (response) {
         var _parts = response.value.split("~");
         $("#divBranches").html(_parts[0]);
         $("#divSemesters").html(_parts[1]);
         ResizeIFrame();
     });
 }

 function _checkedTitles(tableId)
 {
     var _ids = [];
     $("#" + tableId + " tr:gt(0) :checkbox:checked").each(function () { _ids.push(parseInt(this.title)); });
     return _ids;
 }

 function _onSaveClick()
 {
     var _staff = _checkedTitles("tblStaff"), _branches = _checkedTitles("tblBranches"), _semesters = _checkedTitles("tblSemesters");
     if (_staff.length == 0 || _semesters.length == 0 || ($("#tblBranches").length > 0 && _branches.length == 0))
     {
         alert("Check the staff, the branches and the semesters.");
         return;
     }
     var _result = Employee_staffvscourse.SaveAssignedCourses(_staff, parseInt(_ddlCourse.val()), _branches, _semesters);
     alert(_result.error ? _result.error.Message : _result.value);
     _clearData();
 }

 function _clearData()
 {
     $("#divStaff :checkbox, #divBranches :checkbox, #divSemesters :checkbox").attr("checked", false);
     $("#divDetails").html("");
 }

 function _showDetails(employeeId)
 {
     Employee_staffvscourse.ShowAssignedCourses(employeeId, aduserallowdelete, function (response) {
         $("#divDetails").html(response.value == "" ? "<span class='style24'>No courses are assigned.</span>" : response.value);
         ResizeIFrame();
     });
 }

 function _onDeleteClick(serialNo, employeeId)
 {
     var _serials = [];
     if (serialNo != null)
         _serials.push(serialNo);
     else
         $("#tblstaffcourses tr:gt(0) :checkbox:checked").each(function () { _serials.push(parseInt(this.value)); });
     if (_serials.length == 0 || !confirm("Delete the assigned courses?"))
         return;
     Employee_staffvscourse.DeleteAssignedCourse(_serials);
     _showDetails(employeeId);
 }

 // Staff by department and course: the department's staff and those teaching the course, unless the department does not offer it.
 function StaffByDeptandCourseOnLoad()
 {
     $("#divDeptStaff").html("");
     $("#divCourseStaff").html("");
 }

 function BindCourseStaff()
 {
     StaffByDeptandCourseOnLoad();
     if (_ddlCourse.val() == "0")
     {
         alert("Select the course.");
         return;
     }
     var _response = Employee_staffvscourse.GetStaffByDeptCourseDetails(_ddlDept.val(), parseInt(_ddlCourse.val())), _result = _response.value;
     if (_response.error)
     {
         alert(_response.error.Message);
         return;
     }
     if (_result == "0")
     {
         $("#divDeptStaff").html($("<span class='style24'/>").text(_ddlDept.find("option:selected").text() + " does not offer " + _ddlCourse.find("option:selected").text() + "."));
         return;
     }
     var _parts = _result.split("|||");
     $("#divDeptStaff").html(_parts[0]);
     $("#dtStaff tr").show();
     $("#divCourseStaff").html(_parts[1]);
     ResizeIFrame();
 }
</script>
<br />
<center>
<table style="width:900px;">
<tr><td align="center" class="gvHeaderStyle" colspan="5">Courses Taught by Staff</td></tr>
<tr>
<td>Department</td><td><asp:DropDownList ID="ddlDept" runat="server" Width="200px"></asp:DropDownList></td>
<td>Course</td><td><asp:DropDownList ID="ddlCourse" runat="server" Width="150px"></asp:DropDownList></td>
<td><input type="button" class="buttonStyle" value="Staff by Department and Course" onclick="BindCourseStaff()" /></td>
</tr>
</table>
<table style="width:900px;">
<tr valign="top">
<td style="width:45%"><div id="divStaff"></div></td>
<td style="width:25%"><div id="divBranches"></div></td>
<td><div id="divSemesters"></div></td>
</tr>
<tr><td colspan="3"><div id="divDetails"></div></td></tr>
<tr valign="top"><td><div id="divDeptStaff"></div></td><td colspan="2"><div id="divCourseStaff"></div></td></tr>
</table>
</center>
</asp:Content>
