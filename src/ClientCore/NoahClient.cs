/*
 * Exposes a remotable client API whose methods mostly forward to a shared ClientRoot, obtained
 * from NoahClientSingleton when Initialize2 runs, while registration and settings calls go to
 * static RegistryBrowser methods and a few go straight to Global objects. Initialize or
 * Initialize2 must run first, since they assign m_Root and hand out the instance ID the other
 * methods take. Helper applications are started on demand: GetConnection launches one and waits on
 * an AutoResetEvent stored per NoahAppType until Initialize2 for that type signals it. Console
 * requests are queued per connection instance ID in static state and drained by
 * NoahConsoleActionRetrieve.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Messaging;
using System.Security.AccessControl;
using System.Security.Principal;
using System.ServiceProcess;

using log4net;
using log4net.Config;
using log4net.Core;
using log4net.Appender;
using log4net.Layout;
using log4net.Filter;
using log4net.Repository.Hierarchy;

using Microsoft.Win32;

using PRIVEVEX.Noah.CommonUtil;
using Privevex.Utility;
using Privevex.Noah.ClientIF;

namespace Privevex.Noah.ClientCore
{
    /// <summary>
    /// Derives from MarshalByRefObject, so remoting callers in another application domain or
    /// process get a proxy to this object rather than a copy. Static fields are shared by every
    /// instance in the process, while m_Root, m_Singleton and m_WinSesID belong to one instance and
    /// are only assigned by Initialize2.
    /// </summary>
    public class NoahClient : MarshalByRefObject, INoahClient, IClientCore, ISettings
	{
        private static bool NoahDataLogged = false;

        /// <summary>
        /// Counter shared by all NoahClient objects in the process. Initialize2 bumps it with
        /// Interlocked.Increment, so concurrent initializations still receive distinct IDs, and the
        /// first ID issued is 1.
        /// </summary>
        private static int m_InstanceCount = 0;
        /// <summary>
        /// Null until Initialize2 runs. Most methods dereference it directly and so throw
        /// NullReferenceException if called earlier; IsNoahAlive, ConnectionState and
        /// CheckServerAvailabilityNoConnectCall test for null instead.
        /// </summary>
        private ClientRoot m_Root = null;

        /// <summary>
        /// Set in Initialize2 from NoahClientSingleton.Instance, the same object that supplies
        /// m_Root.
        /// </summary>
        private NoahClientSingleton m_Singleton = null;

        // syncronization lock to protect accessing Indirections in selected critical regions
        private static volatile object AccessingPatientManager = false;
        // syncronization lock to protect regions where it is checked if Modulemangers are not started
        private static object ModuleConnecting = false;


        /// <summary>
        /// Shared wake-up signal for GetUserIDFromUserManager. It is created lazily there and is
        /// set by SetUser after a successful user change and by UserManagerProcessExited when a
        /// launched user manager ends; either one ends the wait in WaitResetEvent.
        /// </summary>
        private static AutoResetEvent UserManStopEvent = null;
        private static AutoResetEvent PatientManStopEvent = null;

        /// <summary>
        /// Serializes GetConnection as a whole, including the launch and the wait, so only one
        /// thread at a time starts a helper application and owns the per-type entry in
        /// m_ConnectEvents.
        /// </summary>
        private static object GetConnectionLock = new object();
        /// <summary>
        /// Held by SetCurrentUserEx around the user change and the signal, and by
        /// GetUserIDFromUserManager around resetting the event and reading the user ID. A change
        /// therefore lands either before the read, which then sees the new ID, or after the reset,
        /// whose signal then ends the wait; it cannot slip in between and be lost.
        /// </summary>
        private static object SetUserLock = new object();
        /// <summary>
        /// Windows session ID taken from Initialize2; StartManager passes it to
        /// WinAPICall.LaunchApplication when starting a helper application. It stays 0 until
        /// initialization.
        /// </summary>
        private uint m_WinSesID = 0;
        /// <summary>
        /// The cast to the log4net hierarchy Logger throws InvalidCastException when the object is
        /// constructed if the repository behind the NOAHENGINE logger does not use that logger
        /// type.
        /// </summary>
        private log4net.Repository.Hierarchy.Logger RootLogger = (log4net.Repository.Hierarchy.Logger)
                                                                LogManager.GetLogger("NOAHENGINE").Logger;
        /// <summary>
        /// Guards m_ConnectEvents, which GetConnection adds to and removes from while Initialize2,
        /// running for another client, reads it to signal the waiter.
        /// </summary>
        private static object ConnectEventLock = new object();
        /// <summary>
        /// Holds at most one pending connect event per NoahAppType, keyed by type rather than by
        /// instance. GetConnection adds the entry before launching and removes it after the wait,
        /// whether the wait succeeded or not.
        /// </summary>
        private static Dictionary<NoahAppType, AutoResetEvent> m_ConnectEvents = new Dictionary<NoahAppType, AutoResetEvent>();
        /// <summary>
        /// FIFO queues of console requests, keyed by the instance ID of the console connection they
        /// are meant for. The dictionary object itself serves as the lock; QueueConsoleReq enqueues
        /// and NoahConsoleActionRetrieve dequeues one entry per call.
        /// </summary>
        private static Dictionary<Int32, Queue<NoahConsoleReq>> m_ConsoleReqs = new Dictionary<Int32, Queue<NoahConsoleReq>>();
        private static int UserManagerInstanceID = -1;
        /// <summary>
        /// Prefix for global client settings: a Key of "Lang" is stored under
        /// "/NOAH/Sections/2.0/GlobalClientSettings/Lang", the key being appended exactly as given.
        /// </summary>
        private const string GlobalClientSettingsKey = "/NOAH/Sections/2.0/GlobalClientSettings/";
        /// <summary>
        /// Windows service name used with ServiceController by StopNoahServerService and
        /// StartNoahServerService.
        /// </summary>
        private const string NoahServerServiceName = "NoahServer";

        /// <summary>
        /// Does no setup; root-backed calls cannot work until Initialize or Initialize2 assigns
        /// m_Root.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public NoahClient()
        {

        }

        /// <summary>
        /// Has the EventHandler signature so it can be attached to a change notification; it
        /// rereads the client configuration through the static RegistryBrowser.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void NoahClientConfigurationChanged(object sender, EventArgs e)
        {
            RegistryBrowser.ReadConfiguration();
		}

		/// <summary>
		/// Ignores InstanceID and returns the module list from the shared root, so every client
		/// using the same root sees the same list. The other list getters down to GetModuleAliases
		/// follow the same pattern.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public List<IModule> GetModules(Int32 InstanceID)
		{
		    return m_Root.GetModules();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public List<IManufacture> GetManufatures(Int32 InstanceID)
		{
		    return m_Root.GetManufactures();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public List<IActionCategory> GetActionCategories(Int32 InstanceID)
		{
		    return m_Root.GetActionCategories();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public List<IModuleCategory> GetModuleCategories(Int32 InstanceID)
		{
		    return m_Root.GetModuleCategories();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public List<IActionConverter> GetActionConverters(Int32 InstanceID)
		{
		    return m_Root.GetActionConverters();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public List<IDataType> GetDataTypes(Int32 InstanceID)
		{
		    return m_Root.GetDataTypes();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public List<IProtocol> GetProtocols(Int32 InstanceID)
		{
		    return m_Root.GetProtocols();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public List<IModuleAlias> GetModuleAliases(Int32 InstanceID)
		{
		    return m_Root.GetModuleAliases();
		}




		/// <summary>
		/// Reads the root's current patient property without using InstanceID, so the answer is the
		/// same for every instance sharing that root.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public IPatient CurrentPatient(Int32 InstanceID)
		{
		    return m_Root.CurrentPatient;
		}

		/// <summary>
		/// Runs the patient switch inside a write lock taken for this instance. The caller's handle
		/// is passed into EnterWriteLock and the handle it returns is written back to the same
		/// variable, so the root call and ExitWriteLock both use it. The finally block releases the
		/// lock even when the root call throws.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private SwitchPatientRes SetCurrentPatient2(Int32 InstanceID, Int32 PatientID, ref Int32 WriteLockHandle, out Int32
		                                            LockedByUserID)
		{
		    Lock.dl.EnterWriteLock(InstanceID, "SetCurrentPatient", out WriteLockHandle, WriteLockHandle);
		    try
		    {
		        return m_Root.SetCurrentPatient(InstanceID, PatientID, ref WriteLockHandle, out LockedByUserID);
		    }
		    finally
		    {
		        Lock.dl.ExitWriteLock(InstanceID, "SetCurrentPatient", WriteLockHandle);
		    }
		}

		/// <summary>
		/// Public entry that starts with a handle of -1 and lets SetCurrentPatient2 take and
		/// release the write lock around the switch.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public SwitchPatientRes SetCurrentPatient(Int32 InstanceID, Int32 PatientID, out Int32 LockedByUserID)
		{
		    int WriteLockHandle = -1;
		    return SetCurrentPatient2(InstanceID, PatientID, ref WriteLockHandle, out LockedByUserID);
		}

        /// <summary>
        /// If no console connection exists, the console app is launched; if one exists, a
        /// BringToFront request is queued for it instead. A console that was already connected
        /// always gives true.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool StartNoahGUI(Int32 InstanceID)
        {
            return StartManager(InstanceID, NoahAppType.NoahConsole, null, null, NoahConsoleAction.BringToFront);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ModulesCanSetPatient(Int32 InstanceID, bool Enable)
        {
            m_Root.ModulesCanSetPatient(InstanceID, Enable);
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public SwitchPatientRes SetPatientIDByInfo(Int32 InstanceID, Int32[] PatientIDs, out Int32 PatientID,
		                                           out Int32 LockedByUserID)
		{
		    return SetPatientIDByInfo2(InstanceID, PatientIDs, out PatientID, out LockedByUserID);
		}

		/// <summary>
		/// Accepts exactly one candidate ID. A null array, an empty array or more than one ID gives
		/// PatientID 0 and IllegalPatientID without touching the lock or the root; {42} switches to
		/// patient 42 through SetCurrentPatient. A single ID of 0 is rejected as IllegalPatientID
		/// too.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private SwitchPatientRes SetPatientIDByInfo2(Int32 InstanceID, Int32[] PatientIDs, out Int32 PatientID, out Int32
		                                             LockedByUserID)
		{
		    PatientID = PatientIDs != null && PatientIDs.Length == 1 ? PatientIDs[0] : 0;
		    LockedByUserID = 0;
		    return PatientID == 0 ? SwitchPatientRes.IllegalPatientID : SetCurrentPatient(InstanceID, PatientID, out LockedByUserID);
		}

		/// <summary>
		/// resultString is a ref argument, so whatever text the root's validator leaves in it goes
		/// back to the caller along with the Boolean result.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool ValidateXMLFormatAction(Int32 InstanceID, Byte[] data, Int16 dataType, Int16 dataFmt, ref String
		                                    resultString)
		{
		    return m_Root.ValidateXMLFormatAction(InstanceID, data, dataType, dataFmt, ref resultString);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Boolean ValidateXMLAudiogramFormat(Int32 InstanceID, Byte[] data, ref String resultString)
		{
		    return m_Root.ValidateXMLAudiogramFormat(InstanceID, data, ref resultString);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public int GetNumberOfConnectedNoahClients(Int32 InstanceID)
		{
		    return m_Root.GetNumberOfConnectedNoahClients(InstanceID);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool GetPatientIDsByInfo(Int32 InstanceID, Object PatientInfo, out Int32[] PatientIDs)
        {
            return GetPatientIDsByInfo2(InstanceID, PatientInfo, out PatientIDs);
        }

        /// <summary>
        /// Casts PatientInfo to IPatient, so an object of another type throws InvalidCastException
        /// and null throws NullReferenceException at the first name call. The patient's names and
        /// birth date feed QueryPatient, the matches are converted to IDs, and true means at least
        /// one match; an empty result list yields an empty array, not null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool GetPatientIDsByInfo2(Int32 InstanceID, Object PatientInfo, out Int32[] PatientIDs)
        {
            IPatient p = (IPatient)PatientInfo;
            PatientIDs = m_Root.QueryPatient(InstanceID, p.FirstName(InstanceID), p.MiddleName(InstanceID), p.LastName(InstanceID),
                                             p.BirthDate(InstanceID)).ConvertAll(q => q.PatientID(InstanceID)).ToArray();
            return PatientIDs.Length > 0;
        }

        /// <summary>
        /// Plain lock through the root; unlike LockPatientForDelete, it does not check the caller's
        /// application type.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool LockPatient(Int32 InstanceID, Int32 PatientID, out int LockedByUserID)
        {
            return m_Root.LockPatient(InstanceID, PatientID, out LockedByUserID);
        }

		/// <summary>
		/// Only connections whose type is PatientManager or NoahConsole may take a delete lock.
		/// LockedByUserID is set to 0 first because the &amp;&amp; stops before the root call when
		/// the type check fails, which would otherwise leave the out value unassigned; the caller
		/// then gets false with 0. The root call receives true as its extra flag.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool LockPatientForDelete(Int32 InstanceID, Int32 PatientID, out Int32 LockedByUserID)
		{
			LockedByUserID = 0;
			return AppAllowPatientDeleteLock(m_Root.FindConnection(InstanceID).ConnectType(InstanceID))
			       && m_Root.LockPatient(InstanceID, PatientID, true, out LockedByUserID);
		}

		/// <summary>
		/// Tries each patient in turn and collects failures as (PatientID, LockedByUserID) pairs,
		/// so an empty list means every lock was taken. Locks already obtained are kept when a
		/// later one fails. For IDs {4, 9} where 9 is held by user 3, the result is [(9, 3)]; a
		/// refused application type yields (ID, 0) for every ID. A null array throws
		/// NullReferenceException in the loop.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public List<Tuple<Int32, Int32>> LockPatientsForDelete(Int32 InstanceID, Int32[] PatientIDs)
        {
		    var NotLocked = new List<Tuple<Int32, Int32>>();
		    foreach (Int32 PatientID in PatientIDs)
		    {
		        Int32 LockedByUserID;
		        if (!LockPatientForDelete(InstanceID, PatientID, out LockedByUserID))
		            NotLocked.Add(Tuple.Create(PatientID, LockedByUserID));
		    }
		    return NotLocked;
		}

		/// <summary>
		/// Application types allowed to take delete locks; any other NoahAppType, UserManager
		/// included, makes LockPatientForDelete return false.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private bool AppAllowPatientDeleteLock(NoahAppType appType)
		{
			return appType == NoahAppType.PatientManager || appType == NoahAppType.NoahConsole;
	    }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool UnlockPatient(Int32 InstanceID, Int32 PatientID)
		{
		    return m_Root.UnlockPatient(InstanceID, PatientID);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Int32[] UnlockPatients(Int32 InstanceID, Int32[] PatientIDs)
		{
		    return m_Root.UnlockPatients(InstanceID, PatientIDs);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void DumpPatientLocks(Int32 InstanceID)
		{
		    m_Root.DumpPatientLocks(InstanceID);
		}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void NetPerf(Int32 InstanceID, int PacketSize, Double Threshold, out Int64 ElapsedTicks, out
                            Int64 FrequencyTicks)
        {
            m_Root.NetPerf(InstanceID, PacketSize, Threshold, out ElapsedTicks, out FrequencyTicks);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetNetPerfThreshold(Int32 InstanceID, int ThresholdMilliSecs)
        {
            m_Root.SetNetPerfThreshold(InstanceID, ThresholdMilliSecs);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int GetNetPerfThreshold(Int32 InstanceID)
        {
            return m_Root.GetNetPerfThreshold(InstanceID);
        }

		/// <summary>
		/// Reads the root's current user without consulting the user manager; GetSetCurrentUser is
		/// the variant that waits for a login when none is set.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IUser CurrentUser(Int32 InstanceID)
		{
			return m_Root.CurrentUser;
        }
        /// <summary>
        /// Can block: when no user is set, GetUserIDFromUserManager may launch the user manager and
        /// wait for a login or for that application to end. Returns the root's current user on
        /// success and null when no user ID was obtained; the ID itself is discarded here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IUser GetSetCurrentUser(Int32 InstanceID)
        {
            int UserID;
            return GetUserIDFromUserManager(InstanceID, out UserID) ? m_Root.CurrentUser : null;
        }

		/// <summary>
		/// Under SetUserLock the root performs the change, and only on success is SetUser called,
		/// which signals UserManStopEvent and wakes a caller of GetUserIDFromUserManager. A failed
		/// change returns false without signalling, so such a waiter keeps waiting.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool SetCurrentUserEx(Int32 InstanceID, Int32 userID, bool LogOffOnThisDevice)
		{
		    lock (SetUserLock)
		    {
		        if (!m_Root.SetCurrentUser(InstanceID, userID, LogOffOnThisDevice))
		            return false;
		        SetUser(InstanceID);
		        return true;
		    }
		}

		/// <summary>
		/// Logs in the given user while leaving LogOffOnThisDevice false.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool SetCurrentUser(Int32 InstanceID, Int32 userID)
		{
		    return SetCurrentUserEx(InstanceID, userID, false);
		}

		/// <summary>
		/// Logs off by setting user ID 0, the value GetUserIDFromUserManager treats as no user. A
		/// successful logoff still signals UserManStopEvent, so a waiter wakes and rereads
		/// ClientRoot.CurrentUserID.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool LogoffCurrentUser(Int32 InstanceID, bool LogOffOnThisDevice)
		{
		    return SetCurrentUserEx(InstanceID, 0, LogOffOnThisDevice);
		}

		/// <summary>
		/// Leaves the ref argument unchanged and does nothing else; HandleNoahEngineDataObject
		/// below behaves the same way.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void HandleNoahDataObjectWrapper(Int32 InstanceID, ref Object noahDataObjectWrapper)
		{
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void HandleNoahEngineDataObject(Int32 InstanceID, ref object noahEngineDataObject)
		{
		}

		/// <summary>
		/// The call context is a single property on the root, not stored per InstanceID, so
		/// instances sharing that root see each other's value.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Object NoahCallContext(Int32 InstanceID)
        {
            return m_Root.NoahCallContext;
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetNoahCallContext(Int32 InstanceID, Object o)
        {
            m_Root.NoahCallContext = o;
        }

		/// <summary>
		/// Accepts the string and does nothing with it; SendNotification below likewise ignores its
		/// arguments.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void PutStaticCallContext(Int32 InstanceID, String CallContext)
		{
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SendNotification(Int32 InstanceID, Object Notification)
        {
        }

        /// <summary>
        /// Returns false before Initialize2 has assigned m_Root instead of throwing, so callers can
        /// probe an uninitialized client.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Boolean IsNoahAlive(Int32 InstanceID)
        {
            return m_Root != null && m_Root.IsNoahAlive(InstanceID);
        }

		/// <summary>
		/// The three identification methods here pass patient, manufacturer and identification
		/// string to matching root methods; note that GetPatientFromIdentification takes the
		/// identification before the manufacturer ID.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void PutPatientIdentification(Int32 InstanceID, Int32 PatientID, Int32 manufactureID, String
		                                     identification)
		{
		    m_Root.PutPatientIdentification(InstanceID, PatientID, manufactureID, identification);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void GetPatientFromIdentification(Int32 InstanceID, String identification, Int32 manufactureID, out Int32[]
		                                         PatientIDs)
		{
		    m_Root.GetPatientFromIdentification(InstanceID, identification, manufactureID, out PatientIDs);
		}

		/// <summary>
		/// Both setup queries forward the NoahDataObjects flag unchanged; GetPatientsSetup adds a
		/// patient ID, while GetPatientSetupForCompanyModules takes only the module ID.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public PatientSetup[] GetPatientSetupForCompanyModules(Int32 InstanceID, Int32 moduleId, Boolean NoahDataObjects)
		{
		    return m_Root.GetPatientSetupForCompanyModules(InstanceID, moduleId, NoahDataObjects);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public PatientSetup[] GetPatientsSetup(Int32 InstanceID, Int32 patientId, Int32 moduleId, Boolean NoahDataObjects)
		{
		    return m_Root.GetPatientsSetup(InstanceID, patientId, moduleId, NoahDataObjects);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void DeletePatientIdentification(Int32 InstanceID, Int32 PatientID, Int32 manufactureID, String
		                                        identification)
		{
		    m_Root.DeletePatientIdentification(InstanceID, PatientID, manufactureID, identification);
		}

		/// <summary>
		/// Returns the root's server location without using InstanceID;
		/// GetNoahClientDataNoConnectCall reads the same property from Global.g_Root.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public String ServerLocation(Int32 InstanceID)
        {
            return m_Root.NOAHServerLocation;
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Boolean ConnectedToLocalHost(Int32 InstanceID)
        {
            return m_Root.ConnectedToLocalHost(InstanceID);
        }

		/// <summary>
		/// Reports Disconnected before Initialize2 rather than throwing; afterwards it returns the
		/// root's state, shared by instances using that root.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ServerConnectionState ConnectionState(Int32 InstanceID)
        {
            return m_Root == null ? ServerConnectionState.Disconnected : m_Root.ServerConnectionState;
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void GetPreference(Int32 InstanceID, Int32 preferenceID, out Byte[] preference)
		{
		    m_Root.GetPreference(InstanceID, preferenceID, out preference);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void SetPreference(Int32 InstanceID, Int32 preferenceID, Byte[] preference, Boolean allowUpdate)
		{
		    m_Root.SetPreference(InstanceID, preferenceID, preference, allowUpdate);
		}

		/// <summary>
		/// Ignores both arguments and returns null.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Object DataAccessNoLogin(Int32 InstanceID, Object obj)
		{
		    return null;
		}

		/// <summary>
		/// Makes sure a manager of the given type is connected, launching it with an /AppToConnect
		/// argument when needed; for NoahConsole the extra argument is "/AppToConnect:NoahConsole",
		/// the enum member's name. True means a connection exists when GetConnection returns; the
		/// event it creates is not used further here.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private bool ReqManagerToConnect(Int32 InstanceID, NoahAppType AppType)
		{
		    AutoResetEvent resetEvent = null;
		    return GetConnection(InstanceID, AppType, false, ref resetEvent, "/AppToConnect:" + ToAppToConnectType(InstanceID, AppType)) != null;
		}

		/// <summary>
		/// Maps the three manager types onto the command-line enum; any other NoahAppType falls
		/// back to that enum's zero value.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private CmdLineBusinessAPI.AppToConnectType ToAppToConnectType(Int32 InstanceID, NoahAppType nat)
		{
		    if (nat == NoahAppType.NoahConsole)
		        return CmdLineBusinessAPI.AppToConnectType.NoahConsole;
		    if (nat == NoahAppType.UserManager)
		        return CmdLineBusinessAPI.AppToConnectType.UserManager;
		    if (nat == NoahAppType.PatientManager)
		        return CmdLineBusinessAPI.AppToConnectType.PatientManager;
		    return default(CmdLineBusinessAPI.AppToConnectType);
		}

		/// <summary>
		/// Finds the first installed app whose preferred type matches and returns false if there is
		/// none. If its executable is already running, it returns true without launching and
		/// ProcessID stays -1. Otherwise arguments are appended in a fixed order: CmdLineArgs "-x",
		/// ModuleID 12, StartMinimized true and CmdLineArgsEx "/AppToConnect:UserManager" give "-x
		/// /ModuleID:12 /Minimized /AppToConnect:UserManager". Trim removes the leading space left
		/// when CmdLineArgs is empty.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private bool StartManager(Int32 InstanceID, NoahAppType AppType, Int32? ModuleID, Boolean? StartMinimized, String
		                          CmdLineArgsEx, out Int32 ProcessID)
		{
		    ProcessID = -1;
		    INoahApp app = RegistryBrowser.GetInstalledNoahApps().Find(a => a.PreferredAppType(InstanceID) == AppType);
		    if (app == null)
		        return false;
		    if (WinAPICall.IsProcessRunning(app.ExePath(InstanceID)))
		        return true;
		    String args = app.CmdLineArgs(InstanceID);
		    if (ModuleID.HasValue)
		        args += " /ModuleID:" + ModuleID;
		    // A null StartMinimized compares unequal to true, so both null and false leave the
		    // switch out.
		    if (StartMinimized == true)
		        args += " /Minimized";
		    if (CmdLineArgsEx != null)
		        args += " " + CmdLineArgsEx;
		    return WinAPICall.LaunchApplication(InstanceID, app.ExePath(InstanceID), args.Trim(), app.ExeStartIn(InstanceID), m_WinSesID, out ProcessID);
		}

		/// <summary>
		/// When no connection of this type exists, it launches the app and discards the process ID;
		/// otherwise it forwards the action to the running app and returns true without waiting for
		/// any response.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private bool StartManager(Int32 InstanceID, NoahAppType AppType, Int32? ModuleID, Boolean? StartMinimized,
		                          NoahConsoleAction action)
		{
		    Int32 ProcessID;
		    if (m_Root.FindConnection(InstanceID, AppType) == null)
		        return StartManager(InstanceID, AppType, ModuleID, StartMinimized, null, out ProcessID);
		    RequestApplicationToReadMsg(InstanceID, AppType, StartMinimized, action);
		    return true;
		}

		/// <summary>
		/// Polls the event once a second and returns true as soon as it is signalled. Between polls
		/// it gives up with false if the launched process (ProcessID &gt; 0) has exited or, with no
		/// process ID, if no connection of AppType exists. GetProcessById throws ArgumentException
		/// once the process is gone, which also ends the wait with false. There is no overall
		/// timeout: the wait lasts as long as the process or connection stays alive.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private bool WaitResetEvent(Int32 InstanceID, ref AutoResetEvent resetEvent, NoahAppType AppType, Int32
		                            ProcessID)
		{
		    while (!resetEvent.WaitOne(1000))
		    {
		        try
		        {
		            // When StartManager found the app already running, ProcessID is -1 and
		            // GetConnection had just found no connection, so unless the event fires or a
		            // connection appears within the first second, the wait ends with false.
		            if (ProcessID > 0 ? System.Diagnostics.Process.GetProcessById(ProcessID).HasExited : m_Root.FindConnection(InstanceID, AppType) == null)
		                return false;
		        }
		        catch (ArgumentException)
		        {
		            return false;
		        }
		    }
		    return true;
		}

		/// <summary>
		/// Exited handler attached by StartUserManager; it sets UserManStopEvent so a waiting
		/// GetUserIDFromUserManager wakes at once instead of noticing the exit on its next
		/// one-second poll.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void UserManagerProcessExited(Object sender, EventArgs e)
		{
		    UserManStopEvent.Set();
		}

		/// <summary>
		/// Launches the user manager with "/AppToConnect:UserManager" and returns false unless a
		/// new process was started; an executable that is already running leaves ProcessID at -1
		/// and also gives false. EnableRaisingEvents must be true for Exited to fire. If the
		/// process has already ended, the ArgumentException from GetProcessById is swallowed, true
		/// is still returned, and WaitResetEvent then fails on its own lookup.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private bool StartUserManager(Int32 InstanceID, out Int32 ProcessID)
		{
		    if (!StartManager(InstanceID, NoahAppType.UserManager, null, null, "/AppToConnect:" + ToAppToConnectType(InstanceID, NoahAppType.UserManager),
		                      out ProcessID) || ProcessID <= 0)
		        return false;
		    try
		    {
		        System.Diagnostics.Process p = System.Diagnostics.Process.GetProcessById(ProcessID);
		        p.EnableRaisingEvents = true;
		        p.Exited += UserManagerProcessExited;
		    }
		    catch (ArgumentException)
		    {
		    }
		    return true;
		}

		/// <summary>
		/// Returns an existing connection of this type at once. With ExpectManagerToRun true it
		/// never launches and returns the lookup result, which may be null. Otherwise it stores a
		/// fresh event for the type, launches, waits and looks the connection up again. The event
		/// entry is removed whether or not this succeeded, null comes back when the launch or the
		/// wait failed, and the new event is also handed back through resetEvent.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private IConnection GetConnection(Int32 InstanceID, NoahAppType AppType, bool ExpectManagerToRun, ref
		                                  AutoResetEvent resetEvent, String CmdLineArgsEx)
		{
		    lock (GetConnectionLock)
		    {
		        IConnection c = m_Root.FindConnection(InstanceID, AppType);
		        if (c != null || ExpectManagerToRun)
		            return c;
		        // Registered before StartManager: were it added after the launch, a client
		        // initializing quickly could check m_ConnectEvents, find nothing and leave the
		        // waiter blocked for as long as the process lives.
		        lock (ConnectEventLock)
		            m_ConnectEvents[AppType] = resetEvent = new AutoResetEvent(false);
		        Int32 ProcessID;
		        if (StartManager(InstanceID, AppType, null, null, CmdLineArgsEx, out ProcessID) && WaitResetEvent(InstanceID, ref resetEvent, AppType, ProcessID))
		            c = m_Root.FindConnection(InstanceID, AppType);
		        lock (ConnectEventLock)
		            m_ConnectEvents.Remove(AppType);
		        return c;
		    }
		}

		/// <summary>
		/// With no connection it goes through StartManager with action None, which launches the app
		/// if there is still no connection. With a connection it fires NoahConsoleActionRequest to
		/// that connection's instance only, with every numeric field 0 and no description.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void RequestApplicationToReadMsg(Int32 InstanceID, NoahAppType AppType, Boolean? StartMinimized)
		{
		    IConnection c = m_Root.FindConnection(InstanceID, AppType);
		    if (c == null)
		        StartManager(InstanceID, AppType, null, StartMinimized, NoahConsoleAction.None);
		    else
		        m_Root.FireEventToSpecificInstance(c.InstanceID(InstanceID), new NCEventArgs(NCEventType.NoahConsoleActionRequest, 0, 0, 0, 0, 0, 0, null));
		}

		/// <summary>
		/// A missing connection or action None leaves nothing to queue, so it only notifies or
		/// launches. Otherwise it queues a request with icon None, no text and timeout -1 for that
		/// connection and lets QueueConsoleReq notify; that notification goes to the NoahConsole
		/// connection whatever AppType was given here.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void RequestApplicationToReadMsg(Int32 InstanceID, NoahAppType AppType, Boolean? StartMinimized,
		                                 NoahConsoleAction action)
		{
		    IConnection c = m_Root.FindConnection(InstanceID, AppType);
		    if (c == null || action == NoahConsoleAction.None)
		        RequestApplicationToReadMsg(InstanceID, AppType, StartMinimized);
		    else
		        QueueConsoleReq(InstanceID, c, new NoahConsoleReq(InstanceID, action, NoahConsoleActionIcon.None, null, -1));
		}

		/// <summary>
		/// Drops the request silently when Console is null. The queue for the connection's instance
		/// ID is created on first use. The notification runs after the lock is released, so
		/// m_ConsoleReqs is not held while an event is fired or an application launched.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void QueueConsoleReq(Int32 InstanceID, IConnection Console, NoahConsoleReq Req)
		{
		    if (Console == null)
		        return;
		    lock (m_ConsoleReqs)
		    {
		        Queue<NoahConsoleReq> q;
		        if (!m_ConsoleReqs.TryGetValue(Console.InstanceID(InstanceID), out q))
		            m_ConsoleReqs[Console.InstanceID(InstanceID)] = q = new Queue<NoahConsoleReq>();
		        q.Enqueue(Req);
		    }
		    RequestApplicationToReadMsg(InstanceID, NoahAppType.NoahConsole, null);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal void SetUserRefreshingESToken(Int32 InstanceID)
		{
		}

		/// <summary>
		/// Signals UserManStopEvent only if GetUserIDFromUserManager has created it; before the
		/// first such call there is no waiter to wake and nothing happens.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal void SetUser(Int32 InstanceID)
		{
		    if (UserManStopEvent != null)
		        UserManStopEvent.Set();
		}

		/// <summary>
		/// The order matters: the instance ID is taken first, then the root is obtained from the
		/// singleton and initialized with it, ServerName falling back to RegistryBrowser.ServerName
		/// when null. An event handler is added only if one was given. The pending connect event
		/// for ConnectType is set last, after root initialization, so the GetConnection it wakes
		/// looks the connection up against the initialized root.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void Initialize2(NCEventDelegate EventFct, String ServerName, int? ServerTCPPort, NoahAppType
		                        ConnectType, Object CallbackFct, UInt32 WinSesID, String WinUserName, String FullAppPath,
		                        String BPIToken, String IdPServerName, int IdPPortNo, out Int32 InstanceID)
		{
		    // Every call takes a new ID, even on the same object: a second Initialize2 on one
		    // instance replaces m_WinSesID and m_Root and returns the next number.
		    InstanceID = Interlocked.Increment(ref m_InstanceCount);
		    m_WinSesID = WinSesID;
		    m_Singleton = NoahClientSingleton.Instance;
		    m_Root = m_Singleton.GetClientRoot(this);
		    m_Root.Initialize(InstanceID, ServerName ?? RegistryBrowser.ServerName, ServerTCPPort, ConnectType, CallbackFct, WinSesID,
		                      WinUserName, FullAppPath, BPIToken, IdPServerName, IdPPortNo);
		    if (EventFct != null)
		        m_Root.AddEventHandler(InstanceID, EventFct);
		    AutoResetEvent resetEvent;
		    lock (ConnectEventLock)
		        if (m_ConnectEvents.TryGetValue(ConnectType, out resetEvent))
		            resetEvent.Set();
		}

		/// <summary>
		/// Public entry with the same parameters; all the work is done in Initialize2.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void Initialize(NCEventDelegate EventFct, String ServerName, int? ServerTCPPort, NoahAppType
		                       ConnectType, Object CallbackFct, UInt32 WinSesID, String WinUserName, String FullAppPath, String
		                       BPIToken, String IdPServerName, int IdPPortNo, out Int32 InstanceID)
		{
		    Initialize2(EventFct, ServerName, ServerTCPPort, ConnectType, CallbackFct, WinSesID, WinUserName, FullAppPath, BPIToken,
		                IdPServerName, IdPPortNo, out InstanceID);
		}

		/// <summary>
		/// Removes every handler for the instance by passing null as the delegate, then
		/// uninitializes the instance; the event thread reported by the root is handed back but not
		/// waited for.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void Uninitialize2(Int32 InstanceID, out Thread EventThread)
		{
		    m_Root.RemoveEventHandler(InstanceID, null, out EventThread);
		    m_Root.UnInitialize(InstanceID);
		}

		/// <summary>
		/// Discards the event thread, unlike NCEventRemoveInstance, which joins it for up to five
		/// seconds.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void Uninitialize(Int32 InstanceID)
		{
		    Thread EventThread;
		    Uninitialize2(InstanceID, out EventThread);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public List<IAction> GetActionCollection(Int32 InstanceID, Int32 moduleID)
		{
		    return m_Root.GetActionCollection(InstanceID, moduleID);
		}

		/// <summary>
		/// Ignores InstanceID: the language directory comes from the root alone, whereas
		/// GetLanguageID and the region methods pass the instance through.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public System.String GetLanguageFilesDir(Int32 InstanceID)
		{
		    return m_Root.GetLanguageFilesDir();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Int32 GetLanguageID(Int32 InstanceID)
		{
		    return m_Root.GetLanguageID(InstanceID);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void ChangeLanguageID(Int32 InstanceID, Int32 languageID)
		{
		    m_Root.ChangeLanguageID(InstanceID, languageID);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Int32 GetRegionID(Int32 InstanceID)
		{
		    return m_Root.GetRegionID(InstanceID);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void ChangeRegionID(Int32 InstanceID, Int32 regionID)
		{
		    m_Root.ChangeRegionID(InstanceID, regionID);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public ISession GetCurrentSession(Int32 InstanceID)
		{
		    return m_Root.GetCurrentSession(InstanceID);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public ISession GetLatestSession(Int32 InstanceID)
		{
		    return m_Root.GetLatestSession(InstanceID);
		}

		/// <summary>
		/// Unlike QueryPatient, whose names run first, middle, last, this signature takes first,
		/// last, middle, and the arguments reach the root in that same order; the root's Int32
		/// result is returned unchanged.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Int32 PutPatient(Int32 InstanceID, Int32 PatientID, String PatientNo, String createdBy, String
		                        firstName, String lastName, String middleName, String address1, String address2,
		                        String city, String province, String postalCode, String homeTelephone, String
		                        workTelephone, String physician, String referral, String insurance1, String insurance2,
		                        Int16 gender, DateTime birthDate)
		{
		    return m_Root.PutPatient(InstanceID, PatientID, PatientNo, createdBy, firstName, lastName, middleName, address1, address2,
		                             city, province, postalCode, homeTelephone, workTelephone, physician, referral, insurance1,
		                             insurance2, gender, birthDate);
		}

		/// <summary>
		/// Takes names in first, middle, last order plus a birth date; GetPatientIDsByInfo2 builds
		/// its query from an IPatient through this same root method.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public List<IPatient> QueryPatient(Int32 InstanceID, String firstName, String middleName, String lastName,
		                                   DateTime birthDate)
		{
		    return m_Root.QueryPatient(InstanceID, firstName, middleName, lastName, birthDate);
		}

        /// <summary>
        /// Ignores InstanceID; the version comes from the root without per-instance context.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public NoahVersion GetServerVersion(Int32 InstanceID)
		{
            return m_Root.GetServerVersion();
		}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DatabaseBlobs GetDatabaseBlobs(Int32 InstanceID)
          {
            return m_Root.GetDatabaseBlobs(InstanceID);
          }


		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public String GetDbAssemblyName(Int32 InstanceID)
		{
		    return m_Root.GetDatabaseAssemblyname(InstanceID);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public String GetServerMachineName(Int32 InstanceID)
		{
		    return m_Root.GetServerMachineName(InstanceID);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LicenseInfo GetLicenseInfo(Int32 InstanceID)
        {
		    return m_Root.GetLicenseInfo(InstanceID);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void PutNewStorage(Int32 InstanceID, String stgName)
		{
		    m_Root.PutNewStorage(InstanceID, stgName);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void GetNoahUser(Int32 InstanceID, Int32 userID, out IUser userEx)
		{
		    userEx = m_Root.GetUser(InstanceID, userID);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void GetNoahUserIDList(Int32 InstanceID, out Int32[] userIDList)
		{
		    userIDList = m_Root.GetUserIDList(InstanceID);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public IUser GetUser(Int32 InstanceID, String LoginName)
		{
		    return m_Root.GetUser(InstanceID, LoginName);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Boolean AddAction(Int32 InstanceID, String description, Int16 deviceType, Int16 dataFmtStd, Int16
		                         dataFmtExt, Int32 moduleID, Int16 dataTypeCode, Byte[] publicData, Byte[] privateData, IFastView
		                         fastView, Int32[] refActionIDs, bool hidden, DateTime actionGroup, Guid? actionGroupGUID, out Int32
		                         actionID, out Int32 sessionID)
		{
		    return m_Root.AddAction(InstanceID, description, deviceType, dataFmtStd, dataFmtExt, moduleID, dataTypeCode, publicData, privateData,
		                            fastView, refActionIDs, hidden, actionGroup, actionGroupGUID, out actionID, out sessionID);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Boolean AddActions(Int32 InstanceID, String[] descriptions, Int16[] deviceTypes, Int16[] dataFmtStds,
		                          Int16[] dataFmtExts, Int32[] moduleIDs, Int16[] dataTypeCodes, Byte[][] publicDatas,
		                          Byte[][] privateDatas, IFastView[] fastViews, Int32[][] refActionIDss, bool[] Hiddens,
		                          DateTime[] actionGroups, Guid?[] actionGroupGUIDs, out Int32[] actionIDs, out Int32 sessionID)
		{
		    return m_Root.AddActions(InstanceID, descriptions, deviceTypes, dataFmtStds, dataFmtExts, moduleIDs, dataTypeCodes, publicDatas,
		                             privateDatas, fastViews, refActionIDss, Hiddens, actionGroups, actionGroupGUIDs, out actionIDs, out sessionID);
		}

		/// <summary>
		/// Takes createDate first and places actionId and sessionId before hidden, actionGroup and
		/// actionGroupGUID; the root receives them in that same order, so a change to one signature
		/// has to match the other.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Boolean AddNonCurrentAction(Int32 InstanceID, DateTime createDate, String description, Int16 deviceType,
		                                   Int16 dataFmtStd, Int16 dataFmtExt, Int32 moduleID, Int16 dataTypeCode, Byte[]
		                                   publicData, Byte[] privateData, IFastView fastView, Int32[] refActionIds, out
		                                   Int32 actionId, out Int32 sessionId, bool hidden, DateTime actionGroup, Guid? actionGroupGUID)
		{
		    return m_Root.AddNonCurrentAction(InstanceID, createDate, description, deviceType, dataFmtStd, dataFmtExt, moduleID, dataTypeCode,
		                                      publicData, privateData, fastView, refActionIds, out actionId, out sessionId, hidden, actionGroup, actionGroupGUID);
		}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Int32 GetArchivedActionsCount(Int32 InstanceID, Int32 actionId, Boolean selectUnBoundActionArchive)
        {
            return m_Root.GetArchivedActionsCount(InstanceID, actionId, selectUnBoundActionArchive);
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public List<IAction> GetArchivedActions(Int32 InstanceID, Int32 actionId)
        {
		    return m_Root.GetArchivedActions(InstanceID, actionId);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Dictionary<Int32, List<IAction>> GetArchivedActionsForPatient(Int32 InstanceID)
		{
            return m_Root.GetArchivedActionsForPatient(InstanceID);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void DeleteArchivedActions(Int32 InstanceID, Int32 ActionID)
		{
            m_Root.DeleteArchivedActions(InstanceID, ActionID);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
       public List<IUnBoundAction> GetArchivedUnBoundActions(Int32 InstanceID, Int32 actionId)
		{
            return m_Root.GetArchivedUnBoundActions(InstanceID, actionId);
		}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AddUnBoundAction(Int32 InstanceID, String description, Int16 deviceType, Int16 dataFmtStd, Int16
                            dataFmtExt, Int32 moduleID, Int16 dataTypeCode, Byte[] publicData, Byte[] privateData,
                            Int32[] refActionIDs, bool hidden, DateTime actionGroup, Guid? actionGroupGUID, out Int32 actionID)
        {
            m_Root.AddUnBoundAction(InstanceID, description, deviceType, dataFmtStd, dataFmtExt, moduleID, dataTypeCode, publicData, privateData,
                                    refActionIDs, hidden, actionGroup, actionGroupGUID, out actionID);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IUnBoundAction GetUnBoundAction(Int32 InstanceID, Int32 actionID)
        {
            return m_Root.GetUnBoundAction(InstanceID, actionID);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void PurgeUnBoundAction(Int32 InstanceID, Int32 actionID, Int16 DataTypeCode)
        {
            m_Root.PurgeUnBoundAction(InstanceID, actionID, DataTypeCode);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<IUnBoundAction> GetUnBoundActions(Int32 InstanceID)
        {
            return m_Root.GetUnBoundActions(InstanceID);
        }

		/// <summary>
		/// Goes to the root's running-module table rather than the root itself, as do
		/// RevokeIMCRequest, ConnectModule, GetRunningModules, CloseModule and LegalToStartModule.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public NCRCode IMCRequest(Int32 InstanceID, int IMCServerID, int IMCPatientID, object IMCPatient)
        {
            return m_Root.m_RunningModules.IMCRequest(InstanceID, IMCServerID, IMCPatientID, IMCPatient);
        }
        
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void RevokeIMCRequest(Int32 InstanceID, Int32 moduleID)
        {
            m_Root.m_RunningModules.RevokeIMCRequest(InstanceID, moduleID);
        }

		/// <summary>
		/// The running-module table takes ModuleID before InstanceID, the reverse of this method's
		/// order. IMCClient and TableHandle are preset to null and -1, and the Connect call then
		/// assigns them as out arguments.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public NCRCode ConnectModule(Int32 InstanceID, Int32 ModuleID, Boolean PrintHandler, Boolean
		                             SwitchPatientWithoutDisconnect, out Object IMCClient, out Int32 TableHandle)
		{
		    IMCClient = null;
		    TableHandle = -1;
		    return m_Root.m_RunningModules.Connect(ModuleID, InstanceID, PrintHandler, SwitchPatientWithoutDisconnect, out IMCClient, out TableHandle);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public NCRCode DisconnectModule(Int32 InstanceID, Int32 TableHandle)
		{
		    return m_Root.DisconnectModule(InstanceID, TableHandle);
		}

		/// <summary>
		/// Chooses the event type: Installed false gives ModuleUninstalled; Installed true gives
		/// ModuleReinstalled when Reinstalled is set and ModuleInstalled otherwise. The module ID
		/// fills both the updated-ID slot and the module-ID slot, and the event goes through
		/// FireEvent rather than FireEventToSpecificInstance.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void GetModulesAndFireEvent(Int32 InstanceID, bool Installed, Int32 ModuleID, Boolean Reinstalled)
		{
		    NCEventType et = !Installed ? NCEventType.ModuleUninstalled : Reinstalled ? NCEventType.ModuleReinstalled : NCEventType.ModuleInstalled;
		    m_Root.FireEvent(InstanceID, new NCEventArgs(et, ModuleID, 0, 0, ModuleID, 0, 0, null));
		}

		/// <summary>
		/// The install event is fired whether or not registration succeeded, carrying the
		/// Reinstalled flag as RegistryBrowser reported it; ok is returned after the event.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool RegisterModule2(Int32 InstanceID, Int32 ManufactureID, Int32 ManufactorModuleID, String ModuleName,
		                            Int32 ModuleCategory, String CLSID, String ButtonDLLPath, String HelpPath, String
		                            PrintHandler, Boolean Show, List<IDataDescr> ActionMake, List<IDataDescr> ActionShow,
		                            List<IProtocol> Protocols, List<IManufacModulIds> SubSelect, List<IManufacModulIds>
		                            ModuleAlias, String IMCServer, String UninstallCmd)
		{
		    bool Reinstalled;
		    bool ok = RegistryBrowser.RegisterModule2(InstanceID, ManufactureID, ManufactorModuleID, ModuleName, ModuleCategory, CLSID, ButtonDLLPath,
		        HelpPath, PrintHandler, Show, ActionMake, ActionShow, Protocols, SubSelect, ModuleAlias, IMCServer, UninstallCmd, out Reinstalled);
		    GetModulesAndFireEvent(InstanceID, true, Util.MakeModuleID(ManufactureID, ManufactorModuleID), Reinstalled);
		    return ok;
		}

		/// <summary>
		/// Same flow as RegisterModule2, through RegistryBrowser.RegisterModule3.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool RegisterModule3(Int32 InstanceID, Int32 ManufactureID, Int32 ManufactorModuleID, String ModuleName,
                                    Int32 ModuleCategory, String CLSID, String ButtonDLLPath, String HelpPath, String
                                    PrintHandler, Boolean Show, List<IDataDescr> ActionMake, List<IDataDescr> ActionShow,
                                    List<IProtocol> Protocols, List<IManufacModulIds> SubSelect, List<IManufacModulIds>
                                    ModuleAlias, String IMCServer, String UninstallCmd)
        {
            bool Reinstalled;
            bool ok = RegistryBrowser.RegisterModule3(InstanceID, ManufactureID, ManufactorModuleID, ModuleName, ModuleCategory, CLSID, ButtonDLLPath,
                HelpPath, PrintHandler, Show, ActionMake, ActionShow, Protocols, SubSelect, ModuleAlias, IMCServer, UninstallCmd, out Reinstalled);
            GetModulesAndFireEvent(InstanceID, true, Util.MakeModuleID(ManufactureID, ManufactorModuleID), Reinstalled);
            return ok;
        }

		/// <summary>
		/// When RegistryBrowser reports that an older module was replaced, an uninstall event for
		/// the replaced ID fires before the install event for the new one.
		/// ReplaceManufactorModuleID.Value throws InvalidOperationException if Replaced comes back
		/// true while that argument is null. As in RegisterModule2 and 3, the events fire
		/// regardless of ok.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool RegisterModule4(int InstanceID, int ManufactureID, int ManufactorModuleID, Int32? ReplaceManufactorModuleID, string ModuleName,
            String Version, Int32 ModuleCategory, String ExePath, String ButtonDLLPath, String HelpPath, String
                                    PrintHandler, Boolean Show, List<IDataDescr> ActionMake, List<IDataDescr> ActionShow,
                                    List<IProtocol> Protocols, List<IManufacModulIds>
                                    ModuleAlias, String IMCServer, String UninstallCmd)
        {
            bool Replaced, Reinstalled;
            bool ok = RegistryBrowser.RegisterModule4(InstanceID, ManufactureID, ManufactorModuleID, ReplaceManufactorModuleID, ModuleName, Version,
                ModuleCategory, ExePath, ButtonDLLPath, HelpPath, PrintHandler, Show, ActionMake, ActionShow, Protocols, ModuleAlias, IMCServer,
                UninstallCmd, out Replaced, out Reinstalled);
            if (Replaced)
                GetModulesAndFireEvent(InstanceID, false, Util.MakeModuleID(ManufactureID, ReplaceManufactorModuleID.Value), false);
            GetModulesAndFireEvent(InstanceID, true, Util.MakeModuleID(ManufactureID, ManufactorModuleID), Reinstalled);
            return ok;
        }

		/// <summary>
		/// Unlike registration, the uninstall event fires only when the registry removal succeeded.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool UnregisterModule(Int32 InstanceID, Int32 ManufactureID, Int32 ManufactureModuleID)
		{
		    bool ok = RegistryBrowser.UnregisterModule(InstanceID, ManufactureID, ManufactureModuleID);
		    if (ok)
		        GetModulesAndFireEvent(InstanceID, false, Util.MakeModuleID(ManufactureID, ManufactureModuleID), false);
		    return ok;
		}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<IRunningModuleDescr> GetRunningModules(Int32 InstanceID)
        {
            return m_Root.m_RunningModules.GetRunningModules();
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool RegisterActionConverter(Int32 InstanceID, NoahVersionType VersionType, String CLSIDorPath, Int16
		                                    DataType, Int16 FromDataFmt, Int16 ToDataFmt, Boolean ValidateFlag)
		{
		    return RegistryBrowser.RegisterActionConverter(InstanceID, VersionType, CLSIDorPath, DataType, FromDataFmt, ToDataFmt, ValidateFlag);
		}

		/// <summary>
		/// InstanceID goes to RegistryBrowser for registration but not here; removal matches on
		/// data type, both formats and the validate flag.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool UnregisterActionConverter(Int32 InstanceID, Int16 DataType, Int16 FromDataFmt, Int16 ToDataFmt,
		                                      Boolean ValidateFlag)
		{
		    return RegistryBrowser.UnregisterActionConverter(DataType, FromDataFmt, ToDataFmt, ValidateFlag);
		}

		/// <summary>
		/// App registrations go straight to RegistryBrowser without InstanceID; StartManager later
		/// chooses among the apps GetInstalledNoahApps returns by their preferred type.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool RegisterNoahApp(Int32 InstanceID, String CompanyName, String AppName, NoahAppType AppType, String
		                            ExePath, String ExeStartIn, String CmdLineArgs)
		{
		    return RegistryBrowser.RegisterNoahApp(CompanyName, AppName, AppType, ExePath, ExeStartIn, CmdLineArgs);
		}

		/// <summary>
		/// OnlyIfNotSet is passed to RegistryBrowser unchanged; the preferred type set here is what
		/// StartManager matches on when launching.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool SetPreferredNoahApp(int InstanceID, String CompanyName, String AppName, NoahAppType PreferredAppType,
            string ExePath, bool OnlyIfNotSet)
		{
		    return RegistryBrowser.SetPreferredNoahApp(CompanyName, AppName, PreferredAppType, ExePath, OnlyIfNotSet);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool UnregisterNoahApp(Int32 InstanceID, String CompanyName, String AppName)
		{
		    return RegistryBrowser.UnregisterNoahApp(CompanyName, AppName);
		}

		/// <summary>
		/// The export is done entirely by RegistryBrowser; names of exported modules come back
		/// through ModulesExported.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void ClientRegistryEntriesToRepository(Int32 InstanceID, String SettingsPath, String ServerName,
		                                              Int32[] ExcludeModulesIDs, out List<String> ModulesExported)
		{
		    RegistryBrowser.ClientRegistryEntriesToRepository(InstanceID, SettingsPath, ServerName, ExcludeModulesIDs, out ModulesExported);
		}

		/// <summary>
		/// Walks the collection under its own lock; SetGlobalClientSettings and the related methods
		/// lock the collection they obtain, so when both use the same object the dump cannot
		/// interleave with their writes. Each value becomes a line "key/name = value": starting
		/// from the empty key, top-level values read "/name = value" and a value under sub-key A
		/// reads "/A/name = value". Logging to the NOAHENGINE logger is optional.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static string SCDump(Int32 InstanceID, SettingsCollection sc, bool DumpToLogFile)
		{
		    var sb = new System.Text.StringBuilder();
		    lock (sc)
		        SCDumpKey(sc, "", sb);
		    if (DumpToLogFile)
		        LogManager.GetLogger("NOAHENGINE").Info(sb.ToString());
		    return sb.ToString();
		}

		/// <summary>
		/// Depth-first: a key's values are written before recursing into its sub-keys, so the lines
		/// of one key stay together, which SCDumpFormatted relies on. Byte arrays print as dashed
		/// hex, {1, 171} giving "01-AB"; other values use the invariant culture, so 1.5 prints as
		/// "1.5" on any locale.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static void SCDumpKey(SettingsCollection sc, string key, System.Text.StringBuilder sb)
		{
		    foreach (KeyValuePair<string, object> kv in sc.GetValues(key))
		        sb.AppendLine(key + "/" + kv.Key + " = " + (kv.Value is byte[] ? BitConverter.ToString((byte[])kv.Value)
		                                                    : Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture)));
		    foreach (string sub in sc.GetSubKeys(key))
		        SCDumpKey(sc, key + "/" + sub, sb);
		}

		/// <summary>
		/// Splits a dump line into key path and remainder. The last slash is searched backwards
		/// from the " = " separator, so slashes in the value stay in outKey: "/A/B/name = x/y"
		/// gives subKey "/A/B" and outKey "name = x/y", and "/name = 1" gives subKey "". Without "
		/// = " the search starts at the end; with no slash at all, subKey is "", outKey is the
		/// whole line and the result is false.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static bool GetSubStringAndKey(string InKey, out string subKey, out string outKey)
		{
		    int i = InKey.IndexOf(" = ", StringComparison.Ordinal);
		    i = InKey.LastIndexOf('/', i < 0 ? InKey.Length - 1 : i);
		    subKey = i < 0 ? "" : InKey.Substring(0, i);
		    outKey = InKey.Substring(i + 1);
		    return i >= 0;
		}

		/// <summary>
		/// Turns the raw dump into an INI-like layout: a header is written whenever the key path
		/// changes, and each entry is indented four spaces. "/A/x = 1", "/A/y = 2", "/A/B/z = 3"
		/// become "[/A]", "    x = 1", "    y = 2", "[/A/B]", "    z = 3". Top-level values fall
		/// under "[]", and a key with sub-keys but no values of its own gets no header. SCDump runs
		/// with logging off so only the formatted text is logged.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static string SCDumpFormatted(Int32 InstanceID, SettingsCollection sc, bool DumpToLogFile)
		{
		    var sb = new System.Text.StringBuilder();
		    // last starts as null, which no subKey equals, so the first line always opens a
		    // header.
		    string last = null, subKey, outKey;
		    // RemoveEmptyEntries drops the empty piece that follows the final line break of the
		    // raw dump.
		    foreach (string line in SCDump(InstanceID, sc, false).Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries))
		    {
		        GetSubStringAndKey(line, out subKey, out outKey);
		        if (subKey != last)
		            sb.AppendLine("[" + (last = subKey) + "]");
		        sb.AppendLine("    " + outKey);
		    }
		    if (DumpToLogFile)
		        LogManager.GetLogger("NOAHENGINE").Info(sb.ToString());
		    return sb.ToString();
		}

		/// <summary>
		/// Formatted dump of a given collection; the path overload below opens a collection first,
		/// and ClientSettingsCollectionDump uses the client settings from RegistryBrowser.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public string SettingsCollectingDump(Int32 InstanceID, SettingsCollection sc, bool DumpToLogFile)
		{
		    return SCDumpFormatted(InstanceID, sc, DumpToLogFile);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public string ClientSettingsCollectionDump(Int32 InstanceID, bool DumpToLogFile)
		{
		    return SettingsCollectingDump(InstanceID, RegistryBrowser.ClientSettingsCollection(), DumpToLogFile);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public string SettingsCollectingDump(Int32 InstanceID, String Path, bool DumpToLogFile)
		{
		    return SettingsCollectingDump(InstanceID, new SettingsCollection(Path), DumpToLogFile);
		}

		/// <summary>
		/// Sends DisconnectRequest only when the running-module table agrees to expect a disconnect
		/// for this handle, and then only to the instance that owns the module, as returned through
		/// ModuleInstanceID; otherwise nothing is sent.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void CloseModule(Int32 InstanceID, Int32 RunningModuleID, Int32 RunningModuleHandle)
		{
		    int ModuleInstanceID;
		    if (m_Root.m_RunningModules.ExpectToDisconnect(InstanceID, RunningModuleHandle, out ModuleInstanceID))
		        m_Root.FireEventToSpecificInstance(ModuleInstanceID, new NCEventArgs(NCEventType.DisconnectRequest, 0, 0, 0, RunningModuleID, 0,
		            RunningModuleHandle, null));
		}

		/// <summary>
		/// Unlike CloseModule, sends CloseModuleRequest without a prior check, to the instance
		/// looked up from the handle. CloseModuleAccept is the separate call that hands an accept
		/// flag for a handle to the root.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void CloseModuleRequest(Int32 InstanceID, Int32 ModuleID, Int32 RunningModuleHandle)
		{
		    m_Root.FireEventToSpecificInstance(m_Root.m_RunningModules.GetInstanceID(RunningModuleHandle),
		        new NCEventArgs(NCEventType.CloseModuleRequest, 0, 0, 0, ModuleID, 0, RunningModuleHandle, null));
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool CloseModuleAccept(Int32 InstanceID, bool Accept, Int32 RunningModuleHandle)
		{
		    return m_Root.CloseModuleAccept(InstanceID, Accept, RunningModuleHandle);
		}

		/// <summary>
		/// Passes false as the extra flag and discards the Module the check looks up; only the
		/// result code is returned.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public NCRCode LegalToStartModule(Int32 InstanceID, Int32 ModuleID)
		{
		    Module m;
		    return m_Root.m_RunningModules.LegalToStartModule(InstanceID, ModuleID, false, out m);
		}

		/// <summary>
		/// Looks the name up on the root by manufacturer ID alone; InstanceID is not used.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public String GetManufactureName(Int32 InstanceID, Int32 ManufactureID)
		{
		    return m_Root.GetManufactureName(ManufactureID);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Byte[] ConvertPublicData(Int32 InstanceID, Int16 dataTypeCode, Int16 fromFormat, Int16 toFormat, Byte[] publicData)
		{
		    return m_Root.ConvertPublicData(InstanceID, dataTypeCode, fromFormat, toFormat, publicData);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public List<IConnection> GetConnections(Int32 InstanceID)
		{
            return m_Root.GetConnections();
		}

		/// <summary>
		/// Returns the same registry list that StartManager searches for a matching preferred app
		/// type.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public List<INoahApp> GetNoahApps(Int32 InstanceID)
		{
		    return RegistryBrowser.GetInstalledNoahApps();
		}

		/// <summary>
		/// Asks the server proxy in Global directly rather than the root, so it does not depend on
		/// m_Root but does need Global.g_NoahServerProxy to be set.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public DateTime NoahServerTime(Int32 InstanceID)
		{
		    return Global.g_NoahServerProxy.GetServerTime();
		}

		/// <summary>
		/// Set and Save run under the collection's lock, so another thread locking the same
		/// collection cannot change it between the write and the save. The key is appended to
		/// GlobalClientSettingsKey as given.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void SetGlobalClientSettings(Int32 InstanceID, String Key, Object o)
		{
		    SettingsCollection sc = RegistryBrowser.ClientSettingsCollection();
		    lock (sc)
		    {
		        sc.SetValue(GlobalClientSettingsKey + Key, o);
		        sc.Save();
		    }
		}

		/// <summary>
		/// Reads under the same lock the writers take; null is the default handed to GetValue.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Object GetGlobalClientSettings(Int32 InstanceID, String Key)
		{
		    SettingsCollection sc = RegistryBrowser.ClientSettingsCollection();
		    lock (sc)
		        return sc.GetValue(GlobalClientSettingsKey + Key, null);
		}

		/// <summary>
		/// Removes and saves under the lock, mirroring SetGlobalClientSettings.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void RemoveGlobalClientSettings(Int32 InstanceID, String Key)
		{
		    SettingsCollection sc = RegistryBrowser.ClientSettingsCollection();
		    lock (sc)
		    {
		        sc.RemoveValue(GlobalClientSettingsKey + Key);
		        sc.Save();
		    }
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void MobileAppEditPatientsEnable(Int32 InstanceID, Boolean Enable)
		{
		    m_Root.MobileAppEditPatientsEnable(InstanceID, Enable);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Boolean MobileAppEditPatientsEnabled(Int32 InstanceID)
		{
		    return m_Root.MobileAppEditPatientsEnabled(InstanceID);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void HIPAALogEnable(Int32 InstanceID, Boolean Enable)
		{
		    m_Root.HIPAALogEnable(InstanceID, Enable);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Boolean HIPAALogEnabled(Int32 InstanceID)
		{
		    return m_Root.HIPAALogEnabled(InstanceID);
		}

		/// <summary>
		/// Every record field reaches the root in declared order; note that PatientMiddleName and
		/// PatientNo come after ProprietaryData rather than next to the other name fields.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void HIPAALogAddRec(Int32 InstanceID, HIPAAActivityType ActivityType, HIPAAActivityInf
		                           ActivityInf, Int16 ActionDataTypeCode, String PatientFirstName, String
		                           PatientLastName, Int32 PatientID, String Notes, Object ProprietaryData, String
		                           PatientMiddleName, String PatientNo)
		{
		    m_Root.HIPAALogAddRec(InstanceID, ActivityType, ActivityInf, ActionDataTypeCode, PatientFirstName, PatientLastName, PatientID, Notes,
		                          ProprietaryData, PatientMiddleName, PatientNo);
		}

		/// <summary>
		/// Reads with no archive file, whereas HIPAALogRetrieveArchivedRecords passes a file name.
		/// ObjNextRec is passed by reference, so whatever the root stores in it reaches the caller
		/// for its next call.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public List<IHIPAALogRec> HIPAALogRetrieveRecs(Int32 InstanceID, ref object ObjNextRec,
		                                               DateTime StartDT, DateTime StopDT)
		{
		    return m_Root.HIPAALogRetrieveRecs(InstanceID, ref ObjNextRec, StartDT, StopDT, null);
		}

		/// <summary>
		/// Fetches the same records as HIPAALogRetrieveRecs and converts them into the separate out
		/// arrays through HIPAALogFmt.ToStrings.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void HIPAALogRetrieveAsStrings(Int32 InstanceID, ref object ObjNextRec,
		                                      DateTime StartDT, DateTime StopDT,
		                                      out DateTime[] DateTimeC, out string[] DateTime,
		                                      out string[] NoahUser,
                                              out string[] ComputerName,
                                              out string[] Patient,
		                                      out string[] ActivityType,out string[] ActivityInf,
		                                      out string[] NoahVersion, out string[] Notes,
		                                      out Object[] ProprietaryData,
		                                      out string[] PatientFirstName, out string[] PatientLastName, 
											  out string[] PatientMiddleName, out string[] PatientNo)
		{

			// Every out array starts as null; HIPAALogFmt.ToStrings receives them as out arguments
			// and assigns them again when it returns.
			DateTimeC = null;
			DateTime = null;
			NoahUser = null;
            ComputerName = null;
			Patient = null;
			ActivityType = null;
			ActivityInf = null;
			NoahVersion = null;
			Notes = null;
			ProprietaryData = null;
			PatientFirstName = null;
			PatientLastName = null;
			PatientMiddleName = null;
			PatientNo = null;
			HIPAALogFmt.ToStrings(InstanceID, m_Root.HIPAALogRetrieveRecs(InstanceID, ref ObjNextRec, StartDT, StopDT, null), out DateTimeC, out DateTime, out NoahUser, out ComputerName, out Patient, out ActivityType, out ActivityInf,
			                       out NoahVersion, out Notes, out ProprietaryData, out PatientFirstName, out PatientLastName, out PatientMiddleName, out PatientNo);
		}

		/// <summary>
		/// callContext is accepted but not passed on; archiveFile selects the file the root reads.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public List<IHIPAALogRec> HIPAALogRetrieveArchivedRecords(Int32 InstanceID, ref object ObjNextRec,
                                                   DateTime StartDt, DateTime StopDt, string archiveFile, object callContext)
		{
            return m_Root.HIPAALogRetrieveRecs(InstanceID, ref ObjNextRec, StartDt, StopDt, archiveFile);
        }

		/// <summary>
		/// Same conversion as HIPAALogRetrieveAsStrings, but reading from archiveFile.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void HIPAALogRetrieveArchivedAsStrings(Int32 InstanceID, ref object ObjNextRec,
		                                              DateTime StartDT, DateTime StopDT, String archiveFile,
		                                              out DateTime[] DateTimeC, out string[] DateTime,
		                                              out string[] NoahUser, 
                                                      out string[] ComputerName,
                                                      out string[] Patient,
		                                              out string[] ActivityType,
		                                              out string[] ActivityInf,
		                                              out string[] NoahVersion, out string[] Notes,
		                                              out Object[] ProprietaryData,
		                                              out string[] PatientFirstName, out string[] PatientLastName,
		                                              out string[] PatientMiddleName, out string[] PatientNo)
		{
		    DateTimeC = null;
		    DateTime = null;
		    NoahUser = null;
            ComputerName = null;
		    Patient = null;
		    ActivityType = null;
		    ActivityInf = null;
		    NoahVersion = null;
		    Notes = null;
		    ProprietaryData = null;
		    PatientFirstName = null;
		    PatientLastName = null;
		    PatientMiddleName = null;
		    PatientNo = null;
		    HIPAALogFmt.ToStrings(InstanceID, m_Root.HIPAALogRetrieveRecs(InstanceID, ref ObjNextRec, StartDT, StopDT, archiveFile), out DateTimeC, out DateTime, out NoahUser, out ComputerName, out Patient, out ActivityType, out ActivityInf,
			                       out NoahVersion, out Notes, out ProprietaryData, out PatientFirstName, out PatientLastName, out PatientMiddleName, out PatientNo);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public String HIPAALogGetArchivedPath(Int32 InstanceID)
		{
		    return m_Root.HIPAALogGetArchivedPath(InstanceID);
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Boolean HIPAALogSaveArchivedPath(Int32 InstanceID, String path)
		{
		    return m_Root.HIPAALogSaveArchivedPath(InstanceID, path);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public String[] HIPAALogGetArchivedFiles(Int32 InstanceID)
        {
		    return m_Root.HIPAALogGetArchivedFiles(InstanceID);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Int32 HIPAALogArchiveRecords(Int32 InstanceID, DateTime priorToDate)
		{
		    return m_Root.HIPAALogArchiveRecords(InstanceID, priorToDate);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Int32 HIPAALogDeleteRecords(Int32 InstanceID, DateTime priorToDate)
		{
		    return m_Root.HIPAALogDeleteRecords(InstanceID, priorToDate);
		}

		/// <summary>
		/// The public name is spelled HIPAALogGetCapabilties, while the root method it calls is
		/// HIPAALogGetCapabilities.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public HIPAALogCapabilities HIPAALogGetCapabilties(Int32 InstanceID)
		{
		    return m_Root.HIPAALogGetCapabilities(InstanceID);
		}

		/// <summary>
		/// Returns true at once if a user is already set. Otherwise it uses the connected user
		/// manager or launches one, waits until UserManStopEvent is set by a successful user change
		/// or by the launched process exiting, then rereads ClientRoot.CurrentUserID. Example: with
		/// no user and no manager running, the manager is launched, the user logs in,
		/// SetCurrentUserEx signals, the ID reads 7 and the result is true. If the user closes the
		/// manager instead, the Exited handler signals, the ID is still 0 and the result is false.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Boolean GetUserIDFromUserManager(Int32 InstanceID, out Int32 UserID)
		{
		    lock (SetUserLock)
		    {
		        // Created lazily and reset under SetUserLock, clearing any signal left by an
		        // earlier SetUser so the wait below only ends for a signal raised after this
		        // point.
		        UserManStopEvent = UserManStopEvent ?? new AutoResetEvent(false);
		        UserManStopEvent.Reset();
		        UserID = ClientRoot.CurrentUserID;
		    }
		    // Stays 0 when a user manager connection already exists, which makes WaitResetEvent
		    // watch that connection instead of a process.
		    Int32 ProcessID = 0;
		    // The conditions short-circuit: with a nonzero ID nothing is started or awaited, and a
		    // failed launch skips the wait.
		    if (UserID == 0 && (m_Root.FindConnection(InstanceID, NoahAppType.UserManager) != null || StartUserManager(InstanceID, out ProcessID))
		        && WaitResetEvent(InstanceID, ref UserManStopEvent, NoahAppType.UserManager, ProcessID))
		        UserID = ClientRoot.CurrentUserID;
		    return UserID != 0;
		}

		/// <summary>
		/// Ensures a console is connected, launching it and waiting for its initialization if
		/// needed, then queues the request for that connection. If no console can be connected, the
		/// request is dropped without notice.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void NoahConsoleActionRequest(Int32 InstanceID, NoahConsoleAction Action, NoahConsoleActionIcon Icon, String
		                                     Text, Int32 Timeout)
		{
		    if (ReqManagerToConnect(InstanceID, NoahAppType.NoahConsole))
		        QueueConsoleReq(InstanceID, m_Root.FindConnection(InstanceID, NoahAppType.NoahConsole), new NoahConsoleReq(InstanceID, Action, Icon, Text, Timeout));
		}

		/// <summary>
		/// When no console is connected, QueueConsoleReq receives null and drops the request, so
		/// nothing is launched. Timeout is fixed at -1.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void NoahConsoleActionRequestIfRunning(Int32 InstanceID, NoahConsoleAction Action,
		                                              NoahConsoleActionIcon Icon, String Text)
		{
		    QueueConsoleReq(InstanceID, m_Root.FindConnection(InstanceID, NoahAppType.NoahConsole), new NoahConsoleReq(InstanceID, Action, Icon, Text, -1));
		}

		/// <summary>
		/// Dequeues one request for the caller's instance ID, which has to be the console
		/// connection's ID used when queuing. With no queue or an empty one, the outputs keep the
		/// defaults set first: default action and icon, null text, timeout -1 and More false. More
		/// tells whether another request is waiting, so with two queued the first call gives More
		/// true and the second false.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void NoahConsoleActionRetrieve(Int32 InstanceID, out NoahConsoleAction Action,
		                                      out NoahConsoleActionIcon Icon, out String Text, out Int32 Timeout,
		                                      out Boolean More)
		{
		    Action = default(NoahConsoleAction);
		    Icon = default(NoahConsoleActionIcon);
		    Text = null;
		    Timeout = -1;
		    More = false;
		    lock (m_ConsoleReqs)
		    {
		        Queue<NoahConsoleReq> q;
		        if (!m_ConsoleReqs.TryGetValue(InstanceID, out q) || q.Count == 0)
		            return;
		        NoahConsoleReq r = q.Dequeue();
		        Action = r.Action;
		        Icon = r.Icon;
		        Text = r.Text;
		        Timeout = r.Timeout;
		        More = q.Count > 0;
		    }
		}

		/// <summary>
		/// Reads Global.g_Root and static ClientRoot fields instead of m_Root, so it works on an
		/// object that was never initialized. With no root, the user and patient names are null and
		/// the server name comes from RegistryBrowser.ServerName. The patient name is first and
		/// last name joined by a space; SetTimeAllDisconnected is not used, and
		/// ActionConverterPackageVersion is set to 0.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void GetNoahClientDataNoConnectCall(out Int32 CurrentUserID, out String CurentUserName, out Int32 CurrentPatientID,
		                                           out String CurrentPatientName, out String ServerName, Boolean
		                                           SetTimeAllDisconnected, out Boolean ModulesCanSetPatient, out Int32 ActionConverterPackageVersion)
		{
		    ClientRoot root = Global.g_Root;
		    IUser user = root == null ? null : root.CurrentUser;
		    IPatient patient = root == null ? null : root.CurrentPatient;
		    CurrentUserID = ClientRoot.CurrentUserID;
		    CurentUserName = user == null ? null : user.UserName(0);
		    CurrentPatientID = ClientRoot.CurrentPatientID;
		    CurrentPatientName = patient == null ? null : patient.FirstName(0) + " " + patient.LastName(0);
		    ServerName = root == null ? RegistryBrowser.ServerName : root.NOAHServerLocation;
		    ModulesCanSetPatient = ClientRoot.m_ModulesCanSetPatient;
		    ActionConverterPackageVersion = 0;
		}

		/// <summary>
		/// Reports a fixed "tcp" transport and takes both ports and the retry count from
		/// RegistryBrowser, so no server connection is needed.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void GetServerCommInfoNoConnectCall(out String CommDLL, out Int32 Port, out Int32 SignalRPort, out Int32 ServerConnectRetry)
		{
		    CommDLL = "tcp";
		    Port = RegistryBrowser.ServerTCPPort;
            SignalRPort = RegistryBrowser.ServerTCPPortSignalR;
            ServerConnectRetry = RegistryBrowser.RestComConnectRetry;
        }

		/// <summary>
		/// connected only reflects whether Global.g_NoahServerProxy is set. The type is Unknown
		/// without a root or server location; otherwise ConnectedToLocalHost, called with instance
		/// 0, picks Local or Network.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public NoahServerType GetNoahServerTypeNoConnectCall(out Boolean connected)
		{
		    connected = Global.g_NoahServerProxy != null;
		    if (Global.g_Root == null || Global.g_Root.NOAHServerLocation == null)
		        return NoahServerType.Unknown;
		    return Global.g_Root.ConnectedToLocalHost(0) ? NoahServerType.Local : NoahServerType.Network;
        }

		/// <summary>
		/// Uses m_Root when set; otherwise it asks the singleton for a root for this object without
		/// storing it in m_Root, so the check can run before Initialize2. The timeout default of
		/// 2500 is passed through unchanged.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool CheckServerAvailabilityNoConnectCall(string server, int PortNo, int timeout = 2500)
		{
			return (m_Root ?? NoahClientSingleton.Instance.GetClientRoot(this)).CheckServerAvailabilityNoConnectCall(server, PortNo, timeout); 
		}

		/// <summary>
		/// TenantId is accepted but not forwarded; only the login name and password reach the root,
		/// and UserID comes back from it.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool ValidateLogin(Int32 InstanceID, String LoginName, object Password, out Int32 UserID, Guid? TenantId = null)
        {
            return m_Root.ValidateLogin(InstanceID, LoginName, Password, out UserID);
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void RequestNoahClientsToDisconnect(Int32 InstanceID)
		{
		    m_Root.RequestNoahClientsToDisconnect(InstanceID);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void KillNoahApps(Int32 InstanceID, Boolean KillCaller)
		{
		    m_Root.KillNoahApps(InstanceID, KillCaller);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void MsgToAllNoahClients(Int32 InstanceID, Boolean ExcludeRequester, String Msg)
		{
		    m_Root.MsgToAllNoahClients(InstanceID, ExcludeRequester, Msg);
		}

		/// <summary>
		/// Builds the path from the directory returned by Util.GetNoah4InstallationPath; whether
		/// the file exists is not checked.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public String GetPathToNetworkTool(Int32 InstanceID)
        {
			return Path.Combine(Util.GetNoah4InstallationPath(), "NetworkTool.exe");
		}

		/// <summary>
		/// Adds a handler for this instance; Initialize2 does the same when given an EventFct, and
		/// NCEventRemoveInstance removes them again.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void NCEventAdd(Int32 InstanceID, NCEventDelegate EventFct)
		{
		    m_Root.AddEventHandler(InstanceID, EventFct);
		}

		/// <summary>
		/// EventThread is always returned as null. The handlers are removed, then the event thread
		/// the root reports is joined for up to 5000 ms, except when it is the current thread,
		/// since a thread waiting on itself could only time out.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void NCEventRemoveInstance(Int32 InstanceID, out Thread EventThread)
		{
        EventThread = null;
		    Thread t;
		    m_Root.RemoveEventHandler(InstanceID, null, out t);
		    if (t != null && t != Thread.CurrentThread)
		        t.Join(5000);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public List<IConnectedClientInfo> GetConnectedClientInfo(Int32 InstanceID)
        {
		    return m_Root.GetConnectedClientInfo(InstanceID);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public IPatient GetPatient(Int32 InstanceID, System.Guid patientguid)
		{
		    return m_Root.GetPatient(InstanceID, patientguid);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void CreateDashboardAlert(Int32 InstanceID, IDashboardAlert DashboardAlert)
		{
		    m_Root.CreateDashboardAlert(InstanceID, DashboardAlert);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void UpdateDashboardAlert(Int32 InstanceID, IDashboardAlert DashboardAlert)
		{
		    m_Root.UpdateDashboardAlert(InstanceID, DashboardAlert);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ArchiveDashboardAlert(int InstanceID, Guid AlertGUID)
        {
            m_Root.ArchiveDashboardAlert(InstanceID, AlertGUID);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IDashboardAlert[] GetDashboardAlerts(int InstanceID, IDashboardAlertSearchOptions searchOptions)
		{
		    return m_Root.GetDashboardAlerts(InstanceID, searchOptions);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public int[] GetActionIDsFromDashboardGroup(int InstanceID, Guid Group)
		{
		    return m_Root.GetActionIDsFromDashboardGroup(InstanceID, Group);
		}

		/// <summary>
		/// Calls the server object in Global with its cookie; InstanceID and m_Root are not
		/// involved. PutValidationFiles and NetTest further down use the same route.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void RegisterDatabaseInterface(Int32 InstanceID, String file)
		{
		    Global.g_NoahServer.RegisterDatabaseInterface(Global.g_NoahServerCookie, file);
		}

		/// <summary>
		/// Requests a stop only when the service is not already stopped, then waits up to one
		/// minute for Stopped; ServiceController.WaitForStatus throws
		/// System.ServiceProcess.TimeoutException if that status is not reached in time. Disposing
		/// the controller does not affect the service.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void StopNoahServerService(Int32 InstanceID)
		{
		    using (var sc = new ServiceController(NoahServerServiceName))
		    {
		        if (sc.Status != ServiceControllerStatus.Stopped)
		            sc.Stop();
		        sc.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromMinutes(1));
		    }
		}

		/// <summary>
		/// Mirror of StopNoahServerService: starts the service only when it is not already running,
		/// then waits up to a minute for Running.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void StartNoahServerService(Int32 InstanceID)
		{
		    using (var sc = new ServiceController(NoahServerServiceName))
		    {
		        if (sc.Status != ServiceControllerStatus.Running)
		            sc.Start();
		        sc.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromMinutes(1));
		    }
		}

		/// <summary>
		/// Sets the public static RegistryBrowser property named by Key through reflection. An
		/// unknown name makes GetProperty return null and the SetValue call throw
		/// NullReferenceException; a value of the wrong type makes SetValue throw
		/// ArgumentException.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void SetServerSettingNoConnectCall(Int32 InstanceID, String Key, Object Value)
		{
		    typeof(RegistryBrowser).GetProperty(Key).SetValue(null, Value, null);
		}

		/// <summary>
		/// The formatted list methods below produce one comma-separated line per entry; here each
		/// manufacturer becomes "code, name".
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public string[] GetFormattedManufactures(Int32 InstanceID)
		{
		    return m_Root.GetManufactures().ConvertAll(m => m.Code(InstanceID) + ", " + m.Name(InstanceID)).ToArray();
		}

		/// <summary>
		/// Five fields per category: code, name, description, ear and icon path.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public string[] GetFormattedActionCategories(Int32 InstanceID)
		{
		    return m_Root.GetActionCategories().ConvertAll(c => c.Code(InstanceID) + ", " + c.Name(InstanceID) + ", " + c.Description(InstanceID)
		        + ", " + c.Ear(InstanceID) + ", " + c.IconPath(InstanceID)).ToArray();
		}


		/// <summary>
		/// Three fields per category: code, name and cardinality.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public string[] GetFormattedModuleCategories(Int32 InstanceID)
		{
		    return m_Root.GetModuleCategories().ConvertAll(c => c.Code(InstanceID) + ", " + c.Name(InstanceID) + ", " + c.Cardinality(InstanceID)).ToArray();
		}

		/// <summary>
		/// Each protocol line is its code followed by its data descriptors as type:format pairs;
		/// protocol 3 with descriptors (1, 2) and (5, 0) gives "3, 1:2, 5:0".
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public string[] GetFormattedProtocols(Int32 InstanceID)
		{
		    return m_Root.GetProtocols().ConvertAll(p => p.Code(InstanceID) + ", "
		        + string.Join(", ", p.DataTypes(InstanceID).ConvertAll(d => d.DataType(InstanceID) + ":" + d.DataFmtStd(InstanceID)))).ToArray();
		}


		/// <summary>
		/// Code and name, followed by the type's formats joined with commas.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public string[] GetFormattedDataTypes(Int32 InstanceID)
		{
		    return m_Root.GetDataTypes().ConvertAll(t => t.Code(InstanceID) + ", " + t.Name(InstanceID) + ", " + string.Join(", ", t.DataFmts(InstanceID))).ToArray();
		}

		/// <summary>
		/// Seven fields per module, from module ID to print handler, each converted with its
		/// default ToString.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public string[] GetFormattedModules(Int32 InstanceID)
		{
		    return m_Root.GetModules().ConvertAll(m => m.ModuleID(InstanceID) + ", " + m.ModuleName(InstanceID) + ", " + m.Version(InstanceID) + ", "
		        + m.ModuleCategory(InstanceID) + ", " + m.ExeType(InstanceID) + ", " + m.ClassPath(InstanceID) + ", " + m.PrintHandler(InstanceID)).ToArray();
		}

		/// <summary>
		/// Six fields per converter: data type, from and to formats, validate flag, version type
		/// and class path.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public string[] GetFormattedActionConverters(Int32 InstanceID)
		{
		    return m_Root.GetActionConverters().ConvertAll(c => c.DataType(InstanceID) + ", " + c.FromDataFmt(InstanceID) + ", " + c.ToDataFmt(InstanceID)
		        + ", " + c.ValidateFlag(InstanceID) + ", " + c.VersionType(InstanceID) + ", " + c.ClassPath(InstanceID)).ToArray();
		}

		/// <summary>
		/// Reads from the registry list rather than the root; eight fields per app, listing both
		/// app type and preferred app type.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public string[] GetFormattedNoahApps(Int32 InstanceID)
		{
		    return RegistryBrowser.GetInstalledNoahApps().ConvertAll(a => a.CompanyName(InstanceID) + ", " + a.AppName(InstanceID) + ", " + a.AppType(InstanceID)
		        + ", " + a.PreferredAppType(InstanceID) + ", " + a.RegistrationDate(InstanceID) + ", " + a.ExePath(InstanceID) + ", " + a.ExeStartIn(InstanceID)
		        + ", " + a.CmdLineArgs(InstanceID)).ToArray();
		}


		/// <summary>
		/// f prints a manufacturer and module ID pair as "m:n". Each alias line is its own pair
		/// followed by the pairs it can replace: alias 5:10 that can replace 5:8 and 5:9 gives
		/// "5:10, 5:8, 5:9".
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public string[] GetFormattedModuleAliases(Int32 InstanceID)
		{
		    Converter<IManufacModulIds, string> f = i => i.ManufactureID(InstanceID) + ":" + i.ManufactureModuleID(InstanceID);
		    return m_Root.GetModuleAliases().ConvertAll(a => f(a.ManModIds(InstanceID)) + ", "
		        + string.Join(", ", a.CanReplaceManModIds(InstanceID).ConvertAll(f))).ToArray();
		}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string[] GetManufacturerSetupKeys(Int32 InstanceID, Int32 manufacturerid)
        {
            return m_Root.GetManufacturerSetupKeys(InstanceID, manufacturerid);
        }

        /// <summary>
        /// Takes an array of keys alongside the manufacturer ID; entries for PutManufacturerSetup
        /// can be built with IManufacturerSetupCreate further below.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IManufacturerSetup[] GetManufacturerSetup(Int32 InstanceID, Int32 manufacturerid, string[] keys)
        {
            return m_Root.GetManufacturerSetup(InstanceID, manufacturerid, keys);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void PutManufacturerSetup(Int32 InstanceID, IManufacturerSetup[] setupdata)
        {
            m_Root.PutManufacturerSetup(InstanceID, setupdata);
        }

        /// <summary>
        /// The mobile permission calls work per module: put, get and delete pass ModuleID and an
        /// array of permission IDs to the root.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void PutMobileAppPermissions(int InstanceID, int ModuleID, int[] PermissionIDs)
        {
            m_Root.PutMobileAppPermissions(InstanceID, ModuleID, PermissionIDs);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int[] GetMobileAppPermissions(int InstanceID, int ModuleID)
        {
            return m_Root.GetMobileAppPermissions(InstanceID, ModuleID);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void DelMobileAppPermissions(int InstanceID, int ModuleID, int[] PermissionIDs)
        {
            m_Root.DelMobileAppPermissions(InstanceID, ModuleID, PermissionIDs);
        }

		/// <summary>
		/// Unlike the mobile permission calls, these take IAppPermission objects, which
		/// IAppPermissionCreate below can build.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void PutAppPermissions(Int32 InstanceID, IAppPermission[] appPermissions)
		{
		    m_Root.PutAppPermissions(InstanceID, appPermissions);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public IAppPermission[] GetAppPermissions(Int32 InstanceID)
		{
		    return m_Root.GetAppPermissions(InstanceID);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void DelAppPermissions(Int32 InstanceID, IAppPermission[] appPermissions)
		{
		    m_Root.DelAppPermissions(InstanceID, appPermissions);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public IMobileApp[] GetMobileApps(Int32 InstanceID)
		{
		    return m_Root.GetMobileApps(InstanceID);
		}

		/// <summary>
		/// The host-name methods pass the name, or for ClaimRemoteHostNames an ownership key, to
		/// the root together with the instance.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool IsHostNameAvailable(Int32 InstanceID, string hostName)
		{
		    return m_Root.IsHostNameAvailable(InstanceID, hostName);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void AddNameToRemoteHost(Int32 InstanceID, string hostName)
		{
		    m_Root.AddNameToRemoteHost(InstanceID, hostName);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void DeleteNameForRemoteHost(Int32 InstanceID, string hostName)
		{
		    m_Root.DeleteNameForRemoteHost(InstanceID, hostName);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public IEnumerable<String> GetNamesForRemoteHost(Int32 InstanceID)
		{
		    return m_Root.GetNamesForRemoteHost(InstanceID);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public IEnumerable<String> ClaimRemoteHostNames(Int32 InstanceID, String ownershipKey)
		{
		    return m_Root.ClaimRemoteHostNames(InstanceID, ownershipKey);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void ChangeEmail(Int32 InstanceID, String email)
		{
		    m_Root.ChangeEmail(InstanceID, email);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void PutMobileCnf(Int32 InstanceID, IMobileCnf mobileCnf)
		{
		    m_Root.PutMobileCnf(InstanceID, mobileCnf);
		}

        /// <summary>
        /// Passes an agreement object in and returns the root's result; AcceptAgreement takes an
        /// object of the kind IAcceptDataProcessingAgreementCreate builds.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IDataProcessingAgreement GetAgreement(Int32 InstanceID, IDataProcessingAgreement agreement)
        {
		    return m_Root.GetAgreement(InstanceID, agreement);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Boolean AcceptAgreement(Int32 InstanceID, IAcceptDataProcessingAgreement acceptedAgreement)
		{
		    return m_Root.AcceptAgreement(InstanceID, acceptedAgreement);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Boolean RevokeAgreement(Int32 InstanceID)
		{
		    return m_Root.RevokeAgreement(InstanceID);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public IMobileCnf GetMobileCnf(Int32 InstanceID)
		{
		    return m_Root.GetMobileCnf(InstanceID);
		}

		/// <summary>
		/// Calls LogLockLists on Lock.dl and Lock.ul in every case, and on Lock.el only when
		/// LockEventLocks is true.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void LogCollectedLockData(Int32 InstanceID, bool LockEventLocks)
		{
		    Lock.dl.LogLockLists(InstanceID);
		    Lock.ul.LogLockLists(InstanceID);
		    if (LockEventLocks)
		        Lock.el.LogLockLists(InstanceID);
		}

		/// <summary>
		/// Stores the path in a static RegistryBrowser property, so it applies to the whole process
		/// rather than to this instance.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void RegisterNoahClientExtensionDLL(Int32 InstanceID, String path)
		{
		    RegistryBrowser.NoahExtensionDLLPath = path;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void PutValidationFiles(Int32 InstanceID, byte[] ba)
		{
		    Global.g_NoahServer.PutValidationFiles(Global.g_NoahServerCookie, ba);
		}

		/// <summary>
		/// Returns whatever the server's Echo call returns for the bytes sent.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Byte[] NetTest(Int32 InstanceID, Byte[] ba)
		{
		    return Global.g_NoahServer.Echo(Global.g_NoahServerCookie, ba);
		}

		/// <summary>
		/// The transfer itself is done by the root; WriteMode and the progress callback are passed
		/// through unchanged.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void GetServerFile(Int32 InstanceID, String ServerPath, String ClientPath, FileMode WriteMode,
		                          IFileTransferProgress Progress)
		{
		    m_Root.GetServerFile(InstanceID, ServerPath, ClientPath, WriteMode, Progress);
		}

		/// <summary>
		/// Restart takes plain flags while SetMobileServicesRunningState takes nullable ones; both
		/// go to the root unchanged, as does the state query below.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void RestartMobileServices(Int32 InstanceID, Boolean INet, Boolean local)
		{
		    m_Root.RestartMobileServices(InstanceID, INet, local);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void SetMobileServicesRunningState(Int32 InstanceID, Boolean? INetStart, Boolean? localStart)
        {
            m_Root.SetMobileServicesRunningState(InstanceID, INetStart, localStart);
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void GetMobileServicesRunningState(Int32 InstanceID, out Boolean INETRunning, out Boolean localRunning)
        {
            m_Root.GetMobileServicesRunningState(InstanceID, out INETRunning, out localRunning);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void PutAppAcceptStates(Int32 InstanceID, IAppAcceptState[] appAccepts)
        {
            m_Root.PutAppAcceptStates(InstanceID, appAccepts);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void PutServiceAppDataRequirements(Int32 InstanceID, Int32 ModuleID, IAppDataRequirements appDataRequirements)
        {
            m_Root.PutServiceAppDataRequirements(InstanceID, ModuleID, appDataRequirements);
        }

        /// <summary>
        /// The factory methods from here to IDashboardAlertSearchOptionsCreate each return the
        /// object the root creates from the arguments, passed in the order given.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IDataDescr IDataDescrCreate(Int32 InstanceID, Int16 DataType, Int16 DataFmtStd)
        {
		    return m_Root.IDataDescrCreate(InstanceID, DataType, DataFmtStd);
		}

		/// <summary>
		/// ManufactiorId and ModuleId are Int16 here, although other methods in this class take
		/// Int32 IDs.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IManufacModulIds IManufacModulIdsCreate(Int32 InstanceID, Int16 ManufactiorId, Int16 ModuleId)
        {
		    return m_Root.IManufacModulIdsCreate(InstanceID, ManufactiorId, ModuleId);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IProtocol IProtocolCreate(Int32 InstanceID, Int16 Code, List<IDataDescr> DataTypes)
        {
		    return m_Root.IProtocolCreate(InstanceID, Code, DataTypes);
		}


		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IManufacturerSetup IManufacturerSetupCreate(Int32 InstanceID, Int32 ManufacturerID, String Key, Byte[] data)
        {
		    return m_Root.IManufacturerSetupCreate(InstanceID, ManufacturerID, Key, data);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public IAppPermission IAppPermissionCreate(Int32 InstanceID, Int32 permissionID, String name, NCDataType type, Boolean @required, Boolean
		                     def, Boolean readOnly, Int32 minLength, Int32 maxLength)
		{
		    return m_Root.IAppPermissionCreate(InstanceID, permissionID, name, type, @required, def, readOnly, minLength, maxLength);
		}

        /// <summary>
        /// Fifteen configuration values follow InstanceID and are forwarded in declared order;
        /// several neighbours share a type, so a swapped pair would still compile.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public IMobileCnf IMobileCnfCreate(Int32 InstanceID, Boolean IsProvisioned, Boolean InternetEnabled, Boolean
            LANEnabled, String HostName, NCAppAccessLevel AccessLevel, NCGeoLocation GeoLocation, String EMail, String proxyHost, Int32 proxyPort, Boolean useProxy, Boolean updateCnf
            , String noahMobileLocalHostAddr, String localWEBAPIAuthorizationAddr, String localWEBAPIResourceAddr, Boolean ServiceAppsEnabled)
		{
            return m_Root.IMobileCnfCreate(InstanceID, IsProvisioned, InternetEnabled, LANEnabled, HostName, AccessLevel, GeoLocation, EMail, proxyHost, proxyPort,
                useProxy, updateCnf, noahMobileLocalHostAddr, localWEBAPIAuthorizationAddr, localWEBAPIResourceAddr, ServiceAppsEnabled);
		}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IFastView IFastViewCreate(Int32 InstanceID, DateTime createDate, DateTime lastModifieDate, Int32 version, FastViewDataFormat format, Byte[] data)
		{
		    return m_Root.IFastViewCreate(InstanceID, createDate, lastModifieDate, version, format, data);
		}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IAcceptDataProcessingAgreement IAcceptDataProcessingAgreementCreate(Int32 InstanceID, Int32 DocumentVersionAccepted, Int32 CountryLCIDAccepted, Int32 LanguageIDAccepted, String Title, String Name, String Company, String Email)
		{
		    return m_Root.IAcceptDataProcessingAgreementCreate(InstanceID, DocumentVersionAccepted, CountryLCIDAccepted, LanguageIDAccepted, Title, Name, Company, Email);
		}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IDataProcessingAgreement IDataProcessingAgreementCreate(Int32 InstanceID, Int32 CountryLCID, Int32 LanguageLCID, Byte[] document, Int32 documentVersionNumber)
        {
		    return m_Root.IDataProcessingAgreementCreate(InstanceID, CountryLCID, LanguageLCID, document, documentVersionNumber);
		}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IAppAcceptState IAppAcceptStateCreate(Int32 InstanceID, Int32 ModuleID, AcceptState AcceptState)
        {
            return m_Root.IAppAcceptStateCreate(InstanceID, ModuleID, AcceptState);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IAppDataRequirements IAppDataRequirementsCreate(Int32 InstanceID, Int32 ModuleID, String version, Int32[] readDataTypeCodes, Int32[] writeDataTypeCodes, Int32[] messageDataTypeCodes, Int32[] messageManufacturers, Int32[] messageTypes, NCAppAccessLevel readPatientData, Boolean writePatientData, Boolean messagePatientData)
        {
            return m_Root.IAppDataRequirementsCreate(InstanceID, ModuleID, version, readDataTypeCodes, writeDataTypeCodes, messageDataTypeCodes,
                messageManufacturers, messageTypes, readPatientData, writePatientData, messagePatientData);
        }

        /// <summary>
        /// Seventeen alert fields after InstanceID are passed in declared order;
        /// NotificationActionID, ActionID, ModuleID, Group and AssigneeUserID are nullable and go
        /// through as they are.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IDashboardAlert IDashboardAlertCreate(Int32 InstanceID, Guid AlertGUID, Int32? NotificationActionID,
                            String Category, String Description, Guid PatientGUID, Int32? ActionID, String Url, Int32? ModuleID, String ModuleParameter,
                            String iconUrl, Guid? Group, int AppModuleID, DateTime ReceivedUtc, DateTime LastModifiedUtc, Priority Priority, int? AssigneeUserID, bool IsRead)
		{
		    return m_Root.IDashboardAlertCreate(InstanceID, AlertGUID, NotificationActionID, Category, Description, PatientGUID, ActionID, Url,
		                                        ModuleID, ModuleParameter, iconUrl, Group, AppModuleID, ReceivedUtc, LastModifiedUtc, Priority,
		                                        AssigneeUserID, IsRead);
		}

        /// <summary>
        /// The nullable filters are passed through as given, null included.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IDashboardAlertSearchOptions IDashboardAlertSearchOptionsCreate(Int32 InstanceID, AlertAssignee Assignee, Int32? UserID, Int32? PatientID, Boolean? IsRead)
		{
		    return m_Root.IDashboardAlertSearchOptionsCreate(InstanceID, Assignee, UserID, PatientID, IsRead);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Int64 TestFct(Int32 InstanceID, TestType tt, Int32 Aux)
		{
		    return m_Root.TestFct(InstanceID, tt, Aux);
		}

		/// <summary>
		/// With EventToAll the event is built here and sent through FireEvent; otherwise the fields
		/// are handed to the root's EventTest unchanged.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void EventTest(Int32 InstanceID, Boolean EventToAll, NCEventType EventType, Int32 UpdatedID, Int32 ActionId,
		                      Int32 SessionId, Int32 ModuleId, Int32 UserId, Int32 RunningModuleHandle,
		                      string Description)
		{
		    if (EventToAll)
		        m_Root.FireEvent(InstanceID, new NCEventArgs(EventType, UpdatedID, ActionId, SessionId, ModuleId, UserId, RunningModuleHandle, Description));
		    else
		        m_Root.EventTest(InstanceID, EventType, UpdatedID, ActionId, SessionId, ModuleId, UserId, RunningModuleHandle, Description);
		}
	}
}
