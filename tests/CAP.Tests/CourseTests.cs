/*
 * Exercises the staff-versus-course page. Tests seed departments, staff, courses, branches,
 * semesters and the courses each department offers, then call page methods through Call, which
 * fails on any reported error and returns the HTML or message string. The first test saves course
 * assignments and reads them back both through the page and directly through
 * CAPEmpDAL.GetEmployeeAssignedCourses, whose SerialNo is needed to delete one row. The second
 * seeds tblStaffCourses directly and checks the department and course staff listings, including
 * the "0" answer and that names from the tables come back HTML-encoded.
 */
using System.Collections.Generic;
using System.Linq;
using NsCAPDAL;
using Xunit;

namespace CAP.Tests
{
    public class CourseTests
    {
        // Computer Science (1) offers B.Tech and M.Tech, Electronics (2) B.Tech, Mathematics (3) nothing; MBA has no branches.
        const string Rows = @"INSERT INTO tblDepartments (DepartmentId, DepartmentName) VALUES (1, 'Computer Science'), (2, 'Electronics'), (3, 'Mathematics');
            INSERT INTO tblEmployees (EmployeeId, EmployeeCode, EmployeeName, DepartmentId) VALUES (1, 'E001', 'Asha Rao', 1), (2, 'E002', 'Ravi Kumar', 1), (3, 'E003', 'Meena Iyer', 1), (4, 'E004', 'Suresh Nair', 2);
            INSERT INTO tblCourses (CourseId, CourseName, CourseCode) VALUES (1, 'B.Tech', 'BT'), (2, 'M.Tech', 'MT'), (3, 'MBA', 'MBA');
            INSERT INTO tblBranches (BranchId, CourseId, Branch) VALUES (1, 1, 'CSE'), (2, 1, 'ECE'), (3, 2, 'Software Engineering');
            INSERT INTO tblSemesters (SemesterId, CourseId, SemesterName) VALUES (1, 1, 'I'), (2, 1, 'II'), (3, 1, 'III'), (7, 3, 'MBA I');
            INSERT INTO tblDepartmentCourses (DepartmentId, CourseId) VALUES (1, 1), (1, 2), (2, 1);";

        static string Call(string method, params object[] args)
        {
            var answer = TestDb.Ajax(typeof(Employee_staffvscourse), method, args);
            Assert.Null(answer["error"]);
            return (string)answer["value"];
        }

        [Fact]
        public void CoursesBranchesAndSemestersAreAssignedToTheCheckedStaffOnceAndCanBeDeleted()
        {
            using (var db = new TestDb())
            {
                db.Exec(Rows);

                string staff = Call("FillEmployees", 1);
                // The answer holds two HTML parts joined by '~': the branch table first, then the
                // semester table, which carries the save button.
                string[] branchesAndSemesters = Call("FillBranchesAndSemesters", 1, true).Split('~');
                Assert.Equal("Saved.", Call("SaveAssignedCourses", new[] { 2, 3 }, 1, new[] { 1 }, new[] { 1, 2 }));
                // Semester 2 is saved again for Ravi; the expected rows below list it once, so a
                // repeated pair is not stored twice.
                Assert.Equal("Saved.", Call("SaveAssignedCourses", new[] { 2 }, 1, new[] { 1 }, new[] { 2, 3 }));
                // MBA has no branches, so the branch array is empty and the stored row has an
                // empty Branch, read back as 2:MBA::MBA I.
                Assert.Equal("Saved.", Call("SaveAssignedCourses", new[] { 2 }, 3, new int[0], new[] { 7 }));
                string ravi = Call("ShowAssignedCourses", 2, true);

                Assert.Contains("_showDetails(2)", staff);
                Assert.DoesNotContain("Asha Rao", staff);   // EmployeeId 1 is left out
                Assert.DoesNotContain("Suresh Nair", staff);
                Assert.Contains("title='2' onclick=\"OnClickRowCheckBox('tblBranches',0)\"", branchesAndSemesters[0]);
                Assert.Contains("title='3' onclick=\"OnClickRowCheckBox('tblSemesters',0)\"", branchesAndSemesters[1]);
                Assert.Contains("onclick='_onSaveClick()' />", branchesAndSemesters[1]);
                // Passing 0 returns every employee's assignments. Each row is flattened to
                // id:course:branch:semester and sorted, so the comparison does not depend on
                // stored order.
                var rows = new CAPEmpDAL().GetEmployeeAssignedCourses(0).Rows.Cast<System.Data.DataRow>()
                    .Select(r => r["EmployeeId"] + ":" + r["CourseName"] + ":" + r["Branch"] + ":" + r["SemesterName"]).OrderBy(r => r).ToArray();
                Assert.Equal(new[] { "2:B.Tech:CSE:I", "2:B.Tech:CSE:II", "2:B.Tech:CSE:III", "2:MBA::MBA I", "3:B.Tech:CSE:I", "3:B.Tech:CSE:II" }, rows);
                Assert.Contains("MBA I", ravi);

                // SerialNo comes back from SQLite as a long; the delete button and
                // DeleteAssignedCourse both use it as the key.
                long serial = (long)new CAPEmpDAL().GetEmployeeAssignedCourses(2).Select("SemesterId = 7")[0]["SerialNo"];
                Assert.Contains("_onDeleteClick(" + serial + ",2)", ravi);
                Assert.Equal("Deleted.", Call("DeleteAssignedCourse", new[] { (int)serial }));
                Assert.DoesNotContain("MBA", Call("ShowAssignedCourses", 2, true));
                // An employee with no assignments gets an empty string rather than an empty table.
                Assert.Equal("", Call("ShowAssignedCourses", 4, true));
            }
        }

        [Fact]
        public void StaffByDepartmentAndCourseOrZeroWhenTheDepartmentDoesNotOfferTheCourse()
        {
            using (var db = new TestDb())
            {
                // Meena (3) teaches B.Tech CSE in two semesters, Suresh (4, Electronics) B.Tech
                // ECE and Ravi M.Tech. The added employee 5 and course 4 carry angle brackets in
                // their names to test encoding, and employee 5's row uses BranchId 0.
                db.Exec(Rows + "INSERT INTO tblStaffCourses (EmployeeId, CourseId, BranchId, SemesterId) VALUES (3, 1, 1, 1), (3, 1, 1, 2), (4, 1, 2, 1), (2, 2, 3, 1);"
                    + "INSERT INTO tblEmployees (EmployeeId, EmployeeCode, EmployeeName, DepartmentId) VALUES (5, 'E005', 'Rao <Jr>', 1); INSERT INTO tblCourses VALUES (4, 'PhD <Part time>', 'PHD');"
                    + "INSERT INTO tblDepartmentCourses VALUES (1, 4); INSERT INTO tblSemesters VALUES (8, 4, 'I'); INSERT INTO tblStaffCourses (EmployeeId, CourseId, BranchId, SemesterId) VALUES (5, 4, 0, 8);");

                // The answer splits on "|||": part 0 lists the department's staff and part 1 the
                // staff assigned to the course.
                string[] cse = Call("GetStaffByDeptCourseDetails", "1", 1).Split(new[] { "|||" }, System.StringSplitOptions.None);
                string courses = Call("GetCourseData", "1");

                // Mathematics offers no course and Electronics does not offer M.Tech, so both
                // calls answer just "0".
                Assert.Equal("0", Call("GetStaffByDeptCourseDetails", "3", 1));
                Assert.Equal("0", Call("GetStaffByDeptCourseDetails", "2", 2));
                Assert.Contains("Ravi Kumar", cse[0]);
                Assert.DoesNotContain("Suresh Nair", cse[0]);
                Assert.Contains("<td width='10%'>E003</td> <td width='20%'>Meena Iyer</td> <td width='10%'>BT</td>", cse[1]);   // once, though she teaches two semesters
                Assert.Equal(1, cse[1].Split(new[] { "E003" }, System.StringSplitOptions.None).Length - 1);
                // Suresh is in Electronics yet appears in part 1, so the course list is not
                // limited to the chosen department.
                Assert.Contains("Suresh Nair", cse[1]);
                Assert.DoesNotContain("Ravi Kumar", cse[1]);
                // Department "0" with MBA, which nobody teaches, still gives the two-part answer,
                // with No Data Found in the course part.
                Assert.Contains("No Data Found", Call("GetStaffByDeptCourseDetails", "0", 3).Split(new[] { "|||" }, System.StringSplitOptions.None)[1]);
                // GetCourseData lists only the courses department 1 offers, as option elements
                // keyed by CourseId.
                Assert.Contains("<option value='2'>M.Tech</option>", courses);
                Assert.DoesNotContain("MBA", courses);

                // names are shown as text
                Assert.Contains("<td width='30%' id='lblEmpname'>Rao &lt;Jr&gt;</td>", cse[0]);
                Assert.Contains("<td width='20%'>Rao &lt;Jr&gt;</td>", Call("GetStaffByDeptCourseDetails", "1", 4));
                Assert.Contains("<option value='4'>PhD &lt;Part time&gt;</option>", courses);
                Assert.Contains("<td>Rao &lt;Jr&gt;</td>", Call("FillEmployees", 1));
                Assert.Contains(">PhD &lt;Part time&gt;</td>", Call("ShowAssignedCourses", 5, true));
            }
        }
    }
}
