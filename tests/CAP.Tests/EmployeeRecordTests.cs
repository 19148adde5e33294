/*
 * Exercises the employee master, rejoin, promotion and staff-list pages by seeding a SQLite
 * database through TestDb, setting session values with TestDb.Session, and calling page methods
 * through TestDb.Ajax. Each test then checks the returned "value" or reads rows back with Read.
 * OpenEmployeeEdit instead builds a real HttpContext and runs Page_Load by reflection so the
 * redirect it issues can be read. Dispose clears HttpContext.Current after every test so a context
 * assigned by one test does not leak into the next.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Web;
using System.Web.UI;
using Mono.Data.Sqlite;
using Xunit;

namespace CAP.Tests
{
    // EmployeeEdit, staffrejoin, employeepromotion and stafflistjntu.
    public class EmployeeRecordTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a fresh instance for each test and disposes it afterwards, so this reset
        /// runs once per test.
        /// </summary>
        public void Dispose()
        {
            HttpContext.Current = null;
        }

        /// <summary>
        /// Seed shared by the tests: E001 has a spaced mobile number and an email, E002 has no
        /// contact details, E003 is a non-teaching clerk, and E004 is the only relieved ('R')
        /// employee, with a ResignedDate.
        /// </summary>
        const string Staff = @"INSERT INTO tblDepartments VALUES (1, 'Computer Science', 'CSE'), (2, 'Mechanical', 'MEC');
            INSERT INTO tblDesignations (DesignationId, Designation, DesignationType) VALUES (1, 'Assistant Professor', 'T'), (2, 'Associate Professor', 'T'), (3, 'Clerk', 'N');
            INSERT INTO tblEmployees (EmployeeId, EmployeeCode, EmployeeName, DepartmentId, DesignationId, EmployeeType, DOJ, MobileNo, EMailID, Status, ResignedDate) VALUES
                (1, 'E001', 'Asha Rao', 1, 1, 'T', '2015-06-15', '98480 12345', 'asha@example.org', 'P', NULL),
                (2, 'E002', 'Ravi Kumar', 1, 1, 'T', '2018-07-02', NULL, NULL, 'P', NULL),
                (3, 'E003', 'Meena Devi', 1, 3, 'N', '2019-01-03', NULL, NULL, 'P', NULL),
                (4, 'E004', 'Suresh Babu', 2, 2, 'T', '2010-06-01', NULL, NULL, 'R', '2022-05-31');";

        /// <summary>
        /// Opens its own connection to cap.db in the database's folder and returns the first column
        /// of the first row. The assertions expect long for integer columns and DateTime for DOJ.
        /// </summary>
        static object Read(TestDb db, string sql)
        {
            using (var connection = new SqliteConnection("Data Source=" + Path.Combine(db.Folder, "cap.db")))
            {
                connection.Open();
                using (var command = new SqliteCommand(sql, connection))
                    return command.ExecuteScalar();
            }
        }

        /// <summary>
        /// Only the "value" entry of the Ajax answer is returned, so a call that fails shows up as
        /// a wrong value rather than through its "error" entry.
        /// </summary>
        static object IsEmployee(string code, bool allowEdit)
        {
            return TestDb.Ajax(typeof(EmployeeEdit), "IsEmployee", code, allowEdit)["value"];
        }

        [Fact]
        public void IsEmployeeAnswersTheEmployeeMasterScreenToAnAdministratorOrTheEmployeeHimself()
        {
            using (var db = new TestDb())
            {
                db.Exec(Staff);
                // With LevelId 1 the answer is 56 for another employee's code even with the edit
                // flag false, and 0 for a code that does not exist.
                TestDb.Session("UserId", "2", "EmpCode", "E002", "LevelId", "1");
                Assert.Equal(56, IsEmployee("E001", false));
                Assert.Equal(0, IsEmployee("E999", true));

                // With LevelId 2 only the caller's own code (EmpCode E002) is answered with 56.
                TestDb.Session("UserId", "2", "EmpCode", "E002", "LevelId", "2");
                Assert.Equal(56, IsEmployee("E002", false));
                Assert.Equal(0, IsEmployee("E001", false));
                Assert.Equal(0, IsEmployee("E001", true));   // the client's edit flag grants nothing

                // An empty session answers 0 whatever the code or flag.
                TestDb.Session();
                Assert.Equal(0, IsEmployee("E001", true));
            }
        }

        /// <summary>
        /// Attaches the context through Page's non-public SetContext and then runs Page_Load. The
        /// test session is emptied before the new context is assigned to HttpContext.Current, and
        /// the redirect target is read back from the response.
        /// </summary>
        static string OpenEmployeeEdit(string query)
        {
            TestDb.Session();
            var context = HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/Employee/EmployeeEdit.aspx", query), new HttpResponse(TextWriter.Null));
            var page = new EmployeeEdit();
            typeof(Page).GetMethod("SetContext", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(page, new object[] { context }); // as ProcessRequest does
            try
            {
                // Page_Load is invoked by reflection, so a Response.Redirect arrives as a
                // TargetInvocationException wrapping the ThreadAbortException that ends the
                // request.
                typeof(EmployeeEdit).GetMethod("Page_Load", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(page, new object[] { page, EventArgs.Empty });
            }
            catch (TargetInvocationException ex) when (ex.InnerException is ThreadAbortException)
            {
                // Without ResetAbort the abort would be raised again at the end of the catch block
                // and kill the test thread.
                Thread.ResetAbort();
            }
            return context.Response.RedirectLocation;
        }

        [Fact]
        public void EmployeeEditSendsAnEmployeeToTheSalaryEditWithNameMailAndPhoneAndOtherwiseToTheSearch()
        {
            using (var db = new TestDb())
            {
                db.Exec(Staff);
                // The mobile "98480 12345" arrives with its space removed as 9848012345. The
                // location is unescaped first because the name contains a space.
                Assert.EndsWith("/EditSalaryDetails.aspx?empid=1&Name=Asha Rao&Email=asha@example.org&CellNum=9848012345", Uri.UnescapeDataString(OpenEmployeeEdit("empid=1")));
                // An employee with no mobile number gets CellNum=0.
                Assert.EndsWith("CellNum=0", OpenEmployeeEdit("empid=2"));
                // A query without empid, or an empty one, sends the user to the search page
                // instead.
                Assert.EndsWith("/EmpSearch.aspx", OpenEmployeeEdit("code=1"));
                Assert.EndsWith("/EmpSearch.aspx", OpenEmployeeEdit(""));
            }
        }

        [Fact]
        public void RejoinMakesOnlyARelievedEmployeeCurrentFromTheJoinDate()
        {
            using (var db = new TestDb())
            {
                db.Exec(Staff);
                TestDb.Session();
                // Without a session the answer is "SE" and nothing is changed.
                Assert.Equal("SE", TestDb.Ajax(typeof(Employee_staffrejoin), "RejoinStaff", "E004", "01/12/2026")["value"]);

                TestDb.Session("UserId", "1");
                Assert.Equal("Employee E004 has rejoined", TestDb.Ajax(typeof(Employee_staffrejoin), "RejoinStaff", "E004", "01/12/2026")["value"]);
                // The date "01/12/2026" is read day first and stored as 2026-12-01, the status
                // turns to P and ResignedDate is cleared to NULL.
                Assert.Equal("P|2026-12-01|", Read(db, "SELECT Status || '|' || DOJ || '|' || IFNULL(ResignedDate, '') FROM tblEmployees WHERE EmployeeId = 4"));
                // E001 is present, not relieved, so the request is refused and the join date read
                // next stays 2015-06-15.
                Assert.Equal("No relieved employee has the code E001", TestDb.Ajax(typeof(Employee_staffrejoin), "RejoinStaff", "E001", "01/12/2026")["value"]);
                Assert.Equal(new DateTime(2015, 6, 15), Read(db, "SELECT DOJ FROM tblEmployees WHERE EmployeeId = 1"));
            }
        }

        [Fact]
        public void PromotionChangesTheDesignationRecordsTheHistoryShowsItAndDeletesAnEntry()
        {
            using (var db = new TestDb())
            {
                db.Exec(Staff);
                var page = typeof(Employee_employeepromotion);
                // With arguments 1, 1 the list shows the join date as dd/MM/yyyy, leaves out the
                // clerk Meena Devi and carries no viewimage link.
                string list = (string)TestDb.Ajax(page, "FillEmployeesForPromotion", 1, 1)["value"];
                Assert.Contains("Asha Rao", list);
                Assert.Contains("15/06/2015", list);
                Assert.DoesNotContain("Meena Devi", list);
                Assert.DoesNotContain("viewimage", list);

                TestDb.Session();
                // The arrays run in parallel, one slot per employee: ids, new designation ids, new
                // designation names and dates as dd-MMM-yyyy. The final string is the designation
                // being left, and an empty session is refused with "SE".
                Assert.Equal("SE", TestDb.Ajax(page, "EmployeesPromotion", new object[] { 1 }, new object[] { 2 }, new object[] { "Associate Professor" }, new object[] { "05-Jan-2026" }, "Assistant Professor")["value"]);

                TestDb.Session("UserId", "3");
                // Two employees are promoted in one call; the integer DesignationId comes back
                // from SQLite as long, hence 2L and 3L.
                Assert.Equal("ok", TestDb.Ajax(page, "EmployeesPromotion", new object[] { 1, 2 }, new object[] { 2, 3 }, new object[] { "Associate Professor", "Clerk" },
                    new object[] { "05-Jan-2026", "01-Feb-2026" }, "Assistant Professor")["value"]);
                Assert.Equal(2L, Read(db, "SELECT DesignationId FROM tblEmployees WHERE EmployeeId = 1"));
                Assert.Equal(3L, Read(db, "SELECT DesignationId FROM tblEmployees WHERE EmployeeId = 2"));

                // After the promotion, the list for arguments 1, 0 shows the promotion date and a
                // link to the previous details of employee 1.
                list = (string)TestDb.Ajax(page, "FillEmployeesForPromotion", 1, 0)["value"];
                Assert.Contains("05/01/2026", list);
                Assert.Contains("onViewPreviousDetailsClick(1)", list);

                string history = (string)TestDb.Ajax(page, "FillPromotionDetails", 1, true)["value"];
                // The history row holds the date, the new designation, the designation left, and
                // Meena Devi, the employee whose id matches the session's UserId 3.
                Assert.Contains("<td align='center'>05/01/2026</td><td align='left'>Associate Professor</td><td align='left'>Assistant Professor</td><td align='left'>Meena Devi</td>", history);
                Assert.Contains("onPromotionDeleteClick(1)", history);
                // With the flag false the history is rendered without delete images.
                Assert.DoesNotContain("deleteimage", (string)TestDb.Ajax(page, "FillPromotionDetails", 1, false)["value"]);

                TestDb.Session();
                // Deleting needs a session and LevelId 1; LevelId 2 gets the refusal message and
                // the row stays.
                Assert.Equal("SE", TestDb.Ajax(page, "DeletePromotionDetails", 1)["value"]);
                TestDb.Session("UserId", "3", "LevelId", "2");
                Assert.Equal("You are not authorised to delete", TestDb.Ajax(page, "DeletePromotionDetails", 1)["value"]);
                TestDb.Session("UserId", "3", "LevelId", "1");
                Assert.Equal("ok", TestDb.Ajax(page, "DeletePromotionDetails", 1)["value"]);
                // With its only entry deleted, the history reports "No previous details".
                Assert.Equal("No previous details", TestDb.Ajax(page, "FillPromotionDetails", 1, true)["value"]);

                // designations are shown as text
                db.Exec("INSERT INTO tblDesignations (DesignationId, Designation) VALUES (4, 'Dean <Academic>')");
                // A stored designation containing angle brackets is escaped in the option text.
                Assert.Contains("<option value='4'>Dean &lt;Academic&gt;</option>", (string)TestDb.Ajax(page, "FillEmployeesForPromotion", 1, 0)["value"]);
                TestDb.Ajax(page, "EmployeesPromotion", new object[] { 1 }, new object[] { 4 }, new object[] { "Dean <Academic>" }, new object[] { "06-Jan-2026" }, "R&D Head");
                // Both the new designation and the free-text previous designation "R&D Head" are
                // escaped in the history cells.
                Assert.Contains("<td align='left'>Dean &lt;Academic&gt;</td><td align='left'>R&amp;D Head</td>", (string)TestDb.Ajax(page, "FillPromotionDetails", 1, false)["value"]);
            }
        }

        [Fact]
        public void StaffListReportsTheChosenFieldsOfPresentRelievedOrRetiredStaffWithTheirExperience()
        {
            using (var db = new TestDb())
            {
                // Adds qualifications, a PG record and 3.5 years of prior experience for E001, and
                // 2.25 years of prior teaching experience for E004. It also adds a two-member
                // family and E005, whose name and institute contain markup. E001's DOJ moves to
                // one year ago so the service counted here is one year.
                db.Exec(Staff + @"INSERT INTO tblEmployeeQualifications (EmployeeId, UGDegree, SSCPercent) VALUES (1, 'B.Tech', 81);
                    INSERT INTO tblEmployeeHigherQualifications (EmployeeId, SlNo, QualificationType, Qualification, Specialisation, YOP) VALUES (1, 1, 'P', 'M.Tech', 'Software Engineering', 2009);
                    INSERT INTO tblEmployeeExperience (EmployeeId, SerialNo, Institute, Designation, Experience, PeriodFrom, PeriodTo) VALUES (1, 1, 'RVR College', 'Lecturer', 3.5, '2009-06-01', '2012-12-01');
                    INSERT INTO tblEmployeeExperience (EmployeeId, SerialNo, TeachingExperience) VALUES (4, 1, 2.25);
                    INSERT INTO tblEmployeeFamily (EmployeeId, SerialNo, MemberName, Relation, Age) VALUES (1, 0, 'Rama Rao', 'F', 65), (1, 1, 'Sita Rao', 'M', 60);
                    INSERT INTO tblEmployees (EmployeeId, EmployeeCode, EmployeeName, DepartmentId, DesignationId, EmployeeType, DOJ) VALUES (5, 'E005', 'Rao <Jr>', 1, 1, 'T', '2020-01-01');
                    INSERT INTO tblEmployeeExperience (EmployeeId, SerialNo, Institute, Designation, Experience) VALUES (5, 1, 'A&amp;M <College>', 'Lecturer', 1);
                    UPDATE tblEmployees SET DOJ = date('now', '-1 year') WHERE EmployeeId = 1;");
                TestDb.Session("UserId", "1");
                var page = typeof(Employee_stafflistjntu);
                // The headings and field keys are parallel arrays naming the columns to report;
                // "P" and "T" select present teaching staff.
                string report = (string)TestDb.Ajax(page, "FillStaffData", 0, 0, new object[] { "Employee Name", "Degree", "PG Details", "Experience Details", "Family Details" },
                    new object[] { "EmployeeName", "DegreeQualification", "pgdetails", "experiencedetails", "familydetails" }, "P", "T")["value"];
                Assert.Contains("STAFF LIST", report);
                Assert.Contains("Asha Rao</td><td class='cellBorder'>B.Tech</td><td class='cellBorder'>M.Tech;Software Engineering;2009;;;</td>", report);
                Assert.Contains("RVR College</br>", report);
                Assert.Contains("01/06/2009 - 01/12/2012</br>", report);
                Assert.Contains("4 Years 6 Months", report);   // 3.5 years before, 1 year here
                // Family members are listed as name,relation;age, with age shown as 65.0, and
                // joined by <br/>.
                Assert.Contains("Rama Rao,F;65.0;;;;<br/>Sita Rao", report);
                Assert.Contains("<td class='cellBorder'>Rao &lt;Jr&gt;</td>", report);
                // The stored institute already holds &amp;; it stays a single &amp; while the
                // angle brackets are escaped.
                Assert.Contains("A&amp;M &lt;College&gt;</br>", report);
                Assert.Contains("Ravi Kumar", report);
                Assert.DoesNotContain("Meena Devi", report);  // non-teaching
                Assert.DoesNotContain("Suresh Babu", report); // relieved

                // "R" with "A" selects relieved staff of every employee type and switches the
                // title to the relieving list.
                report = (string)TestDb.Ajax(page, "FillStaffData", 2, 0, new object[] { "Employee Name", "Relieved On", "Experience Details" },
                    new object[] { "EmployeeName", "resigneddate", "experiencedetails" }, "R", "A")["value"];
                Assert.Contains("Relieving Staff List", report);
                Assert.Contains("Suresh Babu</td><td class='cellBorder'>31/05/2022</td>", report);
                // The service from 01/06/2010 to 31/05/2022 counts as 12 years, and 2.25 years
                // before it is 2 years 3 months, giving 14 Years 3 Months.
                Assert.Contains("14 Years 3 Months", report);  // 2.25 years before, 01/06/2010 - 31/05/2022 here
                // Status "T" matches no seeded employee, so the whole answer is the "No data
                // found" span.
                Assert.Equal("<span class='style24'>No data found</span>", TestDb.Ajax(page, "FillStaffData", 0, 0, new object[] { "Employee Name" }, new object[] { "EmployeeName" }, "T", "A")["value"]);

                // Type "N" lists only the clerk after the -All- entry with value 0.
                Assert.Equal("<select id='ddlDesig' onchange='clearList()'><option value='0'>-All-</option><option value='3'>Clerk</option></select>", TestDb.Ajax(page, "FillDesignations", "N")["value"]);
            }
        }

        [Fact]
        public void StaffListOfAllColumnsIsGroupedByDepartmentWithAHeaderForEachColumnShown()
        {
            using (var db = new TestDb())
            {
                db.Exec(Staff);
                var page = typeof(Employee_stafflistjntu);
                // Department ids and names are parallel arrays. Each department with matching
                // staff gets a header row spanning 14 columns after the column headings.
                string list = (string)TestDb.Ajax(page, "ShowEmployeesList", 0, "P", 0, new object[] { 1, 2 }, new object[] { "Computer Science", "Mechanical" }, "T")["value"];
                Assert.Contains("<td class='cellBorder'>Relieved On</td></tr><tr><td align='left' class='reportHeading2WithBackground' colspan='14'>Computer Science</td></tr>", list);
                Assert.True(list.IndexOf("Asha Rao") < list.IndexOf("Ravi Kumar"));
                Assert.DoesNotContain("Meena Devi", list);
                // Mechanical's only employee is relieved, so with "P" it gets no header at all.
                Assert.DoesNotContain("Mechanical", list);

                list = (string)TestDb.Ajax(page, "ShowEmployeesList", 0, "R", 0, new object[] { 1, 2 }, new object[] { "Computer Science", "Mechanical" }, "A")["value"];
                // Rows are numbered from 1 within the list, followed by code and name, and the
                // relieving date is printed as dd/MM/yyyy.
                Assert.Contains("Mechanical</td></tr><tr align='left'><td class='cellBorder'>1</td><td class='cellBorder'>E004</td><td class='cellBorder'>Suresh Babu</td>", list);
                Assert.Contains("<td class='cellBorder'>31/05/2022</td></tr>", list);
                Assert.DoesNotContain("Computer Science", list);
            }
        }
    }
}
