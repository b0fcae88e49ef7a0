/*
 * Keeps a client process connected to a remote server over .NET Remoting and forwards the server's
 * data services to the local connections that share it. Initialize opens the link once and
 * registers each connection's instance with the server. Every later call goes through the shared
 * proxy, server and lock-patient references in Global, together with the cookie returned by
 * Connect. PingServer runs on a one-shot timer, reconnects when allowed, restores the current user
 * and patient lock, and reloads the cached lookup lists. UnInitialize removes connections, and
 * when the last one goes, Cleanup disconnects and clears the shared references.
 */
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
using System.IO;
using System.IO.Compression;
using System.Xml;
using System.Xml.Schema;


namespace Privevex.Noah.ClientCore
{
    public partial class ClientRoot : System.MarshalByRefObject, IServerEvents
    {

        /// <summary>
        /// Chooses the port for the server. An explicit value always wins; otherwise the cloud or
        /// the plain registry port is read from RegistryBrowser. For example, (null, false) returns
        /// RegistryBrowser.ServerTCPPort, and (8000, true) returns 8000.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int GetServerTCPPort(int? ServerTCPPort, bool NoahCloudConnect)
        {
            if (ServerTCPPort.HasValue)
                return ServerTCPPort.Value;
            return NoahCloudConnect ? RegistryBrowser.ServerTCPPortCloud : RegistryBrowser.ServerTCPPort;
        }
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DataCollector()
        {
        }



        /// <summary>
        /// Registers one client connection. The first successful call builds the whole server link,
        /// and every call then registers the instance with the server and adds a Connection entry.
        /// InitializeLock serialises this against UnInitialize and Reconnect, so two first calls
        /// cannot both build a link.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Initialize(int InstanceID, string serverName, int? serverTCPPort, NoahAppType ConnectType, object Callback,
            uint WinSesID, string WinUserName, string FullAppPath, string BPIToken, string IdPServerName, int IdPPortNo)
        {
            lock (InitializeLock)
            {
                // The shared proxy is null both before the first connection and after Cleanup, so
                // this branch also rebuilds the link after every connection has gone.
                if (Global.g_NoahServerProxy == null)
                {
                    int port = GetServerTCPPort(serverTCPPort, false);
                    // A plain TCP probe runs first, so an unreachable server fails fast with a
                    // clear message instead of waiting on a remoting timeout.
                    if (!CheckServerAvailabilityNoConnectCall(serverName, port, CheckServerAvailabilityTimeoutMS))
                        throw new InvalidOperationException("NOAH server " + serverName + ":" + port + " is not available");
                    // The callback channel is created once and kept across Cleanup, because
                    // registering a second channel with the same name would fail.
                    if (m_Channel == null)
                    {
                        // Port 0 lets the system choose any free port for the server's callbacks
                        // into this process. The name identifies the channel within
                        // ChannelServices.
                        var props = new System.Collections.Hashtable { { "port", 0 }, { "name", "NoahClientCallback" } };
                        // Low filter level limits which types the binary formatter will
                        // deserialize from incoming callback messages.
                        var provider = new BinaryServerFormatterSinkProvider { TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Low };
                        m_Channel = new TcpChannel(props, new BinaryClientFormatterSinkProvider(), provider);
                        ChannelServices.RegisterChannel(m_Channel, false);
                    }
                    // GetObject only builds a transparent proxy and does not contact the server.
                    // The first real remote call is Connect inside ConnectToServer.
                    object o = Activator.GetObject(typeof(INoahServerProxy), "tcp://" + serverName + ":" + port + "/NoahServer");
                    // The event handler has to exist before ConnectToServer, because Connect
                    // passes m_ServerEvents to the server as the callback target.
                    m_ServerEvents = new ServerEventHandler(this);
                    // The cookie is obtained before the Global references are assigned. If Connect
                    // throws, g_NoahServerProxy stays null and the next Initialize tries the whole
                    // connection again.
                    Global.g_NoahServerCookie = ConnectToServer((INoahServerProxy)o, serverName);
                    Global.g_NoahServerProxy = (INoahServerProxy)o;
                    Global.g_NoahServer = (INoahServer)o;
                    Global.g_LockPatient = (ILockPatient)o;
                    m_ServerName = serverName;
                    m_ServerPort = port;
                    ServerConnectionState = ServerConnectionState.Connected;
                    // The ping timer starts only once the Global references are set, because
                    // PingServer returns without pinging while the proxy is null.
                    PingTimerEnable(true);
                    // Loads the server's lookup lists for the first time. AddToDisconnectList is
                    // false because there are no earlier objects to release.
                    LoadGlobalObjects(InstanceID, false);
                }
                // Runs for every call, including the one that just connected, so the server knows
                // each local instance under the shared cookie.
                Global.g_NoahServerProxy.RegisterInstance(Global.g_NoahServerCookie, InstanceID);
                lock (m_Connections)
                    m_Connections.Add(new Connection(InstanceID, ConnectType, Callback, WinSesID, WinUserName, FullAppPath));
                // Counts successful Initialize calls. UnInitialize decrements it and tears the
                // link down when it reaches zero.
                m_InitializeCount++;
            }
        }

        /// <summary>
        /// Announces this process to the server and returns the session cookie that later calls
        /// must pass. It sends the first IPv4 address resolved for the machine name, or the
        /// loopback address when there is none, together with the process id. Reconnect also uses
        /// it with the existing proxy.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int ConnectToServer(INoahServerProxy proxy, string serverName)
        {
            System.Net.IPAddress ip = Array.Find(System.Net.Dns.GetHostAddresses(Environment.MachineName),
                a => a.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork);
            return proxy.Connect(m_ServerEvents, Environment.MachineName, (ip ?? System.Net.IPAddress.Loopback).ToString(),
                System.Diagnostics.Process.GetCurrentProcess().Id);
        }

        /// <summary>
        /// Public form that clears the patient and user for instance 0.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ResetPatientAndUser()
        {
            ResetPatientAndUser(0);
        }
        /// <summary>
        /// Releases the current patient lock and tells the server there is no current patient. It
        /// then drops the local user and replaces the session's profile with an empty one. No event
        /// is raised here; callers such as ResetAndLogOff fire UserChanged themselves.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ResetPatientAndUser(int InstanceID)
        {
            SetNoCurrentPatient(InstanceID);
            CurrentUserID = 0;
            m_CurrentUser = null;
            m_Session.UserProfile = new UserProfile();
        }

        /// <summary>
        /// Tears down the server link once no connections remain. The ping timer is stopped first,
        /// so a timer callback does not ping or reconnect while the Global references are being
        /// cleared. Disconnect errors are ignored because the server may already be unreachable.
        /// The channel and the cookie value are left in place.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void Cleanup(int InstanceID)
        {
            PingTimerEnable(false);
            if (Global.g_NoahServerProxy != null)
            {
                try
                {
                    Global.g_NoahServerProxy.Disconnect(Global.g_NoahServerCookie);
                }
                catch (Exception)
                {
                }
            }
            if (m_ServerEvents != null)
                m_ServerEvents.Dispose();
            m_ServerEvents = null;
            Global.g_NoahServerProxy = null;
            Global.g_NoahServer = null;
            Global.g_LockPatient = null;
            ServerConnectionState = ServerConnectionState.Disconnected;
        }

        /// <summary>
        /// Public form of UnInitialize for a normal disconnect of one instance.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void UnInitialize(int InstanceID)
        {
            UnInitialize(InstanceID, false);
        }

        /// <summary>
        /// Removes every Connection entry with this instance id. An id that is not registered
        /// leaves the count unchanged and returns at once, so a repeated UnInitialize does no harm.
        /// The count drops by one per call that removes something, and reaching zero triggers
        /// Cleanup.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void UnInitialize(int InstanceID, bool CalledFromInit)
        {
            lock (InitializeLock)
            {
                int removed;
                lock (m_Connections)
                    removed = m_Connections.RemoveAll(c => c.m_InstanceID == InstanceID);
                if (removed == 0)
                    return;
                m_InitializeCount--;
                int ModuleID, TableHandle;
                // DisconnectForce is called repeatedly until it reports ModuleID 0, forcing off
                // the running modules of this instance one per call.
                do
                    m_RunningModules.DisconnectForce(InstanceID, out ModuleID, out TableHandle);
                while (ModuleID != 0);
                ExpectApplicationTerminated(InstanceID);
                // Unregistering is best effort. A failure here must not stop the count from being
                // decremented and Cleanup from running.
                try
                {
                    if (Global.g_NoahServerProxy != null)
                        Global.g_NoahServerProxy.UnregisterInstance(Global.g_NoahServerCookie, InstanceID);
                }
                catch (Exception)
                {
                }
                if (m_InitializeCount == 0)
                {
                    // Records when the last connection went away, before the shared link is
                    // closed.
                    TimeAllDisconnected = DateTime.Now;
                    Cleanup(InstanceID);
                }
            }
        }
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void UpdateNoahProductDataLog(int instanceID)
        {
        }
        /// <summary>
        /// Returns the first registered connection whose app type equals at, or null. The search
        /// matches on app type alone.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IConnection FindConnection(int InstanceID, NoahAppType at)
        {
            lock (m_Connections)
                return m_Connections.Find(c => c.m_ConnectType == at);
        }
        /// <summary>
        /// Returns the first connection registered under InstanceID, or null. Read under the list
        /// lock, because Initialize and UnInitialize change the list from other threads.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IConnection FindConnection(int InstanceID)
        {
            lock (m_Connections)
                return m_Connections.Find(c => c.m_InstanceID == InstanceID);
        }

        /// <summary>
        /// Returns a new list of the same Connection objects, so callers can enumerate it without
        /// holding m_Connections.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal List<IConnection> GetConnections()
        {
            lock (m_Connections)
                return m_Connections.ConvertAll(c => (IConnection)c);
        }
        /// <summary>
        /// Gathers the lookup objects that are being replaced and disconnects them from remoting
        /// after RODMinTime has passed. Remote holders of those objects can keep using them for at
        /// least that long after a reload. The work runs as a delayed continuation, so the caller
        /// does not wait.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddGlobalObjectsToDisconnectList(List<ClientIF.IManufacture> Manufactures,
            List<ClientIF.IActionCategory> ActionCategories, List<ClientIF.IModuleCategory> ModuleCategories,
            List<ClientIF.IProtocol> Protocols, List<ClientIF.IDataType> DataTypes)
        {
            var old = new List<object>();
            old.AddRange(Manufactures);
            old.AddRange(ActionCategories);
            old.AddRange(ModuleCategories);
            old.AddRange(Protocols);
            old.AddRange(DataTypes);
            System.Threading.Tasks.Task.Delay(RODMinTime).ContinueWith(t => old.ForEach(o => RemotingServices.Disconnect((MarshalByRefObject)o)));
        }
        /// <summary>
        /// Sorts, in ascending order, the format array that the data type returns for this
        /// instance.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SortAscDataFmtArray(int InstanceID, IDataType dt)
        {
            Array.Sort(dt.DataFmts(InstanceID));
        }
       
        /// <summary>
        /// Wraps the server's data types and sorts each one's format array before publishing the
        /// list. m_DataTypes is assigned last, so readers never see a partly built list.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void BuildCDataTypesList(int InstanceID)
        {
            List<ClientIF.IDataType> l = Load<DataType, ClientIF.IDataType>(Global.g_NoahServer.GetDataTypes());
            l.ForEach(dt => SortAscDataFmtArray(InstanceID, dt));
            m_DataTypes = l;
        }

        /// <summary>
        /// Generic loader. Each raw server object becomes a new T initialised through
        /// IFactory.Initialize and is added as I, in server order. An empty input gives an empty
        /// list.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static List<I> Load<T, I>(object[] Objects) where T : I, IFactory, new()
        {
            var l = new List<I>();
            foreach (object o in Objects)
            {
                var t = new T();
                t.Initialize(o);
                l.Add(t);
            }
            return l;
        }

        /// <summary>
        /// Refreshes the cached manufacturer, category, protocol and data type lists from the
        /// server. During a reconnect, AddToDisconnectList hands the old lists to the delayed
        /// remoting disconnect. The null check skips this on the first load, when nothing has been
        /// cached yet.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void LoadGlobalObjects(int InstanceID, bool AddToDisconnectList)
        {
            if (AddToDisconnectList && m_Manufactures != null)
                AddGlobalObjectsToDisconnectList(m_Manufactures, m_ActionCategories, m_ModuleCategories, m_Protocols, m_DataTypes);
            m_Manufactures = Load<Manufacture, ClientIF.IManufacture>(Global.g_NoahServer.GetManufactures());
            m_ActionCategories = Load<ActionCategory, ClientIF.IActionCategory>(Global.g_NoahServer.GetActionCategories());
            m_ModuleCategories = Load<ModuleCategory, ClientIF.IModuleCategory>(Global.g_NoahServer.GetModuleCategories());
            m_Protocols = Load<Protocol, ClientIF.IProtocol>(Global.g_NoahServer.GetProtocols());
            BuildCDataTypesList(InstanceID);
        }

        /// <summary>
        /// Builds a new Patient wrapper around the current patient on each read. Returns null when
        /// GetCurrentPatient returns null.
        /// </summary>
        public Patient CurrentPatient
        {
            [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                NoahDataObjects.Patient p = GetCurrentPatient();
                return p == null ? null : new Patient(p);
            }
        }

        /// <summary>
        /// Language and region ids are read from and written to RegistryBrowser. The same values
        /// therefore apply to every instance, whatever InstanceID is passed.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int GetLanguageID(int InstanceID)
        {
            return RegistryBrowser.LanguageID;
        }
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ChangeLanguageID(int InstanceID, int LanguageID)
        {
            RegistryBrowser.LanguageID = LanguageID;
        }
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int GetRegionID(int InstanceID)
        {
            return RegistryBrowser.RegionID;
        }
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ChangeRegionID(int InstanceID, int RegionID)
        {
            RegistryBrowser.RegionID = RegionID;
        }

        public User CurrentUser
        {
            [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_CurrentUser; }
        }

        /// <summary>
        /// Raises a user-related event. When Data is a non-zero int, it is used as the module id
        /// and also fills the second argument. Otherwise the current user id fills that argument
        /// and the module id is 0. For example, Data 42 gives (type, 42, 0, 0, 42, CurrentUserID,
        /// 0, null), and Data null gives (type, CurrentUserID, 0, 0, 0, CurrentUserID, 0, null).
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void UserMsg(int InstanceID, object Sender, NCEventType EventType, object Data)
        {
            int ModuleID = Data is int ? (int)Data : 0;
            FireEvent(InstanceID, new NCEventArgs(EventType, ModuleID == 0 ? CurrentUserID : ModuleID, 0, 0, ModuleID, CurrentUserID, 0, null));
        }

        /// <summary>
        /// Logs off. The server's current user is cleared first, then the local patient lock and
        /// user state, and then UserChanged is fired with no module id. It always returns true once
        /// the server call succeeds.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool ResetAndLogOff(int InstanceID, NoahServerType connectType, bool LogOffOnThisDevice)
        {
            Global.g_NoahServer.SetCurrentUser(Global.g_NoahServerCookie, 0);
            ResetPatientAndUser(InstanceID);
            UserMsg(InstanceID, this, NCEventType.UserChanged, null);
            return true;
        }
        /// <summary>
        /// Passes Local when the server name resolves to this machine according to
        /// ConnectedToLocalHost, and Network otherwise.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool Logoff(int InstanceID, bool LogOffOnThisDevice)
        {
            return ResetAndLogOff(InstanceID, ConnectedToLocalHost(InstanceID) ? NoahServerType.Local : NoahServerType.Network, LogOffOnThisDevice);
        }
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool FindSpecificConnection(int InstanceID, NoahAppType app)
        {
            return true;
        }

        /// <summary>
        /// Stores the flag that SetCurrentPatient checks before it lets a module-type connection
        /// change the patient.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ModulesCanSetPatient(int InstanceID, bool Enable)
        {
            m_ModulesCanSetPatient = Enable;
        }
        /// <summary>
        /// Switches the logged-in user. Id 0 means log off. An id the server does not list returns
        /// false and leaves the state unchanged. Otherwise the server is told first, then the
        /// profile is loaded into the session and the local user is replaced. The new User gets
        /// UserMsg as its change callback, and UserChanged is fired.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool SetCurrentUser(int InstanceID, int NewUserID, bool LogOffOnThisDevice)
        {
            if (NewUserID == 0)
                return Logoff(InstanceID, LogOffOnThisDevice);
            NoahDataObjects.User u = Array.Find(Global.g_NoahServer.GetUsers(), x => x.UserID == NewUserID);
            if (u == null)
                return false;
            Global.g_NoahServer.SetCurrentUser(Global.g_NoahServerCookie, NewUserID);
            m_Session.UserProfile.LoadProfile(ref u, true, false);
            m_CurrentUser = new User(u) { m_UserChanged = UserMsg };
            CurrentUserID = NewUserID;
            UserMsg(InstanceID, m_CurrentUser, NCEventType.UserChanged, null);
            return true;
        }

        /// <summary>
        /// Passes the login check to the server. A password that is not a string arrives as null
        /// through the as cast.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool ValidateLogin(int InstanceID, string LoginName, object Password, out int UserID)
        {
            return Global.g_NoahServer.ValidateLogin(Global.g_NoahServerCookie, LoginName, Password as string, out UserID);
        }

        /// <summary>
        /// Returns the Language folder under the installation path.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetLanguageFilesDir()
        {
            return System.IO.Path.Combine(PRIVEVEX.Noah.CommonUtil.Util.GetNoah4InstallationPath(), "Language");
        }

        /// <summary>
        /// Asks the other running module instances to let go of the patient, waits for them, and
        /// returns true only when none refused and none is still connected.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool CanModulesSwitchPatient(int WantToSwitchInstanceID, ref int WriteLockHandle)
        {
            DisconnectModulesRequest(WantToSwitchInstanceID, ref WriteLockHandle);
            WaitForModulesToDisconnect(WantToSwitchInstanceID, ref WriteLockHandle);
            return !m_CloseRefused && !ModulesStillConnected();
        }

        /// <summary>
        /// Checks only the instances recorded by the last DisconnectModulesRequest, not every
        /// running module.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool ModulesStillConnected()
        {
            return m_ModulesToDisconnect.Exists(i => m_RunningModules.DisconnectsOnPatientSwitch(i));
        }

        /// <summary>
        /// Polls about every 100 ms, or sooner when DisconnectModuleEvent is signalled, for up to
        /// AppCheckAliveTime ms. It stops early on a refusal or once every requested module has
        /// gone. With AppCheckAliveTime 5000 this is at most about 50 waits.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void WaitForModulesToDisconnect(int InstanceID, ref int WriteLockHandle)
        {
            DateTime end = DateTime.Now.AddMilliseconds(AppCheckAliveTime);
            while (!m_CloseRefused && ModulesStillConnected() && DateTime.Now < end)
                DisconnectModuleEvent.WaitOne(100);
        }

        /// <summary>
        /// The refusal flag is reset before any request is sent, so a refusal from an earlier
        /// switch does not cancel this one. Only instances whose request succeeded are tracked for
        /// the wait.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DisconnectModulesRequest(int InstanceID, ref int WriteLockHandle)
        {
            m_CloseRefused = false;
            var l = new List<int>();
            foreach (int i in m_RunningModules.GetInstanceIDs())
                if (DisconnectModuleRequest(InstanceID, i, ref WriteLockHandle))
                    l.Add(i);
            m_ModulesToDisconnect = l;
        }

        /// <summary>
        /// Returns false for the instance that asked for the switch, so it is never asked to
        /// disconnect itself.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool DisconnectModuleRequest(int RequestDisconnectInstanceID, int InstanceID, ref int WriteLockHandle)
        {
            return InstanceID != RequestDisconnectInstanceID && m_RunningModules.DisconnectPatientSwitch(InstanceID);
        }

        /// <summary>
        /// Handles a module's answer to a close request. An accept must be matched by
        /// ExpectToDisconnect, and a refusal must name a handle that maps to a running instance;
        /// otherwise it returns false and raises nothing. A refusal sets m_CloseRefused, which ends
        /// WaitForModulesToDisconnect early. The CloseModuleAccepted event carries 1 for accept and
        /// 0 for refuse.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal bool CloseModuleAccept(int InstanceID, bool Accept, int RunningModuleHandle)
        {
            int ModuleInstanceID;
            if (!(Accept ? m_RunningModules.ExpectToDisconnect(InstanceID, RunningModuleHandle, out ModuleInstanceID)
                    : m_RunningModules.GetInstanceID(RunningModuleHandle) != 0))
                return false;
            if (!Accept)
                m_CloseRefused = true;
            ExpectApplicationTerminated(InstanceID);
            FireEvent(InstanceID, new NCEventArgs(NCEventType.CloseModuleAccepted, Accept ? 1 : 0, 0, 0, 0, CurrentUserID, RunningModuleHandle, null));
            return true;
        }

        /// <summary>
        /// Public lock, never for delete. LockedByUserID reports the holder when the lock is not
        /// granted.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool LockPatient(int InstanceID, int PatientID, out int LockedByUserID)
        {
            return LockPatient(InstanceID, PatientID, false, out LockedByUserID);
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal bool LockPatient(int InstanceID, int PatientID, bool ForDelete, out int LockedByUserID)
        {
            return Global.g_LockPatient.LockPatient(Global.g_NoahServerCookie, InstanceID, PatientID, ForDelete, out LockedByUserID);
        }

        /// <summary>
        /// Moves this client's lock to PatientID. The new patient is locked before the old one is
        /// released, so a failed lock returns false and the current lock is kept. PatientID 0 only
        /// releases the current lock. CurrentPatientID itself is not changed here.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool UnlockLockPatient(int InstanceID, int PatientID, Guid OldConnectionGUID, out int LockedByUserID)
        {
            LockedByUserID = 0;
            if (PatientID != 0 && !LockPatient(InstanceID, PatientID, out LockedByUserID))
                return false;
            if (CurrentPatientID != 0 && CurrentPatientID != PatientID)
                UnlockPatient(InstanceID, CurrentPatientID);
            return true;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool UnlockPatient(int InstanceID, int PatientID)
        {
            return Global.g_LockPatient.UnlockPatient(Global.g_NoahServerCookie, InstanceID, PatientID);
        }
        /// <summary>
        /// Tries to unlock each id and returns those that failed, in input order. An empty result
        /// means every unlock succeeded.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int[] UnlockPatients(int InstanceID, int[] PatientIDs)
        {
            return Array.FindAll(PatientIDs, p => !UnlockPatient(InstanceID, p));
        }

        /// <summary>
        /// Writes each lock description the server reports to the lock logger, one line per lock.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void DumpPatientLocks(int InstanceID)
        {
            foreach (string l in Global.g_LockPatient.GetPatientLocks())
                Lock.LogLock.Info(l);
        }
        /// <summary>
        /// Times one echo round trip of PacketSize zero bytes. The ticks are in Stopwatch units, so
        /// milliseconds are ElapsedTicks * 1000 / FrequencyTicks; 30000 ticks at 10,000,000 per
        /// second is 3 ms. A negative Threshold turns the warning off, and with Threshold 2 that 3
        /// ms call would be logged.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void NetPerf(int InstanceID, int PacketSize, double Threshold, out long ElapsedTicks, out long FrequencyTicks)
        {
            System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();
            Global.g_NoahServer.Echo(Global.g_NoahServerCookie, new byte[PacketSize]);
            sw.Stop();
            ElapsedTicks = sw.ElapsedTicks;
            FrequencyTicks = System.Diagnostics.Stopwatch.Frequency;
            if (Threshold >= 0 && sw.Elapsed.TotalMilliseconds > Threshold)
                LogSRQ.Warn("NetPerf: " + PacketSize + " bytes took " + sw.Elapsed.TotalMilliseconds + " ms, threshold " + Threshold + " ms");
        }
        /// <summary>
        /// Updates the in-memory threshold and the stored one under the same lock, so
        /// GetNetPerfThreshold never reads a value that is half updated.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetNetPerfThreshold(int InstanceID, int ThresholdMilliSecs)
        {
            lock (NetPerfThresholdLock)
            {
                NetPerfThreshold = ThresholdMilliSecs;
                RegistryBrowser.NetPerfThreshold = ThresholdMilliSecs;
            }
        }
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int GetNetPerfThreshold(int InstanceID)
        {
            lock (NetPerfThresholdLock)
                return NetPerfThreshold;
        }
        /// <summary>
        /// Always disposes the current timer. When enabled, it creates a one-shot timer of
        /// ServerReconnectTime ms. PingServer re-arms it after each check, so pings never overlap.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void PingTimerEnable(bool Enable)
        {
            if (m_PingTimer != null)
                m_PingTimer.Dispose();
            m_PingTimer = null;
            if (!Enable)
                return;
            m_PingTimer = new System.Timers.Timer(ServerReconnectTime);
            m_PingTimer.AutoReset = false;
            m_PingTimer.Elapsed += (s, e) => PingServer();
            m_PingTimer.Start();
        }

        /// <summary>
        /// Timer callback. It checks the server, reconnects when m_ServerReconnect allows, and
        /// updates ServerConnectionState. A null proxy means Cleanup has run, so it returns false
        /// and does not re-arm. An exception from Ping counts as not alive.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal bool PingServer()
        {
            // The proxy is read once, so a concurrent Cleanup setting the Global reference to null
            // cannot cause a null dereference during this check.
            INoahServerProxy proxy = Global.g_NoahServerProxy;
            if (proxy == null)
                return false;
            bool alive;
            try
            {
                alive = proxy.Ping(Global.g_NoahServerCookie);
            }
            catch (Exception)
            {
                alive = false;
            }
            if (!alive && m_ServerReconnect)
                alive = Reconnect(proxy);
            ServerConnectionState = alive ? ServerConnectionState.Connected : ServerConnectionState.Reconnecting;
            // The timer is re-armed under InitializeLock and only while still connected. A Cleanup
            // that ran during the ping therefore ends the cycle.
            lock (InitializeLock)
            {
                if (Global.g_NoahServerProxy != null)
                    PingTimerEnable(true);
            }
            return alive;
        }

        /// <summary>
        /// Rebuilds the server session on the existing proxy after a failed ping. It first checks
        /// TCP reachability. It then gets a new cookie, re-registers every local instance, and
        /// restores the current user. The patient is restored on the server only when its lock can
        /// be taken again. Finally it reloads the lookup lists and keeps the old objects alive for
        /// RODMinTime. Any exception returns false, and PingServer then reports Reconnecting.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool Reconnect(INoahServerProxy proxy)
        {
            if (!CheckServerAvailabilityNoConnectCall(m_ServerName, m_ServerPort, CheckServerAvailabilityTimeoutMS))
                return false;
            try
            {
                lock (InitializeLock)
                {
                    Global.g_NoahServerCookie = ConnectToServer(proxy, m_ServerName);
                    lock (m_Connections)
                    {
                        foreach (Connection c in m_Connections)
                            proxy.RegisterInstance(Global.g_NoahServerCookie, c.m_InstanceID);
                    }
                    int LockedByUserID;
                    if (CurrentUserID != 0)
                        Global.g_NoahServer.SetCurrentUser(Global.g_NoahServerCookie, CurrentUserID);
                    if (CurrentPatientID != 0 && LockPatient(0, CurrentPatientID, out LockedByUserID))
                        Global.g_NoahServer.SetCurrentPatient(Global.g_NoahServerCookie, CurrentPatientID);
                    LoadGlobalObjects(0, true);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the parsed address, or null when addr is not an IP literal such as a host name.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private System.Net.IPAddress IsValidIP(string addr)
        {
            System.Net.IPAddress ip;
            return System.Net.IPAddress.TryParse(addr, out ip) ? ip : null;
        }

        /// <summary>
        /// Opens and then closes a plain TCP connection to learn whether the port accepts
        /// connections, without making any remoting call. It returns false when the connection does
        /// not complete within timeout ms, or on any error such as a failed name lookup or a
        /// refused connection.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool CheckServerAvailabilityNoConnectCall(string server, int PortNo, int timeout)
        {
            try
            {
                using (var tc = new TcpClient())
                {
                    IAsyncResult ar = tc.BeginConnect(server, PortNo, null, null);
                    if (!ar.AsyncWaitHandle.WaitOne(timeout))
                        return false;
                    tc.EndConnect(ar);
                    return tc.Connected;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Releases the current patient lock, clears the patient on the server, and then clears the
        /// local id. No PatientChanged event is fired.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void SetNoCurrentPatient(int InstanceID)
        {
            int LockedByUserID;
            UnlockLockPatient(0, 0, Guid.Empty, out LockedByUserID);
            Global.g_NoahServer.SetCurrentPatient(Global.g_NoahServerCookie, 0);
            CurrentPatientID = 0;
        }

        /// <summary>
        /// Switches the current patient. Checks run in this order: a module not allowed to switch,
        /// an unknown patient, an unchanged patient (OK with no event), and a lock already held.
        /// Then the other modules must disconnect. For current 5 and request 7: 7 is locked,
        /// modules are asked, and on failure 7 is unlocked, 5 is kept and ModulesDidNotDisconnect
        /// is returned. On success 5 is unlocked, the server and CurrentPatientID become 7, and
        /// PatientChanged fires. PatientID 0 skips the existence and lock checks.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SwitchPatientRes SetCurrentPatient(int InstanceID, int PatientID, ref int WriteLockHandle, out int LockedByUserID)
        {
            LockedByUserID = 0;
            IConnection c = FindConnection(InstanceID);
            if (!m_ModulesCanSetPatient && c != null && c.ConnectType(InstanceID) == NoahAppType.Module)
                return SwitchPatientRes.NotAllowed;
            if (PatientID != 0 && Global.g_NoahServer.GetPatient(PatientID) == null)
                return SwitchPatientRes.IllegalPatientID;
            if (PatientID == CurrentPatientID)
                return SwitchPatientRes.OK;
            if (PatientID != 0 && !LockPatient(0, PatientID, out LockedByUserID))
                return SwitchPatientRes.PatientLocked;
            if (!CanModulesSwitchPatient(InstanceID, ref WriteLockHandle))
            {
                UnlockPatient(0, PatientID);
                return SwitchPatientRes.ModulesDidNotDisconnect;
            }
            if (CurrentPatientID != 0)
                UnlockPatient(0, CurrentPatientID);
            Global.g_NoahServer.SetCurrentPatient(Global.g_NoahServerCookie, PatientID);
            CurrentPatientID = PatientID;
            FireEvent(InstanceID, new NCEventArgs(NCEventType.PatientChanged, PatientID, 0, 0, 0, CurrentUserID, 0, null));
            return SwitchPatientRes.OK;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void HandleNoahDataObjectWrapper(int InstanceID, ref Object noahDataObjectWrapper)
        {
        }
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void HandleNoahEngineDataObject(int InstanceID, ref Object noahEngineDataObject)
        {
        }

        /// <summary>
        /// Stored in the logical call context under NoahCallContextName, so the value follows the
        /// current logical flow of execution rather than this object.
        /// </summary>
        public Object NoahCallContext
        {
            [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return System.Runtime.Remoting.Messaging.CallContext.LogicalGetData(NoahCallContextName);
            }
            [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                System.Runtime.Remoting.Messaging.CallContext.LogicalSetData(NoahCallContextName, value);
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

        /// <summary>
        /// Validates XML against a schema taken from a zip embedded as the SchemasNew resource. The
        /// entry name is "dataType.dataFmt.xsd", so 1 and 500 give "1.500.xsd". Only the first
        /// validation error or warning is kept, and a malformed-XML exception replaces it. The
        /// document is read to the end so that validation covers all of it. resultString is changed
        /// only on failure, and the return is true when there is no error.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool ValidateXMLFormatAction(int InstanceID, byte[] data, short dataType, short dataFmt, ref string resultString)
        {
            string error = null;
            using (ZipArchive zip = new ZipArchive(typeof(ClientRoot).Assembly.GetManifestResourceStream(SchemasNew)))
            {
                ZipArchiveEntry e = zip.GetEntry(dataType + "." + dataFmt + ".xsd");
                if (e == null)
                    error = "No schema for data type " + dataType + " format " + dataFmt;
                else
                {
                    XmlReaderSettings rs = new XmlReaderSettings { ValidationType = ValidationType.Schema };
                    rs.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
                    rs.ValidationEventHandler += (o, a) => error = error ?? a.Message;
                    using (Stream s = e.Open())
                        rs.Schemas.Add(null, XmlReader.Create(s));
                    try
                    {
                        using (XmlReader r = XmlReader.Create(new MemoryStream(data), rs))
                            while (r.Read())
                            {
                            }
                    }
                    catch (XmlException ex)
                    {
                        error = ex.Message;
                    }
                }
            }
            if (error != null)
                resultString = error;
            return error == null;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool ValidateXMLAudiogramFormat(int InstanceID, byte[] data, ref string resultString)
        {
            // Uses the fixed data type 1 and format 500, which selects the "1.500.xsd" schema
            // entry.
            return ValidateXMLFormatAction(InstanceID, data, 1, 500, ref resultString);
        }

        /// <summary>
        /// Counts the clients the server reports, not the local m_Connections entries.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int GetNumberOfConnectedNoahClients(int InstanceID)
        {
            return Global.g_NoahServerProxy.GetConnectedClients().Length;
        }

        /// <summary>
        /// Unlike PingServer, this check never reconnects and never changes ServerConnectionState.
        /// A missing proxy or any exception gives false.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool IsNoahAlive(int InstanceID)
        {
            try
            {
                return Global.g_NoahServerProxy != null && Global.g_NoahServerProxy.Ping(Global.g_NoahServerCookie);
            }
            catch (Exception)
            {
                return false;
            }
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void PutPatientIdentification(int InstanceID, int PatientID, int manufactureID, string identification)
        {
            Global.g_NoahServer.PutPatientIdentification(Global.g_NoahServerCookie, PatientID, manufactureID, identification);
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void GetPatientFromIdentification(int InstanceID, string identification, int manufactureID, out int[] PatientIDs)
        {
            PatientIDs = Global.g_NoahServer.GetPatientFromIdentification(identification, manufactureID);
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void DeletePatientIdentification(int InstanceID, int PatientID, int manufactureID, string identification)
        {
            Global.g_NoahServer.DeletePatientIdentification(Global.g_NoahServerCookie, PatientID, manufactureID, identification);
        }

        /// <summary>
        /// Copies only PatientID, ModuleID and Data into the client type, one element per server
        /// entry.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private ClientIF.PatientSetup[] ToNCClientSetup(NoahDataObjects.PatientSetup[] ps)
        {
            return Array.ConvertAll(ps, s => new ClientIF.PatientSetup { PatientID = s.PatientID, ModuleID = s.ModuleID, Data = s.Data });
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ClientIF.PatientSetup[] GetPatientsSetup(int InstanceID, int PatientID, int moduleID, bool NoahDataObjects)
        {
            return ToNCClientSetup(Global.g_NoahServer.GetPatientSetup(PatientID, moduleID, false));
        }

        /// <summary>
        /// Always uses the current patient id and asks the server with its last flag set to true,
        /// while GetPatientsSetup passes false.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ClientIF.PatientSetup[] GetPatientSetupForCompanyModules(int InstanceID, int moduleID, bool NoahDataObjects)
        {
              return ToNCClientSetup(Global.g_NoahServer.GetPatientSetup(CurrentPatientID, moduleID, true));
        }

        /// <summary>
        /// Returns the cached session and replaces it only when the server's session id differs.
        /// The replacement keeps the existing UserProfile and SessionBlock, so the profile loaded
        /// at login survives a new session. A null server session returns null and keeps the cache.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ISession GetCurrentSession(int InstanceID)
        {
            NoahDataObjects.Session s = Global.g_NoahServer.GetCurrentSession(Global.g_NoahServerCookie);
            if (s == null)
                return null;
            if (m_Session.m_SessionID != s.SessionID)
                m_Session = new Session(s) { UserProfile = m_Session.UserProfile, SessionBlock = m_Session.SessionBlock };
            return m_Session;
        }

        /// <summary>
        /// Refreshes the cached session from the server; SessionID is not read.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AddExistingSessionToHierarchy(int SessionID)
        {
            GetCurrentSession(0);
        }

        /// <summary>
        /// Returns the cached session object when the latest session is the current one, so callers
        /// share its state. Any other session is a new wrapper that is not cached.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ISession GetLatestSession(int InstanceID)
        {
            NoahDataObjects.Session s = Global.g_NoahServer.GetLatestSession(Global.g_NoahServerCookie);
            return s == null ? null : s.SessionID == m_Session.m_SessionID ? m_Session : new Session(s);
        }

        /// <summary>
        /// Pulls the action from the server and applies it to the session while holding the
        /// session's Actions list. A missing action becomes a delete notification.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AddExistingActionToHierarchy(int ActionID)
        {
            lock (m_Session.Actions)
                UpdateActionWithServerValues(ActionID, Global.g_NoahServer.GetAction(Global.g_NoahServerCookie, ActionID));
        }

        /// <summary>
        /// Sends the object's string form as a GPDPEvent for instance 0, with all numeric fields 0.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ForwardGPDPEvent(Object GPDPObject)
        {
            FireEvent(0, new NCEventArgs(NCEventType.GPDPEvent, 0, 0, 0, 0, 0, 0, Convert.ToString(GPDPObject)));
        }

        /// <summary>
        /// Feeds server values into the session as a notification. A null action means
        /// ActionDeleted and anything else means ActionUpdated.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void UpdateActionWithServerValues(int ID, NoahDataObjects.Action action)
        {
            m_Session.HandleRequest(new Notification(0, action == null ? NCEventType.ActionDeleted : NCEventType.ActionUpdated, ID, action));
        }

        /// <summary>
        /// Stores a single action with an explicit creation date and returns its id and session id.
        /// The server receives createDate, while AddAction passes null.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool AddNonCurrentAction(int InstanceID, DateTime createDate, string description, short deviceType,
             short dataFmtStd, short dataFmtExt, int moduleId, short dataTypeCode, byte[] publicData, byte[] privateData,
            ClientIF.IFastView fastView, int[] refActionIds, out int actionId, out int sessionId, bool hidden,
            DateTime actionGroup, Guid? actionGroupGUID)
        {
            int[] ids;
            bool r = StoreActions(InstanceID, createDate, new[] { ToDataObjectsAction(InstanceID, description, deviceType, dataFmtStd, dataFmtExt, moduleId,
                dataTypeCode, publicData, privateData, fastView, refActionIds, hidden, actionGroup, actionGroupGUID) }, out ids, out sessionId);
            actionId = ids[0];
            return r;
        }
        /// <summary>
        /// Counts either the archive of the unbound action or the server archive of the bound
        /// action, depending on the flag.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int GetArchivedActionsCount(int InstanceID, int actionId, bool selectUnBoundActionArchive)
        {
            return selectUnBoundActionArchive ? GetArchivedUnBoundActions(InstanceID, actionId).Count
                : Global.g_NoahServer.GetArchivedActions(Global.g_NoahServerCookie, actionId).Length;
        }
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<IAction> GetArchivedActions(int InstanceID, int actionId)
        {
            return new List<IAction>(Array.ConvertAll(Global.g_NoahServer.GetArchivedActions(Global.g_NoahServerCookie, actionId), a => new Action(a)));
        }
        /// <summary>
        /// Groups archived entries by ActionID. For example, rows with ids 4, 4 and 9 give {4:
        /// [first, second], 9: [third]}, each list in server order.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Dictionary<int, List<IAction>> GetArchivedActionsForPatient(int InstanceID)
        {
            var d = new Dictionary<int, List<IAction>>();
            foreach (NoahDataObjects.Action a in Global.g_NoahServer.GetArchivedActions(Global.g_NoahServerCookie, 0))
            {
                if (!d.ContainsKey(a.ActionID))
                    d[a.ActionID] = new List<IAction>();
                d[a.ActionID].Add(new Action(a));
            }
            return d;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void DeleteArchivedActions(int InstanceID, int ActionID)
        {
            Global.g_NoahServer.DeleteArchivedActions(Global.g_NoahServerCookie, ActionID);
        }

        /// <summary>
        /// Returns an empty list when the unbound action no longer exists. Otherwise each archived
        /// entry is wrapped as an IUnBoundAction.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<IUnBoundAction> GetArchivedUnBoundActions(int InstanceID, int actionId)
        {
            NoahDataObjects.UnBoundAction u = GetUnBoundActionFromServer(InstanceID, actionId);
            return u == null ? new List<IUnBoundAction>() : new List<NoahDataObjects.UnBoundAction>(new UnBoundAction(u)
                .GetArchivedUnBoundActions(InstanceID)).ConvertAll(a => (IUnBoundAction)new UnBoundAction(a));
        }

        /// <summary>
        /// Adds one action with no explicit date and reports the server-assigned action id and
        /// session id.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool AddAction(int InstanceID, string description, short deviceType, short dataFmtStd, short dataFmtExt, int moduleID,
             short dataTypeCode, byte[] publicData, byte[] privateData, ClientIF.IFastView fastView, int[] refActionIDs,
            bool hidden, DateTime actionGroup, Guid? actionGroupGUID, out int actionID, out int sessionID)
        {
            int[] ids;
            bool r = StoreActions(InstanceID, null, new[] { ToDataObjectsAction(InstanceID, description, deviceType, dataFmtStd, dataFmtExt, moduleID,
                dataTypeCode, publicData, privateData, fastView, refActionIDs, hidden, actionGroup, actionGroupGUID) }, out ids, out sessionID);
            actionID = ids[0];
            return r;
        }

        /// <summary>
        /// Builds the data object for the server. FastView is converted only when
        /// GetFastViewsEnabled allows it and is null otherwise.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private NoahDataObjects.Action ToDataObjectsAction(int InstanceID, string description, short deviceType, short dataFmtStd, short dataFmtExt,
            int moduleID, short dataTypeCode, byte[] publicData, byte[] privateData, ClientIF.IFastView fastView, int[] refActionIDs, bool hidden,
            DateTime actionGroup, Guid? actionGroupGUID)
        {
            return new NoahDataObjects.Action
            {
                Description = description, DeviceType = deviceType, DataFmtStd = dataFmtStd, DataFmtExt = dataFmtExt, ModuleID = moduleID,
                DataTypeCode = dataTypeCode, PublicData = publicData, PrivateData = privateData, RefIDs = refActionIDs, Hidden = hidden,
                ActionGroup = actionGroup, ActionGroupGUID = actionGroupGUID, FastView = GetFastViewsEnabled(InstanceID) ? FastView.ToDataObject(InstanceID, fastView) : null
            };
        }

        /// <summary>
        /// Sends every action in one server call. The ids come back in the order the server returns
        /// them, and the session id is taken from the first stored action. Each stored action is
        /// then fed into the session as an update, so the local session holds the server's values.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool StoreActions(int InstanceID, DateTime? createDate, NoahDataObjects.Action[] actions, out int[] actionIDs, out int sessionID)
        {
            NoahDataObjects.Action[] stored = Global.g_NoahServer.AddActions(Global.g_NoahServerCookie, createDate, actions);
            actionIDs = Array.ConvertAll(stored, a => a.ActionID);
            sessionID = stored[0].SessionID;
            foreach (NoahDataObjects.Action a in stored)
                UpdateActionWithServerValues(a.ActionID, a);
            return true;
        }

        /// <summary>
        /// Fast views stay enabled unless the instance's desired app runs in Noah3 mode. A null app
        /// type counts as enabled.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool GetFastViewsEnabled(int InstanceID)
        {
            NoahAppType at = ServerDesiredApp(InstanceID);
            return at == null || at.Noah3Mode != (int)NoahVersionType.Noah3;
        }

        /// <summary>
        /// Builds one action from each index of the parallel arrays, with the count set by
        /// descriptions. Every other array needs at least that many elements. All of them are then
        /// stored in a single call.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool AddActions(int InstanceID, string[] descriptions, short[] deviceTypes, short[] dataFmtStds, short[] dataFmtExts,
            int[] moduleIDs, short[] dataTypeCodes, byte[][] publicData, byte[][] privateData, ClientIF.IFastView[] fastViews,
             int[][] refActionIDs, bool[] hidden, DateTime[] actionGroup, Guid?[] actionGroupGUID, out int[] actionIDs, out int sessionID)
        {
            var l = new NoahDataObjects.Action[descriptions.Length];
            for (int n = 0; n < l.Length; n++)
                l[n] = ToDataObjectsAction(InstanceID, descriptions[n], deviceTypes[n], dataFmtStds[n], dataFmtExts[n], moduleIDs[n], dataTypeCodes[n],
                    publicData[n], privateData[n], fastViews[n], refActionIDs[n], hidden[n], actionGroup[n], actionGroupGUID[n]);
            return StoreActions(InstanceID, null, l, out actionIDs, out sessionID);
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

        /// <summary>
        /// Returns the server's copy of the unbound action, or null.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public NoahDataObjects.UnBoundAction GetUnBoundActionFromServer(int InstanceID, int actionID)
        {
            return Global.g_NoahServer.GetUnBoundAction(Global.g_NoahServerCookie, actionID);
        }

        /// <summary>
        /// Refreshes one cached unbound action. It is removed and then re-added from the server
        /// under one lock, so readers never see two copies. If the server no longer has it, it just
        /// disappears from the cache.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void UpdateUnBoundAction(NCEventType EventType, int ActionID)
        {
            lock (m_UnBoundActions)
            {
                RemoveExistingUnBoundActionFromList(0, ActionID);
                AddExistingUnBoundActionToList(0, ActionID);
            }
        }

        /// <summary>
        /// Adds the server's current copy without checking for an existing entry. The lock is
        /// re-entrant, so calling this inside UpdateUnBoundAction's lock is allowed.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AddExistingUnBoundActionToList(int InstanceID, int actionID)
        {
            NoahDataObjects.UnBoundAction a = GetUnBoundActionFromServer(InstanceID, actionID);
            if (a != null)
                lock (m_UnBoundActions)
                    m_UnBoundActions.Add(new UnBoundAction(a));
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void RemoveExistingUnBoundActionFromList(int InstanceID, int actionID)
        {
            lock (m_UnBoundActions)
                m_UnBoundActions.RemoveAll(a => a.m_ActionID == actionID);
        }

        /// <summary>
        /// Creates the unbound action on the server through a create operation, with reference ids
        /// passed separately, and returns the new id.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AddUnBoundAction(int InstanceID, string description, short deviceType, short dataFmtStd, short dataFmtExt, int moduleID, short dataTypeCode, byte[] publicData, byte[] privateData, int[] refActionIDs, bool hidden, DateTime actionGroup, Guid? actionGroupGUID, out int actionID)
        {
            actionID = UpdateServerUnBoundAction(InstanceID, new NoahDataObjects.UnBoundAction
            {
                Description = description, DeviceType = deviceType, DataFmtStd = dataFmtStd, DataFmtExt = dataFmtExt, ModuleID = moduleID,
                DataTypeCode = dataTypeCode, PublicData = publicData, PrivateData = privateData, Hidden = hidden, ActionGroup = actionGroup,
                ActionGroupGUID = actionGroupGUID
            }, refActionIDs, opType.create);
        }

        /// <summary>
        /// Fetches outside the lock and then replaces the cache contents under it, so the cache is
        /// never held during the remote call.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void GetUnBoundActionsFromServer(int InstanceID)
        {
            NoahDataObjects.UnBoundAction[] l = Global.g_NoahServer.GetUnBoundActions(Global.g_NoahServerCookie);
            lock (m_UnBoundActions)
            {
                m_UnBoundActions.Clear();
                m_UnBoundActions.AddRange(Array.ConvertAll(l, a => new UnBoundAction(a)));
            }
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IUnBoundAction GetUnBoundAction(int InstanceID, int actionID)
        {
            NoahDataObjects.UnBoundAction a = GetUnBoundActionFromServer(InstanceID, actionID);
            return a == null ? null : new UnBoundAction(a);
        }

        /// <summary>
        /// Reloads the whole cache on every call and returns a new list of the cached objects.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<IUnBoundAction> GetUnBoundActions(int InstanceID)
        {
            lock (m_UnBoundActions)
            {
                GetUnBoundActionsFromServer(InstanceID);
                return m_UnBoundActions.ConvertAll(a => (IUnBoundAction)a);
            }
        }

        /// <summary>
        /// Does nothing when the server no longer has the action. Otherwise it deletes the action
        /// on the server first and then drops it from the cache.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void PurgeUnBoundAction(int InstanceID, int actionID, short DataTypeCode)
        {
            NoahDataObjects.UnBoundAction u = GetUnBoundActionFromServer(InstanceID, actionID);
            if (u == null)
                return;
            UpdateServerUnBoundAction(InstanceID, u, null, opType.delete);
            RemoveExistingUnBoundActionFromList(InstanceID, actionID);
        }

        /// <summary>
        /// Server name exactly as passed to Initialize; null before the first connection.
        /// </summary>
        public string NOAHServerLocation
        {
            [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_ServerName; }
        }
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool ConnectedToLocalHost(int InstanceID)
        {
            if (m_ServerName == null)
                return false;
            System.Net.IPAddress ip = IsValidIP(m_ServerName);
            return ip != null ? System.Net.IPAddress.IsLoopback(ip)
                : string.Equals(m_ServerName, "localhost", StringComparison.OrdinalIgnoreCase)
                  || string.Equals(m_ServerName, Environment.MachineName, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Set by Initialize, PingServer and Cleanup; read and written without a lock.
        /// </summary>
        public ServerConnectionState ServerConnectionState
        {
            [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return m_ServerConnectionState;
            }
            [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                m_ServerConnectionState = value;
            }
        }

        /// <summary>
        /// Substitutes an empty array for a null server result, so callers never get null.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void GetPreference(int InstanceID, int preferenceID, out byte[] preference)
        {
            preference = Global.g_NoahServer.GetPreference(Global.g_NoahServerCookie, preferenceID) ?? new byte[] { };
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetPreference(int InstanceID, int preferenceID, byte[] preference, bool allowUpdate)
        {
            Global.g_NoahServer.SetPreference(Global.g_NoahServerCookie, preferenceID, preference, allowUpdate);
        }


        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public object DataAccessNoLogin(int InstanceID, Object obj)
        {
            return null;
        }

        /// <summary>
        /// Returns actions for the given module, with moduleID 0 returning every action the server
        /// returns for argument 0.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<IAction> GetActionCollection(int InstanceID, int moduleID)
        {
            return new List<IAction>(Array.ConvertAll(Array.FindAll(Global.g_NoahServer.GetActions(Global.g_NoahServerCookie, 0),
                a => moduleID == 0 || a.ModuleID == moduleID), a => new Action(a)));
        }
        /// <summary>
        /// Packs the fields into a server patient record and returns the server's int result
        /// unchanged.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int PutPatient(int InstanceID, int PatientID, string PatientNo, string createdBy, string firstName, string lastName,
            string middleName, string address1, string address2, string city, string province, string postalCode,
            string homeTelephone, string workTelephone, string physician, string referral, string insurance1, string insurance2,
            short gender, DateTime birthDate)
        {
            return Global.g_NoahServer.PutPatient(Global.g_NoahServerCookie, new NoahDataObjects.Patient
            {
                PatientID = PatientID, PatientNo = PatientNo, CreatedBy = createdBy, FirstName = firstName, LastName = lastName,
                MiddleName = middleName, Address1 = address1, Address2 = address2, City = city, Province = province, PostalCode = postalCode,
                HomeTelephone = homeTelephone, WorkTelephone = workTelephone, Physician = physician, Referral = referral,
                Insurance1 = insurance1, Insurance2 = insurance2, Gender = gender, BirthDate = birthDate
            });
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<IPatient> QueryPatient(int InstanceID, string firstName, string middleName, string lastName, DateTime birthDate)
        {
            return new List<IPatient>(Array.ConvertAll(Global.g_NoahServer.QueryPatient(firstName, middleName, lastName, birthDate), p => (IPatient)new Patient(p)));
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IPatient GetPatient(int InstanceID, Guid PatientGUID)
        {
            NoahDataObjects.Patient p = Global.g_NoahServer.GetPatientByGUID(PatientGUID);
            return p == null ? null : new Patient(p);
        }

        /// <summary>
        /// Missing build or revision parts parse as -1 and are clamped to 0, so "4.12" becomes
        /// 4.12.0.0. A string with fewer than two parts makes Version throw.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public NoahVersion GetServerVersion()
        {
            Version v = new Version(Global.g_NoahServerProxy.GetServerVersion());
            return new NoahVersion(v.Major, v.Minor, Math.Max(v.Build, 0), Math.Max(v.Revision, 0));
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetDatabaseAssemblyname(int InstanceID)
        {
            return Global.g_NoahServerProxy.GetDbAssemblyName();
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetServerMachineName(int InstanceID)
        {
            return Global.g_NoahServerProxy.GetServerMachineName();
        }

        /// <summary>
        /// Only names come from the server. Size is a zero-filled array of the same length.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DatabaseBlobs GetDatabaseBlobs(int InstanceID)
        {
            string[] names = Global.g_NoahServerProxy.GetDatabaseBlobs();
            return new DatabaseBlobs { Name = names, Size = new long[names.Length] };
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private ClientIF.LicenseInfo ToNCLicenseInfo(NoahDataObjects.LicenseInfo licenseInfo)
        {
            return new ClientIF.LicenseInfo { Licensed = licenseInfo.Licensed, LicenseKey = licenseInfo.LicenseKey, ExpiryDate = licenseInfo.ExpiryDate };
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ClientIF.LicenseInfo GetLicenseInfo(int InstanceID)
        {
            return ToNCLicenseInfo(Global.g_NoahServerProxy.GetLicenseInfo());
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void PutNewStorage(int InstanceID, string stgName)
        {
            Global.g_NoahServer.PutNewStorage(Global.g_NoahServerCookie, stgName);
        }

        /// <summary>
        /// Login names match without regard to case. Returns null when no user matches.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IUser GetUser(int InstanceID, string LoginName)
        {  
            NoahDataObjects.User u = Array.Find(Global.g_NoahServer.GetUsers(), x => string.Equals(x.LoginName, LoginName, StringComparison.OrdinalIgnoreCase));
            return u == null ? null : new User(u);
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IUser GetUser(int InstanceID, int UserID)
        {
            NoahDataObjects.User u = Array.Find(Global.g_NoahServer.GetUsers(), x => x.UserID == UserID);
            return u == null ? null : new User(u);
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int[] GetUserIDList(int InstanceID)
        {
            return Array.ConvertAll(Global.g_NoahServer.GetUsers(), u => u.UserID);
        }

        /// <summary>
        /// Searches the cached manufacturer list from the last load, not the server. Returns null
        /// for an unknown id.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetManufactureName(int ManufactureID)
        {
            ClientIF.IManufacture m = m_Manufactures.Find(x => x.Code(0) == ManufactureID);
            return m == null ? null : m.Name(0);
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public byte[] ConvertPublicData(int InstanceID, short dataTypeCode, short fromFormat, short toFormat, byte[] publicData)
        {
            return Global.g_NoahServer.ConvertPublicData(Global.g_NoahServerCookie, dataTypeCode, fromFormat, toFormat, publicData);
        }

        /// <summary>
        /// Builds a new list from RegistryBrowser on each call, so the installed modules are
        /// re-read every time.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<ClientIF.IModule> GetModules()
        {
            return new List<ClientIF.IModule>(RegistryBrowser.GetInstalledModules(0));
        }
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ClientIF.IModule GetModule(int InstanceID, int ModuleID)
        {
            return GetModules().Find(m => m.ModuleID(InstanceID) == ModuleID);
        }
        /// <summary>
        /// These getters return the cached lists themselves, not copies. A caller holding one keeps
        /// the old list after LoadGlobalObjects replaces it.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<ClientIF.IManufacture> GetManufactures()
        {
            return m_Manufactures;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<ClientIF.IActionCategory> GetActionCategories()
        {
            return m_ActionCategories;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<ClientIF.IModuleCategory> GetModuleCategories()
        {
            return m_ModuleCategories;
        }
        /// <summary>
        /// Finds the cached module category whose code matches, or returns null.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ClientIF.IModuleCategory GetModuleCategories(int InstanceID, int ModuleCategory)
        {
            return m_ModuleCategories.Find(c => c.Code(InstanceID) == ModuleCategory);
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<ClientIF.IActionConverter> GetActionConverters()
        {
            return RegistryBrowser.GetInstalledActionConverters(0);
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<ClientIF.IDataType> GetDataTypes()
        {
            return m_DataTypes;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<ClientIF.IProtocol> GetProtocols()
        {
            return m_Protocols;
        }
        /// <summary>
        /// Keeps only modules with a non-empty alias list. Each one becomes a ModuleAlias pairing
        /// its manufacturer and module ids, cast to short, with the ids it can replace.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<ClientIF.IModuleAlias> GetModuleAliases()
        {
            return GetModules().FindAll(m => m.ModuleAlias(0) != null && m.ModuleAlias(0).Count > 0).ConvertAll(m => (ClientIF.IModuleAlias)new ModuleAlias
            {
                m_ManModIds = new ManufacModulIds((short)m.ManufacturerID(0), (short)m.ManufactureModuleID(0)),
                m_CanReplaceManModIds = m.ModuleAlias(0)
            });
        }
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal List<IConnectedClientInfo> GetConnectedClientInfo(int InstanceID)
        {
            var l = new List<IConnectedClientInfo>();
            foreach (ConnectedClient c in Global.g_NoahServerProxy.GetConnectedClients())
                l.Add(new ConnectedClientInfo(c.ComputerName, c.IPAddress, c.ProcessID, c.PatientID));
            return l;
        }

        /// <summary>
        /// These enum conversions go by name, not by number. Each member name must exist in the
        /// target enum, or Enum.Parse throws.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private NoahDataObjects.Priority ToDataObjectsPriority(int InstanceID, Privevex.Noah.ClientIF.Priority p)
        {
            return (NoahDataObjects.Priority)Enum.Parse(typeof(NoahDataObjects.Priority), p.ToString());
        }

        /// <summary>
        /// Copies every alert field through the client interface, reading each with InstanceID, and
        /// converts Priority by name.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private NoahDataObjects.DashboardAlert ToDataObjectsDashboardAlert(int InstanceID, Privevex.Noah.ClientIF.IDashboardAlert NCAlert)
        {
            return new NoahDataObjects.DashboardAlert
            {
                AlertGUID = NCAlert.AlertGUID(InstanceID), NotificationActionID = NCAlert.NotificationActionID(InstanceID),
                Category = NCAlert.Category(InstanceID), Description = NCAlert.Description(InstanceID),
                PatientGUID = NCAlert.PatientGUID(InstanceID), ActionID = NCAlert.ActionID(InstanceID), Url = NCAlert.Url(InstanceID),
                ModuleID = NCAlert.ModuleID(InstanceID), ModuleParameter = NCAlert.ModuleParameter(InstanceID),
                IconUrl = NCAlert.IconUrl(InstanceID), Group = NCAlert.Group(InstanceID), AppModuleID = NCAlert.AppModuleID(InstanceID),
                ReceivedUtc = NCAlert.ReceivedUtc(InstanceID), LastModifiedUtc = NCAlert.LastModifiedUtc(InstanceID),
                Priority = ToDataObjectsPriority(InstanceID, NCAlert.Priority(InstanceID)),
                AssigneeUserID = NCAlert.AssigneeUserID(InstanceID), IsRead = NCAlert.IsRead(InstanceID)
            };
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private NoahDataObjects.AlertAssignee ToDataObjectsAlertAssignee(int InstanceID, Privevex.Noah.ClientIF.AlertAssignee a)
        {
            return (NoahDataObjects.AlertAssignee)Enum.Parse(typeof(NoahDataObjects.AlertAssignee), a.ToString());
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private NoahDataObjects.DashboardAlertSearchOptions ToDataObjectsDashboardAlertSearchOptions(int InstanceID, Privevex.Noah.ClientIF.IDashboardAlertSearchOptions searchOptions)
        {
            return new NoahDataObjects.DashboardAlertSearchOptions
            {
                Assignee = ToDataObjectsAlertAssignee(InstanceID, searchOptions.Assignee(InstanceID)), UserID = searchOptions.UserID(InstanceID),
                PatientID = searchOptions.PatientID(InstanceID), IsRead = searchOptions.IsRead(InstanceID)
            };
        }
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Privevex.Noah.ClientIF.Priority ToNCPriority(int InstanceID, NoahDataObjects.Priority p)
        {
            return (Privevex.Noah.ClientIF.Priority)Enum.Parse(typeof(Privevex.Noah.ClientIF.Priority), p.ToString());
        }

        /// <summary>
        /// Builds the client alert from the server record, converting Priority back by name.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Privevex.Noah.ClientIF.IDashboardAlert ToNCDashboardAlert(int InstanceID, NoahDataObjects.DashboardAlert Alert)
        {
            return new DashboardAlert(InstanceID, Alert.AlertGUID, Alert.NotificationActionID, Alert.Category, Alert.Description,
                Alert.PatientGUID, Alert.ActionID, Alert.Url, Alert.ModuleID, Alert.ModuleParameter, Alert.IconUrl, Alert.Group,
                Alert.AppModuleID, Alert.ReceivedUtc, Alert.LastModifiedUtc, ToNCPriority(InstanceID, Alert.Priority),
                Alert.AssigneeUserID, Alert.IsRead);
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CreateDashboardAlert(int InstanceID, Privevex.Noah.ClientIF.IDashboardAlert Alert)
        {
            Global.g_NoahServer.CreateDashboardAlert(Global.g_NoahServerCookie, ToDataObjectsDashboardAlert(InstanceID, Alert));
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void UpdateDashboardAlert(int InstanceID, Privevex.Noah.ClientIF.IDashboardAlert Alert)
        {
            Global.g_NoahServer.UpdateDashboardAlert(Global.g_NoahServerCookie, ToDataObjectsDashboardAlert(InstanceID, Alert));
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ArchiveDashboardAlert(int InstanceID, Guid AlertGUID)
        {
            Global.g_NoahServer.ArchiveDashboardAlert(Global.g_NoahServerCookie, AlertGUID);
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Privevex.Noah.ClientIF.IDashboardAlert[] GetDashboardAlerts(int InstanceID, Privevex.Noah.ClientIF.IDashboardAlertSearchOptions searchOptions)
        {
            return Array.ConvertAll(Global.g_NoahServer.GetDashboardAlerts(Global.g_NoahServerCookie,
                ToDataObjectsDashboardAlertSearchOptions(InstanceID, searchOptions)), a => ToNCDashboardAlert(InstanceID, a));
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int[] GetActionIDsFromDashboardGroup(int InstanceID, Guid Group)
        {
            return Global.g_NoahServer.GetActionIDsFromDashboardGroup(Global.g_NoahServerCookie, Group);
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void HIPAALogEnable(int InstanceID, bool Enable)
        {
            Global.g_NoahServer.HIPAALogEnable(Global.g_NoahServerCookie, Enable);
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool HIPAALogEnabled(int InstanceID)
        {
            return Global.g_NoahServer.HIPAALogEnabled(Global.g_NoahServerCookie);
        }

        /// <summary>
        /// With PatientID 0, the current patient's id, names and number replace the values passed
        /// in. If there is no current patient, the passed values are kept with id 0. User initials
        /// are empty when no user is logged in.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void HIPAALogAddRec(int InstanceID, ClientIF.HIPAAActivityType ActivityType, ClientIF.HIPAAActivityInf ActivityInf, short ActionDataTypeCode,
            string PatientFirstName, string PatientLastName, int PatientID, string Notes, object ProprietaryData, string PatientMiddleName, string PatientNo)
        {
            NoahDataObjects.Patient p = PatientID == 0 ? GetCurrentPatient() : null;
            if (p != null)
            {
                PatientID = p.PatientID;
                PatientFirstName = p.FirstName;
                PatientLastName = p.LastName;
                PatientMiddleName = p.MiddleName;
                PatientNo = p.PatientNo;
            }
            Global.g_NoahServer.HIPAALogAddRec(Global.g_NoahServerCookie, new NoahDataObjects.HIPAALogRec
            {
                UserInitials = m_CurrentUser == null ? "" : m_CurrentUser.m_UserInitials, ComputerName = Environment.MachineName,
                PatientID = PatientID, PatientFirstName = PatientFirstName, PatientLastName = PatientLastName,
                PatientMiddleName = PatientMiddleName, PatientNo = PatientNo, ActivityType = HIPAALogFmt.ToNDOActivityType(ActivityType),
                ActivityInf = HIPAALogFmt.ToNDOActivityInf(ActivityInf), ActionDataTypeCode = ActionDataTypeCode, Notes = Notes, ProprietaryData = ProprietaryData
            });
        }

        /// <summary>
        /// Pages through log records with ObjNextRec as the cursor. Null starts at 0, and the
        /// server updates next. For example, the first call sends 0 and gets back 200, so
        /// ObjNextRec becomes 200 for the next call. When the server returns 0, ObjNextRec becomes
        /// null.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<IHIPAALogRec> HIPAALogRetrieveRecs(int InstanceID, ref object ObjNextRec, DateTime StartDT, DateTime StopDT, string ArchiveFile)
        {
            int next = ObjNextRec == null ? 0 : (int)ObjNextRec;
            List<IHIPAALogRec> recs = new List<NoahDataObjects.HIPAALogRec>(Global.g_NoahServer.HIPAALogRetrieveRecs(Global.g_NoahServerCookie, ArchiveFile,
                StartDT, StopDT, ref next)).ConvertAll(HIPAALogFmt.FromNDORec);
            ObjNextRec = next == 0 ? null : (object)next;
            return recs;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string HIPAALogGetArchivedPath(int InstanceID)
        {
            return Global.g_NoahServer.HIPAALogGetArchivedPath(Global.g_NoahServerCookie);
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool HIPAALogSaveArchivedPath(int InstanceID, string path)
        {
            return Global.g_NoahServer.HIPAALogSaveArchivedPath(Global.g_NoahServerCookie, path);
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string[] HIPAALogGetArchivedFiles(int InstanceID)
        {
            return Global.g_NoahServer.HIPAALogGetArchivedFiles(Global.g_NoahServerCookie);
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int HIPAALogArchiveRecords(int InstanceID, DateTime priorToDate)
        {
            return Global.g_NoahServer.HIPAALogArchiveRecords(Global.g_NoahServerCookie, priorToDate);
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int HIPAALogDeleteRecords(int InstanceID, DateTime priorToDate)
        {
            return Global.g_NoahServer.HIPAALogDeleteRecords(Global.g_NoahServerCookie, priorToDate);
        }

        /// <summary>
        /// The server's string is parsed as enum member names, with null treated as "None". A
        /// comma-separated list of names is combined by Enum.Parse.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public HIPAALogCapabilities HIPAALogGetCapabilities(int InstanceID)
        {
            return (HIPAALogCapabilities)Enum.Parse(typeof(HIPAALogCapabilities), Global.g_NoahServer.HIPAALogGetCapabilities(Global.g_NoahServerCookie) ?? "None");
        }
    }
}
