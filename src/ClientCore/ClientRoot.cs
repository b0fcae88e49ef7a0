using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting;
using CommonUtil;
using NoahServerProxy;
using Privevex.Noah.ClientIF;
using NoahDataObjects;
using log4net;
using NoahServerLib;
using SettingsCollection;
using System.Net.Sockets;
using System.ServiceProcess;


namespace Privevex.Noah.ClientCore
{
    public partial class ClientRoot : System.MarshalByRefObject, IServerEvents
    {

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int GetServerTCPPort(int? ServerTCPPort, bool NoahCloudConnect)
        {
            return 0;
        }
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DataCollector()
        {
        }



        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Initialize(int InstanceID, string serverName, int? serverTCPPort, NoahAppType ConnectType, object Callback,
            uint WinSesID, string WinUserName, string FullAppPath, string BPIToken, string IdPServerName, int IdPPortNo)
        {
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ResetPatientAndUser()
        {
        }
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ResetPatientAndUser(int InstanceID)
        {
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void Cleanup(int InstanceID)
        {
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void UnInitialize(int InstanceID)
        {
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void UnInitialize(int InstanceID, bool CalledFromInit)
        {
        }
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void UpdateNoahProductDataLog(int instanceID)
        {
        }
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IConnection FindConnection(int InstanceID, NoahAppType at)
        {
            return null;
        }
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IConnection FindConnection(int InstanceID)
        {
            return null;
        }
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddGlobalObjectsToDisconnectList(List<ClientIF.IManufacture> Manufactures,
            List<ClientIF.IActionCategory> ActionCategories, List<ClientIF.IModuleCategory> ModuleCategories,
            List<ClientIF.IProtocol> Protocols, List<ClientIF.IDataType> DataTypes)
        {

        }
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SortAscDataFmtArray(int InstanceID, IDataType dt)
        {
        }
       
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void BuildCDataTypesList(int InstanceID)
        {
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void LoadGlobalObjects(int InstanceID, bool AddToDisconnectList)
        {
        }

        public Patient CurrentPatient
        {
            [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return null;
            }
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int GetLanguageID(int InstanceID)
        {
            return 0;
        }
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ChangeLanguageID(int InstanceID, int LanguageID)
        {
        }
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int GetRegionID(int InstanceID)
        {
            return 0;
        }
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ChangeRegionID(int InstanceID, int RegionID)
        {
        }

        public User CurrentUser
        {
            [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return null; }
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool ResetAndLogOff(int InstanceID, NoahServerType connectType, bool LogOffOnThisDevice)
        {
            return true;
        }
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool Logoff(int InstanceID, bool LogOffOnThisDevice)
        {
            return true;
        }
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool FindSpecificConnection(int InstanceID, NoahAppType app)
        {
            return true;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ModulesCanSetPatient(int InstanceID, bool Enable)
        {

        }
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool SetCurrentUser(int InstanceID, int NewUserID, bool LogOffOnThisDevice)
        {
            return true;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetLanguageFilesDir()
        {
            return null;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool CanModulesSwitchPatient(int WantToSwitchInstanceID, ref int WriteLockHandle)
        {
            return true;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void WaitForModulesTodisconnect(int InstanceID, ref int WriteLockHandle)
        {
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DisconnectModulesRequest(int InstanceID, ref int WriteLockHandle)
        {
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool DisconnectModuleRequest(int RequestDisconnectInstanceID, int InstanceID, ref int WriteLockHandle)
        {
            return true;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool LockPatient(int InstanceID, int PatientID, out int LockedByUserID)
        {
            LockedByUserID = 0;
            return true;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool UnlockLockPatient(int InstanceID, int PatientID, Guid OldConnectionGUID, out int LockedByUserID)
        {
            LockedByUserID = 0;
            return true;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool UnlockPatient(int InstanceID, int PatientID)
        {
            return true;
        }
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int[] UnlockPatients(int InstanceID, int[] PatientIDs)
        {
            return null;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void DumpPatientLocks(int InstanceID)
        {
        }
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void NetPerf(int InstanceID, int PacketSize, double Threshold, out long ElapsedTicks, out long FrequencyTicks)
        {
            ElapsedTicks = 0;
            FrequencyTicks = 0;
        }
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetNetPerfThreshold(int InstanceID, int ThresholdMilliSecs)
        {
        }
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int GetNetPerfThreshold(int InstanceID)
        {
            return 0;
        }
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void PingTimerEnable(bool Enable)
        {
        }
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private System.Net.IPAddress IsValidIP(string addr)
        {
            return null;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool CheckServerAvailabilityNoConnectCall(string server, int PortNo, int timeout)
        {
            return true;
        }
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void SetNoCurrenttPatient(int InstanceID)
        {
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SwitchPatientRes SetCurrentPatient(int InstanceID, int PatientID, ref int WriteLockHanle, out int LockedByUserID)
        {
            LockedByUserID = 0;
            return default(SwitchPatientRes);
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void HandleNoahDataObjectWrapper(int InstanceID, ref Object noahDataObjectWrapper)
        {
        }
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void HandleNoahEngineDataObject(int InstanceID, ref Object noahEngineDataObject)
        {
        }

        public Object NoahCallContext
        {
            [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return null;
            }
            [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {

            }
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void PutStaticCallContext(int InstanceID, string CallContext)
        {

        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SendNotification(int InstanceID, Object Notification)
        {
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool ValidateXMLFormatAction(int InstanceID, byte[] data, short dataType, short dataFmt, ref string resultString)
        {
            return true;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool ValidateXMLAudiogramFormat(int InstanceID, byte[] data, ref string resultString)
        {
            return true;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int GetNumberOfConnectedNoahClients(int InstanceID)
        {
            return 0;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool IsNoahAlive(int InstanceID)
        {
            return true;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void PutPatientIdentification(int InstanceID, int PatientID, int manufactureID, string identification)
        {
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void GetPatientFromIdentification(int InstanceID, string identification, int manufactureID, out int[] PatientIDs)
        {
            PatientIDs = null;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void DeletePatientIdentification(int InstanceID, int PatientID, int manufactureID, string identification)
        {
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private ClientIF.PatientSetup[] ToNCClientSetup(NoahDataObjects.PatientSetup[] ps)
        {
            return null;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ClientIF.PatientSetup[] GetPatientsSetup(int InstanceID, int PatientID, int moduleID, bool NoahDataObjects)
        {
            return null;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ClientIF.PatientSetup[] GetPatientSetupForCompanyModules(int InstanceID, int moduleID, bool NoahDataObjects)
        {
              return null;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ISession GetCurrentSession(int InstanceID)
        {
            return null;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AddExistingSessionToHierarchy(int SessionID)
        {

        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ISession GetLatestSession(int InstanceID)
        {
            return null;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AddExistingActionToHierarchy(int ActionID)
        {

        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ForwardGPDPEvent(Object GPDPObject)
        {
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void UpdateActionWithServerValues(int ID, NoahDataObjects.Action action)
        {
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool AddNonCurrentAction(int InstanceID, DateTime createDate, string description, short deviceType,
             short dataFmtStd, short dataFmtExt, int moduleId, short dataTypeCode, byte[] publicData, byte[] privateData,
            ClientIF.IFastView fastView, int[] refActionIds, out int actionId, out int sessionId, bool hidden,
            DateTime actionGroup, Guid? actionGroupGUID)
        {
            actionId = 0;
            sessionId = 0;
            return true;
        }
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int GetArchivedActionsCount(int InstanceID, int actionId, bool selectUnBoundActionArchive)
        {
            return 0;
        }
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<IAction> GetArchivedActions(int InstanceID, int actionId)
        {
            return null;
        }
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Dictionary<int, List<IAction>> GetArchivedActionsForPatient(int InstanceID)
        {
            return null;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void DeleteArchivedActions(int InstanceID, int ActionID)
        {

        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<IUnBoundAction> GetArchivedUnBoundActions(int InstanceID, int actionId)
        {
            return null;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool AddAction(int InstanceID, string description, short deviceType, short dataFmtStd, short dataFmtExt, int moduleID,
             short dataTypeCode, byte[] publicData, byte[] privateData, ClientIF.IFastView fastView, int[] refActionIDs,
            bool hidden, DateTime actionGroup, Guid? actionGroupGUID, out int actionID, out int sessionID)
        {
            actionID = 0;
            sessionID = 0;
            return true;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool GetFastViewsEnabled(int InstanceID)
        {

            return true;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool AddActions(int InstanceID, string[] descriptions, short[] deviceTypes, short[] dataFmtStds, short[] dataFmtExts,
            int[] moduleIDs, short[] dataTypeCodes, byte[][] publicData, byte[][] privateData, ClientIF.IFastView[] fastViews,
             int[][] refActionIDs, bool[] hidden, DateTime[] actionGroup, Guid?[] actionGroupGUID, out int[] actionIDs, out int sessionID)
        {
            actionIDs = null;
            sessionID = 0;
            return true;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string GetActionCategoryName(int InstanceID, int dataTypeCode)
        {
            return null;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string GetModuleName(int InstanceID, int ModuleID)
        {
            return null;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string GetModuleVersion(int InstanceID, int ModuleID)
        {
            return null;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public NoahDataObjects.UnBoundAction GetUnBoundActionFromServer(int InstanceID, int actionID)
        {
            return null;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void UpdateUnBoundAction(NCEventType EventType, int ActionID)
        {
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AddExistingUnBoundActionToList(int InstanceID, int actionID)
        {
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void RemoveExistingUnBoundActionFromList(int InstanceID, int actionID)
        {
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AddUnBoundAction(int InstanceID, string description, short deviceType, short dataFmtStd, short dataFmtExt, int moduleID, short dataTypeCode, byte[] publicData, byte[] privateData, int[] refActionIDs, bool hidden, DateTime actionGroup, Guid? actionGroupGUID, out int actionID)
        {
            actionID = 0;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void GetUnBoundActionsFromServer(int InstanceID)
        {
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IUnBoundAction GetUnBoundAction(int InstanceID, int actionID)
        {
            return null;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<IUnBoundAction> GetUnBoundActions(int InstanceID)
        {
            return null;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void PurgeUnBoundAction(int InstanceID, int actionID, short DataTypeCode)
        {
        }

        public string NOAHServerLocation
        {
            [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return null; }
        }
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool ConnectedToLocalHost(int InstanceID)
        {
            return true;
        }

        public ServerConnectionState ServerConnectionState
        {
            [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return default(ServerConnectionState);
            }
            [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void GetPreference(int InstanceID, int preferenceID, out byte[] preference)
        {
            preference = new byte[] { };
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetPreference(int InstanceID, int preferenceID, byte[] preference, bool allowUpdate)
        {
        }


        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public object DataAccessNoLogin(int InstanceID, Object obj)
        {
            return null;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<IAction> GetActionCollection(int InstanceID, int moduleID)
        {
            return null;
        }
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int PutPatient(int InstanceID, int PatientID, string PatientNo, string createdBy, string firstName, string lastName,
            string middleName, string address1, string address2, string city, string province, string postalCode,
            string homeTelephone, string workTelephone, string physician, string referral, string insurance1, string insurance2,
            short gender, DateTime birthDate)
        {
            return 0;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<IPatient> QueryPatient(int InstanceID, string firstName, string middleName, string lastName, DateTime birthDate)
        {
            return null;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public NoahVersion GetServerVersion()
        {
            return null;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetDatabaseAssemblyname(int InstanceID)
        {
            return null;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetServerMachineName(int InstanceID)
        {
            return null;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DatabaseBlobs GetDatabaseBlobs(int InstanceID)
        {
            return null;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private ClientIF.LicenseInfo ToNCLicenseInfo(NoahDataObjects.LicenseInfo licenseInfo)
        {
            return null;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ClientIF.LicenseInfo GetLicenseInfo(int InstanceID)
        {
            return null;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void PutNewStorage(int InstanceID, string stgName)
        {

        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IUser GetUser(int InstanceID, string LoginName)
        {  
            return null;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetManufactureName(int ManufactureID)
        {
            return null;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public byte[] ConvertPublicData(int InstanceID, short dataTypeCode, short fromFormat, short toFormat, byte[] publicData)
        {
            return null;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<ClientIF.IModule> GetModules()
        {
            return null;
        }
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ClientIF.IModule GetModule(int InstanceID, int ModuleID)
        {
            return null;
        }
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<ClientIF.IManufacture> GetManufactures()
        {
            return null;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<ClientIF.IActionCategory> GetActionCategories()
        {
            return null;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<ClientIF.IModuleCategory> GetModuleCategories()
        {
            return null;
        }
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ClientIF.IModuleCategory GetModuleCategories(int InstaceID, int ModuleCategory)
        {
            return null;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<ClientIF.IActionConverter> GetActionConverters()
        {
            return null;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<ClientIF.IDataType> GetDataTypes()
        {
            return null;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<ClientIF.IProtocol> GetProtocols()
        {
            return null;
        }
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<ClientIF.IModuleAlias> GetModuleAliases()
        {
            return null;
        }
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal List<IConnectedClientInfo> GetConnectedClientInfo(int InstanceID)
        {
            return null;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private NoahDataObjects.Priority ToDataObjectsPriority(int InstanceID, Privevex.Noah.ClientIF.Priority p)
        {
            return default(NoahDataObjects.Priority);
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private NoahDataObjects.DashboardAlert ToDataObjectsDashboadAlert(int InstanceID, Privevex.Noah.ClientIF.IDashboardAlert NCAlert)
        {
            return null;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private NoahDataObjects.AlertAssignee ToDataObjectsAlertAssignee(int InstanceID, Privevex.Noah.ClientIF.AlertAssignee a)
        {
            return default(NoahDataObjects.AlertAssignee);
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private NoahDataObjects.DashboardAlertSearchOptions ToDataObjectsDashboardAlertSearchOptions(int InstanceID, Privevex.Noah.ClientIF.IDashboardAlertSearchOptions searchOptions)
        {
            return null;
        }
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Privevex.Noah.ClientIF.Priority ToNCPriority(int InstanceID, NoahDataObjects.Priority p)
        {
            return default(Privevex.Noah.ClientIF.Priority);
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Privevex.Noah.ClientIF.IDashboardAlert ToNCDashboadAlert(int InstanceID, NoahDataObjects.DashboardAlert Alert)
        {
            return null;
        }
    }
}
