/*
 * Holds a timetable of SubjectLecture entries keyed by subject serial, which is compared after
 * trimming and upper-casing, with at most one entry per serial. Four flags record whether the last
 * location, doctor or time check found no clash. Add clears them, so callers rerun the checks
 * after a change, while a new or cleared table starts with all four set. The pairwise checks build
 * on CheckTimeplanTowSubject and add a same-room or same-doctor condition on top of it.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;

namespace Registration_System_class
{
	public class Table:IEnumerable
	{
		protected ArrayList MyList;
		/// <summary>
		/// True means the matching check last found no clash or the table has not changed since
		/// construction or Clear.
		/// </summary>
		protected bool Locationplan,Doctorplan,Timeplan,Studentplan;
		public bool LocationPlan
		{
			get
			{
				return Locationplan;
			}
		}
		public bool DoctorPlan
		{
			get
			{
				return Doctorplan;
			}
		}
		public bool StudentPlan
		{
			get
			{
				return Studentplan;
			}
		}
		public bool TimePlan
		{
			get
			{
				return Timeplan;
			}
		}
		public int TableSubjectCount
		{
			get
			{
				return MyList.Count;
			}
		}
		/// <summary>
		/// An empty table has no clashes, so every flag starts true.
		/// </summary>
		public Table()
		{
			Locationplan=true;
			Doctorplan=true;
			Timeplan=true;
			Studentplan=true;
			MyList=new ArrayList();
		}
		public IEnumerator GetEnumerator()
		{
			return MyList.GetEnumerator();
		}
		public void RemoveFromTable(string SerialOfSubject)
		{
			for(int index=0;index<MyList.Count;index++)
			{
				// After RemoveAt the next item shifts into this index, so the index steps back to
				// test it too.
				if(SerialOfSubject.Trim().ToUpper()==((SubjectLecture)MyList[index]).subInfo.GetSerial.Trim().ToUpper())
				{
					MyList.RemoveAt(index);
					index--;
				}
			}
		}
		public bool Contains(string serial)
		{
			for(int index=0;index<MyList.Count;index++)
			{
				if(serial.Trim().ToUpper()==((SubjectLecture)MyList[index]).subInfo.GetSerial.Trim().ToUpper())
				{
					return true;
				}
			}
			return false;
		}
		public void Clear()
		{
			Locationplan=true;
			Doctorplan=true;
			Timeplan=true;
			Studentplan=true;
			MyList.Clear();
		}
		/// <summary>
		/// Sums the credit hours of all lectures; an empty table gives 0.
		/// </summary>
		public float GetCretedHour()
		{
			if(MyList.Count>0)
			{
				float creditshour=0F;
				for(int index=0;index<MyList.Count;index++)
				{
					creditshour+=((SubjectLecture)MyList[index]).subInfo.GetCreatedHoure;
				}
				return creditshour;
			}
			else
			{
				return 0F;
			}
		}
		public SubjectLecture RetreiveSubjectlect(int index)
		{
			// Only the upper bound is tested; a negative index reaches ArrayList, which throws
			// ArgumentOutOfRangeException.
			if(index<MyList.Count)
			{
				return (SubjectLecture)MyList[index];
			}	
			return null;
		}
		public SubjectLecture RetreiveSubjectlect(string serial)
		{
			for(int index=0;index<MyList.Count;index++)
			{
				if(serial.Trim().ToUpper()==((SubjectLecture)MyList[index]).subInfo.GetSerial.Trim().ToUpper())
				{
					return (SubjectLecture)MyList[index];
				}
			}
			return null;
		}
		/// <summary>
		/// Adds a lecture unless its serial is already present, in which case it returns false.
		/// </summary>
		public bool Add(SubjectLecture lec_struct)
		{
			//reset plans
			Locationplan=false;
			// The flags are cleared before the duplicate test, so even a rejected add leaves them
			// false until the checks run again.
			Doctorplan  =false;
			Timeplan	=false;
			Studentplan	=false;
	
			for(int index=0;index<MyList.Count;index++)
			{
				if(lec_struct.subInfo.GetSerial.Trim().ToUpper()==((SubjectLecture)MyList[index]).subInfo.GetSerial.Trim().ToUpper())
				{
					return false;
				}
			}

			MyList.Add(lec_struct);
			return true;
		}
		public bool Add(Subject sub,Location loc,MyTimeLec time)
		{
			return Add(new SubjectLecture(loc,time,sub));
		}
		public bool Add(Subject sub,Location loc,MyTimeLec time,Doctor doc)
		{
			return Add(new SubjectLecture(loc,time,sub,doc.getname,doc.getserial));
		}
		public static bool CheckLocationplanTowSubject(SubjectLecture	SubA,SubjectLecture	SubB)
		{
			return CheckTimeplanTowSubject(SubA,SubB) && SubA.SubLocation.Serial==SubB.SubLocation.Serial;
		}
		public static bool CheckDoctorplanTowSubject(SubjectLecture		SubA,SubjectLecture	SubB)
		{
			return CheckTimeplanTowSubject(SubA,SubB)&& SubA.DoctorSerial==SubB.DoctorSerial;
		}
		/// <summary>
		/// Two lectures clash when they fall on the same day and their intervals overlap. For
		/// example, 8–10 and 10–12 do not clash because the first ends where the second starts. Two
		/// lectures with equal starts always clash, since neither strict test holds.
		/// </summary>
		public static bool CheckTimeplanTowSubject(SubjectLecture		SubA,SubjectLecture	SubB)
		{
			
			if(SubA.date.MyDayOfWeek==SubB.date.MyDayOfWeek)
			{
				if(	 (SubA.date.Start<SubB.date.Start	&&	SubA.date.End<=SubB.date.Start) ||
					 (SubB.date.Start<SubA.date.Start	&&	SubB.date.End<=SubA.date.Start))
					return false;
				return true;
			}
			return false;

		}
		/// <summary>
		/// Reports a clash only when the times overlap and some student is enrolled in both
		/// subjects; when the times do not overlap, no query runs.
		/// </summary>
		public bool CheckStudentplanTowSubject(SqlConnection mycon,SubjectLecture	SubA,SubjectLecture	SubB)
		{
			
			if(CheckTimeplanTowSubject(SubA,SubB)== false)
			{
				return false;
			}
			if(mycon.State==System.Data.ConnectionState.Closed)
			{
				mycon.Open();
			}
			try
			{
				string query="select count(Subject) as under2 from Currentterm ";
				query+="where 	Subject=@SubjectA ";
				query+="or Subject=@SubjectB ";
				query+="group by(Student) ";

				SqlCommand cmd=new SqlCommand(query,mycon);
				cmd.Parameters.AddWithValue("@SubjectA",SubA.subInfo.GetSerial);
				cmd.Parameters.AddWithValue("@SubjectB",SubB.subInfo.GetSerial);
				// One row per student: a clash when any student holds both subjects.
				SqlDataReader reader=cmd.ExecuteReader();
				bool result=false;
				while(reader.Read())
				{
					// count(Subject) counts rows, so a single student with two Currentterm rows
					// for these subjects also yields true.
					if(Convert.ToInt16(reader["under2"])>1)
						result=true;
				}
				reader.Close();
				return result;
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
		/// <summary>
		/// Compares every pair once. Both lectures of each clashing pair are added, so a lecture in
		/// several clashes appears several times, and a table with fewer than two entries reports
		/// none.
		/// </summary>
		public bool	CheckLocationplan(out ArrayList ExposeListe)
		{
			ExposeListe=new ArrayList();
			
			for(int index=0;index<(MyList.Count-1);index++)
				for(int index2=index+1;index2<MyList.Count;index2++)
			{
				if(CheckLocationplanTowSubject(((SubjectLecture)MyList[index]),((SubjectLecture)MyList[index2])))
				{
					ExposeListe.Add(MyList[index]);
					ExposeListe.Add(MyList[index2]);
				}
			}
			
			// The flag is the opposite of the return value: true here means no clash was found.
			Locationplan=ExposeListe.Count<=0;
			return ExposeListe.Count>0;
		}
		public bool	CheckDoctorplan(out ArrayList ExposeListe)
		{
			
			ExposeListe=new ArrayList();
			
			for(int index=0;index<(MyList.Count-1);index++)
				for(int index2=index+1;index2<MyList.Count;index2++)
			{
				if(CheckDoctorplanTowSubject(((SubjectLecture)MyList[index]),((SubjectLecture)MyList[index2])))
				{
					ExposeListe.Add(MyList[index]);
					ExposeListe.Add(MyList[index2]);
				}
			}
			Doctorplan=ExposeListe.Count<=0;
			return ExposeListe.Count>0;
		}
		public bool	CheckTimeplan(out ArrayList ExposeListe)
		{
			
			ExposeListe=new ArrayList();
			
			for(int index=0;index<(MyList.Count-1);index++)
				for(int index2=index+1;index2<MyList.Count;index2++)
			{
				if(CheckTimeplanTowSubject(((SubjectLecture)MyList[index]),((SubjectLecture)MyList[index2])))
				{
					ExposeListe.Add(MyList[index]);
					ExposeListe.Add(MyList[index2]);
				}
			}
			
			Timeplan=ExposeListe.Count<=0;
			return ExposeListe.Count>0;
		}
		
		
	}
}
