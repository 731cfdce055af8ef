/*
 * Loads a student on top of the login data. The constructor chains to Person for the login fields,
 * then reads the department and level, whether a Late row exists, the newest term, and every
 * subject result with their total. Registration works through Table objects: SubjectCanITake
 * builds one from a stored procedure, and RegstNow or AddRemoveWithdrow write a chosen Table into
 * Currentterm inside a transaction, after checking the student's current QuareTable and the
 * table's time plan. Static helpers build the next student serial and list all students. Each
 * query opens the shared connection when it is closed and closes it again in a finally block.
 */
using System.Collections ;
using System.Data.SqlClient; 
using System ;
using System.Data ;
namespace Registration_System_class 
{
	public class Student:Person 
	{
		
		/// <summary>
		/// The readonly fields are set only in the constructor's first-row branch; the term fields
		/// keep their defaults when the Term table is empty.
		/// </summary>
		public readonly StudentLevel   studentlevel ;
        public readonly bool Late;
		
		public readonly string Department,CurrentTerm;
		public readonly float StudentSum ;
		public readonly System.DateTime TermStratDate;
		public readonly TermType  termtype ;
		/// <summary>
		/// Stays null when the student has no Result rows, and Result() then returns null rather
		/// than an empty list.
		/// </summary>
		private ArrayList myresult;
        private QuareTable MyTable;
        /// <summary>
        /// Each read builds a new QuareTable from the database and replaces MyTable with it, so
        /// reading this property also refreshes MyTable.
        /// </summary>
        public QuareTable GetMyTable
        {
            get 
            {
                MyTable = new QuareTable(myconnection, serial, TableOperation.StudentQueryLec);
                return MyTable;
            }
        }

		/// <summary>
		/// The base constructor has already loaded the login row and closed the connection, so the
		/// connection is opened again for the student queries.
		/// </summary>
		public Student(SqlConnection myconn,string myserial):base(myconn,myserial)
		{
			
            string mycommand1 = "SELECT * FROM "
                               + "Student Where "
                               + "Student=@serial";
            try
            {
                if (myconnection.State == ConnectionState.Closed)
                    myconnection.Open();
                SqlDataReader myReader;
                SqlCommand mycommand = new SqlCommand(mycommand1, myconnection);
                mycommand.Parameters.AddWithValue("@serial", serial.Trim());
                myReader = mycommand.ExecuteReader();
                // Only the first Student row is used; each later query reuses the connection,
                // which works because the previous reader is closed before the next command runs.
                while (myReader.Read())
                {
                    Department = myReader["Department"].ToString();
                    studentlevel = Myconvert.convettolevel(Convert.ToInt16(myReader["Slevel"]));
                    myReader.Close();
                    ///learn if he is late///
                    
                    mycommand1 = "Select Student from Late where Student=@serial";
                    mycommand = new SqlCommand(mycommand1, myconnection);
                    mycommand.Parameters.AddWithValue("@serial", serial);
                    myReader = mycommand.ExecuteReader();
                    // Late is true when any row in Late names this student; only whether a row
                    // exists matters.
                    Late = myReader.HasRows;
                    myReader.Close();
                    ///on going term///
                    mycommand1 = "select top 1 * from Term ";
                    mycommand1 += "order by Term.Term desc";
                    mycommand = new SqlCommand(mycommand1, myconnection);
                    myReader = mycommand.ExecuteReader();
                    while (myReader.Read())
                    {
                        CurrentTerm = myReader["Term"].ToString();
                        TermStratDate = Convert.ToDateTime(myReader["Startdate"]);
                        termtype = Myconvert.convettotermtype(Convert.ToInt16(myReader["Type"]));
                    }
                    myReader.Close();
                    ///////////////////////Result////////////////////////////
                    mycommand1 = "SELECT * FROM Result join Subject on Result.Subject=Subject.Subject where Student=@serial";
                    mycommand = new SqlCommand(mycommand1, myconnection);
                    mycommand.Parameters.AddWithValue("@serial", serial);
                    myReader = mycommand.ExecuteReader();
                    // StudentSum is a plain total, not an average: results 80 and 65 give 145.
                    if (myReader.HasRows)
                    {
                        myresult = new ArrayList();
                        StudentSum = 0.0f;
                        while (myReader.Read())
                        {
                            myresult.Add(new SubjectResult(myReader["Name"].ToString(), myReader["Term"].ToString()
                                , float.Parse(myReader["Result"].ToString())));
                            StudentSum += float.Parse(myReader["Result"].ToString());
                        }
                    }
                    myReader.Close();
                    /*****************************************************/
                    myconnection.Close();
                    // MyTable is filled once here; GetMyTable rebuilds it whenever it is read.
                    MyTable = new QuareTable(myconn, myserial, TableOperation.StudentQueryLec);
                    return;
                }
                myReader.Close();
                myconnection.Close();
                // Reaching this line means no Student row has this serial, even though the login
                // row existed.
                throw new  Exception("CMS APPLICATION:No Location Have this Serial");
            }
            catch (Exception exep)
            {
                throw exep;
            }
            finally
            {
                if (myconnection.State == ConnectionState.Open)
                    myconnection.Close();
            }
		}
        ///genrate serial//
		static public string GenrateSerial(SqlConnection mycon)
		{
			// Serials are a letter, two year digits and a five-digit counter. The next serial
			// takes the highest S serial, adds one to its counter and stamps it with the current
			// year, so the counter keeps counting across years instead of restarting.
			if (mycon.State==ConnectionState.Closed)
				mycon.Open ();
			string mycommand1="select max(serial) as Maxserial From Login ";
			mycommand1+=" Where serial like 'S'+'%'";
			try
			{
				SqlCommand mycommand=new SqlCommand(mycommand1,mycon);
				SqlDataReader myReader=mycommand.ExecuteReader ();
				while (myReader.Read())
				{
					// MAX over no rows still returns one row holding NULL, which ToString turns
					// into an empty string, so the fallback below handles the first student.
					string lastserial=myReader["Maxserial"].ToString();
					// With the fallback S0000000 the counter reads 00000, so the first serial ends
					// in 00001.
					if (lastserial=="") lastserial="S0000000";
					// Substring(3) skips the letter and the two year digits: for a maximum of
					// S2300041 it gives 00041, which becomes 42 and is padded below to 00042.
					string number=lastserial.Substring(3);
					int newnumber=int.Parse (number)+1;
					myReader.Close ();
					mycon.Close ();
					string mynumber;
					// Padding reaches five digits only; from 100000 on the counter is written as
					// is and the serial gets longer.
					if (newnumber<10)
						mynumber="0000"+newnumber.ToString ();
					else 
						if (newnumber<100)
							mynumber="000"+newnumber.ToString ();
						else 
							if (newnumber<1000)
								mynumber="00"+newnumber.ToString ();
							else
								if (newnumber<10000)
									mynumber="0" +newnumber.ToString ();
								else
									mynumber=newnumber.ToString ();
									
					// The first letter is always S, from the LIKE filter or the fallback;
					// Substring(2,2) of a four-digit year gives its last two digits.
					return lastserial.Substring(0,1)+System.DateTime.Now.Year.ToString().Substring (2,2)+mynumber;
				}
			throw new Exception ("CMS application: un exception error ");

			}
			catch (Exception exp)
			{
				throw exp ;
			}
			finally 
			{
				if (mycon.State==ConnectionState.Open)
					mycon.Close ();
			}
		}
		public ArrayList Result()
		{
			return myresult;
		}
		//---------Subject and location and Time PLan
		public Table SubjectCanITake()
		{
			// Each row of the SubjectCanITake stored procedure becomes one Table entry that pairs
			// a Subject (name, code, credit) with its Location and a MyTimeLec of day, start hour
			// and end hour, the numeric columns mapped through Myconvert.
			Table mytable=new Table ();
			if (myconnection.State==ConnectionState.Closed)
				myconnection.Open ();
            try
            {
                SqlCommand mySqlCommand1 = new SqlCommand("SubjectCanITake", myconnection);
                mySqlCommand1.CommandType = CommandType.StoredProcedure;
                SqlParameter myparam;
                // @Student is sent as Char(8), the width of a serial with a five-digit counter.
                myparam = mySqlCommand1.Parameters.Add("@Student", SqlDbType.Char, 8);
                myparam.Direction = ParameterDirection.Input;
                myparam.Value = serial;
                SqlDataReader myReader;
                myReader = mySqlCommand1.ExecuteReader();
                while (myReader.Read())
                {
                    mytable.Add(new Subject(myReader["Name"].ToString(), myReader["Subject"].ToString(),
                       float.Parse(myReader["Credit"].ToString())), new
                            Location(myconnection, myReader["Location"].ToString()
                            , Myconvert.converttolocation(Convert.ToInt16(myReader["loctype"]))), new MyTimeLec(Myconvert.converttodayofweek(Convert.ToInt16(myReader["Subjectday"]))
                            , Myconvert.convettohoure(Convert.ToInt16(myReader["Starthour"])), Myconvert.convettohoure(Convert.ToInt16(myReader["Endhour"]))));
                }
                myReader.Close();
                myconnection.Close();
                return mytable;
            }
            catch (Exception err)
            {
                throw err;
            }
            finally
            {
                if (myconnection.State == ConnectionState.Open)
                    myconnection.Close();
            }
		}

        /// <summary>
        /// First registration: refused when the student already has any subject in the current
        /// table, or when the table's TimePlan flag is false and CheckTimeplan returns true; the
        /// list CheckTimeplan returns is not used here.
        /// </summary>
        public bool RegstNow(Table tab)
        {
            if (GetMyTable.TableSubjectCount > 0)
                return false;
            ArrayList myConf;
            if (!tab.TimePlan && tab.CheckTimeplan(out myConf))
                return false;
            if (this.myconnection.State == ConnectionState.Closed)
                this.myconnection.Open();
            // All inserts share one transaction, so a failure on any subject also undoes the
            // subjects inserted before it.
            SqlTransaction mytrans = myconnection.BeginTransaction();
            try
            {
                foreach (SubjectLecture obj in tab)
                {
                    SqlCommand mycommand = new SqlCommand();
                    mycommand.Transaction = mytrans;
                    mycommand.Connection = myconnection;
                    mycommand.CommandText = "insert into Currentterm(Student,Subject) ";
                    mycommand.CommandText += "values(@student,@subject)";
                    mycommand.Parameters.AddWithValue("@student", this.serial ?? string.Empty);
                    mycommand.Parameters.AddWithValue("@subject", obj.subInfo.GetSerial ?? string.Empty);
                    mycommand.ExecuteNonQuery();
                }
                mytrans.Commit();
                if (myconnection.State == ConnectionState.Open)
                    myconnection.Close();
                return true;
            }
            catch (Exception)
            {
                // Here the exception goes no further: the rollback undoes any partial inserts and
                // the caller only gets false.
                mytrans.Rollback();
                return false;
            }
            finally
            {
                if (myconnection.State == ConnectionState.Open)
                    myconnection.Close();
            }
        }
        //----------------
        static public ArrayList Students(SqlConnection mycon)
        {
            // Returns the name and serial of every login that has a Student row, as Actorinfo
            // entries in reader order.
            string commandsrt = "SELECT login.serial, Login.[name] FROM Student ";
            commandsrt += "join Login on Student.Student=login.serial";
		    try
		    {
				if (mycon.State==ConnectionState.Closed)
					mycon.Open ();
                SqlDataReader  myReader;
				ArrayList mylist=new ArrayList();
                SqlCommand mySqlCommand1 = new SqlCommand(commandsrt, mycon);
                myReader =mySqlCommand1.ExecuteReader();
                while (myReader.Read())
                {
                    Actorinfo mylst = new Actorinfo();
                    mylst.ActorName = myReader["name"].ToString();
                    mylst.Actorserial = myReader["serial"].ToString();
                    mylist.Add(mylst);
                }
                myReader.Close();
                mycon.Close();
                return mylist;
		    }
            catch(Exception exrp)
            {
                throw exrp;
            }
		    finally
		    {
                if (mycon.State == ConnectionState.Open)
                    mycon.Close();
		    }
        }
        /// <summary>
        /// Changes an existing registration: at least one current subject is required, the same
        /// TimePlan check as RegstNow applies, and Currentterm is then made to match tab.
        /// </summary>
        public bool AddRemoveWithdrow(Table tab)
        {
            // This GetMyTable call also refreshes MyTable, which the first loop below walks.
            if (GetMyTable.TableSubjectCount == 0)
                return false;
            ArrayList myConf;
            if (!tab.TimePlan && tab.CheckTimeplan(out myConf))
                return false;
            if (this.myconnection.State == ConnectionState.Closed)
                this.myconnection.Open();
            SqlTransaction mytrans = this.myconnection.BeginTransaction();
            try
            {
                // Subjects that stay are removed from tab so they are not inserted again, and
                // subjects missing from tab are deleted. With current A, B and requested B, C, A
                // is deleted, B is dropped from tab and only C reaches the insert loop; the
                // caller's tab is changed by this.
                foreach (SubjectLecture obj in MyTable)
                {
                    if (tab.Contains(obj.subInfo.GetSerial))
                        tab.RemoveFromTable(obj.subInfo.GetSerial);
                    else
                    {
                        SqlCommand mycommand = new SqlCommand();
                        mycommand.Transaction = mytrans;
                        mycommand.Connection = this.myconnection;
                        mycommand.CommandText = ("delete from Currentterm Where Student=@student"
                        + " and Subject=@subject");
                        mycommand.Parameters.AddWithValue("@student", this.serial ?? string.Empty);
                        mycommand.Parameters.AddWithValue("@subject", obj.subInfo.GetSerial ?? string.Empty);
                        mycommand.ExecuteNonQuery();
                    }
                }
                foreach (SubjectLecture obj in tab)
                {
                    SqlCommand mycommand = new SqlCommand();
                    mycommand.Transaction = mytrans;
                    mycommand.Connection = myconnection;
                    mycommand.CommandText = "insert into Currentterm(Student,Subject) ";
                    mycommand.CommandText += "values(@student,@subject)";
                    mycommand.Parameters.AddWithValue("@student", this.serial ?? string.Empty);
                    mycommand.Parameters.AddWithValue("@subject", obj.subInfo.GetSerial ?? string.Empty);
                    mycommand.ExecuteNonQuery();

                }
                mytrans.Commit();
                if (myconnection.State == ConnectionState.Open)
                    myconnection.Close();
                return true;

            }
            catch (Exception )
            {
                // Deletes and inserts commit together, so any exception rolls all of them back and
                // the caller only gets false.
                mytrans.Rollback();
                return false;
            }
            finally
            {
                if (myconnection.State == ConnectionState.Open)
                    myconnection.Close();
            }
        }
    }
}
