// Stand-in for the NOAH server's HIPAA audit log part.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;

namespace NoahDataObjects
{
    public enum HIPAAActivityType
    {
        None = 0,
        Login,
        Logout,
        PatientCreated,
        PatientOpened,
        PatientUpdated,
        PatientDeleted,
        ActionCreated,
        ActionViewed,
        ActionUpdated,
        ActionDeleted,
        Printed,
        Exported,
        Imported
    }

    public enum HIPAAActivityInf
    {
        None = 0,
        Succeeded,
        Failed,
        Denied
    }

    [Serializable]
    public class HIPAALogRec
    {
        public int RecID;
        public long Time;
        public string UserInitials;
        public string ComputerName;
        public int PatientID;
        public string PatientFirstName;
        public string PatientLastName;
        public string PatientMiddleName;
        public string PatientNo;
        public HIPAAActivityType ActivityType;
        public HIPAAActivityInf ActivityInf;
        public short ActionDataTypeCode;
        public string NoahVersion;
        public string Notes;
        public object ProprietaryData;
    }
}

namespace NoahServerProxy
{
    public partial interface INoahServer
    {
        void HIPAALogEnable(int Cookie, bool Enable);
        bool HIPAALogEnabled(int Cookie);
        void HIPAALogAddRec(int Cookie, NoahDataObjects.HIPAALogRec Rec);
        NoahDataObjects.HIPAALogRec[] HIPAALogRetrieveRecs(int Cookie, string ArchiveFile, DateTime StartDT, DateTime StopDT, ref int NextRecID);
        string HIPAALogGetArchivedPath(int Cookie);
        bool HIPAALogSaveArchivedPath(int Cookie, string Path);
        string[] HIPAALogGetArchivedFiles(int Cookie);
        int HIPAALogArchiveRecords(int Cookie, DateTime PriorToDate);
        int HIPAALogDeleteRecords(int Cookie, DateTime PriorToDate);
        string HIPAALogGetCapabilities(int Cookie);
    }
}

namespace NoahServer
{
    using NoahDataObjects;

    public partial class NoahServerImpl
    {
        private readonly List<HIPAALogRec> m_HIPAALog = new List<HIPAALogRec>();
        private bool m_HIPAALogEnabled;
        private string m_HIPAAArchivePath;
        private int m_HIPAALastRecID;

        public void HIPAALogEnable(int Cookie, bool Enable)
        {
            lock (Sync)
                m_HIPAALogEnabled = Enable;
        }

        public bool HIPAALogEnabled(int Cookie)
        {
            lock (Sync)
                return m_HIPAALogEnabled;
        }

        public void HIPAALogAddRec(int Cookie, HIPAALogRec Rec)
        {
            lock (Sync)
            {
                if (!m_HIPAALogEnabled)
                    return;
                Rec.RecID = ++m_HIPAALastRecID;
                Rec.Time = DateTime.Now.Ticks;
                Rec.NoahVersion = ServerSetting("Version");
                m_HIPAALog.Add(Rec);
            }
        }

        // Returns a page of the records between the dates after NextRecID, and sets NextRecID for the next page (0: no more).
        public HIPAALogRec[] HIPAALogRetrieveRecs(int Cookie, string ArchiveFile, DateTime StartDT, DateTime StopDT, ref int NextRecID)
        {
            int after = NextRecID, size = int.Parse(ServerSetting("HIPAALogPageSize"));
            HIPAALogRec[] recs;
            lock (Sync)
            {
                if (ArchiveFile == null)
                    recs = m_HIPAALog.ToArray();
                else
                    using (FileStream fs = File.OpenRead(Path.Combine(m_HIPAAArchivePath, ArchiveFile)))
                        recs = (HIPAALogRec[])new BinaryFormatter().Deserialize(fs);
            }
            recs = recs.Where(r => r.RecID > after && r.Time >= StartDT.Ticks && r.Time <= StopDT.Ticks).Take(size + 1).ToArray();
            NextRecID = recs.Length > size ? recs[size - 1].RecID : 0;
            return recs.Take(size).ToArray();
        }

        public string HIPAALogGetArchivedPath(int Cookie)
        {
            lock (Sync)
                return m_HIPAAArchivePath;
        }

        public bool HIPAALogSaveArchivedPath(int Cookie, string Path)
        {
            if (!Directory.Exists(Path))
                return false;
            lock (Sync)
                m_HIPAAArchivePath = Path;
            return true;
        }

        public string[] HIPAALogGetArchivedFiles(int Cookie)
        {
            lock (Sync)
                return m_HIPAAArchivePath == null ? new string[0]
                    : Directory.GetFiles(m_HIPAAArchivePath, "HIPAA*.arc").Select(Path.GetFileName).OrderBy(f => f).ToArray();
        }

        public int HIPAALogArchiveRecords(int Cookie, DateTime PriorToDate)
        {
            lock (Sync)
            {
                HIPAALogRec[] recs = m_HIPAALog.Where(r => r.Time < PriorToDate.Ticks).ToArray();
                if (recs.Length == 0)
                    return 0;
                string file = Path.Combine(m_HIPAAArchivePath, "HIPAA" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".arc");
                using (FileStream fs = File.Create(file))
                    new BinaryFormatter().Serialize(fs, recs);
                return m_HIPAALog.RemoveAll(r => r.Time < PriorToDate.Ticks);
            }
        }

        public int HIPAALogDeleteRecords(int Cookie, DateTime PriorToDate)
        {
            lock (Sync)
                return m_HIPAALog.RemoveAll(r => r.Time < PriorToDate.Ticks);
        }

        public string HIPAALogGetCapabilities(int Cookie)
        {
            return ServerSetting("HIPAALogCapabilities");
        }
    }
}
