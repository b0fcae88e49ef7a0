// Stand-in for the NOAH server's preference part (the preference calls of INoahServer): byte blobs by preference id.
using System;
using System.Collections.Generic;
using NoahServerLib;

namespace NoahServerProxy
{
    public partial interface INoahServer
    {
        byte[] GetPreference(int Cookie, int PreferenceID);
        void SetPreference(int Cookie, int PreferenceID, byte[] Preference, bool AllowUpdate);
    }
}

namespace NoahServer
{
    public partial class NoahServerImpl
    {
        private readonly Dictionary<int, byte[]> m_Preferences = new Dictionary<int, byte[]>();

        public byte[] GetPreference(int Cookie, int PreferenceID)
        {
            lock (Sync)
            {
                byte[] p;
                return m_Preferences.TryGetValue(PreferenceID, out p) ? p : null;
            }
        }

        public void SetPreference(int Cookie, int PreferenceID, byte[] Preference, bool AllowUpdate)
        {
            lock (Sync)
            {
                if (!AllowUpdate && m_Preferences.ContainsKey(PreferenceID))
                    throw new InvalidOperationException("Preference " + PreferenceID + " exists and may not be updated");
                m_Preferences[PreferenceID] = Preference;
            }
            NotifyClients(new NotifyEventArgs { EventType = ServerEventType.PreferenceUpdated, SenderCookie = Cookie, ID = PreferenceID });
        }
    }
}
