/*
 * Drives the additional-work entry page and its report page through TestDb.Ajax on a fresh TestDb
 * per test, seeding rows with SQL and asserting on the HTML text each page method answers. The
 * first test runs save, list, update, list and delete on one entry in that order, since the update
 * and the delete refer to it by id 1, the id the first save is expected to give it. The second
 * test seeds tblFacultyAdditionalWork directly and checks the reports of one employee and of
 * chosen departments, including HTML encoding of the texts.
 */
using Xunit;

namespace CAP.Tests
{
    public class AdditionalWorkTests
    {
        /// <summary>
        /// Employees 2 and 3 are in department 1 and employee 4 in department 2, so department 1's
        /// staff list should hold 2 and 3 but not 4.
        /// </summary>
        const string Rows = @"INSERT INTO tblDepartments (DepartmentId, DepartmentName) VALUES (1, 'Computer Science'), (2, 'Electronics');
            INSERT INTO tblEmployees (EmployeeId, EmployeeCode, EmployeeName, DepartmentId) VALUES (2, 'E002', 'Ravi Kumar', 1), (3, 'E003', 'Meena Iyer', 1), (4, 'E004', 'Suresh Nair', 2);";

        /// <summary>
        /// Fails the test if the page method answered an error, then casts its value to a string,
        /// so it suits only methods that answer text.
        /// </summary>
        static string Call(System.Type page, string method, params object[] args)
        {
            var answer = TestDb.Ajax(page, method, args);
            Assert.Null(answer["error"]);
            return (string)answer["value"];
        }

        [Fact]
        public void AWorkIsAddedForAPeriodEditedIntoAnAnnualWorkAndDeleted()
        {
            using (var db = new TestDb())
            {
                db.Exec(Rows);
                var page = typeof(Employee_additionalworkload);

                string staff = Call(page, "FillEmployees", 1);
                // Id 0 is expected to add an entry, answering Saved.; period type P carries its
                // from and to dates as dd/MM/yyyy, with year 0.
                Assert.Equal("Saved.", Call(page, "SaveFacultyLoad", 0, 2, "D", "P", "01/07/2026", "30/11/2026", 0, "Timetable coordinator", "Odd semester"));
                string period = Call(page, "FillFacultyWorkLoads", 2);
                // Id 1 rewrites the entry just saved as an annual (A) entry for 2026 with empty
                // dates, and the answer becomes Updated.
                Assert.Equal("Updated.", Call(page, "SaveFacultyLoad", 1, 2, "C", "A", "", "", 2026, "NSS officer", ""));
                string annual = Call(page, "FillFacultyWorkLoads", 2);
                Assert.Equal("Deleted.", Call(page, "DeleteFacultyLoad", 1));

                Assert.Contains("<option value='3' title='1'>E003 - Meena Iyer</option>", staff);
                Assert.Contains("onclick='_onStaffClick()'", staff);
                Assert.DoesNotContain("Suresh Nair", staff);
                // The row title carries the work type, the name cell's title the description, and
                // the period cell's title the period type ahead of the joined dates.
                Assert.Contains("<tr title='D'>", period);
                Assert.Contains("<td title='Odd semester' align='left'>Timetable coordinator</td><td title='P' align='left'>01/07/2026-30/11/2026</td>", period);
                Assert.Contains("_onEditClick(2,1)", period);
                Assert.Contains("<tr title='C'>", annual);
                Assert.Contains("<td title='A' align='left'>2026</td>", annual);
                // After the delete, the list is expected to carry no tblWorks markup at all.
                Assert.DoesNotContain("tblWorks", Call(page, "FillFacultyWorkLoads", 2));

                // Markup characters in the name and description check that the list encodes them,
                // single quotes included as &#39;.
                Call(page, "SaveFacultyLoad", 0, 2, "D", "A", "", "", 2026, "Lab <setup>", "Tools & 'kits'");
                Assert.Contains("<td title='Tools &amp; &#39;kits&#39;' align='left'>Lab &lt;setup&gt;</td>", Call(page, "FillFacultyWorkLoads", 2));
            }
        }

        [Fact]
        public void TheReportShowsPeriodsOrYearsOfOneEmployeeOrOfTheChosenDepartments()
        {
            using (var db = new TestDb())
            {
                // One period entry for employee 2, annual entries of type S (2025) and D (2026)
                // for employee 3, and one of type C for employee 4 in department 2.
                db.Exec(Rows + @"INSERT INTO tblFacultyAdditionalWork (EmployeeId, WorkType, WorkPeriodType, FDate, TDate, WorkYear, NameOfWork, WorkDescription) VALUES
                    (2, 'D', 'P', '2026-07-01', '2026-11-30', NULL, 'Timetable coordinator', 'Odd semester'),
                    (3, 'S', 'A', NULL, NULL, 2025, 'IEEE counsellor', ''), (4, 'C', 'A', NULL, NULL, 2026, 'Sports committee', ''),
                    (3, 'D', 'A', NULL, NULL, 2026, 'Lab <setup>', 'Tools & <kits>');");
                var page = typeof(Employee_rptadditionalworkload);

                // The name and department passed here appear only in the heading; the rows are
                // chosen by the employee id.
                string ravi = Call(page, "ShowEmployeeLoad", 2, "Ravi Kumar", "Computer Science");
                string cse = Call(page, "ShowDepartmentLoad", new[] { 1 }, new[] { "Computer Science" });
                // Department 3 has no employees, so its report is expected without the Close
                // button.
                string none = Call(page, "ShowDepartmentLoad", new[] { 3 }, new[] { "Mathematics" });

                Assert.Contains("ADDITIONAL WORK LOAD OF Ravi Kumar (Computer Science)", ravi);
                Assert.Contains("<td>Department</td><td>01/07/2026 To 30/11/2026</td><td>Odd semester</td>", ravi);
                Assert.DoesNotContain("IEEE", ravi);
                Assert.Contains("Department : Computer Science", cse);
                Assert.Contains("<td>Department</td><td>01/07/2026 To 30/11/2026</td>", cse);
                Assert.Contains("<td>Society</td><td>For the year 2025</td>", cse);
                Assert.DoesNotContain("Sports committee", cse);
                Assert.Contains("value='Close'", cse);
                Assert.DoesNotContain("value='Close'", none);
                // Employee 9 has no rows, so the report answers No additional work.
                Assert.Contains("No additional work.", Call(page, "ShowEmployeeLoad", 9, "Nobody", ""));

                // The caller's name and department are HTML-encoded in the heading, as the stored
                // texts are in the rows.
                string meena = Call(page, "ShowEmployeeLoad", 3, "Meena <Jr>", "R&D");
                Assert.Contains("ADDITIONAL WORK LOAD OF Meena &lt;Jr&gt; (R&amp;D)", meena);
                Assert.Contains("<td>Lab &lt;setup&gt;</td><td>Department</td><td>For the year 2026</td><td>Tools &amp; &lt;kits&gt;</td>", meena);
                string rnd = Call(page, "ShowDepartmentLoad", new[] { 1 }, new[] { "R&D <PG>" });
                Assert.Contains("Department : R&amp;D &lt;PG&gt;</td>", rnd);
                Assert.Contains("<td>Lab &lt;setup&gt;</td><td>Department</td><td>For the year 2026</td><td>Tools &amp; &lt;kits&gt;</td>", rnd);
            }
        }
    }
}
