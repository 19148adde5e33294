/*
 * Checks the monthly leave register and the consolidated leave report against rows seeded from
 * LeaveTests.Staff and LeaveTests.Rules. Page methods are called through Value and the input boxes
 * are read with LeaveTests.Box. The register's month for month M of a year covers the 26th of the
 * month before to the 25th of M, so a leave is counted by that window rather than by its calendar
 * month.
 */
using System.Collections.Generic;
using Xunit;

namespace CAP.Tests
{
    // The monthly leave register (EmployeeLeavesReport) and the consolidated leave report (EmployeeConsLeaveReport).
    public class LeaveReportTests
    {
        /// <summary>
        /// Asserting that "error" is null makes a server-side failure fail the test at the call
        /// itself.
        /// </summary>
        static object Value(System.Type page, string method, params object[] args)
        {
            var answer = TestDb.Ajax(page, method, args);
            Assert.Null(answer["error"]);
            return answer["value"];
        }

        [Fact]
        public void FillMonthsGivesThePlaceholderAndTheMonthsOfAPastYear()
        {
            using (var db = new TestDb())
            {
                // FillMonths comes back as a serialized DataSet: a dictionary whose "Tables" holds
                // tables, each with "Rows" of column dictionaries.
                var months = (object[])((Dictionary<string, object>)((object[])((Dictionary<string, object>)Value(typeof(Employee_EmployeeLeavesReport), "FillMonths", 2025))["Tables"])[0])["Rows"];
                // Thirteen rows: the placeholder with MonthValue -1 first, then the twelve months
                // ending with December.
                Assert.Equal(13, months.Length);
                Assert.Equal(-1, ((Dictionary<string, object>)months[0])["MonthValue"]);
                Assert.Equal("December", ((Dictionary<string, object>)months[12])["MonthName"]);
            }
        }

        [Fact]
        public void TheRegisterSavesAMonthInGridOrderAndReadsItBackWithClosingFromHalfDayCredits()
        {
            using (var db = new TestDb())
            {
                // The 27–28 October leave falls in the November window and the 26 November one in
                // December, while E003's 26 September leave lands in October. Kiran Das joins on
                // 26 October.
                db.Exec(LeaveTests.Staff + LeaveTests.Rules + @"INSERT INTO tblStaffLeaves (EmployeeId, LeaveId, LeaveFrom, LeaveTo, NoOfDays) VALUES
                    (1, 3, '2025-10-27', '2025-10-28', 2), (1, 1, '2025-11-26', '2025-11-26', 1), (3, 1, '2025-09-26', '2025-09-26', 1);
                    INSERT INTO tblEmployees (EmployeeId, EmployeeCode, EmployeeName, DepartmentId, DesignationId, EmployeeType, DOJ) VALUES (4, 'E004', 'Kiran Das', 1, 2, 'T', '2025-10-26');");

                // a month not saved: a twelfth of the rule, down to half days, and the leaves of 26 September to 25 October
                string html = (string)Value(typeof(Employee_EmployeeLeavesReport), "ShowEmployeeLeaves", 10, 2025);
                // Casual leave rule 12 for designation 1 gives 12 / 12 = 1.0 a month.
                Assert.Equal("1.0", LeaveTests.Box(html, "txtclCredit_1"));
                Assert.Equal("0.5", LeaveTests.Box(html, "txtslCredit_1"));   // 10 / 12
                Assert.Equal("1.0", LeaveTests.Box(html, "txtclAvailed_3"));
                Assert.Equal("0.0", LeaveTests.Box(html, "txtelAvailed_1"));
                Assert.Contains("onclick=\"_onSaveClick('N')\"", html);
                // The October window ends on the 25th, so an employee joining on the 26th is not
                // listed yet.
                Assert.DoesNotContain("txtclCredit_4", html);   // joined after the 25th

                // saved as the page's script sends it: per employee open, credited, availed, closing, each CL, SL, EL
                Assert.Equal("1", Value(typeof(Employee_EmployeeLeavesReport), "SaveEmployeeLeaves", 10, 2025, "1,3,",
                    "0,6,0,1.7,0.5,1,0,1,2,1.7,5.5,-1|2,0,0,1,0,0,1,0,0,2,0,0", "N"));
                html = (string)Value(typeof(Employee_EmployeeLeavesReport), "ShowEmployeeLeaves", 10, 2025);
                Assert.Equal("6.0", LeaveTests.Box(html, "txtslOpen_1"));
                Assert.Equal("0.0", LeaveTests.Box(html, "txtelOpen_1"));
                Assert.Equal("1.5", LeaveTests.Box(html, "txtclCredit_1"));   // 1.7 to the half day below
                Assert.Equal("1.5", LeaveTests.Box(html, "txtclClosed_1"));   // 0 + 1.5 - 0
                Assert.Equal("5.5", LeaveTests.Box(html, "txtslClosed_1"));   // 6 + 0.5 - 1
                Assert.Equal("(1.0)", LeaveTests.Box(html, "txtelClosed_1")); // 0 + 1 - 2
                Assert.Equal("2.0", LeaveTests.Box(html, "txtclClosed_3"));

                // the month after opens with the saved closing and counts the leaves of 26 October to 25 November
                html = (string)Value(typeof(Employee_EmployeeLeavesReport), "ShowEmployeeLeaves", 11, 2025);
                // The next month opens from the saved closing 1.7, not from the 1.5 shown after
                // rounding down.
                Assert.Equal("1.7", LeaveTests.Box(html, "txtclOpen_1"));
                Assert.Equal("5.5", LeaveTests.Box(html, "txtslOpen_1"));
                // The two earned-leave days of 27–28 October fall in this window.
                Assert.Equal("2.0", LeaveTests.Box(html, "txtelAvailed_1"));
                Assert.Equal("0.0", LeaveTests.Box(html, "txtclAvailed_1"));
                Assert.Equal("(2.0)", LeaveTests.Box(html, "txtelClosed_1"));  // -1 + 1 - 2
                // Having joined on 26 October, Kiran Das now gets the full twelfth.
                Assert.Equal("1.0", LeaveTests.Box(html, "txtclCredit_4"));

                // saved credits with long or small fractions go to the half day below too
                db.Exec("INSERT INTO tblEmployeeMonthlyLeaves VALUES (1, 12, 2025, 0, 0, 0, 4.0 / 3, 0.05, 2.45, 0, 0, 0, 0, 0, 0)");
                html = (string)Value(typeof(Employee_EmployeeLeavesReport), "ShowEmployeeLeaves", 12, 2025);
                Assert.Equal("1.0", LeaveTests.Box(html, "txtclCredit_1"));
                Assert.Equal("0.0", LeaveTests.Box(html, "txtslCredit_1"));
                Assert.Equal("2.0", LeaveTests.Box(html, "txtelClosed_1"));
            }
        }

        [Fact]
        public void ThePreviewPrintsTheSavedMonthInCLSLELOrder()
        {
            using (var db = new TestDb())
            {
                db.Exec(LeaveTests.Staff + "UPDATE tblEmployees SET EmployeeName = 'Rao <Jr>' WHERE EmployeeId = 1; UPDATE tblDepartments SET DepartmentCode = 'R&D' WHERE DepartmentId = 1;");
                // Employee 1 is saved for March with the values 1 to 12 and the flag "Y".
                Value(typeof(Employee_EmployeeLeavesReport), "SaveEmployeeLeaves", 3, 2025, "1,", "1,2,3,4,5,6,7,8,9,10,11,12", "Y");
                string html = (string)Value(typeof(Employee_EmployeeLeavesReport), "ShowEmployeeLeaves", 3, 2025);
                Assert.Contains("<span style='color:red;'>Rao &lt;Jr&gt;</span>", html);
                Assert.Contains("<td colspan='17'>R&amp;D</td>", html);
                html = (string)Value(typeof(Employee_EmployeeLeavesReport), "ShowEmployeeLeavesPreview", 3, 2025);
                Assert.Contains("<span style='color:red;'>Rao &lt;Jr&gt;</span>", html);
                Assert.Contains("<td colspan='17'>R&amp;D</td>", html);
                // March's window runs from 26 February to 25 March, with ordinal suffixes in
                // <sup>.
                Assert.Contains("26<sup>th</sup> February TO 25<sup>th</sup> March 2025", html);
                string cells = "";
                // The preview must print the twelve saved values in the order they were sent, so
                // the cells 1 to 12 appear contiguously.
                for (int i = 1; i <= 12; i++)
                    cells += "<td align='center'>" + i + "</td>";
                Assert.Contains(cells, html);
            }
        }

        [Fact]
        public void TheConsolidatedReportGivesTotalUsedAndBalancePerLeaveTypeOfTheStaffOfAType()
        {
            using (var db = new TestDb())
            {
                // The 2024 row must not affect the 2025 report; E003's row matters only for the
                // non-teaching call.
                db.Exec(LeaveTests.Staff + @"INSERT INTO tblEmployeeLeaves (EmployeeId, LId, Year, OL, UL) VALUES (1, 1, 2025, 12, 2), (1, 3, 2025, 15, 5), (1, 1, 2024, 9, 9), (3, 1, 2025, 12, 1.5);");
                string html = (string)Value(typeof(Employee_EmployeeConsLeaveReport), "ShowEmployeeLeaves", 0, "T", 2025);
                Assert.Contains("TEACHING STAFF CONSOLIDATED LEAVE REPORT FOR THE YEAR 2025", html);
                Assert.Contains("<strong>Computer Science</strong>", html);
                // Columns come in three groups over CL, SL, EL: totals 12, 0, 15, then used 2, 0,
                // 5, then balances 10, 0, 10. SL shows 0 because no row exists for it.
                Assert.Contains("<td>E001</td><td>Asha Rao</td><td>12</td><td>0</td><td>15</td><td>2</td><td>0</td><td>5</td><td>10</td><td>0</td><td>10</td>", html);
                Assert.Contains("<td>E002</td><td>Ravi Kumar</td><td>0</td>", html);
                Assert.DoesNotContain("LOP", html);
                Assert.DoesNotContain("Meena", html);

                // Department 2 with type "N" lists only the clerk, whose balance is 12 - 1.5 =
                // 10.5.
                html = (string)Value(typeof(Employee_EmployeeConsLeaveReport), "ShowEmployeeLeaves", 2, "N", 2025);
                Assert.Contains("NON - TEACHING STAFF", html);
                Assert.Contains("<td>Meena Iyer</td><td>12</td><td>0</td><td>0</td><td>1.5</td><td>0</td><td>0</td><td>10.5</td>", html);
                Assert.DoesNotContain("Asha", html);
            }
        }
    }
}
