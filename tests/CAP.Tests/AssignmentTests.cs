/*
 * Exercises the assignor's page (Employee_ManAssignments), the assignee's page
 * (Employee_ResAssignments) and the assignment report through TestDb.Ajax, with the signed-in user
 * chosen by TestDb.Session("UserId", ...). Each test seeds Rows into a fresh TestDb. Several
 * switch the user partway through to check that calls on an assignment the user did not give
 * answer an empty string and change no rows. Files for downloads and uploads are written under
 * db.Folder, and results are read back from the returned HTML, from direct queries and through
 * CAPAdminDAL.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using NsCAPDAL;
using Xunit;

namespace CAP.Tests
{
    public class AssignmentTests
    {
        // Asha (1) gives assignments 1 and 2 to Ravi (2), Meena (3) of Computer Science and Suresh (4) of Electronics; Ravi gives 3 to Meena.
        const string Rows = @"INSERT INTO tblDepartments (DepartmentId, DepartmentName) VALUES (1, 'Computer Science'), (2, 'Electronics');
            INSERT INTO tblDesignations (DesignationId, Designation) VALUES (1, 'Principal'), (2, 'Lecturer');
            INSERT INTO tblEmployees (EmployeeId, EmployeeCode, EmployeeName, DepartmentId, DesignationId) VALUES
                (1, 'E001', 'Asha Rao', 1, 1), (2, 'E002', 'Ravi Kumar', 1, 2), (3, 'E003', 'Meena Iyer', 1, 2), (4, 'E004', 'Suresh Nair', 2, 2);
            INSERT INTO tblAssignments (AID, AssignedBy, ADate, Assignment, Attachments) VALUES
                (1, 1, '2026-11-20 10:00:00', 'Prepare lab manual', 'labmanual.txt'), (2, 1, '2026-12-01', 'Submit question papers', ''), (3, 2, '2026-12-02', 'Check records', '');
            INSERT INTO tblAssignmentStaff (AID, EmployeeId, AStatus) VALUES (1, 2, 'o'), (1, 3, 'c'), (2, 2, 'o'), (2, 4, 'o'), (3, 3, 'o');";

        /// <summary>
        /// Fails on a page error and casts the value to a string, so it is for methods that answer
        /// text only.
        /// </summary>
        static string Value(Dictionary<string, object> answer)
        {
            Assert.Null(answer["error"]);
            return (string)answer["value"];
        }

        static string Call(Type page, string method, params object[] args)
        {
            return Value(TestDb.Ajax(page, method, args));
        }

        [Fact]
        public void TheAssignorSeesHisAssignmentsTheirStaffAndResponsesAndSavesARemark()
        {
            using (var db = new TestDb())
            {
                // Response 5 by employee 2 on assignment 1, whose text tests HTML encoding and
                // whose id should appear in the download link.
                db.Exec(Rows + "INSERT INTO tblAssignmentResponses (RID, AID, EmployeeId, RDate, Response, Attachments) VALUES (5, 1, 2, '2026-12-03', 'Draft sent to R&D', 'notes.txt_5_1');");
                // User 1 gave assignments 1 and 2, so every call below acts on his own
                // assignments.
                TestDb.Session("UserId", "1");

                // The list is expected to hold assignments 1 and 2 but not 3, which user 2 gave.
                string list = Call(typeof(Employee_ManAssignments), "showAllAssignments");
                string staff = Call(typeof(Employee_ManAssignments), "showAssignedStaff", 1);
                // The staff member is named by employee code, not id; the < in the remark checks
                // encoding when the responses are shown.
                Assert.Equal("Remarks saved.", Call(typeof(Employee_ManAssignments), "saveRemarks", 1, "E002", "Marks < 40 need a re-test"));
                string responses = Call(typeof(Employee_ManAssignments), "showResponses", 1, "E002");

                Assert.Contains("showAssignedStaff(1)", list);
                Assert.Contains("Submit question papers", list);
                Assert.DoesNotContain("Check records", list);
                // The staff row's link passes the assignment id and the quoted employee code.
                Assert.Contains("showStaffResponses(1,\"E002\")", staff);
                Assert.Contains("Ravi Kumar</span></td><td align = 'center' class = 'cellBorder'>Computer Science", staff);
                Assert.Contains("Meena Iyer", staff);
                Assert.Contains("Closed", staff);
                Assert.Contains("Reponses of &nbsp; Ravi Kumar", responses);
                Assert.Contains("Draft sent to R&amp;D", responses);
                // The attachment link carries the response id (RID 5), not the assignment id.
                Assert.Contains("downloadAttachments(5)", responses);
                Assert.Contains("Marks &lt; 40 need a re-test", responses);

                TestDb.Session("UserId", "2");   // Ravi gave assignment 3 only
                // Each call by user 2 on assignment 1 is expected to answer an empty string; the
                // two queries after them confirm nothing changed.
                Assert.Equal("", Call(typeof(Employee_ManAssignments), "showAssignedStaff", 1));
                Assert.Equal("", Call(typeof(Employee_ManAssignments), "showResponses", 1, "E002"));
                Assert.Equal("", Call(typeof(Employee_ManAssignments), "saveRemarks", 1, "E002", "Mine now"));
                Assert.Equal("", Call(typeof(Employee_ManAssignments), "changeStatus", new[] { "E002" }, 1));
                Assert.Equal("", Call(typeof(Employee_ManAssignments), "deleteStaff", new[] { "E002" }, 1));
                Assert.Equal(1, db.Query("SELECT * FROM tblAssignmentRemarks").Rows.Count);
                // AStatus joined with EmployeeId in employee order: o2c3 means employee 2 is still
                // open and employee 3 still closed.
                Assert.Equal("o2c3", string.Concat(db.Query("SELECT AStatus || EmployeeId FROM tblAssignmentStaff WHERE AID = 1 ORDER BY EmployeeId").Rows.Cast<DataRow>().Select(r => r[0])));
            }
        }

        [Fact]
        public void ChangeStatusTogglesTheCheckedStaffOnly()
        {
            using (var db = new TestDb())
            {
                db.Exec(Rows);
                TestDb.Session("UserId", "1");

                // Both checked codes flip: E002 goes from o to c and E003 from c to o.
                Assert.Equal("Status changed.", Call(typeof(Employee_ManAssignments), "changeStatus", new[] { "E002", "E003" }, 1));

                // Statuses are read straight from the data layer, keyed by employee code.
                var status = new CAPAdminDAL().showAssignedStaff(1).Rows.Cast<DataRow>().ToDictionary(r => (string)r["ECode"], r => (string)r["AStatus"]);
                Assert.Equal("c", status["E002"]);
                Assert.Equal("o", status["E003"]);
                // Employee 2's row on assignment 2 keeps o, so the toggle reaches only the named
                // assignment.
                Assert.Equal("o", new CAPAdminDAL().showAssignedStaff(2).Select("ECode = 'E002'")[0]["AStatus"]);
            }
        }

        [Fact]
        public void DeletingStaffOrAssignmentsTakesTheirResponsesAndRemarksAlong()
        {
            using (var db = new TestDb())
            {
                // Response 1 and a remark belong to employee 4 on assignment 2, response 2 to
                // employee 2 on assignment 1.
                db.Exec(Rows + @"INSERT INTO tblAssignmentResponses (RID, AID, EmployeeId, RDate, Response) VALUES (1, 2, 4, '2026-12-03', 'Done'), (2, 1, 2, '2026-12-03', 'Draft');
                    INSERT INTO tblAssignmentRemarks (AID, EmployeeId, RDate, Remarks) VALUES (2, 4, '2026-12-04', 'Fine');");
                // With no signed-in user, the delete below is expected to remove nothing.
                TestDb.Session();
                Call(typeof(Employee_ManAssignments), "deleteAssignments", (object)new[] { "1" });
                TestDb.Session("UserId", "2");   // Ravi gave assignment 3 only
                // User 2 gave neither 1 nor 2, so all three assignments remain, as the count after
                // this call checks.
                Call(typeof(Employee_ManAssignments), "deleteAssignments", (object)new[] { "1", "2" });
                Assert.Equal(3, db.Query("SELECT * FROM tblAssignments").Rows.Count);
                TestDb.Session("UserId", "1");

                // Removing employee 4 from assignment 2 is expected to take his response 1 and his
                // remark with it, hence No Responses below.
                Call(typeof(Employee_ManAssignments), "deleteStaff", new[] { "E004" }, 2);
                string staff = Call(typeof(Employee_ManAssignments), "showAssignedStaff", 2);
                // Of 1 and 3, only 1 belongs to user 1, so 3 is expected to survive.
                Call(typeof(Employee_ManAssignments), "deleteAssignments", (object)new[] { "1", "3" });
                string list = Call(typeof(Employee_ManAssignments), "showAllAssignments");

                Assert.Contains("Ravi Kumar", staff);
                Assert.DoesNotContain("Suresh Nair", staff);
                Assert.Contains("No Responses", Call(typeof(Employee_ManAssignments), "showResponses", 2, "E004"));
                Assert.Contains("Submit question papers", list);
                Assert.DoesNotContain("Prepare lab manual", list);
                Assert.Empty(new CAPAdminDAL().showAssignedStaff(1).Rows);
                Assert.Equal("3", string.Join(",", db.Query("SELECT AID FROM tblAssignments WHERE AssignedBy = 2").Rows.Cast<DataRow>().Select(r => r[0])));
                // Response 2 went with assignment 1 and response 1 with employee 4's removal, so
                // the highest response id reads 0.
                Assert.Equal("0", new CAPAdminDAL().getMaxResponseID().Rows[0]["MaxNo"].ToString());   // no response is left
            }
        }

        [Fact]
        public void DownloadSendsTheAssignmentsOwnAttachmentOrAnswersErrorWhenThereIsNone()
        {
            using (var db = new TestDb())
            {
                db.Exec(Rows);
                // Two files sit in the folder; only the one named in assignment 1's Attachments is
                // expected to be sent.
                Directory.CreateDirectory(Path.Combine(db.Folder, "Employee/Assignments"));
                File.WriteAllText(Path.Combine(db.Folder, "Employee/Assignments/another.txt"), "not this one");
                File.WriteAllText(Path.Combine(db.Folder, "Employee/Assignments/labmanual.txt"), "outline");
                TestDb.Session("UserId", "1");

                Call(typeof(Employee_ManAssignments), "download", 1);

                // TestDb.Request records the file path written out and the headers set.
                Assert.Equal(Path.Combine(db.Folder, "Employee/Assignments/labmanual.txt"), TestDb.Request.Files.Single());
                Assert.Equal("attachment; filename=labmanual.txt", TestDb.Request.Headers["Content-Disposition"]);
                // Assignment 2 has an empty Attachments value, so the answer is error.
                Assert.Equal("error", Call(typeof(Employee_ManAssignments), "download", 2));

                TestDb.Session("UserId", "3");   // Meena was given assignment 1, Suresh was not
                Call(typeof(Employee_ManAssignments), "download", 1);
                // Employee 3 is an assignee of assignment 1, so one file is sent to her too.
                Assert.Single(TestDb.Request.Files);
                TestDb.Session("UserId", "4");
                // Employee 4 is not on assignment 1: an empty answer and no file.
                Assert.Equal("", Call(typeof(Employee_ManAssignments), "download", 1));
                Assert.Empty(TestDb.Request.Files);
            }
        }

        [Fact]
        public void TheAssigneeSeesHisAssignmentsAndSavesResponsesWithTheUploadedFilesUnderTheNextIds()
        {
            using (var db = new TestDb())
            {
                db.Exec(Rows);
                Directory.CreateDirectory(Path.Combine(db.Folder, "Employee/Responses"));
                Directory.CreateDirectory(Path.Combine(db.Folder, "tmpAttachments"));
                File.WriteAllText(Path.Combine(db.Folder, "tmpAttachments/notes.txt_2"), "draft");   // as the upload names Ravi's (2) file
                // Another user's upload, expected to stay in tmpAttachments untouched.
                File.WriteAllText(Path.Combine(db.Folder, "tmpAttachments/notes.txt_3"), "Meena's");
                TestDb.Session("UserId", "2");

                string list = Call(typeof(Employee_ResAssignments), "showAssignments");
                // Responses are asked for by assignment id and employee id; before any save there
                // are none, but the assignment's own attachment is listed.
                string before = Call(typeof(Employee_ResAssignments), "showResponses", 1, 2);
                // The upload notes.txt_2 moves to Employee/Responses as notes.txt_1_1, response id
                // then assignment id, as notes.txt_5_1 is response 5 of assignment 1.
                Assert.Equal("Response saved.", Call(typeof(Employee_ResAssignments), "saveResponse", 1, "First draft"));
                // The second response finds no upload left, so it gets id 2 and No Attachments.
                Assert.Equal("Response saved.", Call(typeof(Employee_ResAssignments), "saveResponse", 1, "Final version & index"));
                string after = Call(typeof(Employee_ResAssignments), "showResponses", 1, 2);

                Assert.Contains("showResponses(1,2)", list);
                Assert.Contains("Submit question papers", list);
                Assert.Contains("Asha Rao", list);
                Assert.DoesNotContain("Check records", list);
                Assert.Contains("No Responses", before);
                Assert.Contains("labmanual.txt", before);
                Assert.Contains("First draft</td><td class = 'cellBorder'><span class = 'spanLink' onclick = 'downloadAttachments(1)'>notes.txt_1_1<", after);
                Assert.Contains("Final version &amp; index</td><td class = 'cellBorder'><span class = 'spanLink' onclick = 'downloadAttachments(2)'>No Attachments<", after);
                Assert.Equal(new[] { "notes.txt_3" }, Directory.GetFiles(Path.Combine(db.Folder, "tmpAttachments")).Select(Path.GetFileName));
                // The moved file keeps its content.
                Assert.Equal("draft", File.ReadAllText(Path.Combine(db.Folder, "Employee/Responses/notes.txt_1_1")));
                TestDb.Session("UserId", "3");   // Meena, given assignment 1 too, asks for Ravi's responses
                // Employee 3, though also given assignment 1, is not expected to see employee 2's
                // responses.
                Assert.DoesNotContain("First draft", Call(typeof(Employee_ResAssignments), "showResponses", 1, 2));
            }
        }

        [Fact]
        public void TheReportGivesMyOpenAssignmentsOfOneEmployeeOrOfTheWholeDepartment()
        {
            using (var db = new TestDb())
            {
                // Markup in the assignment text and an ampersand in department 1's name check
                // encoding throughout the report.
                db.Exec(Rows + "UPDATE tblAssignments SET Assignment = 'Prepare lab manual <part 2>' WHERE AID = 1; UPDATE tblDepartments SET DepartmentName = 'R&D' WHERE DepartmentId = 1;");
                TestDb.Session("UserId", "1");

                // fillStaff answers a table as nested dictionaries, not text, so it is read
                // without Call; its Rows hold department 1's staff, expected in name order.
                var staff = (Dictionary<string, object>)TestDb.Ajax(typeof(Employee_AssignmentsReports), "fillStaff", 1)["value"];
                // Arguments are employee id, name, department name and department id; id 0 with
                // All reports the whole department.
                string ravi = Call(typeof(Employee_AssignmentsReports), "showAssignmentsReport", 2, "Ravi Kumar", "Computer Science", 1);
                string department = Call(typeof(Employee_AssignmentsReports), "showAssignmentsReport", 0, "All", "R&D", 1);
                string electronics = Call(typeof(Employee_AssignmentsReports), "showAssignmentsReport", 0, "All", "Electronics", 2);

                Assert.Equal(new[] { "Asha Rao", "Meena Iyer", "Ravi Kumar" }, ((object[])staff["Rows"]).Select(r => ((Dictionary<string, object>)r)["EName"]));
                Assert.Contains("Prepare lab manual &lt;part 2&gt;", ravi);
                Assert.Contains("staff of &nbsp;R&amp;D", department);
                // showReport takes a dd/MM/yyyy range and lists department and assignment per row.
                Assert.Contains("<td class = 'cellBorder'>R&amp;D</td><td class = 'cellBorder'>Prepare lab manual &lt;part 2&gt;</td>", Call(typeof(Employee_AssignmentsReports), "showReport", "01/11/2026", "31/12/2026"));
                Assert.Contains("Submit question papers", ravi);
                Assert.Contains("Ravi Kumar", department);
                Assert.DoesNotContain("Meena Iyer", department);   // closed for her, and assignment 3 is Ravi's
                Assert.DoesNotContain("Suresh Nair", department);
                Assert.Contains("Suresh Nair", electronics);
                // Days since assignment 2's date, counted on the same clock the page uses: ten
                // days after that date the cell reads 10, after a leading space.
                int days = (General.ConvertUTCTimeToIndianTime().Date - new DateTime(2026, 12, 1)).Days;
                Assert.Contains("<td class = 'cellBorder'> " + days + "</td>", electronics);
            }
        }
    }
}
