/*
 * Holds one student's name, serial, mid-term and end-of-term marks.
 */
namespace Registration_System_class
{
    public class StudentResult
    {
        public string StudentName;
        public string studentSerial;
        public float MidTermResult;
        public float EndTermResul;
    }
}
