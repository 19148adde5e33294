using System;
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

        /// <summary>
        /// An empty type is neither T nor N, so both kinds of staff are read.
        /// </summary>
        public DataSet GetStaffAttendanceMaster(int employeeId, int departmentId, string fromDate, string toDate)
        {
            return GetStaffAttendanceMaster(employeeId, departmentId, fromDate, toDate, "");
        }

        // The attendance of a period (dd-MMM-yyyy) of one employee, a department or all (0), of type T, N or both:
        // holidays, employees, leaves, punches, the day schedule, relaxations and LOP days.
        public DataSet GetStaffAttendanceMaster(int employeeId, int departmentId, string fromDate, string toDate, string employeeType)
        {
            // Not filtered by Status: staff who resigned on or after @from still count, and those
            // who join after @to are left out; a NULL date passes. Every table reuses this filter,
            // so all of them cover the same staff.
            const string staff = " FROM tblEmployees e WHERE (@emp = 0 OR e.EmployeeId = @emp) AND (@dept = 0 OR e.DepartmentId = @dept) AND (@type NOT IN ('T', 'N') OR e.EmployeeType = @type)"
                + " AND (e.ResignedDate IS NULL OR date(e.ResignedDate) >= @from) AND (e.DOJ IS NULL OR date(e.DOJ) <= @to)";
            // Tables by position: [0] holidays, [1] employees, [2] leaves, [3] punches, [4] the
            // lowest shift's days, [5] relaxations, [6] LOP days. A range overlaps the period when
            // it ends on or after @from and starts on or before @to. resignedday is the day of the
            // month of a resignation up to @to (the 14th gives 14), else 0. A null employeeType
            // reads as both kinds.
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
            // The type is matched exactly: unlike the other lists, a letter other than T or N
            // matches nobody. Only 'I' punches count for the first in and only 'O' for the last
            // out; a missing one shows as ''. Staff with no DeviceId get '' for both.
            return CAPDatabase.Table("SELECT p.*, IFNULL(strftime('%H:%M', p.InTime), '') AS inpunch, IFNULL(strftime('%H:%M', p.OutTime), '') AS outpunch FROM (SELECT e.EmployeeCode, e.EmployeeName, IFNULL(e.DeviceId, '') AS DeviceId,"
                + " (SELECT MIN(c.CheckTime) FROM checkinout c WHERE c.Userid = e.DeviceId AND date(c.CheckTime) = @date AND c.CheckType = 'I') AS InTime,"
                + " (SELECT MAX(c.CheckTime) FROM checkinout c WHERE c.Userid = e.DeviceId AND date(c.CheckTime) = @date AND c.CheckType = 'O') AS OutTime"
                + " FROM tblEmployees e WHERE e.Status = 'P' AND e.DepartmentId = @dept AND e.EmployeeType = @type ORDER BY e.EmployeeCode) p",
                "@dept", departmentId, "@date", CAPDatabase.IsoDate(date), "@type", employeeType.ToString());
        }

        // Runs deleteSql (the day's punches of the staff saved) and stores the punches (Userid, CheckTime, CheckType, Sensorid) in one transaction.
        public string InsertStaffAttendance(DataTable punches, string deleteSql)
        {
            // deleteSql is raw SQL text run as given, before the inserts; both sit in one
            // transaction, so the old punches go only together with the new ones written.
            return CAPDatabase.InTransaction(connection =>
            {
                CAPDatabase.Execute(connection, deleteSql);
                // Every row needs Userid, CheckTime, CheckType and Sensorid columns; a DBNull
                // CheckType is stored as "".
                foreach (DataRow _row in punches.Rows)
                    CAPDatabase.Execute(connection, "INSERT INTO checkinout (Userid, CheckTime, CheckType, Sensorid) VALUES (@id, @time, @type, @sensor)",
                        "@id", _row["Userid"], "@time", CAPDatabase.IsoDate(_row["CheckTime"]), "@type", _row["CheckType"].ToString(), "@sensor", _row["Sensorid"]);
                return "Saved";
            });
        }

        // Records a missed punch (dd-MMM-yyyy hh:mm AM, I or O) of an employee under his device id.
        public string StaffAttendanceException(short employeeId, string dateTime, char checkType)
        {
            // INSERT ... SELECT adds nothing when the id is unknown or DeviceId is NULL, empty or
            // "-" (IFNULL folds NULL into ''); a count of 0 covers both cases. Sensorid is left
            // NULL.
            int _count = CAPDatabase.Execute("INSERT INTO checkinout (Userid, CheckTime, CheckType) SELECT DeviceId, @time, @type FROM tblEmployees WHERE EmployeeId = @id AND IFNULL(DeviceId, '') NOT IN ('', '-')",
                "@id", employeeId, "@time", CAPDatabase.IsoDate(dateTime), "@type", checkType.ToString());
            return _count == 1 ? "Saved" : "The employee has no device id.";
        }

        // One employee's days with punches from fromDate to toDate (dd-MMM-yyyy): the punches, the first and the last.
        public DataTable GetStaffAttendanceReport(int employeeId, string fromDate, string toDate)
        {
            // One row per calendar day with punches. Each punch reads "In" unless its type is 'O',
            // as in "In 09:02, Out 17:31". ToTime stays '' on a day with one punch, where first
            // and last would be the same. An employee without a DeviceId matches no punch.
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
            // Only present staff here, unlike GetStaffAttendanceMaster.
            const string staff = " FROM tblEmployees e WHERE e.Status = 'P' AND (@emp = 0 OR e.EmployeeId = @emp) AND (@dept = 0 OR e.DepartmentId = @dept)";
            // Failures come back through sqlError and a null result; sqlError is not touched on
            // success.
            try
            {
                // Tables by position: [0] shifts, [1] employees, [2] punches, [3] departments. An
                // employee without a shift gets the lowest ShiftId, or 0 when there are no shifts.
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
            // A leave overlapping the period is listed whole, with all its NoOfDays, even where
            // part of it falls outside.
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

        // The saved payslips of one designation for "MM/yyyy": staff, earnings and deductions; a slip with LOP days ends its deductions
        // with the salary statement's LOP: its earnings / 30 * the LOP days, or all of them when no day is paid.
        public DataSet GeneratePaySlip(int designationId, string monthYear)
        {
            // The month and year parts; a month without its leading zero parses the same. Text
            // without '/' or with a non-number throws here, outside any catch.
            string[] parts = monthYear.Split('/');
            const string slips = " FROM tblPaySlips p JOIN tblEmployees e ON e.EmployeeId = p.EmployeeId WHERE e.DesignationId = @desig AND p.PayMonth = @month AND p.PayYear = @year";
            // Ends in "d.Type = " so each use appends its type literal.
            const string lines = "SELECT s.EmployeeId, d.HeadName, d.Amount, d.SeqNo FROM tblPaySlipDetails d JOIN (SELECT p.PaySlipId, p.EmployeeId" + slips + ") s ON s.PaySlipId = d.PaySlipId WHERE d.Type = ";
            // The LOP line: the slip's earnings total divided by 30 and times LOPDays, rounded to
            // a whole amount, so 30000 of earnings and 2 LOP days give 2000. With no day paid the
            // whole earnings are taken. TOTAL gives 0.0 for a slip without earnings, so its LOP is
            // 0. SeqNo 1000000 sorts it after every stored line numbered below that.
            const string lop = "SELECT p.EmployeeId, 'LOP', (SELECT CASE WHEN p.NoOfDaysPaid > 0 THEN round(TOTAL(Amount) / 30 * p.LOPDays) ELSE TOTAL(Amount) END"
                + " FROM tblPaySlipDetails WHERE PaySlipId = p.PaySlipId AND Type = 'E'), 1000000" + slips + " AND p.LOPDays > 0";
            // Tables: [0] staff, [1] earnings, [2] deductions. The last ORDER BY sorts the whole
            // UNION ALL, whose columns take the names of its first SELECT.
            return CAPDatabase.Query(
                "SELECT e.EmployeeId, e.EmployeeCode, e.EmployeeName, strftime('%d/%m/%Y', e.DOJ) AS DOJ" + slips + " ORDER BY e.EmployeeCode;"
                + lines + "'E' ORDER BY d.SeqNo;" + lines + "'D' UNION ALL " + lop + " ORDER BY SeqNo;",
                "@desig", designationId, "@month", int.Parse(parts[0]), "@year", int.Parse(parts[1]));
        }

        // The salary of the employees of a comma-separated id list ("5,7,0"): earnings (amount or percent of basic) and deductions.
        public DataSet GetEmployeesSalaryDetails(string employeeIds)
        {
            // The list is wrapped in brackets and read as a JSON array: "5,7,0" becomes [5,7,0].
            // An empty list gives [] and no rows; a trailing comma or a non-number is not valid
            // JSON and fails the query.
            const string ids = " IN (SELECT value FROM json_each('[' || @ids || ']'))";
            return CAPDatabase.Query(
                "SELECT e.EmployeeId, e.SalaryHeadId, h.HeadName, e.Amount, e.Percent FROM tblEmployeeEarnings e JOIN tblSalaryHeads h ON h.SalaryHeadId = e.SalaryHeadId"
                + " WHERE e.EmployeeId" + ids + " ORDER BY e.EmployeeId, e.SalaryHeadId;"
                + "SELECT d.EmployeeId, d.DeductionId, h.DeductionHead AS HeadName, d.Amount, d.Percent FROM tblEmployeeDeductions d JOIN tblDeductionHeads h ON h.DeductionId = d.DeductionId"
                + " WHERE d.EmployeeId" + ids + " ORDER BY d.EmployeeId, d.DeductionId;",
                "@ids", employeeIds);
        }

        // The leave rules of the designations of a type (T, N), one (designationId) or all (0) of them: DesignationId, Designation,
        // DesignationType, then the days of each leave type but LOP (1000) in a column named "LSName~LName".
        public DataTable GetLeaveRules(char designationType, int designationId, ref string output)
        {
            string _columns = "";
            // One column per leave type but LOP, in LId order; LId goes into the SQL text as read
            // from the table, and double quotes in a name are doubled so it stays one quoted
            // identifier.
            foreach (DataRow _type in CAPDatabase.Table("SELECT LId, LSName, LName FROM tblLeaveTypes WHERE LId <> 1000 ORDER BY LId").Rows)
                _columns += ", IFNULL(MAX(CASE WHEN r.LId = " + _type["LId"] + " THEN r.NoOfDays END), 0) AS \""
                    + (_type["LSName"].ToString().Trim() + "~" + _type["LName"].ToString().Trim()).Replace("\"", "\"\"") + "\"";
            // MAX picks the designation's days for each type and IFNULL gives 0 where it has no
            // rule; the inner join drops designations without any rule. The type is exact, with no
            // value for both.
            return CAPDatabase.Table("SELECT g.DesignationId, g.Designation, g.DesignationType" + _columns
                + " FROM tblDesignations g JOIN tblLeaveRules r ON r.DesigId = g.DesignationId WHERE g.DesignationType = @type AND (@id = 0 OR g.DesignationId = @id)"
                + " GROUP BY g.DesignationId, g.Designation, g.DesignationType ORDER BY g.Designation",
                "@type", designationType.ToString(), "@id", designationId);
        }

        // Saves the days per leave type of the rows (LId, NoOfDays, DesigId, DesigType) over the rules there were; "1" when done.
        public string InsertUpdateLeaveRule(short designationId, char designationType, DataTable rules)
        {
            // INSERT OR REPLACE takes the place of an earlier row only where the table's unique
            // key matches. DesigId comes from each row, not from designationId.
            return CAPDatabase.InTransaction(connection =>
            {
                foreach (DataRow _rule in rules.Rows)
                    CAPDatabase.Execute(connection, "INSERT OR REPLACE INTO tblLeaveRules (DesigId, LId, NoOfDays) VALUES (@desig, @lid, @days)",
                        "@desig", _rule["DesigId"], "@lid", _rule["LId"], "@days", _rule["NoOfDays"]);
                return "1";
            });
        }

        // Deletes the leave rules of a designation; "1" when done.
        public string DeleteLeaveRule(int designationId)
        {
            // "1" comes back whether or not any rule was deleted.
            CAPDatabase.Execute("DELETE FROM tblLeaveRules WHERE DesigId = @desig", "@desig", designationId);
            return "1";
        }

        // The leave types, the employee's opening (OL) and used (UL) leaves of this year per leave type, and the leaves he took (dd/MM/yyyy).
        public DataSet GetEmployeeLeaves(int employeeId)
        {
            // The year comes from the server's local clock; the leaves taken are of every year.
            return CAPDatabase.Query("SELECT LId, LName, LSName FROM tblLeaveTypes ORDER BY LId;"
                + "SELECT LId, OL, UL FROM tblEmployeeLeaves WHERE EmployeeId = @emp AND Year = @year ORDER BY LId;"
                + "SELECT LeaveId, strftime('%d/%m/%Y', LeaveFrom) AS LFrom, strftime('%d/%m/%Y', LeaveTo) AS LTo, NoOfDays FROM tblStaffLeaves WHERE EmployeeId = @emp ORDER BY LeaveFrom;",
                "@emp", employeeId, "@year", DateTime.Now.Year);
        }

        // For the leaves of a year of a department (0 = all), present staff or, with includeRelieved, all staff: employees (DOJ dd/MM/yyyy),
        // leave rules, leave types, last year's and this year's saved leaves, leaves taken in the year and the departments.
        public DataSet GetEmployeeLeaves(int year, bool includeRelieved, int departmentId)
        {
            // @all = 1 takes every status. Tables by position: [0] employees, [1] all leave rules,
            // [2] leave types, [3] the year before, [4] this year, [5] leaves taken, [6]
            // departments. A leave counts in the year of its LeaveFrom, so one crossing into the
            // next year counts wholly in the first.
            const string staff = " FROM tblEmployees e WHERE (@dept = 0 OR e.DepartmentId = @dept) AND (@all = 1 OR e.Status = 'P')";
            return CAPDatabase.Query(
                "SELECT e.DepartmentId, e.EmployeeType, e.EmployeeId, e.EmployeeName, strftime('%d/%m/%Y', e.DOJ) AS Doj, IFNULL(e.DesignationId, 0) AS DesignationId" + staff + " ORDER BY e.EmployeeName;"
                + "SELECT LId, DesigId, NoOfDays FROM tblLeaveRules;"
                + "SELECT LId, LName, LSName, LType, CheckEligibility FROM tblLeaveTypes ORDER BY LId;"
                + "SELECT EmployeeId, LId, OL, UL FROM tblEmployeeLeaves WHERE Year = @year - 1 AND EmployeeId IN (SELECT e.EmployeeId" + staff + ");"
                + "SELECT EmployeeId, LId, OL, UL FROM tblEmployeeLeaves WHERE Year = @year AND EmployeeId IN (SELECT e.EmployeeId" + staff + ");"
                + "SELECT EmployeeId, LeaveId, SUM(NoOfDays) AS TotLeaves FROM tblStaffLeaves WHERE CAST(strftime('%Y', LeaveFrom) AS INTEGER) = @year GROUP BY EmployeeId, LeaveId;"
                + "SELECT DepartmentId, DepartmentName FROM tblDepartments WHERE DepartmentId IN (SELECT e.DepartmentId" + staff + ") ORDER BY DepartmentName;",
                "@year", year, "@all", includeRelieved ? 1 : 0, "@dept", departmentId);
        }

        // The CL/SL/EL register of a month of all present staff (see below).
        public DataSet GetEmployeeLeaves(int month, int year)
        {
            return GetEmployeeLeaves(month, year, "");
        }

        // The CL (1), SL (2) and EL (3) register of a month (26th of the month before to the 25th) of present staff of type T, N or both who had joined by its end:
        // the saved figures, or else the closing of the month before as opening, a twelfth of the leave rule as credit (to half days),
        // the leaves taken in the period as availed and the closing; and the departments.
        public DataSet GetEmployeeLeaves(int month, int year, string employeeType)
        {
            // The period runs from the 26th of the month before to the 25th: month 3 takes the
            // 26th of month 2 to the 25th of month 3. For month 1, AddMonths(-1) gives month 12 of
            // the year before, for the period and for the previous register alike. A month outside
            // 1 to 12 throws in the DateTime constructor.
            DateTime _to = new DateTime(year, month, 25), _before = _to.AddMonths(-1);
            string _select = "SELECT e.DepartmentId, e.EmployeeType, e.EmployeeId, e.EmployeeName, strftime('%d/%m/%Y', e.DOJ) AS Doj";
            string _figures = "";
            string[] _names = { "CL", "SL", "EL" };
            // CL, SL and EL are leave types 1, 2 and 3 through i + 1, so this array's order is
            // tied to those ids.
            for (int i = 0; i < _names.Length; i++)
            {
                // The opening is the month before's saved closing, 0 when none was saved.
                string _open = "IFNULL(p." + _names[i] + "Closed, 0.0)";
                // A twelfth of the yearly rule, cut down to half days: 15 days give 30 / 12 = 2
                // half days, that is 1.0; 18 days give 36 / 12 = 3, that is 1.5.
                string _credit = "CAST(IFNULL((SELECT NoOfDays FROM tblLeaveRules r WHERE r.DesigId = e.DesignationId AND r.LId = " + (i + 1) + "), 0) * 2 / 12 AS INTEGER) / 2.0";
                // A leave counts whole in the month its LeaveFrom falls in, even where it runs
                // past the 25th.
                string _availed = "IFNULL((SELECT SUM(s.NoOfDays) FROM tblStaffLeaves s WHERE s.EmployeeId = e.EmployeeId AND s.LeaveId = " + (i + 1) + " AND date(s.LeaveFrom) BETWEEN @from AND @to), 0.0)";
                // Each figure is this month's saved value when there is one, else the worked-out
                // one.
                _select += ", IFNULL(m." + _names[i] + "Open, " + _open + ") AS " + _names[i] + "Open, IFNULL(m." + _names[i] + "Credit, " + _credit + ") AS " + _names[i] + "Credit"
                    + ", IFNULL(m." + _names[i] + "Availed, " + _availed + ") AS " + _names[i] + "Availed";
                // The worked-out closing is built from the worked-out opening, credit and availed,
                // not from the saved ones of m. The closings come after all the other figures, in
                // CL, SL, EL order.
                _figures += ", IFNULL(m." + _names[i] + "Closed, " + _open + " + " + _credit + " - " + _availed + ") AS " + _names[i] + "Closed";
            }
            const string staff = " FROM tblEmployees e WHERE e.Status = 'P' AND (@type NOT IN ('T', 'N') OR e.EmployeeType = @type) AND (e.DOJ IS NULL OR date(e.DOJ) <= @to)";
            return CAPDatabase.Query(_select + _figures + " FROM tblEmployees e"
                + " LEFT JOIN tblEmployeeMonthlyLeaves m ON m.EmployeeId = e.EmployeeId AND m.Month = @month AND m.Year = @year"
                + " LEFT JOIN tblEmployeeMonthlyLeaves p ON p.EmployeeId = e.EmployeeId AND p.Month = @pmonth AND p.Year = @pyear"
                + " WHERE e.Status = 'P' AND (@type NOT IN ('T', 'N') OR e.EmployeeType = @type) AND (e.DOJ IS NULL OR date(e.DOJ) <= @to) ORDER BY e.EmployeeName;"
                + "SELECT DepartmentId, DepartmentCode FROM tblDepartments WHERE DepartmentId IN (SELECT e.DepartmentId" + staff + ") ORDER BY DepartmentName;",
                "@month", month, "@year", year, "@pmonth", _before.Month, "@pyear", _before.Year, "@type", employeeType ?? "",
                "@from", _before.AddDays(1).ToString("yyyy-MM-dd"), "@to", _to.ToString("yyyy-MM-dd"));
        }

        // Saves leaves in one of two shapes: a year's (key "yyyy") rows EmployeeId, LId, OL, UL, Year into tblEmployeeLeaves,
        // or a month's (key "M/yyyy") CL/SL/EL register rows EmployeeId, OCL, OEL, OSL, CCL, CEL, CSL, ACL, AEL, ASL, CLCL, CLEL, CLSL; "1" when done.
        public string saveEmployeeLeaves(string periodKey, DataTable leaves, int departmentId)
        {
            // [0] is the year for a year's rows and the month for a month's; [1] is a month's
            // year.
            string[] _key = periodKey.Split('/');
            return CAPDatabase.InTransaction(connection =>
            {
                foreach (DataRow _row in leaves.Rows)
                {
                    // The shape follows the LId column, not periodKey. The monthly insert names no
                    // columns, so the table's own order must be employee, month, year, then
                    // opening, credit, availed and closing, each as CL, SL, EL.
                    if (leaves.Columns.Contains("LId"))
                        CAPDatabase.Execute(connection, "INSERT OR REPLACE INTO tblEmployeeLeaves (EmployeeId, LId, Year, OL, UL) VALUES (@emp, @lid, @year, @ol, @ul)",
                            "@emp", _row["EmployeeId"], "@lid", _row["LId"], "@year", int.Parse(_key[0]), "@ol", _row["OL"], "@ul", _row["UL"]);
                    else
                        CAPDatabase.Execute(connection, "INSERT OR REPLACE INTO tblEmployeeMonthlyLeaves VALUES (@emp, @month, @year, @ocl, @osl, @oel, @ccl, @csl, @cel, @acl, @asl, @ael, @clcl, @clsl, @clel)",
                            "@emp", _row["EmployeeId"], "@month", int.Parse(_key[0]), "@year", int.Parse(_key[1]), "@ocl", _row["OCL"], "@osl", _row["OSL"], "@oel", _row["OEL"],
                            "@ccl", _row["CCL"], "@csl", _row["CSL"], "@cel", _row["CEL"], "@acl", _row["ACL"], "@asl", _row["ASL"], "@ael", _row["AEL"],
                            "@clcl", _row["CLCL"], "@clsl", _row["CLSL"], "@clel", _row["CLEL"]);
                }
                return "1";
            });
        }

        // The leaves of a year of the staff of type T (else non-teaching) of a department (0 = all): employees, departments,
        // leave types but LOP (1000), and each employee's total (OL), used (UL) and balance (AL) per leave type.
        public DataSet GetEmployeeConsLeaves(int year, int departmentId, string employeeType)
        {
            // "T" reads teaching; anything else, null included, reads N. Tables: [0] employees,
            // [1] departments, [2] leave types but LOP, [3] the year's figures.
            const string staff = " FROM tblEmployees e WHERE e.Status = 'P' AND (@dept = 0 OR e.DepartmentId = @dept) AND e.EmployeeType = @type";
            return CAPDatabase.Query(
                "SELECT e.DepartmentId, (SELECT Hierarchy FROM tblDesignations g WHERE g.DesignationId = e.DesignationId) AS hierarchy, e.EmployeeId, e.EmployeeCode, e.EmployeeName"
                + staff + " ORDER BY e.EmployeeName;"
                + "SELECT DepartmentId, DepartmentName FROM tblDepartments WHERE DepartmentId IN (SELECT e.DepartmentId" + staff + ") ORDER BY DepartmentName;"
                + "SELECT LId AS Lid, LSName FROM tblLeaveTypes WHERE LId <> 1000 ORDER BY LId;"
                + "SELECT EmployeeId, LId, OL, UL, OL - UL AS AL FROM tblEmployeeLeaves WHERE Year = @year AND EmployeeId IN (SELECT e.EmployeeId" + staff + ");",
                "@year", year, "@dept", departmentId, "@type", employeeType == "T" ? "T" : "N");
        }

    

        // An employee's name, e-mail and phone (digits, 0 when there is none) by id.
        public DataTable GetAllEmployeesBasicData(string employeeId)
        {
            // Spaces and dashes are taken out of the phone; a NULL, or nothing left, gives 0.
            return CAPDatabase.Table("SELECT EmployeeId, EmployeeCode, EmployeeName AS stname, IFNULL(EMailID, '') AS email, IFNULL(NULLIF(REPLACE(REPLACE(MobileNo, ' ', ''), '-', ''), ''), 0) AS StaffContactNo "
                + "FROM tblEmployees WHERE EmployeeId = @id", "@id", employeeId);
        }

        // Makes a relieved or retired employee current again from the join date (dd-MMM-yyyy); answers what was done.
        public string StaffRejoin(string employeeCode, string joinDate)
        {
            // Only a row not already 'P' changes; a present employee or an unknown code gets the
            // second answer. A NULL Status also fails "<> 'P'" and stays as it is.
            int _rows = CAPDatabase.Execute("UPDATE tblEmployees SET Status = 'P', DOJ = @doj, ResignedDate = NULL WHERE EmployeeCode = @code AND Status <> 'P'",
                "@code", employeeCode, "@doj", CAPDatabase.IsoDate(joinDate));
            return _rows == 1 ? "Employee " + employeeCode + " has rejoined" : "No relieved employee has the code " + employeeCode;
        }

        // The present staff of a department and/or designation (0 = all) with the date of their last promotion and of joining.
        public DataTable GetEmployeesListForPromotion(int departmentId, int designationId)
        {
            // lastpromotiondate is NULL for one never promoted; doj is the stored value, not
            // reformatted.
            return CAPDatabase.Table("SELECT e.EmployeeId AS employeeid, e.EmployeeCode AS employeecode, e.EmployeeName AS employeename, e.DOJ AS doj, "
                + "(SELECT MAX(p.Wef) FROM tblEmployeePromotion p WHERE p.EmployeeId = e.EmployeeId) AS lastpromotiondate FROM tblEmployees e "
                + "WHERE e.Status = 'P' AND (@dept = 0 OR e.DepartmentId = @dept) AND (@desig = 0 OR e.DesignationId = @desig) ORDER BY e.EmployeeCode",
                "@dept", departmentId, "@desig", designationId);
        }

        // Runs the designation updates and records each promotion of the table in one transaction; "ok" when done.
        public string SaveEmployeesPromotion(string updateSql, DataTable promotions)
        {
            // updateSql is raw SQL text run first, as given; the records go in the same
            // transaction. Rows need the lower-case columns read below.
            return CAPDatabase.InTransaction(_connection =>
            {
                CAPDatabase.Execute(_connection, updateSql);
                foreach (DataRow _row in promotions.Rows)
                    CAPDatabase.Execute(_connection, "INSERT INTO tblEmployeePromotion (EmployeeId, PrevDesignation, PromoteTo, Wef, InsertedBy, InsertedOn) VALUES (@emp, @prev, @to, @wef, @by, @on)",
                        "@emp", _row["employeeid"], "@prev", _row["prevdesignation"], "@to", _row["promoteto"], "@wef", CAPDatabase.IsoDate(_row["wef"]),
                        "@by", _row["insertedby"], "@on", CAPDatabase.IsoDate(_row["insertedon"]));
                return "ok";
            });
        }

        // An employee's promotions, the latest first, with who recorded them and when.
        public DataTable GetEmployeePromotionDetails(int employeeId)
        {
            // Promotions of the same Wef are ordered by SerialNo; updatedby is '' when no employee
            // matches InsertedBy.
            return CAPDatabase.Table("SELECT p.SerialNo AS serialno, strftime('%d/%m/%Y', p.Wef) AS wef, p.PromoteTo AS promoteto, p.PrevDesignation AS prevdesignation, "
                + "IFNULL(u.EmployeeName, '') AS updatedby, strftime('%d/%m/%Y %H:%M', p.InsertedOn) AS updatedon FROM tblEmployeePromotion p "
                + "LEFT JOIN tblEmployees u ON u.EmployeeId = p.InsertedBy WHERE p.EmployeeId = @emp ORDER BY p.Wef DESC, p.SerialNo DESC",
                "@emp", employeeId);
        }

        // Deletes one promotion record; "ok" when done.
        public string DeleteEmployeePromotion(int serialNo)
        {
            // "ok" comes back even when no row had that serial.
            CAPDatabase.Execute("DELETE FROM tblEmployeePromotion WHERE SerialNo = @serial", "@serial", serialNo);
            return "ok";
        }

        // Present (P), relieved (R) or retired (T) staff of a department and designation (0 = all) of type T or N (another letter: both),
        // with the fields of the staff list by the names it asks for; experiencedetails = "institute~designation~period~years|...".
        public DataTable GetEmployeesList_ForFilter(int departmentId, int designationId, char reportType, char employeeType)
        {
            // Status is matched exactly, so reportType has no value for all. pgdetails joins six
            // fields with ';' and records with '<br/>'; experiencedetails joins four with '~' and
            // records with '|', the period empty unless both dates are there, the years being
            // Experience or else teaching plus research. presentexperience is years up to the
            // resignation or today (UTC plus 330 minutes), to two places: 730.5 days give 2.00.
            return CAPDatabase.Table("SELECT e.EmployeeId, e.EmployeeCode, e.EmployeeName, e.ShortName, d.DepartmentName AS departmentname, g.Designation AS designation, "
                + "e.Gender AS gender, e.MobileNo AS cellphone, e.EMailID, strftime('%d/%m/%Y', e.DOJ) AS doj, strftime('%d/%m/%Y', e.DOB) AS dob, e.Religion, "
                + "c.CasteName AS Category, s.CasteName AS castename, e.AccountNo, e.BankName, e.IFSCCode, e.RTGSNo, e.AdharCardNo, e.Address AS CorrespondenceAddress, "
                + "strftime('%d/%m/%Y', e.ResignedDate) AS resigneddate, q.SSCBoard AS sscboard, q.SSCYop AS sscyop, q.SSCPercent AS sscpercent, q.InterBoard AS interboard, "
                + "q.InterYop AS interyop, q.InterPercent AS interpercent, q.UGDegree AS DegreeQualification, q.UGBranch AS branch, NULL AS yop, q.UGPercent AS percentage, "
                + "(SELECT group_concat(h.Qualification || ';' || IFNULL(h.Specialisation, '') || ';' || IFNULL(h.YOP, '') || ';' || IFNULL(h.Percentage, '') || ';' || IFNULL(h.Grade, '') || ';' || IFNULL(h.Remarks, ''), '<br/>') "
                + "FROM tblEmployeeHigherQualifications h WHERE h.EmployeeId = e.EmployeeId AND h.QualificationType = 'P') AS pgdetails, "
                + "e.PAN, e.PFNo, e.Appointment, e.AppointmentType, e.FacultyType, e.PayScale AS Payscale, e.SalaryMode, e.BloodGroup AS bloodgroup, e.EmergencyContactNo AS emergencycontactno, "
                + "(SELECT group_concat(IFNULL(x.Institute, '') || '~' || IFNULL(x.Designation, '') || '~' || IFNULL(strftime('%d/%m/%Y', x.PeriodFrom) || ' - ' || strftime('%d/%m/%Y', x.PeriodTo), '') "
                + "|| '~' || IFNULL(x.Experience, IFNULL(x.TeachingExperience, 0) + IFNULL(x.ResearchExperience, 0)), '|') FROM tblEmployeeExperience x WHERE x.EmployeeId = e.EmployeeId) AS experiencedetails, "
                + "g.Designation AS presentdesignation, strftime('%d/%m/%Y', e.DOJ) || ' - ' || IFNULL(strftime('%d/%m/%Y', e.ResignedDate), 'till date') AS presentexpperiod, "
                + "round((julianday(IFNULL(e.ResignedDate, date('now', '+330 minutes'))) - julianday(e.DOJ)) / 365.25, 2) AS presentexperience, "
                + "(SELECT group_concat(IFNULL(f.MemberName, '') || ',' || IFNULL(f.Relation, '') || ';' || IFNULL(f.Age, '') || ';' || IFNULL(f.InsuranceName, '') || ';' || IFNULL(f.InsuranceNo, '') "
                + "|| ';' || IFNULL(f.Aadhar, '') || ';' || IFNULL(strftime('%d/%m/%Y', f.DOB), ''), '<br/>') FROM tblEmployeeFamily f WHERE f.EmployeeId = e.EmployeeId) AS familydetails "
                + "FROM tblEmployees e LEFT JOIN tblDepartments d ON d.DepartmentId = e.DepartmentId LEFT JOIN tblDesignations g ON g.DesignationId = e.DesignationId "
                + "LEFT JOIN tblCastes c ON c.CasteId = e.CategoryId LEFT JOIN tblCastes s ON s.CasteId = e.CasteId LEFT JOIN tblEmployeeQualifications q ON q.EmployeeId = e.EmployeeId "
                + "WHERE e.Status = @status AND (@dept = 0 OR e.DepartmentId = @dept) AND (@desig = 0 OR e.DesignationId = @desig) AND (@type NOT IN ('T', 'N') OR e.EmployeeType = @type) "
                + "ORDER BY d.DepartmentName, e.EmployeeCode",
                "@dept", departmentId, "@desig", designationId, "@status", reportType.ToString(), "@type", employeeType.ToString());
        }

        // The staff list of every department: EmployeeId, the columns shown, Relieved On, DepartmentId; reportType P, R or T ('-' any),
        // designationType T or N (another letter: both).
        public DataTable GetEmployeesListVELTEVIO(int departmentId, char reportType, int designationId, char designationType)
        {
            // '-' takes every status. A chosen designation type drops employees with no
            // designation row, whose DesignationType is NULL. The bracketed aliases let names hold
            // spaces and '/'.
            return CAPDatabase.Table("SELECT e.EmployeeId, e.EmployeeCode AS [Emp Code], e.EmployeeName AS Name, g.Designation, e.Gender, strftime('%d/%m/%Y', e.DOB) AS DOB, "
                + "strftime('%d/%m/%Y', e.DOJ) AS DOJ, q.UGDegree AS Qualification, e.MobileNo AS [Mobile No], e.EMailID AS [E-mail], e.PAN AS [PAN No], e.AccountNo AS [Bank A/c], "
                + "e.Address, strftime('%d/%m/%Y', e.ResignedDate) AS [Relieved On], e.DepartmentId FROM tblEmployees e "
                + "LEFT JOIN tblDesignations g ON g.DesignationId = e.DesignationId LEFT JOIN tblEmployeeQualifications q ON q.EmployeeId = e.EmployeeId "
                + "WHERE (@status = '-' OR e.Status = @status) AND (@dept = 0 OR e.DepartmentId = @dept) AND (@desig = 0 OR e.DesignationId = @desig) "
                + "AND (@type NOT IN ('T', 'N') OR g.DesignationType = @type) ORDER BY e.EmployeeCode",
                "@dept", departmentId, "@desig", designationId, "@status", reportType.ToString(), "@type", designationType.ToString());
        }

        // The deduction heads (1 to 3 worked out from slabs).
        public DataTable GetDeductionHeads()
        {
            return CAPDatabase.Table("SELECT DeductionId, DeductionHead FROM tblDeductionHeads ORDER BY DeductionId");
        }

        // The slabs of a deduction head.
        public DataTable getDeductionMasterDetails(int deductionId)
        {
            return CAPDatabase.Table("SELECT Id, AmtFrom, AmtTo, DedAmt, DedPerc FROM tblDeductionMaster WHERE DeductionId = @ded ORDER BY AmtFrom",
                "@ded", deductionId);
        }

        // Adds (mode I) or changes (mode U) the slab id of a deduction head; an empty amount or percent is 0.
        public string InsertUpdateDeductionMaster(char mode, int id, string amtFrom, string amtTo, string dedAmt, string dedPerc, int deductionId)
        {
            object[] _values = { "@id", id, "@ded", deductionId, "@from", Amount(amtFrom), "@to", Amount(amtTo), "@amt", Amount(dedAmt), "@perc", Amount(dedPerc) };
            // Any mode but 'U' inserts, and id is then not used.
            if (mode == 'U')
                return CAPDatabase.Execute("UPDATE tblDeductionMaster SET AmtFrom = @from, AmtTo = @to, DedAmt = @amt, DedPerc = @perc WHERE Id = @id", _values) > 0 ? "Updated" : "Not found";
            CAPDatabase.Execute("INSERT INTO tblDeductionMaster (DeductionId, AmtFrom, AmtTo, DedAmt, DedPerc) VALUES (@ded, @from, @to, @amt, @perc)", _values);
            return "Saved";
        }

        /// <summary>
        /// The invariant culture's default style allows thousands separators: "1,500" is 1500 and
        /// "1,5" is 15. Other text throws, uncaught.
        /// </summary>
        static double Amount(string text)
        {
            return string.IsNullOrWhiteSpace(text) ? 0 : double.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
        }

        // Deletes the slab id.
        public string DeleteDeductionCreteria(int id)
        {
            return CAPDatabase.Execute("DELETE FROM tblDeductionMaster WHERE Id = @id", "@id", id) > 0 ? "Deleted" : "Not found";
        }

        // The present staff of a department with their LOP days on a date (dd/MM/yyyy, or MM/yyyy: the first of the month);
        // LOPDate is empty for those without.
        public DataTable GetLOPStaffList(int departmentId, string lopDate)
        {
            // A 7-character value is taken as MM/yyyy and prefixed with "01/"; "3/yyyy" is 6 long
            // and is not. The left join keeps every present employee, with NULL LOP fields for
            // those without.
            return CAPDatabase.Table("SELECT e.EmployeeId AS EmpId, e.EmployeeCode AS EmpCode, e.EmployeeName AS EmpName, g.Designation AS Desig, strftime('%d/%m/%Y', p.LOPDate) AS LOPDate, p.NoOfDays"
                + " FROM tblEmployees e LEFT JOIN tblDesignations g ON g.DesignationId = e.DesignationId LEFT JOIN tblLOPStaff p ON p.EmployeeId = e.EmployeeId AND date(p.LOPDate) = @date"
                + " WHERE e.Status = 'P' AND e.DepartmentId = @dept ORDER BY e.EmployeeCode",
                "@dept", departmentId, "@date", CAPDatabase.IsoDate(lopDate.Length == 7 ? "01/" + lopDate : lopDate));
        }

        // Runs the page's delete of a department's LOP on a date, then saves the rows given (LOPDate, EmployeeId, NoOfDays):
        // Saved~n, Updated~n (rows were there before) or Deleted~n (no rows given); else the error.
        public string SaveLOPStaff(string deleteSql, DataTable lop)
        {
            // deleteSql is raw SQL text run first and as given; the new rows go in the same
            // transaction.
            return CAPDatabase.InTransaction(_connection =>
            {
                int _deleted = CAPDatabase.Execute(_connection, deleteSql);
                foreach (DataRow _row in lop.Rows)
                    CAPDatabase.Execute(_connection, "INSERT INTO tblLOPStaff (EmployeeId, LOPDate, NoOfDays) VALUES (@emp, @date, @days)",
                        "@emp", _row["EmployeeId"], "@date", CAPDatabase.IsoDate(_row["LOPDate"]), "@days", _row["NoOfDays"]);
                // With no rows the answer counts what was deleted; otherwise it counts the rows
                // saved, "Updated" when the delete removed any.
                if (lop.Rows.Count == 0)
                    return "Deleted~" + _deleted;
                return (_deleted > 0 ? "Updated~" : "Saved~") + lop.Rows.Count;
            });
        }

        // The present staff of a department (0 = all) of a type (T, N; else both).
        public DataTable GetEmployeeList(int departmentId, char employeeType)
        {
            return CAPDatabase.Table("SELECT EmployeeId, EmployeeCode, EmployeeName FROM tblEmployees WHERE Status = 'P' AND (@dept = 0 OR DepartmentId = @dept)"
                + " AND (@type NOT IN ('T', 'N') OR EmployeeType = @type) ORDER BY EmployeeName",
                "@dept", departmentId, "@type", employeeType.ToString());
        }

        // What the salary of a month is worked out from: employee earnings, employee deductions, leaves (MonthName M/yy),
        // earning heads in display order, deduction slabs, deduction heads, holidays and relaxations.
        public DataSet getPayslipHeadAmountByEmployee()
        {
            // Tables by position: [0] earnings, [1] deductions, [2] leaves, [3] earning heads, [4]
            // deduction slabs, [5] deduction heads, [6] holidays, [7] relaxations. MonthName has
            // no leading zero and a two-digit year, as in "3/24"; a leave counts in the month of
            // its LeaveFrom.
            return CAPDatabase.Query(
                "SELECT ee.EmployeeId, h.DisplayOrder AS displayorder, h.HeadName AS Earning, ee.Amount, ee.Percent FROM tblEmployeeEarnings ee JOIN tblSalaryHeads h ON h.SalaryHeadId = ee.SalaryHeadId;"
                + "SELECT ed.EmployeeId, ed.StartMonth, ed.EndMonth, h.DeductionHead AS Deduction, ed.Percent, ed.Amount FROM tblEmployeeDeductions ed JOIN tblDeductionHeads h ON h.DeductionId = ed.DeductionId;"
                + "SELECT EmployeeId, CAST(strftime('%m', LeaveFrom) AS INTEGER) || '/' || strftime('%y', LeaveFrom) AS MonthName, LeaveId, NoOfDays FROM tblStaffLeaves;"
                + "SELECT SalaryHeadId, HeadName FROM tblSalaryHeads ORDER BY DisplayOrder, SalaryHeadId;"
                + "SELECT DeductionId AS DeductionID, AmtFrom, AmtTo, DedAmt, DedPerc FROM tblDeductionMaster ORDER BY DeductionId, AmtFrom;"
                + "SELECT DeductionId, DeductionHead FROM tblDeductionHeads ORDER BY DeductionId;"
                + "SELECT HolidayDate, ToDate, Description FROM tblHolidays;"
                + "SELECT EmployeeId, FromDate, ToDate, RelaxDays FROM tblAttendanceRelaxation;");
        }

        // Replaces the payslips of the month ("M/yyyy") of the employees of the muster (EmpCode, EmpName, EmpType, Department,
        // DOJ, Designation, LOPDays, NoOfDaysPaid) with it and its lines (EmpCode, HeadName, Amount, Type, SeqNo); "" when saved, else the error.
        public string SavePaySlipDetails(DataTable muster, DataTable lines, string monthYear, string remarks)
        {
            string[] _parts = monthYear.Split('/');
            return CAPDatabase.InTransaction(_connection =>
            {
                // Slip ids by employee code; lines of codes without a slip here are skipped.
                var _slips = new System.Collections.Generic.Dictionary<string, object>();
                foreach (DataRow _row in muster.Rows)
                {
                    object _empId = CAPDatabase.Scalar(_connection, "SELECT EmployeeId FROM tblEmployees WHERE EmployeeCode = @code", "@code", _row["EmpCode"]);
                    // A code with no employee gets no slip and none of its lines.
                    if (_empId == null)
                        continue;
                    object[] _values = { "@emp", _empId, "@month", int.Parse(_parts[0]), "@year", int.Parse(_parts[1]), "@name", _row["EmpName"], "@type", _row["EmpType"],
                        "@dept", _row["Department"], "@doj", _row["DOJ"], "@desig", _row["Designation"], "@lop", _row["LOPDays"], "@paid", _row["NoOfDaysPaid"] };
                    // Old lines go before their slip, since they are found through its PaySlipId;
                    // then the new slip is written. A code twice in the muster keeps only its last
                    // slip.
                    CAPDatabase.Execute(_connection, "DELETE FROM tblPaySlipDetails WHERE PaySlipId IN (SELECT PaySlipId FROM tblPaySlips WHERE EmployeeId = @emp AND PayMonth = @month AND PayYear = @year);"
                        + "DELETE FROM tblPaySlips WHERE EmployeeId = @emp AND PayMonth = @month AND PayYear = @year;"
                        + "INSERT INTO tblPaySlips (PayMonth, PayYear, EmployeeId, EmpName, EmpType, Department, DOJ, Designation, LOPDays, NoOfDaysPaid)"
                        + " VALUES (@month, @year, @emp, @name, @type, @dept, @doj, @desig, @lop, @paid)", _values);
                    // last_insert_rowid is per connection and the INSERT was the last statement on
                    // it, so this is the new slip's id.
                    _slips[_row["EmpCode"].ToString()] = CAPDatabase.Scalar(_connection, "SELECT last_insert_rowid()");
                }
                // Amount is parsed with the invariant culture; an empty or non-numeric one throws
                // inside the transaction.
                foreach (DataRow _line in lines.Rows)
                    if (_slips.ContainsKey(_line["EmpCode"].ToString()))
                        CAPDatabase.Execute(_connection, "INSERT INTO tblPaySlipDetails (PaySlipId, HeadName, Amount, Type, SeqNo) VALUES (@slip, @head, @amount, @type, @seq)",
                            "@slip", _slips[_line["EmpCode"].ToString()], "@head", _line["HeadName"], "@amount", double.Parse(_line["Amount"].ToString(), System.Globalization.CultureInfo.InvariantCulture),
                            "@type", _line["Type"], "@seq", _line["SeqNo"]);
            return "";
            });
        }

        // The saved payslips of a month ("M/yyyy") of a department (0 = all): payslips, their lines (PayslipId, HeadName, Amount, Type, SeqNo),
        // the departments and the employees' leaves of the year (UL availed, AL at credit).
        public DataSet getPaySlipDetails(string monthYear, string departmentId)
        {
            string[] _parts = monthYear.Split('/');
            // Slips match a department by the code saved on the slip, not by the employee's
            // present department. "0" takes all; text that is not a number throws.
            const string slips = "SELECT p.PaySlipId FROM tblPaySlips p WHERE p.PayMonth = @month AND p.PayYear = @year"
                + " AND p.Department IN (SELECT DepartmentCode FROM tblDepartments WHERE @dept = 0 OR DepartmentId = @dept)";
            return CAPDatabase.Query(
                "SELECT p.Department, p.PaySlipId, p.EmployeeId, p.EmpName, p.Designation, p.LOPDays AS LopDays, p.NoOfDaysPaid, e.AccountNo"
                + " FROM tblPaySlips p JOIN tblEmployees e ON e.EmployeeId = p.EmployeeId WHERE p.PaySlipId IN (" + slips + ") ORDER BY e.EmployeeCode;"
                + "SELECT PaySlipId AS PayslipId, HeadName, Amount, Type, SeqNo FROM tblPaySlipDetails WHERE PaySlipId IN (" + slips + ") ORDER BY PaySlipId, SeqNo;"
                + "SELECT DepartmentName, DepartmentCode FROM tblDepartments WHERE @dept = 0 OR DepartmentId = @dept ORDER BY DepartmentName;"
                + "SELECT l.LId AS Lid, t.LName, t.LSName, l.EmployeeId, l.UL, l.OL - l.UL AS AL FROM tblEmployeeLeaves l JOIN tblLeaveTypes t ON t.LId = l.LId"
                + " WHERE l.Year = @year AND l.EmployeeId IN (SELECT p.EmployeeId FROM tblPaySlips p WHERE p.PaySlipId IN (" + slips + ")) ORDER BY l.LId;",
                "@month", int.Parse(_parts[0]), "@year", int.Parse(_parts[1]), "@dept", int.Parse(departmentId));
        }

        // Adds (employeeId 0; its new id comes back) or updates an employee's personal details; "" when done, else the error.
        // dob, doj: dd-MMM-yyyy; marriageDate as the sheet gives it; p11, p17: unused, the import passes them empty.
        public string InsertUpdateEmployee(int employeeId, char designationType, string employeeName, string shortName, short designationId, short departmentId, char gender, string dob, string doj, string address, string p11,
            string phoneNo, string mobileNo, string emailId, out int newEmployeeId, string employeeCode, string p17, string deviceId, string maritalStatus, string marriageDate, string bankName, string accountNo,
            string pfNo, string panNo, string aadharNo, string ifscCode, string rtgsNo, short shiftId)
        {
            // Updates and failures give back the id passed, so a failed insert leaves 0.
            newEmployeeId = employeeId;
            try
            {
                object[] values = { "@id", employeeId, "@type", designationType.ToString(), "@name", employeeName, "@short", shortName, "@desig", designationId, "@dept", departmentId, "@gender", gender.ToString(),
                    "@dob", ImportDate(dob), "@doj", ImportDate(doj), "@address", address, "@phone", phoneNo, "@mobile", mobileNo, "@email", emailId, "@code", employeeCode, "@device", deviceId,
                    "@marital", maritalStatus, "@marriage", ImportDate(marriageDate), "@bank", bankName, "@account", accountNo, "@pf", pfNo, "@pan", panNo, "@aadhar", aadharNo, "@ifsc", ifscCode, "@rtgs", rtgsNo, "@shift", shiftId };
                // Insert and last_insert_rowid share this connection, which the new id needs; the
                // statements run without a transaction.
                using (var connection = CAPDatabase.Open())
                {
                    if (employeeId == 0)
                    {
                        CAPDatabase.Execute(connection, "INSERT INTO tblEmployees (EmployeeCode, EmployeeName, ShortName, DepartmentId, DesignationId, EmployeeType, Gender, DOB, DOJ, Address, PhoneNo, MobileNo, EMailID, DeviceId, ShiftId,"
                            + " MaritalStatus, MarriageDate, BankName, AccountNo, PFNo, PAN, AdharCardNo, IFSCCode, RTGSNo) VALUES (@code, @name, @short, @dept, @desig, @type, @gender, @dob, @doj, @address, @phone, @mobile, @email,"
                            + " @device, @shift, @marital, @marriage, @bank, @account, @pf, @pan, @aadhar, @ifsc, @rtgs)", values);
                        newEmployeeId = System.Convert.ToInt32(CAPDatabase.Scalar(connection, "SELECT last_insert_rowid()"));
                    }
                    else
                        CAPDatabase.Execute(connection, "UPDATE tblEmployees SET EmployeeCode = @code, EmployeeName = @name, ShortName = @short, DepartmentId = @dept, DesignationId = @desig, EmployeeType = @type, Gender = @gender,"
                            + " DOB = @dob, DOJ = @doj, Address = @address, PhoneNo = @phone, MobileNo = @mobile, EMailID = @email, DeviceId = @device, ShiftId = @shift, MaritalStatus = @marital, MarriageDate = @marriage,"
                            + " BankName = @bank, AccountNo = @account, PFNo = @pf, PAN = @pan, AdharCardNo = @aadhar, IFSCCode = @ifsc, RTGSNo = @rtgs WHERE EmployeeId = @id", values);
                }
                return "";
            }
            catch (System.Exception ex)
            {
                return ex.Message;
            }
        }

        // Replaces an employee's UG, SSC and intermediate details and PG and other qualifications (SlNo, Qualification, Specialisation, YOP, Percentage, Grade, Remarks); "" when done, else the error.
        public string UpdateEmployeeQualifications(int employeeId, string ugDegree, string ugBranch, int ugSubjectId, double ugPercent, string ugGrade, DataTable pgQualifications,
            string sscBoard, int sscYop, double sscPercent, string interBoard, int interYop, double interPercent, DataTable otherQualifications)
        {
            return CAPDatabase.InTransaction(connection =>
            {
                // The VALUES list names no columns, so it follows the table's own column order.
                // All higher qualifications of the employee, P and O alike, are deleted before
                // both lists go in again.
                CAPDatabase.Execute(connection, "INSERT OR REPLACE INTO tblEmployeeQualifications VALUES (@id, @ug, @branch, @subject, @ugPercent, @grade, @ssc, @sscYop, @sscPercent, @inter, @interYop, @interPercent);"
                    + "DELETE FROM tblEmployeeHigherQualifications WHERE EmployeeId = @id",
                    "@id", employeeId, "@ug", ugDegree, "@branch", ugBranch, "@subject", ugSubjectId, "@ugPercent", ugPercent, "@grade", ugGrade, "@ssc", sscBoard, "@sscYop", sscYop, "@sscPercent", sscPercent,
                    "@inter", interBoard, "@interYop", interYop, "@interPercent", interPercent);
                foreach (var q in new[] { new { Type = "P", Rows = pgQualifications }, new { Type = "O", Rows = otherQualifications } })
                    foreach (DataRow row in q.Rows.Rows)
                        CAPDatabase.Execute(connection, "INSERT INTO tblEmployeeHigherQualifications VALUES (@id, @slNo, @type, @qualification, @specialisation, @yop, @percentage, @grade, @remarks)",
                            "@id", employeeId, "@slNo", row["SlNo"], "@type", q.Type, "@qualification", row["Qualification"], "@specialisation", row["Specialisation"], "@yop", row["YOP"],
                            "@percentage", row["Percentage"], "@grade", row["Grade"], "@remarks", row["Remarks"]);
                return "";
            });
        }

        // Adds an employee's experience rows (serialno, Experience, TeachingExperience, ResearchExperience, SubjectsHandled, Remarks, salary, payscale, periodfrom, periodto)
        // in place of the row serialNo (0: only adds); "" when done, else the error.
        public string UpdateEmployeeExperience(int employeeId, DataTable experience, int serialNo)
        {
            return CAPDatabase.InTransaction(connection =>
            {
                // Only the row serialNo is deleted; 0 deletes nothing unless a row has serial 0.
                // The rows keep their own serialno.
                CAPDatabase.Execute(connection, "DELETE FROM tblEmployeeExperience WHERE EmployeeId = @id AND SerialNo = @serial", "@id", employeeId, "@serial", serialNo);
                foreach (DataRow row in experience.Rows)
                    CAPDatabase.Execute(connection, "INSERT INTO tblEmployeeExperience (EmployeeId, SerialNo, Experience, SubjectsHandled, Remarks, TeachingExperience, ResearchExperience, Salary, PayScale, PeriodFrom, PeriodTo)"
                        + " VALUES (@id, @serial, @experience, @subjects, @remarks, @teaching, @research, @salary, @payscale, @from, @to)",
                        "@id", employeeId, "@serial", row["serialno"], "@experience", row["Experience"], "@subjects", row["SubjectsHandled"], "@remarks", row["Remarks"], "@teaching", row["TeachingExperience"],
                        "@research", row["ResearchExperience"], "@salary", row["salary"], "@payscale", row["payscale"], "@from", ImportDate(row["periodfrom"]), "@to", ImportDate(row["periodto"]));
            return "";
            });
        }

        // Sets an employee's religion, category and caste (ids, 0 = none), appointment, pay and emergency details; "" when done, else the error.
        public string UpdateEmployeeOtherDetails(int employeeId, string religion, short categoryId, string appointment, string appointmentType, string facultyType, string payScale,
            string salaryMode, string bloodGroup, string emergencyContactNo, short casteId)
        {
            try
            {
                // NULLIF stores NULL for 0, so the staff lists' left joins on tblCastes give NULL
                // there.
                CAPDatabase.Execute("UPDATE tblEmployees SET Religion = @religion, CategoryId = NULLIF(@category, 0), Appointment = @appointment, AppointmentType = @appointmentType, FacultyType = @facultyType,"
                    + " PayScale = @payScale, SalaryMode = @salaryMode, BloodGroup = @blood, EmergencyContactNo = @emergency, CasteId = NULLIF(@caste, 0) WHERE EmployeeId = @id",
                    "@id", employeeId, "@religion", religion, "@category", categoryId, "@appointment", appointment, "@appointmentType", appointmentType, "@facultyType", facultyType,
                    "@payScale", payScale, "@salaryMode", salaryMode, "@blood", bloodGroup, "@emergency", emergencyContactNo, "@caste", casteId);
                return "";
            }
            catch (System.Exception ex)
            {
                return ex.Message;
            }
        }

        // Adds family members (membername, relation F/M/..., age, insurancename, insuranceno, aadhar, dob; serialno 0: the next one)
        // in place of the member serialNo (0: only adds); "" when done, else the error.
        public string UpdateEmployeeFamilyDetails(int employeeId, DataTable family, int serialNo)
        {
            return CAPDatabase.InTransaction(connection =>
            {
                CAPDatabase.Execute(connection, "DELETE FROM tblEmployeeFamily WHERE EmployeeId = @id AND SerialNo = @serial", "@id", employeeId, "@serial", serialNo);
                // A serialno of 0 or DBNull takes the employee's highest SerialNo + 1, worked out
                // at each insert: with 3 members, two new rows get 4 and 5. An aggregate without
                // GROUP BY always returns one row, so an employee with no members gets 1. Columns
                // go by the table's order.
                foreach (DataRow row in family.Rows)
                    CAPDatabase.Execute(connection, "INSERT INTO tblEmployeeFamily SELECT @id, CASE WHEN @serial > 0 THEN @serial ELSE IFNULL(MAX(SerialNo), 0) + 1 END, @name, @relation, @age, @insurance, @insuranceNo, @aadhar, @dob"
                        + " FROM tblEmployeeFamily WHERE EmployeeId = @id",
                        "@id", employeeId, "@serial", row["serialno"] == System.DBNull.Value ? 0 : System.Convert.ToInt32(row["serialno"]), "@name", row["membername"], "@relation", System.Convert.ToString(row["relation"]),
                        "@age", row["age"], "@insurance", row["insurancename"], "@insuranceNo", row["insuranceno"], "@aadhar", row["aadhar"], "@dob", ImportDate(row["dob"]));
            return "";
            });
        }

        // Deletes the employees "id,id,...," (an import undone) with their qualifications, experience and family; "" when done, else the error.
        public string DeleteEmployees(string employeeIds)
        {
            return CAPDatabase.InTransaction(connection =>
            {
                // Each id goes through int.Parse, so only integers reach the SQL text: " 5,7,"
                // becomes "5,7"; a non-number throws before anything is deleted. An empty list
                // deletes nothing and answers "".
                string ids = string.Join(",", System.Array.ConvertAll(employeeIds.Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries), id => int.Parse(id).ToString()));
                // tblEmployees comes last, after the tables of the employee's details.
                if (ids != "")
                    foreach (string table in new[] { "tblEmployeeFamily", "tblEmployeeExperience", "tblEmployeeHigherQualifications", "tblEmployeeQualifications", "tblEmployees" })
                        CAPDatabase.Execute(connection, "DELETE FROM " + table + " WHERE EmployeeId IN (" + ids + ")");
                return "";
            });
        }

        // A date of the import (dd-MMM-yyyy, dd/MM/yyyy, a DateTime or the server's text of one) in the stored form; null when empty.
        static object ImportDate(object date)
        {
            if (date == null || date == System.DBNull.Value || date.ToString().Trim() == "")
                return null;
            try
            {
                // A FormatException from IsoDate falls back to DateTime.Parse in the server's
                // culture; other exceptions, and a failed Parse, go to the caller.
                return CAPDatabase.IsoDate(date);
            }
            catch (System.FormatException)
            {
                return CAPDatabase.IsoDate(System.DateTime.Parse(date.ToString()));
            }
        }

        // The time of the newest punch taken from the attendance device (DateTime.MinValue before the first download); error: "" or what went wrong.
        public System.DateTime GetLastDownloadDate(ref string error)
        {
            try
            {
                // MAX over an empty table still returns one row, holding NULL, which gives
                // MinValue. error is set only on failure.
                DataTable dt = CAPDatabase.Table("SELECT MAX(LastDownloadDate) AS LastDownloadDate FROM tblAttendanceDownload");
                return dt.Rows[0].IsNull(0) ? System.DateTime.MinValue : System.Convert.ToDateTime(dt.Rows[0][0]);
            }
            catch (System.Exception ex)
            {
                error = ex.Message;
                return System.DateTime.MinValue;
            }
        }

        // Adds the device's punches (Userid, CheckTime, CheckType I/O) that checkinout does not hold yet (same user, type and minute)
        // and remembers lastDownloadDate (dd-MMM-yyyy[ hh:mm:ss tt]); "" when done, else the error.
        public string DownloadAttendanceRecords(string lastDownloadDate, DataTable logs)
        {
            return CAPDatabase.InTransaction(connection =>
            {
                // A punch counts as held when the same user and type have one in the same minute:
                // 09:02:10 and 09:02:55 are one. Rows earlier in this batch are seen too.
                foreach (DataRow row in logs.Rows)
                    CAPDatabase.Execute(connection, "INSERT INTO checkinout (Userid, CheckTime, CheckType, Sensorid, Checked) SELECT @user, @time, @type, @sensor, @checked"
                        + " WHERE NOT EXISTS (SELECT 1 FROM checkinout WHERE Userid = @user AND CheckType = @type AND strftime('%Y-%m-%d %H:%M', CheckTime) = strftime('%Y-%m-%d %H:%M', @time))",
                        "@user", row["Userid"], "@time", CAPDatabase.IsoDate(row["CheckTime"]), "@type", System.Convert.ToString(row["CheckType"]), "@sensor", row["Sensorid"], "@checked", row["Checked"]);
                // The table holds one row: it is emptied and written again, the VALUES list
                // following its column order.
                CAPDatabase.Execute(connection, "DELETE FROM tblAttendanceDownload; INSERT INTO tblAttendanceDownload VALUES (@last)", "@last", CAPDatabase.IsoDate(lastDownloadDate));
            return "";
            });
        }

        // The same, for a download that asked the device for the punches after previousLastDownloadDate.
        public string DownloadAttendanceRecords(string lastDownloadDate, DataTable logs, System.DateTime previousLastDownloadDate)
        {
            return DownloadAttendanceRecords(lastDownloadDate, logs);
        }

        // The report of staff by department and course keys a department by its UnitCode, the department's id as text.
        // [0] departments (dptname, UnitCode) and [1] courses (coursename, CourseId).
        public DataSet getDepts_Courses_data()
        {
            // UnitCode is the id as text, to match getDeptCourse's UnitCode.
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
            // DISTINCT collapses an employee's several rows for a course, one per branch or
            // semester.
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
            // The left joins keep rows whose course, branch or semester is gone.
            return CAPDatabase.Table("SELECT s.SerialNo, s.EmployeeId, s.CourseId, s.BranchId, s.SemesterId, c.CourseName, b.Branch, m.SemesterName FROM tblStaffCourses s"
                + " LEFT JOIN tblCourses c ON c.CourseId = s.CourseId LEFT JOIN tblBranches b ON b.BranchId = s.BranchId LEFT JOIN tblSemesters m ON m.SemesterId = s.SemesterId"
                + " WHERE @emp = 0 OR s.EmployeeId = @emp ORDER BY c.CourseName, b.Branch, s.SemesterId", "@emp", employeeId);
        }

        // Saves the rows added to the table of GetEmployeeAssignedCourses.
        public string SaveEmployeeAssignedCourse(DataTable assignments)
        {
            return CAPDatabase.InTransaction(connection =>
            {
                // Only rows still in the Added state are written, so this must run before
                // AcceptChanges; changed or deleted rows are left alone.
                foreach (DataRow row in assignments.Rows)
                    if (row.RowState == DataRowState.Added)
                        CAPDatabase.Execute(connection, "INSERT INTO tblStaffCourses (EmployeeId, CourseId, BranchId, SemesterId) VALUES (@emp, @course, @branch, @semester)",
                            "@emp", row["EmployeeId"], "@course", row["CourseId"], "@branch", row["BranchId"], "@semester", row["SemesterId"]);
                return "Saved.";
            });
        }

        // Deletes the assigned courses of a comma list of serial numbers ("3,7,0").
        public string DeleteAssignedCourse(string serialNos)
        {
            // Comma wrapping as in the other lists: "3,7,0" becomes ",3,7,0," and 3 matches ",3,",
            // not the 3 of ",13,". "Deleted." comes back whatever was removed.
            CAPDatabase.Execute("DELETE FROM tblStaffCourses WHERE instr(',' || @serials || ',', ',' || SerialNo || ',') > 0", "@serials", serialNos);
            return "Deleted.";
        }
    }
}
