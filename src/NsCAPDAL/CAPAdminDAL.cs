using System.Data;

namespace NsCAPDAL
{
    // Data access of the administration tables (departments, designations, ...).
    public class CAPAdminDAL
    {
        // Departments; 0 = all of them.
        public DataTable GetDepartments(int departmentId)
        {
            // With 0 the first test holds for every row, so one statement gives the full list; an
            // unknown id gives an empty table.
            return CAPDatabase.Table("SELECT DepartmentId, DepartmentName, DepartmentCode FROM tblDepartments WHERE @id = 0 OR DepartmentId = @id ORDER BY DepartmentName",
                "@id", departmentId);
        }

        // Designations with their type (T teaching, N non-teaching); 0 = all of them.
        public DataTable GetDesignations(int designationId)
        {
            return CAPDatabase.Table("SELECT DesignationId, Designation, DesignationType FROM tblDesignations WHERE @id = 0 OR DesignationId = @id ORDER BY Designation",
                "@id", designationId);
        }

        // Leave types; 0 = all of them.
        public DataTable GetLeaveTypes(int leaveTypeId)
        {
            return CAPDatabase.Table("SELECT LId, LName, LSName, LType, CheckEligibility FROM tblLeaveTypes WHERE @id = 0 OR LId = @id ORDER BY LId",
                "@id", leaveTypeId);
        }

        // Designations of one type (T teaching, N non-teaching; any other letter: all of them).
        public DataTable GetDesignations(char designationType)
        {
            // Any letter other than T or N makes the first test true for every row, so 'X' lists
            // both kinds.
            return CAPDatabase.Table("SELECT DesignationId, Designation, DesignationType FROM tblDesignations WHERE @type NOT IN ('T', 'N') OR DesignationType = @type ORDER BY Designation",
                "@type", designationType.ToString());
        }

        // The screen whose link page, stored encrypted, is this one.
        public DataTable GetScreenDetailsByLinkPage(string linkPage)
        {
            return CAPDatabase.Table("SELECT ScreenId, ScreenName, LinkPage FROM tblScreens WHERE LinkPage = @link", "@link", linkPage);
        }

        // Creates (mode I, when no designation has that name) or renames (U) a designation of type T or N; "" when done, else the error.
        public string InsertUpdateDesignation(char mode, int designationId, string designation, char designationType, short hierarchy, char p6)
        {
            try
            {
                // A blank or all-space name answers "" like a success and writes nothing; a null
                // name throws inside the try and comes back as the exception's message.
                if (designation.Trim() == "")
                    return "";
                // Only 'I' inserts; any other mode updates. A name already present makes the
                // insert a no-op that still answers "". Hierarchy is written only on insert.
                if (mode == 'I')
                    CAPDatabase.Execute("INSERT INTO tblDesignations (Designation, DesignationType, Hierarchy) SELECT @name, @type, @hierarchy WHERE NOT EXISTS (SELECT 1 FROM tblDesignations WHERE Designation = @name)",
                        "@name", designation, "@type", designationType.ToString(), "@hierarchy", hierarchy);
                else
                    CAPDatabase.Execute("UPDATE tblDesignations SET Designation = @name, DesignationType = @type WHERE DesignationId = @id",
                        "@name", designation, "@type", designationType.ToString(), "@id", designationId);
                return "";
            }
            catch (System.Exception ex)
            {
                return ex.Message;
            }
        }

        // The caste categories (casteid, castename).
        public DataTable GetCastes()
        {
            // Categories are the rows whose ParentCasteId is 0; a row with a NULL parent matches
            // neither this list nor any sub-caste list.
            return GetCastes(0);
        }

        // The sub-castes of a category (casteid, castename); 0 = the categories.
        public DataTable GetCastes(short parentCasteId)
        {
            return CAPDatabase.Table("SELECT CasteId AS casteid, CasteName AS castename FROM tblCastes WHERE ParentCasteId = @parent ORDER BY CasteName",
                "@parent", parentCasteId);
        }

        // The assignments an employee gave, newest first (the pages pass null for p1).
        public DataTable showAssignments(object p1, int employeeId)
        {
            return CAPDatabase.Table("SELECT AID, ADate, Assignment, Attachments FROM tblAssignments WHERE AssignedBy = @emp ORDER BY ADate DESC, AID DESC",
                "@emp", employeeId);
        }

        // The attachment of an assignment, a file under ~/Employee/Assignments/; no row when it has none.
        public DataTable getAttachments(int aid)
        {
            // A NULL Attachments fails "<> ''" too, so both NULL and empty give no row.
            return CAPDatabase.Table("SELECT Attachments FROM tblAssignments WHERE AID = @aid AND Attachments <> ''", "@aid", aid);
        }

        // Deletes those assignments of a comma list ("4,7") that the employee p2 (the signed-in assignor's id) gave, with their staff, responses and remarks.
        public string deleteAssignments(string aidList, object p2)
        {
            // The list and each AID are wrapped in commas, so 4 matches ",4," inside ",4,7," but
            // not the 4 of ",14,"; an entry with a space, as in "4, 7", never matches.
            // tblAssignments goes last because the AssignedBy subquery reads it to filter the
            // child tables. Ids given by someone else are skipped.
            const string assignments = " WHERE instr(',' || @ids || ',', ',' || AID || ',') > 0 AND AID IN (SELECT AID FROM tblAssignments WHERE AssignedBy = @by);";
            return Write("DELETE FROM tblAssignmentRemarks" + assignments + "DELETE FROM tblAssignmentResponses" + assignments
                + "DELETE FROM tblAssignmentStaff" + assignments + "DELETE FROM tblAssignments" + assignments, "Deleted.", "@ids", aidList, "@by", p2);
        }

        // The staff an assignment is given to with their status (o open, c closed).
        public DataTable showAssignedStaff(int aid)
        {
            return CAPDatabase.Table("SELECT s.AStatus, e.EmployeeCode AS ECode, e.EmployeeName AS EName, d.DepartmentName AS Department, g.Designation"
                + " FROM tblAssignmentStaff s JOIN tblEmployees e ON e.EmployeeId = s.EmployeeId LEFT JOIN tblDepartments d ON d.DepartmentId = e.DepartmentId"
                + " LEFT JOIN tblDesignations g ON g.DesignationId = e.DesignationId WHERE s.AID = @aid ORDER BY e.EmployeeCode", "@aid", aid);
        }

        /// <summary>
        /// The staff rows of one assignment whose code is in the comma list, wrapped as in
        /// deleteAssignments: "E1,E12" becomes ",E1,E12,", so E1 does not match E12. The trailing
        /// ";" lets the next statement follow.
        /// </summary>
        const string AssignedStaff = " WHERE AID = @aid AND EmployeeId IN (SELECT EmployeeId FROM tblEmployees WHERE instr(',' || @codes || ',', ',' || EmployeeCode || ',') > 0);";

        // Takes the staff of a comma list of employee codes off an assignment, with their responses and remarks.
        public string deleteAssignedStaff(string employeeCodes, int aid)
        {
            return Write("DELETE FROM tblAssignmentRemarks" + AssignedStaff + "DELETE FROM tblAssignmentResponses" + AssignedStaff + "DELETE FROM tblAssignmentStaff" + AssignedStaff,
                "Deleted.", "@codes", employeeCodes, "@aid", aid);
        }

        // Opens the assignment again for those of the staff (comma list of codes) whose status is closed and closes it for the others.
        public string ModifyStatus(string employeeCodes, int aid)
        {
            // Each row flips on its own: 'o' becomes 'c' and anything else, NULL included, becomes
            // 'o', so a second call with the same codes restores the first state.
            return Write("UPDATE tblAssignmentStaff SET AStatus = CASE AStatus WHEN 'o' THEN 'c' ELSE 'o' END" + AssignedStaff, "Status changed.", "@codes", employeeCodes, "@aid", aid);
        }

        // An assignee's responses to an assignment, the assignor's remarks on them and the assignee's name.
        public DataSet getResponses(int aid, string employeeCode)
        {
            // The shared tail ends in "ORDER BY RDate, " and each query adds its own tie-breaker:
            // RID for responses, rowid for remarks. An unknown code makes the subquery NULL, which
            // matches nothing, so all three tables come back empty.
            const string assignee = " WHERE AID = @aid AND EmployeeId = (SELECT EmployeeId FROM tblEmployees WHERE EmployeeCode = @code) ORDER BY RDate, ";
            return CAPDatabase.Query("SELECT RID, RDate, Response, Attachments FROM tblAssignmentResponses" + assignee + "RID;"
                + "SELECT RDate, Remarks FROM tblAssignmentRemarks" + assignee + "rowid;"
                + "SELECT EmployeeName AS EName FROM tblEmployees WHERE EmployeeCode = @code;", "@aid", aid, "@code", employeeCode);
        }

        // Adds the assignor's remarks on an assignee's work.
        public string saveAssignerRemarks(int aid, string employeeCode, string remarks)
        {
            return Write("INSERT INTO tblAssignmentRemarks (AID, EmployeeId, RDate, Remarks) SELECT @aid, EmployeeId, @date, @remarks FROM tblEmployees WHERE EmployeeCode = @code",
                "Remarks saved.", "@aid", aid, "@code", employeeCode, "@date", CAPDatabase.IsoDate(General.ConvertUTCTimeToIndianTime()), "@remarks", remarks);
        }

        const string SelfAssignments = "SELECT a.AID, a.ADate, a.Assignment, a.Attachments, s.AStatus, b.EmployeeName AS AssignedBy, g.Designation"
            + " FROM tblAssignmentStaff s JOIN tblAssignments a ON a.AID = s.AID JOIN tblEmployees b ON b.EmployeeId = a.AssignedBy"
            + " LEFT JOIN tblDesignations g ON g.DesignationId = b.DesignationId WHERE s.EmployeeId = @emp";

        // The assignments given to an employee, newest first, with the assignor's name and designation.
        public DataTable showSelfAssignments(int employeeId)
        {
            return CAPDatabase.Table(SelfAssignments + " ORDER BY a.ADate DESC, a.AID DESC", "@emp", employeeId);
        }

        // An assignment given to an employee, the employee's responses to it and the assignor's remarks.
        public DataSet showResponses(int aid, int employeeId)
        {
            return CAPDatabase.Query(SelfAssignments + " AND s.AID = @aid;"
                + "SELECT RID, RDate, Response, Attachments FROM tblAssignmentResponses WHERE AID = @aid AND EmployeeId = @emp ORDER BY RDate, RID;"
                + "SELECT RDate, Remarks FROM tblAssignmentRemarks WHERE AID = @aid AND EmployeeId = @emp ORDER BY RDate, rowid;", "@aid", aid, "@emp", employeeId);
        }

        // The highest response id in MaxNo, 0 when there is none.
        public DataTable getMaxResponseID()
        {
            return CAPDatabase.Table("SELECT IFNULL(MAX(RID), 0) AS MaxNo FROM tblAssignmentResponses");
        }

        // Saves an assignee's response with the comma list of its files under ~/Employee/Responses/.
        public string saveResponse(int responseId, int employeeId, int aid, string response, string attachments)
        {
            // RID comes from the caller, not from the table. A null list becomes "", and Trim(',')
            // drops leading and trailing commas: ",a.pdf,b.pdf," is stored as "a.pdf,b.pdf".
            return Write("INSERT INTO tblAssignmentResponses (RID, AID, EmployeeId, RDate, Response, Attachments) VALUES (@rid, @aid, @emp, @date, @response, @files)",
                "Response saved.", "@rid", responseId, "@aid", aid, "@emp", employeeId, "@date", CAPDatabase.IsoDate(General.ConvertUTCTimeToIndianTime()),
                "@response", response, "@files", (attachments ?? "").Trim(','));
        }

        // The present staff of a department: EmployeeId, EName.
        public DataTable GetStaff(int departmentId)
        {
            return CAPDatabase.Table("SELECT EmployeeId, EmployeeName AS EName FROM tblEmployees WHERE DepartmentId = @dept AND Status = 'P' ORDER BY EmployeeName",
                "@dept", departmentId);
        }

        const string PendingAssignments = "SELECT e.EmployeeName AS EName, g.Designation, d.DepartmentName AS Department, a.Assignment, a.Attachments, a.ADate,"
            + " CAST(julianday(@today) - julianday(date(a.ADate)) AS INTEGER) AS PDays FROM tblAssignments a JOIN tblAssignmentStaff s ON s.AID = a.AID"
            + " JOIN tblEmployees e ON e.EmployeeId = s.EmployeeId LEFT JOIN tblDepartments d ON d.DepartmentId = e.DepartmentId"
            + " LEFT JOIN tblDesignations g ON g.DesignationId = e.DesignationId WHERE a.AssignedBy = @admin AND s.AStatus = 'o'";

        // The assignments an assignor gave between two dates that are still open, with the days they have been pending.
        public DataTable getAssignments(int employeeId, string fromDate, string toDate)
        {
            // BETWEEN is inclusive at both ends and compares text with date()'s yyyy-MM-dd, so the
            // bounds must come out of IsoDate in that form. @today carries no time.
            return CAPDatabase.Table(PendingAssignments + " AND date(a.ADate) BETWEEN @from AND @to ORDER BY a.ADate, e.EmployeeName", "@admin", employeeId,
                "@from", CAPDatabase.IsoDate(fromDate), "@to", CAPDatabase.IsoDate(toDate), "@today", CAPDatabase.IsoDate(General.ConvertUTCTimeToIndianTime().Date));
        }

        // The assignments an assignor gave that are still open for one employee, or for the staff of a department when employeeId is 0.
        public DataTable getAssignmentsReport(int adminId, int employeeId, int departmentId)
        {
            return CAPDatabase.Table(PendingAssignments + " AND (@emp = 0 OR s.EmployeeId = @emp) AND (@dept = 0 OR e.DepartmentId = @dept) ORDER BY e.EmployeeName, a.ADate",
                "@admin", adminId, "@emp", employeeId, "@dept", departmentId, "@today", CAPDatabase.IsoDate(General.ConvertUTCTimeToIndianTime().Date));
        }

        // The courses in [0]: CourseId, CourseName, CourseCode (the pages pass false for p).
        public DataTable[] GetCourses(bool p)
        {
            return new[] { CAPDatabase.Table("SELECT CourseId, CourseName, CourseCode FROM tblCourses ORDER BY CourseName") };
        }

        // A course's branches (BranchId, Branch) and semesters (SemesterId, SemesterName).
        public DataSet GetBranchesAndSemestersByCourseId(int courseId)
        {
            return CAPDatabase.Query("SELECT BranchId, Branch FROM tblBranches WHERE CourseId = @course ORDER BY Branch;"
                + "SELECT SemesterId, SemesterName FROM tblSemesters WHERE CourseId = @course ORDER BY SemesterId;", "@course", courseId);
        }

        // The additional work of all faculty with their department, code and name; periods as dd/MM/yyyy.
        public DataTable GetFacultyAdditionalWork()
        {
            return GetFacultyAdditionalWork(0);
        }

        // The additional work of one employee (0 = all).
        public DataTable GetFacultyAdditionalWork(int employeeId)
        {
            // w.FDate in ORDER BY names the table column, not the dd/MM/yyyy alias, so the sort is
            // by the stored date. An annual work without FDate sorts as the first of January of
            // its WorkYear; SerialNo breaks ties.
            return CAPDatabase.Table("SELECT w.SerialNo, w.EmployeeId, e.DepartmentId, e.EmployeeCode, e.EmployeeName, w.WorkType, w.WorkPeriodType,"
                + " strftime('%d/%m/%Y', w.FDate) AS FDate, strftime('%d/%m/%Y', w.TDate) AS TDate, w.WorkYear, w.NameOfWork, w.WorkDescription"
                + " FROM tblFacultyAdditionalWork w JOIN tblEmployees e ON e.EmployeeId = w.EmployeeId WHERE @emp = 0 OR w.EmployeeId = @emp"
                + " ORDER BY e.EmployeeName, IFNULL(w.FDate, w.WorkYear || '-01-01'), w.SerialNo", "@emp", employeeId);
        }

        // Adds (serialNo 0) or updates an additional work: from and to dates (dd-MMM-yyyy) for a period (P), the year for an annual work (A).
        public string SaveFacultyAdditionalWork(int serialNo, int employeeId, char workType, char workPeriodType, string fromDate, string toDate, int workYear, string workName, string workDescription)
        {
            // 'P' sets both dates and clears the year; any other period type clears the dates and
            // keeps the year.
            bool period = workPeriodType == 'P';
            // The (object) cast lets the conditional mix null with an int; one array serves both
            // statements.
            object[] parameters = { "@serial", serialNo, "@emp", employeeId, "@type", workType.ToString(), "@period", workPeriodType.ToString(),
                "@from", period ? CAPDatabase.IsoDate(fromDate) : null, "@to", period ? CAPDatabase.IsoDate(toDate) : null, "@year", period ? (object)null : workYear,
                "@name", workName, "@description", workDescription };
            if (serialNo == 0)
                return Write("INSERT INTO tblFacultyAdditionalWork (EmployeeId, WorkType, WorkPeriodType, FDate, TDate, WorkYear, NameOfWork, WorkDescription)"
                    + " VALUES (@emp, @type, @period, @from, @to, @year, @name, @description)", "Saved.", parameters);
            return Write("UPDATE tblFacultyAdditionalWork SET EmployeeId = @emp, WorkType = @type, WorkPeriodType = @period, FDate = @from, TDate = @to, WorkYear = @year,"
                + " NameOfWork = @name, WorkDescription = @description WHERE SerialNo = @serial", "Updated.", parameters);
        }

        // Deletes an additional work.
        public string DeleteFacultyAdditionalWork(int serialNo)
        {
            return Write("DELETE FROM tblFacultyAdditionalWork WHERE SerialNo = @serial", "Deleted.", "@serial", serialNo);
        }

        // Runs the statements of a write in one transaction and answers done, else the error.
        static string Write(string sql, string done, params object[] parameters)
        {
            return CAPDatabase.InTransaction(connection =>
            {
                CAPDatabase.Execute(connection, sql, parameters);
                return done;
            });
        }

        // The on and off duty times (HH:mm) of the first shift's first day.
        public DataTable GetStaffWorkingHours()
        {
            // The lowest ShiftId and, within it, the lowest DayId; no shifts gives an empty table.
            return CAPDatabase.Table("SELECT OnDutyTime, OffDutyTime FROM tblShifts ORDER BY ShiftId, DayId LIMIT 1");
        }
    }
}
