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
    /// <summary>
    /// Holds one subject result for a term, as a name, a term label and a float score.
    /// </summary>
    public class SubjectResult
    {
        public string subname;
        public string term;
        public float Result;
        public SubjectResult(string subname, string term, float Result)
        {
            this.Result = Result;
            this.term = term;
            this.subname = subname;
        }
    }
    public class StudentResult
    {
        public string StudentName;
        public string studentSerial;
        public float MidTermResult;
        public float EndTermResul;
    }
}
