// Stand-in for the NOAH server's mobile part (configuration, mobile apps, permissions, remote host names).
using System;
using System.Collections.Generic;
using System.Linq;
using NoahDataObjects;
using NoahServerLib;

namespace NoahDataObjects
{
    public enum AppType
    {
        SHARED = 0,
        SHARED_BETA = 1,
        ON_PREMISE = 2
    }

    public enum AcceptState
    {
        NOT_ACCEPTED = 0,
        PENDING_ACCEPTANCE = 1,
        ACCEPTED = 2
    }

    public enum AppAccessLevel
    {
        NONE = 0,
        READ = 1,
        READ_WRITE = 2,
        CRUD = 3
    }

    public enum AppActiveState
    {
        INACTIVE = 0,
        ACTIVE = 1
    }

    public enum AppDataType
    {
        BOOL = 0,
        STRING = 1,
        INT = 2
    }

    [Serializable]
    public class AppDataReq
    {
        public int PermissionId;
        public string Name;
        public bool Require;
        public string Rule;
        public AppActiveState State;
        public AppDataType Type;
        public AppAccessLevel AccessLevel;
        public bool SystemSetting;
    }

    [Serializable]
    public class AppDataRequirements
    {
        public List<AppDataReq> DataRequirements = new List<AppDataReq>();
        public string Version;
        public int[] ReadDataTypeCodes;
        public int[] WriteDataTypeCodes;
        public int[] MessageDataTypeCodes;
        public int[] MessageManufacturers;
        public int[] MessageTypes;
        public AppAccessLevel ReadPatientData;
        public bool WritePatientData;
        public bool MessagePatientData;
    }

    [Serializable]
    public class MobileCnf
    {
        public bool IsProvisioned;
        public bool InternetEnabled;
        public bool LANEnabled;
        public string HostName;
        public AppAccessLevel DefaultAccessLevel;
        public int GeoLocation;
        public string EMail;
        public string ProxyHost;
        public int ProxyPort;
        public bool UseProxy;
        public bool UpdateCnf;
        public string NoahMobileLocalHostAddr;
        public string LocalWEBAPIAuthorizationAddr;
        public string LocalWEBAPIResourceAddr;
        public bool ServiceAppsEnabled;
    }

    [Serializable]
    public class MobileApp
    {
        public int ModuleID;
        public string Version;
        public string Name;
        public AppType AppType;
        public AcceptState AcceptState;
        public AppDataRequirements ActiveRequirements;
        public AppDataRequirements PendingRequirements;
    }

    [Serializable]
    public class AppAcceptState
    {
        public int ModuleID;
        public AcceptState AcceptState;
    }

    [Serializable]
    public class AppPermission
    {
        public int PermissionID;
        public string Name;
        public AppDataType Type;
        public bool Required;
        public bool Default;
        public bool ReadOnly;
        public int MinLength;
        public int MaxLength;
    }
}

namespace NoahServerProxy
{
    public partial interface INoahServer
    {
        void PutMobileCnf(int Cookie, MobileCnf Cnf);
        MobileCnf GetMobileCnf();
        void ChangeEmail(int Cookie, string EMail);
        MobileApp[] GetMobileApps();
        void PutAppAcceptStates(AppAcceptState[] States);
        void PutServiceAppDataRequirements(int ModuleID, AppDataRequirements Requirements);
        void PutAppPermissions(AppPermission[] Permissions);
        AppPermission[] GetAppPermissions();
        void DelAppPermissions(int[] PermissionIDs);
        void PutMobileAppPermissions(int ModuleID, int[] PermissionIDs);
        int[] GetMobileAppPermissions(int ModuleID);
        void DelMobileAppPermissions(int ModuleID, int[] PermissionIDs);
        void MobileAppEditPatientsEnable(bool Enable);
        bool MobileAppEditPatientsEnabled();
        bool IsHostNameAvailable(string HostName);
        void AddNameToRemoteHost(string HostName);
        void DeleteNameForRemoteHost(string HostName);
        string[] GetNamesForRemoteHost();
        string[] ClaimRemoteHostNames(string OwnershipKey);
        void RestartMobileServices(bool INet, bool Local);
        void SetMobileServicesRunningState(bool? INetStart, bool? LocalStart);
        void GetMobileServicesRunningState(out bool INetRunning, out bool LocalRunning);
    }
}

namespace NoahServer
{
    public partial class NoahServerImpl
    {
        private MobileCnf m_MobileCnf = new MobileCnf();
        private List<MobileApp> m_MobileApps;
        private readonly Dictionary<int, AppDataRequirements> m_ServiceAppDataRequirements = new Dictionary<int, AppDataRequirements>();
        private readonly Dictionary<int, AppPermission> m_AppPermissions = new Dictionary<int, AppPermission>();
        private readonly HashSet<(int Module, int Permission)> m_MobileAppPermissions = new HashSet<(int, int)>();
        private bool m_MobileAppEditPatients;
        private readonly Dictionary<string, string> m_HostNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private string m_HostOwner;
        private bool m_INetRunning;
        private bool m_LocalRunning;

        public void PutMobileCnf(int Cookie, MobileCnf Cnf)
        {
            lock (Sync)
                m_MobileCnf = Cnf;
            NotifyClients(new NotifyEventArgs { EventType = ServerEventType.MobileCnfUpdated, SenderCookie = Cookie });
        }

        public MobileCnf GetMobileCnf()
        {
            lock (Sync)
                return m_MobileCnf;
        }

        public void ChangeEmail(int Cookie, string EMail)
        {
            lock (Sync)
                m_MobileCnf.EMail = EMail;
            NotifyClients(new NotifyEventArgs { EventType = ServerEventType.MobileCnfUpdated, SenderCookie = Cookie, Text = EMail });
        }

        // The apps come from the data file; a requirement there is id:name:required:access.
        private List<MobileApp> MobileApps()
        {
            Func<string, AppDataRequirements> req = s => new AppDataRequirements
            {
                DataRequirements = s.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(r => r.Split(':')).Select(r => new AppDataReq
                {
                    PermissionId = int.Parse(r[0]), Name = r[1], Require = bool.Parse(r[2]), AccessLevel = (AppAccessLevel)Enum.Parse(typeof(AppAccessLevel), r[3])
                }).ToList()
            };
            return m_MobileApps ?? (m_MobileApps = Section("MobileApps").Select(r => new MobileApp
            {
                ModuleID = int.Parse(r[0]), Version = r[1], Name = r[2], AppType = (AppType)Enum.Parse(typeof(AppType), r[3]),
                AcceptState = (AcceptState)Enum.Parse(typeof(AcceptState), r[4]), ActiveRequirements = req(r[5]), PendingRequirements = req(r[6])
            }).ToList());
        }

        public MobileApp[] GetMobileApps()
        {
            lock (Sync)
                return MobileApps().ToArray();
        }

        public void PutAppAcceptStates(AppAcceptState[] States)
        {
            lock (Sync)
            {
                foreach (AppAcceptState s in States)
                    foreach (MobileApp a in MobileApps().Where(a => a.ModuleID == s.ModuleID))
                        a.AcceptState = s.AcceptState;
            }
        }

        public void PutServiceAppDataRequirements(int ModuleID, AppDataRequirements Requirements)
        {
            lock (Sync)
                m_ServiceAppDataRequirements[ModuleID] = Requirements;
        }

        public void PutAppPermissions(AppPermission[] Permissions)
        {
            lock (Sync)
            {
                foreach (AppPermission p in Permissions)
                    m_AppPermissions[p.PermissionID] = p;
            }
        }

        public AppPermission[] GetAppPermissions()
        {
            lock (Sync)
                return m_AppPermissions.Values.ToArray();
        }

        public void DelAppPermissions(int[] PermissionIDs)
        {
            lock (Sync)
            {
                foreach (int id in PermissionIDs)
                    m_AppPermissions.Remove(id);
            }
        }

        public void PutMobileAppPermissions(int ModuleID, int[] PermissionIDs)
        {
            lock (Sync)
                m_MobileAppPermissions.UnionWith(PermissionIDs.Select(p => (ModuleID, p)));
        }

        public int[] GetMobileAppPermissions(int ModuleID)
        {
            lock (Sync)
                return m_MobileAppPermissions.Where(p => p.Module == ModuleID).Select(p => p.Permission).ToArray();
        }

        public void DelMobileAppPermissions(int ModuleID, int[] PermissionIDs)
        {
            lock (Sync)
                m_MobileAppPermissions.ExceptWith(PermissionIDs.Select(p => (ModuleID, p)));
        }

        public void MobileAppEditPatientsEnable(bool Enable)
        {
            lock (Sync)
                m_MobileAppEditPatients = Enable;
        }

        public bool MobileAppEditPatientsEnabled()
        {
            lock (Sync)
                return m_MobileAppEditPatients;
        }

        // Host names are registered for an owner; the owner of this server is the one that last claimed its names.
        public bool IsHostNameAvailable(string HostName)
        {
            lock (Sync)
                return !m_HostNames.ContainsKey(HostName);
        }

        public void AddNameToRemoteHost(string HostName)
        {
            lock (Sync)
            {
                string owner;
                if (m_HostNames.TryGetValue(HostName, out owner) && owner != m_HostOwner)
                    throw new InvalidOperationException("Host name " + HostName + " belongs to another owner");
                m_HostNames[HostName] = m_HostOwner;
            }
        }

        public void DeleteNameForRemoteHost(string HostName)
        {
            lock (Sync)
            {
                string owner;
                if (m_HostNames.TryGetValue(HostName, out owner) && owner == m_HostOwner)
                    m_HostNames.Remove(HostName);
            }
        }

        public string[] GetNamesForRemoteHost()
        {
            lock (Sync)
                return m_HostNames.Where(n => n.Value == m_HostOwner).Select(n => n.Key).ToArray();
        }

        public string[] ClaimRemoteHostNames(string OwnershipKey)
        {
            lock (Sync)
            {
                m_HostOwner = OwnershipKey;
                return GetNamesForRemoteHost();
            }
        }

        public void RestartMobileServices(bool INet, bool Local)
        {
            lock (Sync)
            {
                m_INetRunning |= INet;
                m_LocalRunning |= Local;
            }
        }

        public void SetMobileServicesRunningState(bool? INetStart, bool? LocalStart)
        {
            lock (Sync)
            {
                m_INetRunning = INetStart ?? m_INetRunning;
                m_LocalRunning = LocalStart ?? m_LocalRunning;
            }
        }

        public void GetMobileServicesRunningState(out bool INetRunning, out bool LocalRunning)
        {
            lock (Sync)
            {
                INetRunning = m_INetRunning;
                LocalRunning = m_LocalRunning;
            }
        }
    }
}
