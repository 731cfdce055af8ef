/*
 * Checks account handling against the shared Campus fixture of the "database" collection: claiming
 * the seeded manager serial, login returning a subclass per person type, changing a login, and
 * mailing a forgotten password. xUnit runs tests in one collection one at a time, but they share
 * the database, so each test creates students under its own usernames. Campus supplies
 * connections, the common password, and helpers that log in and add students.
 */
using System;
using System.IO;
using System.Linq;
using Registration_System_class;
using Xunit;

namespace Tests
{
    [Collection("database")]
    public class AccountTests
    {
        readonly Campus campus;
        public AccountTests(Campus campus) { this.campus = campus; }

        [Fact]
        public void TheSeededManagerAccountIsClaimedOnce()
        {
            // The fixture has already claimed Col00001. A second claim of that serial under
            // another username must fail, while the original login keeps working.
            Assert.True(campus.ManagerClaimed);
            Assert.False(new Person(Campus.NewConnection()).CreateAccount("Col00001", "intruder", "x", "x@college.example"));
            Assert.NotNull(Campus.Login("manager"));
        }

        [Fact]
        public void LoginGivesEachPersonTypeItsOwnClass()
        {
            PersonType type;
            Person manager = new Person(Campus.NewConnection()).loginfun(Campus.Password, "manager", out type);
            Assert.IsType<CollegeManger>(manager);
            Assert.Equal(PersonType.CollegeManger, type);
            Assert.Equal("Nadia Haddad", manager.getname);
            Assert.Equal(new DateTime(1970, 5, 4), manager.getdateofbirth);

            Assert.Equal(PersonType.Doctor, Assert.IsType<Doctor>(Campus.Login("doctor1")).GetPersonType);
            Assert.Equal(PersonType.Reg_Office_Manger, Assert.IsType<Reg_Office_Manager>(Campus.Login("office")).GetPersonType);
            Assert.Equal(PersonType.Employee, Assert.IsType<Employee>(Campus.Login("clerk")).GetPersonType);
            campus.NewStudent("Yara Mansour", "yara");
            Person student = new Person(Campus.NewConnection()).loginfun(Campus.Password, "yara", out type);
            Assert.IsType<Student>(student);
            Assert.Equal(PersonType.Student, type);

            // A wrong password gives null rather than an exception.
            Assert.Null(new Person(Campus.NewConnection()).loginfun("wrong", "manager", out type));
        }

        [Fact]
        public void ModifyAccountChangesTheLogin()
        {
            Person student = campus.NewStudent("Karim Said", "karim");
            Assert.True(student.modifyaccount("karim2", "newsecret", "karim2@college.example"));
            PersonType type;
            Person again = new Person(Campus.NewConnection()).loginfun("newsecret", "karim2", out type);
            // The serial is unchanged after modifyaccount, so the same person logs in under the
            // new username and password, and the old username no longer logs in.
            Assert.Equal(student.getserial, again.getserial);
            Assert.Equal("karim2@college.example", again.getemail);
            Assert.Null(Campus.Login("karim"));
        }

        [Fact]
        public void ForgottenPasswordIsMailedToTheAccount()
        {
            Person student = campus.NewStudent("Maya Haddad", "maya");
            Person person = new Person(Campus.NewConnection());
            Assert.True(person.forgetPassword(student.getserial, "maya"));
            // REGISTRATION_MAILBOX must name a folder whose "new" subfolder receives mails as
            // files. The test needs one file addressed to maya that contains the password in plain
            // text.
            string mailbox = Path.Combine(Environment.GetEnvironmentVariable("REGISTRATION_MAILBOX"), "new");
            Assert.Contains(Directory.GetFiles(mailbox).Select(File.ReadAllText),
                mail => mail.Contains("To: maya@college.example") && mail.Contains("your password is " + Campus.Password));
            // A username that does not belong to the serial makes forgetPassword return false.
            Assert.False(person.forgetPassword(student.getserial, "nobody"));
        }
    }
}
