// Stand-in for the NOAH server (NoahServerProxy / NoahServerLib contracts and their implementation):
// keeps its data in memory, loaded from a plain data file, and calls back every connected client.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NoahServerLib;
using NoahServerProxy;

namespace NoahServerProxy
{
    public enum opType
    {
        create = 0,
        update = 1,
        delete = 2
    }

    public interface IServerEvents
    {
        void Notify(INotifyEventArgs Args);
    }

    public partial interface INoahServerProxy
    {
        int Connect(IServerEvents Events, string ComputerName, string IPAddress, int ProcessID);
        void Disconnect(int Cookie);
        bool Ping(int Cookie);
        void RegisterInstance(int Cookie, int InstanceID);
        void UnregisterInstance(int Cookie, int InstanceID);
        ConnectedClient[] GetConnectedClients();
        string GetServerVersion();
        string GetServerMachineName();
        string GetDbAssemblyName();
        string[] GetDatabaseBlobs();
        NoahDataObjects.LicenseInfo GetLicenseInfo();
        DateTime GetServerTime();
    }

    public partial interface INoahServer
    {
    }

    public partial interface ILockPatient
    {
    }
}

namespace NoahServerLib
{
    public enum NoahBackupFaileurs
    {
        None = 0,
        BackupFailed = 1,
        RestoreFailed = 2
    }

    public enum ServerEventType
    {
        None = 0,
        UserUpdated,
        UserSetupUpdated,
        UserSetupDeleted,
        PatientAdded,
        PatientUpdated,
        PatientDeleted,
        PatientLocked,
        PatientUnlocked,
        PatientSetupUpdated,
        CurrentPatientSet,
        SessionAdded,
        ActionAdded,
        ActionUpdated,
        ActionDeleted,
        UnBoundActionAdded,
        UnBoundActionUpdated,
        UnBoundActionDeleted,
        PreferenceUpdated,
        ManufacturerSetupUpdated,
        MobileCnfUpdated,
        DashboardAlertCreated,
        DashboardAlertUpdated,
        DashboardAlertArchived,
        MessageToClients,
        DisconnectRequest,
        KillNoahApps,
        ServerFileUpdated,
        BackupFailed
    }

    public interface INotifyEventArgs
    {
        ServerEventType EventType { get; }
        int SenderCookie { get; }
        int ID { get; }
        Guid GUID { get; }
        string Text { get; }
    }

    [Serializable]
    public class NotifyEventArgs : INotifyEventArgs
    {
        public ServerEventType EventType { get; set; }
        public int SenderCookie { get; set; }
        public int ID { get; set; }
        public Guid GUID { get; set; }
        public string Text { get; set; }
    }

    [Serializable]
    public class ConnectedClient
    {
        public string ComputerName;
        public string IPAddress;
        public int ProcessID;
        public int PatientID;
    }

    [Serializable]
    public class ServerRequestObj
    {
        public NoahDataObjects.User UserINF;
        public NoahDataObjects.UnBoundAction SavedUnBoundActionINF;
    }
}

namespace NoahServer
{
    public partial class NoahServerImpl : MarshalByRefObject, INoahServerProxy, INoahServer, ILockPatient
    {
        private class Client
        {
            public int Cookie;
            public IServerEvents Events;
            public string ComputerName;
            public string IPAddress;
            public int ProcessID;
            public int UserID;
            public int PatientID;
            public List<int> Instances = new List<int>();
            public Task Pending = Task.FromResult(0);
        }

        private readonly object Sync = new object();
        private readonly Dictionary<int, Client> m_Clients = new Dictionary<int, Client>();
        private int m_NextCookie = 0;
        private readonly Dictionary<string, List<string[]>> m_Data;

        public NoahServerImpl(string dataFile)
        {
            m_Data = LoadData(dataFile);
            m_FilesDir = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(dataFile)), "NoahServerFiles");
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        // The data file holds sections "[Name]" followed by rows of fields separated by '|'; '#' starts a comment.
        private static Dictionary<string, List<string[]>> LoadData(string dataFile)
        {
            var data = new Dictionary<string, List<string[]>>();
            List<string[]> rows = null;
            foreach (string raw in File.ReadAllLines(dataFile))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                if (line.StartsWith("[") && line.EndsWith("]"))
                    data[line.Substring(1, line.Length - 2)] = rows = new List<string[]>();
                else if (rows != null)
                    rows.Add(line.Split('|').Select(f => f.Trim()).ToArray());
            }
            return data;
        }

        private List<string[]> Section(string name)
        {
            List<string[]> rows;
            return m_Data.TryGetValue(name, out rows) ? rows : new List<string[]>();
        }

        public int Connect(IServerEvents Events, string ComputerName, string IPAddress, int ProcessID)
        {
            lock (Sync)
            {
                int cookie = ++m_NextCookie;
                m_Clients[cookie] = new Client { Cookie = cookie, Events = Events, ComputerName = ComputerName, IPAddress = IPAddress, ProcessID = ProcessID };
                return cookie;
            }
        }

        public void Disconnect(int Cookie)
        {
            lock (Sync)
            {
                m_Clients.Remove(Cookie);
                m_PatientLocks.RemoveAll(l => l.Cookie == Cookie);
            }
        }

        public bool Ping(int Cookie)
        {
            lock (Sync)
                return m_Clients.ContainsKey(Cookie);
        }

        public void RegisterInstance(int Cookie, int InstanceID)
        {
            lock (Sync)
                m_Clients[Cookie].Instances.Add(InstanceID);
        }

        public void UnregisterInstance(int Cookie, int InstanceID)
        {
            lock (Sync)
            {
                Client c;
                if (m_Clients.TryGetValue(Cookie, out c))
                    c.Instances.Remove(InstanceID);
                m_PatientLocks.RemoveAll(l => l.Cookie == Cookie && l.InstanceID == InstanceID);
            }
        }

        public ConnectedClient[] GetConnectedClients()
        {
            lock (Sync)
                return m_Clients.Values.SelectMany(c => c.Instances.Select(i => new ConnectedClient
                {
                    ComputerName = c.ComputerName, IPAddress = c.IPAddress, ProcessID = c.ProcessID, PatientID = c.PatientID
                })).ToArray();
        }

        private string ServerSetting(string key)
        {
            string[] row = Section("Server").FirstOrDefault(r => r[0] == key);
            return row == null ? null : row[1];
        }

        public string GetServerVersion()
        {
            return ServerSetting("Version");
        }

        public string GetServerMachineName()
        {
            return Environment.MachineName;
        }

        public string GetDbAssemblyName()
        {
            return m_DbAssemblyName ?? ServerSetting("DbAssemblyName");
        }

        public string[] GetDatabaseBlobs()
        {
            lock (Sync)
                return (ServerSetting("DatabaseBlobs") ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Concat(m_Storages).ToArray();
        }

        // The stand-in is no licence server: it grants no licence.
        public NoahDataObjects.LicenseInfo GetLicenseInfo()
        {
            return new NoahDataObjects.LicenseInfo { Licensed = false };
        }

        public DateTime GetServerTime()
        {
            return DateTime.Now;
        }

        // Calls back every connected client (but the one excluded) on a thread of its own, so that a
        // client that is gone does not hold up the caller; a client that can't be reached is dropped.
        // Each client gets its events in the order they happened.
        private void NotifyClients(NotifyEventArgs args, int ExcludeCookie = 0)
        {
            List<Client> clients;
            lock (Sync)
                clients = m_Clients.Values.Where(c => c.Cookie != ExcludeCookie && c.Events != null).ToList();
            foreach (Client c in clients)
            {
                Client target = c;
                lock (target)
                {
                    target.Pending = target.Pending.ContinueWith(_ =>
                    {
                        try
                        {
                            target.Events.Notify(args);
                        }
                        catch (Exception)
                        {
                            Disconnect(target.Cookie);
                        }
                    });
                }
            }
        }
    }
}
