// Stand-in for the NOAH server's user part (NoahDataObjects.User and the user calls of INoahServer).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NoahServerLib;

namespace NoahDataObjects
{
    [Serializable]
    public class User
    {
        public int UserID;
        public Guid UserGUID;
        public string UserInitials;
        public string UserName;
        public string LoginName;
        public DateTime CreateDate;
        public UserSetup[] UserSetups;
    }

    [Serializable]
    public class UserSetup
    {
        public int ModuleID;
        public byte[] Data;
    }
}

namespace NoahServerProxy
{
    public partial interface INoahServer
    {
        bool ValidateLogin(int Cookie, string LoginName, string Password, out int UserID);
        NoahDataObjects.User[] GetUsers();
        void SetCurrentUser(int Cookie, int UserID);
        ServerRequestObj RetrieveUser(int Cookie, Guid UserGUID, int Flags);
        void UpdateUserSetup(int Cookie, int ModuleID, int Flags, byte[] Data);
    }
}

namespace NoahServer
{
    public partial class NoahServerImpl
    {
        private readonly Dictionary<Guid, Dictionary<int, byte[]>> m_UserSetups = new Dictionary<Guid, Dictionary<int, byte[]>>();

        // Users rows: id | login name | initials | name | password | create date | GUID
        private NoahDataObjects.User ToUser(string[] r)
        {
            Dictionary<int, byte[]> s;
            lock (Sync)
                return new NoahDataObjects.User
                {
                    UserID = int.Parse(r[0]), LoginName = r[1], UserInitials = r[2], UserName = r[3],
                    CreateDate = DateTime.Parse(r[5], CultureInfo.InvariantCulture), UserGUID = new Guid(r[6]),
                    UserSetups = m_UserSetups.TryGetValue(new Guid(r[6]), out s)
                        ? s.Select(p => new NoahDataObjects.UserSetup { ModuleID = p.Key, Data = p.Value }).ToArray() : new NoahDataObjects.UserSetup[0]
                };
        }

        public bool ValidateLogin(int Cookie, string LoginName, string Password, out int UserID)
        {
            string[] r = Section("Users").FirstOrDefault(u => string.Equals(u[1], LoginName, StringComparison.OrdinalIgnoreCase) && u[4] == Password);
            UserID = r == null ? 0 : int.Parse(r[0]);
            return r != null;
        }

        public NoahDataObjects.User[] GetUsers()
        {
            return Section("Users").Select(ToUser).ToArray();
        }

        public void SetCurrentUser(int Cookie, int UserID)
        {
            lock (Sync)
                m_Clients[Cookie].UserID = UserID;
        }

        public ServerRequestObj RetrieveUser(int Cookie, Guid UserGUID, int Flags)
        {
            return new ServerRequestObj { UserINF = GetUsers().FirstOrDefault(u => u.UserGUID == UserGUID) };
        }

        // Sets (or, with no data, deletes) the setup of a module for the user logged on at the connection;
        // the other clients are told, the caller tells its own instances.
        public void UpdateUserSetup(int Cookie, int ModuleID, int Flags, byte[] Data)
        {
            Guid g;
            lock (Sync)
            {
                int id = m_Clients[Cookie].UserID;
                g = GetUsers().First(u => u.UserID == id).UserGUID;
                Dictionary<int, byte[]> s;
                if (!m_UserSetups.TryGetValue(g, out s))
                    m_UserSetups[g] = s = new Dictionary<int, byte[]>();
                if (Data == null)
                    s.Remove(ModuleID);
                else
                    s[ModuleID] = Data;
            }
            NotifyClients(new NotifyEventArgs
            {
                EventType = Data == null ? ServerEventType.UserSetupDeleted : ServerEventType.UserSetupUpdated, SenderCookie = Cookie, ID = ModuleID, GUID = g
            }, Cookie);
        }
    }
}
