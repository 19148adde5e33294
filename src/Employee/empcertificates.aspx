<%@ Page Title="Untitled Page" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeBehind="empcertificates.aspx.cs" Inherits="Employee_empcertificates" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="Server">
<script language="javascript" type="text/javascript">
var _type;
function _onBodyLoad()
{
    GetPermissions();
    _type = $("#<%= hdnType.ClientID %>").val();
    _type = { IP: "SY", EC: "SC" }[_type] || _type;
    $("#tblFields tr, #btnPdf").not("." + (_type || "none")).hide();
    $(".datePicker").datepicker({ dateFormat: "dd/mm/yy" });
}
function _fillEmployees(ddl)
{
    $("#divReport").html("");
    $("#divEmployees").html("");
    if (ddl.selectedIndex == 0) return;
    Employee_empcertificates.ShowEmployees(ddl.value, function (response)
    {
        $("#divEmployees").html(response.value);
        if (_type == "RC" || _type == "SY")
        {
            $("#tblEmployees tr:first").append("<td>Father's Name</td>");
            $("#tblEmployees tr:gt(0)").append("<td><input type='text' /></td>");
        }
        ResizeIFrame();
    });
}
function openMulDate(ddl)
{
    _fillEmployees(ddl);
}
// The department's name and the checked employees: ids, names, designations, dates of joining, genders, fathers' names.
function _selected()
{
    var ddl = document.getElementById('<%= ddlDept.ClientID %>');
    var s = { dept: ddl.options[ddl.selectedIndex].text, ids: [], names: [], desigs: [], dojs: [], genders: [], fathers: [] };
    $("#tblEmployees tr:gt(0)").each(function ()
    {
        if (!$(this.cells[1]).find(":checkbox")[0].checked) return;
        s.ids.push(parseInt(this.cells[2].title));
        s.names.push($(this.cells[3]).text());
        s.genders.push(this.cells[3].title);
        s.desigs.push($(this.cells[4]).text());
        s.dojs.push(this.cells[4].title);
        s.fathers.push($(this.cells[5]).find("input").val() || "");
    });
    if (s.ids.length == 0)
    {
        $("#_msg").html("Select Employees ?");
        return null;
    }
    $("#_msg").html("");
    return s;
}
function _onShowClick()
{
    var s = _selected();
    if (s == null) return;
    var _show = function (response) { $("#divReport").html(response.value); ResizeIFrame(); };
    var c = Employee_empcertificates;
    if (_type == "ND")
    {
        var depts = [];
        $("#<%= ddlDept.ClientID %> option:gt(0)").each(function () { depts.push($(this).text()); });
        c.GenerateNoDues(s.dept, s.names, s.desigs, depts, _show);
    }
    else if (_type == "RC")
        c.GenerateReleiving(s.dept, s.names, s.desigs, s.dojs, s.genders, $("#txtConduct").val(), $("#txtPurpose").val(), $("#txtRemarks").val(), $("#txtRegDate").val(), _show);
    else if (_type == "SY")
        c.GenerateSalaryCertificate(s.dept, s.ids.join(",") + ",", s.ids, s.names, s.desigs, s.dojs, s.genders, $("#txtPurpose").val(), _show);
    else
        c.GenerateNoObjection(s.dept, s.names, s.desigs, s.dojs, s.genders, $("#txtConduct").val(), $("#txtPurpose").val(), $("#txtRemarks").val(), _type, _show);
}
function _onPdfClick()
{
    var s = _selected();
    if (s == null) return;
    var c = Employee_empcertificates;
    if (_type == "RC")
        c.GenerateRelievingLetter(s.dept, s.names, s.desigs, s.dojs, s.genders, s.fathers, $("#txtConduct").val(), $("#txtRegDate").val(), ShowPdf);
    else if (_type == "SY")
        c.GenerateSalaryCertificate(s.dept, s.names, s.desigs, s.dojs, s.genders, s.fathers, $("#txtSalary").val(), $("#txtPurpose").val(), ShowPdf);
    else
        c.GenerateServiceCertificate(s.dept, s.names, s.desigs, s.dojs, $("#txtPurpose").val(), ShowPdf);
}
</script>
    <center>
        <table cellspacing="0" cellpadding="0" width="100%">
            <tr class="pageHeading">
                <td>
                <asp:Label ID="lblHead" runat="server"></asp:Label></td>
            </tr>
            <tr>
                <td>
                    &nbsp;</td>
            </tr>
            <tr>
                <td>
                    <asp:DropDownList ID="ddlDept" runat="server">
                        </asp:DropDownList>
                        <asp:HiddenField ID="hdnType" runat="server" /></td>
            </tr>
            <tr>
                <td align="center"><div id="divEmployees"></div></td>
            </tr>
            <tr>
                <td align="center">
                    <table id="tblFields">
                        <tr class="NO SC SL RC"><td>Conduct</td><td><input type="text" id="txtConduct" value="good" /></td></tr>
                        <tr class="NO SC SL RC SY"><td>Purpose</td><td><input type="text" id="txtPurpose" /></td></tr>
                        <tr class="NO SC SL RC"><td>Remarks</td><td><input type="text" id="txtRemarks" /></td></tr>
                        <tr class="RC"><td>Resignation Date</td><td><input type="text" id="txtRegDate" class="datePicker" /></td></tr>
                        <tr class="SY"><td>Salary</td><td><input type="text" id="txtSalary" /></td></tr>
                        <tr class="ND NO SC SL RC SY"><td colspan="2" align="center"><span class="style2" id="_msg"></span><br />
                            <input type="button" class="buttonStyle" value="Show" onclick="_onShowClick()" />
                            <input type="button" id="btnPdf" class="buttonStyle SC RC SY" value="PDF" onclick="_onPdfClick()" /></td></tr>
                    </table>
                </td>
            </tr>
            <tr>
                <td><div id="divReport"></div></td>
            </tr>
        </table>
    </center>
 
</asp:Content>
