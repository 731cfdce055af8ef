/*
 * Represents a teaching staff member loaded from the Doctor table and lets them record marks for
 * the subjects they lecture. The constructor fills the profile fields, the latest term and the
 * lecture table, and MarkRegisteration checks that table before any query. Marking reads the
 * students enrolled in a subject, keeps only the submitted entries that match them, then moves
 * each student's mark from Currentterm into Result. Methods that query open the shared connection
 * when it is closed and close it before returning or in finally. Static helpers issue the next
 * serial and list all doctors.
 */
using System;
using System.Data.SqlClient;
using System.Collections;
using System.Web;

namespace Registration_System_class
{
	public class Doctor:Person
	{
		/// <summary>
		/// Profile columns copied from the first matching Doctor row by the constructor.
		/// </summary>
		private string Description,Scientificdegree,Department;
		/// <summary>
		/// Lectures of this doctor; both MarkRegisteration overloads refuse a subject serial this
		/// table does not contain.
		/// </summary>
		private QuareTable MyLecTable;
		/// <summary>
		/// Highest value in Term at construction time; MarkNow stamps every inserted Result row
		/// with it.
		/// </summary>
		public string term;
		public string GetDescription
		{
			get
			{
				return Description;
			}
		}
		public string GetScientificdegree
		{
			get
			{
				return Scientificdegree;
			}
		}
		public string GetDepartment
		{
			get
			{
				return Department;
			}
		}
		public QuareTable GetLecTable
		{
			get
			{
				// A new table is built on each read and replaces the field, so later ownership
				// checks use the one built last.
				MyLecTable=new QuareTable(myconnection,serial,TableOperation.DoctorQueryLec);
				return MyLecTable;
			}
		}
		/// <summary>
		/// Looks up the trimmed serial in Doctor. The loop body returns after the first row, so
		/// only that row is used, and when no row matches the constructor throws.
		/// </summary>
		public Doctor(SqlConnection mycon,string myserial):base(mycon,myserial)
		{
			string qury1="SELECT * FROM Doctor Where Doctor=@Doctor";
			try
			{
				if(myconnection.State==System.Data.ConnectionState.Closed)
				{
					myconnection.Open();
				}
				SqlDataReader exeob;
				SqlCommand cmd1=new SqlCommand(qury1,myconnection);
				cmd1.Parameters.AddWithValue("@Doctor",serial.Trim());
				
				exeob=cmd1.ExecuteReader();
				while(exeob.Read()==true)
				{
					Description=exeob["Description"].ToString();
					Department=exeob["Department"].ToString();
					Scientificdegree=exeob["Scientificdegree"].ToString();
					// The reader is closed first because the same command and connection then run
					// the scalar query.
					exeob.Close();
					cmd1.CommandText="Select max(Term.Term) from Term";
					// MAX over an empty Term table yields a database null, which turns into an
					// empty string here.
					term=cmd1.ExecuteScalar().ToString();

					myconnection.Close();
					MyLecTable=new QuareTable(myconnection,serial,TableOperation.DoctorQueryLec);
					return;
				}
				exeob.Close();		
				myconnection.Close();
				// Reached only when the Doctor query returns no row.
				throw(new Exception("CMS APPLICATION:No Location Have this Serial"));
			}
			catch(Exception exe)
			{
				throw exe;
			}
			finally
			{
				if(myconnection.State==System.Data.ConnectionState.Open)
				{
					myconnection.Close();
				}
			}

		}
		/// <summary>
		/// Returns the next "Pro" serial by taking the largest matching Login serial and adding
		/// one. For example, a maximum of Pro00041 gives 41 + 1 = 42, which is padded to Pro00042.
		/// </summary>
		public static string GenerateSerial(SqlConnection mycon)
		{
			if(mycon.State==System.Data.ConnectionState.Closed)
			{
				mycon.Open();
			}
			string query="select max(serial)	as Maxserial From Login ";
			query+=" Where serial like 'Pro'+'%'";
			try
			{
				SqlDataReader exeob;
				SqlCommand newcmd=new SqlCommand(query,mycon);
				exeob=newcmd.ExecuteReader();
	
				while (exeob.Read())
				{
					string result=exeob["Maxserial"].ToString().Trim();
					// Assumes the maximum serial starts with the three characters "Pro" and the
					// rest parses as an integer; with no matching login numbering starts at 1.
					string subresult=result==""?"0":result.Substring(3);
					int number=int.Parse(subresult)+1;
					exeob.Close();
					mycon.Close();

					string formatted="";
					// Each branch pads to five digits: 7 becomes 00007 and 345 becomes 00345.
					// Numbers of 10000 or more are used unpadded.
					if(number<10)
					{
						formatted="0000"+number.ToString();
					}
					else if(number< 100)
					{
						formatted="000"+number.ToString();
					}
					else if(number< 1000)
					{
						formatted="00"+number.ToString();
					}
					else if(number<10000)
					{
						formatted="0"+number.ToString();
					}
					else 
					{
						formatted=number.ToString();
					}
					
					return "Pro"+formatted;
				}
				throw(new Exception("CMS application: un exception error "));
				}
				catch (Exception e)
				{
					throw e;
				}
				finally
				{
					if(mycon.State==System.Data.ConnectionState.Open)
					{
						mycon.Close();
					}
				}
	
		}
		/// <summary>
		/// Lists the students enrolled in the subject as StudentResult items holding only serial
		/// and name, with marks left at their defaults.
		/// </summary>
		public ArrayList MarkRegisteration(string SubjectSerial)
		{
			if(MyLecTable.Contains(SubjectSerial))
			{
				
				string query="SELECT cur.Student as StuSerial,lo.[name] as StuName ";
				query+="FROM Currentterm as cur join Login as lo ";
				query+="ON cur.Student=lo.serial ";
				query+="Where Subject=@Subject";
				
				
				try
				{
					if(myconnection.State==System.Data.ConnectionState.Closed)
					{
						myconnection.Open();
					}
					SqlDataReader exeob;
					SqlCommand newcmd=new SqlCommand(query,myconnection);
					newcmd.Parameters.AddWithValue("@Subject",SubjectSerial.Trim());
				
					exeob=newcmd.ExecuteReader();
					ArrayList mylist=new ArrayList();
					while (exeob.Read())
					{
						StudentResult stu=new StudentResult();
						stu.studentSerial=exeob["StuSerial"].ToString();
						stu.StudentName=exeob["StuName"].ToString();
						mylist.Add(stu);
			
					}
					exeob.Close();
					myconnection.Close();
					return mylist;
				}
				catch(Exception exe)
				{
					throw exe;
				}
				finally
				{
					if(myconnection.State==System.Data.ConnectionState.Open)
					{
						myconnection.Close();
					}
				}
			}
			else
			{
				throw(new Exception("CMS APPLICATION:YOU Have not this subject"));
			}
			
		}
		/// <summary>
		/// Reads the enrolled students again from the database so that the submitted list is
		/// checked against them before anything is written. Returns true once every matching
		/// student is stored; any failure throws instead.
		/// </summary>
		public bool MarkRegisteration(ArrayList MarkStudentArray,string SubjectSerial)
		{
			if(MyLecTable.Contains(SubjectSerial))
			{
				
				string query="SELECT cur.Student as StuSerial,lo.[name] as StuName ";
				query+="FROM Currentterm as cur join Login as lo ";
				query+="on cur.Student=lo.serial ";
				query+="Where Subject=@Subject";
				
				
				try
				{
					if(myconnection.State==System.Data.ConnectionState.Closed)
					{
						myconnection.Open();
					}
					SqlDataReader exeob;
					SqlCommand newcmd=new SqlCommand(query,myconnection);
					newcmd.Parameters.AddWithValue("@Subject",SubjectSerial.Trim());
			
					exeob=newcmd.ExecuteReader();
					ArrayList mylist=new ArrayList();
					while (exeob.Read())
					{
						StudentResult stu=new StudentResult();
						stu.studentSerial=exeob["StuSerial"].ToString();
						stu.StudentName=exeob["StuName"].ToString();
						mylist.Add(stu);
			
					}
					exeob.Close();
					myconnection.Close();
					return MarkNow(ConfirmArray(MarkStudentArray,mylist),SubjectSerial);
				}
				catch(Exception exe)
				{
					throw exe;
				}
				finally
				{
					if(myconnection.State==System.Data.ConnectionState.Open)
					{
						myconnection.Close();
					}
				}
			}
			else
			{
				throw(new Exception("CMS APPLICATION:YOU Have not this subject"));
			}
			
		}
		/// <summary>
		/// Keeps only submitted entries whose serial belongs to an enrolled student, taking the
		/// name from the database and the marks from the submission. Output follows the enrolled
		/// order, and a serial submitted twice yields two entries. Example: enrolled A and B with
		/// submitted B and C gives only B.
		/// </summary>
		private ArrayList ConfirmArray(ArrayList UnTrustArray,ArrayList TrustArray)
		{
			ArrayList mylist=new ArrayList();
			foreach(StudentResult stredtrust in TrustArray)
			{
				for(int index=0;index<UnTrustArray.Count;index++)
				{
					if(stredtrust.studentSerial==((StudentResult)UnTrustArray[index]).studentSerial)
					{
						StudentResult stresult=new StudentResult();
						stresult.studentSerial=stredtrust.studentSerial;
						stresult.StudentName=stredtrust.StudentName;
						stresult.MidTermResult=((StudentResult)UnTrustArray[index]).MidTermResult;
						stresult.EndTermResul=((StudentResult)UnTrustArray[index]).EndTermResul;
						mylist.Add(stresult);
					}
				}
			}
			return mylist;


		}
		/// <summary>
		/// Writes each student in a separate transaction, so a failure part way leaves earlier
		/// students committed and stops at the failing one.
		/// </summary>
		private bool MarkNow(ArrayList mylist,string subserial)
		{
			if(myconnection.State==System.Data.ConnectionState.Closed)
			{
				myconnection.Open();
			}
			foreach(StudentResult str in mylist)
			{
				// The finally below closes the connection after each student, so it is reopened
				// here before the next transaction starts.
				if(myconnection.State==System.Data.ConnectionState.Closed)
				{
					myconnection.Open();
				}
				SqlCommand command=new SqlCommand();
				SqlTransaction trans=myconnection.BeginTransaction();
				try
				{
					
					command.Transaction=trans;
					command.Connection=myconnection;
			
					command.CommandText="insert into Result(Student,Subject,Result,Term) ";
					command.CommandText+="values(@Student,@Subject,@Result,@Term)";
					command.Parameters.AddWithValue("@Student",str.studentSerial);
					command.Parameters.AddWithValue("@Subject",subserial);
					// The stored result is the sum of end-term and mid-term marks, so 30 and 15
					// are stored as "45".
					command.Parameters.AddWithValue("@Result",(str.EndTermResul+str.MidTermResult).ToString());
					command.Parameters.AddWithValue("@Term",term);
					command.ExecuteNonQuery();

					// The delete reuses the @Student and @Subject parameters already added, and it
					// commits together with the insert, so the enrolment row is removed only when
					// its result is stored.
					command.CommandText="delete from Currentterm ";
					command.CommandText+="where Student=@Student ";
					command.CommandText+="and Subject=@Subject";
					command.ExecuteNonQuery();

					trans.Commit();
				}
				catch(Exception exe)
				{
					trans.Rollback();
					throw exe;
				}
				finally
				{
					if(myconnection.State==System.Data.ConnectionState.Open)
					{
						myconnection.Close();
					}
				}
			}
			if(myconnection.State==System.Data.ConnectionState.Open)
			{
				myconnection.Close();
			}
			return true;
		}
		/// <summary>
		/// Returns every doctor as an Actorinfo carrying the login name and serial.
		/// </summary>
		public static ArrayList Doctors(SqlConnection mycon)
		{

			string query="SELECT login.serial, Login.[name] FROM Doctor join Login on Doctor.Doctor=login.serial";
			
			
			try
			{
				if(mycon.State==System.Data.ConnectionState.Closed)
				{
					mycon.Open();
				}
				SqlDataReader exeob;
				ArrayList mylist=new ArrayList();
				SqlCommand newcmd=new SqlCommand(query,mycon);
			
				exeob=newcmd.ExecuteReader();
			
				while (exeob.Read())
				{
					Actorinfo actor=new Actorinfo();
					actor.ActorName=exeob["name"].ToString();
					actor.Actorserial=exeob["serial"].ToString();
					mylist.Add(actor);
			
				}
				exeob.Close();
				mycon.Close();
				return mylist;
			}
			catch(Exception exe)
			{
				throw exe;
			}
			finally
			{
				if(mycon.State==System.Data.ConnectionState.Open)
				{
					mycon.Close();
				}
			}
	

		}
	}
}
