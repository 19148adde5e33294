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

        // Adds (employeeId 0; its new id comes back) or updates an employee's personal details; "" when done, else the error.
        // dob, doj: dd-MMM-yyyy; marriageDate as the sheet gives it; p11, p17: always empty (their meaning is lost).
        public string InsertUpdateEmployee(int employeeId, char designationType, string employeeName, string shortName, short designationId, short departmentId, char gender, string dob, string doj, string address, string p11,
            string phoneNo, string mobileNo, string emailId, out int newEmployeeId, string employeeCode, string p17, string deviceId, string maritalStatus, string marriageDate, string bankName, string accountNo,
            string pfNo, string panNo, string aadharNo, string ifscCode, string rtgsNo, short shiftId)
        {
            newEmployeeId = employeeId;
            try
            {
                object[] values = { "@id", employeeId, "@type", designationType.ToString(), "@name", employeeName, "@short", shortName, "@desig", designationId, "@dept", departmentId, "@gender", gender.ToString(),
                    "@dob", ImportDate(dob), "@doj", ImportDate(doj), "@address", address, "@phone", phoneNo, "@mobile", mobileNo, "@email", emailId, "@code", employeeCode, "@device", deviceId,
                    "@marital", maritalStatus, "@marriage", ImportDate(marriageDate), "@bank", bankName, "@account", accountNo, "@pf", pfNo, "@pan", panNo, "@aadhar", aadharNo, "@ifsc", ifscCode, "@rtgs", rtgsNo, "@shift", shiftId };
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
            try
            {
                using (var connection = CAPDatabase.Open())
                using (var transaction = connection.BeginTransaction())
                {
                    CAPDatabase.Execute(connection, "INSERT OR REPLACE INTO tblEmployeeQualifications VALUES (@id, @ug, @branch, @subject, @ugPercent, @grade, @ssc, @sscYop, @sscPercent, @inter, @interYop, @interPercent);"
                        + "DELETE FROM tblEmployeeHigherQualifications WHERE EmployeeId = @id",
                        "@id", employeeId, "@ug", ugDegree, "@branch", ugBranch, "@subject", ugSubjectId, "@ugPercent", ugPercent, "@grade", ugGrade, "@ssc", sscBoard, "@sscYop", sscYop, "@sscPercent", sscPercent,
                        "@inter", interBoard, "@interYop", interYop, "@interPercent", interPercent);
                    foreach (var q in new[] { new { Type = "P", Rows = pgQualifications }, new { Type = "O", Rows = otherQualifications } })
                        foreach (DataRow row in q.Rows.Rows)
                            CAPDatabase.Execute(connection, "INSERT INTO tblEmployeeHigherQualifications VALUES (@id, @slNo, @type, @qualification, @specialisation, @yop, @percentage, @grade, @remarks)",
                                "@id", employeeId, "@slNo", row["SlNo"], "@type", q.Type, "@qualification", row["Qualification"], "@specialisation", row["Specialisation"], "@yop", row["YOP"],
                                "@percentage", row["Percentage"], "@grade", row["Grade"], "@remarks", row["Remarks"]);
                    transaction.Commit();
                }
                return "";
            }
            catch (System.Exception ex)
            {
                return ex.Message;
            }
        }

        // Adds an employee's experience rows (serialno, Experience, TeachingExperience, ResearchExperience, SubjectsHandled, Remarks, salary, payscale, periodfrom, periodto)
        // in place of the row serialNo (0: only adds); "" when done, else the error.
        public string UpdateEmployeeExperience(int employeeId, DataTable experience, int serialNo)
        {
            try
            {
                using (var connection = CAPDatabase.Open())
                using (var transaction = connection.BeginTransaction())
                {
                    CAPDatabase.Execute(connection, "DELETE FROM tblEmployeeExperience WHERE EmployeeId = @id AND SerialNo = @serial", "@id", employeeId, "@serial", serialNo);
                    foreach (DataRow row in experience.Rows)
                        CAPDatabase.Execute(connection, "INSERT INTO tblEmployeeExperience (EmployeeId, SerialNo, Experience, SubjectsHandled, Remarks, TeachingExperience, ResearchExperience, Salary, PayScale, PeriodFrom, PeriodTo)"
                            + " VALUES (@id, @serial, @experience, @subjects, @remarks, @teaching, @research, @salary, @payscale, @from, @to)",
                            "@id", employeeId, "@serial", row["serialno"], "@experience", row["Experience"], "@subjects", row["SubjectsHandled"], "@remarks", row["Remarks"], "@teaching", row["TeachingExperience"],
                            "@research", row["ResearchExperience"], "@salary", row["salary"], "@payscale", row["payscale"], "@from", ImportDate(row["periodfrom"]), "@to", ImportDate(row["periodto"]));
                    transaction.Commit();
                }
                return "";
            }
            catch (System.Exception ex)
            {
                return ex.Message;
            }
        }

        // Sets an employee's religion, category and caste (ids, 0 = none), appointment, pay and emergency details; "" when done, else the error.
        public string UpdateEmployeeOtherDetails(int employeeId, string religion, short categoryId, string appointment, string appointmentType, string facultyType, string payScale,
            string salaryMode, string bloodGroup, string emergencyContactNo, short casteId)
        {
            try
            {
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
            try
            {
                using (var connection = CAPDatabase.Open())
                using (var transaction = connection.BeginTransaction())
                {
                    CAPDatabase.Execute(connection, "DELETE FROM tblEmployeeFamily WHERE EmployeeId = @id AND SerialNo = @serial", "@id", employeeId, "@serial", serialNo);
                    foreach (DataRow row in family.Rows)
                        CAPDatabase.Execute(connection, "INSERT INTO tblEmployeeFamily SELECT @id, CASE WHEN @serial > 0 THEN @serial ELSE IFNULL(MAX(SerialNo), 0) + 1 END, @name, @relation, @age, @insurance, @insuranceNo, @aadhar, @dob"
                            + " FROM tblEmployeeFamily WHERE EmployeeId = @id",
                            "@id", employeeId, "@serial", row["serialno"] == System.DBNull.Value ? 0 : System.Convert.ToInt32(row["serialno"]), "@name", row["membername"], "@relation", System.Convert.ToString(row["relation"]),
                            "@age", row["age"], "@insurance", row["insurancename"], "@insuranceNo", row["insuranceno"], "@aadhar", row["aadhar"], "@dob", ImportDate(row["dob"]));
                    transaction.Commit();
                }
                return "";
            }
            catch (System.Exception ex)
            {
                return ex.Message;
            }
        }

        // Deletes the employees "id,id,...," (an import undone) with their qualifications, experience and family; "" when done, else the error.
        public string DeleteEmployees(string employeeIds)
        {
            try
            {
                string ids = string.Join(",", System.Array.ConvertAll(employeeIds.Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries), id => int.Parse(id).ToString()));
                if (ids == "")
                    return "";
                using (var connection = CAPDatabase.Open())
                using (var transaction = connection.BeginTransaction())
                {
                    foreach (string table in new[] { "tblEmployeeFamily", "tblEmployeeExperience", "tblEmployeeHigherQualifications", "tblEmployeeQualifications", "tblEmployees" })
                        CAPDatabase.Execute(connection, "DELETE FROM " + table + " WHERE EmployeeId IN (" + ids + ")");
                    transaction.Commit();
                }
                return "";
            }
            catch (System.Exception ex)
            {
                return ex.Message;
            }
        }

        // A date of the import (dd-MMM-yyyy, dd/MM/yyyy, a DateTime or the server's text of one) in the stored form; null when empty.
        static object ImportDate(object date)
        {
            if (date == null || date == System.DBNull.Value || date.ToString().Trim() == "")
                return null;
            try
            {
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
            try
            {
                using (var connection = CAPDatabase.Open())
                using (var transaction = connection.BeginTransaction())
                {
                    foreach (DataRow row in logs.Rows)
                        CAPDatabase.Execute(connection, "INSERT INTO checkinout (Userid, CheckTime, CheckType, Sensorid, Checked) SELECT @user, @time, @type, @sensor, @checked"
                            + " WHERE NOT EXISTS (SELECT 1 FROM checkinout WHERE Userid = @user AND CheckType = @type AND strftime('%Y-%m-%d %H:%M', CheckTime) = strftime('%Y-%m-%d %H:%M', @time))",
                            "@user", row["Userid"], "@time", CAPDatabase.IsoDate(row["CheckTime"]), "@type", System.Convert.ToString(row["CheckType"]), "@sensor", row["Sensorid"], "@checked", row["Checked"]);
                    CAPDatabase.Execute(connection, "DELETE FROM tblAttendanceDownload; INSERT INTO tblAttendanceDownload VALUES (@last)", "@last", CAPDatabase.IsoDate(lastDownloadDate));
                    transaction.Commit();
                }
                return "";
            }
            catch (System.Exception ex)
            {
                return ex.Message;
            }
        }

        // The same, for a download that asked the device for the punches after previousLastDownloadDate.
        public string DownloadAttendanceRecords(string lastDownloadDate, DataTable logs, System.DateTime previousLastDownloadDate)
        {
            return DownloadAttendanceRecords(lastDownloadDate, logs);
        }
    }
}
