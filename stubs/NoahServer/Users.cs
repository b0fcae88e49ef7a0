// Stand-in for the NOAH server's user part (NoahDataObjects.User and the user calls of INoahServer).
using System;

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
    }
}
