/*
 * Represents one user row of the login table and holds the SqlConnection that every query here
 * runs on. The public constructor only stores the connection. loginfun then matches a username and
 * password, reads the serial and type, and hands both to the matching subclass, whose constructor
 * chains to the protected constructor that loads the full login row. forgetPassword, modifyaccount
 * and CreateAccount work on the same login table. Each query method opens the shared connection if
 * it is closed and closes it in its finally block, so callers get it back closed.
 */
using System;
using System.Data ;
using System.Data.SqlClient;
using System.Web.Mail;
namespace Registration_System_class
{
	 
	
	public class Person
	{
        public string getroleserial
        {
            get { return roleserial; }
        }
        public string getphone
        {
            get { return phone; }
        }
        public string getname
        {
            get
            {
                return name;
            }
        }
        public string getpassword
        {
            get
            {
                return password;
            }
        }
        public string getemail
        {
            get
            {
                return email;
            }
        }
        public string getusername
        {
            get
            {
                return username;
            }
        }
        public string getid
        {
            get
            {
                return id;
            }
        }
		public string getserial
		{
			get
			{
				return serial ;
			}
		}
		public  DateTime getdateofbirth
		{
			get
			{
				return dateofbirth ;
			}
		}
		public string getaddress
		{
			get
			{
				return address ;
			}
		}
		/// <summary>
		/// Returns the same connection object this person was built with, so subclasses and callers
		/// query through one shared connection.
		/// </summary>
		public  SqlConnection getmyconnection
		{
			get
			{
				return myconnection;
			}
		}
		public PersonType GetPersonType
		{
			get
			{
				return Type;
			}
		}
		/*****************************************/
		protected string name,password,username,email;
		/// <summary>
		/// serial is the login key: modifyaccount trims and sends it, so it must first be set by
		/// the protected constructor, loginfun or CreateAccount.
		/// </summary>
		protected string id,serial;
		protected DateTime dateofbirth;
		protected string address;
		protected string roleserial;
        protected string phone;
		/// <summary>
		/// Filled from the login type column by the protected constructor and loginfun; on an
		/// object from the public constructor it holds the enum default until loginfun finds a
		/// match.
		/// </summary>
		protected PersonType Type;
		protected SqlConnection myconnection;
        //******************************************/
        public Person(SqlConnection myconn)
        {
            // No query runs here; the connection only has to start closed, because the query
            // methods open it when they find it closed.
            this.myconnection = myconn;
            if (this.myconnection.State == ConnectionState.Open)
                this.myconnection.Close();
        }
        /// <summary>
        /// Loads every column of the login row whose serial matches the trimmed serial; subclass
        /// constructors chain here, so they start with these fields filled and the connection
        /// closed.
        /// </summary>
        protected Person(SqlConnection  myconn,string serial)
		{
			myconnection=myconn;
			this.serial=serial;
			try
			{
				if (myconnection.State==ConnectionState.Closed )
					myconnection.Open();
				SqlDataReader myReader1;
                string mycommand = "SELECT * FROM login Where serial=@serial";
				SqlCommand mySqlCommand1=new  SqlCommand(mycommand,myconnection);
				mySqlCommand1.Parameters.AddWithValue("@serial", this.serial.Trim());
				myReader1=mySqlCommand1.ExecuteReader ();
				// Only the first matching row is read: the fields are filled, the reader and
				// connection are closed and the constructor returns, so reaching the line after
				// the loop means no row matched.
				while (myReader1.Read ())
				{
					name=myReader1["name"].ToString ();
					password=myReader1["password"].ToString ();
					username=myReader1["username"].ToString ();
					email=myReader1["email"].ToString ();
					id=myReader1["id"].ToString ();
					// DOB is cast straight to DateTime, so a NULL in that column throws here
					// instead of leaving a default date.
					dateofbirth=(DateTime)myReader1["DOB"];
					address=myReader1["address"].ToString ();
					phone=myReader1["phone"].ToString ();
                    // The numeric Type column becomes a PersonType through
                    // Myconvert.converttoperson.
                    Type = Myconvert.converttoperson(Convert.ToInt16(myReader1["Type"]));
					roleserial =myReader1["userrole"].ToString ();
					myReader1.Close ();
					myconnection.Close ();
			  		return ;
				}
				throw new Exception ("CMS Application: person not found");
			}
			catch (Exception exp)
			{
				// Passes the failure on to the caller; the finally block below still closes the
				// connection.
				throw exp;
			}
			finally 
			{
				if (myconnection.State==ConnectionState.Open )
					myconnection.Close ();
			}
		}
		/// <summary>
		/// Returns a fully loaded subclass for the first login row that matches the trimmed
		/// username and password, or null when none matches; mytype1 reports the type that was
		/// read.
		/// </summary>
		public Person  loginfun(string pass_word,string user_name,out PersonType mytype1)
		{
			string mycommand2;

			mycommand2="SELECT "
				+"login.password,"
				+"login.username,"
				+"login.serial,"
                +"login.type "
				+"FROM login Where password=@password and " 
				+"username=@username";
			string trimmedpassword=pass_word.Trim();
			string trimmedusername=user_name.Trim();
			try
			{
				if (myconnection.State==ConnectionState.Closed )
					myconnection.Open ();
				SqlCommand mycommand1=new  SqlCommand(mycommand2,myconnection);
				mycommand1.Parameters.AddWithValue("@password", trimmedpassword);
				mycommand1.Parameters.AddWithValue("@username", trimmedusername);
				SqlDataReader myReader =mycommand1.ExecuteReader ();
			
				while(myReader.Read ())
				{
					serial=myReader["serial"].ToString();
                    Type = Myconvert.converttoperson(Convert.ToInt16(myReader["type"]));
					mytype1=Type;
					myReader.Close();
					// The reader and connection are closed before the switch because each subclass
					// constructor opens the connection again and runs its own queries on it.
					myconnection.Close ();
                    // Each listed PersonType maps to its subclass, built from the same connection
                    // and serial; any other type returns null even though mytype1 is already set.
                    switch (Type)
					{
						case PersonType.Doctor :
                            return new Doctor(myconnection, serial);
                        
						case PersonType.CollegeManger :
                            return new CollegeManger(myconnection, serial);
                        
						case PersonType.Student :
                            return new Student(myconnection, serial);

						case PersonType.Employee  :
                            return new Employee(myconnection, serial);

                        case PersonType.Reg_Office_Manger :
                            return new Reg_Office_Manager(myconnection, serial);

						default:
							return null;
					}//switch//
					
				} //while
				myReader.Close();
				myconnection.Close ();
				// With no match the out parameter must still be assigned, so it gets whatever Type
				// already holds, which on a fresh object is the enum default.
				mytype1=Type;
				return null;
			}//try //
			catch (Exception exop)
			{
				throw exop ;
			}
			finally 
			{
				if (myconnection.State==ConnectionState.Open)
					myconnection.Close ();
			}
		}
		/// <summary>
		/// Finds the login row for this serial and username and, for the first match, mails its
		/// stored password to its stored email through the SMTP server on localhost; returns false
		/// when no row matches.
		/// </summary>
		public bool forgetPassword(string serial,string username)
		{
			string mycommand3;
			mycommand3="SELECT "+"login.password,"+"login.email "+"FROM login Where serial=@serial and "
				+"username=@username";
			try
			{
				if (myconnection.State==ConnectionState.Closed )
					myconnection.Open ();
				SqlCommand     mySqlCommand1=new  SqlCommand(mycommand3,myconnection);
				// Null arguments are sent as empty strings, so each parameter always carries a
				// value and a null simply matches no row.
				mySqlCommand1.Parameters.AddWithValue("@serial", serial ?? string.Empty);
				mySqlCommand1.Parameters.AddWithValue("@username", username ?? string.Empty);
				SqlDataReader myReader =mySqlCommand1.ExecuteReader ();
			
				while(myReader.Read ())
				{
					MailMessage m = new MailMessage();
					m.From ="admin@school.example";
					m.To =myReader["email"].ToString().Trim ();
					m.Body ="your password is "+myReader["password"].ToString ();
					// SmtpMail is the static System.Web.Mail sender; its server is set just before
					// each send.
					SmtpMail.SmtpServer ="localhost";
					SmtpMail.Send(m);
					myReader.Close();
					myconnection.Close ();
					return true;
				}
				myReader.Close();
				myconnection.Close ();
				return false;
			}
			catch (Exception exp)
			{
				throw exp ;
			}
			finally 
			{
				if (myconnection.State==ConnectionState.Open )
					myconnection.Close ();
			}
		}
		//===========================================================================
		public bool modifyaccount(string newusername,string newpassword,string newemail)
		{
			// Runs the modifyaccount stored procedure with the current serial and the trimmed new
			// username, password and email; the result is true only when exactly one row is
			// affected, so zero or several rows give false.
			try
			{
				if (myconnection.State==ConnectionState.Closed )
					myconnection.Open ();
				SqlCommand myinsertCommand1=new  SqlCommand();
				myinsertCommand1.CommandType=CommandType.StoredProcedure;
				myinsertCommand1.CommandText="modifyaccount";
				myinsertCommand1.Connection=myconnection;
				SqlParameter myparam;
				myparam = myinsertCommand1.Parameters.Add("@myserial",SqlDbType.Char);
				myparam.Direction = ParameterDirection.Input;
				// A null serial field throws at this Trim before the procedure runs.
				myparam.Value=serial.Trim() ;
				myparam = myinsertCommand1.Parameters.Add("@myUsername",SqlDbType.VarChar,80);
				myparam.Direction=ParameterDirection.Input ;
				myparam.Value=newusername.Trim() ;
				myparam = myinsertCommand1.Parameters.Add("@myPassword",SqlDbType.VarChar,80);
				myparam.Direction=ParameterDirection.Input ;
				myparam.Value=newpassword.Trim();
				myparam = myinsertCommand1.Parameters.Add("@myEmail",SqlDbType.VarChar,80);
				myparam.Direction=ParameterDirection.Input ;
				myparam.Value=newemail.Trim();
				int i=myinsertCommand1.ExecuteNonQuery();
				if (i==1)
				{
					myconnection.Close ();
					return true;
				}
				
				else
				{
				 	myconnection.Close ();
					return false;
				}
			}
			catch (Exception y)
			{
				throw y;
			}
			finally 
			{
				if (myconnection.State==ConnectionState.Open )
					myconnection.Close ();
			}
		}
		/// <summary>
		/// Claims an unused login row: this succeeds only if a row with this serial exists whose
		/// username, password and email are all still NULL.
		/// </summary>
		public bool CreateAccount(string myserial,string newusername
			,string newpassword,string newemail)
		{
			try
			{
				if (myconnection.State==ConnectionState.Closed )
					myconnection.Open ();
				string mycommand3=
					"Select [serial] From Login Where [Username]is null and [Password]is null";
				mycommand3+=" and [Email] is null and serial=@serial";
				SqlCommand myinsertCommand1=new  SqlCommand(mycommand3,myconnection);
				myinsertCommand1.Parameters.AddWithValue("@serial", myserial.Trim());
				SqlDataReader myReader=myinsertCommand1.ExecuteReader();
				// The reader has to be closed before modifyaccount runs, because that method
				// executes another command on this same connection.
				if (myReader.HasRows)
				{
                    serial = myserial.Trim();
					myReader.Close ();
                    
                    // serial is set first because modifyaccount reads the field. Its return value
                    // is not checked, so true here means an unclaimed row was found, not that the
                    // update touched a row; modifyaccount also closes the connection in its
                    // finally.
                    modifyaccount(newusername, newpassword, newemail);
                    if (myconnection.State == ConnectionState.Open)
                        myconnection.Close();
                    return true;
                }
                ///اذا حسابه عليه مسجل///
				
				myReader.Close ();
				myconnection.Close ();
				return false;
			}
			catch (Exception y)
			{
				throw y;
			}
			finally 
			{
				if (myconnection.State==ConnectionState.Open)
					myconnection.Close ();
			}
		}
	
	}//class Person //	
}//n.s Registration_System_class //
