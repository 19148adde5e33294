/*
 * Exercises the LOP entry page's FillStaff and SaveLOP through TestDb.Ajax against a fresh
 * database, then reads tblLOPStaff back directly to see what was stored. FillStaff lists one
 * department's staff for a day or a month, marks saved rows as checked with their days, and labels
 * the button Save or Update. SaveLOP answers an action and a count joined by ~.
 */
using System.Data;
using Xunit;

namespace CAP.Tests
{
    public class LopTests
    {
        /// <summary>
        /// Meena Iyer is in the second department, so her LOP row shows whether department 1's
        /// changes reach any other department.
        /// </summary>
        const string Staff = @"INSERT INTO tblDepartments VALUES (1, 'Computer Science', 'CSE'), (2, 'Electronics', 'ECE');
            INSERT INTO tblDesignations (DesignationId, Designation) VALUES (1, 'Lecturer');
            INSERT INTO tblEmployees (EmployeeId, EmployeeCode, EmployeeName, DepartmentId, DesignationId) VALUES (1, 'E001', 'Asha Rao', 1, 1), (2, 'E002', 'Ravi Kumar', 1, 1), (3, 'E003', 'Meena Iyer', 2, 1);";

        /// <summary>
        /// Formats each row's first three columns as id@date=days, joined by spaces, so that a
        /// whole table can be compared as one string.
        /// </summary>
        static string Lop(DataTable rows)
        {
            return string.Join(" ", System.Linq.Enumerable.Select(System.Linq.Enumerable.Cast<DataRow>(rows.Rows), r => r[0] + "@" + r[1] + "=" + r[2]));
        }

        [Fact]
        public void LopDaysOfADateAreSavedShownCheckedUpdatedAndDeleted()
        {
            using (var db = new TestDb())
            {
                // Employee 3's existing row belongs to department 2 and must survive every save
                // below.
                db.Exec(Staff + "INSERT INTO tblLOPStaff VALUES (3, '2026-11-12', 1);");
                // Before any save for department 1, nothing is checked and the button reads Save,
                // even though employee 3 already has a row for that day.
                string html = (string)TestDb.Ajax(typeof(Employee_lopentry), "FillStaff", 1, "12/11/2026")["value"];
                Assert.Contains("Ravi Kumar", html);
                Assert.DoesNotContain("checked", html);
                Assert.Contains("value='Save'", html);

                // the page's arrays end in holes (the header's check box is counted)
                Assert.Equal("Saved~1", TestDb.Ajax(typeof(Employee_lopentry), "SaveLOP", 1, "12/11/2026", new object[] { 2, null }, new object[] { "0.5", null })["value"]);
                // The saved half day now shows as checked for employee 2 with 0.5, and the button
                // switches to Update.
                html = (string)TestDb.Ajax(typeof(Employee_lopentry), "FillStaff", 1, "12/11/2026")["value"];
                Assert.Contains("<input id='chk_2' type='checkbox' name='12/11/2026' checked='checked'", html);
                Assert.Contains("value='0.5'", html);
                Assert.Contains("value='Update'", html);

                // Saving when rows already exist answers Updated along with the number of ids
                // sent, here 2.
                Assert.Equal("Updated~2", TestDb.Ajax(typeof(Employee_lopentry), "SaveLOP", 1, "12/11/2026", new object[] { 1, 2 }, new object[] { "1", "1" })["value"]);
                // Empty arrays clear the department's rows for the day and answer Deleted~2,
                // matching the two rows department 1 had.
                Assert.Equal("Deleted~2", TestDb.Ajax(typeof(Employee_lopentry), "SaveLOP", 1, "12/11/2026", new object[0], new object[0])["value"]);
                // Only employee 3's row is left, with its date and days unchanged.
                Assert.Equal("3@2026-11-12=1", Lop(db.Query("SELECT EmployeeId, date(LOPDate), NoOfDays FROM tblLOPStaff")));
            }
        }

        [Fact]
        public void AMonthsLopIsKeptOnItsFirstDay()
        {
            using (var db = new TestDb())
            {
                db.Exec(Staff);
                // A month given as month/year is stored on the first day of that month, as the
                // query below confirms.
                Assert.Equal("Saved~1", TestDb.Ajax(typeof(Employee_lopentry), "SaveLOP", 1, "11/2026", new object[] { 1 }, new object[] { "1" })["value"]);
                Assert.Contains("name='01/11/2026' checked='checked'", (string)TestDb.Ajax(typeof(Employee_lopentry), "FillStaff", 1, "11/2026")["value"]);
                // Saving the same month again finds that first-day row and updates it rather than
                // adding a second one.
                Assert.Equal("Updated~1", TestDb.Ajax(typeof(Employee_lopentry), "SaveLOP", 1, "11/2026", new object[] { 1 }, new object[] { "0.5" })["value"]);
                Assert.Equal("1@2026-11-01=0.5", Lop(db.Query("SELECT EmployeeId, date(LOPDate), NoOfDays FROM tblLOPStaff")));
            }
        }
    }
}
