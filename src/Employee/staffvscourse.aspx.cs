/*
 * Serves a page that lists staff by department and by course. Page_Init registers the class for
 * Ajax, sets the body onload script on the first request and binds both dropdowns on every
 * request. The client then calls GetStaffByDeptCourseDetails, which returns a department fragment
 * and a course fragment joined by "|||", or "0" when the department and course are not paired. The
 * client also calls GetCourseData, which returns a course select for a department. Exceptions from
 * both Ajax methods are rethrown to the caller.
 */
#region NameSpaces
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using System.Text;
using System.Web.Profile;
using System.Web.Configuration;
using NsCAPDAL;
using Ajax;
#endregion


public partial class Employee_staffvscourse : System.Web.UI.Page, IRequiresSessionState
{
    protected void Page_Init(object sender, EventArgs e)
    {
   
        Utility.RegisterTypeForAjax(typeof(Employee_staffvscourse ));
        if (!IsPostBack)
        {
            HtmlGenericControl MasterBody = (HtmlGenericControl)Master.FindControl("MasterBody");
            if (MasterBody != null)
            {
                MasterBody.Attributes.Add("onload", "StaffByDeptandCourseOnLoad()");
            }
        }

        CAPEmpDAL dal = new CAPEmpDAL();
        // Table 0 holds the departments and table 1 the courses; both come from a single
        // data-layer call.
        DataSet ds = dal.getDepts_Courses_data();
        ddlDept.DataSource = ds.Tables[0];
        ddlDept.DataTextField = "dptname";
        ddlDept.DataValueField = "UnitCode";
        ddlDept.DataBind();
        // Insert(0, string) adds an item whose text and value are both "-Select-", so this
        // placeholder's value is not "0" like the one in the Ajax-built course list.
        ddlDept.Items.Insert(0, "-Select-");

        ddlCourse.DataSource = ds.Tables[1];
        ddlCourse.DataTextField = "coursename";
        ddlCourse.DataValueField = "CourseId";
        ddlCourse.DataBind();
        ddlCourse.Items.Insert(0, "-Select-");
    }

    /// <summary>
    /// this method returns the staff details by department and course
    /// </summary>
    /// <param name="deptcode"></param>
    /// <returns></returns>
    [AjaxMethod]
    public string GetStaffByDeptCourseDetails(string deptcode,int CourseId )
    {
        try
        {
            CAPEmpDAL dal = new CAPEmpDAL();

            StringBuilder strFormData = new StringBuilder();
            // All three tables are fetched before any check, even when the method then returns "0"
            // early.
            DataTable dtStaffByDept = dal.GetStaffByDept(deptcode);
            DataTable dtStaffByCourse = dal.GetStaffByCourse(CourseId );
            DataTable dtdeptcourse = dal.getDeptCourse();

			 // A deptcode of "0" skips the department–course pairing check entirely.
			 if (deptcode !="0")
            {
	              /////Code to check if the given dept has the given course
	              DataRow[] drdept = dtdeptcourse.Select("UnitCode ='" + (deptcode ?? "").Replace("'", "''") + "' and courseid =" + CourseId );
	              if (drdept.Length == 0 )
	               {
	                   // The client gets "0" in place of markup when no row pairs this department
	                   // with this course.
	                   return "0";                   
	               }
            }
            //Bind staff by dept in table
            if (dtStaffByDept != null )
            {
                if (dtStaffByDept.Rows.Count>0)
                {
                    strFormData.Append("<table class='popupTable' cellpadding='2' cellspacing='0' id='dtStaff' border='0' width='100%'>");
                    strFormData.Append("<tr class='gvHeaderStyle'>");
                    strFormData.Append("<td>Sl.No.</td>");
                    strFormData.Append("<td>Staff ID</td>");
                    strFormData.Append("<td>Staff Name</td>");
                    strFormData.Append("</tr>");
                    for (int i = 0; i < dtStaffByDept.Rows.Count; i++)
                    {
                       // Department rows are emitted with display:none, so as rendered only the
                       // header row shows. Serial numbers start at 1.
                       strFormData.Append("<tr class='gvItemStyleNew' style='display:none'><td width='5%'><label id='lblSlNo' name='lblSlNo'>" + (i + 1).ToString() + "</label></td> ");
                       strFormData.Append("<td width='10%' id='lblCSid'>" + HttpUtility.HtmlEncode(dtStaffByDept.Rows[i]["csid"].ToString()) + "</td> ");
                       strFormData.Append("<td width='30%' id='lblEmpname'>" + HttpUtility.HtmlEncode(dtStaffByDept.Rows[i]["empname"].ToString()) + "</td></tr> ");
                    }                  
                    strFormData.Append("</table>");                  
                }
                else
                {
                    strFormData.Append("No Data Found");
                }
            }
            else
            {
                strFormData.Append("No Data Found");
            }

            //Bind staff by course in table

            if (dtStaffByCourse != null)
            {
                if (dtStaffByCourse.Rows.Count>0)
                {
                    // Every course section starts with "|||", including both No Data Found cases,
                    // while the department part never gets one. Splitting on "|||" therefore gives
                    // the department part first and the course part second.
                    strFormData.Append("|||");
                    strFormData.Append("<table class='popupTable' cellpadding='2' cellspacing='0' id='dtCourse' border='0' width='100%'>");
                    strFormData.Append("<tr class='gvHeaderStyle'>");
                    strFormData.Append("<td >Sl.No.</td>");
                    strFormData.Append("<td>Staff ID</td>");
                    strFormData.Append("<td>Name</td>");
                    strFormData.Append("<td>Course Code</td>");
                    strFormData.Append("<td>Student Name</td>");
                    strFormData.Append("</tr>");
                    for (int j = 0; j < dtStaffByCourse.Rows.Count; j++)
                    {                        
                        strFormData.Append("<tr class='gvItemStyleNew'><td width='5%'><label id='lblSlNo' name='lblSlNo'>" + (j + 1).ToString() + "</label></td> ");
                        strFormData.Append("<td width='10%'>" + HttpUtility.HtmlEncode(dtStaffByCourse.Rows[j]["csid"].ToString()) + "</td> ");
                        strFormData.Append("<td width='20%'>" + HttpUtility.HtmlEncode(dtStaffByCourse.Rows[j]["empname"].ToString()) + "</td> ");
                        strFormData.Append("<td width='10%'>" + HttpUtility.HtmlEncode(dtStaffByCourse.Rows[j]["coursecode"].ToString()) + "</td> ");
                        strFormData.Append("<td width='60%'>" + HttpUtility.HtmlEncode(dtStaffByCourse.Rows[j]["stname"].ToString()) + "</td></tr>");
                     }
                    strFormData.Append("</table>");
                }
                else
                {
                    strFormData.Append("|||");
                    strFormData.Append("No Data Found");
                }
            }

            else
            {
                strFormData.Append("|||");
                strFormData.Append("No Data Found");
            }

            return strFormData.ToString();
        }
        catch (Exception ex)
        {
            // Rethrowing sends the error to the Ajax caller instead of returning it as text.
            throw ex;
        }
    }

    /// <summary>
    /// this method gets the results of the course
    /// </summary>
    /// <param name="deptcode"></param>
    /// <returns></returns>
    [AjaxMethod]
    public string GetCourseData(string deptcode)
    {
        try
        {
            CAPEmpDAL dal = new CAPEmpDAL();

            StringBuilder strFormData = new StringBuilder();
            // The table must not be null, because its rows are read directly; any failure is
            // rethrown below.
            DataTable dt = dal.GetCourse(deptcode);
            strFormData.Append("<table cellspacing='0' border='0' style='width:100%'>");
            strFormData.Append("<tr>");
            strFormData.Append("<td style='width:140px'><span class='subMainHead' style='width:130px;'>Course</span></td>");
            // The generated select has the id ddlCourse and calls BindCourseStaff on change. Its
            // first option, with value 0, is the placeholder.
            strFormData.Append("<td><select id='ddlCourse' onchange='BindCourseStaff()' class='ddlStyle' style='width:125px'>");
            strFormData.Append("<option value='0'>-Select-</option>");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Course names are HTML-encoded; the course id goes in as the option value.
                strFormData.Append("<option value='" + dt.Rows[i]["courseid"].ToString() + "'>" + HttpUtility.HtmlEncode(dt.Rows[i]["coursename"].ToString()) + "</option>");
            }
            strFormData.Append("</select></td>");
            strFormData.Append("</tr>");
            strFormData.Append("</table>");
            return strFormData.ToString();

        }
        catch (Exception ex)
        {
            throw ex;
        }
    }
}
