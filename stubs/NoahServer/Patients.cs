// Stand-in for the NOAH server's patient part (NoahDataObjects.Patient, patient setup, identification, locks).
using System;

namespace NoahDataObjects
{
    [Serializable]
    public class Patient
    {
        public int PatientID;
        public Guid PatientGUID;
        public string PatientNo;
        public string CreatedBy;
        public string FirstName;
        public string LastName;
        public string MiddleName;
        public string Address1;
        public string Address2;
        public string City;
        public string Province;
        public string PostalCode;
        public string HomeTelephone;
        public string WorkTelephone;
        public string Physician;
        public string Referral;
        public string Insurance1;
        public string Insurance2;
        public short Gender;
        public DateTime BirthDate;
        public DateTime CreateDate;
        public DateTime LastModifiedDate;
    }

    [Serializable]
    public class PatientSetup
    {
        public int PatientID;
        public int ModuleID;
        public byte[] Data;
    }
}
