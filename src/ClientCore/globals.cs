/*
 * Holds process-wide static state for the client core. This includes the standby flag, resume
 * time, standby lock and root client object. It also includes the server proxy, server and
 * patient-lock references, which are exposed through static get/set properties. KillInfo pairs an
 * instance ID with a flag saying whether the caller is to be killed.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Remoting;
using System.Threading;


namespace Privevex.Noah.ClientCore
{
	public static class Global
	{
    #region VARIABLES
    // standby
    internal static volatile bool StandbyMode = false;
    internal static string StandbyLockName = "StandbyLock";
    internal static DateTime ResumeEndTime = DateTime.MinValue;
    /// <summary>
    /// SupportsRecursion lets a thread that already holds this lock enter it again without an
    /// exception. Each entry still needs a matching exit.
    /// </summary>
    static ReaderWriterLockSlim StandbyLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

    // server variables
    public static ClientRoot g_Root = null;
    /// <summary>
    /// This field is private, so outside Global the g_NoahServerProxy property is the only way to
    /// read or replace it.
    /// </summary>
    static NoahServerProxy.INoahServerProxy NoahServerProxy;
    /// <summary>
    /// NoahServer and LockPatient are public fields that also have g_ properties. Both routes read
    /// and write the same storage, so a set through either one is seen by the other.
    /// </summary>
    public static NoahServerProxy.INoahServer NoahServer;
    public static NoahServerProxy.ILockPatient LockPatient;
    /// <summary>
    /// Starts at zero until some caller assigns it.
    /// </summary>
    public static int g_NoahServerCookie = 0;
    #endregion

    #region PROPERTIES

    public static void EnterStandbyWriteLock(string Fct)
    {
    }
    public static void ExitStandbyWriteLock(string Fct)
    {
    }
    public static void EnterExitStandbyWriteLock(string Fct)
    {
    }
    public static NoahServerProxy.INoahServerProxy g_NoahServerProxy
    {
			get
			{
        return NoahServerProxy;
			}
      set { NoahServerProxy = value; }
    }
    public static NoahServerProxy.INoahServer g_NoahServer
    {
			get
			{
        return NoahServer;
			}
      set { NoahServer = value; }
    }

    public static NoahServerProxy.ILockPatient g_LockPatient
    {
      get
      {
        return LockPatient;
      }
      set { LockPatient = value; }
    }
    #endregion
  }

  internal class KillInfo
  {
      public int InstanceID;
      public bool KillCaller;

    /// <summary>
    /// The constructor only copies its two arguments. Both fields stay public, so they can be
    /// changed afterwards.
    /// </summary>
    public KillInfo(int instanceID, bool killCaller)
    {
      InstanceID = instanceID;
      KillCaller = killCaller;
    }
  }
}
