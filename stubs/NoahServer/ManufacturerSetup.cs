// Stand-in for the NOAH server's manufacturer setup: data a manufacturer keeps on the server under keys.
using System;
using System.Collections.Generic;
using System.Linq;
using NoahDataObjects;
using NoahServerLib;

namespace NoahDataObjects
{
    [Serializable]
    public class ManufacturerSetup
    {
        public int ManufacturerID;
        public string Key;
        public byte[] Data;
    }
}

namespace NoahServerProxy
{
    public partial interface INoahServer
    {
        string[] GetManufacturerSetupKeys(int ManufacturerID);
        ManufacturerSetup[] GetManufacturerSetup(int ManufacturerID, string[] Keys);
        void PutManufacturerSetup(int Cookie, ManufacturerSetup[] Setup);
    }
}

namespace NoahServer
{
    public partial class NoahServerImpl
    {
        private readonly Dictionary<int, Dictionary<string, byte[]>> m_ManufacturerSetup = new Dictionary<int, Dictionary<string, byte[]>>();

        private Dictionary<string, byte[]> ManufacturerSetupOf(int ManufacturerID)
        {
            Dictionary<string, byte[]> d;
            if (!m_ManufacturerSetup.TryGetValue(ManufacturerID, out d))
                m_ManufacturerSetup[ManufacturerID] = d = new Dictionary<string, byte[]>();
            return d;
        }

        public string[] GetManufacturerSetupKeys(int ManufacturerID)
        {
            lock (Sync)
                return ManufacturerSetupOf(ManufacturerID).Keys.ToArray();
        }

        public ManufacturerSetup[] GetManufacturerSetup(int ManufacturerID, string[] Keys)
        {
            lock (Sync)
            {
                Dictionary<string, byte[]> d = ManufacturerSetupOf(ManufacturerID);
                return Keys.Where(d.ContainsKey).Select(k => new ManufacturerSetup { ManufacturerID = ManufacturerID, Key = k, Data = d[k] }).ToArray();
            }
        }

        public void PutManufacturerSetup(int Cookie, ManufacturerSetup[] Setup)
        {
            lock (Sync)
            {
                foreach (ManufacturerSetup s in Setup)
                    ManufacturerSetupOf(s.ManufacturerID)[s.Key] = s.Data;
            }
            foreach (ManufacturerSetup s in Setup)
                NotifyClients(new NotifyEventArgs { EventType = ServerEventType.ManufacturerSetupUpdated, SenderCookie = Cookie, ID = s.ManufacturerID, Text = s.Key });
        }
    }
}
