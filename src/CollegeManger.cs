/*
 * Writes new lecturer and registration-office manager accounts to a SQL Server database, and edits
 * existing ones, through the connection inherited from Person. Each add first obtains a serial.
 * Every public method then fills the two statement strings and two parameter arrays with
 * parameterized SQL. It then hands control to RunInTransaction, which runs the first statement
 * and, for lecturers only, the second, inside one SqlTransaction. The add overloads differ only in
 * which Login columns they supply, and omitted columns get whatever default the table defines.
 * Adds return the new serial, edits return true, and database errors are rethrown after rollback.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;

namespace Registration_System_class
{
    /// <summary>
    /// Adds lecturer (Doctor) and registration-office manager accounts. Each add or edit stages its
    /// statements in the fields below and then runs them through RunInTransaction, so one
    /// instance must not run two of these calls at the same time.
    /// </summary>
    public class CollegeManger : Person
    {
        #region  variables
        /// <summary>
        /// Staging area filled by each public method just before it calls RunInTransaction.
        /// Statement 1 always targets Login. Statement 2 targets Doctor and is read only when
        /// RunInTransaction is told the row is a Doctor. Values from an earlier call stay here
        /// until the next call overwrites them.
        /// </summary>
        private string sqlstring1;
        private string sqlstring2;
        /// <summary>
        /// Each public method builds fresh arrays, so no SqlParameter object from one call is added
        /// to a command again in a later call.
        /// </summary>
        private SqlParameter[] sqlparams1;
        private SqlParameter[] sqlparams2;
        #endregion

        #region constructor
        #region  Other Constructors
        /// <summary>
        /// Passes the connection and this manager's own serial to Person; the constructor body does
        /// no database work of its own.
        /// </summary>
        public CollegeManger(SqlConnection mycon, string serial)
            : base(mycon, serial) { }
        #endregion
        #endregion

        #region Other Methods

        /// <summary>
        /// Substitutes an empty string for null, so an omitted argument is stored as empty text.
        /// Without this, a null value would leave the parameter unsupplied, and SqlClient rejects
        /// the command.
        /// </summary>
        private static SqlParameter MakeParam(string name, string value)
        {
            return new SqlParameter(name, value ?? "");
        }

        #region Add Person
        /// <summary>
        /// Minimal lecturer add: Login gets only serial, name and type, and Doctor gets serial plus
        /// department. Both rows use the same new serial so they stay linked. The serial is
        /// generated before the transaction starts, from whatever rows exist at that moment.
        /// </summary>
        public string AddDoctor(string Docname, string DocDepartment)
        {
            string Docserial = Doctor.GenerateSerial(getmyconnection);
            // Type "3" marks the Login row as a lecturer; every AddDoctor overload uses the same
            // code.
            sqlstring1 = "insert into Login(serial,[name],Type) ";
            sqlstring1 += "values(@serial,@name,@type)";
            sqlparams1 = new SqlParameter[] {
                MakeParam("@serial", Docserial),
                MakeParam("@name", Docname),
                MakeParam("@type", "3") };

            // The Doctor column holds the lecturer's Login serial, and ModefiyDoctorInfo later
            // matches on it.
            sqlstring2 = "insert into Doctor(Department,Doctor)";
            sqlstring2 += "values(@department,@serial)";
            sqlparams2 = new SqlParameter[] {
                MakeParam("@department", DocDepartment),
                MakeParam("@serial", Docserial) };


            // RunInTransaction either returns true or throws, so in practice the throw below
            // is never reached.
            if (RunInTransaction(PersonType.Doctor))
                return Docserial;

            throw new Exception("CMS unhandel Exception");

        }

        /// <summary>
        /// Fullest lecturer add, which also supplies date of birth, identity number, phone,
        /// address, role, degree and description.
        /// </summary>
        public string AddDoctor(string Docname, string DocDepartment,
            DateTime DOB,
            string id,
            string phone,
            string address,
            string userrole,
            string Scientificdegree, string Description)
        {
            string Docserial = Doctor.GenerateSerial(getmyconnection);
            sqlstring1 = "insert into Login(serial,[name],Type,DOB,address,[Id],phone,Userrole) ";
            sqlstring1 += "values(@serial,@name,@type,@dob,@address,@id,@phone,@userrole)";
            // The date of birth is sent as text from ToShortDateString, which follows the current
            // thread culture, so the database must be able to convert that culture's short date
            // format.
            sqlparams1 = new SqlParameter[] {
                MakeParam("@serial", Docserial),
                MakeParam("@name", Docname),
                MakeParam("@type", "3"),
                MakeParam("@dob", DOB.ToShortDateString()),
                MakeParam("@address", address),
                MakeParam("@id", id),
                MakeParam("@phone", phone),
                MakeParam("@userrole", userrole) };

            // Description is written only by this overload, and Scientificdegree only by this one
            // and the next; the other overloads leave both to the table's defaults.
            sqlstring2 = "insert into Doctor(Department,Doctor,[Description],Scientificdegree)";
            sqlstring2 += "values(@department,@serial,@description,@degree)";
            sqlparams2 = new SqlParameter[] {
                MakeParam("@department", DocDepartment),
                MakeParam("@serial", Docserial),
                MakeParam("@description", Description),
                MakeParam("@degree", Scientificdegree) };


            if (RunInTransaction(PersonType.Doctor))
                return Docserial;

            throw new Exception("CMS unhandel Exception");

        }

        /// <summary>
        /// Same as the fullest overload but without date of birth and description.
        /// </summary>
        public string AddDoctor(string Docname, string DocDepartment,
            string id,
            string phone,
            string address,
            string userrole,
            string Scientificdegree)
        {
            string Docserial = Doctor.GenerateSerial(getmyconnection);
            sqlstring1 = "insert into Login(serial,[name],Type,address,[Id],phone,Userrole) ";
            sqlstring1 += "values(@serial,@name,@type,@address,@id,@phone,@userrole)";
            sqlparams1 = new SqlParameter[] {
                MakeParam("@serial", Docserial),
                MakeParam("@name", Docname),
                MakeParam("@type", "3"),
                MakeParam("@address", address),
                MakeParam("@id", id),
                MakeParam("@phone", phone),
                MakeParam("@userrole", userrole) };

            sqlstring2 = "insert into Doctor(Department,Doctor,Scientificdegree)";
            sqlstring2 += "values(@department,@serial,@degree)";
            sqlparams2 = new SqlParameter[] {
                MakeParam("@department", DocDepartment),
                MakeParam("@serial", Docserial),
                MakeParam("@degree", Scientificdegree) };


            if (RunInTransaction(PersonType.Doctor))
                return Docserial;

            throw new Exception("CMS unhandel Exception");

        }

        /// <summary>
        /// Drops identity number and degree, so Doctor gets only department and serial.
        /// </summary>
        public string AddDoctor(string Docname, string DocDepartment,
            string phone,
            string address,
            string userrole)
        {
            string Docserial = Doctor.GenerateSerial(getmyconnection);
            sqlstring1 = "insert into Login(serial,[name],Type,address,phone,Userrole) ";
            sqlstring1 += "values(@serial,@name,@type,@address,@phone,@userrole)";
            sqlparams1 = new SqlParameter[] {
                MakeParam("@serial", Docserial),
                MakeParam("@name", Docname),
                MakeParam("@type", "3"),
                MakeParam("@address", address),
                MakeParam("@phone", phone),
                MakeParam("@userrole", userrole) };

            sqlstring2 = "insert into Doctor(Department,Doctor)";
            sqlstring2 += "values(@department,@serial)";
            sqlparams2 = new SqlParameter[] {
                MakeParam("@department", DocDepartment),
                MakeParam("@serial", Docserial) };


            if (RunInTransaction(PersonType.Doctor))
                return Docserial;

            throw new Exception("CMS unhandel Exception");

        }


        /// <summary>
        /// No identity number or role, so Userrole in Login is left to its default.
        /// </summary>
        public string AddDoctor(string Docname, string DocDepartment,
               string phone,
               string address)
        {
            string Docserial = Doctor.GenerateSerial(getmyconnection);
            sqlstring1 = "insert into Login(serial,[name],Type,address,phone) ";
            sqlstring1 += "values(@serial,@name,@type,@address,@phone)";
            sqlparams1 = new SqlParameter[] {
                MakeParam("@serial", Docserial),
                MakeParam("@name", Docname),
                MakeParam("@type", "3"),
                MakeParam("@address", address),
                MakeParam("@phone", phone) };

            sqlstring2 = "insert into Doctor(Department,Doctor)";
            sqlstring2 += "values(@department,@serial)";
            sqlparams2 = new SqlParameter[] {
                MakeParam("@department", DocDepartment),
                MakeParam("@serial", Docserial) };


            if (RunInTransaction(PersonType.Doctor))
                return Docserial;

            throw new Exception("CMS unhandel Exception");

        }

        #endregion


        #region Modefi Person

        /// <summary>
        /// Updates the Login row and the Doctor row together in one transaction. A serial that
        /// matches no row changes nothing and still returns true, because the affected-row counts
        /// are never checked.
        /// </summary>
        public Boolean ModefiyDoctorInfo(string Docserial,
                                string Docname,
                                string id,
                                string phone,
                                string address,
                                string userrole,
                                string Scientificdegree, string Description)
        {
            // Only name, address, identity number, phone and role are overwritten; Type and DOB
            // are untouched. A null argument blanks its column, because MakeParam turns it into an
            // empty string.
            sqlstring1 = "update Login set [name]=@name,address=@address,[Id]=@id,phone=@phone"
                + ",Userrole=@userrole where serial=@serial";
            sqlparams1 = new SqlParameter[] {
                MakeParam("@name", Docname),
                MakeParam("@address", address),
                MakeParam("@id", id),
                MakeParam("@phone", phone),
                MakeParam("@userrole", userrole),
                MakeParam("@serial", Docserial) };
            // Department is not part of the update, so a lecturer's department cannot be changed
            // through this method.
            sqlstring2 = "update Doctor set [Description]=@description,Scientificdegree=" +
                "@degree where Doctor=@serial";
            sqlparams2 = new SqlParameter[] {
                MakeParam("@description", Description),
                MakeParam("@degree", Scientificdegree),
                MakeParam("@serial", Docserial) };

            return RunInTransaction(PersonType.Doctor);
        }


        #endregion

        #region Add Doc And Office Maneger
        /// <summary>
        /// Runs statement 1, then statement 2 when kind is Doctor, on one command bound to a new
        /// transaction. It commits only after both succeed, so a failure in either rolls both back
        /// and a Login row is never left without its Doctor row. It returns true or throws, with no
        /// false path. The connection is opened here if closed and closed in finally whenever it is
        /// open, even if the caller had opened it.
        /// </summary>
        private bool RunInTransaction(PersonType kind)
        {
            // BeginTransaction needs an open connection, hence the check before it.
            if (myconnection.State == ConnectionState.Closed)
                myconnection.Open();

            SqlCommand mycomd = new SqlCommand();
            SqlTransaction mytrans = myconnection.BeginTransaction();

            try
            {
                // SqlClient refuses to execute a command on a connection with a pending local
                // transaction unless the command's Transaction is set to it.
                mycomd.Transaction = mytrans;
                mycomd.Connection = myconnection;

                mycomd.CommandText = sqlstring1;
                mycomd.Parameters.AddRange(sqlparams1);
                mycomd.ExecuteNonQuery();

                // Manager callers never set sqlstring2, so this kind check keeps a stale Doctor
                // statement from an earlier lecturer call from running again.
                if (kind == PersonType.Doctor)
                {
                    // Both parameter arrays contain @serial, so the first statement's parameters
                    // are removed before the second's are added, leaving each statement with only
                    // its own names.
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
                // Undoes the first statement when the second fails, then passes the exception back
                // to the caller.
                mytrans.Rollback();
                throw e;
            }
            finally
            {
                // Detaches the staged SqlParameter objects from this command, since a SqlParameter
                // can belong to only one collection at a time.
                mycomd.Parameters.Clear();
                if (myconnection.State == ConnectionState.Open)
                    myconnection.Close();
            }
        }
        #endregion


        #region Add Reg_Office_Manger
        /// <summary>
        /// Manager adds write only a Login row, with type "2". RunInTransaction runs just statement
        /// 1 for this kind, so nothing is written to Doctor.
        /// </summary>
        public string AddReg_Office_Manger(string OfficeMangname)
        {
            string OfficeMangsrial = Reg_Office_Manager.GenerateSerial(getmyconnection);
            sqlstring1 = "insert into Login(serial,[name],Type) ";
            sqlstring1 += "values(@serial,@name,@type)";
            sqlparams1 = new SqlParameter[] {
                MakeParam("@serial", OfficeMangsrial),
                MakeParam("@name", OfficeMangname),
                MakeParam("@type", "2") };

            if (RunInTransaction(PersonType.Reg_Office_Manger))
                return OfficeMangsrial;

            throw new Exception("CMS unhandel Exception");

        }

        /// <summary>
        /// Fullest manager overload; DOB is formatted by ToShortDateString, as in the lecturer
        /// version.
        /// </summary>
        public string AddReg_Office_Manger(string OfficeMangname,
            DateTime DOB,
            string id,
            string phone,
            string address,
            string userrole)
        {
            string OfficeMangsrial = Reg_Office_Manager.GenerateSerial(getmyconnection);
            sqlstring1 = "insert into Login(serial,[name],Type,DOB,address,[Id],phone,Userrole) ";
            sqlstring1 += "values(@serial,@name,@type,@dob,@address,@id,@phone,@userrole)";
            sqlparams1 = new SqlParameter[] {
                MakeParam("@serial", OfficeMangsrial),
                MakeParam("@name", OfficeMangname),
                MakeParam("@type", "2"),
                MakeParam("@dob", DOB.ToShortDateString()),
                MakeParam("@address", address),
                MakeParam("@id", id),
                MakeParam("@phone", phone),
                MakeParam("@userrole", userrole) };

            if (RunInTransaction(PersonType.Reg_Office_Manger))
                return OfficeMangsrial;

            throw new Exception("CMS unhandel Exception");

        }

        /// <summary>
        /// Same as the fullest manager overload without date of birth.
        /// </summary>
        public string AddReg_Office_Manger(string OfficeMangname,
            string id,
            string phone,
            string address,
            string userrole)
        {
            string OfficeMangsrial = Reg_Office_Manager.GenerateSerial(getmyconnection);
            sqlstring1 = "insert into Login(serial,[name],Type,address,[Id],phone,Userrole) ";
            sqlstring1 += "values(@serial,@name,@type,@address,@id,@phone,@userrole)";
            sqlparams1 = new SqlParameter[] {
                MakeParam("@serial", OfficeMangsrial),
                MakeParam("@name", OfficeMangname),
                MakeParam("@type", "2"),
                MakeParam("@address", address),
                MakeParam("@id", id),
                MakeParam("@phone", phone),
                MakeParam("@userrole", userrole) };

            if (RunInTransaction(PersonType.Reg_Office_Manger))
                return OfficeMangsrial;

            throw new Exception("CMS unhandel Exception");

        }

        /// <summary>
        /// Omits date of birth and identity number.
        /// </summary>
        public string AddReg_Office_Manger(string OfficeMangname,
            string phone,
            string address,
            string userrole)
        {
            string OfficeMangsrial = Reg_Office_Manager.GenerateSerial(getmyconnection);
            sqlstring1 = "insert into Login(serial,[name],Type,address,phone,Userrole) ";
            sqlstring1 += "values(@serial,@name,@type,@address,@phone,@userrole)";
            sqlparams1 = new SqlParameter[] {
                MakeParam("@serial", OfficeMangsrial),
                MakeParam("@name", OfficeMangname),
                MakeParam("@type", "2"),
                MakeParam("@address", address),
                MakeParam("@phone", phone),
                MakeParam("@userrole", userrole) };

            if (RunInTransaction(PersonType.Reg_Office_Manger))
                return OfficeMangsrial;

            throw new Exception("CMS unhandel Exception");

        }


        /// <summary>
        /// Besides serial and type, only name, phone and address are written, so Userrole is left
        /// to its default.
        /// </summary>
        public string AddReg_Office_Manger(string OfficeMangname,
               string phone,
               string address)
        {
            string OfficeMangsrial = Reg_Office_Manager.GenerateSerial(getmyconnection);
            sqlstring1 = "insert into Login(serial,[name],Type,address,phone) ";
            sqlstring1 += "values(@serial,@name,@type,@address,@phone)";
            sqlparams1 = new SqlParameter[] {
                MakeParam("@serial", OfficeMangsrial),
                MakeParam("@name", OfficeMangname),
                MakeParam("@type", "2"),
                MakeParam("@address", address),
                MakeParam("@phone", phone) };

            if (RunInTransaction(PersonType.Reg_Office_Manger))
                return OfficeMangsrial;

            throw new Exception("CMS unhandel Exception");

        }

        #endregion



        #region Modefi Reg_Office_Manger
        /// <summary>
        /// Updates the same Login columns as the lecturer edit, matched by serial, in a
        /// one-statement transaction. A serial with no matching row still returns true, since the
        /// affected count is not read.
        /// </summary>
        public Boolean ModefiyReg_Office_MangerInfo(string OfficeMangserial,
                                string OfficeMangname,
                                string id,
                                string phone,
                                string address,
                                string userrole)
        {
            sqlstring1 = "update Login set [name]=@name,address=@address,[Id]=@id,phone=@phone"
                + ",Userrole=@userrole where serial=@serial";
            sqlparams1 = new SqlParameter[] {
                MakeParam("@name", OfficeMangname),
                MakeParam("@address", address),
                MakeParam("@id", id),
                MakeParam("@phone", phone),
                MakeParam("@userrole", userrole),
                MakeParam("@serial", OfficeMangserial) };

        

            // Passing Reg_Office_Manger keeps RunInTransaction from running sqlstring2, which may
            // still hold a Doctor statement from an earlier call on this instance.
            return RunInTransaction(PersonType.Reg_Office_Manger);
        }


        #endregion

        #endregion

    }

}
