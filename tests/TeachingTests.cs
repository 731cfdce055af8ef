/*
 * Tests lecture timetables, registration and marks against the shared Campus fixture and the
 * seeded catalogue of subjects, rooms and groups. The fixture's clashing table was refused and its
 * second table placed. UpdateLecTable here then changes that placed table, so CS201, EN101 and
 * AR101 read differently depending on whether UpdateMovesDropsAndAddsLectures has run. Students
 * come from campus.NewStudent and pick lectures from what SubjectCanITake offers. Lecturers record
 * marks, which move a lecture from the student's table into its results. All tests share one
 * database, so each registration stays for the tests that follow.
 */
using System;
using System.Collections;
using System.Linq;
using Registration_System_class;
using Xunit;

namespace Tests
{
    [Collection("database")]
    public class TeachingTests
    {
        readonly Campus campus;
        public TeachingTests(Campus campus) { this.campus = campus; }

        static string Describe(SubjectLecture lecture)
        {
            // Joins subject serial, day, start and end hours, room serial and doctor serial with
            // spaces, so a whole lecture is compared as one string. When the doctor serial is
            // empty, the string ends in a space.
            return string.Join(" ", lecture.subInfo.GetSerial, lecture.date.MyDayOfWeek, lecture.date.Start, lecture.date.End,
                lecture.SubLocation.Serial, lecture.DoctorSerial);
        }

        /// <summary>The student's choice of lectures among those it can take.</summary>
        static Table Choose(Student student, params string[] subjects)
        {
            // The chosen table is filled from the offered one, so each entry carries the time,
            // room and lecturer that the database holds for that subject.
            Table offered = student.SubjectCanITake(), chosen = new Table();
            foreach (string subject in subjects) chosen.Add(offered.RetreiveSubjectlect(subject));
            return chosen;
        }

        [Fact]
        public void TheTimetableIsPlacedOnceAndReadBack()
        {
            // The fixture's first table put CS101 and PH101 in R101 on Monday at overlapping
            // hours, and placing it was refused, while the second table was accepted. Once a table
            // is in place, a further placement is refused even though it has no clash.
            Assert.False(campus.ClashingTablePlaced);
            Assert.True(campus.TablePlaced);
            Table another = new Table();
            Campus.AddLecture(another, "AR101", "R101", DayOfWeek.Sunday, HoureCounter.AM_9, HoureCounter.AM_10, campus.Doctor1);
            Reg_Office_Manager office = (Reg_Office_Manager)Campus.Login("office");
            Assert.False(office.PlaceNewLecTable(another));

            SubjectLecture lecture = office.Getcurrenttable.RetreiveSubjectlect("CS101");
            Assert.Equal("CS101 Monday AM_9 AM_11 R101 Pro00001", Describe(lecture));
            Assert.Equal("Programming 1", lecture.subInfo.GetName);
        }

        [Fact]
        public void UpdateMovesDropsAndAddsLectures()
        {
            Table table = new Table();
            // Copies the placed table without CS201 and EN101. It then adds CS201 back at a new
            // day, room and lecturer and adds AR101, so one update must move one lecture, drop one
            // and add one.
            foreach (SubjectLecture lecture in campus.Office.Getcurrenttable)
            {
                if (lecture.subInfo.GetSerial != "CS201" && lecture.subInfo.GetSerial != "EN101") table.Add(lecture);
            }
            Campus.AddLecture(table, "CS201", "R101", DayOfWeek.Sunday, HoureCounter.PM_2, HoureCounter.PM_4, campus.Doctor2);
            Campus.AddLecture(table, "AR101", "R102", DayOfWeek.Thursday, HoureCounter.PM_1, HoureCounter.PM_2, campus.Doctor2);
            Assert.True(campus.Office.UpdateLecTable(table));

            QuareTable saved = campus.Office.Getcurrenttable;
            Assert.Equal("CS201 Sunday PM_2 PM_4 R101 Pro00002", Describe(saved.RetreiveSubjectlect("CS201")));
            Assert.Equal("AR101 Thursday PM_1 PM_2 R102 Pro00002", Describe(saved.RetreiveSubjectlect("AR101")));
            Assert.Null(saved.RetreiveSubjectlect("EN101"));
            Assert.Equal("CS101 Monday AM_9 AM_11 R101 Pro00001", Describe(saved.RetreiveSubjectlect("CS101")));
        }

        [Fact]
        public void LecturerSeesItsTableAndRecordsMarks()
        {
            Student student = campus.NewStudent("Nour Salem", "nour");
            Student other = campus.NewStudent("Adam Kassem", "adam");
            // Nour registers for CS101 alone. Adam registers for nothing, so his results later
            // read back as null rather than an empty list.
            Assert.True(student.RegstNow(Choose(student, "CS101")));

            Doctor doctor = (Doctor)Campus.Login("doctor1");
            Assert.Equal("CS101 Monday AM_9 AM_11 R101 Pro00001", Describe(doctor.GetLecTable.RetreiveSubjectlect("CS101")));
            Assert.Null(doctor.GetLecTable.RetreiveSubjectlect("MA101"));
            // Lists the students registered in CS101. Asking for MA101, which doctor1 does not
            // teach, throws.
            ArrayList enrolled = doctor.MarkRegisteration("CS101");
            StudentResult mark = enrolled.Cast<StudentResult>().Single(s => s.studentSerial == student.getserial);
            Assert.Equal("Nour Salem", mark.StudentName);
            Assert.Throws<Exception>(() => doctor.MarkRegisteration("MA101"));

            // A mid-term of 20 plus an end-term of 55 gives the 75 read back below, both as the
            // subject result and as StudentSum.
            mark.MidTermResult = 20;
            mark.EndTermResul = 55;
            // Adam is not registered in CS101. The save is still expected to succeed and to give
            // Adam no result.
            StudentResult stranger = new StudentResult();
            stranger.studentSerial = other.getserial;
            stranger.MidTermResult = 30;
            Assert.True(doctor.MarkRegisteration(new ArrayList { mark, stranger }, "CS101"));

            Student graded = (Student)Campus.Login("nour");
            SubjectResult result = (SubjectResult)Assert.Single(graded.Result());
            Assert.Equal(new object[] { "Programming 1", "1", 75F, 75F }, new object[] { result.subname, result.term, result.Result, graded.StudentSum });
            // After the marks are saved, CS101 is gone from Nour's table and from the lecturer's
            // list of enrolled students.
            Assert.Equal(0, graded.GetMyTable.TableSubjectCount);
            Assert.DoesNotContain(student.getserial, doctor.MarkRegisteration("CS101").Cast<StudentResult>().Select(s => s.studentSerial));
            Assert.Null(((Student)Campus.Login("adam")).Result());

            Table offered = graded.SubjectCanITake();
            // Once CS101 is passed, CS102 becomes available to this student and CS101 is no longer
            // offered.
            Assert.True(offered.Contains("CS102"));
            Assert.False(offered.Contains("CS101"));
            Assert.Contains(campus.FirstDoctor, Doctor.Doctors(Campus.NewConnection()).Cast<Actorinfo>().Select(a => a.Actorserial));
        }

        [Fact]
        public void StudentSeesItsProfileAndTheLecturesItCanTake()
        {
            Student student = campus.NewStudent("Hala Yousef", "hala");
            // A new student starts at level Under36, not late, in term "1" of an autumn term that
            // begins on the stored start date, with no results.
            Assert.Equal(new object[] { StudentLevel.Under36, false, "1", new DateTime(2026, 9, 1), TermType.autom, null },
                new object[] { student.studentlevel, student.Late, student.CurrentTerm, student.TermStratDate, student.termtype, student.Result() });

            Table offered = student.SubjectCanITake();
            Assert.True(offered.Contains("MA101"));
            // CS102 and CS201 are not offered to a student who has passed nothing. The catalogue
            // test below shows CS101 as CS102's prerequisite.
            Assert.False(offered.Contains("CS102"));
            Assert.False(offered.Contains("CS201"));
            SubjectLecture lecture = offered.RetreiveSubjectlect("CS101");
            // Lectures offered to a student carry no doctor serial, so Describe ends in a space,
            // which Trim removes.
            Assert.Equal("CS101 Monday AM_9 AM_11 R101", Describe(lecture).Trim());
            Assert.Equal(LocationType.Calss, lecture.SubLocation.Type);
            Assert.Equal(3F, lecture.subInfo.GetCreatedHoure);
            Assert.Contains(student.getserial, Student.Students(Campus.NewConnection()).Cast<Actorinfo>().Select(a => a.Actorserial));
        }

        [Fact]
        public void StudentRegistersAndChangesItsLectures()
        {
            Student physicsOnly = campus.NewStudent("Rana Haddad", "rana");
            Assert.True(physicsOnly.RegstNow(Choose(physicsOnly, "PH101")));
            Student student = campus.NewStudent("Sami Barakat", "sami");
            // CS101 runs Monday AM_9 to AM_11 and MA101 runs Monday AM_10 to PM_12, so that pair
            // is refused for the time clash. CS101 with PH101 on Thursday is accepted.
            Assert.False(student.RegstNow(Choose(student, "CS101", "MA101")));
            Assert.True(student.RegstNow(Choose(student, "CS101", "PH101")));

            student = (Student)Campus.Login("sami");
            // A second RegstNow for a student who has already registered is refused, even for a
            // set with no clash, and the earlier choice stays.
            Assert.False(student.RegstNow(Choose(student, "MA101")));
            Assert.Equal(new[] { "CS101", "PH101" }, student.GetMyTable.Cast<SubjectLecture>().Select(l => l.subInfo.GetSerial).OrderBy(s => s));
            // This hand-built PH101 on Monday AM_10 to PM_12 overlaps CS101's Monday AM_9 to
            // AM_11, so the student-plan check reports a clash for the pair.
            SubjectLecture mondayPhysics = new SubjectLecture(new Location(null, "R102", LocationType.Calss),
                new MyTimeLec(DayOfWeek.Monday, HoureCounter.AM_10, HoureCounter.PM_12), new Subject("Physics 1", "PH101", 2.5F));
            SubjectLecture programming = student.GetMyTable.RetreiveSubjectlect("CS101");
            Assert.True(new Table().CheckStudentplanTowSubject(Campus.NewConnection(), programming, mondayPhysics));

            // AddRemoveWithdrow takes the whole new set. The clashing pair is refused, while MA101
            // with PH101 is accepted, which drops CS101 and adds MA101.
            Assert.False(student.AddRemoveWithdrow(Choose(student, "CS101", "MA101")));
            Assert.True(student.AddRemoveWithdrow(Choose(student, "MA101", "PH101")));
            Assert.Equal(new[] { "MA101", "PH101" }, student.GetMyTable.Cast<SubjectLecture>().Select(l => l.subInfo.GetSerial).OrderBy(s => s));
        }

        [Fact]
        public void CatalogueLoadsSubjectsLocationsAndGroups()
        {
            Subject structures = new Subject(Campus.NewConnection(), "CS201");
            // CS201 is expected to read back from the catalogue with 3 lecture hours, 1 lab hour
            // and 3 credit hours. It counts in the lecture table but not in the exam table.
            Assert.Equal(new object[] { "Data Structures", 3F, 1F, 3F, true, false },
                new object[] { structures.GetName, structures.GetLectureHoure, structures.GetLabHoure, structures.GetCreatedHoure,
                    structures.IsEffectInLecturetable, structures.IsEffectInExamtable });
            Assert.Equal(new[] { "CS102", "MA101" }, structures.GetPrereguisit.Cast<string>().OrderBy(s => s));
            Assert.True(structures.HavePrerequisite());
            Assert.True(structures.ThisSubjectInPrerequisite("MA101"));
            Assert.False(structures.ThisSubjectInPrerequisite("CS101"));

            Subject noPrerequisite = new Subject(Campus.NewConnection(), "CS101");
            Assert.Equal(new object[] { "Programming 1", 3F, false, true }, new object[] { noPrerequisite.GetName,
                noPrerequisite.GetCreatedHoure, noPrerequisite.HavePrerequisite(), noPrerequisite.IsEffectInLecturetable });

            Assert.Equal(3F, Subject.Subjects(Campus.NewConnection()).Cast<Subject>().Single(s => s.GetSerial == "CS101").GetCreatedHoure);
            Assert.Equal(new[] { "CS101" }, Subject.Subjects(Campus.NewConnection()).Cast<Subject>().Single(s => s.GetSerial == "CS102").GetPrereguisit.Cast<string>());
            // Although these subjects are built from plain values, the one given serial CS102
            // still reports CS101 as its prerequisite, as stored for CS102.
            Subject second = new Subject("Programming 2", "CS102", 3, 1, 0, "", Campus.NewConnection(), false, false);
            Subject first = new Subject("Programming 1", "CS101", 3, 1, 0, "", Campus.NewConnection(), false, false);
            Assert.True(second.HavePrerequisite());
            Assert.False(first.HavePrerequisite());
            Assert.Equal(new[] { "CS101" }, second.GetPrereguisit.Cast<string>());
            Assert.Equal(3F, second.GetCreatedHoure);

            // The seeded database holds three locations. Loading an unknown serial throws a plain
            // Exception.
            Assert.Equal(3, Location.Locations(Campus.NewConnection()).Count);
            Location lab = new Location(Campus.NewConnection(), "L301");
            Assert.Equal(new object[] { "Lab 301", LocationType.Lab, FloorNumber.Floor3, 25, "Computer lab" },
                new object[] { lab.Name, lab.Type, lab.Floor, lab.MaxCapacity, lab.Description });
            Assert.Throws<Exception>(() => new Location(Campus.NewConnection(), "X999"));

            Location room = new Location(Campus.NewConnection(), "R101");
            // R101 holds CS101 on Monday from AM_9 to AM_11, so Monday AM_10 to PM_12 is taken.
            // AM_11 to PM_12, which starts as CS101 ends, is free.
            Assert.False(room.IsFreeLecNow(new MyTimeLec(DayOfWeek.Monday, HoureCounter.AM_10, HoureCounter.PM_12)));
            Assert.True(room.IsFreeLecNow(new MyTimeLec(DayOfWeek.Monday, HoureCounter.AM_11, HoureCounter.PM_12)));
            Assert.True(room.IsFreeLecNow(new MyTimeLec(DayOfWeek.Friday, HoureCounter.AM_9, HoureCounter.AM_11)));

            Group group = new Group(Campus.NewConnection(), "G1");
            Assert.Equal("First year", group.GetName);
            Assert.Equal(new[] { "CS101", "MA101" }, group.Cast<string>().OrderBy(s => s));
        }
    }
}
