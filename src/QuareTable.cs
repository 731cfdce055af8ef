/*
 * Fills the inherited list with lecture rows for one doctor, for the current-term subjects of one
 * student, or for every lecture, depending on the operation. One SQL text is built first and
 * copied into the three variants. The operation picks one of them, and any other operation returns
 * before the connection is opened. Each row becomes a SubjectLecture holding a Location, a
 * MyTimeLec, a Subject and the doctor's name and serial.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;

namespace Registration_System_class
{
    public class QuareTable:Table
    {
        SqlConnection MyConnection;
        TableOperation MyOperation;

        string Serial;
        public QuareTable(SqlConnection mycon, string serial, TableOperation operation)
        {
            this.MyConnection =mycon;
            this.Serial = serial;
            this.MyOperation = operation;
            String select;
            // distinct removes rows that are identical in every selected column, such as a lecture
            // reached twice through repeated Currentterm rows.
            select = "select  distinct sub.Subject as subserial,loc.[Name] as locname,";
            select += "loc.Location as locserial,";
            select += "loc.Type as loctype,";
            select += "sub.[Name] as subname,";
            select += "sub.Lecture as sublecture,";
            select += "sub.Lab as sublab,";
            select += "sub.Credit as subcredit,";
            select += "doc.Doctor as docserial,";
            select += "Login.[name] as docname,";
            select += "lec.Subjectday as lecday,";
            select += "lec.Starthour as lecstart,";
            select += "lec.Endhour as lecend ";
            select += "from    Lecture as lec join Doctor as doc ";
            select += "on doc.Doctor=lec.Doctor ";
            select += "join Subject as sub ";
            select += "on sub.Subject=lec.Subject ";
            select += "join Location as loc ";
            select += "on loc.Location=lec.Location ";
            select += "join Login ";
            select += "on Login.serial=doc.Doctor ";
            // selectall has no filter, and selectstudent adds the Currentterm join. Both are
            // copied before the doctor filter is appended to select.
            String selectall=select;
            String selectstudent=select;
            selectstudent += " join Currentterm as curr ";
            selectstudent += " on lec.Subject=curr.Subject ";
            selectstudent =selectstudent+ "where curr.Student=@serial";
            select = select + "where Doc.Doctor=@serial";
            try
            {
                if (operation == TableOperation.DoctorQueryLec)
                {
                    // select already holds the doctor filter.
                }
                else if (operation == TableOperation.StudentQueryLec)
                {
                    select = selectstudent;
                }
                else if (operation == TableOperation.Off_mangUpdateLec)
                {
                    select = selectall;
                }
                else
                {
                    // The list is left unchanged for any other operation, such as the exam
                    // operations.
                    return;
                }
                if (MyConnection.State == ConnectionState.Closed)
                {
                    MyConnection.Open();
                }
                SqlDataReader reader;
                SqlCommand mycomand = new SqlCommand(select, MyConnection);
                // The parameter is added in every branch, even for the unfiltered query that does
                // not use it, so a null serial throws here.
                mycomand.Parameters.AddWithValue("@serial", Serial.ToString());
                reader = mycomand.ExecuteReader();
                while (reader.Read())
                {
                    // The Location comes from the short constructor, so its description, floor and
                    // capacity are not loaded. The day goes through converttodayofweek, where a
                    // stored 0 is Saturday, and the hours go through convettohoure. The subject's
                    // lecture, lab and credit values are turned to text and parsed with
                    // float.Parse under the current culture.
                    MyList.Add(new SubjectLecture(new Location(MyConnection, reader["locname"].ToString(),
                        reader["locserial"].ToString(), Myconvert.converttolocation(Convert.ToInt16(reader["loctype"]))),
                        new MyTimeLec(Myconvert.converttodayofweek(Convert.ToInt16(reader["lecday"])),
                        Myconvert.convettohoure(Convert.ToInt16(reader["lecstart"])), Myconvert.convettohoure(Convert.ToInt16(reader["lecend"]))),
                        new Subject(reader["subname"].ToString(), reader["subserial"].ToString(),
                        float.Parse(reader["sublecture"].ToString()), float.Parse(reader["sublab"].ToString()),
                        float.Parse(reader["subcredit"].ToString())), reader["docname"].ToString(), reader["docserial"].ToString()));
                }
                reader.Close();
                MyConnection.Close();
            }
            catch (Exception ex)
            {
                throw (ex);
            }
            finally
            {
                if (MyConnection.State == ConnectionState.Open)
                {
                    MyConnection.Close();
                }
            }
          

        }
    }
}
