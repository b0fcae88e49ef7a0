using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Threading;
using NoahSystemCS_SharedLib;
using SettingsCollection;

namespace Privevex.Noah.ClientCore
{
    public class ClientApp
    {
        public static bool TrackRemoteObejcts = false;
        private NCTrackingHandler TrackHandler;
        private ClientRemoting Remoting;
        private Privevex.Noah.ClientIF.INoahClient ClientIF;
        private int InstanceID;

        static AutoResetEvent ThreadStopEvent = new AutoResetEvent(false);
        static double BackupWaitTimeMinutes = 10080d;
        static object SettingsFileBackupLock = new Object();
        static bool SettingsThreadMustStop = false;
        private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(typeof(ClientApp));
        #region Constructor
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ClientApp()
        {
        }
        #endregion

        #region Clean - up
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Cleanup()
        {
            if (Remoting != null)
                Remoting.Unpublish();
            Remoting = null;
            if (ClientIF != null)
                ClientIF.Uninitialize(InstanceID);
            ClientIF = null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [HandleProcessCorruptedStateExceptions, SecurityCritical]
        private static void MyUnhandledExceptionHandler(object sender, UnhandledExceptionEventArgs args)
        {
        }
        #endregion


        #region backup mechanism

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SettingsBackupThread()
        {
            while (!SettingsThreadMustStop)
            {
                TimeSpan wait;
                lock (SettingsFileBackupLock)
                {
                    wait = RegistryBrowser.SettingsFileBackupLastDateTime().AddMinutes(BackupWaitTimeMinutes) - DateTime.Now;
                    if (wait <= TimeSpan.Zero)
                        RegistryBrowser.SettingsFileBackup();
                }
                ThreadStopEvent.WaitOne(wait <= TimeSpan.Zero ? TimeSpan.FromMinutes(BackupWaitTimeMinutes) : wait);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void StartSettingsBackupThread()
        {
            SettingsThreadMustStop = false;
            new Thread(SettingsBackupThread) { IsBackground = true, Name = "SettingsBackup" }.Start();
        }
        #endregion


        #region dotNetSemantic
        private static AppDomain NoahExtensionDomain;
        private static Privevex.Noah.NoahAPI.INoahExtension NoahExtension;
        private static readonly string NoahExtensionDomainName = "Noah_NCCA";

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void StopNoahExtension(bool ServiceShutDown)
        {
            if (NoahExtensionDomain == null)
                return;
            NoahExtension.Stop(ServiceShutDown);
            AppDomain.Unload(NoahExtensionDomain);
            NoahExtension = null;
            NoahExtensionDomain = null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool StartNoahExtension()
        {
                string path = RegistryBrowser.NoahExtensionDLLPath;
                if (NoahExtensionDomain != null || string.IsNullOrEmpty(path))
                    return false;
                NoahExtensionDomain = AppDomain.CreateDomain(NoahExtensionDomainName, null, AppDomain.CurrentDomain.SetupInformation);
                try
                {
                    NoahExtensionDomain.SetData(NoahExtensionDomainName, path);
                    NoahExtensionDomain.DoCallBack(LoadNoahExtension);
                    NoahExtension = (Privevex.Noah.NoahAPI.INoahExtension)NoahExtensionDomain.GetData(NoahExtensionDomainName);
                    NoahExtension.Start();
                    return true;
                }
                catch (Exception e)
                {
                    Logger.Error("NOAH extension " + path + " could not start", e);
                    AppDomain.Unload(NoahExtensionDomain);
                    NoahExtensionDomain = null;
                    NoahExtension = null;
                    return false;
                }

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void LoadNoahExtension()
        {
            AppDomain d = AppDomain.CurrentDomain;
            Type t = Array.Find(System.Reflection.Assembly.LoadFrom((string)d.GetData(NoahExtensionDomainName)).GetTypes(),
                                x => typeof(Privevex.Noah.NoahAPI.INoahExtension).IsAssignableFrom(x) && !x.IsAbstract);
            d.SetData(NoahExtensionDomainName, Activator.CreateInstance(t));
        }
        #endregion dotNetSemantic

        #region start & stop
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Start(string[] args, out Privevex.Noah.ClientIF.INoahClient ClientCoreIF, out int IID)
        {
            try
            {
                RegistryBrowser.ReadConfiguration();
                if (TrackRemoteObejcts)
                {
                    TrackHandler = new NCTrackingHandler();
                    System.Runtime.Remoting.Services.TrackingServices.RegisterTrackingHandler(TrackHandler);
                }
                var nc = new NoahClient();
                nc.Initialize(null, args.Length > 0 ? args[0] : RegistryBrowser.ServerName, args.Length > 1 ? int.Parse(args[1]) : (int?)null,
                              Privevex.Noah.ClientIF.NoahAppType.NoahServer, null, 0, Environment.UserName,
                              System.Reflection.Assembly.GetEntryAssembly()?.Location, null, null, 0, out InstanceID);
                ClientIF = nc;
                Remoting = new ClientRemoting();
                Remoting.Publish(nc);
                StartSettingsBackupThread();
                StartNoahExtension();

                ClientCoreIF = ClientIF;
                IID = InstanceID;
            
                return true;
            }
            catch (Exception e)
            {
                Logger.Error("NOAH client core could not start", e);
                Cleanup();
                ClientCoreIF = null;
                IID = 0;
                return false;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Stop()
        {
            StopNoahExtension(false);
            SettingsThreadMustStop = true;
            ThreadStopEvent.Set();
            Cleanup();
        }

        #endregion
    }
}
