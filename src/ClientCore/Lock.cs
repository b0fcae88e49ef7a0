/*
 * Starts programs and guards shared data. WinAPICall either starts a program directly, or, when
 * running as a service on Windows NT, uses Terminal Services to get a logged-on user's token and
 * starts the program in that user's interactive session. Lock extends ReaderWriterLockSlim: every
 * acquire must succeed within a timeout or a TimeoutException is thrown. Each acquire gets a
 * numbered handle and is recorded by name in a waiting list, then in a holding list, so a timeout
 * can log who waits and who holds. An exit must pass the handle its enter returned and must run on
 * the same thread.
 */
using System;
using System.Threading;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using Privevex.Noah.ClientIF;
using Privevex.Noah.NoahWCFHostIF;
using Privevex.Noah.NoahClientServerIF;
using System.Collections.Generic;
using Common;
using System.IO.Compression;
using NoahWCFHost;
using Privevex.Noah.AnsiBarcode;
using Privevex.DataBackup;
using NoahDataObjects;
using CommonUtil;
using log4net;


namespace Privevex.Noah.ClientCore
{
    public static class WinAPICall
    {
		/// <summary>
		/// When true, on Win32NT platforms LaunchApplication takes the user-session path instead of
		/// Process.Start.
		/// </summary>
		public static Boolean CalledFromService = true;
        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool CreateProcessAsUser(IntPtr hToken, string lpApplicationName, string lpCommandLine,
            IntPtr lpProcessAttributes, IntPtr lpThreadAttributes, bool bInheritHandles, uint dwCreationFlags, IntPtr lpEnvironment,
            string lpCurrentDirectory, ref STARTUPINFO lpStartupInfo, out PROCESS_INFORMATION lpProcessInformation);

        // Alternative signature as in http://www.pinvoke.net/default.aspx/advapi32.CreateProcessAsUser
        [DllImport("advapi32.dll", EntryPoint = "CreateProcessAsUser", SetLastError = true, CharSet = CharSet.Auto)]
        private extern static bool CreateProcessAsUser(IntPtr hToken, String lpApplicationName, String lpCommandLine, ref SECURITY_ATTRIBUTES lpProcessAttributes,
            ref SECURITY_ATTRIBUTES lpThreadAttributes, bool bInheritHandles, UInt32 dwCreationFlags, IntPtr lpEnvironment, String lpCurrentDirectory,
            ref STARTUPINFO lpStartupInfo, out PROCESS_INFORMATION lpProcessInformation);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern bool CloseHandle(IntPtr handle);

        [DllImport("advapi32.dll")]
        public static extern bool DuplicateTokenEx(
            IntPtr hExistingToken,
            Int32 dwDesiredAccess,
            ref SECURITY_ATTRIBUTES lpThreadAttributes,
            Int32 ImpersonationLevel,
            Int32 dwTokenType,
            ref IntPtr phNewToken);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern uint WTSGetActiveConsoleSessionId();

        /// <summary>
        /// Returns nonzero on success; every caller here tests for != 0.
        /// </summary>
        [DllImport("Wtsapi32.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int WTSQueryUserToken(uint SessionId, out IntPtr phToken);

        [DllImport("userenv.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool CreateEnvironmentBlock(out IntPtr lpEnvironment, IntPtr hToken,
            bool bInherit);

        [DllImport("userenv.dll", SetLastError = true)]
        private static extern bool DestroyEnvironmentBlock(IntPtr lpEnvironment);

        // Get the CLSID from a Program ID or version-independent Program ID without the 
        //  need to have the ProgID's library referenced
        [DllImport("Ole32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int CLSIDFromProgID([MarshalAs(UnmanagedType.LPWStr)]
        string lpszProgID, out System.Guid pclsid);

        [DllImport("wtsapi32.dll", SetLastError = true)]
        static extern IntPtr WTSOpenServer([MarshalAs(UnmanagedType.LPStr)] string pServerName);

        [DllImport("wtsapi32.dll")]
        static extern void WTSCloseServer(IntPtr hServer);

        [DllImport("wtsapi32.dll", SetLastError = true)]
        static extern int WTSEnumerateSessions(
            IntPtr hServer,
            [MarshalAs(UnmanagedType.U4)] Int32 Reserved,
            [MarshalAs(UnmanagedType.U4)] Int32 Version,
            ref IntPtr ppSessionInfo,
            [MarshalAs(UnmanagedType.U4)] ref Int32 pCount);

        [DllImport("wtsapi32.dll")]
        static extern void WTSFreeMemory(IntPtr pMemory);
        
        /// <summary>
        /// Marshaled by position, so the member order must match the native numbering that starts
        /// at WTSActive = 0.
        /// </summary>
        public enum WTS_CONNECTSTATE_CLASS
        {
            WTSActive, 	// User logged on to WinStation
            WTSConnected, 	// WinStation connected to client
            WTSConnectQuery, 	// In the process of connecting to client
            WTSShadow, 	// Shadowing another WinStation
            WTSDisconnected, 	// WinStation logged on without client
            WTSIdle, 	// Waiting for client to connect
            WTSListen, 	// WinStation is listening for connection
            WTSReset, 	// WinStation is being reset
            WTSDown, 	// WinStation is down due to error
            WTSInit, 	// WinStation in initialization
        }

        /// <summary>
        /// The field order and types must match the native session-info layout. LPStr fits because
        /// the WTSEnumerateSessions import uses the default ANSI character set.
        /// </summary>
        private struct WTS_SESSION_INFO
        {
            public Int32 SessionID;
            [MarshalAs(UnmanagedType.LPStr)]
            public String pWinStationName;
            public WTS_CONNECTSTATE_CLASS State;
        }

        /// <summary>
        /// IntPtr.Zero stands for the local server, and the loop keeps only sessions in the Active
        /// state. If the enumeration call fails, the empty list comes back and nothing is freed.
        /// </summary>
        public static List<uint> GetActiveSessionID()
        {
            List<uint> ids = new List<uint>();
            IntPtr p = IntPtr.Zero;
            Int32 count = 0;
            if (WTSEnumerateSessions(IntPtr.Zero, 0, 1, ref p, ref count) == 0)
                return ids;
            for (int i = 0; i < count; i++)
            {
                // Steps through the native array by the marshaled struct size. ToInt64 keeps the
                // address arithmetic from overflowing on 64-bit processes.
                WTS_SESSION_INFO si = (WTS_SESSION_INFO)Marshal.PtrToStructure(new IntPtr(p.ToInt64() + i * Marshal.SizeOf(typeof(WTS_SESSION_INFO))), typeof(WTS_SESSION_INFO));
                if (si.State == WTS_CONNECTSTATE_CLASS.WTSActive)
                    ids.Add((uint)si.SessionID);
            }
            // The buffer comes from WTSEnumerateSessions and must be released with WTSFreeMemory.
            WTSFreeMemory(p);
            return ids;
        }

        /// <summary>
        /// Tries each active session in turn and returns the first token obtained. Otherwise it
        /// falls back to the console session, and returns IntPtr.Zero when neither gives a token.
        /// The caller owns the returned handle and must close it.
        /// </summary>
        private static IntPtr GetUserTokenUsingActiveSessionID()
        {
            IntPtr token;
            foreach (uint id in GetActiveSessionID())
                if (WTSQueryUserToken(id, out token) != 0)
                    return token;
            return WTSQueryUserToken(WTSGetActiveConsoleSessionId(), out token) != 0 ? token : IntPtr.Zero;
        }

        /// <summary>
        /// Uses the caller's session when its ID is nonzero and a token can be read for it, else
        /// any active session. The token is duplicated, given a user environment block, and used to
        /// start the process. Any failed step returns false with ProcessID left at 0. The cleanup
        /// below runs on both success and failure.
        /// </summary>
        private static bool LaunchAppFromService(Int32 InstanceID, String App, String CmdLineParam, String CurrentDir, UInt32 WinSesIdOfCaller, out Int32 ProcessID)
        {
            ProcessID = 0;
            IntPtr token, dup = IntPtr.Zero, env = IntPtr.Zero;
            if (WinSesIdOfCaller == 0 || WTSQueryUserToken(WinSesIdOfCaller, out token) == 0)
                token = GetUserTokenUsingActiveSessionID();
            SECURITY_ATTRIBUTES sa = new SECURITY_ATTRIBUTES();
            sa.Length = Marshal.SizeOf(sa);
            STARTUPINFO si = new STARTUPINFO();
            si.cb = Marshal.SizeOf(si);
            // Places the new process on the interactive desktop of the chosen session, so its
            // windows are visible to that user.
            si.lpDesktop = @"winsta0\default";
            PROCESS_INFORMATION pi;
            // The && chain stops at the first failure, so no environment block is built without a
            // duplicated token.
            bool ok = token != IntPtr.Zero && DuplicateTokenEx(token, 0x2000000, ref sa, 2, 1, ref dup) && CreateEnvironmentBlock(out env, dup, false);
            // With a null application name the program is taken from the command line. Format
            // quotes paths that contain spaces, and Trim drops the trailing space left by empty
            // parameters: App "C:\My Apps\tool.exe" with "-a" gives "\"C:\My Apps\tool.exe\" -a".
            if (ok && CreateProcessAsUser(dup, null, (Format(App) + " " + CmdLineParam).Trim(), ref sa, ref sa, false, 0x430, env, String.IsNullOrEmpty(CurrentDir) ? null : CurrentDir, ref si, out pi))
            {
                ProcessID = (Int32)pi.dwProcessId;
                // The thread and process handles are closed at once; the process keeps running and
                // only its ID is returned.
                CloseHandle(pi.hThread);
                CloseHandle(pi.hProcess);
            }
            else
                ok = false;
            if (env != IntPtr.Zero)
                DestroyEnvironmentBlock(env);
            if (dup != IntPtr.Zero)
                CloseHandle(dup);
            if (token != IntPtr.Zero)
                CloseHandle(token);
            return ok;
        }

        /// <summary>
        /// Adds quotes only when the path has a space and does not already start with a quote.
        /// </summary>
        private static String Format(String s) { return s.Contains(" ") && !s.StartsWith("\"") ? "\"" + s + "\"" : s; }

        /// <summary>
        /// Matches by file name without extension, across every running process whatever its owner
        /// or session.
        /// </summary>
        public static Boolean IsProcessRunning(String App) { return System.Diagnostics.Process.GetProcessesByName(System.IO.Path.GetFileNameWithoutExtension(App)).Length > 0; }

        /// <summary>
        /// Start failures surface as exceptions from Process.Start, so this method returns true
        /// whenever it returns. Disposing the Process object does not stop the started program.
        /// </summary>
        private static bool LaunchApp(Int32 InstanceID, String App, String CmdLineParam, String CurrentDir, out Int32 ProcessID)
        {
            System.Diagnostics.ProcessStartInfo psi = new System.Diagnostics.ProcessStartInfo(App, CmdLineParam) { UseShellExecute = false };
            if (!String.IsNullOrEmpty(CurrentDir))
                psi.WorkingDirectory = CurrentDir;
            using (System.Diagnostics.Process p = System.Diagnostics.Process.Start(psi))
                ProcessID = p.Id;
            return true;
        }

        public static bool LaunchApplication(Int32 InstanceID, String App, String CmdLineParam, String CurrentDir, UInt32 winSesId, out Int32 ProcessID)
        {
            if (CalledFromService && Environment.OSVersion.Platform == PlatformID.Win32NT)
                return LaunchAppFromService(InstanceID, App, CmdLineParam, CurrentDir, winSesId, out ProcessID);
            return LaunchApp(InstanceID, App, CmdLineParam, CurrentDir, out ProcessID);
        }
    }


    /// <summary>
    /// Wraps each acquire and release in bookkeeping. Callers keep the handle from an Enter call
    /// and pass it to the matching Exit call.
    /// </summary>
    public class Lock : ReaderWriterLockSlim
    {
        public static ILog LogLock = log4net.LogManager.GetLogger(nameof(LogLock));

        /// <summary>
        /// Used by Enter whenever no explicit timeout is given. It is read at each call, so a
        /// change affects later acquires.
        /// </summary>
        public static Int32 LockTimeout = 15 * 1000; // 15 seconds
        public static Int32 EventLockTimeout = 125 * 1000; // 125 seconds
		public static Int32 UpdateClientLockTimeout = 45 * 1000; // 45 seconds

        private bool io;
        private string LockName;
        private static string DataLockName = "Noah:DataLock";
        /// <summary>
        /// The three shared instances allow recursion, so a thread holding one of them may enter it
        /// again.
        /// </summary>
        public static Lock dl = new Lock(DataLockName, LockRecursionPolicy.SupportsRecursion);
        private static string EventLockName = "Noah:EventLock";
        public static Lock el = new Lock(EventLockName, LockRecursionPolicy.SupportsRecursion);
        private static string UpdateLockName = "Noah:UpdateLock";
        public static Lock ul = new Lock(UpdateLockName, LockRecursionPolicy.SupportsRecursion);
		internal bool CanTrustLogCollectedData
		{get;set;}
        
		/// <summary>
		/// Per-mode counters raised with Interlocked, so handles in each mode are 1, 2, 3 and so
		/// on, unique for this lock instance.
		/// </summary>
		private int ReadLockNo, UpgradeableReadLockNo, WriteLockNo;
        private int ReadLockHandle;
        /// <summary>
        /// Each mode has a waiting list and a holding list. Each entry is a full description ending
        /// in the tail built by MakeTail, and lookups and removals match on that tail alone.
        /// </summary>
        private List<string> BeforeHaveReadLock, HaveReadLock;
        private int UpgradeableLockHandle;
        private List<string> BeforeHaveUpgradeableLock, HaveUpgradeableLock;
        private int WriteLockHandle;
        private List<string> BeforeHaveWriteLock, HaveWriteLock;
		internal static bool CollectLockData = false;
		private object CollectLockDataLock = new object();

        /// <summary>
        /// Logs the error, dumps all six lists, then throws, so a timeout always leaves a record of
        /// waiters and holders. A message looks like "&lt;lock&gt; EnterWriteLock timed out after
        /// 15000 ms in Save (instance 3)".
        /// </summary>
        private void ThrowAndLogTimeoutError(Int32 InstanceID, String LockFctName, String FctName, Int32 Timeout)
        {
            string msg = LockName + " " + LockFctName + " timed out after " + Timeout + " ms in " + FctName + " (instance " + InstanceID + ")";
            LogLock.Error(msg);
            LogLockLists(InstanceID);
            throw new System.TimeoutException(msg);
        }

        private void LogEnter(Int32 InstanceID, String LockFctName, int No, String FctName) { }

        private void LogExit(Int32 InstanceID, String LockFctName, int No, String FctName) { }

        private void LogSynchronizationLockException(Int32 InstanceID, String LockFctName, String FctName)
        {
            LogLock.Error(LockName + " " + LockFctName + " of a lock not held in " + FctName + " (instance " + InstanceID + ")");
        }

        /// <summary>
        /// Each list is locked on itself because other threads add and remove entries at the same
        /// time.
        /// </summary>
        private void LogLockList(Int32 InstanceID, String Name, List<string> Locks)
        {
            lock (Locks)
                LogLock.Info(LockName + " " + Name + ": " + string.Join("; ", Locks));
        }

        public void LogLockLists(Int32 InstanceID)
        {
            LogLockList(InstanceID, nameof(BeforeHaveReadLock), BeforeHaveReadLock);
            LogLockList(InstanceID, nameof(HaveReadLock), HaveReadLock);
            LogLockList(InstanceID, nameof(BeforeHaveUpgradeableLock), BeforeHaveUpgradeableLock);
            LogLockList(InstanceID, nameof(HaveUpgradeableLock), HaveUpgradeableLock);
            LogLockList(InstanceID, nameof(BeforeHaveWriteLock), BeforeHaveWriteLock);
            LogLockList(InstanceID, nameof(HaveWriteLock), HaveWriteLock);
        }

		internal void ResetDataCollectionInfo(Int32 InstanceID)
		{ }
		

        private void AddToList(string LockName, List<string> sl)
        {
            lock (sl)
                sl.Add(LockName);
        }

        /// <summary>
        /// Removes every entry ending in the tail, so entries that share a forced handle on the
        /// same thread are removed together.
        /// </summary>
        private void RemoveFromList(string Tail, List<string> sl)
        {
            lock (sl)
                sl.RemoveAll(s => s.EndsWith(Tail, StringComparison.Ordinal));
        }

        private bool IsInList(string Tail, List<string> sl)
        {
            lock (sl)
                return sl.Exists(s => s.EndsWith(Tail, StringComparison.Ordinal));
        }

        private void RemoveFromAddToList(string LockName, string Tail, List<string> BeforeHaveLock, List<string> HaveLock)
        {
            RemoveFromList(Tail, BeforeHaveLock);
            AddToList(LockName, HaveLock);
        }

        /// <summary>
        /// The tail includes the current managed thread ID. Exit must therefore run on the thread
        /// that entered, or the entry is not found and the lock is not released.
        /// </summary>
        private string MakeTail(Int32 Handle)
        {
            return ", thread " + Thread.CurrentThread.ManagedThreadId + ", handle " + Handle;
        }

        /// <summary>
        /// For example, handle 1 taken by thread 7 for instance 2 in "Load" gives "&lt;lock&gt;:
        /// instance 2, Load, thread 7, handle 1" with the tail ", thread 7, handle 1".
        /// </summary>
        private string MakeLockName(Int32 InstanceID, String FctName, Int32 Handle, out String Tail)
        {
            Tail = MakeTail(Handle);
            return LockName + ": instance " + InstanceID + ", " + FctName + Tail;
        }

        private Lock() { }

        public Lock(string name) : this(name, LockRecursionPolicy.NoRecursion)
        {
        }

        /// <summary>
        /// Creates empty tracking lists and passes the recursion policy to the base lock.
        /// </summary>
        public Lock(string name, LockRecursionPolicy lrp) : base(lrp)
        {
            LockName = name;
            BeforeHaveReadLock = new List<string>();
            HaveReadLock = new List<string>();
            BeforeHaveUpgradeableLock = new List<string>();
            HaveUpgradeableLock = new List<string>();
            BeforeHaveWriteLock = new List<string>();
            HaveWriteLock = new List<string>();
        }

        /// <summary>
        /// Shared by the three Enter methods. It picks a handle, records the caller as waiting,
        /// tries the base acquire with the timeout, then moves the entry to the holding list. A
        /// failed or throwing attempt removes the waiting entry before the timeout error is raised.
        /// </summary>
        private void Enter(Int32 InstanceID, String LockFctName, String FctName, Func<int, bool> TryEnter, ref int LockNo,
            List<string> BeforeHaveLock, List<string> HaveLock, out int LockHandle, int ForceUseLockHandle, Int32? Timeout)
        {
            // A non-negative ForceUseLockHandle is used as the handle instead of drawing the next
            // number from the counter.
            LockHandle = ForceUseLockHandle >= 0 ? ForceUseLockHandle : Interlocked.Increment(ref LockNo);
            string Tail;
            string Name = MakeLockName(InstanceID, FctName, LockHandle, out Tail);
            int t = Timeout ?? LockTimeout;
            bool entered = false;
            AddToList(Name, BeforeHaveLock);
            try
            {
                // The base TryEnter can also throw, for instance on recursion the policy forbids;
                // the finally block still removes the waiting entry.
                entered = TryEnter(t);
            }
            finally
            {
                if (!entered)
                    RemoveFromList(Tail, BeforeHaveLock);
            }
            if (!entered)
                ThrowAndLogTimeoutError(InstanceID, LockFctName, FctName, t);
            RemoveFromAddToList(Name, Tail, BeforeHaveLock, HaveLock);
        }

        /// <summary>
        /// Releases the base lock only when this thread's handle is in the holding list. Otherwise,
        /// or when the base exit throws SynchronizationLockException, the error is logged and not
        /// rethrown. Because removal comes after BaseExit, a failed base exit leaves the entry in
        /// the list.
        /// </summary>
        private void Exit(Int32 InstanceID, String LockFctName, String FctName, System.Action BaseExit, List<string> HaveLock, int LockHandle)
        {
            string Tail = MakeTail(LockHandle);
            try
            {
                if (!IsInList(Tail, HaveLock))
                    throw new SynchronizationLockException();
                BaseExit();
                RemoveFromList(Tail, HaveLock);
            }
            catch (SynchronizationLockException)
            {
                LogSynchronizationLockException(InstanceID, LockFctName, FctName);
            }
        }

        public void EnterReadLock(Int32 InstanceID, String FctName, out int LockHandle, int ForceUseLockHandle = -1, Int32? Timeout = null)
        {
            // The method group binds to the base TryEnterReadLock(int) overload, so the timeout is
            // in milliseconds.
            Enter(InstanceID, nameof(EnterReadLock), FctName, TryEnterReadLock, ref ReadLockNo, BeforeHaveReadLock, HaveReadLock, out LockHandle, ForceUseLockHandle, Timeout);
        }

        public void EnterUpgradeableReadLock(Int32 InstanceID, String FctName, out int LockHandle, int ForceUseLockHandle = -1, Int32? Timeout = null)
        {
            Enter(InstanceID, nameof(EnterUpgradeableReadLock), FctName, TryEnterUpgradeableReadLock, ref UpgradeableReadLockNo, BeforeHaveUpgradeableLock, HaveUpgradeableLock, out LockHandle, ForceUseLockHandle, Timeout);
        }

        public void EnterWriteLock(Int32 InstanceID, String FctName, out int LockHandle, int ForceUseLockHandle = -1, Int32? Timeout = null)
        {
            Enter(InstanceID, nameof(EnterWriteLock), FctName, TryEnterWriteLock, ref WriteLockNo, BeforeHaveWriteLock, HaveWriteLock, out LockHandle, ForceUseLockHandle, Timeout);
        }

        public void ExitReadLock(Int32 InstanceID, String FctName, int LockHandle)
        {
            // base. calls the parameterless ReaderWriterLockSlim release rather than this class's
            // overload.
            Exit(InstanceID, nameof(ExitReadLock), FctName, base.ExitReadLock, HaveReadLock, LockHandle);
        }

        private int GetNumber(string s, string Prefix) { return 0; }

        private int GetLockHandleFromList(List<string> LockNameList, out Int32 InstanceID) { InstanceID = 0; return 0; }

        private bool AddToLockHandleList(string CalledFromFct, List<string> LockNameList, List<int> LockHandleList, out int LockHandle, out Int32 InstanceIDFromTable) { LockHandle = 0; InstanceIDFromTable = 0; return true; }

        public List<int> ExitAllReadLocks(ref Int32 InstanceID, out int NoOfLocks) { NoOfLocks = 0; return null; }

        /// <summary>
        /// Same checks as ExitReadLock, for the upgradeable list and base release.
        /// </summary>
        public void ExitUpgradeableReadLock(Int32 InstanceID, String FctName, int LockHandle)
        {
            Exit(InstanceID, nameof(ExitUpgradeableReadLock), FctName, base.ExitUpgradeableReadLock, HaveUpgradeableLock, LockHandle);
        }

        public List<int> ExitAllUpgradeableLocks(ref Int32 InstanceID, out int NoOfLocks) { NoOfLocks = 0; return null; }

        /// <summary>
        /// Same checks as ExitReadLock, for the write list and base release.
        /// </summary>
        public void ExitWriteLock(Int32 InstanceID, String FctName, int LockHandle)
        {
            Exit(InstanceID, nameof(ExitWriteLock), FctName, base.ExitWriteLock, HaveWriteLock, LockHandle);
        }

        public List<int> ExitAllWriteLocks(ref Int32 InstanceID, out int NoOfLocks) { NoOfLocks = 0; return null; }
    }
}
