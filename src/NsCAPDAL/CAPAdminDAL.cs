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

        // Designations of one type (T teaching, N non-teaching; any other letter: all of them).
        public DataTable GetDesignations(char designationType)
        {
            return CAPDatabase.Table("SELECT DesignationId, Designation, DesignationType FROM tblDesignations WHERE @type NOT IN ('T', 'N') OR DesignationType = @type ORDER BY Designation",
                "@type", designationType.ToString());
        }

        // The screen whose link page, stored encrypted, is this one.
        public DataTable GetScreenDetailsByLinkPage(string linkPage)
        {
            return CAPDatabase.Table("SELECT ScreenId, ScreenName, LinkPage FROM tblScreens WHERE LinkPage = @link", "@link", linkPage);
        }

        // Creates (mode I, when no designation has that name) or renames (U) a designation of type T or N; "" when done, else the error.
        public string InsertUpdateDesignation(char mode, int designationId, string designation, char designationType, short hierarchy, char p6)
        {
            try
            {
                if (designation.Trim() == "")
                    return "";
                if (mode == 'I')
                    CAPDatabase.Execute("INSERT INTO tblDesignations (Designation, DesignationType, Hierarchy) SELECT @name, @type, @hierarchy WHERE NOT EXISTS (SELECT 1 FROM tblDesignations WHERE Designation = @name)",
                        "@name", designation, "@type", designationType.ToString(), "@hierarchy", hierarchy);
                else
                    CAPDatabase.Execute("UPDATE tblDesignations SET Designation = @name, DesignationType = @type WHERE DesignationId = @id",
                        "@name", designation, "@type", designationType.ToString(), "@id", designationId);
                return "";
            }
            catch (System.Exception ex)
            {
                return ex.Message;
            }
        }

        // The caste categories (casteid, castename).
        public DataTable GetCastes()
        {
            return GetCastes(0);
        }

        // The sub-castes of a category (casteid, castename); 0 = the categories.
        public DataTable GetCastes(short parentCasteId)
        {
            return CAPDatabase.Table("SELECT CasteId AS casteid, CasteName AS castename FROM tblCastes WHERE ParentCasteId = @parent ORDER BY CasteName",
                "@parent", parentCasteId);
        }
    }
}
