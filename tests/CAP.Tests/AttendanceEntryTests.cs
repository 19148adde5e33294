/*
 * Runs daily attendance entry, missed punch entry and the per-employee attendance report against
 * the Staff rows through TestDb.Ajax. Staff holds teaching (T) and non-teaching (N) employees in
 * two departments, each with a DeviceId except employee 5, and four checkinout punches keyed by
 * that device id. Punches reads the fourth table that GetStaffAttendanceMaster answers for January
 * 2026 and writes each row as device id plus dd/MM HH:mm, so a test can compare the whole punch
 * list, in the order that query gives, after a save.
 */
using System.Collections.Generic;
using System.Data;
using Xunit;

namespace CAP.Tests
{
    // Daily attendance entry (StaffAttendance), missed punches (attendance_exception) and one employee's attendance report.
    public class AttendanceEntryTests
    {
        /// <summary>
        /// Only employees 1, 2, 5 and 6 are teaching staff of department 1; employee 3 is
        /// non-teaching there and employee 4 is in department 2.
        /// </summary>
        const string Staff = @"INSERT INTO tblDepartments VALUES (1, 'Computer Science', 'CSE'), (2, 'Mechanical', 'MEC');
            INSERT INTO tblEmployees (EmployeeId, EmployeeCode, EmployeeName, ShortName, DepartmentId, EmployeeType, DeviceId) VALUES
                (1, 'E001', 'Asha Rao', 'ASHA', 1, 'T', '101'), (2, 'E002', 'Ravi Kumar', 'RAVI', 1, 'T', '102'), (3, 'E003', 'Sita Devi', 'SITA', 1, 'N', '103'),
                (4, 'E004', 'Gopal Nair', 'GOPAL', 2, 'T', '104'), (5, 'E005', 'New Joinee', 'NEW', 1, 'T', NULL), (6, 'E006', 'Rao <Jr>', 'RAO', 1, 'T', '106');
            INSERT INTO checkinout (Userid, CheckTime, CheckType) VALUES ('101', '2026-01-05 09:05:00', 'I'), ('101', '2026-01-05 17:10:00', 'O'),
                ('101', '2026-01-06 09:25:00', 'I'), ('102', '2026-01-05 09:40:00', 'I');";

        static List<string> Punches(TestDb db)
        {
            var punches = new List<string>();
            // Tables[3] is the punch table of the answer; its rows carry Userid and CheckTime.
            foreach (DataRow row in new NsCAPDAL.CAPEmpDAL().GetStaffAttendanceMaster(0, 0, "01-Jan-2026", "31-Jan-2026").Tables[3].Rows)
                punches.Add(row["Userid"] + " " + ((System.DateTime)row["CheckTime"]).ToString("dd/MM HH:mm"));
            return punches;
        }

        [Fact]
        public void FillStaffListsTheDepartmentsStaffOfTheTypeWithTheDaysPunches()
        {
            using (var db = new TestDb())
            {
                db.Exec(Staff);
                // Arguments are department, employee type and day as dd/MM/yyyy; punch times show
                // as hh:mm AM/PM in cell titles.
                string html = (string)TestDb.Ajax(typeof(StaffAttendance), "FillStaff", 1, "T", "05/01/2026")["value"];
                Assert.Contains("title='101'", html);
                Assert.Contains("<td title='09:05 AM'>", html);
                Assert.Contains("<td title='05:10 PM'>", html);
                Assert.Contains("<td title='09:40 AM'>", html);
                // Employee 5 has no device id, so the row is expected disabled with an empty
                // title.
                Assert.Contains("disabled='disabled' title=''", html);   // no device id
                Assert.Contains("<td align='left'>Rao &lt;Jr&gt;</td>", html);
                Assert.DoesNotContain("Sita Devi", html);                // non-teaching
                Assert.DoesNotContain("Gopal Nair", html);               // other department
                Assert.DoesNotContain("09:25", html);                    // other day
            }
        }

        [Fact]
        public void SaveStaffAttendanceReplacesTheDaysPunchesOfTheStaffSavedOnly()
        {
            using (var db = new TestDb())
            {
                db.Exec(Staff);
                TestDb.Session("UserCode", "E001");
                // Parallel arrays give device ids, in-times and out-times, with - for a missing
                // time, then the day, department and type.
                var answer = TestDb.Ajax(typeof(StaffAttendance), "SaveStaffAttendance",
                    new[] { "101", "103" }, new[] { "09:00 AM", "-" }, new[] { "-", "05:30 PM" }, "05/01/2026", 1, "T");

                Assert.Equal("Saved", answer["value"]);
                // Device 101's punches on 05/01 are replaced by the single 09:00 in, device 103
                // gains a 17:30 out, while device 102 (not saved) and device 101's 06/01 punch are
                // untouched.
                Assert.Equal(new[] { "101 05/01 09:00", "102 05/01 09:40", "103 05/01 17:30", "101 06/01 09:25" }, Punches(db));
                // Type N in department 1 is only employee 3, so the first row is hers: no in punch
                // and a 17:30 out.
                var types = new NsCAPDAL.CAPEmpDAL().GetStaffDayPunches(1, "05/01/2026", 'N').Rows[0];
                Assert.Equal("", types["inpunch"]);
                Assert.Equal("17:30", types["outpunch"]);
            }
        }

        [Fact]
        public void AMissedPunchIsStoredUnderTheDeviceIdAsInOrOut()
        {
            using (var db = new TestDb())
            {
                db.Exec(Staff);
                string list = (string)TestDb.Ajax(typeof(Employee_attendance_exception), "FillEmployees", 1)["value"];
                // Options carry the employee id as value and the short name padded with six
                // non-breaking spaces before the full name.
                Assert.Contains("<option value='3'>SITA&#160;&#160;&#160;&#160;&#160;&#160;Sita Devi</option>", list);
                Assert.Contains("Rao &lt;Jr&gt;</option>", list);
                Assert.DoesNotContain("Gopal", list);

                // The missed punch goes under employee 3's device id 103, as an out (O) here and
                // an in (I) on the next day.
                Assert.Equal("Saved", TestDb.Ajax(typeof(Employee_attendance_exception), "StaffAttendanceException", "3", "06/01/2026", "05:15 PM", "O")["value"]);
                Assert.Equal("Saved", TestDb.Ajax(typeof(Employee_attendance_exception), "StaffAttendanceException", "3", "07/01/2026", "09:00 AM", "I")["value"]);
                var day = new NsCAPDAL.CAPEmpDAL().GetStaffDayPunches(1, "06/01/2026", 'N').Rows[0];
                Assert.Equal("", day["inpunch"]);
                Assert.Equal("17:15", day["outpunch"]);
                Assert.Equal("09:00", new NsCAPDAL.CAPEmpDAL().GetStaffDayPunches(1, "07/01/2026", 'N').Rows[0]["inpunch"]);

                // Employee 5 has no device id, so the entry is refused with this message.
                Assert.Equal("The employee has no device id.", TestDb.Ajax(typeof(Employee_attendance_exception), "StaffAttendanceException", "5", "06/01/2026", "09:00 AM", "I")["value"]);
            }
        }

        [Fact]
        public void TheAttendanceReportListsTheEmployeesDaysWithPunchesInTheRange()
        {
            using (var db = new TestDb())
            {
                db.Exec(Staff);
                TestDb.Session();   // no one signed in
                // With no signed-in user, both report methods answer an empty string.
                Assert.Equal("", TestDb.Ajax(typeof(staffattendancereport), "GetEmployees", 1)["value"]);
                Assert.Equal("", TestDb.Ajax(typeof(staffattendancereport), "GetReport", 1, "01/01/2026", "05/01/2026")["value"]);
                // Any signed-in user, here employee 2, can then see another employee's rows.
                TestDb.Session("UserId", "2");
                string employees = (string)TestDb.Ajax(typeof(staffattendancereport), "GetEmployees", 1)["value"];
                Assert.Contains("onclick='OnTableClick(1)'><td>E001</td><td>Asha Rao</td><td style='display:none'>1</td>", employees);

                string report = (string)TestDb.Ajax(typeof(staffattendancereport), "GetReport", 1, "01/01/2026", "05/01/2026")["value"];
                // Each day row shows the date, a summary, the first in-time and the last out-time.
                Assert.Contains("<td>05/01/2026</td><td>In 09:05, Out 17:10</td><td>09:05</td><td>17:10</td>", report);
                // The range end 05/01 takes that day but not 06/01.
                Assert.DoesNotContain("06/01/2026", report);
                // A day with only an in punch leaves the out cell empty.
                Assert.Contains("<td>06/01/2026</td><td>In 09:25</td><td>09:25</td><td></td>",
                    (string)TestDb.Ajax(typeof(staffattendancereport), "GetReport", 1, "06/01/2026", "06/01/2026")["value"]);
                // February has no punches, so the report answers No data found.
                Assert.Contains("No data found", (string)TestDb.Ajax(typeof(staffattendancereport), "GetReport", 1, "01/02/2026", "28/02/2026")["value"]);
            }
        }
    }
}
