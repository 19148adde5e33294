/*
 * Checks that GeneratePayslip, given department 1, a month as month/year, its display title and a
 * designation, prints slips from tblPaySlips and tblPaySlipDetails for that month and designation
 * only.
 */
using Xunit;

namespace CAP.Tests
{
    public class PayslipTests
    {
        [Fact]
        public void GeneratePayslipPrintsEachEmployeeOfTheDesignationForTheMonth()
        {
            using (var db = new TestDb())
            {
                // E rows are earnings and D rows are deductions, so slip 1 gives a gross of 20000
                // + 5000 = 25000, a deduction of 1800 and a net of 23200.
                db.Exec(@"INSERT INTO tblDepartments VALUES (1, 'Computer Science', 'CSE');
                    INSERT INTO tblDesignations (DesignationId, Designation, DesignationType) VALUES (1, 'Lecturer', 'T'), (2, 'Clerk', 'N');
                    INSERT INTO tblEmployees (EmployeeId, EmployeeCode, EmployeeName, DepartmentId, DesignationId, DOJ) VALUES (1, 'E001', 'Asha Rao', 1, 1, '2020-06-15'), (2, 'E002', 'Ravi Kumar', 1, 2, '2021-01-04');
                    INSERT INTO tblPaySlips (PaySlipId, PayMonth, PayYear, EmployeeId) VALUES (1, 1, 2026, 1), (2, 1, 2026, 2), (3, 2, 2026, 1);
                    INSERT INTO tblPaySlipDetails VALUES (1, 'basic', 20000, 'E', 1), (1, 'hra', 5000, 'E', 2), (1, 'p.f', 1800, 'D', 1),
                        (2, 'basic', 9000, 'E', 1), (3, 'basic', 21000, 'E', 1);");

                var answer = TestDb.Ajax(typeof(Payslip), "GeneratePayslip", 1, "01/2026", "January 2026", "Lecturer");

                string html = (string)answer["value"];
                Assert.Null(answer["error"]);
                Assert.Contains("Asha Rao", html);
                Assert.Contains("15/06/2020", html);
                Assert.Contains("25000.00", html);   // gross
                Assert.Contains("1800.00", html);    // total deduction
                Assert.Contains("23200.00", html);   // net
                // Slip 2 belongs to the Clerk and slip 3 to another month, so neither may be
                // printed.
                Assert.DoesNotContain("Ravi Kumar", html);
                Assert.DoesNotContain("21000", html);
            }
        }
    }
}
