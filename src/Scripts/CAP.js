// Site-wide helpers that the Employee pages call, in their plainest form.

// The pages run in an iframe of the package's shell, which they ask to fit them.
function ResizeIFrame() {
    if (window.frameElement)
        window.frameElement.style.height = document.body.scrollHeight + "px";
}

// The shell's screen permissions of the signed-in user; here everything is allowed.
var aduserallowadd = true, aduserallowedit = true, aduserallowdelete = true;
function GetPermissions() {
    aduserallowadd = aduserallowedit = aduserallowdelete = true;
}

// Checks or clears the check box in column cellIndex of every row of the table, as the header's one is.
function OnClickHeaderCheckBox(tableId, cellIndex, headerCheckBox) {
    $("#" + tableId + " tr").slice(1).each(function () {
        var cb = $(this.cells[cellIndex]).find(":checkbox")[0];
        if (cb && !cb.disabled) cb.checked = headerCheckBox.checked;
    });
}

// Checks the header's check box of column cellIndex when the check box of every row is checked.
function OnClickRowCheckBox(tableId, cellIndex) {
    var rows = $("#" + tableId + " tr"), all = true;
    rows.slice(1).each(function () {
        var cb = $(this.cells[cellIndex]).find(":checkbox")[0];
        if (cb && !cb.checked) all = false;
    });
    var head = rows.length ? $(rows[0].cells[cellIndex]).find(":checkbox")[0] : null;
    if (head) head.checked = all;
}

// A date picker (dd/mm/yyyy) on the page's date boxes (class textbox_date), also opened by the calendar image beside one.
function setDatePicker() {
    $(".textbox_date").datepicker({ dateFormat: "dd/mm/yy", changeMonth: true, changeYear: true });
    $(".textbox_date").next("img").click(function () { $(this).prev(".textbox_date").datepicker("show"); });
}
