/*
 * Stores a manufacturer ID, a string key and a byte array exactly as given to the constructor. It
 * returns each one through an accessor whose InstanceID argument is never used.
 */
using Privevex.Noah.ClientIF;

namespace Privevex.Noah.ClientCore
{
  // ------------------------------------------------------------------
  internal class ManufacturerSetup : RemoteByRef, IManufacturerSetup
  {
    internal int m_ManufacturerID;
    internal string m_Key;
    internal byte[] m_data;

    #region FUNCTIONS
    //-----------------------------------------------------------------------
    public ManufacturerSetup(int ManufacturerID, string Key, byte[] data)
    {
      m_ManufacturerID = ManufacturerID;
      m_Key = Key;
      // Only the array reference is kept, with no copy made. A caller that changes the array after
      // construction, or changes the one returned by data, changes what later calls see.
      m_data = data;
    }
    //-----------------------------------------------------------------------
    public int ManufacturerID(int InstanceID)
    {
      return m_ManufacturerID;
    }
    //-----------------------------------------------------------------------
    public string Key(int InstanceID)
    {
      return m_Key;
    }
    //-----------------------------------------------------------------------
    public byte[] data(int InstanceID)
    {
      return m_data;
    }
    #endregion
  }
}
