/*
 * Runs the salary statement page over a month of punches built in SQL, then checks each employee's
 * computed row, the grand totals, the saved payslips and the reruns. Generate calls a statement
 * method for the whole department and fails the test on any error. Row finds the tr holding a
 * given cell and returns a slice of its cells joined by |. Session must hold LevelId before a
 * statement is generated, and without it every method answers Not an authorized user.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace CAP.Tests
{
    public class SalaryTests
    {
        // November 2026 (Sundays 1, 8, 15, 22, 29): punches 09:00-17:00 on every working day but E001's leave (10th) and E002's LOP day (12th).
        const string Month = @"INSERT INTO tblDepartments VALUES (1, 'Computer Science', 'CSE');
            INSERT INTO tblDesignations (DesignationId, Designation, DesignationType) VALUES (1, 'Lecturer', 'T'), (2, 'Clerk', 'N');
            INSERT INTO tblEmployees (EmployeeId, EmployeeCode, EmployeeName, DepartmentId, DesignationId, EmployeeType, DOJ, DeviceId, AccountNo) VALUES
                (1, 'E001', 'Asha Rao', 1, 1, 'T', '2020-06-15', '101', 'SB1001'), (2, 'E002', 'Ravi Kumar', 1, 2, 'N', '2021-01-04', '102', 'SB1002');
            INSERT INTO tblShifts (ShiftId, DayId, OnDutyTime, OffDutyTime, Duration) VALUES (1, 0, '09:00', '17:00', 7), (1, 1, '09:00', '17:00', 7), (1, 2, '09:00', '17:00', 7),
                (1, 3, '09:00', '17:00', 7), (1, 4, '09:00', '17:00', 7), (1, 5, '09:00', '17:00', 7), (1, 6, '09:00', '17:00', 7);
            WITH RECURSIVE d(x) AS (SELECT '2026-11-01' UNION ALL SELECT date(x, '+1 day') FROM d WHERE x < '2026-11-30')
            INSERT INTO checkinout (Userid, CheckTime) SELECT u, x || t FROM d, (SELECT '101' AS u UNION SELECT '102'), (SELECT ' 09:00:00' AS t UNION SELECT ' 17:00:00')
                WHERE strftime('%w', x) <> '0' AND NOT (u = '101' AND x = '2026-11-10') AND NOT (u = '102' AND x = '2026-11-12');
            INSERT INTO tblStaffLeaves (EmployeeId, LeaveId, LeaveFrom, LeaveTo, NoOfDays) VALUES (1, 1, '2026-11-10', '2026-11-10', 1);
            INSERT INTO tblLOPStaff VALUES (2, '2026-11-12', 1);
            INSERT INTO tblEmployeeEarnings VALUES (1, 1, 20000, 0), (1, 3, 6000, 0), (1, 2, 0, 50), (2, 1, 8000, 0), (2, 3, 1000, 0), (2, 2, 0, 50);
            INSERT INTO tblDeductionMaster (DeductionId, AmtFrom, AmtTo, DedAmt, DedPerc) VALUES (1, 0, 500000, 0, 12), (2, 0, 15000, 0, 0), (2, 15001, 500000, 200, 0), (3, 0, 21000, 0, 1.75);";

        /// <summary>
        /// When regenerate is true the month is recomputed and saved; when false the saved month is
        /// shown, as the two calls after the earnings change prove.
        /// </summary>
        static string Generate(string method, bool regenerate)
        {
            var answer = TestDb.Ajax(typeof(Employee_SalaryStatement), method, 2026, 11, "1", "Computer Science", "-1", "-All-", "A", "1", "Computer Science", true, regenerate);
            Assert.Null(answer["error"]);
            return (string)answer["value"];
        }

        // The cells of the statement's row that holds text, from LOP DAYS (with no leave balances: after the two placeholder cells) to NET.
        static string Row(string html, string text, int from = 5, int count = 13)
        {
            // The text is matched together with its surrounding > and <, so it must be a cell's
            // whole text; the row runs from the nearest <tr before it to the next </tr>.
            int at = html.IndexOf(">" + text + "<");
            string row = html.Substring(html.LastIndexOf("<tr", at), html.IndexOf("</tr>", at) - html.LastIndexOf("<tr", at));
            // from and count pick a slice of the row's cells, and &nbsp; padding is stripped so
            // that numbers compare bare.
            return string.Join("|", Regex.Matches(row, "<td[^>]*>(.*?)</td>").Cast<Match>().Skip(from).Take(count).Select(m => m.Groups[1].Value.Replace("&nbsp;", "")));
        }

        [Fact]
        public void GenerateSalaryWorksOutTheMonthFromTheMusterSavesItAndShowsTheSavedMonth()
        {
            using (var db = new TestDb())
            {
                db.Exec(Month);
                TestDb.Session("LevelId", "1");
                // For Asha, 20000 BASIC plus 6000 AGP gives 26000 basic pay, DA at 50 % is 13000
                // and gross is 39000. PF at 12 % is 4680, P.Tax is 200 from the slab above 15001,
                // and ESI is 0 because gross exceeds its 21000 slab.
                string html = Generate("GenerateSalary", true);
                //                                 LOP|paid|BASIC  |AGP    |Basic pay|DA     |gross   |P.F |P.Tax|ESI|LOP|total|net
                Assert.Equal("0|30|20000.00|6000.00|26000.00|13000.00|39000.00|4680|200|0|0|4880|34120.00", Row(html, "Asha Rao"));
                // For Ravi, gross is 13500, PF is 1620, there is no P.Tax up to 15000, and ESI at
                // 1.75 % is 236. One LOP day is 13500 / 30 = 450, so deductions total 2306 and net
                // is 11194.
                Assert.Equal("1|29|8000.00|1000.00|9000.00|4500.00|13500.00|1620|0|236|450|2306|11194.00", Row(html, "Ravi Kumar"));
                // The total row is read from its second cell for 11 cells, so BASIC is 20000 +
                // 8000 and PF is 4680 + 1620, printed with two decimals.
                Assert.Equal("28000.00|7000.00|35000.00|17500.00|52500.00|6300.00|200.00|236.00|450.00|7186.00|45314.00", Row(html, "Grand Total", 1, 11));
                // Generating saves one tblPaySlips row for each employee with the days paid, 30
                // and 29.
                Assert.Equal("1|30 2|29", string.Join(" ", db.Query("SELECT EmployeeId, NoOfDaysPaid FROM tblPaySlips WHERE PayMonth = 11 AND PayYear = 2026").Rows.Cast<System.Data.DataRow>().Select(r => r[0] + "|" + r[1])));

                // the month's payslip deducts the statement's LOP, so that its net is the statement's
                string slip = (string)TestDb.Ajax(typeof(Payslip), "GeneratePayslip", 2, "11/2026", "November 2026", "Clerk")["value"];
                // The payslip lists LOP as a deduction, so its net equals the statement's 11194.
                Assert.Contains("<td>LOP</td>", slip);
                Assert.Contains(">11194.00<", slip);

                // Raising Asha's BASIC shows whether a rerun reads the saved month or recomputes
                // it.
                db.Exec("UPDATE tblEmployeeEarnings SET Amount = 30000 WHERE EmployeeId = 1 AND SalaryHeadId = 1");
                // With regenerate false, the saved 20000 is still shown.
                Assert.StartsWith("0|30|20000.00|", Row(Generate("GenerateSalary", false), "Asha Rao"));
                // With regenerate true, the new 30000 is used and saved.
                Assert.StartsWith("0|30|30000.00|", Row(Generate("GenerateSalary", true), "Asha Rao"));

                // A session with no keys has no LevelId.
                TestDb.Session();
                Assert.Equal("Not an authorized user", Generate("GenerateSalary", true));
            }
        }

        [Fact]
        public void AHalfDayIsPaidHalfAndAnEmployeeWithoutAgpShowsNoBasicWhileTheGrandTotalsKeepTheirColumns()
        {
            using (var db = new TestDb())
            {
                // Removing one afternoon punch leaves Asha a half day, while Ravi loses his AGP
                // head and gains a second LOP day.
                db.Exec(Month + "DELETE FROM checkinout WHERE Userid = '101' AND CheckTime = '2026-11-02 17:00:00'; DELETE FROM tblEmployeeEarnings WHERE EmployeeId = 2 AND SalaryHeadId = 3;"
                    + "INSERT INTO tblLOPStaff VALUES (2, '2026-11-13', 1);");
                TestDb.Session("LevelId", "1");
                string html = Generate("GenerateSalary", true);
                // Half a day of 39000 / 30 is 650, so deductions become 4680 + 200 + 650 = 5530
                // and net is 33470.
                Assert.Equal("0.5|29.5|20000.00|6000.00|26000.00|13000.00|39000.00|4680|200|0|650|5530|33470.00", Row(html, "Asha Rao"));
                // Without an AGP row, Ravi's BASIC and AGP cells show 0 and gross shows 4000, the
                // DA at 50 % of 8000. PF 1440 and ESI 210 are 12 % and 1.75 % of 12000, and two
                // LOP days are 4000 / 30 × 2 = 267.
                Assert.Equal("2|28|0|0|0.00|4000.00|4000.00|1440|0|210|267|1917|2083.00", Row(html, "Ravi Kumar"));
                // BASIC 20000 and basic pay 26000 come from Asha alone, while DA 17000 is 13000 +
                // 4000.
                Assert.Equal("20000.00|6000.00|26000.00|17000.00|43000.00|6120.00|200.00|210.00|917.00|7447.00|35553.00", Row(html, "Grand Total", 1, 11));

                // the older variants: percentage heads of basic alone, slab deductions only for heads an employee has, the month's own days
                foreach (string variant in new[] { "GenerateSalary_Old", "GenerateSalary_WithoutAGP" })
                    Assert.Equal("0.5|29.5|20000.00|6000.00|10000.00|36000.00|0|0|0|600|600|35400.00", Row(Generate(variant, true), "Asha Rao", 5, 12));

                // The older variants refuse in the same way when LevelId is missing.
                TestDb.Session();
                foreach (string variant in new[] { "GenerateSalary_Old", "GenerateSalary_WithoutAGP" })
                    Assert.Equal("Not an authorized user", Generate(variant, true));
            }
        }

        [Fact]
        public void TheMonthsOfAYearAndTheEmployeesOfADepartmentAndTypeFillIn()
        {
            using (var db = new TestDb())
            {
                db.Exec(Month);
                // For 2025 the method answers all twelve month names in order.
                var months = (object[])TestDb.Ajax(typeof(Employee_SalaryStatement), "FillMonthsByYear", 2025)["value"];
                Assert.Equal(new object[] { "January", "December" }, new[] { months[0], months[11] });
                // A year after the current one has no months.
                Assert.Empty((object[])TestDb.Ajax(typeof(Employee_SalaryStatement), "FillMonthsByYear", System.DateTime.UtcNow.Year + 1)["value"]);

                // FillEmployees answers a serialized DataSet, read through Tables and then Rows,
                // and type N in department 1 matches Ravi alone.
                var tables = (object[])((System.Collections.Generic.Dictionary<string, object>)TestDb.Ajax(typeof(Employee_SalaryStatement), "FillEmployees", "N", 1)["value"])["Tables"];
                var rows = (object[])((System.Collections.Generic.Dictionary<string, object>)tables[0])["Rows"];
                Assert.Equal("Ravi Kumar", Assert.Single(rows.Cast<System.Collections.Generic.Dictionary<string, object>>())["EmployeeName"]);
            }
        }
    }
}
