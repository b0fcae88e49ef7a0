/*
 * Defines remotable client-side descriptions of modules, module aliases and module categories,
 * each exposing stored fields through accessors that ignore their InstanceID argument. Module and
 * ModuleAlias have empty constructors and empty Initialize methods, so their data exists only once
 * code in the same assembly writes to their internal fields directly. ModuleCategory instead fills
 * its three fields in Initialize by copying from a NoahDataObjects.ModuleCategory. Each Initialize
 * is declared with new and hides the inherited member, so which one runs depends on the static
 * type used at the call.
 */
using System;
using System.Collections.Generic;
using NoahDataObjects;
using CommonUtil;
using Privevex.Noah.ClientIF;

namespace Privevex.Noah.ClientCore
{
  // ------------------------------------------------------------------
  public class Module: RemoteByRef, IModule, IFactory
  {
    #region VARIABLES
    /// <summary>
    /// Nothing in this class assigns these fields, so until assembly code sets them, reference
    /// fields read as null, ints as zero and RegistrationDate as DateTime's default value.
    /// </summary>
    internal Privevex.Noah.ClientIF.NoahVersionType m_ExeType;
    internal string m_ModuleName;
    internal int m_ModuleID;
    internal int m_ModuleCategory;
    internal string m_Version;
    internal string m_ClassPath;
    internal string m_ButtonDLLPath;
    /// <summary>
    /// The list accessors return these List instances themselves rather than copies, so a caller
    /// that adds to or removes from a returned list changes the module's own list.
    /// </summary>
    internal List<IProtocol> m_Protocols;
    internal bool m_Show;
    internal List<IDataDescr> m_ActionMake;
    internal List<IDataDescr> m_ActionShow;
    internal List<IManufacModulIds> m_SubSelect;
    internal string m_HelpPath;
    internal int m_ManufactureModuleID;
    internal int m_ManufacturerID;
    internal DateTime m_RegistrationDate;
    internal string m_IMCServer;
    internal string m_UnregistrationCmd;
    internal string m_PrintHandler;
    internal List<IManufacModulIds> m_ModuleAlias;
    /// <summary>
    /// This field is nullable, so a module with no removal date reads as null instead of a default
    /// DateTime.
    /// </summary>
    internal DateTime? m_RemoveModuleDate;

    #endregion

    #region FUNCTIONS
    //-----------------------------------------------------------------------
    /// <SUMMARY>
    ///   .ctor </summary>
    //-----------------------------------------------------------------------
    public Module()
    { }

    //------------------------------------------------------------
    new public void Initialize(object o)
    { }

    //------------------------------------------------------------
    public NoahVersionType ExeType(int InstanceID)
    {
      // Every accessor in Module, this one included, returns its field directly with no validation
      // or conversion.
      return m_ExeType;
    }
    //------------------------------------------------------------
    public string ModuleName(int InstanceID)
    {
      return m_ModuleName;
    }
    //------------------------------------------------------------
    public int ModuleID(int InstanceID)
    {
      return m_ModuleID;
    }
    //------------------------------------------------------------
    public int ModuleCategory(int InstanceID)
    {
      return m_ModuleCategory;
    }
    //------------------------------------------------------------
    public string Version(int InstanceID)
    {
      return m_Version;
    }
    //------------------------------------------------------------
    public string ClassPath(int InstanceID)
    {
      return m_ClassPath;
    }
    //------------------------------------------------------------
    public string ButtonDLLPath(int InstanceID)
    {
      return m_ButtonDLLPath;
    }
    //------------------------------------------------------------
    public List<IProtocol> Protocols(int InstanceID)
    {
      return m_Protocols;
    }
    //-----------------------------------------------------------------------
    /// <SUMMARY> Returns true when an app should show up in the Modules list in
    /// menu/run modules for a user with run-all access. </summary>
    //------------------------------------------------------------
    public bool Show(int InstanceID)
    {
      return m_Show;
    }
    //------------------------------------------------------------
    public List<IDataDescr> ActionMake(int InstanceID)
    {
      return m_ActionMake;
    }
    //------------------------------------------------------------
    public List<IDataDescr> ActionShow(int InstanceID)
    {
      return m_ActionShow;
    }
    //------------------------------------------------------------
    public List<IDataDescr> ActioShowCreate(int InstanceID)
    {
      return null;
    }
    //------------------------------------------------------------
    public List<IManufacModulIds> SubSelect(int InstanceID)
    {
      return m_SubSelect;
    }
    //------------------------------------------------------------
    public string HelpPath(int InstanceID)
    {
      return m_HelpPath;
    }
    //------------------------------------------------------------
    public int ManufactureModuleID(int InstanceID)
    {
      return m_ManufactureModuleID;
    }
    //------------------------------------------------------------
    public int ManufacturerID(int InstanceID)
    {
      return m_ManufacturerID;
    }
    //------------------------------------------------------------
    public DateTime RegistrationDate(int InstanceID)
    {
      return m_RegistrationDate;
    }
    //------------------------------------------------------------
    public string IMCServer(int InstanceID)
    {
      return m_IMCServer;
    }
    //------------------------------------------------------------
    public string UnregistrationCmd(int InstanceID)
    {
      return m_UnregistrationCmd;
    }
    //-----------------------------------------------------------------------
    /// <SUMMARY>   
    /// "PrintHandler" returns a string like "http://127.0.0.1/PrintHandler/handler.ashx"
    /// modules will then request a unique identifier for a print request, 
    /// then open a session by issuing an https request 
    /// like for instance https://127.0.0.1/PrintHandler/handler.ashx?remoteprintid=95
    /// handler.ashx will internally translate "remoteprintid=95" to a new identifier
    /// there's no session per se, but we'll call it a session id for the module to use
    /// Modules send info to the handler including the number of copies and a coversheet
    /// This corrects a module based printing architecture where each module is responsible 
    /// for creating its printing environment and controlling all of the print settings
    /// </summary>
    //------------------------------------------------------------
    public string PrintHandler(int InstanceID)
    {
      // The stored handler address is returned exactly as it was assigned; nothing here builds,
      // checks or contacts it.
      return m_PrintHandler;
    }
    //------------------------------------------------------------
    public List<IManufacModulIds> ModuleAlias(int InstanceID)
    {
      return m_ModuleAlias;
    }
    #endregion
  }

  // ------------------------------------------------------------------
  public class ModuleAlias : RemoteByRef, IModuleAlias, IFactory
  {
    /// <summary>
    /// Both fields are returned directly by the two accessors below, and nothing in this class
    /// assigns them, so they stay null until assembly code sets them.
    /// </summary>
    internal IManufacModulIds m_ManModIds;
    internal List<IManufacModulIds> m_CanReplaceManModIds;
    #region FUNCTIONS
    //-----------------------------------------------------------------------
    /// <SUMMARY>
    ///   .ctor </summary>
    //-----------------------------------------------------------------------
    public ModuleAlias()
    { }

    //------------------------------------------------------------
    new public void Initialize(object o)
    { }

    //------------------------------------------------------------
    public IManufacModulIds ManModIds(int InstanceID)
    {
      return m_ManModIds;
    }
    //------------------------------------------------------------
    public List<IManufacModulIds> CanReplaceManModIds(int InstanceID)
    {
      return m_CanReplaceManModIds;
    }
    #endregion
  }

  // ------------------------------------------------------------------
  public class ModuleCategory : RemoteByRef, IModuleCategory, IFactory
  {
    /// <summary>
    /// These fields are filled only by Initialize; before it runs, Name is null and Code and
    /// Cardinality are zero.
    /// </summary>
    internal string m_Name;
    internal int m_Code;
    internal int m_Cardinality;
    #region FUNCTIONS
    //-----------------------------------------------------------------------
    new public void Initialize(object o)
    {
      // The cast throws InvalidCastException when o is some other type, and a null o passes the
      // cast but then fails with NullReferenceException when Code is read.
      var c = (NoahDataObjects.ModuleCategory)o;
      m_Code = c.Code;
      m_Name = c.Name;
      // The string reference and the two ints are copied out, so later reassignment of the source
      // object's properties does not affect this instance.
      m_Cardinality = c.Cardinality;
    }

    //------------------------------------------------------------
    public string Name(int InstanceID)
    {
      return m_Name;
    }
    //------------------------------------------------------------
    public int Code(int InstanceID)
    {
      return m_Code;
    }
    //------------------------------------------------------------
    public int Cardinality(int InstanceID)
    {
      return m_Cardinality;
    }
    #endregion

    /// <summary>
    /// The parameterless constructor leaves every field at its default, so Initialize has to run
    /// before the accessors return category data.
    /// </summary>
    public ModuleCategory()
    {
    }
  }
}
