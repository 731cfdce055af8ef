/*
 * Holds a role's serial, name and description, plus two lists that the constructor creates empty,
 * so neither is null on a new object.
 */
using System.Collections;
using System.Data.SqlClient;

namespace Registration_System_class
{
    public class EmployeeRole
    {
        public string RoleSerial;
        public string RoleName;
        public string Description;
        public ArrayList Department;
        public ArrayList Departmentname;
        public EmployeeRole()
        {
            this.Department = new ArrayList();
            this.Departmentname = new ArrayList();
        }
    }
}
