/*
 * Checks the attendance report page methods end to end. Each test seeds a fresh TestDb with the
 * Week script, calls a report method through TestDb.Ajax and looks for the expected rows in the
 * returned HTML. Report turns that HTML into pipe-separated text with Rows and fails if the call
 * reported an error. Html returns the raw markup, so tests can check that a name passed in as text
 * comes back HTML-encoded. The last test switches to the staff register page and calls
 * TestDb.Session first to set up the signed-in user.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace CAP.Tests
{
    // The biometric attendance reports (attendancereports?rpttype=...) and my attendance register (rptstaffregister),
    // over Sunday 04/01/2026 to Thursday 08/01/2026 with a holiday on the 7th.
    public class AttendanceReportTests
    {
        /// <summary>
        /// Seeds four staff: Asha, Ravi and Nila in department 1 and Sita in department 2. Shift
        /// rows run 09:00 to 17:00 with a 10, except one row that runs 09:00 to 13:00. Punches fall
        /// on the 5th and 6th, plus one on the 12th outside the range. The 7th is a holiday, Ravi
        /// has a full-day leave on the 6th and Asha a half-day leave on the 8th, with permission
        /// minutes for Asha and Sita. Nila has no punch, leave or permission at all, and several
        /// tests rely on that.
        /// </summary>
        const string Week = @"INSERT INTO tblDepartments VALUES (1, 'Computer Science', 'CSE'), (2, 'Mechanical', 'MEC');
            INSERT INTO tblEmployees (EmployeeId, EmployeeCode, EmployeeName, DepartmentId, EmployeeType, DeviceId, ShiftId) VALUES
                (1, 'E001', 'Asha Rao', 1, 'T', '101', 1), (2, 'E002', 'Ravi Kumar', 1, 'T', '102', 1), (3, 'E003', 'Sita Devi', 2, 'N', '103', 1), (4, 'E004', 'Nila Das', 1, 'T', '104', 1);
            INSERT INTO tblShifts VALUES (1, 1, '09:00', '17:00', 10, 8), (1, 2, '09:00', '17:00', 10, 8), (1, 3, '09:00', '17:00', 10, 8),
                (1, 4, '09:00', '17:00', 10, 8), (1, 5, '09:00', '17:00', 10, 8), (1, 6, '09:00', '13:00', 10, 4);
            INSERT INTO checkinout (Userid, CheckTime, CheckType) VALUES ('101', '2026-01-05 09:08:00', 'I'), ('101', '2026-01-05 17:10:00', 'O'),
                ('101', '2026-01-06 09:30:00', 'I'), ('101', '2026-01-06 13:00:00', 'O'), ('102', '2026-01-05 09:40:00', 'I'), ('102', '2026-01-05 16:00:00', 'O'),
                ('103', '2026-01-05 08:55:00', 'I'), ('101', '2026-01-12 09:00:00', 'I');
            INSERT INTO tblHolidays VALUES ('2026-01-07', '2026-01-07', 'Festival');
            INSERT INTO tblStaffLeaves (EmployeeId, LeaveId, LeaveFrom, LeaveTo, NoOfDays, IsHalfDay) VALUES (2, 1, '2026-01-06', '2026-01-06', 1, NULL), (1, 2, '2026-01-08', '2026-01-08', 0.5, 'F');
            INSERT INTO tblStaffPermissions VALUES (1, '2026-01-05', 30), (3, '2026-01-06', 45);";

        /// <summary>
        /// Ids and names of both seeded departments, in matching order, for the report methods that
        /// take a department list plus its names.
        /// </summary>
        static readonly int[] Depts = { 1, 2 };
        static readonly string[] DeptNames = { "Computer Science", "Mechanical" };

        // The report's rows as "cell|cell|...|", one a line.
        static string Rows(object html)
        {
            // Worked example: "<tr><td>1</td><td>E002</td></tr>" becomes "1|E002|" and a newline.
            // Cell ends are replaced before tags are stripped, so every cell keeps its trailing
            // pipe. Only &nbsp; is decoded, so &lt;, &gt; and &amp; stay encoded in the text.
            return Regex.Replace(Regex.Replace(Regex.Replace((string)html, "</td>", "|"), "</tr>", "\n"), "<[^>]+>", "").Replace("&nbsp;", " ");
        }

        static string Report(string method, params object[] args)
        {
            // Invokes the page method by name on Employee_attendancereports; the answer holds the
            // HTML under "value" and an "error" entry that must be null.
            var answer = TestDb.Ajax(typeof(Employee_attendancereports), method, args);
            Assert.Null(answer["error"]);
            return Rows(answer["value"]);
        }

        // The report's HTML; the name the employee list shows goes into it as text.
        static string Html(string method, params object[] args)
        {
            // Unlike Report, the error entry is not checked here; the raw markup is needed because
            // Rows would strip the tags and attributes these asserts look for.
            return (string)TestDb.Ajax(typeof(Employee_attendancereports), method, args)["value"];
        }

        [Fact]
        public void LateInListsFirstPunchesAfterTheOnDutyTimeAndItsAllowance()
        {
            using (var db = new TestDb())
            {
                db.Exec(Week);
                // The trailing 0, 0 and empty name give rows for several employees; the Html call
                // below passes 1, 2 and a display name to get a report whose heading shows that
                // name.
                string rows = Report("ShowLateInReportAll", "04/01/2026", "08/01/2026", 0, 0, "");
                // The on-duty column reads 09:10 AM, which is the 09:00 start plus the shift's 10,
                // and lateness is measured from it. Ravi's 09:40 punch gives 00:30, and Asha's
                // 09:30 on the 6th gives 00:20.
                Assert.Contains("1|E002|Ravi Kumar|05-01-2026|09:10 AM|09:40 AM|00:30|", rows);
                Assert.Contains("2|E001|Asha Rao|06-01-2026|09:10 AM|09:30 AM|00:20|", rows);
                Assert.DoesNotContain("05-01-2026|09:10 AM|09:08 AM", rows);   // within the allowance
                // Sita's only punch, 08:55 on the 5th, is before the start, so she gets no late
                // row.
                Assert.DoesNotContain("Sita", rows);
                // The name argument is written into the heading cell HTML-encoded, so its angle
                // brackets arrive as &lt; and &gt; rather than as markup.
                Assert.Contains("'reportHeading2'>E002 Kumar &lt;Jr&gt;</td>", Html("ShowLateInReportAll", "04/01/2026", "08/01/2026", 1, 2, "E002 Kumar <Jr>"));
            }
        }

        [Fact]
        public void EarlyOutListsLastPunchesBeforeTheOffDutyTimeAndSinglePunches()
        {
            using (var db = new TestDb())
            {
                db.Exec(Week);
                string rows = Report("ShowEarlyOutReportAll", "04/01/2026", "08/01/2026", 0, 0, "");
                // Early departure is the off-duty time minus the last punch: 17:00 less Ravi's
                // 16:00 gives 01:00. Asha's 13:00 on the 6th gives 04:00 against the same 05:00 PM
                // off-duty time.
                Assert.Contains("|E002|Ravi Kumar|05-01-2026|05:00 PM|04:00 PM|01:00|", rows);
                Assert.Contains("|E001|Asha Rao|06-01-2026|05:00 PM|01:00 PM|04:00|", rows);
                // A day with a single punch is listed with No out punch in place of an out time.
                Assert.Contains("|E003|Sita Devi|05-01-2026|05:00 PM|No out punch|", rows);
                // Asha's 17:10 out on the 5th is after 17:00, so it must not appear.
                Assert.DoesNotContain("05:10 PM", rows);
                Assert.Contains("'reportHeading2'>E002 Kumar &lt;Jr&gt;</td>", Html("ShowEarlyOutReportAll", "04/01/2026", "08/01/2026", 1, 2, "E002 Kumar <Jr>"));
            }
        }

        [Fact]
        public void TheMusterMarksSundaysHolidaysLeavesHalfDaysAndAbsencesWithTotals()
        {
            using (var db = new TestDb())
            {
                db.Exec(Week);
                // Only department 1 is passed, so Sita from department 2 is left out. The header
                // is the day numbers 04 to 08 followed by the DP, DA and L totals.
                string rows = Report("ShowStaffAttendanceMusterAll", "04/01/2026", "08/01/2026", 1, 0, "", new[] { 1 }, new[] { "Computer Science" });
                Assert.Contains("Sl.No|Emp ID|Emp Name|04|05|06|07|08|DP|DA|L|", rows);
                Assert.Contains("1|E001|Asha Rao|S|P|HD|H|SL(HD) /A|4|0.5|0.5|", rows);
                // Ravi's totals: the S and H days count 1 each and the present half of his HD on
                // the 5th adds 0.5, giving DP 2.5. The other half of that day plus the A on the
                // 8th make DA 1.5, and the CL on the 6th is L 1.
                Assert.Contains("2|E002|Ravi Kumar|S|HD|CL|H|A|2.5|1.5|1|", rows);
                // Nila has no punch in the range and gets DA 5, so for her the S and H columns
                // fall in DA, while the staff who punched have them in DP.
                Assert.Contains("3|E004|Nila Das|S|A|A|H|A|0|5|0|", rows);
                Assert.DoesNotContain("Sita", rows);
                Assert.Contains("'reportHeading2'>E002 Kumar &lt;Jr&gt;</td>", Html("ShowStaffAttendanceMusterAll", "04/01/2026", "08/01/2026", 1, 2, "E002 Kumar <Jr>", new[] { 1 }, new[] { "Computer Science" }));
            }
        }

        [Fact]
        public void TheRegisterShowsEachDaysPunchesOrWhyThereAreNone()
        {
            using (var db = new TestDb())
            {
                db.Exec(Week);
                // Each employee's block opens with a code-and-name line, then a Date, Day,
                // In-Time, Out-Time, Remarks table. Days without punches give the reason (Sunday,
                // Holiday or the leave type) instead of times.
                string rows = Report("ShowAllRegister", "04/01/2026", "08/01/2026", 1, 0, "");
                Assert.Contains("E001 Asha Rao|\nDate|Day|In-Time|Out-Time|Remarks|\n04/01/2026|Sunday|||Sunday|\n05/01/2026|Monday|09:08 AM|05:10 PM||\n"
                    + "06/01/2026|Tuesday|09:30 AM|01:00 PM||\n07/01/2026|Wednesday|||Holiday|\n08/01/2026|Thursday|||SL|", rows);
                // Ravi's full-day leave on the 6th (LeaveId 1) shows as CL, and Nila's unexplained
                // Monday shows as Absent.
                Assert.Contains("06/01/2026|Tuesday|||CL|", rows);
                Assert.Contains("05/01/2026|Monday|||Absent|", rows);
                Assert.DoesNotContain("Sita", rows);
                // Here the name heading is a div rather than a table cell, but it is encoded the
                // same way.
                Assert.Contains("'reportHeading2'>E002 Kumar &lt;Jr&gt;</div>", Html("ShowAllRegister", "04/01/2026", "08/01/2026", 1, 2, "E002 Kumar <Jr>"));
            }
        }

        [Fact]
        public void TheLeaveAndPermissionRegistersListTheRangesRowsByDepartment()
        {
            using (var db = new TestDb())
            {
                db.Exec(Week);
                // With 0 before the department arrays, both leaves are listed: Asha's Sick Leave
                // (LeaveId 2) with its 0.5 days and Ravi's Casual Leave (LeaveId 1).
                string leaves = Report("ShowLeaveregisterAll", "04/01/2026", "08/01/2026", 0, 0, "", 0, Depts, DeptNames);
                Assert.Contains("1|E001|Asha Rao|Sick Leave|08/01/2026|08/01/2026|0.5|\n2|E002|Ravi Kumar|Casual Leave|06/01/2026|06/01/2026|1|", leaves);
                // Passing 2 in that place is expected to drop Ravi's Casual Leave row, which has
                // LeaveId 1.
                Assert.DoesNotContain("Casual", Report("ShowLeaveregisterAll", "04/01/2026", "08/01/2026", 0, 0, "", 2, Depts, DeptNames));

                // Rows are grouped under a Department heading, and the serial number carries on
                // across groups, so Sita under Mechanical is number 2.
                string permissions = Report("ShowPermissionregisterAll", "04/01/2026", "08/01/2026", 0, 0, "", Depts, DeptNames);
                Assert.Contains("Department : Computer Science|\nSl.No|E.Code|E.Name|Date|Time (Min)|\n1|E001|Asha Rao|05/01/2026|30|", permissions);
                Assert.Contains("Department : Mechanical|\nSl.No|E.Code|E.Name|Date|Time (Min)|\n2|E003|Sita Devi|06/01/2026|45|", permissions);
                // For a single employee (1, 1 and the name), the code and name columns are dropped
                // and only Date and Time remain.
                Assert.Contains("Sl.No|Date|Time (Min)|\n1|05/01/2026|30|", Report("ShowPermissionregisterAll", "04/01/2026", "08/01/2026", 1, 1, "Asha Rao", new[] { 1 }, new[] { "Computer Science" }));
                Assert.Contains("'reportHeading2'>E002 Kumar &lt;Jr&gt;</td>", Html("ShowLeaveregisterAll", "04/01/2026", "08/01/2026", 1, 2, "E002 Kumar <Jr>", 0, Depts, DeptNames));
                // In the single-employee form, the name gets its own encoded row.
                Assert.Contains("<tr><td>E001 Rao &lt;Jr&gt;</td></tr>", Html("ShowPermissionregisterAll", "04/01/2026", "08/01/2026", 1, 1, "E001 Rao <Jr>", new[] { 1 }, new[] { "Computer Science" }));
                // Department names from the array are encoded too, so R&D comes back as R&amp;D.
                Assert.Contains("'reportData1'>R&amp;D</span>", Html("ShowPermissionregisterAll", "04/01/2026", "08/01/2026", 0, 0, "", new[] { 2 }, new[] { "R&D" }));
            }
        }

        [Fact]
        public void AbsenteesAreTheStaffWithoutAnyPunchInTheRange()
        {
            using (var db = new TestDb())
            {
                db.Exec(Week);
                // This method takes its arguments in another order: the two numbers, the
                // department arrays, then the dates and the name. Nila is the only department 1
                // employee with no punch at all, and she is marked A on every day, Sunday and
                // holiday included.
                string department = Report("ShowAbsentees", 0, 1, new[] { 1 }, new[] { "Computer Science" }, "04/01/2026", "08/01/2026", "");
                Assert.Contains("1|E004|Nila Das|A|A|A|A|A|", department);
                Assert.DoesNotContain("Asha", department);
                // The first argument 4 matches Nila's EmployeeId; in this single-employee form the
                // code cell is left empty.
                Assert.Contains("1||Nila Das|A|A|A|A|A|", Report("ShowAbsentees", 4, 1, new[] { 1 }, new[] { "Computer Science" }, "04/01/2026", "08/01/2026", "Nila Das"));
                Assert.Contains(">E004 Das &lt;Jr&gt;</td>", Html("ShowAbsentees", 4, 1, new[] { 1 }, new[] { "Computer Science" }, "04/01/2026", "08/01/2026", "E004 Das <Jr>"));
                // Asha (EmployeeId 1) punched in the range, so her single-employee report has no
                // row for her.
                Assert.DoesNotContain("Asha", Report("ShowAbsentees", 1, 1, new[] { 1 }, new[] { "Computer Science" }, "04/01/2026", "08/01/2026", "Asha Rao"));
            }
        }

        [Fact]
        public void NotPunchedListsStaffWithAWorkingDayWithoutPunchOrLeave()
        {
            using (var db = new TestDb())
            {
                db.Exec(Week);
                // A day shows A when it has neither punch nor leave, and - for a Sunday, a holiday
                // or a day with a punch or leave.
                string rows = Report("ShowNotPunchesStaff", "04/01/2026", "08/01/2026", Depts, DeptNames, 0);
                Assert.Contains("|E002|Ravi Kumar|-|-|-|-|A|", rows);
                Assert.Contains("|E004|Nila Das|-|A|A|-|A|", rows);
                // One punch is enough to cover a day, as Sita's lone 08:55 on the 5th shows, but a
                // permission is not, as her A on the 6th shows.
                Assert.Contains("|E003|Sita Devi|-|-|A|-|A|", rows);
                // Asha is covered on each working day: punches on the 5th and 6th and a half-day
                // leave on the 8th.
                Assert.DoesNotContain("Asha", rows);
                // Renaming Nila in the table checks that a name read from the database is encoded
                // as well, not only one passed in.
                db.Exec("UPDATE tblEmployees SET EmployeeName = 'Nila <Das>' WHERE EmployeeId = 4;");
                Assert.Contains(">Nila &lt;Das&gt;</td>", Html("ShowNotPunchesStaff", "04/01/2026", "08/01/2026", Depts, DeptNames, 0));
            }
        }

        [Fact]
        public void MyRegisterIsTheSignedInEmployeesOrSEWithoutASession()
        {
            using (var db = new TestDb())
            {
                db.Exec(Week);
                // With no session values the register method answers SE instead of a report.
                TestDb.Session();
                Assert.Equal("SE", TestDb.Ajax(typeof(Employee_rptstaffregister), "ShowStaffAttendanceRegister", "04/01/2026", "08/01/2026")["value"]);

                // UserId 2 is Ravi's EmployeeId, so the register shows only his punches and his CL
                // day.
                TestDb.Session("UserId", "2", "UserName", "Ravi Kumar", "LevelId", "2");
                string rows = Rows(TestDb.Ajax(typeof(Employee_rptstaffregister), "ShowStaffAttendanceRegister", "04/01/2026", "08/01/2026")["value"]);
                Assert.Contains("05/01/2026|Monday|09:40 AM|04:00 PM||\n06/01/2026|Tuesday|||CL|", rows);
                Assert.DoesNotContain("Asha", rows);
            }
        }
    }
}
