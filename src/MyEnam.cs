/*
 * Enumerations whose numbers start at 1, matching the integers the Myconvert methods accept; the
 * exception is ControlFrom, which starts at 0.
 */
namespace Registration_System_class
{
    public enum ControlFrom
    { StudentFrom, DoctorFrom, ManagmentFrom };
    public enum StudentLevel { Under36 = 1, Under72, Under108, Uper108 }
    public enum TermType { autom = 1, Winter, Summer };
    public enum Boolyan { T = 1, F };
    public enum CollegeSpecialist { Natural = 1, ETI, Arts, Medical_Science, Utilities };
    public enum SubjectStute { Have_Prerequisite = 1, Have_Co_requisite, Have_NO_requisite };
    public enum TableOperation { DoctorQueryLec = 1, DoctorQueryExam, StudentQueryLec, StudentQueryExam, StudentUpdate, StudentReg, Off_mangCreateLec, Off_mangCreateExam, Off_mangUpdateLec, Off_mangUpdateExam }
    public enum PersonType { CollegeManger = 1, Reg_Office_Manger, Doctor, Employee, Student };

    public enum LocationType { Pench = 1, Calss, DoctorOffice, Lab, Room };
    /// <summary>
    /// Half-hour steps from 9 AM (1) to 9 PM (25). Value n is 9:00 plus (n - 1) times 30 minutes,
    /// so PM_1 is 9 because 9:00 plus 4 hours gives 13:00.
    /// </summary>
    public enum HoureCounter
    {
        AM_9 = 1,
        AM_0930,
        AM_10,
        AM_1030,
        AM_11,
        AM_1130,
        PM_12,
        PM_1230,
        PM_1,
        PM_130,
        PM_2,
        PM_230,
        PM_3,
        PM_330,
        PM_4,
        PM_430,
        PM_5,
        PM_530,
        PM_6,
        PM_630,
        PM_7,
        PM_730,
        PM_8,
        PM_830,
        PM_9
    };
}
