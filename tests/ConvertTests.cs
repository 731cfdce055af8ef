/*
 * Checks the parts of the library that need no database: the Myconvert maps from number codes to
 * enums, the Group list of subject serials, and the picture path of an Actor built without image
 * bytes. None of these tests joins the "database" collection, so they run without the Campus
 * fixture.
 */
using System;
using Registration_System_class;
using Xunit;

namespace Tests
{
    public class ConvertTests
    {
        [Fact]
        public void EachMapTakesItsCodesAndThrowsOutsideThem()
        {
            Assert.Equal(LocationType.Lab, Myconvert.converttolocation(4));
            Assert.Equal(PersonType.Student, Myconvert.converttoperson(5));
            Assert.Equal(HoureCounter.PM_12, Myconvert.convettohoure(7));
            Assert.Equal(StudentLevel.Uper108, Myconvert.convettolevel(4));
            Assert.Equal(TermType.Summer, Myconvert.convettotermtype(3));
            Assert.Equal(FloorNumber.Floor3, Myconvert.converttofloornum(4));
            Assert.Equal(TableOperation.Off_mangUpdateLec, Myconvert.converttotableoper(9));

            // Each map is expected to throw exactly a plain Exception on a code just outside its
            // range, because Assert.Throws fails on a derived exception type such as
            // ArgumentException.
            Assert.Throws<Exception>(() => Myconvert.converttolocation(0));
            Assert.Throws<Exception>(() => Myconvert.converttoperson(6));
            Assert.Throws<Exception>(() => Myconvert.convettohoure(26));
            Assert.Throws<Exception>(() => Myconvert.convettolevel(5));
            Assert.Throws<Exception>(() => Myconvert.convettotermtype(0));
            Assert.Throws<Exception>(() => Myconvert.converttofloornum(11));
            Assert.Throws<Exception>(() => Myconvert.converttotableoper(11));
            Assert.Throws<Exception>(() => Myconvert.converttodayofweek(7));
        }

        [Fact]
        public void DayCodesStartOnSaturday()
        {
            // Code 0 gives Saturday and 2 gives Monday, so these codes do not follow DayOfWeek,
            // where Sunday is 0.
            Assert.Equal(DayOfWeek.Saturday, Myconvert.converttodayofweek(0));
            Assert.Equal(DayOfWeek.Monday, Myconvert.converttodayofweek(2));
            Assert.Equal(DayOfWeek.Friday, Myconvert.converttodayofweek(6));
        }

        [Fact]
        public void GroupKeepsItsSubjectSerials()
        {
            Group group = new Group();
            group.AddSubjectSerial("CS101");
            group.AddSubjectSerial("CS102");
            // Duplicates are kept, so the list now reads CS101, CS102, CS101. The removal below
            // drops only the first CS101, which leaves CS102 at index 0 and CS101 at index 1.
            group.AddSubjectSerial("CS101");
            Assert.Equal(1, group.IndexOf("CS102"));
            group.RemoveSerialFromGroub("CS101");
            Assert.Equal(new[] { "CS102", "CS101" }, new[] { group.GetSubserial(0), group.GetSubserial(1) });
            // Removing a serial that is not in the group is expected to do nothing and not throw.
            group.RemoveSerialFromGroub("MISSING");
            group.RemoveAt(0);
            Assert.True(group.Contains("CS101"));
            Assert.Equal(1, group.Count);
            Assert.Throws<ArgumentOutOfRangeException>(() => group.GetSubserial(1));
            group.Clear();
            Assert.Equal(0, group.Count);
        }

        [Fact]
        public void PicturePathIsEmptyWithoutImageBytes()
        {
            Actor actor = new Actor("Sara", "S2600001", "1", DateTime.Today, "", "", DateTime.Today, false, "", "", default(ImageByte), PersonType.Student);
            Assert.Equal("", actor.PicturePath);
        }
    }
}
