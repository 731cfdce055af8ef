/*
 * Turns integers read from the database into the program's enums through explicit switches. Each
 * method throws a plain Exception for any number it does not list, so a bad stored value stops the
 * caller's whole load instead of producing an undefined enum value. Most methods map n to the
 * member whose value is n; converttodayofweek uses its own numbering.
 */
using System;

namespace Registration_System_class
{
    public class Myconvert
    {
        /// <summary>
        /// Accepts 1 to 5, the LocationType values; for example 4 gives Lab.
        /// </summary>
        public static LocationType converttolocation(int x)
        {
            switch (x)
            {
                case 1: return LocationType.Pench;
                case 2: return LocationType.Calss;
                case 3: return LocationType.DoctorOffice;
                case 4: return LocationType.Lab;
                case 5: return LocationType.Room;
            }
            throw (new Exception("CMS Application:location not found"));
        }
        /// <summary>
        /// Accepts 1 to 5; 3 gives Doctor and 5 gives Student.
        /// </summary>
        public static PersonType converttoperson(int x)
        {
            switch (x)
            {
                case 1: return PersonType.CollegeManger;
                case 2: return PersonType.Reg_Office_Manger;
                case 3: return PersonType.Doctor;
                case 4: return PersonType.Employee;
                case 5: return PersonType.Student;
            }
            throw (new Exception("CMS Application:person not found"));
        }
        /// <summary>
        /// Accepts 1 to 25, the full HoureCounter range; 0 or 26 throws the hour not found
        /// exception.
        /// </summary>
        public static HoureCounter convettohoure(int x)
        {
            switch (x)
            {
                case 1: return HoureCounter.AM_9;
                case 2: return HoureCounter.AM_0930;
                case 3: return HoureCounter.AM_10;
                case 4: return HoureCounter.AM_1030;
                case 5: return HoureCounter.AM_11;
                case 6: return HoureCounter.AM_1130;
                case 7: return HoureCounter.PM_12;
                case 8: return HoureCounter.PM_1230;
                case 9: return HoureCounter.PM_1;
                case 10: return HoureCounter.PM_130;
                case 11: return HoureCounter.PM_2;
                case 12: return HoureCounter.PM_230;
                case 13: return HoureCounter.PM_3;
                case 14: return HoureCounter.PM_330;
                case 15: return HoureCounter.PM_4;
                case 16: return HoureCounter.PM_430;
                case 17: return HoureCounter.PM_5;
                case 18: return HoureCounter.PM_530;
                case 19: return HoureCounter.PM_6;
                case 20: return HoureCounter.PM_630;
                case 21: return HoureCounter.PM_7;
                case 22: return HoureCounter.PM_730;
                case 23: return HoureCounter.PM_8;
                case 24: return HoureCounter.PM_830;
                case 25: return HoureCounter.PM_9;
            }
            throw (new Exception("CMS Application:hour not found"));
        }
        /// <summary>
        /// Accepts 1 to 4; 2 gives Under72.
        /// </summary>
        public static StudentLevel convettolevel(int x)
        {
            switch (x)
            {
                case 1: return StudentLevel.Under36;
                case 2: return StudentLevel.Under72;
                case 3: return StudentLevel.Under108;
                case 4: return StudentLevel.Uper108;
            }
            throw (new Exception("CMS Application:level not found"));
        }
        /// <summary>
        /// Accepts 1 to 3; unlike the other methods, its error message does not name the kind of
        /// value.
        /// </summary>
        public static TermType convettotermtype(int x)
        {
            switch (x)
            {
                case 1: return TermType.autom;
                case 2: return TermType.Winter;
                case 3: return TermType.Summer;
            }
            throw (new Exception("CMS Application: you Enter wrong value"));
        }
        /// <summary>
        /// Accepts 1 to 10; 1 gives Floor0, so the stored number is one more than the digit in the
        /// floor's name.
        /// </summary>
        public static FloorNumber converttofloornum(int x)
        {
            switch (x)
            {
                case 1: return FloorNumber.Floor0;
                case 2: return FloorNumber.Floor1;
                case 3: return FloorNumber.Floor2;
                case 4: return FloorNumber.Floor3;
                case 5: return FloorNumber.Floor4;
                case 6: return FloorNumber.Floor5;
                case 7: return FloorNumber.Floor6;
                case 8: return FloorNumber.Floor7;
                case 9: return FloorNumber.Floor8;
                case 10: return FloorNumber.Floor9;

            }
            throw (new Exception("CMS Application:floor not found"));
        }
        /// <summary>
        /// Accepts 1 to 10 in TableOperation order; 7, for example, gives Off_mangCreateLec.
        /// </summary>
        public static TableOperation converttotableoper(int x)
        {
            switch (x)
            {
                case 1: return TableOperation.DoctorQueryLec;
                case 2: return TableOperation.DoctorQueryExam;
                case 3: return TableOperation.StudentQueryLec;
                case 4: return TableOperation.StudentQueryExam;
                case 5: return TableOperation.StudentUpdate;
                case 6: return TableOperation.StudentReg;
                case 7: return TableOperation.Off_mangCreateLec;
                case 8: return TableOperation.Off_mangCreateExam;
                case 9: return TableOperation.Off_mangUpdateLec;
                case 10: return TableOperation.Off_mangUpdateExam;
            }
            throw (new Exception("CMS Application:operation not found"));
        }
        /// <summary>
        /// Uses its own week numbering that starts at Saturday: 0 gives Saturday, 1 Sunday and 2
        /// Monday, up to 6 for Friday. DayOfWeek itself counts from Sunday as 0, so a stored 2
        /// returns Monday, whose DayOfWeek value is 1; casting 2 directly would give Tuesday
        /// instead.
        /// </summary>
        public static DayOfWeek converttodayofweek(int x)
        {
            switch (x)
            {
                case 0: return DayOfWeek.Saturday;
                case 1: return DayOfWeek.Sunday;
                case 2: return DayOfWeek.Monday;
                case 3: return DayOfWeek.Tuesday;
                case 4: return DayOfWeek.Wednesday;
                case 5: return DayOfWeek.Thursday;
                case 6: return DayOfWeek.Friday;
            }
            throw (new Exception("Day Of Week not found"));
        }
    }
}
