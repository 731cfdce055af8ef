/*
 * Keeps an ordered list of subject serial strings that foreach can walk. The list is filled either
 * by hand or, through the serial constructor, from the rows that link one group to its subjects.
 * The loading constructor opens the connection if it is closed and closes it again whether the
 * query succeeds or throws. The list methods pass straight through to the ArrayList and follow its
 * order and index rules.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Data.SqlClient;

namespace Registration_System_class
{
    public class Group:IEnumerable
    {
        /// <summary>
        /// Stores serials as strings; AddSubjectSerial appends without checking, so duplicates can
        /// occur.
        /// </summary>
        ArrayList MyList;
        SqlConnection MyConnection;
        string Name;
        string Serial;
        public SqlConnection GetConnection
        {
            get
            {
                return MyConnection;
            }
        }
        public int Count
        {
            get
            {
                return this.MyList.Count;
            }
        }
        public string GetSerial
        {
            get
            {
                return Serial;
            }
        }
        public string GetName
        {
            get
            {
                return Name;
            }
        }
        public Group()
        {
            MyList = new ArrayList();
            MyConnection = null;
            Name = "Unknow";
            Serial=null;
        }
        public Group(SqlConnection mycon)
        {
            MyList = new ArrayList();
            MyConnection = mycon;
            Name = "Unknow";
            Serial = null;
        }
        /// <summary>
        /// Each joined row adds one subject serial, and the group name comes from the first row
        /// only. With no matching rows the list stays empty and Name stays null, because this
        /// constructor sets it nowhere else.
        /// </summary>
        public Group(SqlConnection mycon,String serial)
        {
            MyList = new ArrayList();
            MyConnection = mycon;
            Serial = serial;
            if (MyConnection.State == ConnectionState.Closed) MyConnection.Open();
            String select;
            SqlDataReader reader;
            select = "select g.Groupserial,g.Groupname,sg.Subject ";
            select += "from [Group] as g join Subjectgroup as sg ";
            select += "on g.Groupserial=sg.Groupserial ";
            select = select + "where g.Groupserial=@serial";
            try
            {
                SqlCommand cmd = new SqlCommand(select,MyConnection);
                // A null serial is sent as an empty string.
                cmd.Parameters.AddWithValue("@serial", Serial ?? "");
                reader = cmd.ExecuteReader();
                Boolean first = true;
                while (reader.Read())
                {
                    if (first)
                    {
                        first = false;
                        Name=reader["Groupname"].ToString();
                    }
                    MyList.Add(reader["Subject"].ToString());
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
        public IEnumerator GetEnumerator()
        {
            return MyList.GetEnumerator();
        }
        
        public void AddSubjectSerial(String SerialOfSubject)
        {
            this.MyList.Add(SerialOfSubject);
        }
        /// <summary>
        /// Removes only the first equal serial; an absent serial leaves the list unchanged.
        /// </summary>
        public void RemoveSerialFromGroub(string SerialOfSubject)
        {
            this.MyList.Remove(SerialOfSubject);
        }
        public void RemoveAt(int index)
        {
            this.MyList.RemoveAt(index);
        }
        /// <summary>
        /// Returns -1 when the serial is not in the list.
        /// </summary>
        public int IndexOf(string SerialOfSubject)
        {
            return this.MyList.IndexOf(SerialOfSubject);
        }
        /// <summary>
        /// Throws ArgumentOutOfRangeException when i is outside 0 to Count - 1.
        /// </summary>
        public String GetSubserial(int i)
        {
            return this.MyList[i].ToString();
        }
        public bool Contains(string SerialOfSubject)
        {
            return this.MyList.Contains(SerialOfSubject);
        }
        public void Clear()
        {
            MyList.Clear();
        }
    }
}
