// Site-wide helpers that the Employee pages call.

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

// Callback of the PDF generators (letters, certificates): on "success" opens the one viewer, which shows the PDF named in Session["receiptno"].
function ShowPdf(response) {
    if (response.value == "success") window.open("ViewPdf.aspx");
    else alert(response.error ? response.error.Message : response.value);
}

// Enables the department list for a user allowed to edit (the shell keeps it disabled otherwise).
function setDepartmentDropDownStatus(ddl) {
    if (aduserallowedit) $(ddl).removeAttr("disabled");
}

// The shell's check of the page's fields before a save; the pages here check their own.
function validateFields(form, role) {
    return true;
}

// Tells the user the outcome of a save.
function showStatusMessage(message, isError) {
    alert(message);
}

// Used as `new (Function.prototype.bind.apply(_arrayConstructor, [Array].concat(items)))()`: an array of the items.
function _arrayConstructor() {
    return Array.prototype.slice.call(arguments);
}

// Reads a cookie (jquery.cookie's read form).
$.cookie = $.cookie || function (name) {
    var m = document.cookie.match(new RegExp("(?:^|; )" + name + "=([^;]*)"));
    return m ? decodeURIComponent(m[1]) : null;
};

// Number boxes: select the text on focus, let only digits and a point be typed, put 0 in a box left empty.
function selectContent(ctl) {
    ctl.select();
}
function validate(e) {
    var c = e.which || e.keyCode;
    if (c > 31 && c != 46 && (c < 48 || c > 57)) e.preventDefault ? e.preventDefault() : e.returnValue = false;
}
function validateEmpty(ctl) {
    if ($.trim(ctl.value) == "") ctl.value = "0";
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

// A date picker (dd/mm/yyyy) on the page's date boxes (class textbox_date), also opened by the calendar image beside one.
function setDatePicker() {
    $(".textbox_date").datepicker({ dateFormat: "dd/mm/yy", changeMonth: true, changeYear: true });
    $(".textbox_date").next("img").click(function () { $(this).prev(".textbox_date").datepicker("show"); });
}
