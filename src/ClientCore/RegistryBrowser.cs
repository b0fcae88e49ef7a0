/*
 * Keeps the client's configuration in one XML settings file under the machine-wide application
 * data folder and exposes it as static properties and registration methods. Every read goes
 * through GetSetting, which joins a base key and a value name into a slash path and asks the
 * shared SettingsCollection from ClientSettingsCollection for it with a default. Every property
 * write goes through SetSetting, which sets the value and saves the file at once.
 * ReadConfiguration drops the shared collection and the cached server name and port so the next
 * access reloads the file, then pushes lock timeouts and tracking flags into Lock and ClientApp.
 * Modules, action converters and applications are stored as key trees under their own base keys,
 * with ID lists packed into byte arrays of 16-bit pairs. Edits lock the collection and end with
 * Save, and the backup methods save first and then copy or zip the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Runtime.CompilerServices;
using Privevex.Noah.ClientIF;
using Privevex.Noah.ClientCore;
using Privevex.Utility;
using Privevex.Noah.Common;
using log4net;
using System.Net.Sockets;
using System.IO.Compression;
using System.Globalization;
using System.Linq;

namespace Privevex.Noah.ClientCore
{
    public class RegistryBrowser
    {
        /// <summary>
        /// Folder under the common application data folder that holds the settings file; it is the
        /// folder part of ClientSettingsFilePath.
        /// </summary>
        private static readonly string SettingsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)
                                                                   , "NOAH", "Server");

        /// <summary>
        /// Full path of the settings file. The same string instance is the lock object in
        /// ReadConfiguration and ClientSettingsCollection, so resetting and creating the shared
        /// collection cannot interleave.
        /// </summary>
        private static readonly string ClientSettingsFilePath = Path.Combine(SettingsPath, @"ClientSettings.xml");
        /// <summary>
        /// Chooses the backup form in SettingsFileBackup: true writes a zip archive holding the
        /// file, false writes a plain .xml copy.
        /// </summary>
        private static readonly bool ZipBackup = true;
        /// <summary>
        /// Backup folder relative to the common application data folder; BackupPath turns the
        /// backslashes into the platform separator and resolves the leading dot segment.
        /// </summary>
        private static readonly string RelativeBackupPath = @".\NOAH\Server\Backup";

        /// <summary>
        /// Base key for connection values such as ServerName, ServerTCPPort, TenantID and
        /// LastConnectType; each value lives at this key plus a slash and the value name.
        /// </summary>
        private static readonly string ServerCommunicationKey = @"/NOAH/Sections/2.0/ServerCommunication";
        /// <summary>
        /// Base key for client behaviour values such as LanguageID, the lock timeouts and the
        /// module flags.
        /// </summary>
        private static readonly string NoahClientKey = @"/NOAH/Sections/2.0/NoahClient";
        /// <summary>
        /// Port returned by ServerTCPPort when the file holds no ServerTCPPort value.
        /// </summary>
        private static readonly int DefaultServerTCPPort = 8200;

        /// <summary>
        /// Repository keys under which modules are stored. GetInstalledModules and FixModuleEntries
        /// walk every entry, while registration and removal write only to the first element.
        /// </summary>
        private static string[] ModulesRepositoryKeys = { @"/NOAH/Sections/2.0/ModulesRepository" };

        /// <summary>
        /// Standard COM call that looks up the class ID registered for a programmatic identifier;
        /// it returns an HRESULT, and SetLastError makes the Win32 error available through
        /// Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("ole32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int CLSIDFromProgID
        (
            [MarshalAs(UnmanagedType.LPWStr)]
            string lpszProgID,
            out Guid pclsid
        );


        #region Conversion routines

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ConvertAppTypeInInstalledNoahApps()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SetRepositoryversion(string Key, int Version)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void UpgradeRepository()
        {
        }

        #endregion

        /// <summary>
        /// Reloads the configuration from disk. Order matters: the shared collection and the two
        /// cache flags are cleared first, under the same lock ClientSettingsCollection uses, so
        /// every later GetSetting call here builds a fresh collection from the file instead of
        /// reusing values read earlier.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ReadConfiguration()
        {
            lock (ClientSettingsFilePath)
            {
                _SettingsCollection = null;
                _ServerNameRead = _ServerTCPPortRead = false;
            }
            // TenantID and LastConnectType are loaded only here, because their getters return the
            // fields. Passing the current field as the default keeps the previous value when the
            // file has none.
            _TenantID = (Guid)GetSetting(ServerCommunicationKey, "TenantID", _TenantID);
            // The LastConnectType setter writes the value as an int, so it is read back as an int
            // and then cast to the enum.
            _LastConnectType = (Constants.ServerConnectType)(int)GetSetting(ServerCommunicationKey, "LastConnectType", (int)_LastConnectType);
            // Each right-hand side calls a property getter that reads from the freshly loaded
            // collection, so Lock receives the file's timeouts or their defaults of 15000, 125000
            // and 45000.
            Lock.LockTimeout = LockTimeout;
            Lock.EventLockTimeout = EventLockTimeout;
            Lock.UpdateClientLockTimeout = UpdateClientLockTimeout;
            Lock.CollectLockData = CollectLockData;
            // The or-assignment can only switch tracking on: a false value in the file leaves an
            // earlier true in ClientApp unchanged.
            ClientApp.TrackRemoteObejcts |= TrackRemoteObjects;
        }

        /// <summary>
        /// Builds the path as BaseKey + "/" + SubKey, so NoahClientKey with "LockTimeout" gives
        /// that key followed by "/LockTimeout". It asks the collection for the value with
        /// DefaultValue as the fallback. Callers cast the result, so a stored value of a different
        /// type from the one they cast to throws InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static object GetSetting(string BaseKey, string SubKey, object DefaultValue)
        {
            return ClientSettingsCollection().GetValue(BaseKey + "/" + SubKey, DefaultValue);
        }

        /// <summary>
        /// Sets one value and saves the whole file while holding the collection's lock. Each
        /// property setter therefore costs a file write, and no other edit that locks the same
        /// collection can slip in between the set and the save.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SetSetting(SettingsCollection Settings, string BaseKey, string SubKey, object o)
        {
            lock (Settings)
            {
                Settings.SetValue(BaseKey + "/" + SubKey, o);
                Settings.Save();
            }
        }

        /// <summary>
        /// Defaults to the LCID of the current UI culture, while RegionID defaults to that of the
        /// current culture, so a file without these values follows the thread's cultures.
        /// </summary>
        public static int LanguageID
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (int)GetSetting(NoahClientKey, "LanguageID", CultureInfo.CurrentUICulture.LCID);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetSetting(ClientSettingsCollection(), NoahClientKey, "LanguageID", value);
            }
        }

        public static int RegionID
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (int)GetSetting(NoahClientKey, "RegionID", CultureInfo.CurrentCulture.LCID);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetSetting(ClientSettingsCollection(), NoahClientKey, "RegionID", value);
            }
        }

        /// <summary>
        /// Default is 15 * 1000, which is 15000. ReadConfiguration copies this into
        /// Lock.LockTimeout, as it does for EventLockTimeout (125000) and UpdateClientLockTimeout
        /// (45000). A value set here reaches Lock only at the next ReadConfiguration.
        /// </summary>
        public static int LockTimeout
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (int)GetSetting(NoahClientKey, "LockTimeout", 15 * 1000);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetSetting(ClientSettingsCollection(), NoahClientKey, "LockTimeout", value);
            }
        }

        public static int EventLockTimeout
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (int)GetSetting(NoahClientKey, "EventLockTimeout", 125 * 1000);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetSetting(ClientSettingsCollection(), NoahClientKey, "EventLockTimeout", value);
            }
        }

        public static int UpdateClientLockTimeout
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (int)GetSetting(NoahClientKey, "UpdateClientLockTimeout", 45 * 1000);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetSetting(ClientSettingsCollection(), NoahClientKey, "UpdateClientLockTimeout", value);
            }
        }

        /// <summary>
        /// Stored under ServerCommunicationKey rather than NoahClientKey, like the other connection
        /// values below; the default is 15000.
        /// </summary>
        public static int ServerReconnectTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (int)GetSetting(ServerCommunicationKey, "ServerReconnectTime", 15000);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetSetting(ClientSettingsCollection(), ServerCommunicationKey, "ServerReconnectTime", value);
            }
        }

        public static bool ServerReconnect
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (bool)GetSetting(ServerCommunicationKey, "ServerReconnect", true);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetSetting(ClientSettingsCollection(), ServerCommunicationKey, "ServerReconnect", value);
            }
        }

        /// <summary>
        /// Copied by ReadConfiguration into Lock.CollectLockData; it stays false unless the file
        /// says otherwise.
        /// </summary>
        public static bool CollectLockData
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (bool)GetSetting(NoahClientKey, "CollectLockData", false);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetSetting(ClientSettingsCollection(), NoahClientKey, "CollectLockData", value);
            }
        }

        public static bool TrackRemoteObjects
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (bool)GetSetting(NoahClientKey, "TrackRemoteObjects", false);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetSetting(ClientSettingsCollection(), NoahClientKey, "TrackRemoteObjects", value);
            }
        }

        /// <summary>
        /// RODThreadSleepTime and RODMinTime both default to 300000 and RODLevel defaults to 2;
        /// every get reads the collection and nothing is cached.
        /// </summary>
        public static int RODThreadSleepTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (int)GetSetting(NoahClientKey, "RODThreadSleepTime", 300000);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetSetting(ClientSettingsCollection(), NoahClientKey, "RODThreadSleepTime", value);
            }
        }

        public static int RODMinTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (int)GetSetting(NoahClientKey, "RODMinTime", 300000);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetSetting(ClientSettingsCollection(), NoahClientKey, "RODMinTime", value);
            }
        }

        public static int RODLevel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (int)GetSetting(NoahClientKey, "RODLevel", 2);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetSetting(ClientSettingsCollection(), NoahClientKey, "RODLevel", value);
            }
        }

        public static int AppCheckAliveTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (int)GetSetting(NoahClientKey, "AppCheckAliveTime", 3000);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetSetting(ClientSettingsCollection(), NoahClientKey, "AppCheckAliveTime", value);
            }
        }

        public static int NetPerfThreshold
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (int)GetSetting(NoahClientKey, "NetPerfThreshold", -1);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetSetting(ClientSettingsCollection(), NoahClientKey, "NetPerfThreshold", value);
            }
        }

        public static bool CheckInstanceID
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (bool)GetSetting(NoahClientKey, "CheckInstanceID", true);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetSetting(ClientSettingsCollection(), NoahClientKey, "CheckInstanceID", value);
            }
        }

        public static bool ModulesCanSetPatient
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (bool)GetSetting(NoahClientKey, "ModulesCanSetPatient", true);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetSetting(ClientSettingsCollection(), NoahClientKey, "ModulesCanSetPatient", value);
            }
        }

        /// <summary>
        /// AdapterChangedTimeout (50000) and NetworkAvailableTimeout (60000) are read from the
        /// collection on every get, so a set takes effect for the next reader at once.
        /// </summary>
        public static int AdapterChangedTimeout
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (int)GetSetting(ServerCommunicationKey, "AdapterChangedTimeout", 50000);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetSetting(ClientSettingsCollection(), ServerCommunicationKey, "AdapterChangedTimeout", value);
            }
        }

        public static int NetworkAvailableTimeout
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (int)GetSetting(ServerCommunicationKey, "NetworkAvailableTimeout", 60000);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetSetting(ClientSettingsCollection(), ServerCommunicationKey, "NetworkAvailableTimeout", value);
            }
        }

        public static int ServerReconnectTimeout
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (int)GetSetting(ServerCommunicationKey, "ServerReconnectTimeout", -1);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetSetting(ClientSettingsCollection(), ServerCommunicationKey, "ServerReconnectTimeout", value);
            }
        }

        public static int RestComConnectRetry
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (int)GetSetting(ServerCommunicationKey, "RestComConnectRetry", 30);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetSetting(ClientSettingsCollection(), ServerCommunicationKey, "RestComConnectRetry", value);
            }
        }

        /// <summary>
        /// Default 2500; the value name carries its unit, milliseconds.
        /// </summary>
        public static int CheckServerAvailabilityTimeoutMS
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (int)GetSetting(ServerCommunicationKey, "CheckServerAvailabilityTimeoutMS", 2500);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetSetting(ClientSettingsCollection(), ServerCommunicationKey, "CheckServerAvailabilityTimeoutMS", value);
            }
        }

        public static int AdapterChangedEventsIgnoreTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (int)GetSetting(ServerCommunicationKey, "AdapterChangedEventsIgnoreTime", 1000);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetSetting(ClientSettingsCollection(), ServerCommunicationKey, "AdapterChangedEventsIgnoreTime", value);
            }
        }

        public static bool MustLoadNoah2Modules
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (bool)GetSetting(NoahClientKey, "MustLoadNoah2Modules", false);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetSetting(ClientSettingsCollection(), NoahClientKey, "MustLoadNoah2Modules", value);
            }
        }

        /// <summary>
        /// Returns null when the file holds no path, because the default passed in is null.
        /// </summary>
        public static string NoahExtensionDLLPath
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (string)GetSetting(NoahClientKey, "NoahExtensionDLLPath", null);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetSetting(ClientSettingsCollection(), NoahClientKey, "NoahExtensionDLLPath", value);
            }
        }

        public static bool NoahClientUpdateFailed
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (bool)GetSetting(NoahClientKey, "NoahClientUpdateFailed", false);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetSetting(ClientSettingsCollection(), NoahClientKey, "NoahClientUpdateFailed", value);
            }
        }

        /// <summary>
        /// _ServerNameRead and _ServerTCPPortRead record whether the matching cached field has been
        /// loaded; ReadConfiguration clears both so the next get rereads the file.
        /// </summary>
        private static bool _ServerNameRead = false;
        private static string _ServerName;
        private static bool _ServerTCPPortRead = false;
        private static int _ServerTCPPort = 0;
        /// <summary>
        /// _ServerTCPPortSignalR, _ServerTCPPortCloud, _IdPServerName, _IdPPort, the two log flags
        /// and _BestNICDomainName serve only as defaults for their getters; the setters write the
        /// file but leave these fields unchanged.
        /// </summary>
        private static int _ServerTCPPortSignalR = 8206;
        private static int _ServerTCPPortCloud = 443;
        /// <summary>
        /// Filled by ReadConfiguration and by the TenantID setter; the getter never reads the file.
        /// </summary>
        private static Guid _TenantID;
        private static string _IdPServerName;
        private static int _IdPPort = 443;
        private static bool _GenuineChannelsLog = false;
        private static bool _GenuineChannelsLogsUseClient = false;
        private static string _BestNICDomainName = @"noah.local";
        /// <summary>
        /// Starts as REST and is kept until ReadConfiguration finds a stored value or the setter
        /// runs.
        /// </summary>
        private static Constants.ServerConnectType _LastConnectType = Constants.ServerConnectType.REST;
        /// <summary>
        /// Shared collection, created on demand by ClientSettingsCollection and set back to null by
        /// ReadConfiguration.
        /// </summary>
        private static SettingsCollection _SettingsCollection;
        private static bool _MustSaveSettings = false;

        /// <summary>
        /// Cached. The first get reads the file, using 8200 when no port is stored, and later gets
        /// return the field until ReadConfiguration clears _ServerTCPPortRead.
        /// </summary>
        public static int ServerTCPPort
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (!_ServerTCPPortRead)
                {
                    _ServerTCPPort = (int)GetSetting(ServerCommunicationKey, "ServerTCPPort", DefaultServerTCPPort);
                    _ServerTCPPortRead = true;
                }
                return _ServerTCPPort;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // The cache is updated before the write, so later gets return the new port without
                // reading the file.
                _ServerTCPPort = value;
                _ServerTCPPortRead = true;
                SetSetting(ClientSettingsCollection(), ServerCommunicationKey, "ServerTCPPort", value);
            }
        }

        public static int ServerTCPPortSignalR
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (int)GetSetting(ServerCommunicationKey, "ServerTCPPortSignalR", _ServerTCPPortSignalR);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetSetting(ClientSettingsCollection(), ServerCommunicationKey, "ServerTCPPortSignalR", value);
            }
        }

        public static int ServerTCPPortCloud
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (int)GetSetting(ServerCommunicationKey, "ServerTCPPortCloud", _ServerTCPPortCloud);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetSetting(ClientSettingsCollection(), ServerCommunicationKey, "ServerTCPPortCloud", value);
            }
        }

        /// <summary>
        /// Returns the field alone, so before ReadConfiguration or a set it holds the field's
        /// initial value, whatever the file contains.
        /// </summary>
        public static Guid TenantID
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _TenantID;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _TenantID = value;
                SetSetting(ClientSettingsCollection(), ServerCommunicationKey, "TenantID", value);
            }
        }

        /// <summary>
        /// With no stored name the default is _IdPServerName, which nothing in this class assigns,
        /// so the getter then returns null.
        /// </summary>
        public static string IdPServerName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (string)GetSetting(ServerCommunicationKey, "IdPServerName", _IdPServerName);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetSetting(ClientSettingsCollection(), ServerCommunicationKey, "IdPServerName", value);
            }
        }

        public static int IdPPort
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (int)GetSetting(ServerCommunicationKey, "IdPPort", _IdPPort);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetSetting(ClientSettingsCollection(), ServerCommunicationKey, "IdPPort", value);
            }
        }

        /// <summary>
        /// The property name doubles as the stored value name, so changing the string would stop
        /// existing entries from being read; the default is 0.
        /// </summary>
        public static int ClinetTCPPort
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (int)GetSetting(ServerCommunicationKey, "ClinetTCPPort", 0);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetSetting(ClientSettingsCollection(), ServerCommunicationKey, "ClinetTCPPort", value);
            }
        }

        /// <summary>
        /// Cached like ServerTCPPort; with no stored name, the first get returns "localhost".
        /// </summary>
        public static string ServerName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (!_ServerNameRead)
                {
                    _ServerName = (string)GetSetting(ServerCommunicationKey, "ServerName", "localhost");
                    _ServerNameRead = true;
                }
                return _ServerName;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _ServerName = value;
                _ServerNameRead = true;
                SetSetting(ClientSettingsCollection(), ServerCommunicationKey, "ServerName", value);
            }
        }

        public static bool GenuineChannelsLog
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (bool)GetSetting(ServerCommunicationKey, "GenuineChannelsLog", _GenuineChannelsLog);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetSetting(ClientSettingsCollection(), ServerCommunicationKey, "GenuineChannelsLog", value);
            }
        }

        public static bool GenuineChannelLogsUseClient
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (bool)GetSetting(ServerCommunicationKey, "GenuineChannelLogsUseClient", _GenuineChannelsLogsUseClient);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetSetting(ClientSettingsCollection(), ServerCommunicationKey, "GenuineChannelLogsUseClient", value);
            }
        }

        public static string BestNICDomainName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (string)GetSetting(ServerCommunicationKey, "BestNICDomainName", _BestNICDomainName);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                SetSetting(ClientSettingsCollection(), ServerCommunicationKey, "BestNICDomainName", value);
            }
        }

        /// <summary>
        /// Kept as the enum in _LastConnectType and stored as an int in the file; the setter
        /// updates the field before saving.
        /// </summary>
        public static Constants.ServerConnectType LastConnectType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _LastConnectType;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _LastConnectType = value;
                SetSetting(ClientSettingsCollection(), ServerCommunicationKey, "LastConnectType", (int)value);
            }
        }

        /// <summary>
        /// Loads the collection from ClientSettingsFilePath on first use and hands the same
        /// instance to every caller until ReadConfiguration drops it. The path lock guards only
        /// creation; callers that edit the collection lock on the returned instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static SettingsCollection ClientSettingsCollection()
        {
            lock (ClientSettingsFilePath)
            {
                if (_SettingsCollection == null)
                    _SettingsCollection = new SettingsCollection(ClientSettingsFilePath);
                return _SettingsCollection;
            }
        }

        #region Modules

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void AllocModuleArray(ref Module[] m, int Count, int Index)
        {
        }

        /// <summary>
        /// Copies one stored value into the matching Module field and returns false for names it
        /// does not know, which GetInstalledModules uses to find stray values. The casts follow the
        /// types RegisterModule writes, so a value stored with another type throws. ExeType is
        /// stored as an int and converted to the enum.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool AddValue(Module m, KeyValuePair<string, object> kvp)
        {
            switch (kvp.Key)
            {
                case "ManufactureID": m.m_ManufacturerID = (int)kvp.Value; break;
                case "ManufactureModuleID": m.m_ManufactureModuleID = (int)kvp.Value; break;
                case "ModuleName": m.m_ModuleName = (string)kvp.Value; break;
                case "Version": m.m_Version = (string)kvp.Value; break;
                case "ModuleCategory": m.m_ModuleCategory = (int)kvp.Value; break;
                case "ExeType": m.m_ExeType = (NoahVersionType)(int)kvp.Value; break;
                case "ClassPath": m.m_ClassPath = (string)kvp.Value; break;
                case "ButtonDLLPath": m.m_ButtonDLLPath = (string)kvp.Value; break;
                case "HelpPath": m.m_HelpPath = (string)kvp.Value; break;
                case "PrintHandler": m.m_PrintHandler = (string)kvp.Value; break;
                case "Show": m.m_Show = (bool)kvp.Value; break;
                // ID lists are byte arrays of 4-byte records. DecodeWordPairs splits them and the
                // Make...List helpers wrap each pair, so 8 bytes become a two-element list.
                case "ActionMake": m.m_ActionMake = MakeDataDescrList(DecodeWordPairs((byte[])kvp.Value)); break;
                case "ActionShow": m.m_ActionShow = MakeDataDescrList(DecodeWordPairs((byte[])kvp.Value)); break;
                case "SubSelect": m.m_SubSelect = MakeModuleDescrList(DecodeWordPairs((byte[])kvp.Value)); break;
                case "ModuleAlias": m.m_ModuleAlias = MakeModuleDescrList(DecodeWordPairs((byte[])kvp.Value)); break;
                case "IMCServer": m.m_IMCServer = (string)kvp.Value; break;
                // The stored name UninstallCmd fills m_UnregistrationCmd; RegisterModule writes it
                // under the same name.
                case "UninstallCmd": m.m_UnregistrationCmd = (string)kvp.Value; break;
                case "RegistrationDate": m.m_RegistrationDate = (DateTime)kvp.Value; break;
                case "RemoveModuleDate": m.m_RemoveModuleDate = (DateTime)kvp.Value; break;
                default: return false;
            }
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsSubselectModule(Module m, Module[] OldM, int Count)
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Module GetModule(ManufacModulIds mmi, Module[] OldM, int Count)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void AddModuleToNewList(Module nm, Module[] NewM, ref int Index)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool ExistSubselectInInstalled(Module Mod, Module[] OldM, int Count)
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Module[] FixSubSelect(Module[] OldM, int Count)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool FileExists(string p)
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Module[] FixMissingModulesRemoveNoah2Modules(Module[] OldM, bool RemoveNoah2Modules)
        {
            return null;
        }

        /// <summary>
        /// Completes deferred removals. Each module whose RemoveModuleDate is now or earlier is
        /// deleted from the file at once. A module without a date fails the lifted comparison and
        /// is kept. The returned array holds only modules with no date, so a module dated for later
        /// is hidden from callers but stays in the file until that time passes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Module[] FixUnregisteredModules(int InstanceID, Module[] OldM)
        {
            foreach (Module m in OldM)
                if (m.m_RemoveModuleDate <= DateTime.Now)
                    UnregisterModulePermanent(InstanceID, m.m_ManufacturerID, m.m_ManufactureModuleID, ClientSettingsCollection());
            return Array.FindAll(OldM, m => !m.m_RemoveModuleDate.HasValue);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool RemoveNoah2Modules()
        {
            return true;
        }

        /// <summary>
        /// Builds a Module for every sub key of every repository key while holding the collection's
        /// lock. Each value goes through AddValue. When RemoveBadKeys is set, unknown names are
        /// removed from the collection, but this method does not save. Protocols sit under a
        /// Protocols sub key, with one value per protocol named by MakeProtocolName.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Module[] GetInstalledModules(int InstanceID, SettingsCollection sc, bool RemoveBadKeys)
        {
            var l = new List<Module>();
            lock (sc)
            {
                foreach (string rk in ModulesRepositoryKeys)
                {
                    foreach (string sk in sc.GetSubKeys(rk))
                    {
                        string key = rk + "/" + sk;
                        var m = new Module();
                        foreach (KeyValuePair<string, object> kvp in sc.GetValues(key))
                            if (!AddValue(m, kvp) && RemoveBadKeys)
                                sc.RemoveValue(key + "/" + kvp.Key);
                        // The code is read from the value name after the prefix.
                        // MakeProtocolName(0) is "Protocol0", which has length 9, so the substring
                        // starts at 8 and "Protocol12" yields 12. A name with a non-numeric tail
                        // makes short.Parse throw.
                        if (sc.KeyExists(key + "/Protocols"))
                            m.m_Protocols = sc.GetValues(key + "/Protocols").ConvertAll(v => (IProtocol)new Protocol(
                                short.Parse(v.Key.Substring(MakeProtocolName(0).Length - 1)), MakeDataDescrList(DecodeWordPairs((byte[])v.Value))));
                        // The combined module ID is derived after all values are read, from the
                        // two parts AddValue set; a missing part leaves that field as the new
                        // Module had it.
                        m.m_ModuleID = Util.MakeModuleID(m.m_ManufacturerID, m.m_ManufactureModuleID);
                        l.Add(m);
                    }
                }
            }
            return l.ToArray();
        }

        /// <summary>
        /// Reads every module with stray values pruned, then applies FixUnregisteredModules.
        /// Modules marked by UnregisterModule are deleted once due and hidden until then.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Module[] GetInstalledModules(int InstanceID)
        {
            return FixUnregisteredModules(InstanceID, GetInstalledModules(InstanceID, ClientSettingsCollection(), true));
        }

        /// <summary>
        /// Two signed 16-bit values read from one 4-byte record of a stored ID list.
        /// </summary>
        private class WordPair
        {
            public short m_w1;
            public short m_w2;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public WordPair(short w1, short w2)
            {
                m_w1 = w1;
                m_w2 = w2;
            }

        }

        /// <summary>
        /// Reads the array in 4-byte steps with BitConverter, so the byte order is the machine's.
        /// The condition i + 3 &lt; bs.Length drops a short tail: 10 bytes give two pairs and the
        /// last 2 bytes are ignored. An empty array gives an empty list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<WordPair> DecodeWordPairs(Byte[] bs)
        {
            var l = new List<WordPair>();
            for (int i = 0; i + 3 < bs.Length; i += 4)
                l.Add(new WordPair(BitConverter.ToInt16(bs, i), BitConverter.ToInt16(bs, i + 2)));
            return l;
        }

        /// <summary>
        /// Copies only the first two bytes of ba2 into ba at Pos and Pos + 1; ba must have room for
        /// both.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void AddTwoBytes(int Pos, byte[] ba, byte[] ba2)
        {
            ba[Pos] = ba2[0];
            ba[Pos + 1] = ba2[1];
        }

        /// <summary>
        /// Maps each pair to ManufacModulIds as manufacturer ID first and module ID second, the
        /// order IManufacModulIdsToByteArray writes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<IManufacModulIds> MakeModuleDescrList(List<WordPair> wpl)
        {
            return wpl.ConvertAll(wp => (IManufacModulIds)new ManufacModulIds(wp.m_w1, wp.m_w2));
        }

        /// <summary>
        /// Inverse of DecodeWordPairs for ID lists. A null list gives null, which RegisterModule
        /// then leaves unwritten. Otherwise each entry fills 4 bytes, so 3 entries give 12 bytes,
        /// with the manufacturer ID at offset i * 4 and the module ID at i * 4 + 2.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static byte[] IManufacModulIdsToByteArray(List<IManufacModulIds> imml)
        {
            if (imml == null)
                return null;
            byte[] ba = new byte[imml.Count * 4];
            for (int i = 0; i < imml.Count; i++)
            {
                // Only the first two bytes of each GetBytes result are kept by AddTwoBytes; on a
                // little-endian machine these are the low-order bytes.
                AddTwoBytes(i * 4, ba, BitConverter.GetBytes(imml[i].ManufactureID(0)));
                AddTwoBytes(i * 4 + 2, ba, BitConverter.GetBytes(imml[i].ManufactureModuleID(0)));
            }
            return ba;
        }

        /// <summary>
        /// Same pairing for data descriptors: the first value is DataType and the second is
        /// DataFmtStd.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<IDataDescr> MakeDataDescrList(List<WordPair> wpl)
        {
            return wpl.ConvertAll(wp => (IDataDescr)new DataDescr(wp.m_w1, wp.m_w2));
        }

        /// <summary>
        /// Encodes data descriptors by repacking DataType and DataFmtStd into ManufacModulIds and
        /// reusing the ID-list encoder. Both kinds therefore share the 4-byte layout that
        /// MakeDataDescrList reads back. Null stays null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static byte[] IDataDescrListToByteArray(List<IDataDescr> iddl)
        {
            return iddl == null ? null : IManufacModulIdsToByteArray(iddl.ConvertAll(d => (IManufacModulIds)new ManufacModulIds(d.DataType(0), d.DataFmtStd(0))));
        }

        /// <summary>
        /// Wraps a GUID string in braces when it lacks a leading brace; anything Util.IsGUID
        /// rejects, such as a file path, is returned unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string AddCurlyBrackets(string Value)
        {
            return Util.IsGUID(Value) && !Value.StartsWith("{") ? "{" + Value + "}" : Value;
        }

        /// <summary>
        /// A protocol value name is the word Protocol followed by the code, so code 5 gives
        /// "Protocol5"; GetInstalledModules strips this prefix by its length.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string MakeProtocolName(short Code)
        {
            return "Protocol" + Code;
        }

        /// <summary>
        /// Writes one byte-array value per protocol under Key. A null protocol list writes nothing.
        /// A protocol with a null data-type list still gets a value: an empty byte array.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void InstallProtocols(SettingsCollection sc, string Key, List<IProtocol> Protocols)
        {
            foreach (IProtocol p in Protocols ?? new List<IProtocol>())
                sc.SetValue(Key + "/" + MakeProtocolName(p.Code(0)), IDataDescrListToByteArray(p.DataTypes(0) ?? new List<IDataDescr>()));
        }

        /// <summary>
        /// A module entry is keyed by the repository key plus the combined ID from
        /// Util.MakeModuleID, so the same manufacturer and module ID pair always maps to the same
        /// entry.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string MakeModuleKey(string ModuleRepositoryKey, int ManufactureID, int ManufactureModuleID)
        {
            return ModuleRepositoryKey + "/" + Util.MakeModuleID(ManufactureID, ManufactureModuleID);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool SettingIsEqual(SettingsCollection sc, string key, string compareValue)
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool SettingIsEqual(SettingsCollection sc, string key, byte[] compareValue)
        {
            return true;
        }

        /// <summary>
        /// Writes a module entry from scratch. When a different replacement module ID is given,
        /// that module is removed first, and FireRemovedEvent tells whether it existed. The old
        /// entry for this module is then deleted and rewritten under the lock, so values left out
        /// this time do not survive from an earlier registration.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool RegisterModule(int InstanceID, string ModuleRepositoryKey,
            int ManufactureID, int ManufactureModuleID, int? ReplaceManufactorModuleID, string ModuleName,
            string Version, int ModuleCategory, string CLSIDorPath, NoahVersionType ExeType, string ButtonDLLPath,
            string HelpPath, string PrintHandler, bool Show, List<IDataDescr> ActionMake, List<IDataDescr> ActionShow,
            List<IProtocol> Protocols, List<IManufacModulIds> SubSelect,
            List<IManufacModulIds> ModuleAlias, string IMCServer, string UninstallCmd,
            out bool FireRemovedEvent, out bool Reinstalled)
        {
            SettingsCollection sc = ClientSettingsCollection();
            // The && chain short-circuits, so UnregisterModulePermanent, which saves the file
            // itself, runs only when a replacement ID is present and differs from the new one.
            FireRemovedEvent = ReplaceManufactorModuleID.HasValue && ReplaceManufactorModuleID.Value != ManufactureModuleID
                && UnregisterModulePermanent(InstanceID, ManufactureID, ReplaceManufactorModuleID.Value, sc);
            string key = MakeModuleKey(ModuleRepositoryKey, ManufactureID, ManufactureModuleID);
            // RegistrationDate is set to now on every call, including reinstalls.
            var values = new Dictionary<string, object>
            {
                { "ManufactureID", ManufactureID }, { "ManufactureModuleID", ManufactureModuleID }, { "ModuleName", ModuleName },
                { "Version", Version }, { "ModuleCategory", ModuleCategory }, { "ExeType", (int)ExeType }, { "ClassPath", CLSIDorPath },
                { "ButtonDLLPath", ButtonDLLPath }, { "HelpPath", HelpPath }, { "PrintHandler", PrintHandler }, { "Show", Show },
                { "ActionMake", IDataDescrListToByteArray(ActionMake) }, { "ActionShow", IDataDescrListToByteArray(ActionShow) },
                { "SubSelect", IManufacModulIdsToByteArray(SubSelect) }, { "ModuleAlias", IManufacModulIdsToByteArray(ModuleAlias) },
                { "IMCServer", IMCServer }, { "UninstallCmd", UninstallCmd }, { "RegistrationDate", DateTime.Now }
            };
            lock (sc)
            {
                // Reinstalled reports whether an entry for this module existed before the call.
                Reinstalled = sc.RemoveKey(key);
                foreach (KeyValuePair<string, object> kvp in values)
                    if (kvp.Value != null)
                        sc.SetValue(key + "/" + kvp.Key, kvp.Value);
                InstallProtocols(sc, key + "/Protocols", Protocols);
                // One save covers the removal, all values and the protocols.
                sc.Save();
            }
            return true;
        }

        /// <summary>
        /// Registers a module of type NoahVersionType.Noah3 in the first repository key, with no
        /// replacement and no Version. The class path gets braces if it is a bare GUID, and the
        /// removal flag from RegisterModule is discarded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool RegisterModule2(int InstanceID, int ManufactureID, int ManufactureModuleID, string ModuleName,
            int ModuleCategory, string ClassPath, string ButtonDLLPath,
            string HelpPath, string PrintHandler, bool Show, List<IDataDescr> ActionMake, List<IDataDescr> ActionShow,
            List<IProtocol> Protocols, List<IManufacModulIds> SubSelect,
            List<IManufacModulIds> ModuleAlias, string IMCServer, string UninstallCmd, out bool Reinstalled)
        {
            bool FireRemovedEvent;
            return RegisterModule(InstanceID, ModulesRepositoryKeys[0], ManufactureID, ManufactureModuleID, null, ModuleName, null,
                ModuleCategory, AddCurlyBrackets(ClassPath), NoahVersionType.Noah3, ButtonDLLPath, HelpPath, PrintHandler, Show, ActionMake,
                ActionShow, Protocols, SubSelect, ModuleAlias, IMCServer, UninstallCmd, out FireRemovedEvent, out Reinstalled);
        }

        /// <summary>
        /// Same as RegisterModule2, but with NoahVersionType.Noah4 and the class path passed
        /// through unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool RegisterModule3(int InstanceID, int ManufactureID, int ManufactureModuleID, string ModuleName, int ModuleCategory
                    , string ClassPath, string ButtonDLLPath
                    , string HelpPath, string PrintHandler, bool Show, List<IDataDescr> ActionMake, List<IDataDescr> ActionShow
                    , List<IProtocol> Protocols, List<IManufacModulIds> SubSelect
                    , List<IManufacModulIds> ModuleAlias, string IMCServer, string UninstallCmd, out bool Reinstalled)
        {
            bool FireRemovedEvent;
            return RegisterModule(InstanceID, ModulesRepositoryKeys[0], ManufactureID, ManufactureModuleID, null, ModuleName, null,
                ModuleCategory, ClassPath, NoahVersionType.Noah4, ButtonDLLPath, HelpPath, PrintHandler, Show, ActionMake,
                ActionShow, Protocols, SubSelect, ModuleAlias, IMCServer, UninstallCmd, out FireRemovedEvent, out Reinstalled);
        }

        /// <summary>
        /// NoahVersionType.Noah4 registration that can replace an older module ID. ModuleReplaced
        /// receives RegisterModule's FireRemovedEvent, and SubSelect is passed as null so no
        /// SubSelect value is written.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool RegisterModule4(int InstanceID, int ManufactureID,
            int ManufactureModuleID, int? ReplaceManufactorModuleID, string ModuleName,
            string Version, int ModuleCategory, string ExePath, string ButtonDLLPath,
            string HelpPath, string PrintHandler, bool Show, List<IDataDescr> ActionMake, List<IDataDescr> ActionShow,
            List<IProtocol> Protocols,
            List<IManufacModulIds> ModuleAlias, string IMCServer, string UninstallCmd,
            out bool ModuleReplaced, out bool Reinstalled)
        {
            return RegisterModule(InstanceID, ModulesRepositoryKeys[0], ManufactureID, ManufactureModuleID, ReplaceManufactorModuleID,
                ModuleName, Version, ModuleCategory, ExePath, NoahVersionType.Noah4, ButtonDLLPath, HelpPath, PrintHandler, Show,
                ActionMake, ActionShow, Protocols, null, ModuleAlias, IMCServer, UninstallCmd, out ModuleReplaced, out Reinstalled);
        }

        /// <summary>
        /// Deletes the module's entry under the first repository key and saves even when nothing
        /// was removed; returns whether the entry existed. The callers in this class pass
        /// ClientSettingsCollection() as sc.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool UnregisterModulePermanent(int InstanceID, int ManufactureID,
            int ManufactureModuleID, SettingsCollection sc)
        {
            lock (sc)
            {
                bool removed = sc.RemoveKey(MakeModuleKey(ModulesRepositoryKeys[0], ManufactureID, ManufactureModuleID));
                sc.Save();
                return removed;
            }
        }

        /// <summary>
        /// Marks the module instead of deleting it: writes RemoveModuleDate = now through
        /// SetSetting, which saves. The next GetInstalledModules sees a date not later than now and
        /// deletes the entry. Returns false without writing when the module has no entry.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool UnregisterModuleAtDate(int InstanceID, int ManufactureID, int ManufactureModuleID, SettingsCollection sc)
        {
            string key = MakeModuleKey(ModulesRepositoryKeys[0], ManufactureID, ManufactureModuleID);
            if (!sc.KeyExists(key))
                return false;
            SetSetting(sc, key, "RemoveModuleDate", DateTime.Now);
            return true;
        }

        /// <summary>
        /// The public removal is deferred: the module stays in the file until the next
        /// GetInstalledModules call completes the deletion.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool UnregisterModule(int InstanceID, int ManufactureID, int ManufactureModuleID)
        {
            return UnregisterModuleAtDate(InstanceID, ManufactureID, ManufactureModuleID, ClientSettingsCollection());
        }
        #endregion

        #region ActionConverter
        /// <summary>
        /// Base key for action converters; each converter is a sub key named by
        /// MakeActionConverterName.
        /// </summary>
        private static readonly string ActionConvertersKey = @"/NOAH/Sections/2.0/ActionConverters";

        /// <summary>
        /// Joins the data type and the two formats with underscores and appends _Validate when
        /// flagged. So 3, 1, 2 and true give "3_1_2_Validate", and with false "3_1_2", making a
        /// validating and a plain converter for the same conversion separate entries.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string MakeActionConverterName(int DataType, short FromDataFmt, short ToDataFmt,
            bool ValidateFlag)
        {
            return DataType + "_" + FromDataFmt + "_" + ToDataFmt + (ValidateFlag ? "_Validate" : "");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string MakeActionConverterKey(int DataType, short FromDataFmt, short ToDataFmt, bool ValidateFlag)
        {
            return ActionConvertersKey + "/" + MakeActionConverterName(DataType, FromDataFmt, ToDataFmt, ValidateFlag);
        }

        /// <summary>
        /// Builds one ActionConverter per sub key, reading six values with defaults when absent:
        /// version 0, an empty class path, zeros and false. The sub key name itself is not parsed.
        /// The casts to short match what RegisterActionConverter writes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<IActionConverter> GetInstalledActionConverters(int InstanceID)
        {
            SettingsCollection sc = ClientSettingsCollection();
            List<IActionConverter> l = new List<IActionConverter>();
            lock (sc)
                foreach (string n in sc.GetSubKeys(ActionConvertersKey))
                {
                    string k = ActionConvertersKey + "/" + n + "/";
                    l.Add(new ActionConverter((NoahVersionType)sc.GetValue(k + "VersionType", 0), (string)sc.GetValue(k + "ClassPath", ""),
                        (short)sc.GetValue(k + "DataType", (short)0), (short)sc.GetValue(k + "FromDataFmt", (short)0),
                        (short)sc.GetValue(k + "ToDataFmt", (short)0), (bool)sc.GetValue(k + "ValidateFlag", false)));
                }
            return l;
        }

        /// <summary>
        /// Linear search through the format codes of a data type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool DataFmtStdExists(short d, short[] ia)
        {
            return Array.IndexOf(ia, d) >= 0;
        }

        /// <summary>
        /// With CheckInput set, the data type must exist in Global.g_Root's list and both formats
        /// must be among its formats; otherwise the method returns false and writes nothing. A
        /// converter with the same four identifying values is overwritten.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool RegisterActionConverter(int InstanceID, bool CheckInput, NoahVersionType VersionType, string CLSIDorPath,
                        short DataType, short FromDataFmt, short ToDataFmt, bool ValidateFlag)
        {
            // dt stays null when checks are off; the next condition reads it only when CheckInput
            // is set.
            IDataType dt = CheckInput ? Global.g_Root.GetDataTypes().Find(d => d.Code(InstanceID) == DataType) : null;
            if (CheckInput && (dt == null || !DataFmtStdExists(FromDataFmt, dt.DataFmts(InstanceID)) || !DataFmtStdExists(ToDataFmt, dt.DataFmts(InstanceID))))
                return false;
            SettingsCollection sc = ClientSettingsCollection();
            string k = MakeActionConverterKey(DataType, FromDataFmt, ToDataFmt, ValidateFlag) + "/";
            lock (sc)
            {
                sc.SetValue(k + "VersionType", (int)VersionType);
                sc.SetValue(k + "ClassPath", CLSIDorPath);
                sc.SetValue(k + "DataType", DataType);
                sc.SetValue(k + "FromDataFmt", FromDataFmt);
                sc.SetValue(k + "ToDataFmt", ToDataFmt);
                sc.SetValue(k + "ValidateFlag", ValidateFlag);
                sc.Save();
            }
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool RegisterActionConverter(int InstanceID, NoahVersionType VersionType, string CLSIDorPath,
            short DataType, short FromDataFmt, short ToDataFmt, bool ValidateFlag)
        {
            // Public entry that validates the data type and both formats before writing.
            return RegisterActionConverter(InstanceID, true, VersionType, CLSIDorPath, DataType, FromDataFmt, ToDataFmt, ValidateFlag);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool RegisterActionConverterUnchecked(int InstanceID, NoahVersionType VersionType, string CLSIDorPath,
            short DataType, short FromDataFmt, short ToDataFmt, bool ValidateFlag)
        {
            return true;
        }

        /// <summary>
        /// Removes the converter's key; returns false and skips saving when no such key exists.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool UnregisterActionConverter(short DataType, short FromDataFmt, short ToDataFmt, bool ValidateFlag)
        {
            SettingsCollection sc = ClientSettingsCollection();
            lock (sc)
            {
                if (!sc.RemoveKey(MakeActionConverterKey(DataType, FromDataFmt, ToDataFmt, ValidateFlag)))
                    return false;
                sc.Save();
            }
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RegisterAllActionConverters()
        {
        }


        #endregion


        #region NoahApp
        /// <summary>
        /// Base key for registered applications, laid out as company sub keys that hold application
        /// sub keys.
        /// </summary>
        private static readonly string NoahAppsKey = @"/NOAH/Sections/2.0/NoahApps";

        /// <summary>
        /// Builds the two-level key: base, then company, then application.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string MakeNoahAppCAKey(string CompanyName, string AppName)
        {
            return NoahAppsKey + "/" + CompanyName + "/" + AppName;
        }

        /// <summary>
        /// Encodes an app type as Noah3Mode, a colon and AppDescr, so mode 1 with description
        /// Viewer gives "1:Viewer". Null gives an empty string, which ToNoahAppType reads back as
        /// null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string FromNoahAppType(NoahAppType AppType)
        {
            return AppType == null ? "" : AppType.Noah3Mode + ":" + AppType.AppDescr;
        }

        /// <summary>
        /// Splits at the first colon only, so the description may contain colons: "1:a:b" gives
        /// mode 1 and description "a:b". A string without a colon gives null. A non-numeric mode
        /// makes int.Parse throw, and a non-string value fails the cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static NoahAppType ToNoahAppType(object Value)
        {
            string[] s = ((string)Value).Split(new[] { ':' }, 2);
            return s.Length < 2 ? null : new NoahAppType(int.Parse(s[0]), s[1]);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool SetNoahAppType(SettingsCollection sc, string OldKey, string NewKey, NoahAppType AppType, bool OnlyIfNotExist)
        {
            return true;
        }

        /// <summary>
        /// Moves the preferred marker for an app type to NewKey. Any other app holding the same
        /// preferred type either blocks the move when OnlyIfNotExist is set, returning false before
        /// anything changes, or loses its marker. The method does not save; callers hold the lock
        /// and save.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool SetPreferredNoahApp(SettingsCollection sc, string NewKey, NoahAppType PreferredAppType, bool OnlyIfNotExist)
        {
            // GetInstalledNoahApps locks the shared collection again. When sc is that collection,
            // the re-entrant Monitor lock lets the same thread take it while the caller already
            // holds it.
            foreach (NoahApp na in GetInstalledNoahApps())
            {
                string k = MakeNoahAppCAKey(na.m_CompanyName, na.m_AppName);
                // NewKey itself is skipped, so an app that registers again neither blocks nor
                // clears its own marker.
                if (k == NewKey || na.m_PreferredAppType != PreferredAppType)
                    continue;
                if (OnlyIfNotExist)
                    return false;
                sc.RemoveValue(k + "/PreferredAppType");
            }
            sc.SetValue(NewKey + "/PreferredAppType", FromNoahAppType(PreferredAppType));
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool CheckPreferredType(NoahAppType SpecificType, NoahAppType AppType, NoahAppType PreferredAppType)
        {
            return true;
        }

        /// <summary>
        /// Public form. It fails when the application is not registered, or when another app
        /// already holds the type and OnlyIfNotExist is set. ExePath is overwritten only when
        /// non-empty, so passing null keeps the stored path.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool SetPreferredNoahApp(string CompanyName, string AppName, NoahAppType PreferredAppType, string ExePath, bool OnlyIfNotExist)
        {
            SettingsCollection sc = ClientSettingsCollection();
            string key = MakeNoahAppCAKey(CompanyName, AppName);
            lock (sc)
            {
                if (!sc.KeyExists(key) || !SetPreferredNoahApp(sc, key, PreferredAppType, OnlyIfNotExist))
                    return false;
                if (!string.IsNullOrEmpty(ExePath))
                    sc.SetValue(key + "/ExePath", ExePath);
                sc.Save();
            }
            return true;
        }

        /// <summary>
        /// Registers or overwrites an application and rewrites all its values, including
        /// RegistrationDate. The app becomes preferred for its type only if no other app holds that
        /// type. The result of that attempt is ignored, so the method reports true either way.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool RegisterNoahApp(string CompanyName, string AppName, NoahAppType AppType, string ExePath, string ExeStartIn, string CmdLineArgs)
        {
            SettingsCollection sc = ClientSettingsCollection();
            string key = MakeNoahAppCAKey(CompanyName, AppName);
            lock (sc)
            {
                sc.SetValue(key + "/AppType", FromNoahAppType(AppType));
                sc.SetValue(key + "/RegistrationDate", DateTime.Now);
                sc.SetValue(key + "/ExePath", ExePath);
                sc.SetValue(key + "/ExeStartIn", ExeStartIn);
                sc.SetValue(key + "/CmdLineArgs", CmdLineArgs);
                SetPreferredNoahApp(sc, key, AppType, true);
                sc.Save();
            }
            return true;
        }

        /// <summary>
        /// Deletes the application and, when its company has no other applications left, the
        /// company key too, so empty company keys do not remain. Returns false without saving when
        /// the application was not registered.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool UnregisterNoahApp(string CompanyName, string AppName)
        {
            SettingsCollection sc = ClientSettingsCollection();
            lock (sc)
            {
                if (!sc.RemoveKey(MakeNoahAppCAKey(CompanyName, AppName)))
                    return false;
                if (sc.GetSubKeys(NoahAppsKey + "/" + CompanyName).Count == 0)
                    sc.RemoveKey(NoahAppsKey + "/" + CompanyName);
                sc.Save();
            }
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetLastKey(string Key)
        {
            return null;
        }
        /// <summary>
        /// Walks company sub keys, then application sub keys, and builds a NoahApp from each.
        /// Absent values take defaults: empty strings, which make the app types null, and
        /// DateTime.MinValue for the registration date.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<INoahApp> GetInstalledNoahApps()
        {
            SettingsCollection sc = ClientSettingsCollection();
            List<INoahApp> l = new List<INoahApp>();
            lock (sc)
                foreach (string c in sc.GetSubKeys(NoahAppsKey))
                    foreach (string a in sc.GetSubKeys(NoahAppsKey + "/" + c))
                    {
                        string k = MakeNoahAppCAKey(c, a) + "/";
                        l.Add(new NoahApp(c, a, ToNoahAppType(sc.GetValue(k + "AppType", "")), ToNoahAppType(sc.GetValue(k + "PreferredAppType", "")),
                            (DateTime)sc.GetValue(k + "RegistrationDate", DateTime.MinValue), (string)sc.GetValue(k + "ExePath", ""),
                            (string)sc.GetValue(k + "ExeStartIn", ""), (string)sc.GetValue(k + "CmdLineArgs", "")));
                    }
            return l;
        }


        #endregion

        #region Conversion

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void MakeNoah4ModuleEntries(SettingsCollection sc)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool Rename(SettingsCollection sc, string OldKey, string NewKey)
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool FromProgIDToGuid(SettingsCollection sc, string Key)
        {
            return true;
        }

        /// <summary>
        /// Returns whether the key existed before removal, as reported by RemoveKey.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool Remove(SettingsCollection sc, string Key)
        {
            return sc.RemoveKey(Key);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string ReplaceAt(string Source, string Replacement, int Position)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void RenameToManufactureID(SettingsCollection sc, string ModuleKey)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void FixIMC(SettingsCollection sc, string ModuleKey)
        {
        }

        /// <summary>
        /// A null exclusion array excludes nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool ModuleIDInExcludeArray(int ModuleID, int[] ExcludeModuleIDs)
        {
            return ExcludeModuleIDs != null && Array.IndexOf(ExcludeModuleIDs, ModuleID) >= 0;
        }

        /// <summary>
        /// Works on the copy made by ClientRegistryEntriesToRepository. Modules whose combined ID
        /// is in the exclusion list are deleted from the copy, and the names of the rest are
        /// collected, falling back to the sub key name when ModuleName is absent. Missing ID values
        /// read as 0. Returns whether at least one module remains to export.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool FixModuleEntries(SettingsCollection sc, int[] ExcludeModuleIDs, out List<string> ExportedModules)
        {
            ExportedModules = new List<string>();
            foreach (string rk in ModulesRepositoryKeys)
                foreach (string sk in sc.GetSubKeys(rk))
                {
                    string key = rk + "/" + sk;
                    if (ModuleIDInExcludeArray(Util.MakeModuleID((int)sc.GetValue(key + "/ManufactureID", 0), (int)sc.GetValue(key + "/ManufactureModuleID", 0)), ExcludeModuleIDs))
                        Remove(sc, key);
                    else
                        ExportedModules.Add((string)sc.GetValue(key + "/ModuleName", sk));
                }
            return ExportedModules.Count > 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool GetDataFormat(string Key, out short FromFormat, out short ToFormat, out bool ValidateFlag)
        {
            FromFormat = 0;
            ToFormat = 0;
            ValidateFlag = false;
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool GetDataTypefromKey(string Key, out short DataType)
        {
            DataType = 0;
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool FixActionConverterEntries(SettingsCollection sc)
        {
            return true;
        }

        /// <summary>
        /// Writes Value under ServerCommunicationKey, using Key as the value name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void AddServerCommunicationKey2(SettingsCollection sc, string Key, Object Value)
        {
            sc.SetValue(ServerCommunicationKey + "/" + Key, Value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void AddServerCommunicationKey(SettingsCollection sc, string OldKey, string NewKey)
        {
        }

        /// <summary>
        /// A null server name leaves the copied ServerName untouched.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void FixServerCommunicationEntries(SettingsCollection sc, string ServerName)
        {
            if (ServerName != null)
                AddServerCommunicationKey2(sc, "ServerName", ServerName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ClientSettingsFileExists()
        {
            return true;
        }

        /// <summary>
        /// Copies every value and sub key of scTmp into the settings file in SettingsPath. When
        /// that path is the live file, the shared collection is used so the cached instance and the
        /// disk stay in step; otherwise the file there is opened separately.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void MergeWithExistingSettings(SettingsCollection scTmp, string SettingsPath)
        {
            string file = Path.GetFullPath(Path.Combine(SettingsPath, Path.GetFileName(ClientSettingsFilePath)));
            SettingsCollection sc = file == Path.GetFullPath(ClientSettingsFilePath) ? ClientSettingsCollection() : new SettingsCollection(file);
            // The delegate variable is declared first and assigned afterwards so the lambda can
            // call itself for sub keys.
            Action<string> merge = null;
            merge = key =>
            {
                // Values are set or overwritten, never removed, so an entry present only in the
                // target survives the merge. Starting from "", a root sub key named A is visited
                // as "/A", which matches the leading slash of the base keys.
                foreach (KeyValuePair<string, object> kvp in scTmp.GetValues(key))
                    sc.SetValue(key + "/" + kvp.Key, kvp.Value);
                foreach (string sk in scTmp.GetSubKeys(key))
                    merge(key + "/" + sk);
            };
            lock (sc)
            {
                // The whole merge and its single save run under the target collection's lock.
                merge("");
                sc.Save();
            }
        }

        /// <summary>
        /// Exports the client settings into the folder SettingsPath. The live collection is saved
        /// and a second, independent collection is loaded from the same file inside its lock, so
        /// the copy matches memory. Excluded modules are dropped and ServerName is set on that copy
        /// only, then the copy is merged into the target. Because the merge never deletes, a target
        /// that is the live file keeps its excluded modules.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClientRegistryEntriesToRepository(int InstanceID, string SettingsPath, string ServerName, int[] ExcludeModulesIDs, out List<string> ExportedModules)
        {
            SettingsCollection scTmp, sc = ClientSettingsCollection();
            lock (sc)
            {
                sc.Save();
                scTmp = new SettingsCollection(ClientSettingsFilePath);
            }
            FixModuleEntries(scTmp, ExcludeModulesIDs, out ExportedModules);
            FixServerCommunicationEntries(scTmp, ServerName);
            MergeWithExistingSettings(scTmp, SettingsPath);
        }

        /// <summary>
        /// Newest write time among backup files whose names start with ClientSettings. It is
        /// DateTime.MinValue when the folder is missing or holds none, because DefaultIfEmpty keeps
        /// Max from throwing on an empty sequence.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DateTime SettingsFileBackupLastDateTime()
        {
            string dir = BackupPath();
            return Directory.Exists(dir) ? Directory.GetFiles(dir, "ClientSettings*").Select(File.GetLastWriteTime).DefaultIfEmpty(DateTime.MinValue).Max() : DateTime.MinValue;
        }

        /// <summary>
        /// Resolves RelativeBackupPath against the common application data folder; GetFullPath
        /// removes the leading dot segment.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string BackupPath()
        {
            return Path.GetFullPath(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                                 RelativeBackupPath.Replace('\\', Path.DirectorySeparatorChar)));
        }

        /// <summary>
        /// Saves the live settings and copies the file into the backup folder under a timestamped
        /// name. The save and the copy share the collection's lock, so the file cannot change
        /// between them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SettingsFileBackup()
        {
            // The stamp runs from year down to millisecond in 17 digits using the invariant
            // culture, so names sort by time and match the ClientSettings* pattern used by
            // SettingsFileBackupLastDateTime.
            string name = Path.Combine(BackupPath(), "ClientSettings_" + DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture));
            // CreateDirectory does nothing when the folder already exists.
            Directory.CreateDirectory(BackupPath());
            SettingsCollection sc = ClientSettingsCollection();
            lock (sc)
            {
                sc.Save();
                // ZipBackup is true, so the zip branch runs, and the archive holds one entry named
                // like the settings file. Create mode does not replace an existing archive,
                // whereas the copy branch overwrites its target.
                if (!ZipBackup)
                    File.Copy(ClientSettingsFilePath, name + ".xml", true);
                else
                    using (ZipArchive zip = ZipFile.Open(name + ".zip", ZipArchiveMode.Create))
                        zip.CreateEntryFromFile(ClientSettingsFilePath, Path.GetFileName(ClientSettingsFilePath));
            }
        }

        #endregion
    }
}
