#pragma warning disable 1591

using Privevex.Noah;
using Privevex.Noah.ClientIF;
using Privevex.Noah.ClientCore.RemoteLive;
using log4net;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using Privevex.Noah.Util;
using Privevex.Noah.Util.Threading;

namespace Privevex.Noah.ClientCore
{
    /// <summary>
    /// Class RunningModules
    /// Keeps track of the running modules
    /// </summary>
    internal class RunningModules
    {
        /// <summary>
        /// States of an instance
        /// </summary>
        private enum State
        {
            /// <summary>
            /// Idle so not instanciated
            /// </summary>
            Idle = 0,

            /// <summary>
            /// The instance is connected
            /// </summary>
            Connected = 1,

            /// <summary>
            /// Is expecting a disconnect so can startup another instance
            /// </summary>
            ExpectedToDisconnect = 2
        }

        /// <summary>
        /// One running module
        /// </summary>
        private class RunningModule
        {
            /// <summary>
            /// Handle used by dialogues and other public functions such as connect and disconnect
            /// </summary>
            public int m_TableHandle;
            /// <summary>
            /// Current state of the module
            /// </summary>
            public State m_State;
            /// <summary>
            /// Instance of the module
            /// </summary>
            public int m_InstanceID;
            /// <summary>
            /// Type of module
            /// </summary>
            public NoahVersionType m_NoahVersionType;
            /// <summary>
            /// Manufacturer defined vendor
            /// </summary>
            public int m_ManufacturerID;
            /// <summary>
            /// ID defined for the module type
            /// </summary>
            public int m_ModuleId;
            /// <summary>
            /// Name of the module
            /// </summary>
            public string m_ModuleName;
            /// <summary>
            /// One of the MODULE CATEGORIES defined in ModuleCategories.cs
            /// </summary>
            public int m_ModuleCategory;
            /// <summary>
            /// Set if this module is a PrintHandler
            /// </summary>
            public bool m_IsPrintHandler;
            /// <summary>
            /// Module who has been delegated to act as IMC Server
            /// </summary>
            public bool m_IsIMCServer;
            /// <summary>
            /// module wants special treatment, when switching patients from within the module. Set if this module wants to switch patient without disconnecting. module closes potential windows. In PT3, the patienteditor is using this because of asynchronous search which makes switching patient from title field complicated
            /// </summary>
            public bool m_SwitchPatientWithoutDisconnect;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="TableHandle">Handle used by dialogues and other public functions such as connect and disconnect.</param>
            /// <param name="InstanceID"></param>
            /// <param name="State"></param>
            /// <param name="ExeType"></param>
            /// <param name="ModuleId"></param>
            /// <param name="ModuleName"></param>
            /// <param name="ModuleCategory">Module dependant, independant, group</param>
            /// <param name="IsPrintHandler">Set if this module is a PrintHandler</param>
            /// <param name="IsIMCServer"></param>
            /// <param name="SwitchPatientWithoutDisconnect">module wants special treatment, when switching patients from within the module. Set if this module wants to switch patient without disconnecting. module closes potential windows. In PT3, the patienteditor is using this because of asynchronous search which makes switching patient from title field complicated</param>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public RunningModule(int TableHandle, int InstanceID, State State,
                NoahVersionType ExeType, int ModuleId, string ModuleName, int ModuleCategory,
                bool IsPrintHandler, bool IsIMCServer, bool SwitchPatientWithoutDisconnect)
            {
                m_TableHandle = TableHandle;
                m_InstanceID = InstanceID;
                m_State = State;
                m_NoahVersionType = ExeType;
                // The upper 16 bits of the module id give the manufacturer, e.g. ModuleId
                // 0x00050003 gives manufacturer 5. The shift keeps the sign, so a negative
                // ModuleId gives a negative manufacturer. ManufacturerIDToInstanceIDs matches on
                // this value.
                m_ManufacturerID = ModuleId >> 16;
                m_ModuleId = ModuleId;
                m_ModuleName = ModuleName;
                m_ModuleCategory = ModuleCategory;
                m_IsPrintHandler = IsPrintHandler;
                m_IsIMCServer = IsIMCServer;
                m_SwitchPatientWithoutDisconnect = SwitchPatientWithoutDisconnect;
            }
        }

        /// <summary>
        /// A request to be the IMCServer
        /// </summary>
        private class IMCServerRequest
        {
            /// <summary>
            /// Id of the module asked to act as IMC server; Connect matches pending requests on it.
            /// </summary>
            public int m_IMCServerID;
            public int m_IMCClientID;
            /// <summary>
            /// Client object handed back to the server module through Connect's IMCModuleRef.
            /// </summary>
            public object m_IMCClient;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public IMCServerRequest(int IMCServerID, int IMCClientID, object IMCClient)
            {
                m_IMCServerID = IMCServerID;
                m_IMCClientID = IMCClientID;
                m_IMCClient = IMCClient;
            }
        }


        /// <summary>
        /// List of running modules
        /// </summary>
        List<RunningModule> m_RunningModules;
        /// <summary>
        /// List of requests for Noah in Me IMC server positions
        /// </summary>
        List<IMCServerRequest> m_IMCServerRequests;
        /// <summary>
        /// Incremental identifier so modules instanciated delivers identifiers back to the server
        /// These identifiers are used as the only means towards the server
        /// </summary>
        int m_TableHandles;

        /// <summary>
        /// Table handle meaning no module
        /// </summary>
        private static readonly int m_TableHandleNull = -1;

        /// <summary>
        /// Takes the table lock and returns the first match in insertion order, or null. The entry
        /// returned is the live table entry, not a copy.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private RunningModule Find(Predicate<RunningModule> p)
        {
            lock (m_RunningModules)
                return m_RunningModules.Find(p);
        }

        /// <summary>
        /// An instance can own several entries, so each instance id appears once, in table order.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<int> InstanceIDs(Predicate<RunningModule> p)
        {
            var l = new List<int>();
            lock (m_RunningModules)
                foreach (RunningModule rm in m_RunningModules.FindAll(p))
                    if (!l.Contains(rm.m_InstanceID))
                        l.Add(rm.m_InstanceID);
            return l;
        }

        /// <summary>
        /// Search for instances of a category
        /// </summary>
        /// <param name="Category"></param>
        /// <returns>Count of entities found</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int NoOfModuleCategory(int Category)
        {
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LogRunningModule(string Txt, RunningModule rm)
        { 

        }

        /// <summary>
        /// Check if the module can be added
        /// </summary>
        /// <param name="InstanceID"></param>
        /// <param name="ModuleID"></param>
        /// <param name="IsPrintHandler"></param>
        /// <param name="IsIMCServer"></param>
        /// <param name="TableHandle"></param>
        /// <param name="SwitchPatientWithoutDisconnect"></param>
        /// <returns>
        /// NCRCode.OK of module could be added to the table
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private NCRCode AddToTable(State St, int InstanceID, int ModuleID, bool IsPrintHandler,
            bool IsIMCServer, bool SwitchPatientWithoutDisconnect, out int TableHandle)
        {
            Module m;
            // Stays at m_TableHandleNull (-1) when the module is refused.
            TableHandle = m_TableHandleNull;
            // The legality check and the add run under one lock, so two concurrent connects of the
            // same module cannot both pass the check. The lock is re-entrant, so the Find inside
            // LegalToStartModule does not block.
            lock (m_RunningModules)
            {
                NCRCode rc = LegalToStartModule(InstanceID, ModuleID, IsPrintHandler, IsIMCServer, out m);
                if (rc == NCRCode.OK)
                    m_RunningModules.Add(new RunningModule(TableHandle = ++m_TableHandles, InstanceID, St, m.m_ExeType, ModuleID, m.m_ModuleName,
                        m.m_ModuleCategory, IsPrintHandler, IsIMCServer, SwitchPatientWithoutDisconnect));
                return rc;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckTableHandle(int InstanceID, string FctName, int TableHandle)
        {
        }

        /// <summary>
        /// Initialize the table
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Initialize(int InstanceID)
        {
            // Must run before any other member: every lock uses m_RunningModules and would fail
            // while it is null. Resetting the counter restarts handles at 1.
            m_RunningModules = new List<RunningModule>();
            m_IMCServerRequests = new List<IMCServerRequest>();
            m_TableHandles = 0;
            return true;
        }

        /// <summary>
        /// Release object
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Uninitialize()
        {
            // The lock on m_RunningModules also guards m_IMCServerRequests. The handle counter is
            // not reset here.
            lock (m_RunningModules)
            {
                m_RunningModules.Clear();
                m_IMCServerRequests.Clear();
            }
        }

        /// <summary>
        /// Request IMC connection
        /// </summary>
        /// <param name="InstanceID"></param>
        /// <param name="IMCServerID"></param>
        /// <param name="IMCClientID"></param>
        /// <param name="IMCClient"></param>
        /// <returns></returns>
        /// <Remarks>
        /// A request is just pending
        /// Request will be handled when possible if request can not be handled right away.
        /// </Remarks>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public NCRCode IMCRequest(int InstanceID, int IMCServerID, int IMCClientID, object IMCClient)
        {
            // The module must exist and declare an IMC server. The request is only queued; the
            // next Connect of IMCServerID consumes it.
            IModule m = Global.g_Root.GetModule(InstanceID, IMCServerID);
            if (m == null)
                return NCRCode.IllegalModuleID;
            if (string.IsNullOrEmpty(m.IMCServer(InstanceID)))
                return NCRCode.NotAllowed;
            lock (m_RunningModules)
                m_IMCServerRequests.Add(new IMCServerRequest(IMCServerID, IMCClientID, IMCClient));
            return NCRCode.OK;
        }

        /// <summary>
        /// Revoke IMC connection
        /// </summary>
        /// <param name="InstanceID"></param>
        /// <param name="ModuleID"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RevokeIMCRequest(int InstanceID, int ModuleID)
        {
            // Drops every pending request for this server, whatever the client.
            lock (m_RunningModules)
                m_IMCServerRequests.RemoveAll(r => r.m_IMCServerID == ModuleID);
        }

        /// <summary>
        /// Connect instance
        /// </summary>
        /// <param name="ModuleID"></param>
        /// <param name="InstanceID"></param>
        /// <param name="PrintHandler"></param>
        /// <param name="SwitchPatientWithoutDisconnect"></param>
        /// <param name="IMCModuleRef"></param>
        /// <param name="TableHandle"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public NCRCode Connect(int ModuleID, int InstanceID, bool PrintHandler, bool SwitchPatientWithoutDisconnect,
            out object IMCModuleRef, out int TableHandle)
        {
            lock (m_RunningModules)
            {
                // A pending request makes this connect an IMC-server entry. LegalToStartModule
                // compares the IMC flag, so an IMC-server entry can coexist with a plain entry of
                // the same module.
                IMCServerRequest r = m_IMCServerRequests.Find(q => q.m_IMCServerID == ModuleID);
                NCRCode rc = AddToTable(State.Connected, InstanceID, ModuleID, PrintHandler, r != null, SwitchPatientWithoutDisconnect, out TableHandle);
                // A client is handed out only when the add succeeded. A failed connect leaves the
                // request pending.
                IMCModuleRef = rc == NCRCode.OK && r != null ? r.m_IMCClient : null;
                // The request is removed only when a non-null client was handed out.
                if (IMCModuleRef != null)
                    m_IMCServerRequests.Remove(r);
                return rc;
            }
        }

        /// <summary>
        /// Disconnect instance
        /// </summary>
        /// <param name="InstanceID"></param>
        /// <param name="ModuleID"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Disconnect(int InstanceID, int TableHandle, out int ModuleID)
        {
            // An unknown handle yields ModuleID 0, and Remove(null) then leaves the table
            // unchanged. The lookup and the removal take the lock separately.
            RunningModule rm = Find(r => r.m_TableHandle == TableHandle);
            ModuleID = rm == null ? 0 : rm.m_ModuleId;
            lock (m_RunningModules)
                m_RunningModules.Remove(rm);
        }

        /// <summary>
        /// Check if the instance is expected to disconnect.
        /// This is used by the host to determine if the module can be shutdown completely or if the module is to be instanciated again with some other parameters
        /// </summary>
        /// <param name="InstanceID"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ExpectToDisconnect(int InstanceID, int TableHandle, out int InstanceIDOfModule)
        {
            // LegalToStartModule counts only Connected entries. Once marked, this entry stays in
            // the table but no longer blocks a new instance of the same module.
            RunningModule rm = Find(r => r.m_TableHandle == TableHandle);
            // 0 when the handle is unknown.
            InstanceIDOfModule = rm == null ? 0 : rm.m_InstanceID;
            if (rm != null)
                rm.m_State = State.ExpectedToDisconnect;
            return rm != null;
        }

        /// <summary>
        /// Disconnect instance without any protocol
        /// </summary>
        /// <param name="InstanceID"></param>
        /// <param name="ModuleID"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DisconnectForce(int InstanceID, out int ModuleID, out int TableHandle)
        {
            // Only the first entry of the instance is removed. With no entry, handle -1 matches
            // nothing and ModuleID becomes 0.
            RunningModule rm = Find(r => r.m_InstanceID == InstanceID);
            TableHandle = rm == null ? m_TableHandleNull : rm.m_TableHandle;
            Disconnect(InstanceID, TableHandle, out ModuleID);
        }

        /// <summary>
        /// List all connected instances
        /// </summary>
        /// <returns>Null if no running modules</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<IRunningModuleDescr> GetRunningModules()
        {
            // Returns null, not an empty list, when nothing runs. Otherwise it returns a new list
            // of descriptors built under the lock.
            lock (m_RunningModules)
                return m_RunningModules.Count == 0 ? null
                    : m_RunningModules.ConvertAll(r => (IRunningModuleDescr)new RunningModuleDescr(r.m_ModuleId, r.m_TableHandle));
        }

        /// <summary>
        /// List all connected instances
        /// </summary>
        /// <returns>Null if no running modules</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int[] GetInstanceIDArray(int InstanceID)
        {
            // The parameter is not used. Returns null instead of an empty array.
            List<int> l = GetInstanceIDs();
            return l.Count == 0 ? null : l.ToArray();
        }

        /// <summary>
        /// Disconnect instances that wants to switch patient without disconnect.
        /// </summary>
        /// <param name="InstanceID">
        /// Name:Root.ModuleSwitchPatientID
        /// Long name:Root module switching patient
        /// Format: AAAGG
        /// 
        /// Description:
        /// The current root module. It illegal to disconnect this module that another port is beeing used during the switching of a patient.
        /// </param>
        /// <returns>True if the disconnect call have been made.</returns>
        /// <remarks>The function can return before the instance has disconnected</remarks>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool DisconnectPatientSwitch(int InstanceID)
        {
            List<RunningModule> l;
            // The list is copied under the lock, so the events below are fired without holding the
            // table lock.
            lock (m_RunningModules)
                l = m_RunningModules.FindAll(r => r.m_InstanceID == InstanceID && !r.m_SwitchPatientWithoutDisconnect);
            // Modules flagged m_SwitchPatientWithoutDisconnect are not asked to close. Each event
            // carries the module id and table handle so the receiver knows which entry to close.
            // The method does not wait for the disconnects.
            foreach (RunningModule rm in l)
                Global.g_Root.FireEventToSpecificInstance(InstanceID, new NCEventArgs(NCEventType.CloseModuleRequest, 0, 0, 0, rm.m_ModuleId,
                    ClientRoot.CurrentUserID, rm.m_TableHandle, null));
            return l.Count > 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool DisconnectsOnPatientSwitch(int InstanceID)
        {
            // Same filter as DisconnectPatientSwitch, so this is true exactly when that call would
            // send a request at this moment.
            return Find(r => r.m_InstanceID == InstanceID && !r.m_SwitchPatientWithoutDisconnect) != null;
        }

        /// <summary>
        /// Get ModuleID for an instance
        /// </summary>
        /// <param name="InstanceID"></param>
        /// <param name="ModuleID"></param>
        /// <returns>False if not a connected instance</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetModuleID(int InstanceID, out int ModuleID)
        {
            ModuleID = GetModuleID(InstanceID);
            // 0 is the "not found" value here.
            return ModuleID != 0;
        }

        /// <summary>
        /// Get InstanceID from Table handle.
        /// This function is used by HSDRInitialize to convert an table handle from it's previous use (AxHsdr) to an instance id
        /// </summary>
        /// <param name="TableHandle"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetInstanceID(int TableHandle)
        {
            RunningModule rm = Find(r => r.m_TableHandle == TableHandle);
            // 0 when the handle is unknown.
            return rm == null ? 0 : rm.m_InstanceID;
        }

        /// <summary>
        /// Get module name corresponding to instance
        /// </summary>
        /// <param name="InstanceID"></param>
        /// <returns>NULL if not legal instance</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetModuleName(int InstanceID)
        {
            // With several entries for one instance, the first added wins.
            RunningModule rm = Find(r => r.m_InstanceID == InstanceID);
            return rm == null ? null : rm.m_ModuleName;
        }


        /// <summary>
        /// Get ID of module from vendor, type and instance id
        /// </summary>
        /// <param name="InstanceID"></param>
        /// <returns>0 if not legal instance ID</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetModuleID(int InstanceID)
        {
            // With several entries for one instance, the first added wins; 0 when none.
            RunningModule rm = Find(r => r.m_InstanceID == InstanceID);
            return rm == null ? 0 : rm.m_ModuleId;
        }

        /// <summary>
        /// Get module category from tablehandle.
        /// This function is used by TREO to determine the bizz of a call to dialogue modules form background mudules
        /// 
        /// Information about group:
        /// If GetModuleCategory return IHsdrAPI_GRPID it means that the instance is
        /// NOT a real instance. The instance is just a group so say and should be neglected.
        /// If for example a dialogue module sends a message to its title field that has set
        /// a group then any dialog module sharing the same group will receive the message
        /// </summary>
        /// <param name="TableHandle"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetModuleCategory(int TableHandle)
        {
            RunningModule rm = Find(r => r.m_TableHandle == TableHandle);
            // 0 both for an unknown handle and for an entry whose category is 0.
            return rm == null ? 0 : rm.m_ModuleCategory;
        }

        /// <summary>
        /// Check if a legal instance to run (can be instanciated again with the same dll then). 
        /// GetInstanceID is usefull only if InstanceID is connected.
        /// It returns TableHandle null if instance does not exist or is not connected.
        /// 
        /// HSDR tip:
        /// By using this function you can get the TableHandle that the function HSDRInitialize
        /// need to determine which HSDR Instance the calling dialog should use. For eample
        /// if several IMC titlefield dialogues is opened you can use TableHandle to determine
        /// which one who shall communicate with the dialog
        /// </summary>
        /// <param name="InstanceID"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private NCRCode LegalToStartModule(int InstanceID, int ModuleID, bool IsPrintHandler,
            bool IsIMCServer, out Module m)
        {
            // GetModule must return a Module here; any other IModule makes the cast throw.
            m = (Module)Global.g_Root.GetModule(InstanceID, ModuleID);
            if (m == null)
                return NCRCode.IllegalModuleID;
            // A module may connect as print handler only if it defines a print handler.
            if (IsPrintHandler && string.IsNullOrEmpty(m.m_PrintHandler))
                return NCRCode.NotAllowed;
            // At most one Connected entry per module id, print-handler flag and IMC flag. Entries
            // marked ExpectedToDisconnect do not count.
            return Find(r => r.m_ModuleId == ModuleID && r.m_State == State.Connected && r.m_IsPrintHandler == IsPrintHandler
                && r.m_IsIMCServer == IsIMCServer) == null ? NCRCode.OK : NCRCode.ModuleAlreadyRunning;
        }

        /// <summary>
        /// Number of running module instances
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int NoOfRunningModules()
        {
            // Counts entries of every state, including ExpectedToDisconnect.
            lock (m_RunningModules)
                return m_RunningModules.Count;
        }

        /// <summary>
        /// Check if ok to start module. Only allows one instance of a module running at one time. 
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public NCRCode LegalToStartModule(int InstanceID, int ModuleID, bool IsPrinthandler, out Module m)
        {
            // Checks as a non-IMC-server entry. The lock is not held until a later Connect, so the
            // table can change between the two calls.
            return LegalToStartModule(InstanceID, ModuleID, IsPrinthandler, false, out m);
        }

        /// <summary>
        /// Get all instances of the specified category
        /// </summary>
        /// <param name="ModuleCategory"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<int> GetInstanceIDsOfCategory(int ModuleCategory)
        {
            // Distinct instance ids of entries in any state.
            return InstanceIDs(r => r.m_ModuleCategory == ModuleCategory);
        }

        /// <summary>
        /// Get instanceIDs of all connected modules
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<int> GetInstanceIDs()
        {
            return InstanceIDs(r => true);
        }


        /// <summary>
        /// Converts instances identified by one manufacturer identifier to connected module ids
        /// </summary>
        /// <param name="ManufacturerID"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<int> ManufacturerIDToInstanceIDs(int ManufacturerID)
        {
            // Compares the upper 16 bits of the module id, taken in the RunningModule constructor.
            return InstanceIDs(r => r.m_ManufacturerID == ManufacturerID);
        }


        /// <summary>
        /// Converts instances identified by one module identifier to connected instance ids
        /// </summary>
        /// <param name="moduleID"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int ModuleIDToInstanceID(int moduleID)
        {
            // First entry with this module id in any state; 0 when none.
            RunningModule rm = Find(r => r.m_ModuleId == moduleID);
            return rm == null ? 0 : rm.m_InstanceID;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DumpTable()
        {
        }
    }
}
