/*
 * Drives manual staff attendance entry through Ajax calls from the browser. Page_Load registers
 * the page for Ajax and, on first load, fills the department list and shows the standard on-duty
 * and off-duty times. FillStaff returns an HTML table of a department's staff for a date; existing
 * punches appear as cell tooltips beside empty hour, minute and AM/PM pickers for new times.
 * SaveStaffAttendance takes the chosen ids and times back, builds check-in and check-out rows plus
 * a delete statement for that date, and passes both to the data layer.
 */
using Ajax;
using ASP;
using Microsoft.VisualBasic;
using System;
using System.Data;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class StaffAttendance : Page, IRequiresSessionState
{
    /// <summary>
    /// Replaced with a new instance inside each Ajax method, so no state carries between calls.
    /// </summary>
    private NsCAPDAL.CAPEmpDAL objEmp;
    protected HtmlGenericControl spnActIn;
    protected HtmlGenericControl spnActOut;
    protected DropDownList ddlDept;

    /// <summary>
    /// Returns table markup as a string. Null data from the data layer yields an error message; an
    /// empty result yields a header-only table without the Save and Cancel buttons.
    /// </summary>
    [AjaxMethod]
    public string FillStaff(int deptId, string empType, string doa)
    {
        bool _needToShow;
        DropDownList _hours;
        DropDownList _minutes;
        DropDownList _meridian;
        string _temp;
        string _deviceId;
        StringBuilder _builder = new StringBuilder();
        this.objEmp = new NsCAPDAL.CAPEmpDAL();
        // char.Parse requires empType to be exactly one character; any other length throws before
        // the query runs.
        DataTable _table = this.objEmp.GetStaffDayPunches(deptId, doa, char.Parse(empType));
        if (_table != null)
        {
            _builder.Append("<table width='95%' class='popupTable' cellspacing='0' id='tblStaff'>");
            _builder.Append("<tr class='gvHeaderStyle'><td style='width:5%'><input type='checkbox' checked='checked' id='chkHead' onclick=\"OnClickHeaderCheckBox('tblStaff',0,this)\"/></td>");
            _builder.Append("<td style='width:10%' align='left'>E.Code</td><td align='left' style='width:35%'>E.Name</td><td style='width:20%'>In</td><td style='width:20%'s>Out</td>");
            _builder.Append("</tr>");
            // The three pickers are rendered once into these writers, and the same markup is
            // pasted into every In and Out cell. As a result, all pickers in the table are
            // identical.
            HtmlTextWriter _hoursWriter = new HtmlTextWriter(new StringWriter());
            HtmlTextWriter _minutesWriter = new HtmlTextWriter(new StringWriter());
            HtmlTextWriter _meridianWriter = new HtmlTextWriter(new StringWriter());
            _hours = new DropDownList();
            _minutes = new DropDownList();
            _meridian = new DropDownList();
            // Placeholder entries with value 0 come first. Hours then run 01 to 12 and minutes 00
            // to 59, padded to two digits, so 7 becomes "07".
            _hours.Items.Add(new ListItem("Hour", "0"));
            _minutes.Items.Add(new ListItem("Min", "0"));
            for (int i = 1; i < 13; i++)
            {
                _temp = i.ToString().PadLeft(2, '0');
                _hours.Items.Add(new ListItem(_temp, _temp));
            }
            for (int i = 0; i < 60; i++)
            {
                _temp = i.ToString().PadLeft(2, '0');
                _minutes.Items.Add(new ListItem(_temp, _temp));
            }
            _meridian.Items.Add(new ListItem("AM", "AM"));
            _meridian.Items.Add(new ListItem("PM", "PM"));
            _hours.RenderControl(_hoursWriter);
            _minutes.RenderControl(_minutesWriter);
            _meridian.RenderControl(_meridianWriter);
            _needToShow = false;
            foreach (DataRow _row in _table.Rows)
            {
                _builder.Append("<tr>");
                _builder.Append("<td><input type='checkbox' ");
                // A row starts checked when either punch column holds any text.
                if ((_row["inpunch"].ToString() != string.Empty) || (_row["outpunch"].ToString() != string.Empty))
                {
                    _builder.Append(" checked='checked' ");
                }
                _deviceId = _row["DeviceId"].ToString();
                // A missing device id, or a dash, disables the checkbox; the HTML-encoded id is
                // kept in the checkbox title.
                if ((_deviceId == string.Empty) || (_deviceId == "-"))
                {
                    _builder.Append("disabled='disabled'");
                }
                _builder.Append(" title='" + HttpUtility.HtmlEncode(_deviceId) + "' onclick=\"OnClickRowCheckBox('tblStaff',0)\"/></td>");
                _builder.Append("<td align='left'>" + HttpUtility.HtmlEncode(_row["EmployeeCode"].ToString()) + "</td>");
                _builder.Append("<td align='left'>" + HttpUtility.HtmlEncode(_row["EmployeeName"].ToString()) + "</td>");
                _temp = string.Empty;
                // An existing punch appears only as the cell's tooltip, in 12-hour form: 14:05
                // becomes "02:05 PM". DBNull leaves the title empty.
                if (_row["InTime"] != DBNull.Value)
                {
                    _temp = Convert.ToDateTime(_row["InTime"]).ToString("hh:mm tt");
                }
                _builder.Append("<td title='" + _temp + "'>");
                _builder.Append("<div style='float:left'>" + _hoursWriter.InnerWriter.ToString() + "</div>");
                _builder.Append("<div style='float:left'>" + _minutesWriter.InnerWriter.ToString() + "</div>");
                _builder.Append("<div style='float:left'>" + _meridianWriter.InnerWriter.ToString() + "</div>");
                _builder.Append("</td>");
                _temp = string.Empty;
                if (_row["OutTime"] != DBNull.Value)
                {
                    _temp = Convert.ToDateTime(_row["OutTime"]).ToString("hh:mm tt");
                }
                _builder.Append("<td title='" + _temp + "'>");
                _builder.Append("<div style='float:left'>" + _hoursWriter.InnerWriter.ToString() + "</div>");
                _builder.Append("<div style='float:left'>" + _minutesWriter.InnerWriter.ToString() + "</div>");
                _builder.Append("<div style='float:left'>" + _meridianWriter.InnerWriter.ToString() + "</div>");
                _builder.Append("</td>");
                _builder.Append("</tr>");
                // Set by any data row, so the buttons below appear only when at least one employee
                // is listed.
                _needToShow = true;
            }
            if (_needToShow)
            {
                _builder.Append("<tr><td colspan='5'><input type='button' value='Save' class='buttonStyle' onclick='_onSaveClick()'/>");
                _builder.Append("&nbsp;<input type='button' value='Cancel' class='buttonStyle' onclick='_onCancelClick()'/>");
                _builder.Append("</td></tr>");
            }
            _builder.Append("</table>");
        }
        else
        {
            _builder.Append("<span class='style24'>Sorry, database error !</span>");
        }
        return _builder.ToString();
    }

    /// <summary>
    /// Needs read access to session for UserCode. The three arrays are read in parallel by index,
    /// so arrInTime and arrOutTime must be at least as long as arrId. A "-" marks a missing id or
    /// time.
    /// </summary>
    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string SaveStaffAttendance(string[] arrId, string[] arrInTime, string[] arrOutTime, string doa, int deptid, string employeetype)
    {
        DataTable _table = new DataTable();
        _table.Columns.Add("Userid", Type.GetType("System.String"));
        _table.Columns.Add("CheckTime", Type.GetType("System.DateTime"));
        _table.Columns.Add("CheckType", Type.GetType("System.Char"));
        _table.Columns.Add("Sensorid");
        _table.Columns.Add("Checked");
        StringBuilder _builder = new StringBuilder();
        // Builds the delete part: checkinout rows whose checktime, converted with style 103,
        // equals the formatted date and whose userid is in the list that follows.
        _builder.Append("delete from checkinout where convert(varchar(10),checktime,103)='" + General.IndianDateFormat(DateTime.Parse(General.DateConversion(doa))) + "'");
        _builder.Append(" and userid in(");
        // From here on, doa holds the converted date, which is prefixed to each time to form
        // CheckTime.
        doa = General.DateConversion(doa);
        for (int i = 0; i < arrId.Length; i++)
        {
            if (arrId[i] != "-")
            {
                if (arrInTime[i] != "-")
                {
                    DataRow _row = _table.NewRow();
                    _row["UserId"] = arrId[i];
                    // A string goes into a DateTime column, so it is converted on assignment, and
                    // an unparsable date or time throws.
                    _row["CheckTime"] = doa + " " + arrInTime[i];
                    _row["Sensorid"] = base.Session["UserCode"];
                    _row["CheckType"] = "I";
                    _table.Rows.Add(_row);
                }
                if (arrOutTime[i] != "-")
                {
                    DataRow _row = _table.NewRow();
                    _row["UserId"] = arrId[i];
                    _row["CheckTime"] = doa + " " + arrOutTime[i];
                    _row["Sensorid"] = base.Session["UserCode"];
                    _row["CheckType"] = "O";
                    _table.Rows.Add(_row);
                }
                // Every id that is not a dash joins the delete list, with quotes doubled, even
                // when both its times are dashes and no new row is added for it.
                _builder.Append("'" + (arrId[i] ?? string.Empty).Replace("'", "''") + "',");
            }
        }
        // The closing '0' absorbs the trailing comma and keeps the list non-empty: ids 12, -, 15
        // give "in('12','15','0')".
        _builder.Append("'0')");
        this.objEmp = new NsCAPDAL.CAPEmpDAL();
        return this.objEmp.InsertStaffAttendance(_table, _builder.ToString());
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(StaffAttendance));
        Utility.RegisterTypeForAjax(typeof(AjaxGeneral));
        if (!base.IsPostBack)
        {
            NsCAPDAL.CAPAdminDAL _admin = new NsCAPDAL.CAPAdminDAL();
            this.ddlDept.DataTextField = "DepartmentName";
            this.ddlDept.DataValueField = "DepartmentId";
            DataTable _table = _admin.GetDepartments(0);
            DataRow _row = _table.NewRow();
            _row["DepartmentId"] = 0;
            _row["DepartmentName"] = "-Select-";
            // A placeholder row with id 0 goes first, so the list starts on -Select-.
            _table.Rows.InsertAt(_row, 0);
            this.ddlDept.DataSource = _table;
            this.ddlDept.DataBind();
            this.ddlDept.Attributes.Add("onchange", "_fillEmployees(this)");
            General.SetStaffDepartment(this.ddlDept);
            _table = _admin.GetStaffWorkingHours();
            // Only the first working-hours row is shown; a null or empty result leaves both spans
            // unchanged.
            if ((_table != null) && ( _table.Rows.Count > 0))
            {
                _row = _table.Rows[0];
                this.spnActIn.InnerText = _row["OnDUtyTime"].ToString();
                this.spnActOut.InnerText = _row["OffDutyTime"].ToString();
            }
            // The FindControl result is cast directly, so a control of another type throws; a
            // missing one is skipped.
            HtmlGenericControl _masterBody = (HtmlGenericControl) this.Master.FindControl("MasterBody");
            if (_masterBody != null)
            {
                _masterBody.Attributes.Add("onload", "_onBodyLoad()");
            }
        }
    }

    protected HttpApplication ApplicationInstance
    {
        get
        {
            return this.Context.ApplicationInstance;
        }
    }

    protected DefaultProfile Profile
    {
        get
        {
            return (DefaultProfile) this.Context.Profile;
        }
    }
}
