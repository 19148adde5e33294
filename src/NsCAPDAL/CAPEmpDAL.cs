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
            if (mode == 'U')
                return CAPDatabase.Execute("UPDATE tblDeductionMaster SET AmtFrom = @from, AmtTo = @to, DedAmt = @amt, DedPerc = @perc WHERE Id = @id", _values) > 0 ? "Updated" : "Not found";
            CAPDatabase.Execute("INSERT INTO tblDeductionMaster (DeductionId, AmtFrom, AmtTo, DedAmt, DedPerc) VALUES (@ded, @from, @to, @amt, @perc)", _values);
            return "Saved";
        }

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
            return CAPDatabase.Table("SELECT e.EmployeeId AS EmpId, e.EmployeeCode AS EmpCode, e.EmployeeName AS EmpName, g.Designation AS Desig, strftime('%d/%m/%Y', p.LOPDate) AS LOPDate, p.NoOfDays"
                + " FROM tblEmployees e LEFT JOIN tblDesignations g ON g.DesignationId = e.DesignationId LEFT JOIN tblLOPStaff p ON p.EmployeeId = e.EmployeeId AND date(p.LOPDate) = @date"
                + " WHERE e.Status = 'P' AND e.DepartmentId = @dept ORDER BY e.EmployeeCode",
                "@dept", departmentId, "@date", CAPDatabase.IsoDate(lopDate.Length == 7 ? "01/" + lopDate : lopDate));
        }

        // Runs the page's delete of a department's LOP on a date, then saves the rows given (LOPDate, EmployeeId, NoOfDays):
        // Saved~n, Updated~n (rows were there before) or Deleted~n (no rows given); else the error.
        public string SaveLOPStaff(string deleteSql, DataTable lop)
        {
            try
            {
                using (var _connection = CAPDatabase.Open())
                using (var _transaction = _connection.BeginTransaction())
                {
                    int _deleted = CAPDatabase.Execute(_connection, deleteSql);
                    foreach (DataRow _row in lop.Rows)
                        CAPDatabase.Execute(_connection, "INSERT INTO tblLOPStaff (EmployeeId, LOPDate, NoOfDays) VALUES (@emp, @date, @days)",
                            "@emp", _row["EmployeeId"], "@date", CAPDatabase.IsoDate(_row["LOPDate"]), "@days", _row["NoOfDays"]);
                    _transaction.Commit();
                    if (lop.Rows.Count == 0)
                        return "Deleted~" + _deleted;
                    return (_deleted > 0 ? "Updated~" : "Saved~") + lop.Rows.Count;
                }
            }
            catch (System.Exception ex)
            {
                return ex.Message;
            }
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
            try
            {
                using (var _connection = CAPDatabase.Open())
                using (var _transaction = _connection.BeginTransaction())
                {
                    var _slips = new System.Collections.Generic.Dictionary<string, object>();
                    foreach (DataRow _row in muster.Rows)
                    {
                        object _empId = CAPDatabase.Scalar(_connection, "SELECT EmployeeId FROM tblEmployees WHERE EmployeeCode = @code", "@code", _row["EmpCode"]);
                        if (_empId == null)
                            continue;
                        object[] _values = { "@emp", _empId, "@month", int.Parse(_parts[0]), "@year", int.Parse(_parts[1]), "@name", _row["EmpName"], "@type", _row["EmpType"],
                            "@dept", _row["Department"], "@doj", _row["DOJ"], "@desig", _row["Designation"], "@lop", _row["LOPDays"], "@paid", _row["NoOfDaysPaid"] };
                        CAPDatabase.Execute(_connection, "DELETE FROM tblPaySlipDetails WHERE PaySlipId IN (SELECT PaySlipId FROM tblPaySlips WHERE EmployeeId = @emp AND PayMonth = @month AND PayYear = @year);"
                            + "DELETE FROM tblPaySlips WHERE EmployeeId = @emp AND PayMonth = @month AND PayYear = @year;"
                            + "INSERT INTO tblPaySlips (PayMonth, PayYear, EmployeeId, EmpName, EmpType, Department, DOJ, Designation, LOPDays, NoOfDaysPaid)"
                            + " VALUES (@month, @year, @emp, @name, @type, @dept, @doj, @desig, @lop, @paid)", _values);
                        _slips[_row["EmpCode"].ToString()] = CAPDatabase.Scalar(_connection, "SELECT last_insert_rowid()");
                    }
                    foreach (DataRow _line in lines.Rows)
                        if (_slips.ContainsKey(_line["EmpCode"].ToString()))
                            CAPDatabase.Execute(_connection, "INSERT INTO tblPaySlipDetails (PaySlipId, HeadName, Amount, Type, SeqNo) VALUES (@slip, @head, @amount, @type, @seq)",
                                "@slip", _slips[_line["EmpCode"].ToString()], "@head", _line["HeadName"], "@amount", double.Parse(_line["Amount"].ToString(), System.Globalization.CultureInfo.InvariantCulture),
                                "@type", _line["Type"], "@seq", _line["SeqNo"]);
                    _transaction.Commit();
                }
                return "";
            }
            catch (System.Exception ex)
            {
                return ex.Message;
            }
        }

        // The saved payslips of a month ("M/yyyy") of a department (0 = all): payslips, their lines (PayslipId, HeadName, Amount, Type, SeqNo),
        // the departments and the employees' leaves of the year (UL availed, AL at credit).
        public DataSet getPaySlipDetails(string monthYear, string departmentId)
        {
            string[] _parts = monthYear.Split('/');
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
    }
}
