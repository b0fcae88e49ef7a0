// Stand-in for the NOAH server's patient part (NoahDataObjects.Patient, patient setup, identification, locks).
using System;
using System.Collections.Generic;
using System.Linq;
using NoahServerLib;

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

namespace NoahServerProxy
{
    public partial interface INoahServer
    {
        int PutPatient(int Cookie, NoahDataObjects.Patient Patient);
        NoahDataObjects.Patient[] QueryPatient(string FirstName, string MiddleName, string LastName, DateTime BirthDate);
        NoahDataObjects.Patient GetPatient(int PatientID);
        NoahDataObjects.Patient GetPatientByGUID(Guid PatientGUID);
        void SetCurrentPatient(int Cookie, int PatientID);
        void PutPatientIdentification(int Cookie, int PatientID, int ManufacturerID, string Identification);
        int[] GetPatientFromIdentification(string Identification, int ManufacturerID);
        void DeletePatientIdentification(int Cookie, int PatientID, int ManufacturerID, string Identification);
        void PutPatientSetup(int Cookie, int PatientID, int ModuleID, byte[] Data);
        NoahDataObjects.PatientSetup[] GetPatientSetup(int PatientID, int ModuleID, bool CompanyModules);
    }

    public partial interface ILockPatient
    {
        bool LockPatient(int Cookie, int InstanceID, int PatientID, bool ForDelete, out int LockedByUserID);
        bool UnlockPatient(int Cookie, int InstanceID, int PatientID);
        string[] GetPatientLocks();
    }
}

namespace NoahServer
{
    public partial class NoahServerImpl
    {
        private readonly Dictionary<int, NoahDataObjects.Patient> m_Patients = new Dictionary<int, NoahDataObjects.Patient>();
        private int m_NextPatientID = 0;

        private class PatientLock
        {
            public int PatientID, Cookie, InstanceID, UserID;
            public bool ForDelete;
        }

        private readonly List<PatientLock> m_PatientLocks = new List<PatientLock>();
        private readonly List<Tuple<int, int, string>> m_PatientIdentifications = new List<Tuple<int, int, string>>();
        private readonly List<NoahDataObjects.PatientSetup> m_PatientSetups = new List<NoahDataObjects.PatientSetup>();

        public int PutPatient(int Cookie, NoahDataObjects.Patient Patient)
        {
            bool added = Patient.PatientID == 0;
            lock (Sync)
            {
                NoahDataObjects.Patient old = added ? null : m_Patients[Patient.PatientID];
                Patient.PatientID = added ? ++m_NextPatientID : Patient.PatientID;
                Patient.PatientGUID = added ? Guid.NewGuid() : old.PatientGUID;
                Patient.CreateDate = added ? DateTime.Now : old.CreateDate;
                Patient.LastModifiedDate = DateTime.Now;
                m_Patients[Patient.PatientID] = Patient;
            }
            NotifyClients(new NotifyEventArgs { EventType = added ? ServerEventType.PatientAdded : ServerEventType.PatientUpdated, SenderCookie = Cookie, ID = Patient.PatientID, GUID = Patient.PatientGUID });
            return Patient.PatientID;
        }

        // An empty name or a birth date of DateTime.MinValue matches every patient.
        public NoahDataObjects.Patient[] QueryPatient(string FirstName, string MiddleName, string LastName, DateTime BirthDate)
        {
            Func<string, string, bool> match = (v, w) => string.IsNullOrEmpty(w) || string.Equals(v, w, StringComparison.OrdinalIgnoreCase);
            lock (Sync)
                return m_Patients.Values.Where(p => match(p.FirstName, FirstName) && match(p.MiddleName, MiddleName) && match(p.LastName, LastName)
                    && (BirthDate == DateTime.MinValue || p.BirthDate.Date == BirthDate.Date)).ToArray();
        }

        public NoahDataObjects.Patient GetPatient(int PatientID)
        {
            NoahDataObjects.Patient p;
            lock (Sync)
                return m_Patients.TryGetValue(PatientID, out p) ? p : null;
        }

        public NoahDataObjects.Patient GetPatientByGUID(Guid PatientGUID)
        {
            lock (Sync)
                return m_Patients.Values.FirstOrDefault(p => p.PatientGUID == PatientGUID);
        }

        public void SetCurrentPatient(int Cookie, int PatientID)
        {
            lock (Sync)
                m_Clients[Cookie].PatientID = PatientID;
            NotifyClients(new NotifyEventArgs { EventType = ServerEventType.CurrentPatientSet, SenderCookie = Cookie, ID = PatientID }, Cookie);
        }

        // A lock is refused while another client holds the patient or another holder (client and instance) has it
        // for delete; a lock for delete is refused while any other holder has the patient.
        public bool LockPatient(int Cookie, int InstanceID, int PatientID, bool ForDelete, out int LockedByUserID)
        {
            lock (Sync)
            {
                PatientLock other = m_PatientLocks.FirstOrDefault(l => l.PatientID == PatientID
                    && (l.Cookie != Cookie || (ForDelete || l.ForDelete) && l.InstanceID != InstanceID));
                LockedByUserID = other == null ? 0 : other.UserID;
                if (other != null)
                    return false;
                m_PatientLocks.RemoveAll(l => l.PatientID == PatientID && l.Cookie == Cookie && l.InstanceID == InstanceID);
                m_PatientLocks.Add(new PatientLock { PatientID = PatientID, Cookie = Cookie, InstanceID = InstanceID, UserID = m_Clients[Cookie].UserID, ForDelete = ForDelete });
            }
            NotifyClients(new NotifyEventArgs { EventType = ServerEventType.PatientLocked, SenderCookie = Cookie, ID = PatientID });
            return true;
        }

        public bool UnlockPatient(int Cookie, int InstanceID, int PatientID)
        {
            lock (Sync)
                if (m_PatientLocks.RemoveAll(l => l.PatientID == PatientID && l.Cookie == Cookie && l.InstanceID == InstanceID) == 0)
                    return false;
            NotifyClients(new NotifyEventArgs { EventType = ServerEventType.PatientUnlocked, SenderCookie = Cookie, ID = PatientID });
            return true;
        }

        public string[] GetPatientLocks()
        {
            lock (Sync)
                return m_PatientLocks.Select(l => "Patient " + l.PatientID + (l.ForDelete ? " locked for delete" : " locked") + " by user " + l.UserID
                    + ", client " + l.Cookie + ", instance " + l.InstanceID).ToArray();
        }

        public void PutPatientIdentification(int Cookie, int PatientID, int ManufacturerID, string Identification)
        {
            var id = Tuple.Create(PatientID, ManufacturerID, Identification);
            lock (Sync)
                if (!m_PatientIdentifications.Contains(id))
                    m_PatientIdentifications.Add(id);
        }

        public int[] GetPatientFromIdentification(string Identification, int ManufacturerID)
        {
            lock (Sync)
                return m_PatientIdentifications.Where(i => i.Item2 == ManufacturerID && i.Item3 == Identification).Select(i => i.Item1).ToArray();
        }

        public void DeletePatientIdentification(int Cookie, int PatientID, int ManufacturerID, string Identification)
        {
            lock (Sync)
                m_PatientIdentifications.Remove(Tuple.Create(PatientID, ManufacturerID, Identification));
        }

        // Data of null deletes the module's setup for the patient.
        public void PutPatientSetup(int Cookie, int PatientID, int ModuleID, byte[] Data)
        {
            lock (Sync)
            {
                m_PatientSetups.RemoveAll(s => s.PatientID == PatientID && s.ModuleID == ModuleID);
                if (Data != null)
                    m_PatientSetups.Add(new NoahDataObjects.PatientSetup { PatientID = PatientID, ModuleID = ModuleID, Data = Data });
            }
            NotifyClients(new NotifyEventArgs { EventType = ServerEventType.PatientSetupUpdated, SenderCookie = Cookie, ID = PatientID, Text = ModuleID.ToString() });
        }

        // With CompanyModules, the setups of every module of the module's manufacturer (the high 16 bits of a module id).
        public NoahDataObjects.PatientSetup[] GetPatientSetup(int PatientID, int ModuleID, bool CompanyModules)
        {
            lock (Sync)
                return m_PatientSetups.Where(s => s.PatientID == PatientID && (CompanyModules ? s.ModuleID >> 16 == ModuleID >> 16 : s.ModuleID == ModuleID)).ToArray();
        }
    }
}
