using System;
using System.Data.SqlClient;
using Registration_System_class;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The start of a term on the fresh sample database that run.sh serves, done once for the database
    /// tests through the library as its users would: the college manager claims the seeded account and
    /// adds the first lecturers and office manager, the office manager adds the first employee and places
    /// the lecture table, the employee adds the first student. Each new account is claimed and logs in.
    /// </summary>
    public class Campus
    {
        public const string Password = "secret";
        public static readonly string Connection = Environment.GetEnvironmentVariable("REGISTRATION_CONNECTION");

        public readonly bool ManagerClaimed;
        public readonly CollegeManger Manager;
        public readonly string FirstDoctor, SecondDoctor, FirstOfficeManager, FirstEmployee, FirstStudent;
        public readonly Doctor Doctor1, Doctor2;
        public readonly Reg_Office_Manager Office;
        public readonly Employee Clerk;
        public readonly bool ClashingTablePlaced, TablePlaced;

        public Campus()
        {
            ManagerClaimed = new Person(NewConnection()).CreateAccount("Col00001", "manager", Password, "manager@college.example");
            Manager = (CollegeManger)Login("manager");

            FirstDoctor = Manager.AddDoctor("Omar Saleh", "CS", new DateTime(1975, 3, 2), "901", "0599111111", "Ramallah", "R2", "PhD", "Teaches programming");
            SecondDoctor = Manager.AddDoctor("Lina Aziz", "MA", "902", "0599222222", "Nablus", "R2", "MSc");
            Doctor1 = (Doctor)Claim(FirstDoctor, "doctor1");
            Doctor2 = (Doctor)Claim(SecondDoctor, "doctor2");
            FirstOfficeManager = Manager.AddReg_Office_Manger("Huda Nasser", new DateTime(1980, 7, 9), "903", "0599333333", "Hebron", "R1");
            Office = (Reg_Office_Manager)Claim(FirstOfficeManager, "office");

            FirstEmployee = Office.addEmployee("Sami Khalil", new DateTime(1990, 1, 15), "904", "0599444444", "Jenin", "R1");
            Clerk = (Employee)Claim(FirstEmployee, "clerk");
            FirstStudent = Clerk.AddStudent("Rami Odeh", "CS");

            Table clashing = new Table();
            AddLecture(clashing, "CS101", "R101", DayOfWeek.Monday, HoureCounter.AM_9, HoureCounter.AM_11, Doctor1);
            AddLecture(clashing, "PH101", "R101", DayOfWeek.Monday, HoureCounter.AM_10, HoureCounter.PM_12, Doctor2);
            ClashingTablePlaced = Office.PlaceNewLecTable(clashing);

            Table table = new Table();
            AddLecture(table, "CS101", "R101", DayOfWeek.Monday, HoureCounter.AM_9, HoureCounter.AM_11, Doctor1);
            AddLecture(table, "MA101", "L301", DayOfWeek.Monday, HoureCounter.AM_10, HoureCounter.PM_12, Doctor2);
            AddLecture(table, "CS102", "R101", DayOfWeek.Tuesday, HoureCounter.AM_9, HoureCounter.AM_11, Doctor1);
            AddLecture(table, "CS201", "R102", DayOfWeek.Wednesday, HoureCounter.PM_1, HoureCounter.PM_3, Doctor1);
            AddLecture(table, "PH101", "R102", DayOfWeek.Thursday, HoureCounter.AM_9, HoureCounter.AM_10, Doctor2);
            AddLecture(table, "EN101", "R102", DayOfWeek.Thursday, HoureCounter.AM_11, HoureCounter.PM_12, Doctor2);
            TablePlaced = Office.PlaceNewLecTable(table);
        }

        public static SqlConnection NewConnection() { return new SqlConnection(Connection); }

        public static Person Login(string username)
        {
            PersonType type;
            return new Person(NewConnection()).loginfun(Password, username, out type);
        }

        /// <summary>Claims a new account with the user name given and logs it in.</summary>
        public static Person Claim(string serial, string username)
        {
            Assert.True(new Person(NewConnection()).CreateAccount(serial, username, Password, username + "@college.example"));
            return Login(username);
        }

        public static void AddLecture(Table table, string subject, string room, DayOfWeek day, HoureCounter start, HoureCounter end, Doctor doctor)
        {
            SqlConnection connection = NewConnection();
            table.Add(new Subject(connection, subject), new Location(connection, room), new MyTimeLec(day, start, end), doctor);
        }

        /// <summary>A new student of the department given, claimed and logged in.</summary>
        public Student NewStudent(string name, string username)
        {
            return (Student)Claim(Clerk.AddStudent(name, "CS"), username);
        }
    }

    [CollectionDefinition("database")]
    public class DatabaseCollection : ICollectionFixture<Campus> { }
}
