/*
 * Tests the in-memory Table of SubjectLecture entries without a database: adding and finding
 * lectures by subject serial, summing credit hours, and detecting time, room and lecturer clashes.
 * Lecture builds each entry from plain values, with a null connection and a subject worth 3 credit
 * hours. No test here therefore needs the Campus fixture.
 */
using System;
using System.Collections;
using Registration_System_class;
using Xunit;

namespace Tests
{
    public class TableTests
    {
        internal static SubjectLecture Lecture(string subject, string room, string doctor, DayOfWeek day, HoureCounter start, HoureCounter end)
        {
            // The room serial is also used as the room name. The doctor serial is passed for both
            // doctor arguments, and the subject serial serves as the subject name.
            return new SubjectLecture(new Location(null, room, room, LocationType.Calss), new MyTimeLec(day, start, end),
                new Subject(subject, subject, 3F), doctor, doctor);
        }

        [Fact]
        public void AddRefusesARepeatedSubjectAndTheListOperationsFindIt()
        {
            Table table = new Table();
            Assert.True(table.Add(Lecture("CS101", "R1", "Pro00001", DayOfWeek.Monday, HoureCounter.AM_9, HoureCounter.AM_10)));
            Assert.True(table.Add(Lecture("CS102", "R1", "Pro00001", DayOfWeek.Tuesday, HoureCounter.AM_9, HoureCounter.AM_10)));
            // Serials match ignoring case and surrounding spaces, so "cs101" and " cs102" count as
            // repeats of subjects already in the table and are refused.
            Assert.False(table.Add(Lecture("cs101", "R2", "Pro00002", DayOfWeek.Sunday, HoureCounter.PM_1, HoureCounter.PM_2)));
            Assert.False(table.Add(Lecture(" cs102", "R2", "Pro00002", DayOfWeek.Sunday, HoureCounter.PM_1, HoureCounter.PM_2)));
            Assert.Equal(2, table.TableSubjectCount);
            Assert.True(table.Contains(" cs102 "));
            // Two lectures at 3 credit hours each give 6. After CS101 is removed below, the sum
            // drops to 3.
            Assert.Equal(6F, table.GetCretedHour());
            Assert.Equal("CS102", table.RetreiveSubjectlect(1).subInfo.GetSerial);
            // An index past the end gives null rather than throwing.
            Assert.Null(table.RetreiveSubjectlect(2));
            Assert.Equal(DayOfWeek.Monday, table.RetreiveSubjectlect("cs101").date.MyDayOfWeek);

            table.RemoveFromTable("CS101");
            Assert.False(table.Contains("CS101"));
            Assert.Equal(1, table.TableSubjectCount);
            Assert.Equal(3F, table.GetCretedHour());
        }

        [Fact]
        public void TimeClashIsTheSameInBothOrdersAndTouchingEndsDoNotClash()
        {
            SubjectLecture afternoon = Lecture("A", "R1", "D1", DayOfWeek.Monday, HoureCounter.PM_2, HoureCounter.PM_4);
            SubjectLecture morning = Lecture("B", "R1", "D1", DayOfWeek.Monday, HoureCounter.AM_9, HoureCounter.AM_10);
            SubjectLecture touching = Lecture("C", "R1", "D1", DayOfWeek.Monday, HoureCounter.PM_4, HoureCounter.PM_5);
            SubjectLecture overlapping = Lecture("D", "R1", "D1", DayOfWeek.Monday, HoureCounter.PM_3, HoureCounter.PM_5);
            SubjectLecture otherDay = Lecture("E", "R1", "D1", DayOfWeek.Tuesday, HoureCounter.PM_2, HoureCounter.PM_4);

            Assert.False(Table.CheckTimeplanTowSubject(afternoon, morning));
            Assert.False(Table.CheckTimeplanTowSubject(morning, afternoon));
            // Afternoon runs PM_2 to PM_4 and touching starts at PM_4, so a lecture that starts as
            // the other ends is no clash. Overlapping starts at PM_3, inside PM_2 to PM_4, so it
            // clashes in either order.
            Assert.False(Table.CheckTimeplanTowSubject(afternoon, touching));
            Assert.False(Table.CheckTimeplanTowSubject(touching, afternoon));
            Assert.True(Table.CheckTimeplanTowSubject(afternoon, overlapping));
            Assert.True(Table.CheckTimeplanTowSubject(overlapping, afternoon));
            Assert.False(Table.CheckTimeplanTowSubject(afternoon, otherDay));
        }

        [Fact]
        public void PlanChecksReportClashesAndSetTheirFlags()
        {
            Table table = new Table();
            table.Add(Lecture("A", "R1", "D1", DayOfWeek.Monday, HoureCounter.PM_2, HoureCounter.PM_4));
            table.Add(Lecture("B", "R2", "D1", DayOfWeek.Monday, HoureCounter.PM_3, HoureCounter.PM_5));
            // TimePlan is false before any check runs. Each Check method returns true when it
            // finds a clash, fills the out list and sets its own flag to the opposite of its
            // result.
            Assert.False(table.TimePlan);
            ArrayList clashes;

            Assert.True(table.CheckTimeplan(out clashes));
            // The one overlap between A and B gives two entries in the clash list.
            Assert.Equal(2, clashes.Count);
            Assert.False(table.TimePlan);
            Assert.False(table.CheckLocationplan(out clashes));
            Assert.Empty(clashes);
            Assert.True(table.LocationPlan);
            Assert.True(table.CheckDoctorplan(out clashes));
            Assert.False(table.DoctorPlan);

            table.RemoveFromTable("B");
            // The new B shares room R1 with A from PM_2 to PM_3 but has a different doctor. So the
            // room check now finds a clash and the doctor check does not.
            table.Add(Lecture("B", "R1", "D2", DayOfWeek.Monday, HoureCounter.AM_9, HoureCounter.PM_3));
            Assert.True(table.CheckLocationplan(out clashes));
            Assert.False(table.LocationPlan);
            Assert.False(table.CheckDoctorplan(out clashes));
            Assert.True(table.DoctorPlan);

            table.Clear();
            // Clear resets all four flags to true, including StudentPlan, which no check in this
            // test sets.
            Assert.True(table.TimePlan && table.LocationPlan && table.DoctorPlan && table.StudentPlan);
            Assert.Equal(0, table.TableSubjectCount);
        }
    }
}
