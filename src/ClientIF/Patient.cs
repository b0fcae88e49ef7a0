// Part of the client core's public contract: patients, users and their setups.
using System;

namespace Privevex.Noah.ClientIF
{
    public interface IPatient
    {
        int PatientID(int InstanceID);
        string PatientNo(int InstanceID);
        string CreatedBy(int InstanceID);
        string FirstName(int InstanceID);
        string LastName(int InstanceID);
        string MiddleName(int InstanceID);
        string Address1(int InstanceID);
        string Address2(int InstanceID);
        string City(int InstanceID);
        string Province(int InstanceID);
        string PostalCode(int InstanceID);
        string HomeTelephone(int InstanceID);
        string WorkTelephone(int InstanceID);
        string Physician(int InstanceID);
        string Referral(int InstanceID);
        string Insurance1(int InstanceID);
        string Insurance2(int InstanceID);
        short Gender(int InstanceID);
        DateTime BirthDate(int InstanceID);
        DateTime CreateDate(int InstanceID);
        Guid PatientGUID(int InstanceID);
        byte[] GetPatientSetup(int InstanceID, int ModuleID);
        void PutPatientSetup(int InstanceID, int ModuleID, byte[] newVal);
    }

    public interface IUser
    {
        string UserInitials(int InstanceID);
        string UserName(int InstanceID);
        string UserLoginName(int InstanceID);
        DateTime CreateDate(int InstanceID);
        Guid UserGUID(int InstanceID);
        void CheckUseretupChanged(bool FireEvent);
        byte[] GetUserSetup(int InstanceID, int ModuleID);
        void DeleteUserSetup(int InstanceID, int ModuleId);
        void PutUserSetup(int InstanceID, int ModuleID, byte[] newVal);
        void UserUpdated(int InstanceID);
        void UserSetupDeleted(int InstanceID, int ModuleID);
        void UserSetupUpdated(int InstanceID, int ModuleID);
    }

    [Serializable]
    public class PatientSetup
    {
        public int ModuleID;
        public int PatientID;
        public byte[] Data;
    }
}
