/*
 * Describes one place where lectures are held, by serial, name and type, and checks whether it is
 * free for a given lecture slot. Locations lists every row with only name, serial and type filled.
 * The serial constructor also loads description, floor and capacity, and throws when no row
 * matches. Each database method opens the shared connection if it is closed and closes it in a
 * finally block, including when the call fails.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;

namespace Registration_System_class
{
    public class Location
    {
        String LSerial;
        SqlConnection Myconnection;
        String LName;
        LocationType LType;
        String LDescription;
        int LMaxCapacity;
        FloorNumber LFloor;

        public int MaxCapacity
        {
            get
            {
                return this.LMaxCapacity;
            }
        }
        public FloorNumber Floor
        {
            get
            {
                return this.LFloor;
            }
        }
        public String Description
        {
            get
            {
                return this.LDescription;
            }
        }
        /// <summary>
        /// Reading this property has a side effect: an open connection is closed before it is
        /// returned.
        /// </summary>
        public SqlConnection Connection
        {
            get
            {
                if(Myconnection.State==ConnectionState.Open)
                {
                    Myconnection.Close();
                    return Myconnection;
                }
                return Myconnection;
            }
        }
        public LocationType Type
        {
            get
            {
                return this.LType;
            }
        }
        public String Serial
        {
            get
            {
                return this.LSerial;
            }
        }
        public String Name
        {
            get
            {
                return this.LName;
            }
        }
        public override string ToString()
        {
            return Name;
        }
        /// <summary>
        /// Sets only name, serial and type. Description stays null, capacity stays 0 and floor
        /// stays 0, a value that no FloorNumber member has, since Floor0 is 1.
        /// </summary>
        public Location(SqlConnection myconn,String name,String serial,LocationType type)
        {
            Myconnection = myconn;
            LName = name;
            LType = type;
            LSerial = serial;
        }
         /// <summary>
         /// Each Location shares mycon. The Type column goes through Convert.ToInt16 and
         /// converttolocation, so a value outside 1 to 5 throws and aborts the whole list.
         /// </summary>
         public static ArrayList Locations(SqlConnection mycon)
        {
            String select;
            select = "SELECT * FROM Location ";
            try
            {
                if (mycon.State == ConnectionState.Closed)
                {
                    mycon.Open();
                }
                SqlDataReader reader;
                ArrayList MyList=new ArrayList();
                SqlCommand mycommand = new SqlCommand(select, mycon);
                reader = mycommand.ExecuteReader();
                while (reader.Read())
                {
                    Location loc = new Location(mycon,reader["Name"].ToString(),reader["Location"].ToString()
                        ,Myconvert.converttolocation(Convert.ToInt16(reader["Type"])));
                    MyList.Add(loc);
                }
                reader.Close();
                mycon.Close();
                return MyList;
            }
            catch (Exception ex)
            {
                throw (ex);
            }
            finally
            {
                if (mycon.State ==ConnectionState.Open)
                {
                    mycon.Close();
                }
            }
        }

        //nostatic

        public Location(SqlConnection myconn, String serial, LocationType type)
        {
            Myconnection = myconn;
            LSerial = serial;
            LType = type;
        }
        /// <summary>
        /// Loads the row for serial and keeps the first match only. Type, Floorno and Capacity are
        /// cast straight to int, so those columns must hold non-null int values; a floor number
        /// from 1 to 10 becomes Floor0 to Floor9. When no row matches, the CMS APPLICATION
        /// exception is thrown.
        /// </summary>
        public Location(SqlConnection mycon, String serial) 
        {
            Myconnection = mycon;
            LSerial = serial;
            String select;
            // This filters on a column named serial, while Locations and QuareTable read the key
            // from the Location column; the schema's serial is computed from Location.
            select = "SELECT * FROM Location Where serial=@serial";
            try
            {
                if (Myconnection.State == ConnectionState.Closed)
                {
                    Myconnection.Open();
                }
                SqlDataReader reader;
                SqlCommand mycommand = new SqlCommand(select,Myconnection);
                // Trims the serial before matching; a null serial throws here, inside the try.
                mycommand.Parameters.AddWithValue("@serial", Serial.Trim());
                reader = mycommand.ExecuteReader();
                while (reader.Read())
                {
                    LName = reader["Name"].ToString();
                    LType = Myconvert.converttolocation((int)reader["Type"]);
                    LDescription = reader["Description"].ToString();
                    LFloor = Myconvert.converttofloornum((int)reader["Floorno"]);
                    LMaxCapacity = (int)reader["Capacity"];
                    // Closing and returning here ends the loop after the first row; the finally
                    // block still runs.
                    reader.Close();
                    Myconnection.Close();
                    return;
                }
                reader.Close();
                Myconnection.Close();
                throw(new Exception("CMS APPLICATION:No Location Have this Serial"));
            }
            catch (Exception ex)
            {
                throw (ex);
            }
            finally
            {
                if (Myconnection.State == ConnectionState.Open)
                {
                    Myconnection.Close();
                }
            }

        }

        /// <summary>
        /// Asks the LocationIntersection stored procedure about this location's serial, day and
        /// hours, and treats any returned row as a clash: rows give false, no rows give true.
        /// </summary>
        public Boolean IsFreeLecNow(MyTimeLec LocationTime)
        {
            try
            {

                if (Myconnection.State == ConnectionState.Closed)
                {
                    Myconnection.Open();
                }
                SqlDataReader reader;
                SqlCommand mycmmand=new SqlCommand("LocationIntersection",Myconnection);
                mycmmand.CommandType =CommandType.StoredProcedure;
                SqlParameter para_locat=mycmmand.Parameters.Add("@locat",SqlDbType.Char,8);
                para_locat.Direction=ParameterDirection.Input;
                // The serial is trimmed before it goes into the 8-character char parameter.
                para_locat.Value=LSerial.Trim();
                SqlParameter para_day = mycmmand.Parameters.Add("@Subday", SqlDbType.VarChar, 9);
                para_day.Direction=ParameterDirection.Input;
                // The day is sent by name, such as Wednesday, which at 9 characters is the longest
                // name and exactly fills the VarChar(9) parameter.
                para_day.Value=LocationTime.MyDayOfWeek.ToString();
                SqlParameter para_start = mycmmand.Parameters.Add("@mystarttime", SqlDbType.Int);
                para_start.Direction=ParameterDirection.Input;
                // Start and End are sent as their HoureCounter numbers, for example AM_10 as 3 and
                // PM_1 as 9.
                para_start.Value=(int)LocationTime.Start;
                SqlParameter para_end = mycmmand.Parameters.Add("@myendtime", SqlDbType.Int);
                para_end.Direction=ParameterDirection.Input;
                para_end.Value=(int)LocationTime.End;

                reader = mycmmand.ExecuteReader();
                if (reader.HasRows)
                {
                    reader.Close();
                    Myconnection.Close();
                    return false;
                }

                reader.Close();
                Myconnection.Close();
                return true;
            }
            catch (Exception ex)
            {
                throw (ex);
            }
            finally
            {
                if (Myconnection.State ==ConnectionState.Open)
                {
                    Myconnection.Close();
                }
            }
        }




    }
}
