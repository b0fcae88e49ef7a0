/*
 * Holds a record of one client connection and returns each value through an accessor. The instance
 * ID, connect type, callback object, Windows session ID, user name and full path are passed to the
 * constructor, and the connect time is taken from the clock. Each accessor takes an InstanceID
 * argument but ignores it and returns the field.
 */
using System;
using System.Windows.Forms;
using CommonUtil;
using NoahDataObjects;
using ServerRequestObj = NoahServerLib.ServerRequestObj;
using Privevex.Noah.ClientIF;

namespace Privevex.Noah.ClientCore
{
    // ------------------------------------------------------------------
    internal class Connection : RemoteByRef, IConnection
    {
        #region VARIABLES
        internal int m_InstanceID;
        internal NoahAppType m_ConnectType;
        internal object m_ICallBackType;
        internal DateTime m_ConnectTime;
        internal uint m_WinSesID;
        internal string m_WinUserName;
        internal string m_FullPath;

        #endregion

        public Connection(int InstanceID, NoahAppType ConnectType, object CallBack, uint WinSesID, string WinUserName, string FullPath)
        {
            m_InstanceID = InstanceID;
            m_ConnectType = ConnectType;
            // The callback is typed as plain object and is stored and returned by reference, with
            // no cast or check applied here.
            m_ICallBackType = CallBack;
            // The connection time is not a constructor argument. It is stamped from the local
            // clock with DateTime.Now, so it records the moment this object was built.
            m_ConnectTime = DateTime.Now;
            m_WinSesID = WinSesID;
            m_WinUserName = WinUserName;
            m_FullPath = FullPath;
        }

        //------------------------------------------------------------
        public int InstanceID(int InstanceID) { return m_InstanceID; }
        //-----------------------------------------------------------------------
        public NoahAppType ConnectType(int InstanceID) { return m_ConnectType; }
        //-----------------------------------------------------------------------
        public object ICallBackType(int InstanceID) { return m_ICallBackType; }
        //-----------------------------------------------------------------------
        public DateTime ConnectTime(int InstanceID) { return m_ConnectTime; }
        //-----------------------------------------------------------------------
        public uint WinSesID(int InstanceID) { return m_WinSesID; }
        //-----------------------------------------------------------------------
        public string WinUserName(int InstanceID) { return m_WinUserName; }
        public string FullPath(int InstanceID) { return m_FullPath; }
    }
}
