/*
 * Walks one term through the registration library, role by role. Each account is claimed with a
 * serial made by the role before it, and then adds the next role, places a two-lecture timetable,
 * registers a student, records marks and reads results. Every Person, Subject and Location gets
 * its own SqlConnection built from the one connection string, which Main sets first. Every account
 * uses the password "secret".
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data.SqlClient;
using Registration_System_class;

namespace Example
{
    /// <summary>
    /// One pass through a term on the sample database: accounts, staff, timetable, registration and marks.
    /// The connection string is the first argument, or "Registration" in Example.exe.config.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Set once by Main before any Claim or Login; each new Person opens its own SqlConnection
        /// from it.
        /// </summary>
        static string connection;

        static Person Login(string username)
        {
            PersonType type;
            // loginfun returns the subclass matching the account's type, which the casts in Main
            // rely on. The name is read at once, so the account must already exist with password
            // "secret".
            Person person = new Person(new SqlConnection(connection)).loginfun("secret", username, out type);
            Console.WriteLine("{0} logs in as {1} ({2})", username, person.getname, type);
            return person;
        }

        static Person Claim(string serial, string username)
        {
            // The success flag is only printed and Login runs either way. So if this serial was
            // already claimed with the same username and password, the walk still goes on.
            bool claimed = new Person(new SqlConnection(connection)).CreateAccount(serial, username, "secret", username + "@college.example");
            Console.WriteLine("{0} claims account {1}: {2}", username, serial, claimed);
            return Login(username);
        }

        static void Main(string[] args)
        {
            connection = args.Length > 0 ? args[0] : ConfigurationManager.ConnectionStrings["Registration"].ConnectionString;

            CollegeManger manager = (CollegeManger)Claim("Col00001", "manager");
            string lecturerSerial = manager.AddDoctor("Omar Saleh", "CS", new DateTime(1975, 3, 2), "901", "0599111111", "Ramallah", "R2", "PhD", "Teaches programming");
            string officeSerial = manager.AddReg_Office_Manger("Huda Nasser", "903", "0599333333", "Hebron", "R1");
            Console.WriteLine("The college manager adds lecturer {0} and registration-office manager {1}", lecturerSerial, officeSerial);

            Reg_Office_Manager office = (Reg_Office_Manager)Claim(officeSerial, "office");
            string employeeSerial = office.addEmployee("Sami Khalil", "0599444444", "Jenin", "R1");
            Console.WriteLine("The office manager adds employee {0}", employeeSerial);

            Doctor lecturer = (Doctor)Claim(lecturerSerial, "omar");
            SqlConnection catalogue = new SqlConnection(connection);
            Table table = new Table();
            // Subject and room are looked up by serial through the shared catalogue connection,
            // then paired with a day and hour range (Monday, 9 to 11 AM) and the lecturer.
            table.Add(new Subject(catalogue, "CS101"), new Location(catalogue, "R101"), new MyTimeLec(DayOfWeek.Monday, HoureCounter.AM_9, HoureCounter.AM_11), lecturer);
            table.Add(new Subject(catalogue, "MA101"), new Location(catalogue, "L301"), new MyTimeLec(DayOfWeek.Tuesday, HoureCounter.AM_10, HoureCounter.PM_12), lecturer);
            Console.WriteLine("The office manager places the lecture table: {0}", office.PlaceNewLecTable(table));

            Employee employee = (Employee)Claim(employeeSerial, "sami");
            string studentSerial = employee.AddStudent("Rami Odeh", "CS");
            Console.WriteLine("The employee adds student {0}", studentSerial);

            Student student = (Student)Claim(studentSerial, "rami");
            Table offered = student.SubjectCanITake();
            foreach (SubjectLecture lecture in offered)
            {
                Console.WriteLine("  can take {0} {1}, {2} {3}-{4} in {5}", lecture.subInfo.GetSerial, lecture.subInfo.GetName,
                    lecture.date.MyDayOfWeek, lecture.date.Start, lecture.date.End, lecture.SubLocation.Serial);
            }
            Console.WriteLine("The student registers them: {0}", student.RegstNow(offered));

            lecturer = (Doctor)Login("omar");
            // The same StudentResult objects are filled with 25 and 60 and handed back to the
            // two-argument overload, so it receives the changed marks.
            ArrayList marks = lecturer.MarkRegisteration("CS101");
            foreach (StudentResult mark in marks)
            {
                mark.MidTermResult = 25;
                mark.EndTermResul = 60;
            }
            Console.WriteLine("The lecturer records CS101 marks for {0} student(s): {1}", marks.Count, lecturer.MarkRegisteration(marks, "CS101"));

            student = (Student)Login("rami");
            foreach (SubjectResult result in student.Result())
                Console.WriteLine("  result: {0}, term {1}: {2}", result.subname, result.term, result.Result);
        }
    }
}
