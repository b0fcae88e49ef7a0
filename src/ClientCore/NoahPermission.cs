/*
 * Describes one application permission setting: its ID, name, data type, required flag, default
 * flag and read-only flag, plus a minimum and maximum length. The constructor copies each argument
 * into its field. Each accessor returns one field, ignoring the InstanceID it receives.
 */
using System;
using NoahDataObjects;
using Privevex.Noah.ClientIF;

namespace Privevex.Noah.ClientCore
{
  // ------------------------------------------------------------------
  public class AppPermission : RemoteByRef, IAppPermission
  {
    #region VARIABLES
    internal int m_PermissionID;
    internal string m_Name;
    /// <summary>
    /// The type name is fully qualified. This makes it bind to the ClientIF NCDataType, whatever
    /// the other imported namespaces contain.
    /// </summary>
    internal Privevex.Noah.ClientIF.NCDataType m_Type;
    internal bool m_Required;
    /// <summary>
    /// The default is held as a bool, so Default reports only true or false, whatever data type
    /// m_Type names.
    /// </summary>
    internal bool m_Default;
    internal bool m_ReadOnly;
    internal int m_MinLength;
    internal int m_MaxLength;
    #endregion

    #region FUNCTIONS
    //-----------------------------------------------------------------------
    /// <SUMMARY>
    ///   .ctor </summary>
    //-----------------------------------------------------------------------
    public AppPermission(int permissionID, string name, Privevex.Noah.ClientIF.NCDataType type, bool required, bool def, bool readOnly, int minLength, int maxLength)
    {
      m_PermissionID = permissionID;
      m_Name = name;
      m_Type = type;
      m_Required = required;
      // The parameter is called def because default is a C# keyword. Its value is what the Default
      // accessor returns.
      m_Default = def;
      m_ReadOnly = readOnly;
      // Both lengths are stored exactly as passed. Any pair of ints is accepted, including
      // negatives or a minimum above the maximum.
      m_MinLength = minLength;
      m_MaxLength = maxLength;
    }

    //------------------------------------------------------------
    public int PermissionID(int InstanceID) { return m_PermissionID; }
    //-----------------------------------------------------------------------
    public string Name(int InstanceID) { return m_Name; }
    //-----------------------------------------------------------------------
    public Privevex.Noah.ClientIF.NCDataType Type(int InstanceID) { return m_Type; }
    //-----------------------------------------------------------------------
    public bool Required(int InstanceID) { return m_Required; }
    //-----------------------------------------------------------------------
    public bool Default(int InstanceID) { return m_Default; }
    //-----------------------------------------------------------------------
    public bool ReadOnly(int InstanceID) { return m_ReadOnly; }
    //-----------------------------------------------------------------------
    public int MinLength(int InstanceID) { return m_MinLength; }
    //-----------------------------------------------------------------------
    public int MaxLength(int InstanceID)
    {
      return m_MaxLength;
    }
    #endregion
  }
}
