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

// The shell's browser helper: keeps a page's form data and history for the back button; nothing to keep here.
function BrowserDetect() {
    this.get_form_data = function () { };
    this.reset_form = function () { };
    this.record_data = function (name) { };
}

// Shows and hides a "Please wait..." line in the element with this id while an Ajax call runs.
function show_progress(id) {
    $("#" + id).append("<span class='progress'>Please wait...</span>");
}
function hide_progress(id) {
    $("#" + id + " .progress").remove();
}

// The error callback of the Ajax calls: says what went wrong.
function onFailCall_Call(error) {
    $(".progress").remove();
    alert(error && error.Message ? error.Message : error);
}

// jQuery UI 1.10 (dialog buttons) calls .prop() and $.camelCase, which came with jQuery 1.6; the master loads 1.5.1.
if (!$.fn.prop) {
    $.fn.prop = function (name, value) {
        if (value === undefined) return this[0] ? this[0][name] : undefined;
        return this.each(function () { this[name] = value; });
    };
}
if (!$.camelCase) {
    $.camelCase = function (text) { return text.replace(/-([a-z])/ig, function (all, letter) { return letter.toUpperCase(); }); };
}
