using System.Data;

namespace NsCAPDAL
{
    // Data access of the employee tables (staff, payroll, leaves, attendance).
    public class CAPEmpDAL
    {
        // The employee with this code: Tables[0] holds its row, empty when there is none.
        public DataSet GetEmployeeDetails(string employeeCode)
        {
            return CAPDatabase.Query("SELECT EmployeeId, EmployeeCode, EmployeeName, DepartmentId, DesignationId, strftime('%d/%m/%Y', DOJ) AS DOJ FROM tblEmployees WHERE EmployeeCode = @code",
                "@code", employeeCode);
        }

        // The saved payslips of one designation for "MM/yyyy": staff, earnings and deductions.
        public DataSet GeneratePaySlip(int designationId, string monthYear)
        {
            string[] parts = monthYear.Split('/');
            const string slips = " FROM tblPaySlips p JOIN tblEmployees e ON e.EmployeeId = p.EmployeeId WHERE e.DesignationId = @desig AND p.PayMonth = @month AND p.PayYear = @year";
            const string lines = "SELECT s.EmployeeId, d.HeadName, d.Amount FROM tblPaySlipDetails d JOIN (SELECT p.PaySlipId, p.EmployeeId" + slips + ") s ON s.PaySlipId = d.PaySlipId WHERE d.Type = ";
            return CAPDatabase.Query(
                "SELECT e.EmployeeId, e.EmployeeCode, e.EmployeeName, strftime('%d/%m/%Y', e.DOJ) AS DOJ" + slips + " ORDER BY e.EmployeeCode;"
                + lines + "'E' ORDER BY d.SeqNo;" + lines + "'D' ORDER BY d.SeqNo;",
                "@desig", designationId, "@month", int.Parse(parts[0]), "@year", int.Parse(parts[1]));
        }
    }
}
