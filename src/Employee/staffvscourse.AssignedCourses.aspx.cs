/*
 * Supports assigning courses to staff through Ajax calls. Page_Load fills the department and
 * course lists, each with a placeholder first entry, and wires their change handlers.
 * FillEmployees and FillBranchesAndSemesters return checkbox tables whose titles carry the row
 * ids. SaveAssignedCourses stores each new staff, branch and semester combination for one course,
 * while ShowAssignedCourses and DeleteAssignedCourse list and remove one employee's assignments by
 * serial number. Each Ajax method creates its own data-layer object, so no state carries between
 * calls.
 */
using Ajax;
using ASP;
using System;
using System.Data;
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

public partial class Employee_staffvscourse : Page, IRequiresSessionState
{
    protected DropDownList ddlDept;
    protected DropDownList ddlCourse;
    private NsCAPDAL.CAPEmpDAL objEmp;
    private NsCAPDAL.CAPAdminDAL objAdmin;

    /// <summary>
    /// Returns the branch table, a "~" separator and the semester table. The branch table is left
    /// out when there are no branches, but the separator stays, so the semester part always follows
    /// the first "~". A null data set gives an empty string.
    /// </summary>
    [AjaxMethod]
    public string FillBranchesAndSemesters(int CourseId, bool AllowNew)
    {
        StringBuilder _builder = new StringBuilder();
        this.objAdmin = new NsCAPDAL.CAPAdminDAL();
        DataSet _ds = this.objAdmin.GetBranchesAndSemestersByCourseId(CourseId);
        if (_ds != null)
        {
            DataTable _branchTable = _ds.Tables[0];
            DataTable _semesterTable = _ds.Tables[1];
            if (_branchTable.Rows.Count > 0)
            {
                _builder.Append("<table width='100%' cellspacing='0' id='tblBranches' class='popupTable'>");
                _builder.Append("<tr class='gvHeaderStyle'><td><input type='checkbox' onclick=\"OnClickHeaderCheckBox('tblBranches',0,this)\"/></td><td>Branches</td></tr>");
                foreach (DataRow _branch in _branchTable.Rows)
                {
                    // Each checkbox keeps its BranchId in the title attribute.
                    _builder.Append("<tr><td><input type='checkbox' title='" + _branch["BranchId"].ToString() + "' onclick=\"OnClickRowCheckBox('tblBranches',0)\"></td>");
                    _builder.Append("<td>" + _branch["Branch"].ToString() + "</td></tr>");
                }
                _builder.Append("</table>");
            }
            _builder.Append("~");
            _builder.Append("<table width='100%' class='popupTable' id='tblSemesters' cellspacing='0'>");
            _builder.Append("<tr class='gvHeaderStyle'><td><input type='checkbox' onclick=\"OnClickHeaderCheckBox('tblSemesters',0,this)\"/></td><td align='left'>Semesters</td></tr>");
            bool _needToShow = false;
            foreach (DataRow _semester in _semesterTable.Rows)
            {
                _builder.Append("<tr><td><input type='checkbox' title='" + _semester["SemesterId"].ToString() + "' onclick=\"OnClickRowCheckBox('tblSemesters',0)\"/></td>");
                _builder.Append("<td align='left'>" + _semester["SemesterName"].ToString() + "</td></tr>");
                // Any semester row enables the buttons below; with none, the semester table has
                // only its header.
                _needToShow = true;
            }
            _builder.Append("</table>");
            if (_needToShow)
            {
                // Save is rendered disabled unless AllowNew is true; Cancel is always active.
                _builder.Append("<br/><input type='button' value='Save' class='buttonStyle' onclick='_onSaveClick()' " + (AllowNew ? "" : "disabled='disabled'") + "/>&nbsp;<input type='button' value='Cancel' class='buttonStyle' onclick='_clearData()'/>");
            }
        }
        return _builder.ToString();
    }

    [AjaxMethod]
    public string FillEmployees(int DeptId)
    {
        StringBuilder _builder = new StringBuilder();
        this.objEmp = new NsCAPDAL.CAPEmpDAL();
        // The first table of the result is used directly, so the data layer must return at least
        // one table.
        DataTable _table = this.objEmp.GetEmployeesList(DeptId).Tables[0];
        // Keeps only rows with EmployeeId above 1, dropping ids 0 and 1 and anything lower.
        DataRow[] _rows = _table.Select("EmployeeId>1");
        _builder.Append("<div style='overflow:auto;height:200px'><table width='95%' cellspacing='0' id='tblStaff' class='popupTable'>");
        _builder.Append("<tr class='gvHeaderStyle' align='left'><td><input type='checkbox' onclick=\"OnClickHeaderCheckBox('tblStaff',0,this)\"></td>");
        _builder.Append("<td>Emp.Code</td><td>Emp.Name</td><td></td></tr>");
        foreach (DataRow _row in _rows)
        {
            _builder.Append("<tr align='left'><td><input type='checkbox' title='" + _row["EmployeeId"].ToString() + "' onclick=\"OnClickRowCheckBox('tblStaff',0)\"/></td>");
            _builder.Append("<td>" + HttpUtility.HtmlEncode(_row["EmployeeCode"].ToString().ToUpper()) + "</td>");
            _builder.Append("<td>" + HttpUtility.HtmlEncode(_row["EmployeeName"].ToString()) + "</td>");
            // The edit icon passes the row's EmployeeId to _showDetails in the browser.
            _builder.Append("<td><div class='editimage' onclick='_showDetails(" + _row["EmployeeId"].ToString() + ")' title='edit'></div></td>");
            _builder.Append("</tr>");
        }
        _builder.Append("</table></div>");
        return _builder.ToString();
    }

    /// <summary>
    /// Only adds rows; nothing loaded here is removed or changed. Each requested combination is
    /// checked against the assignments returned for id 0.
    /// </summary>
    [AjaxMethod]
    public string SaveAssignedCourses(int[] arrStaff, int courseId, int[] arrBranch, int[] arrSemester)
    {
        this.objEmp = new NsCAPDAL.CAPEmpDAL();
        DataTable _table = this.objEmp.GetEmployeeAssignedCourses(0);
        // With no branches selected, every combination is stored with BranchId 0.
        bool _needBranch = arrBranch.Length > 0;
        DataRow[] _selectedRows = null;
        // Every staff, semester and branch triple is tried: 2 staff, 3 semesters and 2 branches
        // give 12 lookups, each adding a row only if Select finds no match.
        for (int i = 0; i < arrStaff.Length; i++)
        {
            for (int j = 0; j < arrSemester.Length; j++)
            {
                if (_needBranch)
                {
                    for (int k = 0; k < arrBranch.Length; k++)
                    {
                        _selectedRows = _table.Select("employeeid=" + arrStaff[i] + " and courseid=" + courseId + " and branchid=" + arrBranch[k] + " and semesterid=" + arrSemester[j]);
                        // Select also sees rows added earlier in this loop, so a repeated id in
                        // the input arrays does not add the same combination twice.
                        if (_selectedRows.Length == 0)
                        {
                            DataRow _newRow = _table.NewRow();
                            _newRow["SerialNo"] = 0;
                            _newRow["EmployeeId"] = arrStaff[i];
                            _newRow["CourseId"] = courseId;
                            _newRow["BranchId"] = arrBranch[k];
                            _newRow["SemesterId"] = arrSemester[j];
                            _table.Rows.Add(_newRow);
                        }
                    }
                }
                else
                {
                    _selectedRows = _table.Select("employeeid=" + arrStaff[i] + " and courseid=" + courseId + " and branchid=0 and semesterid=" + arrSemester[j]);
                    if (_selectedRows.Length == 0)
                    {
                        DataRow _newRow = _table.NewRow();
                        _newRow["SerialNo"] = 0;
                        _newRow["EmployeeId"] = arrStaff[i];
                        _newRow["CourseId"] = courseId;
                        _newRow["BranchId"] = 0;
                        _newRow["SemesterId"] = arrSemester[j];
                        _table.Rows.Add(_newRow);
                    }
                }
            }
        }
        // The whole table, loaded and added rows together, goes to the data layer in one call.
        return this.objEmp.SaveEmployeeAssignedCourse(_table);
    }

    /// <summary>
    /// Returns an empty string for a null or empty result. AllowDelete only shows or hides each
    /// row's delete icon; the Delete button under the table is rendered either way.
    /// </summary>
    [AjaxMethod]
    public string ShowAssignedCourses(int EmployeeId, bool AllowDelete)
    {
        StringBuilder _builder = new StringBuilder();
        this.objEmp = new NsCAPDAL.CAPEmpDAL();
        DataTable _table = this.objEmp.GetEmployeeAssignedCourses(EmployeeId);
        if ((_table != null) && (_table.Rows.Count > 0))
        {
            _builder.Append("<table width='100%' id='tblstaffcourses' class='popupTable' cellspacing='0'>");
            _builder.Append("<tr class='gvHeaderStyle'>");
            _builder.Append("<td align='left'>Sl.No</td>");
            _builder.Append("<td align='left'><input type='checkbox' onclick=\" OnClickHeaderCheckBox('tblstaffcourses',1,this,null)\"></td>");
            _builder.Append("<td align='left'>Course</td>");
            _builder.Append("<td align='left'>Branch</td>");
            _builder.Append("<td align='left'>Semester</td>");
            _builder.Append("<td></td>");
            _builder.Append("</tr>");
            int _serial = 1;
            foreach (DataRow _row in _table.Rows)
            {
                _builder.Append("<tr>");
                _builder.Append("<td>" + _serial + "</td>");
                // The checkbox value carries the row's serial number; the Sl.No column is a
                // separate running count starting at 1.
                _builder.Append("<td><input type='checkbox' onclick=\"OnClickRowCheckBox('tblstaffcourses',1,null)\"  value='" + _row["serialno"].ToString() + "'/></td>");
                _builder.Append(" <td align='left'>" + HttpUtility.HtmlEncode(_row["CourseName"].ToString()) + "</td>");
                _builder.Append("<td align='left'>" + _row["Branch"].ToString() + "</td>");
                _builder.Append("<td>" + _row["SemesterName"].ToString() + "</td>");
                _builder.Append("<td><div class='deleteimage' title='delete' onclick='_onDeleteClick(" + _row["SerialNo"].ToString() + "," + EmployeeId + ")' style='display:" + (AllowDelete ? "block" : "none") + "'></div></td>");
                _builder.Append("</tr>");
                _serial++;
            }
            // This button passes null to _onDeleteClick where the row icons pass a serial number.
            _builder.Append("<tr><td colspan='6' align='center'><input type='button' value='Delete' class='buttonStyle' onclick='_onDeleteClick(null," + EmployeeId + ")'></td></tr>");
            _builder.Append("</table>");
        }
        return _builder.ToString();
    }

    [AjaxMethod]
    public string DeleteAssignedCourse(int[] arrserialno)
    {
        this.objEmp = new NsCAPDAL.CAPEmpDAL();
        StringBuilder _builder = new StringBuilder();
        for (int i = 0; i < arrserialno.Length; i++)
        {
            _builder.Append(arrserialno[i] + ",");
        }
        _builder.Append("0");
        return this.objEmp.DeleteAssignedCourse(_builder.ToString());
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(Employee_staffvscourse));
        if (!IsPostBack)
        {
            HtmlGenericControl _masterBody = (HtmlGenericControl) this.Master.FindControl("MasterBody");
            if (_masterBody != null)
            {
                _masterBody.Attributes.Add("onload", "_onBodyLoad()");
            }
            this.objAdmin = new NsCAPDAL.CAPAdminDAL();
            DataTable _table = this.objAdmin.GetDepartments(0);
            DataRow _row = _table.NewRow();
            // A placeholder row with id 0 sits at index 0, so the list starts on -Select
            // Department-.
            _row["DepartmentId"] = "0";
            _row["DepartmentName"] = "-Select Department-";
            _table.Rows.InsertAt(_row, 0);
            this.ddlDept.DataValueField = "DepartmentId";
            this.ddlDept.DataTextField = "DepartmentName";
            this.ddlDept.DataSource = _table;
            this.ddlDept.DataBind();
            // In the browser, a department change runs _fillEmployees and a course change runs
            // _fillSemesters.
            this.ddlDept.Attributes.Add("onchange", "_fillEmployees()");
            // Only the first table from GetCourses(false) is bound; it gets its own placeholder
            // row with CourseId 0.
            _table = this.objAdmin.GetCourses(false)[0];
            _row = _table.NewRow();
            _row["CourseId"] = 0;
            _row["CourseName"] = "-Select Course-";
            _table.Rows.InsertAt(_row, 0);
            this.ddlCourse.DataTextField = "CourseName";
            this.ddlCourse.DataValueField = "CourseId";
            this.ddlCourse.DataSource = _table;
            this.ddlCourse.DataBind();
            this.ddlCourse.Attributes.Add("onchange", "_fillSemesters()");
        }
    }

    /// <summary>
    /// Shortcut to the application object of the current request.
    /// </summary>
    protected HttpApplication ApplicationInstance
    {
        get
        {
            return this.Context.ApplicationInstance;
        }
    }

    /// <summary>
    /// Casts the context profile directly, so a profile of another type throws.
    /// </summary>
    protected DefaultProfile Profile
    {
        get
        {
            return (DefaultProfile) this.Context.Profile;
        }
    }
}
