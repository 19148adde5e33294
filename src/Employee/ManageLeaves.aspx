<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" ResponseEncoding="utf-8" CodeBehind="ManageLeaves.aspx.cs" Inherits="Employee_ManageLeaves" Title="Untitled Page" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">

    <script type="text/javascript">
        var objddlYear, objddlMonth;
        $(document).ready(function() {
            try {
                GetPermissions();
                
                setDepartmentDropDownStatus($("#<%=ddldept.ClientID%>"));

                objddlYear = document.getElementById("<%=ddlYear.ClientID%>");
                objddlMonth = document.getElementById("<%=ddlMonth.ClientID%>");
                $(objddlYear).change(FillMonths);
                $("#<%=ddlYear.ClientID%>, #<%=ddldept.ClientID%>").change(ctlChangingEvent);
            }
            catch (err) {
                alert(err.message);
            }
        });

        function _onCancelClick() {
            var url = "ManageLeaves.aspx";
            self.location.replace(url);
        }
        function FillMonths() {
            objddlMonth.options.length = 1;
            if (objddlYear.value != -1)
                Employee_ManageLeaves.FillMonths(parseInt(objddlYear.value), function (response) {
                    var rows = response.value.Tables[0].Rows;
                    for (var i = 1; i < rows.length; i++)
                        objddlMonth.options.add(new Option(rows[i].MonthName, rows[i].MonthValue));
                });
        }
        function _onPreview_Click() {
            if (objddlMonth.value == -1) { alert('Select Month ?'); return; }
            if (validateFields(null, 'ADMIN')) {
                document.getElementById("divLeaveParticulars").innerHTML = "";
                document.getElementById("divMap").style.display = 'block';
                Employee_ManageLeaves.ShowEmployeeLeavesPreview(parseInt(objddlMonth.options[objddlMonth.selectedIndex].value), parseInt(objddlYear.options[objddlYear.selectedIndex].value), ShowEmployeeLeavesPreview_Result);
            }
        }
        function ShowEmployeeLeavesPreview_Result(_result) {
            try {
                document.getElementById("divMap").innerHTML = _result;
                ResizeIFrame();
            }
            catch (err) {
                alert(err.message);
            }
        }
        function Printdiv() {
            var headstr = "<html><head><title></title></head><body>";
            var footstr = "</body>";
            var newstr = document.getElementById("divLeaveParticulars").innerHTML;
            var oldstr = document.body.innerHTML;
            document.body.innerHTML = headstr + newstr + footstr;
            window.print();
            document.body.innerHTML = oldstr;
            return false;
        }

        var _empLeaveReport;
        var _empId = 0;
        var _key = new Array;
        function _onSaveClick(_isSave) {
            var s = false;
            var empLeaveList = new Array();
            if (validateFields(null, 'ADMIN')) {
                if (document.getElementById("hdnLeaves").value != "" || _isSave != 'b') {
                    _empLeaveReport = document.getElementById('tblEmployees');
                    for (var _row = 1; _row < _empLeaveReport.rows.length; _row++) {
                        _rowlength = _empLeaveReport.rows[_row].cells.length;
                        if (_rowlength == 1) {
                            continue;
                        }
                        var empObj = new Object;
                        empObj.OL = new Array;
                        empObj.UL = new Array;
                        empObj.LIds = new Array;
                        empObj.EmpIds = new Array;
                        var objleaveTypIds = document.getElementById("hdnLeaves").value.split(',');
                        for (var j = 0; j < objleaveTypIds.length; j++) {
                            _cellIndex = 4 + j;
                            if (_empLeaveReport.rows[_row].cells[_cellIndex] != undefined) {
                                if (_empLeaveReport.rows[_row].cells[_cellIndex].innerHTML.indexOf('disabled') < 0) {
                                    _cellInnerHTML = _empLeaveReport.rows[_row].cells[_cellIndex].innerHTML;
                                    _key = _cellInnerHTML.match('id="txt_OL_([0-9]+)_(.*)"');
                                    if (_key == undefined) {
                                        continue;
                                    }
                                    if (_key.length > 0) {
                                        _ll = parseInt(_key[1]);
                                        _empId = parseInt(_key[2]);
                                        var olVal = document.getElementById('txt_OL_' + _ll + '_' + _empId);
                                        var ulVal = document.getElementById('txt_UL_' + _ll + '_' + _empId);
                                        empObj.OL[j] = olVal.value;
                                        empObj.UL[j] = ulVal.value;
                                        empObj.LIds[j] = objleaveTypIds[j];
                                        empObj.EmpIds[j] = _empId;
                                    }
                                }
                            }
                        }
                        empLeaveList.push(empObj);
                    }
                    var _year = "<%= DateTime.Now.Year %>";
                    if (document.getElementById("<%=ddlYear.ClientID%>") != null && document.getElementById("<%=ddlYear.ClientID%>").selectedIndex > 0) {
                        _year = document.getElementById("<%=ddlYear.ClientID%>").options[document.getElementById("<%=ddlYear.ClientID%>").selectedIndex].value;
                    }
                    for (var i = 0; i < empLeaveList.length; i++) {
                        s = true;
                        var _empOL1LLData = new (Function.prototype.bind.apply(_arrayConstructor, [Array].concat(empLeaveList[i].OL)))();
                        var _empUL1LLData = new (Function.prototype.bind.apply(_arrayConstructor, [Array].concat(empLeaveList[i].UL)))();
                        var _empLLData = new (Function.prototype.bind.apply(_arrayConstructor, [Array].concat(empLeaveList[i].LIds)))();
                        var _empEmpIDData = new (Function.prototype.bind.apply(_arrayConstructor, [Array].concat(empLeaveList[i].EmpIds)))();
                        var hdnDeptId = document.getElementById("<%=ddldept.ClientID %>");
                        var dept = null;
                        if (hdnDeptId) {
                            if (hdnDeptId.selectedIndex == 0)
                                dept = $.cookie('DepartmentId');
                            else
                                dept = document.getElementById("<%=ddldept.ClientID %>").options[document.getElementById("<%=ddldept.ClientID %>").selectedIndex].value;
                        }
                        else
                            dept = $.cookie('DepartmentId');
                        Employee_ManageLeaves.SaveEmployeeLeaves(_year, _empEmpIDData, _empLLData, _empOL1LLData, _empUL1LLData, dept, SaveEmployeeLeaves_Result);
                    }
                }
                else {
                    alert('No leaves are eligible for saving !');
                }

            }
            return s;
        }
        function SaveEmployeeLeaves_Result(_result) {
            try {
                if (_result == "1") {
                    showStatusMessage('Employee leaves saved sucessfully !', false);
                }
                else {
                    alert(_result);
                }
            }
            catch (err) {
                alert(err.message);
            }
        }
        function ctlChangingEvent() {
            if (window.frameElement == null || (window.frameElement.id == 'mainContent' || window.frameElement.id == 'TransactionContent')) {
                if (document.getElementById("<%=ddlYear.ClientID%>") != null && document.getElementById("<%=ddlYear.ClientID%>").selectedIndex > 0) {
                    var _year = document.getElementById("<%=ddlYear.ClientID%>").options[document.getElementById("<%=ddlYear.ClientID%>").selectedIndex].value;

                    var _isDeleted;
                    if (document.getElementById("chkDeleted")) {
                        _isDeleted = document.getElementById("chkDeleted").checked;

                    }
                    else {
                        _isDeleted = $.cookie('IsDeleted');
                    }
                    if (document.getElementById("<%=ddldept.ClientID%>") != null) {
                        var dept = document.getElementById("<%=ddldept.ClientID%>").options[document.getElementById("<%=ddldept.ClientID%>").selectedIndex].value;
                        Employee_ManageLeaves.ShowEmployeeLeaves(_isDeleted, parseInt(_year), dept, CapEmployeeMaster_Result);
                    }
                }
            }
        }
        function CapEmployeeMaster_Result(_result) {
            try {
                document.getElementById('divLeaveParticulars').innerHTML = _result;
                ResizeIFrame();
                setDepartmentDropDownStatus($("#<%=ddldept.ClientID%>"));
            }
            catch (err) {
                alert(err.message);
            }
        }
    </script>

    <table border="0" cellspacing="0" cellpadding="1" align="center">
        <tr>
            <td height="38" align="center">
                &nbsp;Year&nbsp;
                <asp:DropDownList ID="ddlYear" Width="45%" runat="server">
                </asp:DropDownList>&nbsp;
                <span><asp:DropDownList ID="ddlMonth" Width="45%" runat="server">
                    <asp:ListItem Text="Month" Value="-1" />
                </asp:DropDownList></span>
                Department 
                 <asp:DropDownList ID="ddldept" runat="server">
                 </asp:DropDownList>
                <asp:HiddenField ID="hdnLeaves" runat="server" />
                &nbsp;
            </td>
        </tr>
    </table>
    <div id="divLeaveParticulars" style="overflow-x:scroll">
    </div>
    <div id="divMap"></div>
</asp:Content>
