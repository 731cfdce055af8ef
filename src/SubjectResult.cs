/*
 * Holds one subject's name, term and result mark, all set by the constructor; Student.Result
 * yields these in the example.
 */
namespace Registration_System_class
{
    public class SubjectResult
    {
        public string subname;
        public string term;
        public float Result;
        public SubjectResult(string subname, string term, float Result)
        {
            this.Result = Result;
            this.term = term;
            this.subname = subname;
        }
    }
}
