/*
 * Carries the identifying details of a connected client: computer name, IP address, process ID and
 * patient ID. The fields are private and only the constructor assigns them, so an instance cannot
 * change once built. Each accessor ignores its InstanceID argument and returns one field.
 */
using System.Windows.Forms;
using CommonUtil;
using Privevex.Noah.ClientIF;

namespace Privevex.Noah.ClientCore
{
  // ------------------------------------------------------------------
  public class ConnectedClientInfo : RemoteByRef, IConnectedClientInfo
  {
    #region VARIABLES

    private string m_ComputerName;
    private string m_IPAddress;
    private int m_ProcessID;
    private int m_PatientID;


    #endregion
    //-----------------------------------------------------------------------
    /// <SUMMARY>
    ///   .ctor </summary>
    //-----------------------------------------------------------------------
    public ConnectedClientInfo(string computerName, string ipAddress, int processID, int PatientID)
    {
      m_ComputerName = computerName;
      // The IP address is kept as a plain string. It is not parsed or validated, so any text the
      // caller supplies is returned as is.
      m_IPAddress = ipAddress;
      m_ProcessID = processID;
      m_PatientID = PatientID;
    }
    //------------------------------------------------------------
    public string ComputerName(int InstanceID) { return m_ComputerName; }
    //-----------------------------------------------------------------------
    public string IPAddress(int InstanceID) { return m_IPAddress; }
    //-----------------------------------------------------------------------
    public int ProcessID(int InstanceID) { return m_ProcessID; }
    //-----------------------------------------------------------------------
    public int PatientID(int InstanceID) { return m_PatientID; }
  }
}
