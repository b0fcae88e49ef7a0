/*
 * Builds client-side descriptions of mobile apps from server records. The MobileApp constructor
 * takes values in NoahDataObjects form and converts each enum and each requirement list into its
 * ClientIF equivalent once. It stores the results in fields, and the accessors return those fields
 * unchanged. AppAcceptState pairs a module ID with an accept state that is already in ClientIF
 * form. Both classes derive from RemoteByRef, and every accessor ignores its InstanceID argument.
 */
using System;
using System.Collections.Generic;
using Privevex.Noah.ClientIF;
using NoahDataObjects;
using CommonUtil;
using ServerRequestObj = NoahServerLib.ServerRequestObj;

namespace Privevex.Noah.ClientCore
{
  // ------------------------------------------------------------------
  /// <summary>
  /// The actual mobile app that will be returned to the user
  /// </summary>
  // ------------------------------------------------------------------
  public partial class MobileApp : RemoteByRef, IMobileApp
  {
    #region VARIABLES

    internal int m_ModuleID;
    internal string m_Version;
    internal string m_Name;
    /// <summary>
    /// These fields hold values already converted to ClientIF types; because they are internal,
    /// other code in the same assembly can overwrite them after construction.
    /// </summary>
    internal Privevex.Noah.ClientIF.MobileAppType m_MobileAppType;
    internal Privevex.Noah.ClientIF.AcceptState m_AcceptState;
    internal Privevex.Noah.ClientIF.AppDataRequirements m_ActiveRequirements;
    internal Privevex.Noah.ClientIF.AppDataRequirements m_PendingRequirements;
    #endregion

    #region FUNCTIONS
    //-----------------------------------------------------------------------
    /// <SUMMARY>
    ///   .ctor </summary>
    //-----------------------------------------------------------------------
    public MobileApp(int moduleID, string version, string name, NoahDataObjects.AppType mobileAppType,
      NoahDataObjects.AcceptState acceptState, NoahDataObjects.AppDataRequirements activeRequirements,
      NoahDataObjects.AppDataRequirements pendingRequirements)
    {
      // Each field is set exactly once here, and the accessors do no further conversion, so later
      // changes to the server record are not reflected unless a new MobileApp is built.
      m_ModuleID = moduleID;
      m_Version = version;
      m_Name = name;
      m_MobileAppType = ConvertToNCMobileAppType(mobileAppType);
      m_AcceptState = ConvertToNCAcceptState(acceptState);
      // Active and pending requirements are converted separately but with the same constructor
      // moduleID, so both results carry that ID rather than anything taken from the requirement
      // objects.
      m_ActiveRequirements = ConvertToAppDataRequirements( moduleID, activeRequirements);
      m_PendingRequirements = ConvertToAppDataRequirements( moduleID, pendingRequirements);

    }

    /// <summary>
    /// Copies each server requirement into a ClientIF AppDataReq. Permission id, name, require
    /// flag, rule and system setting pass through unchanged, while state, type and access level go
    /// through their converters. A null adr fails with NullReferenceException at the foreach.
    /// </summary>
    private Privevex.Noah.ClientIF.AppDataRequirements ConvertToAppDataRequirements(int moduleID, NoahDataObjects.AppDataRequirements adr)
    {
     List<Privevex.Noah.ClientIF.AppDataReq> appDataRequirements = new List<Privevex.Noah.ClientIF.AppDataReq>();
      foreach (NoahDataObjects.AppDataReq a in adr.DataRequirements)
      {
        appDataRequirements.Add(new Privevex.Noah.ClientIF.AppDataReq(a.PermissionId, a.Name, a.Require, a.Rule, ConvertToNCActiveState(a.State),
            ConvertToNCDataType(a.Type), ConvertToNCAccessLevel(a.AccessLevel), a.SystemSetting));

      }
      // The boolean argument is true only when at least one requirement was copied: three server
      // entries give a three-item list and true, and an empty source gives an empty list and
      // false.
      return new Privevex.Noah.ClientIF.AppDataRequirements(moduleID, (appDataRequirements.Count > 0 ),appDataRequirements);
    }

    private Privevex.Noah.ClientIF.MobileAppType ConvertToNCMobileAppType(NoahDataObjects.AppType mobileAppType)
    {
      // Only ON_PREMISE and SHARED_BETA have their own mapping; SHARED and any other value fall
      // through to Shared.
      switch (mobileAppType)
          {
            case NoahDataObjects.AppType.ON_PREMISE:
                return Privevex.Noah.ClientIF.MobileAppType.OnPremise;
            case NoahDataObjects.AppType.SHARED_BETA:
                return Privevex.Noah.ClientIF.MobileAppType.SharedBeta;
            case NoahDataObjects.AppType.SHARED:
            default:
                return Privevex.Noah.ClientIF.MobileAppType.Shared;
        }
      }

    private Privevex.Noah.ClientIF.AcceptState ConvertToNCAcceptState(NoahDataObjects.AcceptState acceptState)
    {
      // Anything other than NOT_ACCEPTED or PENDING_ACCEPTANCE, including an unlisted value,
      // becomes Accepted on the client.
      switch (acceptState)
      {
        case NoahDataObjects.AcceptState.NOT_ACCEPTED:
          return Privevex.Noah.ClientIF.AcceptState.NotAccepted;
        case NoahDataObjects.AcceptState.PENDING_ACCEPTANCE:
          return Privevex.Noah.ClientIF.AcceptState.PendingAcceptance;
        case NoahDataObjects.AcceptState.ACCEPTED:
        default:
          return Privevex.Noah.ClientIF.AcceptState.Accepted;
      }
    }

    private NCAppAccessLevel ConvertToNCAccessLevel(AppAccessLevel accessLevel)
    {
      // READ_WRITE maps to Read_Write, and CRUD as well as any unlisted access level maps to CRUD.
      switch (accessLevel)
      {
        case AppAccessLevel.NONE:
          return NCAppAccessLevel.None;
        case AppAccessLevel.READ:
          return NCAppAccessLevel.Read;
        case AppAccessLevel.READ_WRITE:
          return NCAppAccessLevel.Read_Write;
        case AppAccessLevel.CRUD:
        default:
          return NCAppAccessLevel.CRUD;
      }
    }
    //------------------------------------------------------------
    public int ModuleID(int InstanceID) { return m_ModuleID; }
    //------------------------------------------------------------
    public string Version(int InstanceID) { return m_Version; }
    //------------------------------------------------------------
    public string Name(int InstanceID) { return m_Name; }
    //------------------------------------------------------------
    public Privevex.Noah.ClientIF.MobileAppType MobileAppType(int InstanceID) { return m_MobileAppType; }
    //------------------------------------------------------------
    public Privevex.Noah.ClientIF.AcceptState AcceptState(int InstanceID) { return m_AcceptState; }
    //------------------------------------------------------------
    public Privevex.Noah.ClientIF.AppDataRequirements ActiveRequirements(int InstanceID) { return m_ActiveRequirements; }
    //------------------------------------------------------------
    public Privevex.Noah.ClientIF.AppDataRequirements PendingRequirements(int InstanceID)
    {
      // As with every accessor in this class, InstanceID is ignored and the stored field is
      // returned as is.
      return m_PendingRequirements;
    }
    #endregion
  }

  // ------------------------------------------------------------------
  [Serializable()]
  public class AppAcceptState : RemoteByRef, IAppAcceptState
  {
    #region VARIABLES

    /// <summary>
    /// These are private auto-properties, and only the constructor writes them, so an
    /// AppAcceptState keeps the values it was created with.
    /// </summary>
    private int m_ModuleID { get; set; }

    private Privevex.Noah.ClientIF.AcceptState m_AppAccepState { get; set; }
    #endregion

    #region FUNCTIONS
    //-----------------------------------------------------------------------
    /// <SUMMARY>
    ///   .ctor </summary>
    //-----------------------------------------------------------------------
    public AppAcceptState(int moduleID, Privevex.Noah.ClientIF.AcceptState acceptState)
    {
      m_ModuleID = moduleID;
      // The accept state is stored without conversion, unlike in MobileApp, which translates it
      // from the server enum.
      m_AppAccepState = acceptState;
    }

    //------------------------------------------------------------
    public int ModuleID(int InstanceID) { return m_ModuleID; }
    //------------------------------------------------------------
    public Privevex.Noah.ClientIF.AcceptState AccepState(int InstanceID) { return m_AppAccepState; }

    #endregion
  }
}
