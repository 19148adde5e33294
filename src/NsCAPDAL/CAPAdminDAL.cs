using System.Data;

namespace NsCAPDAL
{
    // Data access of the administration tables (departments, designations, ...).
    public class CAPAdminDAL
    {
        // Designations with their type (T teaching, N non-teaching); 0 = all of them.
        public DataTable GetDesignations(int designationId)
        {
            return CAPDatabase.Table("SELECT DesignationId, Designation, DesignationType FROM tblDesignations WHERE @id = 0 OR DesignationId = @id ORDER BY Designation",
                "@id", designationId);
        }
    }
}
