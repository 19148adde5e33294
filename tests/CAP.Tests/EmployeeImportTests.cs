/*
 * Tests the staff import from a spreadsheet. Workbook writes a small .xlsx into the site's
 * TempPhotos folder under the name the import reads. Import calls
 * Employee_empoffline.ImportEmployeeData with a fresh session and clears HttpContext.Current
 * afterwards. Rows reads the resulting tables straight from the test database file as
 * comma-separated text. A successful import returns an empty string, otherwise the answer lists
 * the errors, and the tests check that one bad row leaves no employee or detail row behind.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security;
using System.Web;
using Mono.Data.Sqlite;
using Xunit;

namespace CAP.Tests
{
    public class EmployeeImportTests
    {
        /// <summary>
        /// Header names in column order; Workbook writes them as row 1 and puts each data value
        /// under the column whose name matches exactly, case included.
        /// </summary>
        static readonly string[] Columns = ("EmpCode SurName EmpName ShortName Designation EmployeeType Department Gender DateOfBirth DateOfJoining DoorNo Street City State Address PhoneNo MobileNo EmailId "
            + "MaritalStatus MarriageDate BankName BankAccNo PFNo PanNo AdharCardNo IFSCCode RTGSNo deviceid shiftid UGDegree ugbranch PGDegree PGSpecialization sscboard sscyop sscpercent interboard "
            + "interyop interpercent ugpercent OtherQualification TeachingExperience ResearchExperience previoussalary Religion Category Appointment AppointmentType FacultyType PayScale SalaryMode "
            + "bloodgroup emergencycontactno caste FatherName MotherName").Split(' ');

        // An .xlsx as the uploader keeps it (~/TempPhotos/ED_<session id>.xlsx): a sheet with every column of the import and a row per "Column=value;..." text.
        static void Workbook(string sheet, params string[] rows)
        {
            Directory.CreateDirectory(Path.Combine(TestDb.Site, "TempPhotos"));
            // Builds a row of inline-string cells. Cell i gets a letter reference, with two
            // letters from index 26 on: index 27 gives 'A' from 27/26 - 1 = 0 and 'B' from 27 % 26
            // = 1, so on row 3 it becomes AB3. Values are XML-escaped, so apostrophes and
            // ampersands survive.
            Func<string[], int, string> row = (cells, r) => "<row r='" + r + "'>" + string.Concat(cells.Select((v, i) => "<c r='" + (i < 26 ? "" : ((char)('A' + i / 26 - 1)).ToString())
                + (char)('A' + i % 26) + r + "' t='inlineStr'><is><t>" + SecurityElement.Escape(v) + "</t></is></c>")) + "</row>";
            // Create mode needs the file not to exist yet, so each call comes either first or
            // after an import has removed the previous workbook.
            using (var zip = ZipFile.Open(Path.Combine(TestDb.Site, "TempPhotos", "ED_t.xlsx"), ZipArchiveMode.Create))
            {
                const string rel = "<Relationships xmlns='http://schemas.openxmlformats.org/package/2006/relationships'><Relationship Id='rId1' Type='http://schemas.openxmlformats.org/officeDocument/2006/relationships/";
                const string main = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
                // Writes the minimum package parts: content types, the root and workbook
                // relationships, a workbook naming the single sheet, and the sheet data with the
                // header row followed by one row per text from row 2.
                foreach (var part in new[] {
                    new[] { "[Content_Types].xml", "<Types xmlns='http://schemas.openxmlformats.org/package/2006/content-types'><Default Extension='rels' ContentType='application/vnd.openxmlformats-package.relationships+xml'/>"
                        + "<Default Extension='xml' ContentType='application/xml'/><Override PartName='/xl/workbook.xml' ContentType='application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml'/>"
                        + "<Override PartName='/xl/worksheets/sheet1.xml' ContentType='application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml'/></Types>" },
                    new[] { "_rels/.rels", rel + "officeDocument' Target='xl/workbook.xml'/></Relationships>" },
                    new[] { "xl/_rels/workbook.xml.rels", rel + "worksheet' Target='worksheets/sheet1.xml'/></Relationships>" },
                    new[] { "xl/workbook.xml", "<workbook xmlns='" + main + "' xmlns:r='http://schemas.openxmlformats.org/officeDocument/2006/relationships'><sheets><sheet name='" + sheet + "' sheetId='1' r:id='rId1'/></sheets></workbook>" },
                    new[] { "xl/worksheets/sheet1.xml", "<worksheet xmlns='" + main + "'><sheetData>" + row(Columns, 1) + string.Concat(rows.Select((text, i) =>
                        row(Columns.Select(c => text.Split(';').Select(cv => cv.Split('=')).Where(cv => cv[0] == c).Select(cv => cv[1]).FirstOrDefault() ?? "").ToArray(), i + 2))) + "</sheetData></worksheet>" } })
                    using (var writer = new StreamWriter(zip.CreateEntry(part[0]).Open()))
                        writer.Write(part[1]);
            }
        }

        static string Import(string sheet, string ext = ".xlsx")
        {
            // Each import starts a fresh session. The finally block drops the request context even
            // when the assert fails, so the next Import or Rows call starts without it.
            TestDb.Session();
            try
            {
                // The extension and sheet name are passed as given; the sheet name picks the sheet
                // to read, as the Sheet2 error below shows.
                var answer = TestDb.Ajax(typeof(Employee_empoffline), "ImportEmployeeData", ext, sheet);
                Assert.Null(answer["error"]);
                return (string)answer["value"];
            }
            finally
            {
                HttpContext.Current = null;
            }
        }

        static string Rows(TestDb db, string sql)
        {
            // Opens cap.db in the test's database folder over its own connection, separate from
            // the page code.
            using (var connection = new SqliteConnection("Data Source=" + Path.Combine(db.Folder, "cap.db")))
            {
                connection.Open();
                using (var reader = new SqliteCommand(sql, connection).ExecuteReader())
                {
                    string rows = "";
                    while (reader.Read())
                        rows += string.Join(",", Enumerable.Range(0, reader.FieldCount).Select(i => Convert.ToString(reader.GetValue(i), System.Globalization.CultureInfo.InvariantCulture))) + ";";
                    return rows;
                }
            }
        }

        /// <summary>
        /// Department 1 can be matched by its code CSE or by its name. Designation 1 already
        /// exists, and the two caste rows back the Category BC and caste BC-A of the first import.
        /// </summary>
        const string Setup = @"INSERT INTO tblDepartments VALUES (1, 'Computer Science', 'CSE');
            INSERT INTO tblDesignations (DesignationId, Designation, DesignationType) VALUES (1, 'Lecturer', 'T');
            INSERT INTO tblCastes VALUES (1, 'BC', 0), (2, 'BC-A', 1);";

        [Fact]
        public void ImportAddsEachEmployeeWithNewDesignationsQualificationsExperienceAndFamily()
        {
            using (var db = new TestDb())
            {
                db.Exec(Setup);
                Workbook("Staff",
                    "EmpCode=E101;SurName=K;EmpName=Asha Rao;Designation=Professor;EmployeeType=Teaching;Department=CSE;Gender=Female;DateOfBirth=15/06/1985;DateOfJoining=01/07/2010;"
                    + "DoorNo=4-1;City=Lakeside;MobileNo=9876543210;deviceid=101;shiftid=2;UGDegree=B.Tech;ugbranch=CSE;ugpercent=72.5;PGDegree=M.Tech,PhD;PGSpecialization=CSE,AI;"
                    + "sscyop=2001;sscpercent=80;OtherQualification=NET;TeachingExperience=5;ResearchExperience=2;previoussalary=30000;Category=BC;caste=BC-A;FatherName=Ramesh;MotherName=Sita",
                    "EmpCode=E102;EmpName=Ravi Kumar;Designation=Lecturer;Department=Computer Science");

                // An empty answer means every row was imported.
                Assert.Equal("", Import("Staff"));
                // Professor was not in tblDesignations, so the import added it as id 2 with type
                // T, next to the seeded Lecturer.
                Assert.Equal("1,Lecturer,T;2,Professor,T;", Rows(db, "SELECT DesignationId, Designation, DesignationType FROM tblDesignations ORDER BY DesignationId"));
                // E101's name is SurName, a dot and EmpName, and dd/MM/yyyy dates land as
                // 1985-06-15 and 2010-07-01. Its address is DoorNo and City joined by CRLF, and
                // Category and caste resolve to tblCastes ids 1 and 2. E102 gave only code, name,
                // designation and department, and comes out with type T, gender M and ShiftId 1,
                // its other fields NULL.
                Assert.Equal("E101,K. Asha Rao,2,1,T,F,1985-06-15,2010-07-01,4-1\r\nLakeside,101,2,1,2;E102,Ravi Kumar,1,1,T,M,,,,,1,,;",
                    Rows(db, "SELECT EmployeeCode, EmployeeName, DesignationId, DepartmentId, EmployeeType, Gender, date(DOB), date(DOJ), Address, DeviceId, ShiftId, CategoryId, CasteId FROM tblEmployees ORDER BY EmployeeCode"));
                Assert.Equal("B.Tech,72.5,2001,80;", Rows(db, "SELECT UGDegree, UGPercent, SSCYop, SSCPercent FROM tblEmployeeQualifications q JOIN tblEmployees e USING (EmployeeId) WHERE EmployeeCode = 'E101'"));
                // PGDegree and PGSpecialization are split on commas and paired into P rows 1 and
                // 2; OtherQualification becomes an O row with no specialisation.
                Assert.Equal("P,1,M.Tech,CSE;P,2,PhD,AI;O,1,NET,;", Rows(db, "SELECT QualificationType, SlNo, Qualification, Specialisation FROM tblEmployeeHigherQualifications ORDER BY QualificationType DESC, SlNo"));
                // Teaching experience and previous salary share serial 1, and research experience
                // takes serial 2.
                Assert.Equal("1,5,,30000;2,,2,;", Rows(db, "SELECT SerialNo, TeachingExperience, ResearchExperience, Salary FROM tblEmployeeExperience ORDER BY SerialNo"));
                // FatherName and MotherName become family rows with relation F and M.
                Assert.Equal("1,Ramesh,F;2,Sita,M;", Rows(db, "SELECT SerialNo, MemberName, Relation FROM tblEmployeeFamily ORDER BY SerialNo"));
                // The uploaded workbook is removed once imported.
                Assert.False(File.Exists(Path.Combine(TestDb.Site, "TempPhotos", "ED_t.xlsx")));

                // a designation or department written with an apostrophe is found as written
                db.Exec("INSERT INTO tblDepartments VALUES (2, 'Women''s Studies', 'WS')");
                Workbook("Staff", "EmpCode=E103;EmpName=Uma;Designation=Director's PA;Department=Women's Studies");
                Assert.Equal("", Import("Staff"));
                // The apostrophes are matched as written: the new designation is stored with its
                // apostrophe, and Women's Studies resolves to department 2.
                Assert.Equal("Director's PA,2;", Rows(db, "SELECT Designation, DepartmentId FROM tblEmployees JOIN tblDesignations USING (DesignationId) WHERE EmployeeCode = 'E103'"));
            }
        }

        [Fact]
        public void ABadRowUndoesTheWholeImportAndListsTheErrors()
        {
            using (var db = new TestDb())
            {
                // Employee 7 already holds code E001, so the second sheet row collides with it.
                db.Exec(Setup + "INSERT INTO tblEmployees (EmployeeId, EmployeeCode, EmployeeName) VALUES (7, 'E001', 'Old Hand');");
                Workbook("Staff", "EmpCode=E201;EmpName=New One;Designation=Lecturer;Department=CSE;FatherName=Raj",
                    "EmpCode=E001;EmpName=Same Code;Designation=Lecturer;Department=CSE", "EmpCode=E203;EmpName=Nowhere;Designation=Lecturer;Department=Physics", "EmpName=No Code");

                // The data rows sit on sheet rows 2 to 5. E201 is valid, E001 duplicates a code,
                // E203 names an unknown department, and the last has no code and is reported by
                // its sheet row number 5.
                string errors = Import("Staff");
                Assert.Contains("E001 personal details error:", errors);
                Assert.Contains("E203:Invalid department", errors);
                Assert.Contains("Pleas enter employee code in row.no 5", errors);
                // Only the seeded employee remains, so the valid E201 row was undone with the bad
                // ones, and its family row was not kept either.
                Assert.Equal("7,E001;", Rows(db, "SELECT EmployeeId, EmployeeCode FROM tblEmployees"));
                Assert.Equal("", Rows(db, "SELECT * FROM tblEmployeeQualifications; SELECT * FROM tblEmployeeFamily"));

                Workbook("Staff", "EmpCode=E301;EmpName=X;Department=CSE");
                // A sheet name the workbook does not contain gives a General error, with the
                // quotes HTML-encoded as &#39;.
                Assert.Contains("General error::&#39;Sheet2$&#39; is not a valid name", Import("Sheet2"));

                // the uploader keeps "Staff.xlsx;1" as ED_<session id>.xlsx;1: the extension names the file and adds nothing to the connection
                Workbook("Staff", "EmpCode=E401;EmpName=Uma Shankar;Designation=Lecturer;Department=CSE");
                // The file is renamed to carry the ';1' suffix given in the extension argument.
                File.Move(Path.Combine(TestDb.Site, "TempPhotos", "ED_t.xlsx"), Path.Combine(TestDb.Site, "TempPhotos", "ED_t.xlsx;1"));
                Assert.Equal("", Import("Staff", ".xlsx;1"));
                // E401 gets EmployeeId 8, after the seeded 7.
                Assert.Equal("7,E001;8,E401;", Rows(db, "SELECT EmployeeId, EmployeeCode FROM tblEmployees"));
            }
        }
    }
}
