<%@ Page Title="Untitled Page" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" EnableSessionState ="True"
 CodeBehind="AssignmentsReports.aspx.cs" Inherits="Employee_AssignmentsReports" %>



<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">

<script src = "../Scripts/jquery.js" type = "text/javascript"></script>
<script type = "text/javascript">
 function OnBodyLoad()
 {
   $("#divReport").empty();
   ResizeIFrame();
 }

 function showDepartment()
 {
   $("#divReport").empty();
   $("#<%=ddlDepartments  .ClientID%>").show();
   $("#<%=ddlEmployees.ClientID%>").show();
   $("#spn3").show();
   $("#spn4").show();
 }

 function hideDepartment()
 {
     $("#divReport").empty();
     $("#<%=ddlDepartments.ClientID%>").hide();
     $("#<%=ddlEmployees.ClientID%>").hide();
 }

function fillStaff()
{
    try
    {
        if ($("#<%=ddlDepartments.ClientID%>").val() > 0) {
            $("#<%=ddlEmployees.ClientID%>").find("option:gt(0)").remove();
            var result = Employee_AssignmentsReports.fillStaff($("#<%=ddlDepartments.ClientID%>").val());
            var dtemployees = result.value;
            if (dtemployees.Rows.length > 0) {
                for (var i = 0; i < dtemployees.Rows.length; i++)
                    $("#<%=ddlEmployees.ClientID%>").append($('<option/>').val(dtemployees.Rows[i].EmployeeId).text(dtemployees.Rows[i].EName));
            }
            else {
                $("#<%=ddlEmployees.ClientID%>").append($('<option/>').val(0).text('---'));
            }
        }
    }
    catch(e)
    {
        alert(e.description);
    }
}

function showReport()
{
    try
    {
        if ($("#<%=ddlDepartments.ClientID%>").val() == 0) {
            alert("Please select any department.");
            return false;
        }
        else {
            var result = Employee_AssignmentsReports.showAssignmentsReport($("#<%=ddlEmployees.ClientID%>").val(), $("#<%=ddlEmployees.ClientID%>").find("option:selected").text(),
                                            $("#<%=ddlDepartments.ClientID%>").find("option:selected").text(), $("#<%=ddlDepartments.ClientID%>").val());
            var report = result.value;
            $("#divReport").empty();
            $("#divReport").html(report);
        }
    }
    catch(e)
    {
        alert(e.message);
    }
}

</script>

<br />

<center>
<table style ="width:700px;">
<tr><td align="center" class="gvHeaderStyle">View Assignments of Staff </td></tr>

<tr>
<td>Department :
    <asp:DropDownList ID="ddlDepartments" runat="server" 
        Width="125px">
    </asp:DropDownList>
    &nbsp;&nbsp;
    Employee :
    <asp:DropDownList ID="ddlEmployees" runat="server" 
        Width="125px">
    </asp:DropDownList></td>
</tr>

<tr>
<td colspan='2' ><input type = 'button' class ="buttonStyle" value = 'Show' onclick = 'showReport()' /></td></tr>




</table>

<div id = 'divReport' ></div>
</center>

</asp:Content>
