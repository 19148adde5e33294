/*
 * Records loss-of-pay days for the staff of one department. Page_Load registers the page for
 * client calls on every request. On the first request it also fills the department and year lists.
 * FillStaff returns an HTML grid with a checkbox and a day-count box for each staff member,
 * pre-filled where an entry already exists. SaveLOP takes the checked ids and day counts back from
 * the client. It builds a delete statement for the department and date, plus a table of new rows,
 * and hands both to the data layer.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using Ajax;

using NsCAPDAL;
public partial class Employee_lopentry : System.Web.UI.Page
{
    CAPEmpDAL objEmp;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Registration sits outside the IsPostBack check, so it runs on every request.
        Ajax.Utility.RegisterTypeForAjax(typeof(Employee_lopentry));
        if (!IsPostBack)
        {
            CAPAdminDAL objAdmin = new CAPAdminDAL();
            ddlDept.DataTextField = "DepartmentName";
            ddlDept.DataValueField = "DepartmentId";
            ddlDept.DataSource = objAdmin.GetDepartments(0);
            ddlDept.DataBind();
            ddlDept.Items.Insert(0, new ListItem("-Select Department-", "0"));
            ddlDept.Attributes.Add("onchange", "clearStaff()");
            
            int _year = General.ConvertUTCTimeToIndianTime().Year;
            // "00" marks no year chosen, unlike the "0" used for the department list.
            ddlYear.Items.Add(new ListItem("Year", "00"));
            ddlYear.Items.Add(new ListItem(_year.ToString(), _year.ToString()));
            _year--;
            ddlYear.Items.Add(new ListItem(_year.ToString(), _year.ToString()));
        }
    }
    [Ajax.AjaxMethod]
    public string FillStaff(int deptId,string lopDate)
    {
        StringBuilder _sb = new StringBuilder();
        objEmp = new CAPEmpDAL();
        DataTable _dtStaff = objEmp.GetLOPStaffList(deptId, lopDate);

        // A null table returns an empty string, while an empty one returns "No data found".
        if (_dtStaff != null)
        {
            if (_dtStaff.Rows.Count > 0)
            {
                _sb.Append("<table width='75%' cellpadding='2' cellspacing='0' class='popupTable' id='tblStaff'>");
                _sb.Append("<tr class='gvHeaderStyle'><td>Sl.No</td><td><input type='checkbox' id='chkHead' onclick='onHeadCBClick()'/></td><td align='left'>Emp.Code</td>");
                _sb.Append("<td align='left'>Emp.Name</td><td align='left'>Designation</td>");
                _sb.Append("<td>No.Of LOP<br/>Days</td>");
                _sb.Append("</tr>");               
                int _sno = 1;
                // Set once any row already has an entry, which turns the save button into
                // "Update".
                bool _isUpdate = false;
                double _noOfDays;
                foreach (DataRow _dr in _dtStaff.Rows)
                {
                    _sb.Append("<tr>");
                    _sb.Append("<td>" + _sno + "</td>");
                    // This overwrites the lopDate parameter. A non-empty value in the row means an
                    // entry exists for that employee.
                    lopDate = _dr["LOPDate"].ToString();
                    // Rows without a stored count show 1 day.
                    _noOfDays = 1;
                    // Ids chk_n and txt_n share the serial n, which lets client script pair each
                    // checkbox with its day box.
                    _sb.Append("<td><input id='chk_" + _sno + "' type='checkbox' name='" + lopDate + "' ");
                    if (lopDate != string.Empty)
                    {
                        _sb.Append("checked='checked'");
                        if (_dr["NoOfDays"] != DBNull.Value)
                        {
                            _noOfDays = Convert.ToDouble(_dr["NoOfDays"]);
                        }                        
                        _isUpdate = true;
                    }
                    _sb.Append(" onclick='onRowCBClick(this," + _sno + ")' value='" + _dr["EmpId"].ToString() + "'/></td>");
                    _sb.Append("<td align='left'>" + _dr["EmpCode"].ToString() + "</td>");
                    _sb.Append("<td align='left'>" + _dr["EmpName"].ToString() + "</td>");
                    _sb.Append("<td align='left'>" + _dr["Desig"].ToString() + "</td>");
                    // The day box is disabled for rows with no existing entry.
                    _sb.Append("<td align='center'><input type='text' id='txt_" + _sno + "' style='text-align:center;width:50px' " + (lopDate == string.Empty ? "disabled='disabled'" : "") + " value='" + _noOfDays.ToString() + "'/></td>");

                    _sb.Append("</tr>");
                    _sno++;
                }
                _sb.Append("</table><br/>");
                _sb.Append("<div nowrap='nowrap'>");
                _sb.Append("<input type='button' value='" + (_isUpdate ? "Update" : "Save") + "' id='btnSave' class='buttonStyle' onclick='onSaveClick()'/>");
                _sb.Append("<input type='button' value='Cancel' class='buttonStyle' onclick='clearStaff()'/>");
                _sb.Append("</div>");
            }
            else
            {
                _sb.Append("<span class='style24'>No data found</span>");
            }
        }
        return _sb.ToString();
    }
    [Ajax.AjaxMethod]
    public string SaveLOP(int deptId,string lopDate,int[] arrStaffId,string[] arrNoOfDays)
    {
        if (lopDate != null && lopDate.Length == 7) lopDate = "01/" + lopDate; // a month's LOP (MM/yyyy) is kept on its first day
        // Doubles single quotes so the date can sit inside the quoted literal of the delete
        // statement.
        string _safeDate = (lopDate ?? string.Empty).Replace("'", "''");
        // Style 103 renders LOPDate as dd/MM/yyyy, so it matches the dd/MM/yyyy text prepared
        // above.
        string _deleteSql=@"Delete From tblLOPStaff Where EmployeeId In(Select EmployeeId From tblEmployees Where DepartmentId="+deptId+") And Convert(Varchar(10),LOPDate,103)='"+_safeDate+"'";
        // Conversion comes after the delete text is built, which keeps the dd/MM/yyyy form there;
        // the converted value fills the LOPDate column.
        lopDate = General.DateConversion(lopDate);
        DataTable _dtLOP = new DataTable();
        _dtLOP.Columns.Add("LOPDate",typeof(DateTime));
        _dtLOP.Columns.Add("EmployeeId",typeof(short));
        _dtLOP.Columns.Add("NoOfDays",typeof(double));
        DataRow _dr;
        // arrStaffId and arrNoOfDays are parallel by index. Ids of zero or below are skipped
        // together with their counts.
        for (int i = 0; i < arrStaffId.Length; i++)
        {
            if (arrStaffId[i] > 0)
            {
                _dr = _dtLOP.NewRow();
                _dr["LOPDate"] = lopDate;
                _dr["EmployeeId"] = arrStaffId[i];
                // The string is converted to the column's double type, e.g. "1.5" becomes 1.5.
                _dr["NoOfDays"] = arrNoOfDays[i];
                _dtLOP.Rows.Add(_dr);
            }
        }
        objEmp = new CAPEmpDAL();
        // Returns whatever string the data layer reports for the delete and insert.
        return objEmp.SaveLOPStaff(_deleteSql, _dtLOP);
    }
}
