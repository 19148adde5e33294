/*
 * Imports employees from an uploaded Excel sheet. Page_Load registers the page for Ajax and hooks
 * _onBodyLoad to the master page body. ImportEmployeeData reads the sheet from a session-named
 * file, inserts each distinct designation, and then saves each row in stages through CAPEmpDAL:
 * personal details, qualifications, experience, other details, then father and mother. Each stage
 * runs only if the earlier ones succeeded. Errors are collected as HTML table rows. On any
 * failure, the employees already created in this call are deleted by their collected ids. The
 * temporary file is removed in every case, and an empty string is returned only on full success.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Text;
using NsCAPDAL;

public partial class Employee_empoffline : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Ajax.Utility.RegisterTypeForAjax(typeof(Employee_empoffline));
        if (!IsPostBack)
        {
            // The master page may lack this control; the null check then skips the onload hookup.
            HtmlGenericControl MasterBody = (HtmlGenericControl)Master.FindControl("MasterBody");
            if (MasterBody != null)
            {
                MasterBody.Attributes.Add("onload", "_onBodyLoad()");
            }
        }
    }
    /// <summary>
    /// Session access is read-write because the method builds the file name from Session.SessionID.
    /// </summary>
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.ReadWrite)]
    public string ImportEmployeeData(string fileExt, string sheetName)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("<table>");
        string rtnMsg="";
        string eCode = "";
        bool success = true;
        // The file is expected under TempPhotos as ED_ plus the session id plus the extension
        // taken from fileExt; both "book.xls" and ".xls" yield ".xls".
        string filepath = Server.MapPath("../TempPhotos") + "/ED_" + Session.SessionID + System.IO.Path.GetExtension(fileExt);
        DataTable dtSource = new DataTable();
        StringBuilder empIds = new StringBuilder();
        CAPEmpDAL cDAL = new CAPEmpDAL();
        int rowNo = 1;
        try
        {
            // HDR=YES takes column names from the first sheet row, and IMEX=1 with
            // ImportMixedTypes=text reads mixed columns as text. The connection is closed when the
            // using block ends, before any row is processed.
            using (Stores.OleDb.OleDbConnection objConn = new Stores.OleDb.OleDbConnection(new System.Data.Common.DbConnectionStringBuilder { { "Provider", "Microsoft.Jet.OLEDB.4.0" }, { "data source", filepath }, { "Extended Properties", "Excel 8.0;HDR=YES;ImportMixedTypes=text;imex=1" } }.ConnectionString))
            {
                objConn.Open();
                Stores.OleDb.OleDbCommand cmd = new Stores.OleDb.OleDbCommand();
                cmd.Connection = objConn;
                // Brackets are removed because the name is wrapped in brackets, and "$" is
                // appended for the sheet, so " Staff " becomes [Staff$].
                cmd.CommandText = "Select * From [" + sheetName.Trim().Replace("[", "").Replace("]", "") + "$]";
                Stores.OleDb.OleDbDataAdapter oleda = new Stores.OleDb.OleDbDataAdapter(cmd);
                oleda.Fill(dtSource);
            }
            CAPAdminDAL adminDAL = new CAPAdminDAL();
            DataView dv = dtSource.DefaultView;
            // ToTable with distinct true gives one row per designation value, so each is inserted
            // once.
            DataTable dtDesignations = dv.ToTable(true, "Designation");
            foreach (DataRow drDes in dtDesignations.Rows)
            {
                // The type defaults to "T". When an EmployeeType column exists, it comes from the
                // first row with this designation, cut to one character; a blank value keeps "T".
                string empType = "T";
                if (dtSource.Columns.Contains("EmployeeType"))
                {
                    // Single quotes are doubled as DataTable filter syntax requires inside quoted
                    // literals.
                    DataRow[] dr1 = dtSource.Select("Designation='" + drDes["Designation"].ToString().Replace("'", "''") + "'");
                    if (dr1.Length > 0)
                    {
                        if (dr1[0]["EmployeeType"].ToString().Trim() != string.Empty)
                        {
                            empType = dr1[0]["EmployeeType"].ToString().Trim();
                        }
                    }
                    if (empType.Length > 1) { empType = empType.Substring(0, 1); }
                }
                // A non-empty return means failure: the loop stops, no employee rows are saved,
                // and the finally block then runs the delete with an empty id list.
                rtnMsg = adminDAL.InsertUpdateDesignation('I', 0, drDes["Designation"].ToString().Trim(), char.Parse(empType), Convert.ToInt16(1), char.Parse(empType));
                if (rtnMsg != "")
                {
                    success = false;
                    break;
                }
            }
            if (success)
            {
                // Lookups are loaded after the designation inserts, so designations new from this
                // sheet can be resolved by name.
                DataTable dtDesignation = adminDAL.GetDesignations(0);
                DataTable dtDepartment = adminDAL.GetDepartments(0);
                DataTable dtCastes = adminDAL.GetCastes(); 
                foreach (DataRow dr in dtSource.Rows)
                {
                    // rowNo starts at 1 and is raised before each row, so the first data row
                    // reports 2, matching its sheet row under the header.
                    rowNo++;
                    eCode = dr["EmpCode"].ToString().Trim();
                    // A blank EmpCode records an error and clears success, but the loop goes on to
                    // the next row.
                    if (eCode != "")
                    {
                        //PersonalDetails Tab
                        string surName = dr["SurName"].ToString();
                        string empName = dr["EmpName"].ToString().Trim();
                        // A surname is joined in front with a dot, so "A" and "B" give "A. B".
                        if (surName != "") { empName = surName + ". " + empName; }
                        string empShortName = dr["ShortName"].ToString().Trim();
                        // An unknown designation leaves id 0 and type 'T'.
                        DataRow[] drDg = dtDesignation.Select("Designation='" + dr["Designation"].ToString().Trim().Replace("'", "''") + "'");
                        Int16 desId = 0;
                        char desType = 'T';
                        if (drDg.Length > 0)
                        {
                            desId = Convert.ToInt16(drDg[0]["DesignationId"]);
                            desType = Convert.ToChar(drDg[0]["DesignationType"]);
                        }
                        // The department is matched by name first, then by code; if neither
                        // matches, id 0 triggers the invalid department message.
                        drDg = dtDepartment.Select("DepartmentName='" + dr["Department"].ToString().Trim().Replace("'", "''") + "'");
                        Int16 depId = 0;
                        if (drDg.Length > 0)
                        {
                            depId = Convert.ToInt16(drDg[0]["DepartmentId"]);
                        }
                        else
                        {
                            drDg = dtDepartment.Select("DepartmentCode='" + dr["Department"].ToString().Trim().Replace("'", "''") + "'");
                            if (drDg.Length > 0) { depId = Convert.ToInt16(drDg[0]["DepartmentId"]); }
                        }
                        if (depId == 0)
                        {
                            success = false;
                            sb.Append("<tr><td>" + HttpUtility.HtmlEncode(eCode) + ":Invalid department</td></tr>");
                        }
                        // Gender defaults to 'M'; otherwise the first character of the cell is
                        // used.
                        char gender = 'M';
                        if (dr["Gender"].ToString().Trim() != "")
                        {
                            string gen = dr["Gender"].ToString().Trim();
                            if (gen.Length > 1) { gender = char.Parse(gen.Substring(0, 1)); }
                            else { gender = char.Parse(gen); }
                        }
                        string dob = dr["DateOfBirth"].ToString();
                        DateTime dt;
                        // A date is parsed with en-IN culture and rewritten as dd-MMM-yyyy.
                        // Unparsable text goes to General.DateConversion, and an empty cell stays
                        // empty.
                        if (dob != "") { if (DateTime.TryParse(dob, new System.Globalization.CultureInfo("en-IN"), 0, out dt)) { dob = dt.ToString("dd-MMM-yyyy"); } else { dob = General.DateConversion(dob); } }
                        string doj = dr["DateOfJoining"].ToString();
                        if (doj != "") { if (DateTime.TryParse(doj, new System.Globalization.CultureInfo("en-IN"), 0, out dt)) { doj = dt.ToString("dd-MMM-yyyy"); } else { doj = General.DateConversion(doj); } }

                        // Parts are joined with CRLF, so an empty DoorNo with a Street gives a
                        // leading line break. The Address column is used only when all four parts
                        // are empty.
                        StringBuilder sbAddress = new StringBuilder();
                        sbAddress.Append(dr["DoorNo"].ToString().Trim());
                        if (dr["Street"].ToString().Trim() != "") { sbAddress.Append("\r\n" + dr["Street"].ToString().Trim()); }
                        if (dr["City"].ToString().Trim() != "") { sbAddress.Append("\r\n" + dr["City"].ToString().Trim()); }
                        if (dr["State"].ToString().Trim() != "") { sbAddress.Append("\r\n" + dr["State"].ToString().Trim()); }
                        if (sbAddress.ToString() == "") { sbAddress.Append(dr["Address"].ToString()); }
                        string phNo = dr["PhoneNo"].ToString().Trim();
                        string mobNo = dr["MobileNo"].ToString().Trim();
                        string emailId = dr["EmailId"].ToString().Trim();
                        string maritalStatus = dr["MaritalStatus"].ToString();
                        string marriageDate = dr["MarriageDate"].ToString();
                        string bankName = dr["BankName"].ToString().Trim();
                        string accNo = dr["BankAccNo"].ToString().Trim();
                        string pfNo = dr["PFNo"].ToString().Trim();
                        string panNo = dr["PanNo"].ToString().Trim();
                        string aadharNo = dr["AdharCardNo"].ToString().Trim();
                        string ifscCode = dr["IFSCCode"].ToString().Trim();
                        string rtgsNo = dr["RTGSNo"].ToString().Trim();
                        string deviceid = dr["deviceid"].ToString().Trim();
                        // The shift defaults to 1; a non-numeric cell makes Convert throw, which
                        // ends the import through the catch block.
                        short shiftid = 01;
                        if (dr["shiftid"].ToString().Trim() != string.Empty)
                        {
                            shiftid = Convert.ToInt16(dr["shiftid"]);
                        }

                        // Once any row has failed, later rows are only checked (code, department)
                        // and never saved.
                        if (success)
                        {
                            int empId = 0;
                            // Id 0 requests an insert, and the new id comes back in empId.
                            rtnMsg = cDAL.InsertUpdateEmployee(0, desType, empName, empShortName, desId, depId, gender, dob, doj, sbAddress.ToString(), "", phNo, mobNo, emailId, out empId, eCode, "", deviceid, maritalStatus, marriageDate, bankName, accNo, pfNo, panNo, aadharNo, ifscCode, rtgsNo, shiftid);
                            // The id is recorded even when an error message is returned, so
                            // rollback covers it; the list looks like "12,15," with a trailing
                            // comma.
                            empIds.Append(empId.ToString() + ",");
                            if (rtnMsg != "")
                            {
                                success = false;
                                sb.Append("<tr><td>" + HttpUtility.HtmlEncode(eCode) + " personal details error:" + HttpUtility.HtmlEncode(rtnMsg) + "</td></tr>");
                            }
                            else
                            {
                                //Qualification tab
                                #region "Qualification Details Save"
                                string ugDeg = dr["UGDegree"].ToString().Trim();
                                string ugSpl = dr["ugbranch"].ToString().Trim();
                                int ugSubId = 0;
                                double ugprsg=0;
                                string ugGrd = "";
                                DataTable dtPg = new DataTable();
                                dtPg.Columns.Add("SlNo", Type.GetType("System.Int32"));
                                dtPg.Columns.Add("EmployeeID", Type.GetType("System.Int32"));
                                dtPg.Columns.Add("Qualification", Type.GetType("System.String"));
                                dtPg.Columns.Add("Specialisation", Type.GetType("System.String"));
                                dtPg.Columns.Add("YOP", Type.GetType("System.Int32"));
                                dtPg.Columns.Add("Percentage", Type.GetType("System.String"));
                                dtPg.Columns.Add("Grade", Type.GetType("System.String"));
                                dtPg.Columns.Add("Remarks", Type.GetType("System.String"));
                                int serialno = 1;
                                if (dr["PGDegree"].ToString().Trim() != "")
                                {
                                    // Degrees and specialisations are split on commas and paired
                                    // by position. For example "MSc,MPhil" with "Physics" gives
                                    // (MSc, Physics) and (MPhil, ""). Empty entries are skipped,
                                    // and SlNo counts only the kept ones.
                                    string[] pgDegs = dr["PGDegree"].ToString().Split(',');
                                    string[] pgSpls = dr["PGSpecialization"].ToString().Split(',');
                                    for (int i = 0; i < pgDegs.Length; i++)
                                    {
                                        if (pgDegs[i] != "")
                                        {
                                            DataRow drpg = dtPg.NewRow();
                                            drpg["SlNo"] = serialno;
                                            drpg["EmployeeID"] = empId;
                                            drpg["Qualification"] = pgDegs[i].Trim();
                                            if (pgSpls.Length > i) { drpg["Specialisation"] = pgSpls[i].Trim(); }
                                            else { drpg["Specialisation"] = ""; }
                                            dtPg.Rows.Add(drpg);
                                            serialno++;
                                        }
                                    }
                                }
                                string sscBoard = dr["sscboard"].ToString().Trim();
                                int sscyop = 0;
                                int hscyop = 0;
                                double sscpercent=0;
                                double hscpercent = 0;
                                // Any unparsable year or percentage becomes 0.
                                if(!int.TryParse(dr["sscyop"].ToString(), out sscyop)) { sscyop = 0;}
                                if (!double.TryParse(dr["sscpercent"].ToString(), out sscpercent)) { sscpercent=0; }
                                string hscBoard = dr["interboard"].ToString().Trim();
                                if (!int.TryParse(dr["interyop"].ToString(), out hscyop)) { hscyop = 0; }
                                if (!double.TryParse(dr["interpercent"].ToString(), out hscpercent)) { hscpercent = 0; }
                                if (!double.TryParse(dr["ugpercent"].ToString().Trim(), out ugprsg)) { ugprsg = 0; }
                                // Clone copies only the schema, so the other-qualification table
                                // starts empty with the same columns.
                                DataTable dtOTherQ = dtPg.Clone();
                                serialno = 1;
                                if (dr["OtherQualification"].ToString().Trim()!="")
                                {
                                    DataRow drpg = dtOTherQ.NewRow();
                                    drpg["SlNo"] = serialno;
                                    drpg["EmployeeID"] = empId;
                                    drpg["Qualification"] = dr["OtherQualification"].ToString().Trim();
                                    drpg["Specialisation"] = "";
                                    drpg["YOP"] = 0;
                                    dtOTherQ.Rows.Add(drpg);
                                    serialno++;
                                }
                                // The UG subject id is always 0 and the grade always empty here.
                                rtnMsg = cDAL.UpdateEmployeeQualifications(empId, ugDeg, ugSpl, ugSubId, ugprsg, ugGrd, dtPg, sscBoard, sscyop, sscpercent, hscBoard, hscyop, hscpercent, dtOTherQ);
                                if (rtnMsg != "")
                                {
                                    sb.Append("<tr><td>" + HttpUtility.HtmlEncode(eCode) + " qualification error:" + HttpUtility.HtmlEncode(rtnMsg) + "</td></tr>");
                                    success = false;
                                }
                                #endregion

                                if (success)
                                {
                                    //Experiance Tab
                                    #region "Experience save"
                                    string subjs = "";
                                    string rmks = "";
                                    double teachingExp = 0;
                                    double researchExp = 0;
                                    double prvsalary = 0;
                                    // TryParse already sets 0 on failure, so an unparsable cell
                                    // leaves the experience at 0.
                                    if (double.TryParse(dr["TeachingExperience"].ToString().Trim(), out teachingExp)) { teachingExp = Convert.ToDouble(dr["TeachingExperience"].ToString().Trim()); }
                                    if (double.TryParse(dr["ResearchExperience"].ToString().Trim(), out researchExp)) { researchExp = Convert.ToDouble(dr["ResearchExperience"].ToString().Trim()); }
                                    if (double.TryParse(dr["previoussalary"].ToString().Trim(), out prvsalary)) { prvsalary = Convert.ToDouble(dr["previoussalary"].ToString().Trim()); }
                                    DataTable dtExp = new DataTable();
                                    dtExp.Columns.Add("EmployeeID", typeof(Int16));
                                    dtExp.Columns.Add("Experience", typeof(Double));
                                    dtExp.Columns.Add("SubjectsHandled", typeof(String));
                                    dtExp.Columns.Add("Remarks", typeof(String));
                                    dtExp.Columns.Add("TeachingExperience", typeof(Double));
                                    dtExp.Columns.Add("ResearchExperience", typeof(Double));
                                    dtExp.Columns.Add("serialno", typeof(byte));
                                    dtExp.Columns.Add("salary", typeof(double));
                                    dtExp.Columns.Add("payscale", typeof(string));
                                    dtExp.Columns.Add("periodfrom", typeof(DateTime));
                                    dtExp.Columns.Add("periodto", typeof(DateTime));
                                    serialno = 1;
                                    // The teaching row takes serial 1 and the research row the
                                    // next serial; without teaching experience, research gets 1.
                                    if (teachingExp > 0)
                                    {
                                        DataRow drExp = dtExp.NewRow();
                                        drExp["EmployeeID"] = empId;
                                        drExp["SubjectsHandled"] = subjs;
                                        drExp["Remarks"] = rmks;
                                        drExp["TeachingExperience"] = teachingExp;
                                        drExp["serialno"] = serialno;
                                        drExp["salary"] = prvsalary;
                                        dtExp.Rows.Add(drExp);
                                        serialno++;
                                    }
                                    if (researchExp > 0)
                                    {
                                        DataRow drExp = dtExp.NewRow();
                                        drExp["EmployeeID"] = empId;
                                        drExp["SubjectsHandled"] = rmks;
                                        drExp["ResearchExperience"] = researchExp;
                                        drExp["serialno"] = serialno;
                                        dtExp.Rows.Add(drExp);
                                    }
                                    // The update runs only when at least one row exists; otherwise
                                    // rtnMsg is still empty from the qualification stage, so the
                                    // check below passes.
                                    if (dtExp.Rows.Count > 0)
                                    {
                                        rtnMsg = cDAL.UpdateEmployeeExperience(empId, dtExp, 0);
                                    }
                                    if (rtnMsg != "")
                                    {
                                        sb.Append("<tr><td>" + HttpUtility.HtmlEncode(eCode) + " experience details error:" + HttpUtility.HtmlEncode(rtnMsg) + "</td></tr>");
                                        success = false;
                                    }
                                    #endregion


                                    if (success)
                                    {
                                         rtnMsg = "";
                                        //Family details tab
                                        #region "Family Detail Tab Save"
                                        string religion = dr["Religion"].ToString().Trim();
                                        string category = dr["Category"].ToString().Trim();
                                        string appoitment = dr["Appointment"].ToString().Trim();
                                        string appointType = dr["AppointmentType"].ToString().Trim();
                                        string facType = dr["FacultyType"].ToString().Trim();
                                        string payScale = dr["PayScale"].ToString().Trim();
                                        string salarymode = dr["SalaryMode"].ToString().Trim();
                                        string BloodGrp = dr["bloodgroup"].ToString().Trim();
                                        string emergencyContact = dr["emergencycontactno"].ToString().Trim();
                                        string caste = dr["caste"].ToString().Trim();
                                        Int16 categoryid = 0;
                                        Int16 casteid = 0;
                                        // Category is matched against the top-level castes, and
                                        // caste against the sub-castes of that match; any miss
                                        // leaves the id at 0.
                                        DataRow[] drCast = dtCastes.Select("castename='" + category.Replace("'", "''") + "'");
                                        if (drCast.Length > 0)
                                        {
                                            categoryid = Convert.ToInt16(drCast[0]["casteid"]);
                                            DataTable dtSubCaste = adminDAL.GetCastes(Convert.ToInt16(drCast[0]["casteid"]));
                                            drCast = dtSubCaste.Select("castename='" + caste.Replace("'", "''") + "'");
                                            if (drCast.Length > 0)
                                            {
                                                casteid = Convert.ToInt16(drCast[0]["casteid"]);
                                            }
                                        }
                                        rtnMsg = cDAL.UpdateEmployeeOtherDetails(empId, religion, categoryid, appoitment, appointType, facType, payScale, salarymode, BloodGrp, emergencyContact, casteid);
                                        if (rtnMsg != "")
                                        {
                                            sb.Append("<tr><td>" + HttpUtility.HtmlEncode(eCode) + " other details error:" + HttpUtility.HtmlEncode(rtnMsg) + "</td></tr>");
                                            success = false;
                                        }
                                        
                                        if (success)
                                        {
                                            rtnMsg = "";
                                            string fatherName = dr["FatherName"].ToString().Trim();
                                            string MotherName = dr["MotherName"].ToString().Trim();
                                            DataTable dtFamily = new DataTable();
                                            dtFamily.Columns.Add("employeeid", typeof(Int16));
                                            dtFamily.Columns.Add("serialno", typeof(byte));
                                            dtFamily.Columns.Add("membername", typeof(string));
                                            dtFamily.Columns.Add("relation", typeof(char));
                                            dtFamily.Columns.Add("age", typeof(double));
                                            dtFamily.Columns.Add("insurancename", typeof(string));
                                            dtFamily.Columns.Add("insuranceno", typeof(string));
                                            dtFamily.Columns.Add("aadhar", typeof(string));
                                            dtFamily.Columns.Add("dob", typeof(DateTime));
                                            serialno = 1;
                                            // Father and mother are saved in separate calls,
                                            // reusing the table after clearing it; serialno is set
                                            // to 0 for both.
                                            if (fatherName != "")
                                            {
                                                DataRow drFam = dtFamily.NewRow();
                                                drFam["employeeid"] = empId;
                                                drFam["serialno"] = 0;
                                                drFam["membername"] = fatherName;
                                                drFam["relation"] = 'F';
                                                dtFamily.Rows.Add(drFam);
                                                rtnMsg = cDAL.UpdateEmployeeFamilyDetails(empId, dtFamily, 0);
                                                serialno++;
                                            }
                                            // With no father name rtnMsg is still empty, so the
                                            // mother is still processed.
                                            if (rtnMsg == "")
                                            {
                                                if (MotherName != "")
                                                {
                                                        dtFamily.Rows.Clear();
                                                        DataRow drFam = dtFamily.NewRow();
                                                        drFam["employeeid"] = empId;
                                                        drFam["serialno"] = 0;
                                                        drFam["membername"] = MotherName;
                                                        drFam["relation"] = 'M';
                                                        dtFamily.Rows.Add(drFam);
                                                        if (dtFamily.Rows.Count > 0)
                                                        {
                                                            rtnMsg = cDAL.UpdateEmployeeFamilyDetails(empId, dtFamily, 0);
                                                        }
                                                        if (rtnMsg != "")
                                                        {
                                                            sb.Append("<tr><td>" + HttpUtility.HtmlEncode(eCode) + " mother details error:" + HttpUtility.HtmlEncode(rtnMsg) + "</td></tr>");
                                                            success = false;
                                                        }
                                                    
                                                }
                                            }
                                            else
                                            {  
                                                sb.Append("<tr><td>" + HttpUtility.HtmlEncode(eCode) + " father details error:" + HttpUtility.HtmlEncode(rtnMsg) + "</td></tr>");
                                                success = false;
                                            }
                                        }
                                        #endregion
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        sb.Append("<tr><td>Pleas enter employee code in row.no " + rowNo + "</td></tr>");
                        success = false;
                    }
                }
            }
        }
        catch (Exception Ex)
        {
            // Any exception, including a missing sheet column, since the DataRow indexer throws
            // for unknown names, is reported with the last employee code read.
            success = false;
            sb.Append("<tr><td>General error:" + HttpUtility.HtmlEncode(eCode) + ":" + HttpUtility.HtmlEncode(Ex.Message) + "</td></tr>");
        }
        finally
        {
            if (success == false)
            {
                // Deletes every employee created in this call; this also runs after an exception.
                string resp = cDAL.DeleteEmployees(empIds.ToString());
                if (resp != "")
                {
                    sb.Append("<br/>Delete Error : " + HttpUtility.HtmlEncode(resp));
                }
                sb.Append("</td></tr>");
            }
            // The uploaded temporary file is removed whether the import succeeded or not.
            if (System.IO.File.Exists(filepath)) { System.IO.File.Delete(filepath); }
        }
        sb.Append("</table>");
        // On success the error table is discarded, so the caller receives an empty string.
        if (success) { sb = new StringBuilder(); }
        return sb.ToString();
    }
}
