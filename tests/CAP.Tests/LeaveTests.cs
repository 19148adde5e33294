/*
 * Covers leave rules, yearly leave balances and an employee's own leave report. Staff and Rules
 * are seeded per test and shared with LeaveReportTests. Most calls go through TestDb.Ajax via
 * Value, and Box pulls input values out of the returned html by id. Authorization is varied by
 * re-setting the session between calls, and the stored rows are then checked with db.Query.
 */
using System;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web.UI.HtmlControls;
using Xunit;

namespace CAP.Tests
{
    // Leave rules (LeaveRules), yearly leave balances (ManageLeaves) and my leaves (rptstaffleaves).
    public class LeaveTests
    {
        // Two departments; a professor, a lecturer who joined in July 2025 and a clerk.
        internal const string Staff = @"INSERT INTO tblDepartments VALUES (1, 'Computer Science', 'CSE'), (2, 'Administration', 'ADM');
            INSERT INTO tblDesignations (DesignationId, Designation, DesignationType, Hierarchy) VALUES (1, 'Professor', 'T', 1), (2, 'Lecturer', 'T', 2), (3, 'Clerk', 'N', 3);
            INSERT INTO tblEmployees (EmployeeId, EmployeeCode, EmployeeName, DepartmentId, DesignationId, EmployeeType, DOJ) VALUES
                (1, 'E001', 'Asha Rao', 1, 1, 'T', '2015-06-15'), (2, 'E002', 'Ravi Kumar', 1, 2, 'T', '2025-07-01'), (3, 'E003', 'Meena Iyer', 2, 3, 'N', '2019-03-10');";

        /// <summary>
        /// Designation 1 gets CL 12, leave type 2 10 and EL 15; the lecturer gets CL 12 and EL 6;
        /// the clerk only CL 12.
        /// </summary>
        internal const string Rules = "INSERT INTO tblLeaveRules (DesigId, LId, NoOfDays) VALUES (1, 1, 12), (1, 2, 10), (1, 3, 15), (2, 1, 12), (2, 3, 6), (3, 1, 12);";

        static object Value(Type page, string method, params object[] args)
        {
            var answer = TestDb.Ajax(page, method, args);
            Assert.Null(answer["error"]);
            return answer["value"];
        }

        // The value of the input box with this id in the page's html.
        internal static string Box(string html, string id)
        {
            // Attributes are single-quoted and the id may come before or after value, so one
            // alternative captures in group 1 and the other in group 2.
            Match m = Regex.Match(html, "id='" + id + "'[^>]*value='([^']*)'|value='([^']*)'[^>]*id='" + id + "'");
            // The id is the assertion message, so a box that is not found is named in the failure.
            Assert.True(m.Success, id);
            return m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value;
        }

        [Fact]
        public void LeaveRulesAreSavedForAllListedDesignationsOrOneEditedAndDeleted()
        {
            using (var db = new TestDb())
            {
                db.Exec(Staff);
                // Only designations of type "T" are offered, so the clerk is absent.
                string designations = (string)Value(typeof(LeaveRules), "LoadDesignations", "T");
                Assert.Contains("<option value='1'>Professor</option>", designations);
                Assert.DoesNotContain("Clerk", designations);
                // The leave-type form has a box per type, such as txt_3, but none for id 1000.
                string form = (string)Value(typeof(LeaveRules), "getLeaveTypes");
                Assert.Contains("id='txt_3'", form);
                Assert.DoesNotContain("txt_1000", form);

                // only an administrator changes the rules
                TestDb.Session();
                // Neither an empty session nor LevelId 2 may change rules, and the following row
                // count shows nothing was written.
                Assert.Equal("Not an authorized user", Value(typeof(LeaveRules), "InserUpdtLeave", new[] { "1" }, new[] { "8" }, "1", "T", new[] { "1", "2" }));
                TestDb.Session("UserId", "2", "LevelId", "2");
                Assert.Equal("Not an authorized user", Value(typeof(LeaveRules), "InserUpdtLeave", new[] { "1" }, new[] { "8" }, "1", "T", new[] { "1", "2" }));
                Assert.Equal(0, db.Query("SELECT * FROM tblLeaveRules").Rows.Count);
                TestDb.Session("UserId", "1", "LevelId", "1");

                // "All" (0): the rule goes to every designation listed
                Assert.Equal("1", Value(typeof(LeaveRules), "InserUpdtLeave", new[] { "1", "2", "3" }, new[] { "8", "7", "20" }, "0", "T", new[] { "1", "2" }));
                string table = (string)Value(typeof(LeaveRules), "getLeavesTable", "T", 0, true, true);
                Assert.Contains("<th title='Casual Leave' align='center'>CL</th>", table);
                Assert.DoesNotContain("LOP", table);
                Assert.Contains("<td> Lecturer</td><td align='center'>8</td><td align='center'>7</td><td align='center'>20</td>", table);
                Assert.Contains("<td> Professor</td><td align='center'>8</td><td align='center'>7</td><td align='center'>20</td>", table);

                // one designation edited, then deleted
                Value(typeof(LeaveRules), "InserUpdtLeave", new[] { "1", "2", "3" }, new[] { "8", "7", "9" }, "2", "T", new[] { "1", "2" });
                table = (string)Value(typeof(LeaveRules), "getLeavesTable", "T", 2, true, false);
                Assert.Contains("<td> Lecturer</td><td align='center'>8</td><td align='center'>7</td><td align='center'>9</td>", table);
                Assert.DoesNotContain("Professor", table);
                TestDb.Session("UserId", "2", "LevelId", "2");
                Assert.Equal("Not an authorized user", Value(typeof(LeaveRules), "DeleteLeaveRule", 2));
                TestDb.Session();
                Assert.Equal("Not an authorized user", Value(typeof(LeaveRules), "DeleteLeaveRule", 2));
                // The refused deletes left designation 2's three rules in place.
                Assert.Equal(3, db.Query("SELECT * FROM tblLeaveRules WHERE DesigId = 2").Rows.Count);
                TestDb.Session("UserId", "1", "LevelId", "1");
                // Deleting designation 2's rules leaves the professor's row, still holding 20.
                Assert.Equal("1", Value(typeof(LeaveRules), "DeleteLeaveRule", 2));
                table = (string)Value(typeof(LeaveRules), "getLeavesTable", "T", 0, true, true);
                Assert.DoesNotContain("Lecturer", table);
                Assert.Contains("<td align='center'>20</td>", table);

                // stored names with markup characters are shown as text
                db.Exec("UPDATE tblDesignations SET Designation = 'Professor <Sr>' WHERE DesignationId = 1; INSERT INTO tblLeaveTypes VALUES (7, 'Half <Pay> Leave', 'H&P', 'N', 'Y');");
                Assert.Contains(">Professor &lt;Sr&gt;</option>", (string)Value(typeof(LeaveRules), "LoadDesignations", "T"));
                Assert.Contains("<td>Half &lt;Pay&gt; Leave</td>", (string)Value(typeof(LeaveRules), "getLeaveTypes"));
                table = (string)Value(typeof(LeaveRules), "getLeavesTable", "T", 0, true, true);
                Assert.Contains("<th title='Half &lt;Pay&gt; Leave' align='center'>H&amp;P</th>", table);
                Assert.Contains("<td> Professor &lt;Sr&gt;</td>", table);
            }
        }

        [Fact]
        public void ManageLeavesOpensTheEntitlementProRatedForAJoinerWithoutLOPAndCarriesLastYearOver()
        {
            using (var db = new TestDb())
            {
                // EL leaves total 2 days in 2025 and 1 in 2024. The 2024 balances are CL 12/0,
                // leave type 2 10/2 and EL 15/12, feeding the carry-over case.
                db.Exec(Staff + Rules + @"INSERT INTO tblStaffLeaves (EmployeeId, LeaveId, LeaveFrom, LeaveTo, NoOfDays) VALUES (1, 3, '2025-05-05', '2025-05-06', 2), (1, 3, '2024-05-05', '2024-05-05', 1);
                    INSERT INTO tblEmployeeLeaves (EmployeeId, LId, Year, OL, UL) VALUES (1, 1, 2024, 12, 0), (1, 2, 2024, 10, 2), (1, 3, 2024, 15, 12);");
                // Box ids read txt_OL_{leave type}_{employee}.
                string html = (string)Value(typeof(Employee_ManageLeaves), "ShowEmployeeLeaves", false, 2025, 1);
                Assert.Equal("12", Box(html, "txt_OL_1_1"));
                Assert.Equal("15", Box(html, "txt_OL_3_1"));
                Assert.Equal("2", Box(html, "txt_UL_3_1"));       // taken in 2025 only
                Assert.Equal("5", Box(html, "txt_OL_1_2"));       // joined in July: 12 / 12 * 5
                // EL rule 6 for the lecturer, over the same five months, gives 6 / 12 * 5 = 2.5.
                Assert.Equal("2.5", Box(html, "txt_OL_3_2"));
                Assert.Equal("1,2,3", Box(html, "hdnLeaves"));
                Assert.DoesNotContain("_1000_", html);
                Assert.DoesNotContain("Meena", html);

                // with the shell's flag, the balance of last year is added (at most 6) to the leave types carried (LType Y)
                html = (string)Value(typeof(Employee_ManageLeaves), "ShowEmployeeLeaves", true, 2025, 0);
                Assert.Equal("12", Box(html, "txt_OL_1_1"));
                // Leave type 2: 10 + min(10 - 2, 6) = 16; EL: 15 + (15 - 12) = 18. CL stays 12, so
                // it is not among the carried types.
                Assert.Equal("16", Box(html, "txt_OL_2_1"));
                Assert.Equal("18", Box(html, "txt_OL_3_1"));
                Assert.Equal("12", Box(html, "txt_OL_1_3"));

                // Names and department names containing markup must be escaped in the balances
                // grid.
                db.Exec("UPDATE tblEmployees SET EmployeeName = 'Rao <Jr>' WHERE EmployeeId = 2; UPDATE tblDepartments SET DepartmentName = 'R&D' WHERE DepartmentId = 1;");
                html = (string)Value(typeof(Employee_ManageLeaves), "ShowEmployeeLeaves", false, 2025, 1);
                Assert.Contains(">Rao &lt;Jr&gt;<", html);
                Assert.Contains(">R&amp;D<", html);
            }
        }

        [Fact]
        public void ManageLeavesSaveReloadsUnderTheRightLeaveType()
        {
            using (var db = new TestDb())
            {
                // Adds leave type 7 with a 4-day rule for designation 1, so a saved value must
                // reload under 7 and not under a neighbouring type.
                db.Exec(Staff + Rules + "INSERT INTO tblLeaveTypes VALUES (7, 'On Duty', 'OD', 'N', 'Y'); INSERT INTO tblLeaveRules VALUES (1, 7, 4);");
                // Employee ids, leave type ids, opening and used values are parallel arrays, one
                // slot per saved balance.
                Assert.Equal("1", Value(typeof(Employee_ManageLeaves), "SaveEmployeeLeaves", "2025", new[] { "1", "1", "1" }, new[] { "1", "3", "7" }, new[] { "14", "20", "2.5" }, new[] { "1", "0", "0" }, 1));
                string html = (string)Value(typeof(Employee_ManageLeaves), "ShowEmployeeLeaves", false, 2025, 1);
                // The new leave type now joins the list of types shown.
                Assert.Equal("1,2,3,7", Box(html, "hdnLeaves"));
                Assert.Equal("14", Box(html, "txt_OL_1_1"));
                Assert.Equal("1", Box(html, "txt_UL_1_1"));
                Assert.Equal("0", Box(html, "txt_OL_2_1"));       // not saved for this employee
                Assert.Equal("20", Box(html, "txt_OL_3_1"));
                Assert.Equal("2.5", Box(html, "txt_OL_7_1"));
                Assert.Equal("5", Box(html, "txt_OL_1_2"));       // an employee not saved yet keeps his entitlement
            }
        }

        [Fact]
        public void ManageLeavesPreviewShowsTheMonthsLeaveParticulars()
        {
            using (var db = new TestDb())
            {
                db.Exec(Staff + Rules + "UPDATE tblEmployees SET EmployeeName = 'Rao <Jr>' WHERE EmployeeId = 2; UPDATE tblDepartments SET DepartmentCode = 'R&D' WHERE DepartmentId = 1;");
                // November's window runs from 26 October to 25 November, with each department
                // headed by its escaped code.
                string html = (string)Value(typeof(Employee_ManageLeaves), "ShowEmployeeLeavesPreview", 11, 2025);
                Assert.Contains(">Rao &lt;Jr&gt;<", html);
                Assert.Contains("<td colspan='17'>R&amp;D</td>", html);
                Assert.Contains("26<sup>th</sup> October TO 25<sup>th</sup> November 2025", html);
                Assert.Contains("<td colspan='17'>ADM</td>", html);
                Assert.Contains("Meena Iyer", html);
            }
        }

        [Fact]
        public void MyLeavesShowOpeningUsedAvailableAndTheLeavesTaken()
        {
            using (var db = new TestDb())
            {
                // The current year is used because the report's rows are keyed by the year; the
                // row from the year before must not show.
                int year = DateTime.Now.Year;
                db.Exec(Staff + "INSERT INTO tblEmployeeLeaves (EmployeeId, LId, Year, OL, UL) VALUES (1, 1, " + year + ", 12, 2.5), (1, 3, " + year + ", 15, 0), (1, 2, " + (year - 1) + ", 9, 0), (3, 1, " + year + ", 11, 0);"
                    + "INSERT INTO tblStaffLeaves (EmployeeId, LeaveId, LeaveFrom, LeaveTo, NoOfDays) VALUES (1, 1, '" + year + "-03-02', '" + year + "-03-03', 2), (3, 1, '" + year + "-04-01', '" + year + "-04-01', 1);");
                // The page is built outside the request pipeline. divReport is set by hand, Page's
                // _context gets the session context for UserId 1, and Page_Load is then run
                // directly.
                var page = new Employee_rptstaffleaves();
                var report = new HtmlGenericControl("div");
                typeof(Employee_rptstaffleaves).GetField("divReport", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(page, report);
                typeof(System.Web.UI.Page).GetField("_context", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(page, TestDb.Session("UserId", "1"));
                typeof(Employee_rptstaffleaves).GetMethod("Page_Load", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, new object[] { page, EventArgs.Empty });
                string html = report.InnerHtml;
                // Available is opening minus used, 12 - 2.5 = 9.50, printed with two decimals.
                Assert.Contains("<td class='cellBorder' align='left'>Casual Leave</td><td class='cellBorder'>12.00</td><td class='cellBorder'>2.50</td><td class='cellBorder'>9.50</td>", html);
                Assert.Contains("<td class='cellBorder' align='left'>Earned Leave</td><td class='cellBorder'>15.00</td><td class='cellBorder'>0.00</td>", html);
                Assert.DoesNotContain("Sick Leave</td><td", html);   // last year's balance
                Assert.Contains("<td class='cellBorder'>02/03/" + year + "</td><td class='cellBorder'>03/03/" + year + "</td>", html);
                Assert.DoesNotContain("01/04/", html);               // another employee's leave
            }
        }
    }
}
