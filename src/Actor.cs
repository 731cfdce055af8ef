/*
 * Holds one person's record in public fields that the constructor fills, with read-only Get
 * properties that return those same fields. Because the fields are public, code can change them
 * after construction, and the properties then return the new values; only the picture path is
 * private.
 */
using System;
using System.Data.SqlClient;

namespace Registration_System_class
{
    public class Actor
    {
        public string Name;
        public string Serial;
        public string NationalID;
        public DateTime Birthdate;
        public string Email;
        public string Address;
        public DateTime EnterDate;
        public bool IsMan;
        public string HomPhone;
        public string Mobile;
        /// <summary>
        /// PicturePath reads picbyte from this object, so a null MyImage makes that property throw
        /// a NullReferenceException.
        /// </summary>
        public ImageByte MyImage;
        public PersonType MyType;
        /// <summary>
        /// Only the constructor assigns this, and it sets an empty string.
        /// </summary>
        string Picturspath;
        public string PicturePath
        {
            // Returns an empty string when the image holds no bytes; otherwise returns the stored
            // path.
            get
            {
                if (MyImage.picbyte == null) return "";
                return Picturspath;
            }
        }
        public string GetSerial
        {
            get
            {
                return Serial;
            }
        }             
        public string GetNationalID
        {
            get
            {
                return NationalID;
            }
        }
        public DateTime GetBirthdate
        {
            get
            {
                return Birthdate;
            }
        }
        public string GetEmail
        {
            get
            {
                return Email;
            }
        }
        public string GetAdress
        {
            get
            {
                return Address;
            }
        }
        public DateTime GetEnterDate
        {
            get
            {
                return EnterDate;
            }
        }
        public bool GetIsMan
        {
            get
            {
                return IsMan;
            }
        }
        public string GetHomPhone
        {
            get
            {
                return HomPhone;
            }
        }
        public string GetMobile
        {
            get
            {
                return Mobile;
            }
        }
        public PersonType MyPersonType
        {
            get
            {
                return MyType;
            }
        }

        #region consden
        /// <summary>
        /// Copies each argument to its field in parameter order. The Birthdate parameter has the
        /// same name as the field, so the this prefix makes that line assign the field instead of
        /// the parameter.
        /// </summary>
        public Actor(String name, String serial, String nationalid, DateTime Birthdate,string email,string adress,
            DateTime enterdate,bool ismen,string homphone,string mobil,ImageByte imagebyte,PersonType mytype)
        {
            this.Name = name;
            this.Serial = serial;
            this.NationalID = nationalid;
            this.Birthdate = Birthdate;
            this.Email = email;
            this.Address = adress;
            this.EnterDate = enterdate;
            this.IsMan = ismen;
            this.HomPhone = homphone;
            this.Mobile = mobil;
            this.MyImage = imagebyte;
            this.MyType = mytype;
            this.Picturspath = "";
        }
        #endregion
    }
}
