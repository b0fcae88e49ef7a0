using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Collections.Generic;
using System.Runtime.Remoting.Channels.Tcp;
using log4net;
using Privevex.Noah.ClientIF;

namespace Privevex.Noah.ClientCore
{
    public partial class ClientRoot
    {
        private static ILog LogROD;
        private static ILog LogSRQ;
        private static ILog LogGPDP;
        private static RootState State;
        private static int ServerReconnectTime;
        private static bool m_ServerReconnect;
        private static int m_ServerConnectRetry;
        internal static bool m_ModulesCanSetPatient;
        internal static int CurrentPatientID;
        internal static int CurrentUserID;
        private static int m_InitializeCount;
        private static DateTime TimeAllDisconnected;
        private static int KeepUserTimeSecs;
        private static int RODThreadSleepTime;
        private static int RODMinTime;
        private static int RODLevel;
        private static int NetPerfThreshold;
        private static object NetPerfThresholdLock;
        private static AutoResetEvent DisconnectModuleEvent;
        private static object DisconnectModuleLock;
        private static int AppCheckAliveTime;
        private static int LogCheckAliveTime;
        private static bool CheckInstanceID;
        private static int AdapterChangedTimeout;
        private static int NetworkAvailableTimeout;
        private static int ServerReconnectTimeout;
        private static int RestComConnectRetry;
        private static int CheckServerAvailabilityTimeoutMS;
        private static int AdapterChangedEventsIgnoreTime;
        private static DateTime AdapterChangedLastHit;
        private static object AdapterChangedLastHitLock;
        private static bool NoahClientUpdateEnabled;
        private static string CloudShimDir;
        private static string CloudShimTempDir;
        private static string CloudShimVersionFile;
        private static string CloudShimConfigFile;
        private static string CloudShimTempZipFile;
        private static string SchemasNew;
        private static string SystemUpdateDir;
        private static string CloudShimVersionKW;
        private static string CloudShimMagicNoKW;
        private static int CloudShimMagicNo;
        private static bool AssemblyResolverFirstCall;

        private List<Connection> m_Connections = new List<Connection>();
        private ServerEventHandler m_ServerEvents;
        private string m_ServerName;
        private int m_ServerPort;
        private ServerConnectionState m_ServerConnectionState = ServerConnectionState.Disconnected;
        private System.Timers.Timer m_PingTimer;
        private static readonly object InitializeLock = new object();
        private static TcpChannel m_Channel;
        internal RunningModules m_RunningModules = new RunningModules();
        private List<ClientIF.IManufacture> m_Manufactures;
        private List<ClientIF.IActionCategory> m_ActionCategories;
        private List<ClientIF.IModuleCategory> m_ModuleCategories;
        private List<ClientIF.IProtocol> m_Protocols;
        private List<ClientIF.IDataType> m_DataTypes;
        private User m_CurrentUser;
        private volatile bool m_CloseRefused;
        private List<int> m_ModulesToDisconnect = new List<int>();
        private const string NoahCallContextName = "NoahCallContext";
        private List<UnBoundAction> m_UnBoundActions = new List<UnBoundAction>();
        private const int FileChunkSize = 64 * 1024;
        private readonly List<EventData> m_EventHandlers = new List<EventData>();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ClientRoot(NoahClient nc)
        {
            Global.g_Root = this;
            m_Session = new Session();
            NetPerfThreshold = RegistryBrowser.NetPerfThreshold;
            m_RunningModules.Initialize(0);
            DisconnectModuleEvent = new AutoResetEvent(false);
        }
    }
}
