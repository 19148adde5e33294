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

        // The present staff of a department of type T or N with their punches of the date (dd/MM/yyyy): first in, last out.
        public DataTable GetStaffDayPunches(int departmentId, string date, char employeeType)
        {
            return CAPDatabase.Table("SELECT p.*, IFNULL(strftime('%H:%M', p.InTime), '') AS inpunch, IFNULL(strftime('%H:%M', p.OutTime), '') AS outpunch FROM (SELECT e.EmployeeCode, e.EmployeeName, IFNULL(e.DeviceId, '') AS DeviceId,"
                + " (SELECT MIN(c.CheckTime) FROM checkinout c WHERE c.Userid = e.DeviceId AND date(c.CheckTime) = @date AND c.CheckType = 'I') AS InTime,"
                + " (SELECT MAX(c.CheckTime) FROM checkinout c WHERE c.Userid = e.DeviceId AND date(c.CheckTime) = @date AND c.CheckType = 'O') AS OutTime"
                + " FROM tblEmployees e WHERE e.Status = 'P' AND e.DepartmentId = @dept AND e.EmployeeType = @type ORDER BY e.EmployeeCode) p",
                "@dept", departmentId, "@date", CAPDatabase.IsoDate(date), "@type", employeeType.ToString());
        }

        // Runs deleteSql (the day's punches of the staff saved) and stores the punches (Userid, CheckTime, CheckType, Sensorid) in one transaction.
        public string InsertStaffAttendance(DataTable punches, string deleteSql)
        {
            using (var connection = CAPDatabase.Open())
            using (var transaction = connection.BeginTransaction())
            {
                CAPDatabase.Execute(connection, deleteSql);
                foreach (DataRow _row in punches.Rows)
                    CAPDatabase.Execute(connection, "INSERT INTO checkinout (Userid, CheckTime, CheckType, Sensorid) VALUES (@id, @time, @type, @sensor)",
                        "@id", _row["Userid"], "@time", CAPDatabase.IsoDate(_row["CheckTime"]), "@type", _row["CheckType"].ToString(), "@sensor", _row["Sensorid"]);
                transaction.Commit();
            }
            return "Saved";
        }

        // Records a missed punch (dd-MMM-yyyy hh:mm AM, I or O) of an employee under his device id.
        public string StaffAttendanceException(short employeeId, string dateTime, char checkType)
        {
            int _count = CAPDatabase.Execute("INSERT INTO checkinout (Userid, CheckTime, CheckType) SELECT DeviceId, @time, @type FROM tblEmployees WHERE EmployeeId = @id AND IFNULL(DeviceId, '') NOT IN ('', '-')",
                "@id", employeeId, "@time", CAPDatabase.IsoDate(dateTime), "@type", checkType.ToString());
            return _count == 1 ? "Saved" : "The employee has no device id.";
        }

        // One employee's days with punches from fromDate to toDate (dd-MMM-yyyy): the punches, the first and the last.
        public DataTable GetStaffAttendanceReport(int employeeId, string fromDate, string toDate)
        {
            return CAPDatabase.Table("SELECT strftime('%d/%m/%Y', c.CheckTime) AS AssignedDate, group_concat(CASE c.CheckType WHEN 'O' THEN 'Out ' ELSE 'In ' END || strftime('%H:%M', c.CheckTime), ', ') AS AssignmentDescription,"
                + " strftime('%H:%M', MIN(c.CheckTime)) AS FromTime, CASE WHEN COUNT(*) > 1 THEN strftime('%H:%M', MAX(c.CheckTime)) ELSE '' END AS ToTime"
                + " FROM (SELECT * FROM checkinout WHERE Userid = (SELECT DeviceId FROM tblEmployees WHERE EmployeeId = @emp) AND date(CheckTime) BETWEEN @from AND @to ORDER BY CheckTime) c"
                + " GROUP BY date(c.CheckTime) ORDER BY date(c.CheckTime)",
                "@emp", employeeId, "@from", CAPDatabase.IsoDate(fromDate), "@to", CAPDatabase.IsoDate(toDate));
        }

        // The staff (one employee, a department or all: 0) and their punches from fromDate to toDate (dd-MMM-yyyy):
        // shifts, employees, punches and departments; null with sqlError set when the query fails.
        public DataSet GetStaffReport(int employeeId, int departmentId, string fromDate, string toDate, ref string sqlError)
        {
            const string staff = " FROM tblEmployees e WHERE e.Status = 'P' AND (@emp = 0 OR e.EmployeeId = @emp) AND (@dept = 0 OR e.DepartmentId = @dept)";
            try
            {
                return CAPDatabase.Query("SELECT ShiftId AS shiftid, DayId AS dayid, LateInAllowance, OnDutyTime, OffDutyTime FROM tblShifts;"
                    + "SELECT e.EmployeeId, e.DepartmentId, IFNULL(e.ShiftId, IFNULL((SELECT MIN(ShiftId) FROM tblShifts), 0)) AS shiftid, IFNULL(e.DeviceId, '') AS DeviceId, e.EmployeeCode, e.EmployeeName" + staff + " ORDER BY e.EmployeeCode;"
                    + "SELECT c.Userid AS UserId, strftime('%d/%m/%Y', c.CheckTime) AS CheckDate, c.CheckTime FROM checkinout c"
                    + " WHERE date(c.CheckTime) BETWEEN @from AND @to AND c.Userid IN (SELECT e.DeviceId" + staff + ") ORDER BY c.CheckTime;"
                    + "SELECT DepartmentId, DepartmentName FROM tblDepartments WHERE @dept = 0 OR DepartmentId = @dept ORDER BY DepartmentName;",
                    "@emp", employeeId, "@dept", departmentId, "@from", CAPDatabase.IsoDate(fromDate), "@to", CAPDatabase.IsoDate(toDate));
            }
            catch (System.Exception ex)
            {
                sqlError = ex.Message;
                return null;
            }
        }

        // The leaves (of a type, 0 = all) of one employee, a department or all (0) that fall from fromDate to toDate (dd-MMM-yyyy).
        public DataTable GetStaffLeaveRegister(int employeeId, int departmentId, string fromDate, string toDate, int leaveId)
        {
            return CAPDatabase.Table("SELECT e.DepartmentId, e.EmployeeCode, e.EmployeeName, t.LName AS LeaveType, strftime('%d/%m/%Y', l.LeaveFrom) AS FromDate, strftime('%d/%m/%Y', l.LeaveTo) AS ToDate, l.NoOfDays"
                + " FROM tblStaffLeaves l JOIN tblEmployees e ON e.EmployeeId = l.EmployeeId JOIN tblLeaveTypes t ON t.LId = l.LeaveId"
                + " WHERE date(l.LeaveTo) >= @from AND date(l.LeaveFrom) <= @to AND (@emp = 0 OR l.EmployeeId = @emp) AND (@dept = 0 OR e.DepartmentId = @dept) AND (@leave = 0 OR l.LeaveId = @leave)"
                + " ORDER BY e.EmployeeCode, l.LeaveFrom",
                "@emp", employeeId, "@dept", departmentId, "@from", CAPDatabase.IsoDate(fromDate), "@to", CAPDatabase.IsoDate(toDate), "@leave", leaveId);
        }

        // The permissions (minutes) of one employee, a department or all (0) from fromDate to toDate (dd-MMM-yyyy).
        public DataTable GetStaffPermissionsRegister(int employeeId, int departmentId, string fromDate, string toDate)
        {
            return CAPDatabase.Table("SELECT e.DepartmentId, e.EmployeeCode, e.EmployeeName, strftime('%d/%m/%Y', p.PDate) AS PDate, p.PermissionTime"
                + " FROM tblStaffPermissions p JOIN tblEmployees e ON e.EmployeeId = p.EmployeeId"
                + " WHERE date(p.PDate) BETWEEN @from AND @to AND (@emp = 0 OR p.EmployeeId = @emp) AND (@dept = 0 OR e.DepartmentId = @dept) ORDER BY e.EmployeeCode, p.PDate",
                "@emp", employeeId, "@dept", departmentId, "@from", CAPDatabase.IsoDate(fromDate), "@to", CAPDatabase.IsoDate(toDate));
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
    }
}
