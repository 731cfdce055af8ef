/*
 * Represents one subject with its hours, description, prerequisite serials and whether lecture or
 * exam rows refer to it. The last three are loaded from the database and guarded by Trust: the
 * value constructors leave Trust false. The first read of GetPrereguisit, IsEffectInLecturetable,
 * IsEffectInExamtable or ThisSubjectInPrerequisite calls SetTrust, which reloads everything and
 * sets Trust. The serial constructor does the same loading itself and starts trusted. Each
 * querying method opens its connection when it is closed and closes it in a finally block.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;

namespace Registration_System_class
{
    public class Subject
    {
        string name;
        string serial;
        float LectureHoure;
        float LabHoure;
        float CreatedHoure;
        string Description;
        /// <summary>
        /// Starts as an empty Group with no connection. The serial constructor appends prerequisite
        /// serials to it; SetTrust clears it and loads them again.
        /// </summary>
        Group Prereguisit = new Group();
        /// <summary>
        /// Only the nine-argument constructor and the serial constructor set this. Subjects made
        /// with the shorter constructors have none, so any member that loads from the database
        /// throws a NullReferenceException on them.
        /// </summary>
        SqlConnection MyConnection;
        /// <summary>
        /// True when at least one Lecture row names this subject; it is taken from the constructor
        /// argument or found by the serial constructor or SetTrust.
        /// </summary>
        bool IsEffectInLectureTable;
        /// <summary>
        /// True when at least one Examtable row names this subject, set the same way as the lecture
        /// flag.
        /// </summary>
        bool IsEffectInExamTable;
        /// <summary>
        /// Marks whether the prerequisite list and both flags have been loaded for the current
        /// serial.
        /// </summary>
        bool Trust = false;
        public override string ToString()
        {
            return name;
        }
        
        public string GetName
        {
            get
            {
                return name;
            }
        }
        public string GetSerial
        {
            get
            {
                return serial;
            }
        }
        public float GetLectureHoure
        {
            get
            {
                return LectureHoure;
            }
        }
        public float GetLabHoure
        {
            get
            {
                return LabHoure;
            }
        }
        public float GetCreatedHoure
        {
            get
            {
                return CreatedHoure;
            }
        }
        public string GetDescription
        {
            get
            {
                return Description;
            }
        }
        /// <summary>
        /// Returns the subject's own Group, so changes a caller makes to it remain until the next
        /// SetTrust clears and refills it.
        /// </summary>
        public Group GetPrereguisit
        {
            get
            {
                if (Trust)
                {
                    return Prereguisit;
                }
                else
                {
                    SetTrust();
                    return Prereguisit;
                }
            }
        }
        /// <summary>
        /// Loads on first read when the subject is not yet trusted; later reads return the stored
        /// flag without querying.
        /// </summary>
        public bool IsEffectInLecturetable
        {
            get
            {
                if (Trust)
                {
                    return IsEffectInLectureTable;
                }
                else
                {
                    SetTrust();
                    return IsEffectInLectureTable;
                }
            }
        }
        public bool IsEffectInExamtable
        {
            get
            {
                if (Trust)
                {
                    return IsEffectInExamTable;
                }
                else
                {
                    SetTrust();
                    return IsEffectInExamTable;
                }
            }
        }
        /// <summary>
        /// Reports whether loading has happened; reading it never triggers a load.
        /// </summary>
        public bool TRUST
        {
            get
            {
                return Trust;
            }
        }

        #region constractors
        /// <summary>
        /// Keeps the given connection and flags but still starts untrusted, so the first lazy read
        /// replaces the flags with what the database holds.
        /// </summary>
        public Subject(string name, string serial, float LectureHoure, float LabHoure,float CreatedHoure,string Description,SqlConnection MyConnection,bool IsEffectInLectureTable,bool IsEffectInExamTable)
        {
            Trust = false;
            this.name = name;
            this.serial = serial;
            this.LectureHoure = LectureHoure;
            this.LabHoure = LabHoure;
            this.CreatedHoure = CreatedHoure;
            this.Description=Description;
            this.MyConnection = MyConnection;
            this.IsEffectInLectureTable=IsEffectInLectureTable;
            this.IsEffectInExamTable=IsEffectInExamTable;
        }
        /// <summary>
        /// Sets no connection or description, so the lazy members cannot load for subjects built
        /// this way.
        /// </summary>
        public Subject(string name, string serial, float LectureHoure, float LabHoure, float CreatedHoure)
        {
            Trust = false;
            this.name = name;
            this.serial = serial;
            this.LectureHoure = LectureHoure;
            this.LabHoure = LabHoure;
            this.CreatedHoure = CreatedHoure;
        }
        /// <summary>
        /// Sets only name, serial and credit hours; lecture and lab hours stay 0.
        /// </summary>
        public Subject(string name, string serial,float CreatedHoure)
        {
            Trust = false;
            this.name = name;
            this.serial = serial;
            this.CreatedHoure = CreatedHoure;
        }
        #endregion

        #region studyplan static operation
        /// <summary>
        /// Lists every Subject row; each subject holds mycon and starts untrusted with both flags
        /// false. The connection is opened before the try, so a failed open throws without reaching
        /// the finally block; once inside the try, the finally block closes it.
        /// </summary>
        public static ArrayList Subjects(SqlConnection mycon)
        {
            if (mycon.State == ConnectionState.Closed)
            {
                mycon.Open();
            }
            try
            {
                String select;
                select = "select * ";
                select += "from Subject  ";
                SqlCommand mycomand = new SqlCommand(select, mycon);
                SqlDataReader reader = mycomand.ExecuteReader();
                ArrayList Mylist = new ArrayList();
                while (reader.Read())
                {
                    // The numeric columns go through ToString and float.Parse, so a DBNull value
                    // gives an empty string and makes Parse throw. Each subject keeps the connection,
                    // so its prerequisites and table flags load on first access.
                    Subject subject = new Subject(reader["Name"].ToString(), reader["Subject"].ToString(),
                       float.Parse(reader["Lecture"].ToString()), float.Parse(reader["Lab"].ToString()),
                       float.Parse(reader["Credit"].ToString()), reader["Description"].ToString(), mycon, false, false);
                    Mylist.Add(subject);
                }
                reader.Close();
                return Mylist;
            }
            catch (Exception ex)
            {
                throw (ex);
            }
            finally
            {
                if (mycon.State == ConnectionState.Open)
                {
                    mycon.Close();
                }
            }
        }
    #endregion



        /// <summary>
        /// Loads a subject by serial, trimming it first, and starts trusted. Four queries run in
        /// order: the subject with its prerequisites, the subject alone when the first query gave
        /// no rows, then the lecture rows and the exam rows for the flags. If no Subject row exists
        /// at all, the object is still built, with a null name and zero hours.
        /// </summary>
        public Subject(SqlConnection mycon, string myserial)
        {
            this.Trust = true;
            this.MyConnection = mycon;
            this.serial = myserial.Trim();
            IsEffectInExamTable = false;
            IsEffectInLectureTable = false;
            if (MyConnection.State == ConnectionState.Closed)
            {
                MyConnection.Open();
            }
            try
            {
                String select;
                // This is an inner join with Prerequisite, so a subject with no prerequisite rows
                // returns nothing; its own row is then read by the query after the loop.
                select = "select s.*,p.Prerequisite ";
                select += "from Subject as s join Prerequisite as p ";
                select += "on s.Subject =p.Subject ";
                select = select + "where S.Subject=@serial";
                SqlCommand mycomand = new SqlCommand(select, MyConnection);
                mycomand.Parameters.AddWithValue("@serial", serial);
                SqlDataReader reader = mycomand.ExecuteReader();
                Boolean first=true;
                while (reader.Read())
                {
                    if (first)
                    {
                        first = false;
                        // The subject's columns repeat on every joined row, so only the first row
                        // is copied.
                        ReadSubjectRow(reader);
                    }
                    // Each joined row contributes one prerequisite serial, taken as stored without
                    // trimming.
                    Prereguisit.AddSubjectSerial(reader["Prerequisite"].ToString());                 
                }
                reader.Close();
                // If first is still true, the join found nothing, either because the subject has
                // no prerequisites or because it does not exist.
                if (first)
                {
                    mycomand = new SqlCommand("select * from Subject where Subject=@serial", MyConnection);
                    mycomand.Parameters.AddWithValue("@serial", serial);
                    reader = mycomand.ExecuteReader();
                    if (reader.Read())
                    {
                        ReadSubjectRow(reader);
                    }
                    reader.Close();
                }
                String lecsel = "select * from Lecture as l where l.Subject=@serial";
                 mycomand = new SqlCommand(lecsel, MyConnection);
                 mycomand.Parameters.AddWithValue("@serial", serial);
                 reader = mycomand.ExecuteReader();
                 // Only the presence of a row matters; no column of it is read.
                 if (reader.HasRows)
                 {
                     IsEffectInLectureTable = true;
                 }
                 reader.Close();
                 String examsel = "select * from Examtable as e where e.Subject=@serial";
                 mycomand = new SqlCommand(examsel, MyConnection);
                 mycomand.Parameters.AddWithValue("@serial", serial);
                 reader = mycomand.ExecuteReader();
                 if (reader.HasRows)
                 {
                     IsEffectInExamTable = true;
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
        /// <summary>
        /// Copies the subject's own columns from the reader's current row.
        /// </summary>
        void ReadSubjectRow(SqlDataReader reader)
        {
            name = reader["Name"].ToString();
            // These direct casts need the columns to arrive as System.Single, which SQL Server
            // returns for real columns; a DBNull, or a double from a float column, throws
            // InvalidCastException. Subjects parses the text instead, so it does not share this
            // limit.
            LectureHoure = (float)reader["Lecture"];
            LabHoure = (float)reader["Lab"];
            CreatedHoure = (float)reader["Credit"];
            Description = reader["Description"].ToString();
        }
        /// <summary>
        /// A trusted subject answers from its loaded list. Otherwise the method queries the
        /// Prerequisite table directly, without loading anything or changing Trust.
        /// </summary>
        public bool HavePrerequisite()
        {
            if (Trust)
            {
                if (Prereguisit.Count > 0) return true;
                return false;
            }
            String select;
            select = "select * from Prerequisite as p ";
            select = select + "where p.Subject=@serial";
            if (MyConnection.State == ConnectionState.Closed)
            {
                MyConnection.Open();
            }
            try
            {
                SqlCommand mycomand = new SqlCommand(select, MyConnection);
                // A null serial is sent as an empty string.
                mycomand.Parameters.AddWithValue("@serial", serial ?? "");
                SqlDataReader reader = mycomand.ExecuteReader();
                if (reader.HasRows)
                {
                    reader.Close();
                    MyConnection.Close();
                    return true;
                }
                else
                {
                    reader.Close();
                    MyConnection.Close();
                    return false;
                }
            }
            catch (Exception ex)
            {
                throw(ex);
            }
            finally 
            {
                if (MyConnection.State == ConnectionState.Open)
                {
                    MyConnection.Close();
                }
            }
        }
        /// <summary>
        /// Reloads everything for the current serial and sets Trust first. If a query throws,
        /// Trust goes back to false.
        /// </summary>
        public void SetTrust()
        {
            Trust = true;
            // Clearing first keeps repeated calls from adding the same serials twice.
            Prereguisit.Clear();
            IsEffectInExamTable = false;
            IsEffectInLectureTable = false;
            if (MyConnection.State == ConnectionState.Closed)
            {
                MyConnection.Open();
            }
            try
            {
                String select;
                select = "select s.*,p.Prerequisite ";
                select += "from Subject as s join Prerequisite as p ";
                select += "on s.Subject =p.Subject ";
                select = select + "where S.Subject=@serial";
                SqlCommand mycomand = new SqlCommand(select, MyConnection);
                mycomand.Parameters.AddWithValue("@serial", serial ?? "");
                SqlDataReader reader = mycomand.ExecuteReader();
                Boolean first = true;
                while (reader.Read())
                {
                    if (first)
                    {
                        first = false;
                        // Name, hours and description are refreshed only when prerequisite rows
                        // exist. Unlike the serial constructor, this method has no fallback query,
                        // so a subject without prerequisites keeps its current values.
                        ReadSubjectRow(reader);
                    }
                    Prereguisit.AddSubjectSerial(reader["Prerequisite"].ToString());
                }
                reader.Close();
                String lecsel = "select * from Lecture as l where l.Subject=@serial";
                mycomand = new SqlCommand(lecsel, MyConnection);
                mycomand.Parameters.AddWithValue("@serial", serial ?? "");
                reader = mycomand.ExecuteReader();
                if (reader.HasRows)
                {
                    IsEffectInLectureTable = true;
                }
                reader.Close();
                String examsel = "select * from Examtable as e where e.Subject=@serial";
                mycomand = new SqlCommand(examsel, MyConnection);
                mycomand.Parameters.AddWithValue("@serial", serial ?? "");
                reader = mycomand.ExecuteReader();
                if (reader.HasRows)
                {
                    IsEffectInExamTable = true;
                }
                reader.Close();
                MyConnection.Close();
            }
            catch (Exception ex)
            {
                Trust = false;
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
        /// <summary>
        /// Loads the data once if the subject is untrusted, then checks membership with exact
        /// string equality. The stored serials are not trimmed, so the argument must match them
        /// character for character.
        /// </summary>
        public bool ThisSubjectInPrerequisite(string subserial)
        {
            if (Trust)
            {
                if (Prereguisit.Contains(subserial)) return true;
                return false;
            }
            SetTrust();
            if (Prereguisit.Contains(subserial)) return true;
            return false;
        }
    }
}
