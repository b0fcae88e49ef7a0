using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Privevex.Noah.ClientIF;

namespace Privevex.Noah.ClientCore
{
    public class Patient : BaseObject, IPatient
    {
        internal NoahDataObjects.Patient m_Patient;
        private List<PatientSetupSHA1Inf> PatientSetupSHA1 = new List<PatientSetupSHA1Inf>();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Patient(NoahDataObjects.Patient patient)
        {
            m_Patient = patient;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int PatientID(int InstanceID)
        {
            return m_Patient.PatientID;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string PatientNo(int InstanceID)
        {
            return m_Patient.PatientNo;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string CreatedBy(int InstanceID)
        {
            return m_Patient.CreatedBy;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string FirstName(int InstanceID)
        {
            return m_Patient.FirstName;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string LastName(int InstanceID)
        {
            return m_Patient.LastName;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string MiddleName(int InstanceID)
        {
            return m_Patient.MiddleName;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Address1(int InstanceID)
        {
            return m_Patient.Address1;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Address2(int InstanceID)
        {
            return m_Patient.Address2;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string City(int InstanceID)
        {
            return m_Patient.City;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Province(int InstanceID)
        {
            return m_Patient.Province;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string PostalCode(int InstanceID)
        {
            return m_Patient.PostalCode;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string HomeTelephone(int InstanceID)
        {
            return m_Patient.HomeTelephone;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string WorkTelephone(int InstanceID)
        {
            return m_Patient.WorkTelephone;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Physician(int InstanceID)
        {
            return m_Patient.Physician;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Referral(int InstanceID)
        {
            return m_Patient.Referral;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Insurance1(int InstanceID)
        {
            return m_Patient.Insurance1;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Insurance2(int InstanceID)
        {
            return m_Patient.Insurance2;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short Gender(int InstanceID)
        {
            return m_Patient.Gender;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DateTime BirthDate(int InstanceID)
        {
            return m_Patient.BirthDate;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DateTime CreateDate(int InstanceID)
        {
            return m_Patient.CreateDate;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Guid PatientGUID(int InstanceID)
        {
            return m_Patient.PatientGUID;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdatePatientSetupSHA1List(int ModuleID, byte[] PatientSetup)
        {
            lock (PatientSetupSHA1)
            {
                PatientSetupSHA1.RemoveAll(psi => psi.ModuleID == ModuleID);
                if (PatientSetup != null)
                    PatientSetupSHA1.Add(new PatientSetupSHA1Inf(ModuleID, Util.CalculateSHA1(PatientSetup)));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] GetPatientSetup(int InstanceID, int ModuleID)
        {
            NoahDataObjects.PatientSetup[] ps = Global.g_NoahServer.GetPatientSetup(m_Patient.PatientID, ModuleID, false);
            byte[] d = ps.Length == 0 ? null : ps[0].Data;
            UpdatePatientSetupSHA1List(ModuleID, d);
            return d;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PutPatientSetup(int InstanceID, int ModuleID, byte[] newVal)
        {
            Global.g_NoahServer.PutPatientSetup(Global.g_NoahServerCookie, m_Patient.PatientID, ModuleID, newVal);
            UpdatePatientSetupSHA1List(ModuleID, newVal);
        }
    }
}
