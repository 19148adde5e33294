using System.Data;

namespace NsCAPDAL
{
    // Data access of the administration tables (departments, designations, ...).
    public class CAPAdminDAL
    {
        // Departments; 0 = all of them.
        public DataTable GetDepartments(int departmentId)
        {
            return CAPDatabase.Table("SELECT DepartmentId, DepartmentName, DepartmentCode FROM tblDepartments WHERE @id = 0 OR DepartmentId = @id ORDER BY DepartmentName",
                "@id", departmentId);
        }

        // Designations with their type (T teaching, N non-teaching); 0 = all of them.
        public DataTable GetDesignations(int designationId)
        {
            return CAPDatabase.Table("SELECT DesignationId, Designation, DesignationType FROM tblDesignations WHERE @id = 0 OR DesignationId = @id ORDER BY Designation",
                "@id", designationId);
        }

        // Leave types; 0 = all of them.
        public DataTable GetLeaveTypes(int leaveTypeId)
        {
            return CAPDatabase.Table("SELECT LId, LName, LSName, LType, CheckEligibility FROM tblLeaveTypes WHERE @id = 0 OR LId = @id ORDER BY LId",
                "@id", leaveTypeId);
        }

        // The on and off duty times (HH:mm) of the first shift's first day.
        public DataTable GetStaffWorkingHours()
        {
            return CAPDatabase.Table("SELECT OnDutyTime, OffDutyTime FROM tblShifts ORDER BY ShiftId, DayId LIMIT 1");
        }
    }
}
