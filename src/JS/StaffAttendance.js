// Script of Employee/StaffAttendance.aspx: the day's punches of a department's staff, shown and saved.
var _ctlDept;
function _onBodyLoad()
{
    GetPermissions();
    _ctlDept = $("select[id$='ddlDept']")[0];
    $("#txtDate").datepicker({ dateFormat: "dd/mm/yy", onSelect: function () { _fillEmployees(); } });
    $("#txtDate").val($.datepicker.formatDate("dd/mm/yy", new Date()));
    if (_ctlDept.value != "0")
        _fillEmployees();
}
function _fillEmployees(ctl)
{
    $("#divStaff").html("");
    $("#spnMsg").html("");
    if (_ctlDept.value == "0")
        return;
    StaffAttendance.FillStaff(_ctlDept.value, $("#ddlEmpType").val(), $("#txtDate").val(), function (response)
    {
        $("#divStaff").html(response.value);
        // show each existing punch (the cell's title, hh:mm AM) in its hour, minute and AM/PM lists
        $("#tblStaff tr").slice(1).each(function ()
        {
            for (var i = 3; i <= 4 && i < this.cells.length; i++)
            {
                var _time = this.cells[i].title, _lists = $(this.cells[i]).find("select");
                if (_time != "" && _lists.length == 3)
                {
                    $(_lists[0]).val(_time.substr(0, 2));
                    $(_lists[1]).val(_time.substr(3, 2));
                    $(_lists[2]).val(_time.substr(6, 2));
                }
            }
        });
        ResizeIFrame();
    }, function (error) { $("#spnMsg").html(error.Message); });
}
function _cellTime(cell)
{
    var _lists = $(cell).find("select");
    if (_lists[0].value == "0")
        return "-";
    return _lists[0].value + ":" + (_lists[1].value == "0" ? "00" : _lists[1].value) + " " + _lists[2].value;
}
function _onSaveClick()
{
    var _ids = [], _in = [], _out = [];
    $("#tblStaff tr").slice(1).each(function ()
    {
        var cb = $(this.cells[0]).find(":checkbox")[0];
        if (cb && cb.checked && !cb.disabled)
        {
            _ids.push(cb.title);
            _in.push(_cellTime(this.cells[3]));
            _out.push(_cellTime(this.cells[4]));
        }
    });
    if (_ids.length == 0)
    {
        $("#spnMsg").html("Check the staff to save ?");
        return;
    }
    StaffAttendance.SaveStaffAttendance(_ids, _in, _out, $("#txtDate").val(), _ctlDept.value, $("#ddlEmpType").val(), function (response)
    {
        _fillEmployees();
        $("#spnMsg").html(response.value);
    }, function (error) { $("#spnMsg").html(error.Message); });
}
function _onCancelClick()
{
    $("#divStaff").html("");
    $("#spnMsg").html("");
}
