using System.Data;

namespace NsCAPDAL
{
    // Data access of the employee tables (staff, payroll, leaves, attendance).
    public class CAPEmpDAL
    {
        // The employee with this code: Tables[0] holds its row, empty when there is none.
        public DataSet GetEmployeeDetails(string employeeCode)
        {
            return CAPDatabase.Query("SELECT EmployeeId, EmployeeCode, EmployeeName, DepartmentId, DesignationId, strftime('%d/%m/%Y', DOJ) AS DOJ FROM tblEmployees WHERE EmployeeCode = @code",
                "@code", employeeCode);
        }

        // The present staff of a department (0 = all departments) in Tables[0].
        public DataSet GetEmployeesList(int departmentId)
        {
            return CAPDatabase.Query("SELECT e.EmployeeId, e.EmployeeCode, e.EmployeeName, e.ShortName, e.Gender, strftime('%d/%m/%Y', e.DOJ) AS DOJ, g.Designation, e.DepartmentId, e.DeviceId "
                + "FROM tblEmployees e LEFT JOIN tblDesignations g ON g.DesignationId = e.DesignationId WHERE e.Status = 'P' AND (@dept = 0 OR e.DepartmentId = @dept) ORDER BY e.EmployeeName",
                "@dept", departmentId);
        }

        public DataSet GetStaffAttendanceMaster(int employeeId, int departmentId, string fromDate, string toDate)
        {
            return GetStaffAttendanceMaster(employeeId, departmentId, fromDate, toDate, "");
        }

        // The attendance of a period (dd-MMM-yyyy) of one employee, a department or all (0), of type T, N or both:
        // holidays, employees, leaves, punches, the day schedule, relaxations and LOP days.
        public DataSet GetStaffAttendanceMaster(int employeeId, int departmentId, string fromDate, string toDate, string employeeType)
        {
            const string staff = " FROM tblEmployees e WHERE (@emp = 0 OR e.EmployeeId = @emp) AND (@dept = 0 OR e.DepartmentId = @dept) AND (@type NOT IN ('T', 'N') OR e.EmployeeType = @type)"
                + " AND (e.ResignedDate IS NULL OR date(e.ResignedDate) >= @from) AND (e.DOJ IS NULL OR date(e.DOJ) <= @to)";
            return CAPDatabase.Query(
                "SELECT HolidayDate, ToDate FROM tblHolidays WHERE date(ToDate) >= @from AND date(HolidayDate) <= @to;"
                + "SELECT e.DepartmentId, e.EmployeeId, e.EmployeeCode, e.EmployeeName, IFNULL(e.DeviceId, '') AS DeviceId, CASE WHEN date(e.ResignedDate) <= @to THEN CAST(strftime('%d', e.ResignedDate) AS INTEGER) ELSE 0 END AS resignedday,"
                + " e.EmployeeType, (SELECT DepartmentCode FROM tblDepartments d WHERE d.DepartmentId = e.DepartmentId) AS DepartmentCode, strftime('%d/%m/%Y', e.DOJ) AS DOJ,"
                + " (SELECT Designation FROM tblDesignations g WHERE g.DesignationId = e.DesignationId) AS Designation" + staff + " ORDER BY e.EmployeeCode;"
                + "SELECT l.EmployeeId, l.LeaveFrom, l.LeaveTo, l.LeaveId AS leaveid, t.LSName AS LeaveType, l.IsHalfDay AS ishalfday FROM tblStaffLeaves l JOIN tblLeaveTypes t ON t.LId = l.LeaveId"
                + " WHERE date(l.LeaveTo) >= @from AND date(l.LeaveFrom) <= @to AND l.EmployeeId IN (SELECT e.EmployeeId" + staff + ");"
                + "SELECT c.Userid, strftime('%d/%m/%Y', c.CheckTime) AS CheckDate, c.CheckTime FROM checkinout c"
                + " WHERE date(c.CheckTime) BETWEEN @from AND @to AND c.Userid IN (SELECT e.DeviceId" + staff + ") ORDER BY c.CheckTime;"
                + "SELECT DayId AS dayid, Duration AS duration FROM tblShifts WHERE ShiftId = (SELECT MIN(ShiftId) FROM tblShifts);"
                + "SELECT r.EmployeeId, r.RelaxDays FROM tblAttendanceRelaxation r WHERE date(r.ToDate) >= @from AND date(r.FromDate) <= @to AND r.EmployeeId IN (SELECT e.EmployeeId" + staff + ");"
                + "SELECT p.EmployeeId, strftime('%d/%m/%Y', p.LOPDate) AS LOPDate, p.NoOfDays AS noofdays FROM tblLOPStaff p"
                + " WHERE date(p.LOPDate) BETWEEN @from AND @to AND p.EmployeeId IN (SELECT e.EmployeeId" + staff + ");",
                "@emp", employeeId, "@dept", departmentId, "@type", employeeType ?? "", "@from", CAPDatabase.IsoDate(fromDate), "@to", CAPDatabase.IsoDate(toDate));
        }

        // The saved payslips of one designation for "MM/yyyy": staff, earnings and deductions.
        public DataSet GeneratePaySlip(int designationId, string monthYear)
        {
            string[] parts = monthYear.Split('/');
            const string slips = " FROM tblPaySlips p JOIN tblEmployees e ON e.EmployeeId = p.EmployeeId WHERE e.DesignationId = @desig AND p.PayMonth = @month AND p.PayYear = @year";
            const string lines = "SELECT s.EmployeeId, d.HeadName, d.Amount FROM tblPaySlipDetails d JOIN (SELECT p.PaySlipId, p.EmployeeId" + slips + ") s ON s.PaySlipId = d.PaySlipId WHERE d.Type = ";
            return CAPDatabase.Query(
                "SELECT e.EmployeeId, e.EmployeeCode, e.EmployeeName, strftime('%d/%m/%Y', e.DOJ) AS DOJ" + slips + " ORDER BY e.EmployeeCode;"
                + lines + "'E' ORDER BY d.SeqNo;" + lines + "'D' ORDER BY d.SeqNo;",
                "@desig", designationId, "@month", int.Parse(parts[0]), "@year", int.Parse(parts[1]));
        }

        // The report of staff by department and course keys a department by its UnitCode, the department's id as text.
        // [0] departments (dptname, UnitCode) and [1] courses (coursename, CourseId).
        public DataSet getDepts_Courses_data()
        {
            return CAPDatabase.Query("SELECT DepartmentName AS dptname, CAST(DepartmentId AS TEXT) AS UnitCode FROM tblDepartments ORDER BY DepartmentName;"
                + "SELECT CourseId, CourseName AS coursename FROM tblCourses ORDER BY CourseName;");
        }

        // The present staff of a department ("0" = all): csid (code), empname.
        public DataTable GetStaffByDept(string deptCode)
        {
            return CAPDatabase.Table("SELECT EmployeeCode AS csid, EmployeeName AS empname FROM tblEmployees WHERE Status = 'P' AND (@dept = '0' OR DepartmentId = @dept) ORDER BY EmployeeName",
                "@dept", deptCode);
        }

        // The staff who teach a course: csid (code), empname, coursecode, stname (the staff name).
        public DataTable GetStaffByCourse(int courseId)
        {
            return CAPDatabase.Table("SELECT DISTINCT e.EmployeeCode AS csid, e.EmployeeName AS empname, c.CourseCode AS coursecode, e.EmployeeName AS stname FROM tblStaffCourses s"
                + " JOIN tblEmployees e ON e.EmployeeId = s.EmployeeId JOIN tblCourses c ON c.CourseId = s.CourseId WHERE s.CourseId = @course ORDER BY e.EmployeeName", "@course", courseId);
        }

        // The courses each department offers: UnitCode, courseid.
        public DataTable getDeptCourse()
        {
            return CAPDatabase.Table("SELECT CAST(DepartmentId AS TEXT) AS UnitCode, CourseId AS courseid FROM tblDepartmentCourses");
        }

        // The courses a department offers: courseid, coursename.
        public DataTable GetCourse(string deptCode)
        {
            return CAPDatabase.Table("SELECT c.CourseId AS courseid, c.CourseName AS coursename FROM tblCourses c JOIN tblDepartmentCourses d ON d.CourseId = c.CourseId"
                + " WHERE d.DepartmentId = @dept ORDER BY c.CourseName", "@dept", deptCode);
        }

        // The courses, branches and semesters assigned to an employee (0 = all staff).
        public DataTable GetEmployeeAssignedCourses(int employeeId)
        {
            return CAPDatabase.Table("SELECT s.SerialNo, s.EmployeeId, s.CourseId, s.BranchId, s.SemesterId, c.CourseName, b.Branch, m.SemesterName FROM tblStaffCourses s"
                + " LEFT JOIN tblCourses c ON c.CourseId = s.CourseId LEFT JOIN tblBranches b ON b.BranchId = s.BranchId LEFT JOIN tblSemesters m ON m.SemesterId = s.SemesterId"
                + " WHERE @emp = 0 OR s.EmployeeId = @emp ORDER BY c.CourseName, b.Branch, s.SemesterId", "@emp", employeeId);
        }

        // Saves the rows added to the table of GetEmployeeAssignedCourses.
        public string SaveEmployeeAssignedCourse(DataTable assignments)
        {
            using (var connection = CAPDatabase.Open())
            using (var transaction = connection.BeginTransaction())
            {
                foreach (DataRow row in assignments.Rows)
                    if (row.RowState == DataRowState.Added)
                        CAPDatabase.Execute(connection, "INSERT INTO tblStaffCourses (EmployeeId, CourseId, BranchId, SemesterId) VALUES (@emp, @course, @branch, @semester)",
                            "@emp", row["EmployeeId"], "@course", row["CourseId"], "@branch", row["BranchId"], "@semester", row["SemesterId"]);
                transaction.Commit();
            }
            return "Saved.";
        }

        // Deletes the assigned courses of a comma list of serial numbers ("3,7,0").
        public string DeleteAssignedCourse(string serialNos)
        {
            CAPDatabase.Execute("DELETE FROM tblStaffCourses WHERE instr(',' || @serials || ',', ',' || SerialNo || ',') > 0", "@serials", serialNos);
            return "Deleted.";
        }
    }
}
