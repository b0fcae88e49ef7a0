/*
 * Exposes server operations to client instances and delivers events to them on per-instance
 * threads. Most public methods forward to the shared server object in Global, usually with
 * Global.g_NoahServerCookie. Interface values are read by calling their getters with the caller's
 * InstanceID, then copied into server data objects, and server results are wrapped back into
 * client-interface objects. AddEventHandler creates one EventData and one background thread per
 * instance ID. FireEvents queues event args for the matching instances and signals their threads,
 * which drain the queues and call the registered delegates. The static constructor sets the
 * class-wide defaults: timings, retry counts, log names and file paths.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Lifetime;
using System.Threading;
using System.Timers;
using PRIVEVEX.Noah.CommonUtil;
using Privevex.Noah.ClientIF;
using log4net;
using NoahDataObjects;
using NoahServerLib;
using NoahServerProxy;
using NoahSystemCS_SharedLib;
using SettingsCollection;
using Timer = System.Timers.Timer;
using Priority = Privevex.Noah.ClientIF.Priority;
using AlertAssignee = Privevex.Noah.ClientIF.AlertAssignee;

namespace Privevex.Noah.ClientCore
{
    public partial class ClientRoot : MarshalByRefObject, IServerEvents
    {
        private class RemotingDisconnectObject
        {
            private ObjectType _ObjType;
            private object _Obj;
            private DateTime _Time;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public RemotingDisconnectObject(ObjectType ot, object o)
            {
            }

            public ObjectType ObjType
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return default(ObjectType);
                }
                [MethodImpl(MethodImplOptions.NoInlining)]
                private set
                {
                }
            }

            public object Obj
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return null;
                }
                [MethodImpl(MethodImplOptions.NoInlining)]
                private set
                {
                }
            }

            public DateTime Time
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return default(DateTime);
                }
                [MethodImpl(MethodImplOptions.NoInlining)]
                private set
                {
                }
            }
        }

        /// <summary>
        /// Holds the two auto-reset events that wake a dispatch thread. Both start unsignalled, so
        /// the thread blocks until the first event is queued or a stop is requested.
        /// </summary>
        internal class SyncObject
        {
            public AutoResetEvent QueRecAdded;
            public AutoResetEvent ThreadStop;
            public WaitHandle[] Events;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public SyncObject()
            {
                QueRecAdded = new AutoResetEvent(false);
                ThreadStop = new AutoResetEvent(false);
                // Order matters: WaitAny returns 0 for ThreadStop and 1 for QueRecAdded, and
                // FireEventThread loops only while it gets 1. If both are signalled, WaitAny
                // returns the lower index, so a stop wins over pending events.
                Events = new WaitHandle[] { ThreadStop, QueRecAdded };
            }
        }

        /// <summary>
        /// Dispatch state for one registered instance ID: the combined delegate, its dispatch
        /// thread, its wake events and its queue of pending NCEventArgs. AddEventHandler creates it
        /// and RemoveEventHandler retires it.
        /// </summary>
        private class EventData
        {
            /// <summary>
            /// Volatile because RemoveEventHandler sets it to 0 on another thread while the
            /// dispatch loop re-reads it on every pass. A value of 0 marks the entry as removed and
            /// stops draining.
            /// </summary>
            public volatile int InstanceID;
            public Thread EventThread;
            public NCEventDelegate EventFct;
            public SyncObject SyncObj;
            public Queue EventQue;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public EventData(int i, NCEventDelegate e, Thread t)
            {
                InstanceID = i;
                EventFct = e;
                EventThread = t;
                SyncObj = new SyncObject();
                // The synchronized wrapper is needed because FireEvents enqueues while holding the
                // m_EventHandlers lock, but the dispatch thread dequeues without that lock.
                EventQue = Queue.Synchronized(new Queue());
            }
        }

        /// <summary>
        /// The file commands pass their paths as a string array to Noah4EngineCommand and discard
        /// whatever the server returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void FileDelete(int InstanceID, string Path)
        {
            Noah4EngineCommand(InstanceID, Noah4EngineCommandEnum.FileDelete, new[] { Path });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void FileCopy(int InstanceID, string SourcePath, string DestinationPath)
        {
            Noah4EngineCommand(InstanceID, Noah4EngineCommandEnum.FileCopy, new[] { SourcePath, DestinationPath });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void FileMove(int InstanceID, string SourcePath, string DestinationPath)
        {
            Noah4EngineCommand(InstanceID, Noah4EngineCommandEnum.FileMove, new[] { SourcePath, DestinationPath });
        }

        /// <summary>
        /// InstanceID is not used. Only the cookie, the command and the data reach the server, and
        /// the server's result is returned unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private object Noah4EngineCommand(int InstanceID, Noah4EngineCommandEnum cmd, object data)
        {
            return Global.g_NoahServer.Noah4EngineCommand(Global.g_NoahServerCookie, cmd, data);
        }

        /// <summary>
        /// Downloads a server file in chunks of up to FileChunkSize bytes. The first chunk is read
        /// before the local file is opened, so if that first read throws, ClientPath is never
        /// opened or truncated.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetServerFile(int InstanceID, string ServerPath, string ClientPath, FileMode WriteMode, IFileTransferProgress Progress)
        {
            long length, pos = 0;
            // length is an out value and is refreshed by every read, so the stop test always uses
            // the size the latest read reported.
            byte[] ba = Global.g_NoahServer.ReadServerFile(Global.g_NoahServerCookie, ServerPath, pos, FileChunkSize, out length);
            using (var fs = new FileStream(ClientPath, WriteMode, FileAccess.Write))
            {
                while (true)
                {
                    fs.Write(ba, 0, ba.Length);
                    pos += ba.Length;
                    if (Progress != null)
                        Progress.Progress(InstanceID, pos, length);
                    // Stops at the reported length, or when a read returns no bytes, so an empty
                    // chunk cannot loop forever. Example: with a chunk size of 4 and length 10,
                    // reads at 0, 4 and 8 return 4, 4 and 2 bytes, and pos reaches 10. With length
                    // 0, the empty first chunk writes nothing and the file is just opened with
                    // WriteMode.
                    if (pos >= length || ba.Length == 0)
                        break;
                    ba = Global.g_NoahServer.ReadServerFile(Global.g_NoahServerCookie, ServerPath, pos, FileChunkSize, out length);
                }
            }
        }

        /// <summary>
        /// Uploads ClientPath in chunks. The caller's WriteMode applies only to the first write;
        /// later writes use FileMode.Open. The offset the server returns is passed back as the next
        /// pos. Progress reports bytes read so far against the local file length.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PutServerFile(int InstanceID, string ClientPath, string ServerPath, FileMode WriteMode, IFileTransferProgress Progress)
        {
            using (var fs = new FileStream(ClientPath, FileMode.Open, FileAccess.Read))
            {
                long done = 0, pos = 0;
                FileMode mode = WriteMode;
                // A do-while runs at least once, so an empty local file still causes one
                // WriteServerFile call with WriteMode and a zero-length buffer.
                do
                {
                    // The last chunk is sized to the remaining bytes. Example: with a chunk size
                    // of 4 and a 10-byte file, the buffers are 4, 4 and 2 bytes long, and done
                    // ends at 10.
                    byte[] ba = new byte[Math.Min(FileChunkSize, fs.Length - done)];
                    done += fs.Read(ba, 0, ba.Length);
                    pos = Global.g_NoahServer.WriteServerFile(Global.g_NoahServerCookie, ServerPath, mode, pos, ba);
                    // Every write after the first uses FileMode.Open, so WriteMode is not applied
                    // again to later chunks.
                    mode = FileMode.Open;
                    if (Progress != null)
                        Progress.Progress(InstanceID, done, fs.Length);
                } while (done < fs.Length);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RestartMobileServices(int InstanceID, bool INet, bool local)
        {
            Global.g_NoahServer.RestartMobileServices(INet, local);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetMobileServicesRunningState(int InstanceID, bool? INetStart, bool? localStart)
        {
            Global.g_NoahServer.SetMobileServicesRunningState(INetStart, localStart);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetMobileServicesRunningState(int InstanceID, out bool INETRunning, out bool localRunning)
        {
            Global.g_NoahServer.GetMobileServicesRunningState(out INETRunning, out localRunning);
        }

        /// <summary>
        /// The cast through int relies on the two AcceptState enums sharing numeric values.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private NoahDataObjects.AcceptState ToBasicObjectsAcceptState(int InstanceID, Privevex.Noah.ClientIF.AcceptState acceptState)
        {
            return (NoahDataObjects.AcceptState)(int)acceptState;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string FormatAppAcceptStates(int InstanceID, IAppAcceptState[] appAccepts)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PutAppAcceptStates(int InstanceID, IAppAcceptState[] appAcceptStates)
        {
            // ConvertAll keeps the order and count of the input, and each element's ModuleID and
            // accept state are read with the caller's InstanceID.
            Global.g_NoahServer.PutAppAcceptStates(Array.ConvertAll(appAcceptStates, a => new NoahDataObjects.AppAcceptState
            {
                ModuleID = a.ModuleID(InstanceID), AcceptState = ToBasicObjectsAcceptState(InstanceID, a.AccepState(InstanceID))
            }));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PutServiceAppDataRequirements(int InstanceID, int ModuleID, IAppDataRequirements appDataRequirements)
        {
            IAppDataRequirements r = appDataRequirements;
            // Fields are copied as they stand, except ReadPatientData, which is cast to the
            // server's AppAccessLevel.
            Global.g_NoahServer.PutServiceAppDataRequirements(ModuleID, new NoahDataObjects.AppDataRequirements
            {
                Version = r.Version, ReadDataTypeCodes = r.ReadDataTypeCodes, WriteDataTypeCodes = r.WriteDataTypeCodes, MessageDataTypeCodes = r.MessageDataTypeCodes,
                MessageManufacturers = r.MessageManufacturers, MessageTypes = r.MessageTypes, ReadPatientData = (AppAccessLevel)r.ReadPatientData,
                WritePatientData = r.WritePatientData, MessagePatientData = r.MessagePatientData
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PutMobileCnf(int InstanceID, IMobileCnf c)
        {
            // Every field is read through a getter called with InstanceID. The access level and
            // geo location are cast to the server's numeric types, and the reverse casts are
            // applied in GetMobileCnf.
            Global.g_NoahServer.PutMobileCnf(Global.g_NoahServerCookie, new NoahDataObjects.MobileCnf
            {
                IsProvisioned = c.IsProvisioned(InstanceID), InternetEnabled = c.InternetEnabled(InstanceID), LANEnabled = c.LANEnabled(InstanceID),
                HostName = c.HostName(InstanceID), DefaultAccessLevel = (AppAccessLevel)c.DefaultAccessLevel(InstanceID), GeoLocation = (int)c.GeoLocation(InstanceID),
                EMail = c.EMail(InstanceID), ProxyHost = c.ProxyHost(InstanceID), ProxyPort = c.ProxyPort(InstanceID), UseProxy = c.UseProxy(InstanceID),
                UpdateCnf = c.UpdateCnf(InstanceID), NoahMobileLocalHostAddr = c.NoahMobileLocalHostAddr(InstanceID),
                LocalWEBAPIAuthorizationAddr = c.LocalWEBAPIAuthorizationAddr(InstanceID), LocalWEBAPIResourceAddr = c.LocalWEBAPIResourceAddr(InstanceID),
                ServiceAppsEnabled = c.ServiceAppsEnabled(InstanceID)
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IMobileCnf GetMobileCnf(int InstanceID)
        {
            NoahDataObjects.MobileCnf c = Global.g_NoahServer.GetMobileCnf();
            // A null configuration from the server gives null; otherwise the server values are
            // wrapped in a MobileCnf, with the enum fields cast back.
            return c == null ? null : new MobileCnf(c.IsProvisioned, c.InternetEnabled, c.LANEnabled, c.HostName, (NCAppAccessLevel)c.DefaultAccessLevel,
                (NCGeoLocation)c.GeoLocation, c.EMail, c.ProxyHost, c.ProxyPort, c.UseProxy, c.UpdateCnf, c.NoahMobileLocalHostAddr,
                c.LocalWEBAPIAuthorizationAddr, c.LocalWEBAPIResourceAddr, c.ServiceAppsEnabled);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ChangeEmail(int InstanceID, string email)
        {
            Global.g_NoahServer.ChangeEmail(Global.g_NoahServerCookie, email);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IMobileApp[] GetMobileApps(int InstanceID)
        {
            // Each server app record is wrapped in a MobileApp, keeping the server's order.
            return Array.ConvertAll(Global.g_NoahServer.GetMobileApps(),
                a => (IMobileApp)new MobileApp(a.ModuleID, a.Version, a.Name, a.AppType, a.AcceptState, a.ActiveRequirements, a.PendingRequirements));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PutAppPermissions(int InstanceID, IAppPermission[] appPermissions)
        {
            Global.g_NoahServer.PutAppPermissions(Array.ConvertAll(appPermissions, p => new NoahDataObjects.AppPermission
            {
                PermissionID = p.PermissionID(InstanceID), Name = p.Name(InstanceID), Type = (AppDataType)p.Type(InstanceID), Required = p.Required(InstanceID),
                Default = p.Default(InstanceID), ReadOnly = p.ReadOnly(InstanceID), MinLength = p.MinLength(InstanceID), MaxLength = p.MaxLength(InstanceID)
            }));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IAppPermission[] GetAppPermissions(int InstanceID)
        {
            // The server's numeric data type is cast to NCDataType for each permission.
            return Array.ConvertAll(Global.g_NoahServer.GetAppPermissions(),
                p => (IAppPermission)new AppPermission(p.PermissionID, p.Name, (NCDataType)p.Type, p.Required, p.Default, p.ReadOnly, p.MinLength, p.MaxLength));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DelAppPermissions(int InstanceID, IAppPermission[] appPermissions)
        {
            // Only the permission IDs are sent; the other permission fields play no part in the
            // delete.
            Global.g_NoahServer.DelAppPermissions(Array.ConvertAll(appPermissions, p => p.PermissionID(InstanceID)));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PutMobileAppPermissions(int InstanceID, int ModuleID, int[] PermissionIDs)
        {
            Global.g_NoahServer.PutMobileAppPermissions(ModuleID, PermissionIDs);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int[] GetMobileAppPermissions(int InstanceID, int ModuleID)
        {
            return Global.g_NoahServer.GetMobileAppPermissions(ModuleID);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DelMobileAppPermissions(int InstanceID, int ModuleID, int[] PermissionIDs)
        {
            Global.g_NoahServer.DelMobileAppPermissions(ModuleID, PermissionIDs);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MobileAppEditPatientsEnable(int InstanceID, bool Enable)
        {
            Global.g_NoahServer.MobileAppEditPatientsEnable(Enable);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool MobileAppEditPatientsEnabled(int InstanceID)
        {
            return Global.g_NoahServer.MobileAppEditPatientsEnabled();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsHostNameAvailable(int InstanceID, string hostName)
        {
            return Global.g_NoahServer.IsHostNameAvailable(hostName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddNameToRemoteHost(int InstanceID, string hostName)
        {
            Global.g_NoahServer.AddNameToRemoteHost(hostName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteNameForRemoteHost(int InstanceID, string hostName)
        {
            Global.g_NoahServer.DeleteNameForRemoteHost(hostName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<string> GetNamesForRemoteHost(int InstanceID)
        {
            return Global.g_NoahServer.GetNamesForRemoteHost();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<string> ClaimRemoteHostNames(int InstanceID, string ownershipKey)
        {
            return Global.g_NoahServer.ClaimRemoteHostNames(ownershipKey);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DisconnectApplicationsThread(NCEventType Event)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DisconnectApplications(NCEventType Event)
        {
        }

        /// <summary>
        /// Signals DisconnectModuleEvent while holding DisconnectModuleLock, so the signal is
        /// serialized with any other code that takes the same lock.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ExpectApplicationTerminated(int InstanceID)
        {
            lock (DisconnectModuleLock)
                DisconnectModuleEvent.Set();
        }

        /// <summary>
        /// m_RunningModules reports the disconnected module's ID through ModuleID. A value of 0 is
        /// turned into IllegalTableHandle, but the termination signal is raised in either case.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal NCRCode DisconnectModule(int InstanceID, int TableHandle)
        {
            int ModuleID;
            m_RunningModules.Disconnect(InstanceID, TableHandle, out ModuleID);
            ExpectApplicationTerminated(InstanceID);
            return ModuleID == 0 ? NCRCode.IllegalTableHandle : NCRCode.OK;
        }

        /// <summary>
        /// Thread body for one EventData. It ends when WaitAny returns 0, meaning ThreadStop was
        /// set. Because an AutoResetEvent merges several Set calls into one wake-up, each wake
        /// drains the whole queue.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void FireEventThread(object o)
        {
            EventData ed = (EventData)o;
            while (WaitHandle.WaitAny(ed.SyncObj.Events) == 1)
            {
                int i;
                // InstanceID is re-read before every event, so once RemoveEventHandler sets it to
                // 0, any events still queued are not delivered.
                while ((i = ed.InstanceID) != 0 && ed.EventQue.Count > 0)
                {
                    NCEventArgs ea = (NCEventArgs)ed.EventQue.Dequeue();
                    // Each delegate in the invocation list is called separately, and its
                    // exceptions are swallowed. A failing handler therefore neither skips the
                    // handlers after it nor ends the thread. A null EventFct yields an empty list.
                    foreach (NCEventDelegate EventFct in ed.EventFct?.GetInvocationList() ?? new Delegate[0])
                    {
                        try
                        {
                            EventFct(i, ea);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
		}

		/// <summary>
		/// When ToSpecific is true, only the handler registered for InstanceID receives the event;
		/// otherwise every handler except that one does. Example: with handlers 3, 5 and 7,
		/// FireEventToOthers(5) queues the event to 3 and 7. FireEvent passes 0, so it reaches all
		/// handlers that have a nonzero ID.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void FireEvents(int InstanceID, NCEventArgs ea, bool ToSpecific)
        {
            lock (m_EventHandlers)
            {
                foreach (EventData ed in m_EventHandlers)
                {
                    if (ToSpecific ? ed.InstanceID == InstanceID : ed.InstanceID != InstanceID)
                    {
                        // The queue is filled before the event is set, so the woken thread finds
                        // the new item.
                        ed.EventQue.Enqueue(ea);
                        ed.SyncObj.QueRecAdded.Set();
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void FireEventToSpecificInstance(int InstanceID, NCEventArgs ea)
        {
            FireEvents(InstanceID, ea, true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void FireEvent(int InstanceID, NCEventArgs ea)
        {
            // The caller's InstanceID is ignored here; 0 is passed, so no registered handler is
            // excluded.
            FireEvents(0, ea, false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void FireEventToOthers(int InstanceID, NCEventArgs ea)
        {
            FireEvents(InstanceID, ea, false);
        }

        /// <summary>
        /// Keeps at most one EventData per instance ID. A repeat call adds the delegate to the
        /// existing multicast delegate. The first call creates the entry, adds it to the list and
        /// starts its thread, all under the lock, so a concurrent RemoveEventHandler cannot find a
        /// half-built entry.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddEventHandler(int InstanceID, NCEventDelegate EventFct)
        {
            lock (m_EventHandlers)
            {
                EventData ed = m_EventHandlers.Find(e => e.InstanceID == InstanceID);
                if (ed != null)
                {
                    ed.EventFct += EventFct;
                    return;
                }
                // The thread is a background thread, so it does not keep the process alive, and
                // its name carries the instance ID.
                ed = new EventData(InstanceID, EventFct, new Thread(FireEventThread) { IsBackground = true, Name = "NCEvents " + InstanceID });
                m_EventHandlers.Add(ed);
                // The EventData is passed as the thread argument that FireEventThread casts back.
                ed.EventThread.Start(ed);
            }
        }

        /// <summary>
        /// Passing a null EventFct removes every delegate for the instance. Otherwise only the
        /// given delegate is removed, and the entry is retired only when no delegate remains.
        /// Example: with A and B registered, removing A returns with EventThread null; removing B
        /// then retires the entry.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RemoveEventHandler(int Instance, NCEventDelegate EventFct, out Thread EventThread)
        {
            EventThread = null;
            lock (m_EventHandlers)
            {
                EventData ed = m_EventHandlers.Find(e => e.InstanceID == Instance);
                // The subtraction runs only when EventFct is non-null, and a non-null result means
                // other delegates remain, so the method returns with EventThread null.
                if (ed == null || (EventFct != null && (ed.EventFct -= EventFct) != null))
                    return;
                m_EventHandlers.Remove(ed);
                // Zeroing the ID stops any drain already in progress. Setting ThreadStop then
                // makes WaitAny return 0, ending the loop. The thread is returned so the caller
                // can wait for it outside the lock.
                ed.InstanceID = 0;
                ed.SyncObj.ThreadStop.Set();
                EventThread = ed.EventThread;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MsgToAllNoahClients(int InstanceID, bool ExcludeRequester, string Msg)
        {
            Global.g_NoahServer.MsgToAllNoahClients(Global.g_NoahServerCookie, ExcludeRequester, Msg);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RequestNoahClientsToDisconnect(int InstanceID)
        {
            Global.g_NoahServer.RequestNoahClientsToDisconnect(Global.g_NoahServerCookie, InstanceID);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void KillNoahApps(int InstanceID, bool KillCaller)
        {
            // Passes 0 when KillCaller is true and the caller's own InstanceID otherwise; the
            // server decides what each value means.
            Global.g_NoahServer.KillNoahApps(Global.g_NoahServerCookie, KillCaller ? 0 : InstanceID);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IDataDescr IDataDescrCreate(int InstanceID, short DataType, short DataFmtStd)
        {
            return new DataDescr(DataType, DataFmtStd);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IManufacModulIds IManufacModulIdsCreate(int InstanceID, short ManufactiorId, short ModuleId)
        {
            return new ManufacModulIds(ManufactiorId, ModuleId);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IProtocol IProtocolCreate(int InstanceID, short Code, List<IDataDescr> DataTypes)
        {
            return new Protocol(Code, DataTypes);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IManufacturerSetup IManufacturerSetupCreate(int InstanceID, int ManufacturerID, string Key, byte[] data)
        {
            return new ManufacturerSetup(ManufacturerID, Key, data);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string[] GetManufacturerSetupKeys(int InstanceID, int ManufacturerID)
        {
            return Global.g_NoahServer.GetManufacturerSetupKeys(ManufacturerID);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IManufacturerSetup[] GetManufacturerSetup(int InstanceID, int ManufacturerID, string[] Keys)
        {
            return Array.ConvertAll(Global.g_NoahServer.GetManufacturerSetup(ManufacturerID, Keys), s => (IManufacturerSetup)new ManufacturerSetup(s.ManufacturerID, s.Key, s.Data));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PutManufacturerSetup(int InstanceID, IManufacturerSetup[] SetupData)
        {
            Global.g_NoahServer.PutManufacturerSetup(Global.g_NoahServerCookie, Array.ConvertAll(SetupData, s => new NoahDataObjects.ManufacturerSetup
            {
                ManufacturerID = s.ManufacturerID(InstanceID), Key = s.Key(InstanceID), Data = s.data(InstanceID)
            }));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IAppPermission IAppPermissionCreate(int InstanceID, int permissionID, string name, NCDataType type, bool required, bool def, bool readOnly, int minLength, int maxLength)
        {
            return new AppPermission(permissionID, name, type, required, def, readOnly, minLength, maxLength);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IMobileCnf IMobileCnfCreate(int InstanceID, bool IsProvisioned, bool InternetEnabled, bool LANEnabled, string HostName, NCAppAccessLevel AccessLevel, NCGeoLocation GeoLocation, string EMail, string proxyHost, int proxyPort, bool useProxy, bool updateCnf, string noahMobileLocalHostAddr, string localWEBAPIAuthorizationAddr, string localWEBAPIResourceAddr, bool ServiceAppsEnabled)
        {
            return new MobileCnf(IsProvisioned, InternetEnabled, LANEnabled, HostName, AccessLevel, GeoLocation, EMail, proxyHost, proxyPort, useProxy, updateCnf,
                noahMobileLocalHostAddr, localWEBAPIAuthorizationAddr, localWEBAPIResourceAddr, ServiceAppsEnabled);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IFastView IFastViewCreate(int InstanceID, DateTime createDate, DateTime lastModifieDate, int version, FastViewDataFormat format, byte[] data)
        {
            return new FastView(new NoahDataObjects.FastView
            {
                CreateDate = createDate, LastModifiedDate = lastModifieDate, Version = version, Format = (int)format, Data = data
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IAcceptDataProcessingAgreement IAcceptDataProcessingAgreementCreate(int InstanceID, int DocumentVersionAccepted, int CountryLCIDAccepted, int LanguageLCIDAccepted, string Title, string Name, string Company, string Email)
        {
            return new AcceptDataProcessingAgreement(DocumentVersionAccepted, CountryLCIDAccepted, LanguageLCIDAccepted, Title, Name, Company, Email);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IDataProcessingAgreement IDataProcessingAgreementCreate(int InstanceID, int CountryLCIDAccepted, int LanguageLCIDAccepted, byte[] document, int documentVersion)
        {
            return new DataProcessingAgreement(documentVersion, CountryLCIDAccepted, LanguageLCIDAccepted, document);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IDataProcessingAgreement GetAgreement(int InstanceID, IDataProcessingAgreement agreement)
        {
            // A null agreement asks the server for the accepted agreement; otherwise the server is
            // asked for the document matching the given country and language LCIDs.
            NoahDataObjects.DataProcessingAgreement a = agreement == null ? Global.g_NoahServer.GetAcceptedAgreement()
                : Global.g_NoahServer.GetAgreement(agreement.CountryLCID(InstanceID), agreement.LanguageLCID(InstanceID));
            return a == null ? null : new DataProcessingAgreement(a.DocumentVersion, a.CountryLCID, a.LanguageLCID, a.Document);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AcceptAgreement(int InstanceID, IAcceptDataProcessingAgreement a)
        {
            return Global.g_NoahServer.AcceptAgreement(Global.g_NoahServerCookie, new NoahDataObjects.AcceptDataProcessingAgreement
            {
                DocumentVersionAccepted = a.DocumentVersionAccepted(InstanceID), CountryLCIDAccepted = a.CountryLCIDAccepted(InstanceID),
                LanguageLCIDAccepted = a.LanguageLCIDAccepted(InstanceID), Title = a.Title(InstanceID), Name = a.Name(InstanceID),
                Company = a.Company(InstanceID), Email = a.Email(InstanceID)
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool RevokeAgreement(int InstanceID)
        {
            return Global.g_NoahServer.RevokeAgreement(Global.g_NoahServerCookie);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IAppAcceptState IAppAcceptStateCreate(int InstanceID, int ModuleID, Privevex.Noah.ClientIF.AcceptState AcceptState)
        {
            return new AppAcceptState(ModuleID, AcceptState);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IAppDataRequirements IAppDataRequirementsCreate(int InstanceID, int ModuleID, string version, int[] readDataTypeCodes, int[] writeDataTypeCodes, int[] messageDataTypeCodes, int[] messageManufacturers, int[] messageTypes, NCAppAccessLevel readPatientData, bool writePatientData, bool messagePatientData)
        {
            return new AppDataRequirements(version, readDataTypeCodes, writeDataTypeCodes, messageDataTypeCodes, messageManufacturers, messageTypes,
                readPatientData, writePatientData, messagePatientData);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IDashboardAlert IDashboardAlertCreate(int InstanceID, Guid AlertGUID, int? NotificationActionID, string Category, string Description, Guid PatientGUID, int? ActionID, string Url, int? ModuleID, string ModuleParameter, string IconUrl, Guid? Group, int AppModuleID, DateTime ReceivedUtc, DateTime LastModifiedUtc, Priority Priority, int? AssigneeUserID, bool IsRead)
        {
            return new DashboardAlert(InstanceID, AlertGUID, NotificationActionID, Category, Description, PatientGUID, ActionID, Url, ModuleID,
                ModuleParameter, IconUrl, Group, AppModuleID, ReceivedUtc, LastModifiedUtc, Priority, AssigneeUserID, IsRead);
        }
        
        
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IDashboardAlertSearchOptions IDashboardAlertSearchOptionsCreate(int InstanceID, AlertAssignee Assignee, int? UserID, int? PatientID, bool? IsRead)
        {
            return new DashboardAlertSearchOptions(InstanceID, Assignee, UserID, PatientID, IsRead);
        }

        /// <summary>
        /// Ping echoes Aux without contacting the server. ServerPing goes through the server proxy
        /// and returns Aux on success or -1 when Ping returns false. ThrowException throws with Aux
        /// in the message. Any other TestType returns 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public long TestFct(int Instance, TestType tt, int Aux)
        {
            switch (tt)
            {
                case TestType.Ping:
                    return Aux;
                case TestType.ServerPing:
                    return Global.g_NoahServerProxy.Ping(Global.g_NoahServerCookie) ? Aux : -1;
                case TestType.ThrowException:
                    throw new InvalidOperationException("TestFct " + Aux);
            }
            return 0L;
        }

        /// <summary>
        /// The event takes the normal queued path, but only to the calling instance's own handlers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void EventTest(int Instance, NCEventType EventType, int UpdatedID, int ActionId, int SessionId, int ModuleId, int UserId, int RunningModuleHandle, string Description)
        {
            FireEventToSpecificInstance(Instance, new NCEventArgs(EventType, UpdatedID, ActionId, SessionId, ModuleId, UserId, RunningModuleHandle, Description));
        }

        /// <summary>
        /// Sets class-wide defaults once, before the class is first used.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static ClientRoot()
        {
            LogROD = LogManager.GetLogger("[ClientRootROD]");
            LogSRQ = LogManager.GetLogger("[ClientRootSRQ]");
            LogGPDP = LogManager.GetLogger("[GPDP]");
            State = RootState.Normal;
            ServerReconnectTime = 15000;
            m_ServerReconnect = true;
            m_ServerConnectRetry = 20;
            m_ModulesCanSetPatient = true;
            CurrentPatientID = 0;
            CurrentUserID = 0;
            m_InitializeCount = 0;
            TimeAllDisconnected = DateTime.MinValue;
            KeepUserTimeSecs = 0;
            RODThreadSleepTime = 300000;
            RODMinTime = 300000;
            RODLevel = 2;
            NetPerfThreshold = -1;
            NetPerfThresholdLock = new object();
            DisconnectModuleEvent = null;
            DisconnectModuleLock = new object();
            AppCheckAliveTime = 3000;
            LogCheckAliveTime = 60000;
            CheckInstanceID = true;
            AdapterChangedTimeout = 50000;
            NetworkAvailableTimeout = 60000;
            ServerReconnectTimeout = -1;
            RestComConnectRetry = 30;
            CheckServerAvailabilityTimeoutMS = 2500;
            AdapterChangedEventsIgnoreTime = 1000;
            AdapterChangedLastHit = DateTime.MinValue;
            AdapterChangedLastHitLock = new object();
            NoahClientUpdateEnabled = true;
            // CloudShimDir and CloudShimTempDir must be assigned before the version, config and
            // zip paths, because those paths are built from them.
            CloudShimDir = Path.Combine(Util.GetNoah4InstallationPath(), "cloudshim");
            CloudShimTempDir = Path.Combine(Util.GetNoah4InstallationPath(), "cloudshimtemp");
            CloudShimVersionFile = Path.Combine(CloudShimDir, "version.txt");
            CloudShimConfigFile = Path.Combine(CloudShimDir, "config.xml");
            CloudShimTempZipFile = Path.Combine(CloudShimTempDir, "cloudshim.zip");
            SchemasNew = @"NOAHClientCore.Files.schemas.new.zip";
            SystemUpdateDir = Path.Combine(Util.GetNoahDataPath(), "SystemUpdate");
            CloudShimVersionKW = "version";
            // The invariant culture keeps the keyword's lowercasing independent of the current
            // culture's casing rules.
            CloudShimMagicNoKW = "magicno".ToLower(CultureInfo.InvariantCulture);
            CloudShimMagicNo = 1290582426;
            AssemblyResolverFirstCall = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CloudShimDownloadPossible()
        {
        }

        /// <summary>
        /// Returns null when no current patient is set (ID 0) or no server object exists; otherwise
        /// the patient is fetched by ID.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private NoahDataObjects.Patient GetCurrentPatient()
        {
            return CurrentPatientID == 0 || Global.g_NoahServer == null ? null : Global.g_NoahServer.GetPatient(CurrentPatientID);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReleaseResources()
        {
        }
    }
}
