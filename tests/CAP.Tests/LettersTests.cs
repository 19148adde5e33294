/*
 * Drives the employee letter pages through TestDb.Ajax the way their script would, then checks the
 * HTML they answer and the PDFs they leave under TempPhotos. Pdf reads such a file back by pulling
 * each content stream out with a regex, dropping its two-byte zlib header and inflating the rest,
 * so that assertions can search the letter text. Tests that read the database start a TestDb and
 * insert the Staff rows. PDF tests first call TestDb.Session, because the written file name is
 * checked against the session and ends in the session id. The last two facts call the
 * amount-in-words converter and the article helpers directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.SessionState;
using Xunit;

namespace CAP.Tests
{
    // Joining report, offer and appointment letters, staff certificates and their PDFs.
    public class LettersTests
    {
        /// <summary>
        /// Code page 28591 maps each byte to the char of the same value and back again, so the
        /// binary PDF and its compressed streams come through the string conversions unchanged.
        /// </summary>
        static readonly Encoding _latin1 = Encoding.GetEncoding(28591);

        // The PDF named in Session["receiptno"]: checks it is a PDF and answers the text of its (deflated) content streams.
        static string Pdf(HttpContext context, string name)
        {
            // The page records the name of the PDF it wrote in Session["receiptno"], and checking
            // that first ties the file read below to this session's request.
            Assert.Equal(name, context.Session["receiptno"]);
            // Files are read from TempPhotos under TestDb.Site, the same folder that
            // TestDb.Session creates and that ~/ maps to.
            byte[] bytes = File.ReadAllBytes(Path.Combine(TestDb.Site, "TempPhotos", name));
            // A PDF begins with the bytes %PDF, so any other file fails here rather than somewhere
            // inside the regex.
            Assert.Equal("%PDF", _latin1.GetString(bytes, 0, 4));
            var text = new StringBuilder();
            // Singleline lets .*? run across line breaks, and the lazy match stops at the first
            // endstream, so each stream body is one match; the optional \r accepts both CRLF and
            // LF. The offset 2 below skips the two-byte zlib header, because DeflateStream reads
            // raw deflate data.
            foreach (Match m in Regex.Matches(_latin1.GetString(bytes), @"stream\r?\n(.*?)endstream", RegexOptions.Singleline))
                using (var z = new DeflateStream(new MemoryStream(_latin1.GetBytes(m.Groups[1].Value), 2, m.Groups[1].Length - 2), CompressionMode.Decompress))
                    text.Append(new StreamReader(z, _latin1).ReadToEnd());
            // The inflated text of all streams is joined in file order, so a check only shows that
            // a word appears somewhere in the document.
            return text.ToString();
        }

        /// <summary>
        /// GenerateReport answers the letter as HTML for the screen, while GenerateJoiningReport
        /// writes the PDF; both take the department, designation, dates and name.
        /// </summary>
        [Fact]
        public void JoiningReportShowsTheLettersAndWritesThePdfWithTheDesignation()
        {
            // Each test gets its own database and DataDirectory; disposing clears
            // HttpContext.Current and deletes the folder, PDFs included.
            using (new TestDb())
            {
                // A session with no keys still has the id t, and the expected file name jt_t.pdf
                // ends in that id.
                var context = TestDb.Session();
                // The HTML prints the name upper-cased inside parentheses, as the first check
                // below shows.
                var both = TestDb.Ajax(typeof(Employee_joiningreport), "GenerateReport", "Computer Science", "Lecturer", "RIT/42", "01/06/2026", "10/06/2026", "Kiran Das", "B", true);
                var answer = TestDb.Ajax(typeof(Employee_joiningreport), "GenerateJoiningReport", "Computer Science", "Lecturer", "01/06/2026", "10/06/2026", "Kiran Das", "Mohan Das", "M", "Lakeside");
                Assert.Null(both["error"]);
                Assert.Contains("( KIRAN DAS )", (string)both["value"]);
                Assert.Contains("The Secretary", (string)both["value"]);
                // Angle brackets and ampersands in the department, designation, order number and
                // name come back HTML-encoded, and the name is upper-cased before encoding, so
                // <Jr> appears as &lt;JR&gt;.
                string marked = (string)TestDb.Ajax(typeof(Employee_joiningreport), "GenerateReport", "R&D", "Lecturer <Sr>", "RIT/42 <A>", "01/06/2026", "10/06/2026", "Rao <Jr>", "P", true)["value"];
                Assert.Contains("Order No. RIT/42 &lt;A&gt; dated 01/06/2026.", marked);
                Assert.Contains(" a Lecturer &lt;Sr&gt; in the department of R&amp;D.", marked);
                Assert.Contains("( RAO &lt;JR&gt; )", marked);
                // GenerateJoiningReport answers only success, so the PDF itself is checked through
                // Pdf.
                Assert.Equal("success", answer["value"]);
                Assert.Contains("Lecturer", Pdf(context, "jt_t.pdf"));

                // another user's report at the same time is a file of his own; the first user's stays his
                var other = TestDb.Session();
                // TestDb.Session gives every context the id t, so the session it added is swapped
                // for one with the id u to stand for a second user.
                SessionStateUtility.RemoveHttpSessionStateFromContext(other);
                SessionStateUtility.AddHttpSessionStateToContext(other, new HttpSessionStateContainer("u", new SessionStateItemCollection(),
                    new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
                // This call runs against HttpContext.Current, which is now the other context, so
                // its file is jt_u.pdf.
                Assert.Equal("success", TestDb.Ajax(typeof(Employee_joiningreport), "GenerateJoiningReport", "Mechanical", "Clerk", "01/06/2026", "10/06/2026", "Latha Menon", "Raman", "F", "Lakeside")["value"]);
                Assert.Contains("Latha Menon", Pdf(other, "jt_u.pdf"));
                // Reading jt_t.pdf again shows that the second report did not overwrite the first
                // user's file.
                Assert.Contains("Kiran Das", Pdf(context, "jt_t.pdf"));
            }
        }

        /// <summary>
        /// ShowOfferLetter and ShowAppointmentLetter answer HTML, while GenerateAppoinementOrder
        /// writes ao_t.pdf.
        /// </summary>
        [Fact]
        public void OfferAndAppointmentLettersHoldTheCandidateAndTheOrderIsAPdf()
        {
            using (new TestDb())
            {
                // The session must exist before the order call, because the PDF's name is recorded
                // in it.
                var context = TestDb.Session();
                var offer = TestDb.Ajax(typeof(Employee_empofferletter), "ShowOfferLetter", "Kiran Das", "Mechanical", "Lecturer");
                var letter = TestDb.Ajax(typeof(Employee_empofferletter), "ShowAppointmentLetter", "Latha Menon", "Mechanical", "Lecturer", "35000", "RIT/AL/7");
                var order = TestDb.Ajax(typeof(Employee_empofferletter), "GenerateAppoinementOrder", "Mechanical", "Lecturer", "20/05/2026", "Latha Menon", "F", "Lakeside");
                Assert.Contains("the post of Lecturer to <b>Kiran Das</b> in the department of Mechanical", (string)offer["value"]);
                // The reference number and the pay are printed exactly as given, and the pay
                // appears as a figure in the Rupees ... /- form.
                Assert.Contains("Ref.No:&nbsp;RIT/AL/7", (string)letter["value"]);
                Assert.Contains("Rupees 35000 /- per month", (string)letter["value"]);
                Assert.Equal("success", order["value"]);
                Assert.Contains("Latha Menon", Pdf(context, "ao_t.pdf"));
            }
        }

        /// <summary>
        /// There are two departments so that ShowEmployees can be seen to leave out the other one;
        /// DOJ is stored year first and printed day first.
        /// </summary>
        const string Staff = @"INSERT INTO tblDepartments VALUES (1, 'Computer Science', 'CSE'), (2, 'Mechanical', 'MECH');
            INSERT INTO tblDesignations (DesignationId, Designation) VALUES (1, 'Assistant Professor'), (2, 'Lecturer');
            INSERT INTO tblEmployees (EmployeeId, EmployeeCode, EmployeeName, DepartmentId, DesignationId, Gender, DOJ) VALUES
                (1, 'E001', 'Asha Rao', 1, 1, 'F', '2020-06-15'), (2, 'E002', 'Ravi Kumar', 1, 2, 'M', '2021-01-22'), (3, 'E003', 'Meena Iyer', 2, 2, 'F', '2018-07-23');";

        /// <summary>
        /// Each certificate takes index-aligned arrays, where element i of every array describes
        /// the same employee.
        /// </summary>
        [Fact]
        public void CertificatesListTheDepartmentsStaffAndCertifyEachSelectedOne()
        {
            using (var db = new TestDb())
            {
                db.Exec(Staff);
                Type page = typeof(Employee_empcertificates);
                // ShowEmployees takes the department id, here 1, and lists only that department's
                // staff.
                string list = (string)TestDb.Ajax(page, "ShowEmployees", 1)["value"];
                string[] names = { "Asha Rao", "Ravi Kumar" }, desigs = { "Assistant Professor", "Lecturer" }, dojs = { "15/06/2020", "22/01/2021" }, genders = { "F", "M" };
                // The no dues call takes names, designations and the list of sections, and each
                // section gets a numbered row, with Accounts as the second.
                string noDues = (string)TestDb.Ajax(page, "GenerateNoDues", "Computer Science", new[] { "Asha Rao" }, new[] { "Lecturer" }, new[] { "Library", "Accounts" })["value"];
                // Two names produce a paragraph for each, and gender F selects Her in the conduct
                // sentence.
                string leaving = (string)TestDb.Ajax(page, "GenerateNoObjection", "Computer Science", names, desigs, dojs, genders, "good", "apply for a passport", "", "SL")["value"];
                // Only one name is passed while dojs and genders keep two entries; the last
                // argument is printed as the date of the resignation letter.
                string relieving = (string)TestDb.Ajax(page, "GenerateReleiving", "Computer Science", new[] { "Ravi Kumar" }, new[] { "Lecturer" }, dojs, genders, "good", "", "", "30/11/2026")["value"];

                // Each listed row carries the EmployeeId in its title attribute, just before the
                // code.
                Assert.Contains("title='1'>E001", list);
                Assert.Contains("Ravi Kumar", list);
                // Meena Iyer belongs to department 2.
                Assert.DoesNotContain("Meena Iyer", list);
                Assert.Contains("No Dues Certificate of Asha Rao", noDues);
                Assert.Contains("<td>2</td><td>Accounts</td>", noDues);
                // The double space appears because the article helper returns the article with a
                // leading space.
                Assert.Contains("Asha Rao has worked as  an Assistant Professor", leaving);
                Assert.Contains("Ravi Kumar has worked as  a Lecturer", leaving);
                Assert.Contains(" Her  conduct and character is good. This certificate is issued to apply for a passport.", leaving);
                Assert.Contains("resignation letter. dated&nbsp;30/11/2026", relieving);
            }
        }

        [Fact]
        public void SalaryCertificateWorksOutTheSelectedEmployeesPayFromBasic()
        {
            using (var db = new TestDb())
            {
                // Asha's gross is 20000 basic plus 10000 DA (head 2 at 50 %) plus the fixed 6000,
                // which comes to 36000; deduction head 4 is added here as Loan.
                db.Exec(Staff + @"INSERT INTO tblEmployeeEarnings (EmployeeId, SalaryHeadId, Amount, Percent) VALUES (1, 1, 20000, 0), (1, 2, 0, 50), (1, 3, 6000, 0), (2, 1, 15000, 0);
                    INSERT INTO tblDeductionHeads VALUES (4, 'Loan');
                    INSERT INTO tblEmployeeDeductions (EmployeeId, DeductionId, Amount, Percent) VALUES (1, 1, 0, 12), (1, 2, 0, 1), (1, 3, 150, 0), (1, 4, 0, 5), (2, 1, 1800, 0);");
                // The id string "1," and the id array select Asha alone, and the name,
                // designation, join date and gender arrays line up with that id.
                string html = (string)TestDb.Ajax(typeof(Employee_empcertificates), "GenerateSalaryCertificate", "Computer Science", "1,", new[] { 1 },
                    new[] { "Asha Rao" }, new[] { "Assistant Professor" }, new[] { "15/06/2020" }, new[] { "F" }, "State Bank")["value"];

                // The join date is reformatted with an ordinal suffix and a short month name.
                Assert.Contains("Asha Rao has been working as  an Assistant Professor in the department of Computer Science since 15<sup>th</sup> Jun 2020.", html);
                Assert.Contains("DA</td><td>:&nbsp;Rs</td><td align='right'>10000.00", html);      // 50 % of basic
                Assert.Contains("Gross Salary</td><td>:&nbsp;Rs</td><td align='right'>36000.00", html);
                Assert.Contains("P.F</td><td>:&nbsp;Rs</td><td align='right'>3600.00", html);      // 12 % of basic + DA
                Assert.Contains("P.Tax</td><td>:&nbsp;Rs</td><td align='right'>360.00", html);     // 1 % of gross
                Assert.Contains("ESI</td><td>:&nbsp;Rs</td><td align='right'>150.00", html);       // an amount
                Assert.Contains("Loan</td><td>:&nbsp;Rs</td><td align='right'>1000.00", html);     // 5 % of basic
                Assert.DoesNotContain("Ravi Kumar", html);
                // Ravi's own 1800 deduction must not appear anywhere, which shows that his rows
                // are not summed in.
                Assert.DoesNotContain("1800", html);
            }
        }

        [Fact]
        public void RelievingServiceAndSalaryCertificatePdfsAreWrittenForTheSelectedEmployees()
        {
            // No rows are inserted, because these letters print what is passed in, and Session
            // gives the file names the _t suffix.
            var context = TestDb.Session();
            Type page = typeof(Employee_empcertificates);
            string[] names = { "Asha Rao", "Ravi Kumar" }, desigs = { "Assistant Professor", "Lecturer" }, dojs = { "15/06/2020", "22/01/2021" }, genders = { "F", "M" };
            Assert.Equal("success", TestDb.Ajax(page, "GenerateServiceCertificate", "Computer Science", names, desigs, dojs, "bank loan")["value"]);
            Assert.Contains("Ravi Kumar", Pdf(context, "sc_t.pdf"));
            // The extra name array is printed in the letter, and only the one selected employee
            // gets a letter.
            Assert.Equal("success", TestDb.Ajax(page, "GenerateRelievingLetter", "Computer Science", new[] { "Ravi Kumar" }, new[] { "Lecturer" }, dojs, new[] { "M" }, new[] { "Raman Kumar" }, "good", "30/11/2026")["value"]);
            string relieving = Pdf(context, "rl_t.pdf");
            Assert.Contains("Raman Kumar", relieving);
            Assert.DoesNotContain("Asha Rao", relieving);
            // Called with these arguments, GenerateSalaryCertificate writes its PDF to rl_t.pdf,
            // the relieving letter's name, so the file read next is the one just rewritten.
            Assert.Equal("success", TestDb.Ajax(page, "GenerateSalaryCertificate", "Computer Science", names, desigs, dojs, genders, new[] { "Venkat Rao", "Raman Kumar" }, "32000", "State Bank")["value"]);
            string salary = Pdf(context, "rl_t.pdf");
            Assert.Contains("Thirty Two Thousand", salary);
            Assert.Equal(2, Regex.Matches(salary, "salary is 32000").Count);   // once per employee
        }

        /// <summary>
        /// Amounts are grouped the Indian way, in crores of 10000000 and lakhs of 100000, then
        /// thousands and hundreds, with any fraction read as paise.
        /// </summary>
        [Fact]
        public void AmountsAreWrittenInIndianWords()
        {
            var words = new AmountInWords.AmountInWords();
            Assert.Equal("(Rupees Thirty Two Thousand Only)", words.ConvertIntoWords(32000m));
            // 125311.50 splits into 1 lakh, 25 thousand, 3 hundred and 11 rupees, plus 50 paise.
            Assert.Equal("(Rupees One Lakh Twenty Five Thousand Three Hundred Eleven and Paise Fifty Only)", words.ConvertIntoWords(125311.50m));
            // 24000090 is 2 crore and 40 lakh; the empty thousands and hundreds are skipped,
            // leaving Ninety.
            Assert.Equal("(Rupees Two Crore Forty Lakh Ninety Only)", words.ConvertIntoWords(24000090m));
            // Zero still produces a word rather than an empty amount.
            Assert.Equal("(Rupees Zero Only)", words.ConvertIntoWords(0m));
        }

        [Fact]
        public void DesignationsGetTheArticleOfTheirFirstLetter()
        {
            // The article is "an" before a vowel and "a" otherwise, with a leading space; the
            // certificates page takes an array and answers one string for each designation.
            Assert.Equal(" an Assistant Professor", new Employee_joiningreport().SetDesignationPrefix("Assistant Professor"));
            Assert.Equal(new[] { " an Office Assistant", " a Lecturer" }, new Employee_empcertificates().SetDesignationPrefix(new[] { "Office Assistant", "Lecturer" }));
        }
    }
}
