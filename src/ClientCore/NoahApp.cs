/*
 * Describes one registered application: its company and application names, its type and preferred
 * type, and its registration date. It also holds what is needed to launch it, which is the
 * executable path, the start-in folder and the command-line arguments. The constructor copies
 * every argument into a field. Each accessor returns one field and ignores the InstanceID it is
 * given.
 */
using System;
using Privevex.Noah.ClientIF;

namespace Privevex.Noah.ClientCore
{
  // ------------------------------------------------------------------
  public class NoahApp : RemoteByRef, INoahApp
  {
    #region VARIABLES
    internal string m_CompanyName;
    internal string m_AppName;
    internal NoahAppType m_AppType;
    /// <summary>
    /// Kept separately from m_AppType, so the two may hold different values. Nothing in this class
    /// compares or links them.
    /// </summary>
    internal NoahAppType m_PreferredAppType;
    internal DateTime m_RegistrationDate;
    internal string m_ExePath;
    internal string m_ExeStartIn;
    internal string m_CmdLineArgs;

    #endregion

    #region FUNCTIONS

    //-----------------------------------------------------------------------
    /// <SUMMARY>
    ///   .ctor </summary>
    //-----------------------------------------------------------------------
    public NoahApp(string companyName, string appName, NoahAppType appType, NoahAppType preferredAppType, DateTime installedDate, string exePath, string exeStartIn, string cmdLineArgs)
    {
      m_CompanyName = companyName;
      m_AppName = appName;
      m_AppType = appType;
      m_PreferredAppType = preferredAppType;
      // The constructor parameter is named installedDate, but its value is stored here and later
      // returned by RegistrationDate. No other date is kept.
      m_RegistrationDate = installedDate;
      // The three launch strings are stored without any check. Null, empty or relative values pass
      // unchanged to whoever calls ExePath, ExeStartIn or CmdLineArgs.
      m_ExePath = exePath;
      m_ExeStartIn = exeStartIn;
      m_CmdLineArgs = cmdLineArgs;
    }

    //-----------------------------------------------------------------------
    public string CompanyName(int InstanceID) { return m_CompanyName; }
    //-----------------------------------------------------------------------
    public string AppName(int InstanceID) { return m_AppName; }
    //-----------------------------------------------------------------------
    public NoahAppType AppType(int InstanceID) { return m_AppType; }
    //-----------------------------------------------------------------------
    public NoahAppType PreferredAppType(int InstanceID)
    {
      return m_PreferredAppType;
    }
    //-----------------------------------------------------------------------
    public DateTime RegistrationDate(int InstanceID)
    {
      return m_RegistrationDate;
    }
    //-----------------------------------------------------------------------
    public string ExePath(int InstanceID)
    {
      return m_ExePath;
    }
    //-----------------------------------------------------------------------
    public string ExeStartIn(int InstanceID)
    {
      return m_ExeStartIn;
    }
    //-----------------------------------------------------------------------
    public string CmdLineArgs(int InstanceID)
    {
      return m_CmdLineArgs;
    }
    #endregion
  }
}
