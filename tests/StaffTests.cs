/*
 * Exercises the staff side of the library against the shared Campus fixture: the college manager
 * adds and edits lecturers and office managers, the office manager adds employees, replaces role
 * permissions and records late students, and an employee adds students. Each test starts from the
 * accounts Campus created. It then claims and logs in new accounts to read back what was stored.
 * One Campus and one database are shared by this class and TeachingTests, so rows a test adds stay
 * for later tests. The exact lists asserted here hold only while no other test adds rows of that
 * kind.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Linq;
using Registration_System_class;
using Xunit;

namespace Tests
{
    [Collection("database")]
    public class StaffTests
    {
        readonly Campus campus;
        public StaffTests(Campus campus) { this.campus = campus; }

        /// <summary>
        /// Maps an ArrayList of Actorinfo from the listing methods to their serials, keeping the
        /// order the library returned them in.
        /// </summary>
        static string[] Serials(ArrayList actors) { return actors.Cast<Actorinfo>().Select(a => a.Actorserial).ToArray(); }

        [Fact]
        public void TheFirstSerialOfEachKindIsNumbered00001()
        {
            // These values hold only because the fixture added these accounts first to a fresh
            // database. The student serial puts the current two-digit year between the S and the
            // counter.
            Assert.Equal("Pro00001", campus.FirstDoctor);
            Assert.Equal("Pro00002", campus.SecondDoctor);
            Assert.Equal("Erg00001", campus.FirstOfficeManager);
            Assert.Equal("EMP00001", campus.FirstEmployee);
            Assert.Equal("S" + DateTime.Now.ToString("yy") + "00001", campus.FirstStudent);
        }

        [Fact]
        public void ManagerAddsLecturersWithAndWithoutDateOfBirth()
        {
            Doctor first = Assert.IsType<Doctor>(Campus.Login("doctor1"));
            Assert.Equal(new object[] { "Omar Saleh", "CS", "PhD", "Teaches programming", new DateTime(1975, 3, 2) },
                new object[] { first.getname, first.GetDepartment, first.GetScientificdegree, first.GetDescription, first.getdateofbirth });
            Doctor second = Assert.IsType<Doctor>(Campus.Login("doctor2"));
            // The second lecturer came from the AddDoctor overload with no date of birth or
            // description. It is expected to read back an empty description and a birth date of
            // today, compared by Date so that the time part is ignored.
            Assert.Equal(new object[] { "MA", "MSc", "", DateTime.Today },
                new object[] { second.GetDepartment, second.GetScientificdegree, second.GetDescription, second.getdateofbirth.Date });
            Assert.Contains(campus.SecondDoctor, Serials(Doctor.Doctors(Campus.NewConnection())));
        }

        [Fact]
        public void ManagerEditsALecturer()
        {
            // This shorter overload takes only name, department, phone and address. The edit below
            // then sets the ID, role serial, degree and description that it left out.
            string serial = campus.Manager.AddDoctor("Ali Zayed", "CS", "0599555555", "Jericho");
            Campus.Claim(serial, "doctor3");
            Assert.True(campus.Manager.ModefiyDoctorInfo(serial, "Ali Zayed Jr", "905", "0599666666", "Tulkarm", "R2", "PhD", "Databases"));
            Doctor doctor = (Doctor)Campus.Login("doctor3");
            Assert.Equal(new[] { "Ali Zayed Jr", "905", "0599666666", "Tulkarm", "R2", "PhD", "Databases" },
                new[] { doctor.getname, doctor.getid, doctor.getphone, doctor.getaddress, doctor.getroleserial, doctor.GetScientificdegree, doctor.GetDescription });
        }

        [Fact]
        public void ManagerAddsAndEditsAnOfficeManager()
        {
            string serial = campus.Manager.AddReg_Office_Manger("Rana Daoud");
            Assert.IsType<Reg_Office_Manager>(Campus.Claim(serial, "office2"));
            Assert.True(campus.Manager.ModefiyReg_Office_MangerInfo(serial, "Rana Daoud Issa", "906", "0599777777", "Gaza", "R1"));
            Person edited = Campus.Login("office2");
            Assert.Equal(new[] { "Rana Daoud Issa", "0599777777", "R1" }, new[] { edited.getname, edited.getphone, edited.getroleserial });
            // Expects exactly the fixture's office manager and then this one, in that order.
            Assert.Equal(new[] { campus.FirstOfficeManager, serial }, Serials(Reg_Office_Manager.RegistOfficeMangers(Campus.NewConnection())));
        }

        [Fact]
        public void OfficeManagerAddsAndEditsAnEmployee()
        {
            string serial = campus.Office.addEmployee("Dina Fares", "0599888888", "Bethlehem", "R2");
            Assert.StartsWith("EMP", serial);
            Employee employee = Assert.IsType<Employee>(Campus.Claim(serial, "clerk2"));
            Assert.Equal("Advisor", employee.myrole.RoleName);
            Assert.True(campus.Office.ModefiyEmployeeInfo(serial, "Dina Fares Odeh", "907", "0599999999", "Qalqilya", "R2"));
            Assert.Equal("Dina Fares Odeh", Campus.Login("clerk2").getname);
            Assert.Contains(serial, Serials(Employee.Employees(Campus.NewConnection())));
        }

        [Fact]
        public void OfficeManagerReadsAndReplacesThePermissions()
        {
            ArrayList before = campus.Office.EmployeePermission();
            // Describe sorts each role's departments, so the comparison does not depend on the
            // order in which the database returns them.
            Assert.Equal(new[] { "R1:CS,MA", "R2:CS" }, Describe(before));

            EmployeeRole advisor = new EmployeeRole();
            advisor.RoleSerial = "R2";
            advisor.Department.Add("CS");
            advisor.Department.Add("MA");
            // Saving a list that holds only R2 removes R1 entirely, so the setter replaces the
            // whole permission set instead of merging into it.
            campus.Office.EmployeePermission(new ArrayList { advisor });
            Assert.Equal(new[] { "R2:CS,MA" }, Describe(campus.Office.EmployeePermission()));

            // Puts back the list read first, so later tests sharing the database still see R1 with
            // CS and MA, and R2 with CS.
            campus.Office.EmployeePermission(before);
            Assert.Equal(new[] { "R1:CS,MA", "R2:CS" }, Describe(campus.Office.EmployeePermission()));

            // With CS now listed twice for R2, the setter is expected to throw SqlException and
            // leave the stored permissions as they were, which the next assertion checks.
            advisor.Department.Add("CS");
            Assert.Throws<SqlException>(() => campus.Office.EmployeePermission(new ArrayList { advisor }));
            Assert.Equal(new[] { "R1:CS,MA", "R2:CS" }, Describe(campus.Office.EmployeePermission()));
        }

        static string[] Describe(ArrayList roles)
        {
            return roles.Cast<EmployeeRole>().Select(r => r.RoleSerial + ":" + string.Join(",", r.Department.Cast<string>().OrderBy(d => d))).ToArray();
        }

        [Fact]
        public void OfficeManagerRecordsALateStudent()
        {
            Student student = campus.NewStudent("Tamer Nabil", "tamer");
            // This is re-read on each call, because the list is expected to change after
            // LateRegisteration.
            Func<string[]> late = () => campus.Office.LateStudents().Cast<latestudent>().Select(s => s.serial).ToArray();
            Assert.Contains(student.getserial, late());
            Assert.False(student.Late);

            // Recording the late registration takes the student off the late list. The Late flag
            // is then read through a fresh login, not from the student object held here.
            campus.Office.LateRegisteration(student.getserial);
            Assert.DoesNotContain(student.getserial, late());
            Assert.True(((Student)Campus.Login("tamer")).Late);
        }

        [Fact]
        public void EmployeeHoldsItsRoleAndAddsAndEditsStudents()
        {
            EmployeeRole role = campus.Clerk.myrole;
            // The clerk got role R1 when the office manager added it in Campus. The role's name,
            // departments and department names are expected to match the seeded database.
            Assert.Equal(new[] { "R1", "Registrar" }, new[] { role.RoleSerial, role.RoleName });
            Assert.Equal(new[] { "CS", "MA" }, role.Department.Cast<string>().OrderBy(d => d));
            Assert.Equal(new[] { "Computer Science", "Mathematics" }, role.Departmentname.Cast<string>().OrderBy(d => d));

            string serial = campus.Clerk.AddStudent("Lama Aziz", "MA", new DateTime(2005, 2, 20), "908", "0598111111", "Jenin", "R1");
            Student student = Assert.IsType<Student>(Campus.Claim(serial, "lama"));
            // A student added through the fuller overload is expected to start at level Under36
            // with the given department and birth date.
            Assert.Equal(new object[] { "MA", StudentLevel.Under36, new DateTime(2005, 2, 20) },
                new object[] { student.Department, student.studentlevel, student.getdateofbirth });

            Assert.True(campus.Clerk.ModefiyStudentInfo(serial, "Lama Aziz Khoury", "908", "0598222222", "Jenin", "R1"));
            Assert.Equal("Lama Aziz Khoury", Campus.Login("lama").getname);
            Assert.Contains(serial, Serials(Student.Students(Campus.NewConnection())));
        }
    }
}
