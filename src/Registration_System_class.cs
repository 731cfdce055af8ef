using System;

namespace Registration_System_class
{
    //المسار الزمني فترات زمن
    public enum HoureCounter
    { AM_9 = 1, AM_0930, AM_10, AM_1030, AM_11, AM_1130, PM_12, PM_1230, PM_1, PM_130, PM_2, PM_230, PM_3, PM_330, PM_4, PM_430, PM_5, PM_530, PM_6,  PM_630, PM_7, PM_730, PM_8, PM_830, PM_9 };
    //هذه تشير  الى نوعية القاعة او ايضا نوعية المقر الذي اجري فيه الفحص او عقد الدرس
    public enum LocationType { Pench = 1, Calss, DoctorOffice, Lab, Room };
    //هذا  يشكل نوع وشكل  الهوية او الصورة التي يتمثل بها احد الاشخاص 
    public enum PersonType { CollegeManger = 1, Reg_Office_Manger, Doctor, Employee, Student };
    /// <summary>
    /// Values start at 1, so a default of zero matches no level; members run in rising order of
    /// completed credit hours, with Uper108 above the last band.
    /// </summary>
    public enum StudentLevel { Under36 = 1, Under72, Under108, Uper108 };
    //هذه  عمليات جدولة على صعيد منظمة
    public enum TableOperation {
        /// <summary>
        /// Numbering starts at 1 and follows declaration order, so adding members in the middle
        /// renumbers every later operation.
        /// </summary>
        DoctorQueryLec = 1, DoctorQueryExam, StudentQueryLec, StudentQueryExam, StudentUpdate, StudentReg,
        Off_mangCreateLec, Off_mangCreateExam, Off_mangUpdateLec, Off_mangUpdateExam
    };
    //تعيين نوع الفصل عادي صيفي شتتوي ، في حالة عدم تعريفها تصبح عادي
    public enum TermType { autom = 1, Winter, Summer };

    // تعريف ستركيت حاوي
    public struct latestudent
    {
        /// <summary>
        /// Both fields are reference strings, so a default instance holds null serial and name.
        /// </summary>
        public String serial;
        public String name;
    };
}
