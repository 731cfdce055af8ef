/*
 * Adds and edits student records for an employee account, lists employee accounts, and issues new
 * employee serials. Construction loads the employee's role and the departments tied to it into
 * myrole, reading the Deptrole, Userrole and Department tables. Adds follow a staged pattern: each
 * generates a serial, fills two statement strings and parameter arrays, and calls
 * RunInTransaction. That method runs the second statement only when its string is non-empty. The
 * static GenerateSerial and Employees accept a closed or open connection and close it before
 * returning.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;

namespace Registration_System_class
{
    public class Employee : Person
    {

        #region variables
        /// <summary>
        /// Statement staging shared by the add and edit methods and read by RunInTransaction.
        /// Setting sqlstring2 to an empty string means only statement 1 runs.
        /// </summary>
        private string sqlstring1;
        private string sqlstring2;
        private SqlParameter[] sqlparams1;
        private SqlParameter[] sqlparams2;
        /// <summary>
        /// Filled once in the constructor and readonly afterwards. It holds the role's serial, name
        /// and description, plus two lists kept in step: department serials and their names.
        /// </summary>
        public readonly EmployeeRole myrole;
        #endregion

        #region Constructors
        #region Other Constructors
        /// <summary>
        /// Opens the connection if needed, reads the role rows for the serial from getroleserial,
        /// and closes the connection before returning. A null getroleserial is sent as an empty
        /// string. If no row matches, myrole keeps only what its own constructor set.
        /// </summary>
        public Employee(SqlConnection myconn, string myserial)
            : base(myconn, myserial)
        {
           

            if (myconnection.State == ConnectionState.Closed)
                myconnection.Open();

            try
            {
                // The join yields one row per department linked to the role, each repeating the
                // role's serial, name and description. Example: a role linked to two departments
                // gives two rows, so Department and Departmentname each get two entries.
                string str = "select usro.Userrole as roleserial, ";
                str += "usro.[Description] as descrip, ";
                str += "usro.[name] as rolename, ";
                str += "dept.Department as roledep,D.[Name] as dname ";
                str += "from Deptrole as Dept join Userrole as usro ";
                str += "on Dept.Userrole=usro.Userrole ";
                str += "join Department as D on Dept.Department=D.Department ";
                str += "Where usro.Userrole=@roleserial";

                SqlCommand mycom = new SqlCommand(str, myconnection);
                mycom.Parameters.AddWithValue("@roleserial", getroleserial ?? "");
                SqlDataReader myreader = mycom.ExecuteReader();

                myrole = new EmployeeRole();
                
                //craete our employee role
                bool first = true;
                while (myreader.Read())
                {
                    // Role fields are taken from the first row only, since every row carries the
                    // same values for them.
                    if (first)
                    {
                        first = false;
                        myrole.RoleSerial = myreader["roleserial"].ToString();
                        myrole.RoleName = myreader["rolename"].ToString();
                        myrole.Description = myreader["descrip"].ToString();
                    }
                    // Both lists gain one entry per row in the same order, so index i in
                    // Department and Departmentname describes the same department.
                    myrole.Department.Add(myreader["roledep"].ToString());
                    myrole.Departmentname.Add(myreader["dname"].ToString());
                }
                myreader.Close();
                myconnection.Close();
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                if (myconnection.State == ConnectionState.Open)
                    myconnection.Close();
            }
        }
        #endregion
        #endregion

        #region Other Methods

        /// <summary>
        /// Turns a null value into an empty string so every parameter has a value to send.
        /// </summary>
        private static SqlParameter MakeParam(string name, string value)
        {
            return new SqlParameter(name, value ?? "");
        }

        #region static
        //this methdo generat serial for employee
        public static string GenerateSerial(SqlConnection mycon)
        {
            string pre = "EMP";
            if (mycon.State == ConnectionState.Closed)
                mycon.Open();

            // max() compares serials as strings. The zero padding applied below is what keeps the
            // largest number also the largest string, up to 99999.
            string str = "select max(serial)	as Maxserial From Login ";
            str += " Where type=4 ";

            try
            {
                SqlDataReader myreader;
                SqlCommand mycom = new SqlCommand(str, mycon);
                myreader = mycom.ExecuteReader();

                // An aggregate without GROUP BY returns one row even for an empty table, so the
                // loop body runs once and returns. The throw after the loop is reached only if no
                // row comes back.
                while (myreader.Read())
                {
                    string maximmu = myreader["Maxserial"].ToString().Trim();
                    // When no employee exists yet, max gives NULL and this becomes an empty
                    // string, so numbering starts at 1.
                    string temp = maximmu == "" ? "0" : maximmu.Substring(3);
                    // Example: max "EMP00041" gives "00041", parsed as 41, so the next number is
                    // 42 and the result is "EMP00042". The first three characters are skipped as
                    // the prefix, so a stored serial needs exactly three characters before its
                    // digits, or Parse throws.
                    int currentserial = Int32.Parse(temp) + 1;
                    myreader.Close();
                    mycon.Close();

                    string newserial;

                    // Pads to five digits: 7 becomes "00007" and 123 becomes "00123". From 10000
                    // up the number is used as is, so values past 99999 get six or more digits.
                    if (currentserial < 10)
                        newserial = "0000" + currentserial;
                    else if (currentserial < 100)
                        newserial = "000" + currentserial;
                    else if (currentserial < 1000)
                        newserial = "00" + currentserial;
                    else if (currentserial < 10000)
                        newserial = "0" + currentserial;
                    else
                        newserial = currentserial.ToString();


                    return (pre + newserial);
                }


                throw new Exception("CMS application: un exception error ");

            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                if (mycon.State == ConnectionState.Open)
                    mycon.Close();
            }
        }

        #endregion

        #region Add Person
        /// <summary>
        /// Student adds write Login with type "5" and a Student row at level "1", linked by the
        /// same serial, in one transaction. The serial comes from Student.GenrateSerial before the
        /// transaction opens.
        /// </summary>
        public string AddStudent(
            string Studentname,
            string StudentDepartment)
        {
            string Studentserial = Student.GenrateSerial(getmyconnection);
            sqlstring1 = "insert into Login(serial,[name],Type) ";
            sqlstring1 += "values(@serial,@name,@type)";
            sqlparams1 = new SqlParameter[] {
                MakeParam("@serial", Studentserial),
                MakeParam("@name", Studentname),
                MakeParam("@type", "5") };

            sqlstring2 = "insert into Student(Slevel,Student,Department) ";
            sqlstring2 += "values(@level,@serial,@department)";
            sqlparams2 = new SqlParameter[] {
                MakeParam("@level", "1"),
                MakeParam("@serial", Studentserial),
                MakeParam("@department", StudentDepartment) };

            if (RunInTransaction())
                return Studentserial;

            throw new Exception("CMS unhandel Exception");

        }

        /// <summary>
        /// Also supplies date of birth, sent as culture-dependent short date text, plus identity
        /// number, phone, address and role.
        /// </summary>
        public string AddStudent(string Studentname,
            string StudentDepartment, DateTime DOB,
           string id,
           string phone,
           string address,
           string userrole)
        {
            string Studentserial = Student.GenrateSerial(getmyconnection);
            sqlstring1 = "insert into Login(serial,[name],Type,DOB,address,[Id],phone,Userrole) ";
            sqlstring1 += "values(@serial,@name,@type,@dob,@address,@id,@phone,@userrole)";
            sqlparams1 = new SqlParameter[] {
                MakeParam("@serial", Studentserial),
                MakeParam("@name", Studentname),
                MakeParam("@type", "5"),
                MakeParam("@dob", DOB.ToShortDateString()),
                MakeParam("@address", address),
                MakeParam("@id", id),
                MakeParam("@phone", phone),
                MakeParam("@userrole", userrole) };

            sqlstring2 = "insert into Student(Slevel,Student,Department) ";
            sqlstring2 += "values(@level,@serial,@department)";
            sqlparams2 = new SqlParameter[] {
                MakeParam("@level", "1"),
                MakeParam("@serial", Studentserial),
                MakeParam("@department", StudentDepartment) };

            if (RunInTransaction())
                return Studentserial;

            throw new Exception("CMS unhandel Exception");

        }

        /// <summary>
        /// Same Login columns as the previous overload minus date of birth.
        /// </summary>
        public string AddStudent(string Studentname,
            string StudentDepartment,
           string id,
           string phone,
           string address,
           string userrole,
           string Scientificdegree)
        {
            string Studentserial = Student.GenrateSerial(getmyconnection);
            sqlstring1 = "insert into Login(serial,[name],Type,address,[Id],phone,Userrole) ";
            sqlstring1 += "values(@serial,@name,@type,@address,@id,@phone,@userrole)";
            sqlparams1 = new SqlParameter[] {
                MakeParam("@serial", Studentserial),
                MakeParam("@name", Studentname),
                MakeParam("@type", "5"),
                MakeParam("@address", address),
                MakeParam("@id", id),
                MakeParam("@phone", phone),
                MakeParam("@userrole", userrole) };

            sqlstring2 = "insert into Student(Slevel,Student,Department) ";
            sqlstring2 += "values(@level,@serial,@department)";
            sqlparams2 = new SqlParameter[] {
                MakeParam("@level", "1"),
                MakeParam("@serial", Studentserial),
                MakeParam("@department", StudentDepartment) };

            if (RunInTransaction())
                return Studentserial;

            throw new Exception("CMS unhandel Exception");
        }

        /// <summary>
        /// Omits identity number as well, writing address, phone and role.
        /// </summary>
        public string AddStudent(string Studentname,
            string StudentDepartment,
            string phone,
            string address,
            string userrole)
        {
            string Studentserial = Student.GenrateSerial(getmyconnection);
            sqlstring1 = "insert into Login(serial,[name],Type,address,phone,Userrole) ";
            sqlstring1 += "values(@serial,@name,@type,@address,@phone,@userrole)";
            sqlparams1 = new SqlParameter[] {
                MakeParam("@serial", Studentserial),
                MakeParam("@name", Studentname),
                MakeParam("@type", "5"),
                MakeParam("@address", address),
                MakeParam("@phone", phone),
                MakeParam("@userrole", userrole) };

            sqlstring2 = "insert into Student(Slevel,Student,Department) ";
            sqlstring2 += "values(@level,@serial,@department)";
            sqlparams2 = new SqlParameter[] {
                MakeParam("@level", "1"),
                MakeParam("@serial", Studentserial),
                MakeParam("@department", StudentDepartment) };

            if (RunInTransaction())
                return Studentserial;

            throw new Exception("CMS unhandel Exception");
        }

        /// <summary>
        /// Only phone and address beyond serial, name and type, so Userrole is left to its default.
        /// </summary>
        public string AddStudent(string Studentname,
            string StudentDepartment,
               string phone,
               string address)
        {
            string Studentserial = Student.GenrateSerial(getmyconnection);
            sqlstring1 = "insert into Login(serial,[name],Type,address,phone) ";
            sqlstring1 += "values(@serial,@name,@type,@address,@phone)";
            sqlparams1 = new SqlParameter[] {
                MakeParam("@serial", Studentserial),
                MakeParam("@name", Studentname),
                MakeParam("@type", "5"),
                MakeParam("@address", address),
                MakeParam("@phone", phone) };

            sqlstring2 = "insert into Student(Slevel,Student,Department) ";
            sqlstring2 += "values(@level,@serial,@department)";
            sqlparams2 = new SqlParameter[] {
                MakeParam("@level", "1"),
                MakeParam("@serial", Studentserial),
                MakeParam("@department", StudentDepartment) };

            if (RunInTransaction())
                return Studentserial;

            throw new Exception("CMS unhandel Exception");
        }


        #endregion


        #region static
        /// <summary>
        /// Returns an ArrayList of Actorinfo, one per Login row with Type 4, holding name and
        /// serial; with no such rows the list is empty. No ORDER BY is given, so the order is
        /// whatever the server returns.
        /// </summary>
        public static ArrayList Employees(SqlConnection mycon)
        {
            string sqlstring = "SELECT login.serial, Login.[name] FROM Login Where Type=4";
            try
            {

                if (mycon.State == ConnectionState.Closed)
                    mycon.Open();

                SqlDataReader myreader;
                ArrayList myarray = new ArrayList();
                SqlCommand mycomd = new SqlCommand(sqlstring, mycon);
                myreader = mycomd.ExecuteReader();

                while (myreader.Read())
                {
                    Actorinfo ob = new Actorinfo();
                    ob.ActorName = myreader["name"].ToString();
                    ob.Actorserial = myreader["serial"].ToString();
                    myarray.Add(ob);
                }
                myreader.Close();
                mycon.Close();
                return myarray;


            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                if (mycon.State == ConnectionState.Open)
                    mycon.Close();
            }

        }


        #endregion


        #region Modefi Person

        /// <summary>
        /// Overwrites name, address, identity number, phone and role of the Login row with the
        /// given serial. A null argument blanks its column, and an unknown serial still returns
        /// true.
        /// </summary>
        public Boolean ModefiyStudentInfo(string Studentserial,
                                string Studentname,
                                string id,
                                string phone,
                                string address,
                                string userrole)
        {
            sqlstring1 = "update Login set [name]=@name,address=@address,[Id]=@id,phone=@phone"
                + ",Userrole=@userrole where serial=@serial";
            sqlparams1 = new SqlParameter[] {
                MakeParam("@name", Studentname),
                MakeParam("@address", address),
                MakeParam("@id", id),
                MakeParam("@phone", phone),
                MakeParam("@userrole", userrole),
                MakeParam("@serial", Studentserial) };

            // Clearing sqlstring2 stops RunInTransaction from rerunning a Student insert left
            // staged by an earlier add on this instance.
            sqlstring2 = "";
           

            return RunInTransaction();
        }


        #endregion


        #region Add Student
        /// <summary>
        /// Runs statement 1 and, if sqlstring2 is non-empty, statement 2 in one transaction. It
        /// commits only when both succeed, and otherwise rolls back and rethrows, so it returns
        /// true or throws. The connection is opened if closed and closed in finally when open.
        /// </summary>
        private bool RunInTransaction()
        {
            if (myconnection.State == ConnectionState.Closed)
                myconnection.Open();

            SqlCommand mycomd = new SqlCommand();
            SqlTransaction mytrans = myconnection.BeginTransaction();

            try
            {
                mycomd.Transaction = mytrans;
                mycomd.Connection = myconnection;

                mycomd.CommandText = sqlstring1;
                mycomd.Parameters.AddRange(sqlparams1);
                mycomd.ExecuteNonQuery();

                if (sqlstring2 != null && sqlstring2 != "")
                {
                    // Both arrays share @serial, so parameters are cleared before the second
                    // statement's are added.
                    mycomd.Parameters.Clear();
                    mycomd.CommandText = sqlstring2;
                    mycomd.Parameters.AddRange(sqlparams2);
                    mycomd.ExecuteNonQuery();

                }

                mytrans.Commit();
                return true;
            }
            catch (Exception e)
            {
                mytrans.Rollback();
                throw e;
            }
            finally
            {
                // Detaches the parameters so none of the SqlParameter objects stays in this
                // command's collection.
                mycomd.Parameters.Clear();
                if (myconnection.State == ConnectionState.Open)
                    myconnection.Close();
            }
        }
        #endregion


        #endregion
    }
}
