/*
 * Ties a subject to a room and a lecture time, optionally with a lecturer's name and serial. The
 * three-argument constructor leaves DoctorName and DoctorSerial null, so readers must allow for a
 * lecture with no lecturer recorded.
 */
using System;

namespace Registration_System_class
{
    public class SubjectLecture
    {
        public Location SubLocation;
        public MyTimeLec date;
        public Subject subInfo;
        public String DoctorName;
        public String DoctorSerial;
        public SubjectLecture(Location SubLocation,MyTimeLec date,Subject subInfo,String DoctorName,String DoctorSerial)
        {
            this.SubLocation = SubLocation;
            this.date = date;
            this.subInfo = subInfo;
            this.DoctorName = DoctorName;
            this.DoctorSerial = DoctorSerial;
        }
        public SubjectLecture(Location SubLocation, MyTimeLec date, Subject subInfo)
        {
            this.SubLocation = SubLocation;
            this.date = date;
            this.subInfo = subInfo;
        }
    }
}
