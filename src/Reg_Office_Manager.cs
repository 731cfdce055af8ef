#region Using directives

using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;

#endregion

namespace Registration_System_class
{
    /// <summary>
    /// this class is Specific for Reg_Office_Manager Actor 
    /// This kind is very special for every registration office Special person
    ///  every registration office should have a id , otherwise this person would be as employee 
    /// API object hold word " Employee " if you want to create a one must get him as employee object and then check his permission from the permission list 
    /// if he has a permission, you should transfere the employee object in the contsructor for implementing many function limitted for specific list permission
    /// </summary>
    public class Reg_Office_Manager : Person
    {
        private QuareTable currenttable;                      //this class refer to the current Table w lecture
        private string CurrentTermSerial;                             //this class refer for the current Term
        /// <summary>
        /// this property to get the current table 
        /// this API feature is for getting the current table of the lectures
        /// this function override any current changes , So don't save any changes before run this function
        /// you must know that this property is :
        /// 1.make a new instance of the current table from the database and get it
        /// 2. temporal , Will overide the old till this property has a direct action, you must null any udate changes from old
        /// 3. need the person permission to implement this table feature for students
        /// </summary>
        public QuareTable Getcurrenttable
        {
            // Every read builds a new QuareTable from the database and replaces the stored one.
            // Unsaved changes held in the previous object are dropped, and PlaceNewLecTable and
            // UpdateLecTable then compare against this freshly loaded table.
            get
            {
                //this for getting the current table, where specific the permission type to let the student see or not
                currenttable = new QuareTable(myconnection, serial, TableOperation.Off_mangUpdateLec);
                return currenttable;
            }

        }

        private static SqlParameter TextParameter(string name, string value)
        {
            // A null value is sent as an empty string, so the column gets '' rather than NULL.
            // Every parameter goes to the server as text.
            return new SqlParameter(name, value ?? string.Empty);
        }

        /// <summary>
        /// Runs one statement in its own transaction. It either returns true or rethrows after a
        /// rollback, and the connection is closed afterwards in every case. It serves both inserts
        /// and updates.
        /// </summary>
        private bool RunInTransaction(string sqlstring1, params SqlParameter[] parameters)
        {
          
            // The connection is opened only when closed, so a caller can pass one that is already
            // open, but it will be closed on return.
            if (myconnection.State == ConnectionState.Closed)
            {
                myconnection.Open();

            }
            SqlCommand mycommand = new SqlCommand();
            SqlTransaction mytransaction = myconnection.BeginTransaction();
            try
            {
                mycommand.Transaction = mytransaction;
                mycommand.Connection = myconnection;
                mycommand.CommandText = sqlstring1;
                mycommand.Parameters.AddRange(parameters);
                mycommand.ExecuteNonQuery();
                mytransaction.Commit();
                return true;
            
            }
            catch (Exception exp)
            {
                mytransaction.Rollback();
                throw exp;
            }
            finally
            {
                if (myconnection.State == ConnectionState.Open)
                {
                    myconnection.Close();
                }
            }
           
        }

        /// <summary>
        /// The new account gets Type '4'. The generated serial is returned so the caller can refer
        /// to the account.
        /// </summary>
        public string addEmployee(string EmployeeName)
        {
            string seri=Employee.GenerateSerial(getmyconnection);               //create new serial number
            string sqlstring1 = "insert into Login(serial,[name],Type) ";            //here the type is hard coded to 4, so it emplement every department have a Employee Actor
            sqlstring1+="values(@serial,@name,'4')";
            // RunInTransaction either returns true or throws, so the serial is returned whenever no
            // exception occurs.
            if (RunInTransaction(sqlstring1,
                TextParameter("@serial", seri),
                TextParameter("@name", EmployeeName)))
                return seri;
            else
                throw new Exception("CMS unhandel Exception");
        }

        public string addEmployee(string EmployeeName, DateTime DOB,
                string id, string phone, 
                string address,string userrole)               
        {
            string seri = Employee.GenerateSerial(getmyconnection);               //create new serial number
            string sqlstring1 = "insert into Login(serial,[name],Type,DOB,address,[Id],phone,Userrole) ";            //here the type is hard coded to 4, so it emplement every department have a Employee Actor
            sqlstring1 += "values(@serial,@name,'4',@DOB" +
                ",@address" +
                ",@id" +
                ",@phone" +
                ",@userrole)";
            if (RunInTransaction(sqlstring1,
                TextParameter("@serial", seri),
                TextParameter("@name", EmployeeName),
                TextParameter("@DOB", DOB.ToShortDateString()),
                TextParameter("@address", address),
                TextParameter("@id", id),
                TextParameter("@phone", phone),
                TextParameter("@userrole", userrole)))
                return seri;
            else
                throw new Exception("CMS unhandel Exception");
        }

        public string addEmployee(string EmployeeName,string id, string phone,string address, string userrole)
        {
            string seri = Employee.GenerateSerial(getmyconnection);               //create new serial number
            string sqlstring1 = "insert into Login(serial,[name],Type,address,[Id],phone,Userrole) ";            //here the type is hard coded to 4, so it emplement every department have a Employee Actor
            sqlstring1 += "values(@serial,@name,'4'" +
               ",@address" +
               ",@id" +
               ",@phone" +
               ",@userrole)";
            if (RunInTransaction(sqlstring1,
                TextParameter("@serial", seri),
                TextParameter("@name", EmployeeName),
                TextParameter("@address", address),
                TextParameter("@id", id),
                TextParameter("@phone", phone),
                TextParameter("@userrole", userrole)))
                return seri;
            else
                throw new Exception("CMS unhandel Exception");

        }

        public string addEmployee(string EmployeeName, string phone, string address, string userrole)
        {
            string seri = Employee.GenerateSerial(getmyconnection);               //create new serial number
            string sqlstring1 = "insert into Login(serial,[name],Type,address,phone,Userrole) ";            //here the type is hard coded to 4, so it emplement every department have a Employee Actor
            sqlstring1 += "values(@serial,@name,'4'" +
               ",@address" +
               ",@phone" +
               ",@userrole)";
            if (RunInTransaction(sqlstring1,
                TextParameter("@serial", seri),
                TextParameter("@name", EmployeeName),
                TextParameter("@address", address),
                TextParameter("@phone", phone),
                TextParameter("@userrole", userrole)))
                return seri;
            else
                throw new Exception("CMS unhandel Exception");
        }

        public string addEmployee(string EmployeeName, string phone, string address)
        {
            string seri = Employee.GenerateSerial(getmyconnection);               //create new serial number
            string sqlstring1 = "insert into Login(serial,[name],Type,address,phone) ";            //here the type is hard coded to 4, so it emplement every department have a Employee Actor
            sqlstring1 += "values(@serial,@name,'4'" +
               ",@address" +
               ",@phone)" ;
            if (RunInTransaction(sqlstring1,
                TextParameter("@serial", seri),
                TextParameter("@name", EmployeeName),
                TextParameter("@address", address),
                TextParameter("@phone", phone)))
                return seri;
            else
                throw new Exception("CMS unhandel Exception");
        }

        public bool ModefiyEmployeeInfo(string Employeeserial,string Employeename,string id,string phone,string address,string userrole)
        {
          
            // All five fields are overwritten; a null argument becomes an empty string. The row is
            // matched by serial, and if no serial matches, nothing changes and true is still
            // returned.
            string sqlstring1 = "update Login set [name]=@name" 
                + ",address=@address"
                + ",[Id]=@id" 
                + ",phone=@phone" 
                + ",Userrole=@userrole"
                + " where serial=@serial";
            return RunInTransaction(sqlstring1,
                TextParameter("@name", Employeename),
                TextParameter("@address", address),
                TextParameter("@id", id),
                TextParameter("@phone", phone),
                TextParameter("@userrole", userrole),
                TextParameter("@serial", Employeeserial));
        }

        public void   LateRegisteration(string studentserial)
        {
            //here to record any late students that didn't assgin teh lecture table
            //... this function record Late serial must be created before to be able for student to see his own lecture table
            //... for saving the power in my hand instead of student, to make him fullfill his lecture table on time
            if (myconnection.State == ConnectionState.Closed)
            {
                myconnection.Open();

            }
            try
            {
                // One row per call. Calling twice for the same student adds whatever the Late
                // table allows for duplicates.
                string sqlstring1 = "insert into Late(Student) values(@student)";
                SqlCommand mycmd = new SqlCommand(sqlstring1, myconnection);
                mycmd.Parameters.Add(TextParameter("@student", studentserial));
                mycmd.ExecuteNonQuery();
                myconnection.Close();
                
            }
            catch (Exception exp)
            {
                throw exp;
            }
            finally
            {
                if (myconnection.State == ConnectionState.Open)
                {
                    myconnection.Close();
                }
            }
        }

        public ArrayList  LateStudents()
        {
            //this function to get the students that are late and didn't assgin the lecture table
            if (myconnection.State == ConnectionState.Closed)
            {
                myconnection.Open();

            }
            ArrayList mylist = new ArrayList();
            try
            {
                // Lists students found in neither Currentterm nor Late, so a student drops off
                // this list once registered or once recorded as late.
                string sqlstring1 = "select stu.student as stuserial,login.[name] as stuname ";
                sqlstring1 += "from student as stu join login ";
                sqlstring1+="on stu.student=login.serial ";
                sqlstring1+="where stu.student not in ";
                sqlstring1+="( ";
                sqlstring1+="select Student from Currentterm ";
                sqlstring1+=") and stu.student not in";
                sqlstring1 += "( ";
                sqlstring1 += "select Student from Late ";
                sqlstring1 += ")";
                SqlCommand mycmd = new SqlCommand(sqlstring1, myconnection);

                SqlDataReader dr = mycmd.ExecuteReader();
                while (dr.Read())
                {
                    // Each row becomes a latestudent value stored in the ArrayList. An empty
                    // result gives an empty list, not null.
                    latestudent temp = default(latestudent);
                    temp.serial = dr["stuserial"].ToString();
                    temp.name=dr["stuname"].ToString();
                    mylist.Add(temp);
                }

                dr.Close();
                myconnection.Close();
               
                return mylist;
            }
            catch (Exception exp)
            {
                throw exp;
            }
            finally
            {
                if (myconnection.State == ConnectionState.Open)
                {
                    myconnection.Close();
                }
            }
            
        }

        public ArrayList EmployeePermission()
        {
            
            if (myconnection.State == ConnectionState.Closed)
            {
                myconnection.Open();

            }
            //this function for getting all the employee permission list to show it in the forms for the admin to assign the permissions
            ArrayList per = new ArrayList();
            try
            {
                string sqlstring1 = "select \tusro.Userrole as roleserial, ";
                sqlstring1+="usro.[Description] as descrip, ";
                sqlstring1 += "usro.[name] as rolename, ";
                sqlstring1 += "dept.Department as roledep ";
                // Inner join, so a role with no Deptrole row is never returned. A role linked to
                // several departments appears once, holding all of them.
                sqlstring1 += "from Deptrole as Dept join Userrole as usro ";
                sqlstring1+="on Dept.Userrole=usro.Userrole ";
                sqlstring1 += "order by usro.Userrole";
                SqlCommand mycmd = new SqlCommand(sqlstring1, myconnection);
                SqlDataReader dr = mycmd.ExecuteReader();
                string temserial = "";
                EmployeeRole role=new EmployeeRole();
                while (dr.Read())
                {
                    // Relies on the "order by usro.Userrole" in the query. Rows for the same role
                    // must come one after another so that a single EmployeeRole collects all of
                    // its departments. Without that order, the same role would be added again for
                    // each new run of rows.
                    if (temserial != dr["roleserial"].ToString())
                    {
                        role = new EmployeeRole();
                        role.RoleSerial = temserial = dr["roleserial"].ToString();
                        role.RoleName = dr["rolename"].ToString();
                        role.Description = dr["descrip"].ToString();
                        per.Add(role);
                    }
                    // Runs for every row, including the first row of a role. Each joined row adds
                    // exactly one department to the role currently being built.
                    role.Department.Add(dr["roledep"].ToString());
                }

                dr.Close();
                myconnection.Close();
                return per;
            }
            catch (Exception exp)
            {
                throw exp;
            }
            finally
            {
                if (myconnection.State == ConnectionState.Open)
                {
                    myconnection.Close();
                }
            }
            
        }

        /// <summary>
        /// Static, so it works on whatever connection is passed in. It opens that connection if
        /// needed and always leaves it closed. Accounts of Type 2 are listed.
        /// </summary>
        public static ArrayList RegistOfficeMangers(SqlConnection mycon)  //the manger for the registration in this type of account is 2
        {
            string CMDstring = "SELECT login.serial, Login.[name] FROM Login Where Type=2";
            try
            {
                // Opened inside the try so that the finally block also closes the connection if
                // opening partly fails.
                if (mycon.State == ConnectionState.Closed) mycon.Open();                       //open the connection if it's closed
                SqlDataReader MYReader;
                ArrayList Serials = new ArrayList();
                SqlCommand Mycmd = new SqlCommand(CMDstring, mycon);
                MYReader = Mycmd.ExecuteReader();
                while (MYReader.Read())
                {
                    Actorinfo inf=new Actorinfo();
                    inf.ActorName= MYReader["name"].ToString();
                    inf.Actorserial= MYReader["serial"].ToString();

                    Serials.Add(inf);                                                 //add every item in the left list 
                }
                MYReader.Close();
                mycon.Close();
                return Serials;             //return an array list for every serial1
            }
            catch (Exception Exp)
            {
                throw Exp;

            }
            finally
            {
                if (mycon.State == ConnectionState.Open)
                {
                    mycon.Close();

                }
            }
        }

        /// <summary>
        /// Replaces all role-to-department assignments with the contents of per, whose items must
        /// be EmployeeRole objects.
        /// </summary>
        public void EmployeePermission(ArrayList per)
        {
            //this function assign the permission involed 
            //if the person didn't identfied as a person role has any of this true roll, this function throw an error exception in the lower level
            if (myconnection.State == ConnectionState.Closed)
            {
                myconnection.Open();

            }
           
            SqlCommand mycommand = new SqlCommand();
            SqlTransaction mytransaction = myconnection.BeginTransaction();
            try
            {
                mycommand.Transaction = mytransaction;
                mycommand.Connection = myconnection;
                // Every Deptrole row is deleted first and the whole set is then rebuilt from the
                // list. An empty list leaves no role-to-department links. Because this runs inside
                // the transaction, a failed insert rolls the delete back too.
                mycommand.CommandText = "delete from Deptrole ";
                mycommand.ExecuteNonQuery();
                foreach (EmployeeRole role in per)
                {
                    foreach (string dep in role.Department)
                    {
                        mycommand.CommandText = "insert into Deptrole(Userrole,Department) values(@userrole,@department)";
                        // One command object is reused for every insert, so the parameters from
                        // the previous pair must be cleared before new ones are added.
                        mycommand.Parameters.Clear();
                        mycommand.Parameters.Add(TextParameter("@userrole", role.RoleSerial));
                        mycommand.Parameters.Add(TextParameter("@department", dep));
                        mycommand.ExecuteNonQuery();

                    }
                }


                mytransaction.Commit();
                myconnection.Close();
            }
            catch (Exception exp)
            {
                mytransaction.Rollback();
                throw exp;
            }
            finally
            {
                if (myconnection.State == ConnectionState.Open)
                {
                    myconnection.Close();
                }
            }
        }

        /// <summary>
        /// Builds the next "Erg" serial as the highest existing one plus one.
        /// </summary>
        public static string GenerateSerial(SqlConnection mycon)
        {

            //this function is for creating or generating a form serial 
            //the format is  Erg00001
            //getting the max serial for this format, anad return the serial +1
            string prefix = "Erg";                                                 //the Special chareacter at start
            if (mycon.State == ConnectionState.Closed)
                mycon.Open();
            // Only serials that start with "Erg" are looked at, so other serial formats in Login
            // never affect the next number.
            string sqlstring1 = "select max(serial)	as Maxserial From Login ";       //SQL string to get the max serial item
            sqlstring1 = sqlstring1 + " Where serial like '" + prefix + "'+'%'";            //condition to get only special item with correct foramt
            try
            {
                SqlDataReader dr;
                SqlCommand Mycmd = new SqlCommand(sqlstring1, mycon);
                dr = Mycmd.ExecuteReader();
                while (dr.Read())                                                       //if start reading the return vlue
                {
                    // max(serial) compares strings, so it finds the highest number only while
                    // every Erg serial has the same width; the zero padding below keeps that
                    // width.
                    string maxserial = dr["Maxserial"].ToString().Trim();                     //get the max serial Erg00149 for example
                    string digits = maxserial == "" ? "0" : maxserial.Substring(3);                   //this will cut the first 3 chareacter (Erg) and have 00149
                    // Worked example: the max serial "Erg00149" loses its first three characters
                    // to give "00149", which parses to 149 and becomes 150.
                    int nextnumber = int.Parse(digits) + 1;                                     //here will make new integer 149 +1 =150
                    // The reader and connection are closed before the return, and the finally
                    // block then sees the connection closed and skips it.
                    dr.Close();
                    mycon.Close();
              
                    string formatted;
                    // Pads the number back to five digits, so 150 becomes "00150" and the result
                    // is "Erg00150". From 10000 on there is no padding, so 12345 gives "Erg12345".
                    if (nextnumber < 10)                                                      //ensure the format is 00150
                        formatted = "0000" + nextnumber.ToString();
                    else if (nextnumber < 100)
                        formatted = "000" + nextnumber.ToString();
                    else if (nextnumber < 1000)
                        formatted = "00" + nextnumber.ToString();
                    else if (nextnumber < 10000)
                        formatted = "0" + nextnumber.ToString();
                    else
                        formatted = nextnumber.ToString();
                    return prefix + formatted;                                             //finally concat the first chareacter with the max serial format +1 


                }
                throw new Exception("CMS application: un exception error ");          //if no value return
            }
            catch (Exception Exp)
            {
                throw Exp;
            }
            finally
            {
                if (mycon.State == ConnectionState.Open)
                {
                    mycon.Close();
                }
            }


        }

         /// <summary>
         /// Loads the current lecture table and the latest term serial once, at construction.
         /// </summary>
         public Reg_Office_Manager(SqlConnection mycon,string serial) : base(mycon,serial)
        {
            // The table is loaded before the connection is opened here, using this object's serial
            // with the Off_mangUpdateLec operation.
            currenttable = new QuareTable(myconnection, this.serial, TableOperation.Off_mangUpdateLec);
            if (myconnection.State == ConnectionState.Closed)
            {
                myconnection.Open();

            }
            // The current term is taken as the row with the highest Term value. ExecuteScalar
            // returns that row's first column. If Term has no rows, the result is null and
            // ToString throws; the connection is closed either way.
            try
            {
                string term = "select top 1 * from Term ";
                term +="order by Term.Term desc";
                SqlCommand mycommand = new SqlCommand(term, myconnection);
                CurrentTermSerial=mycommand.ExecuteScalar().ToString();
            }
            finally
            {
                if (myconnection.State == ConnectionState.Open)
                {
                    myconnection.Close();
                }
            }
        }

        public bool PlaceNewLecTable(Table tab)             //this function to start assgin the new lecture table for every new term
        {
            //this function check the old table is empty
            //need to place a laccations and doctor for every lecture
            //then pass the the table and check the validation for the table
            //then place the table for the new time

            if (currenttable.TableSubjectCount > 0)
                return false;

            ArrayList err1, err2;
            // The plan checks run only when a flag is false. The flags are then read again, and
            // false is returned unless both are now true.
            if (!tab.DoctorPlan || !tab.LocationPlan)
            {
                tab.CheckLocationplan(out err1);
                tab.CheckDoctorplan(out  err2);
                if (!tab.DoctorPlan || !tab.LocationPlan)
                {
                    return false;
                }
            }
            //this for commiting the query thet the all table is correct
            if (myconnection.State == ConnectionState.Closed)
            {
                myconnection.Open();

            }
            // All lecture inserts run in one transaction. If any insert throws, none are kept and
            // the method returns false rather than rethrowing.
            SqlTransaction mytransaction = myconnection.BeginTransaction();
            try
            {
                foreach (SubjectLecture act in tab)
                {
                    SqlCommand mycommand = new SqlCommand();
                    mycommand.Transaction = mytransaction;
                    mycommand.Connection = myconnection;
                    mycommand.CommandText = "insert into Lecture(Subject,Subjectday,Starthour,Endhour,Location,Doctor) ";
                    mycommand.CommandText += "values(@subject,@day,@start,@end,@location,@doctor)";
                    mycommand.Parameters.Add(TextParameter("@subject", act.subInfo.GetSerial));
                    // Start and end are stored as the text of their integer enum values, the day as
                    // Myconvert's code (Saturday = 0).
                    mycommand.Parameters.Add(TextParameter("@day", (((int)act.date.MyDayOfWeek + 1) % 7).ToString()));
                    mycommand.Parameters.Add(TextParameter("@start", ((int)act.date.Start).ToString()));
                    mycommand.Parameters.Add(TextParameter("@end", ((int)act.date.End).ToString()));
                    mycommand.Parameters.Add(TextParameter("@location", act.SubLocation.Serial));
                    mycommand.Parameters.Add(TextParameter("@doctor", act.DoctorSerial));
                    mycommand.ExecuteNonQuery();
                }
                
                mytransaction.Commit();
               
              
                if (myconnection.State == ConnectionState.Open)
                {
                    myconnection.Close();
                }
                    //finally after finishing all the verification , you must check the key intigrity in the lower level and the other controls
                return true;
            }
            catch (Exception)
            {
                mytransaction.Rollback();
                return false;
            }
            finally
            {
                if (myconnection.State == ConnectionState.Open)
                {
                    myconnection.Close();
                }
            }

        }

        public bool UpdateLecTable(Table tab)                           //this function for update the lector render, if there is any modification on the table 
                                                                        //there are many condition here :
                                                                        // the table shouldn't be empty
                                                                        //the table should have locations
                                                                        //the table should have a doctor render
        {

            // An update needs a saved table to work on. A new term's first table must go through
            // PlaceNewLecTable instead.
            if (currenttable.TableSubjectCount == 0)
                return false;

            ArrayList err, err1;
            // The location and lecturer checks run only when the matching flag on tab is false.
            if (!tab.LocationPlan)
                if (tab.CheckLocationplan(out err))
                    return false;
                
            if (!tab.DoctorPlan)
                if (tab.CheckDoctorplan(out err1))
                    return false;
            //this for commiting the query thet the all table is correct
            if (myconnection.State == ConnectionState.Closed)
            {
                myconnection.Open();

            }
            // The updates, deletes and inserts share one transaction. Any exception rolls all of
            // them back and returns false instead of throwing.
            SqlTransaction mytransaction = myconnection.BeginTransaction();
            try
            {
                //we don't need to add to drop all the data tables we only need (continously drop and add)
                foreach (SubjectLecture act in currenttable)
                {
                    // Each subject already saved is either updated from tab's lecture and then
                    // removed from tab, or deleted when tab no longer holds it. The removal must
                    // come before the insert loop below; otherwise that loop would insert the
                    // subject a second time.
                    if (tab.Contains(act.subInfo.GetSerial))
                    {
                        SubjectLecture newlec = tab.RetreiveSubjectlect(act.subInfo.GetSerial);
                        SqlCommand mycommand = new SqlCommand();
                        mycommand.Transaction = mytransaction;
                        mycommand.Connection = myconnection;
                        string SQLtring = "update Lecture ";
                        SQLtring+="set Subjectday=@day, ";
                        SQLtring+="starthour=@start, ";
                        SQLtring+="Endhour=@end, ";
                        SQLtring+="Location=@location, ";
                        SQLtring+="Doctor=@doctor ";
                        SQLtring+="where Subject=@subject";
                        mycommand.CommandText = SQLtring;
                        mycommand.Parameters.Add(TextParameter("@day", (((int)newlec.date.MyDayOfWeek + 1) % 7).ToString()));
                        mycommand.Parameters.Add(TextParameter("@start", ((int)newlec.date.Start).ToString()));
                        mycommand.Parameters.Add(TextParameter("@end", ((int)newlec.date.End).ToString()));
                        mycommand.Parameters.Add(TextParameter("@location", newlec.SubLocation.Serial));
                        mycommand.Parameters.Add(TextParameter("@doctor", newlec.DoctorSerial));
                        mycommand.Parameters.Add(TextParameter("@subject", act.subInfo.GetSerial));
                        mycommand.ExecuteNonQuery();
                        tab.RemoveFromTable(act.subInfo.GetSerial);
                    }
                    else
                    {
                        SqlCommand mycommand1 = new SqlCommand();
                        mycommand1.Transaction = mytransaction;
                        mycommand1.Connection = myconnection;
                        mycommand1.CommandText ="delete from Lecture Where Subject=@subject";
                        mycommand1.Parameters.Add(TextParameter("@subject", act.subInfo.GetSerial));
                        mycommand1.ExecuteNonQuery();
                    }
                }

                // By this point tab holds only subjects that were not in the saved table, so each
                // one is inserted as a new lecture.
                foreach (SubjectLecture act in tab)
                {
                    SqlCommand mycommand2 = new SqlCommand();
                    mycommand2.Transaction = mytransaction;
                    mycommand2.Connection = myconnection;
                    mycommand2.CommandText = "insert into Lecture(Subject,Subjectday,Starthour,Endhour,Location,Doctor) ";
                    mycommand2.CommandText += "values(@subject,@day,@start,@end,@location,@doctor)";
                    mycommand2.Parameters.Add(TextParameter("@subject", act.subInfo.GetSerial));
                    mycommand2.Parameters.Add(TextParameter("@day", (((int)act.date.MyDayOfWeek + 1) % 7).ToString()));
                    mycommand2.Parameters.Add(TextParameter("@start", ((int)act.date.Start).ToString()));
                    mycommand2.Parameters.Add(TextParameter("@end", ((int)act.date.End).ToString()));
                    mycommand2.Parameters.Add(TextParameter("@location", act.SubLocation.Serial.Trim()));
                    mycommand2.Parameters.Add(TextParameter("@doctor", act.DoctorSerial.Trim()));
                    mycommand2.ExecuteNonQuery();
                }
                mytransaction.Commit();



                if (myconnection.State == ConnectionState.Open)
                {
                    myconnection.Close();
                }
                //finally after finishing all the verification , you must check the key intigrity in the lower level and the other controls
                return true;
            }
            catch (Exception)
            {
                mytransaction.Rollback();
                return false;
            }
            finally
            {
                if (myconnection.State == ConnectionState.Open)
                {
                    myconnection.Close();
                }
            }
        }
    }
}
