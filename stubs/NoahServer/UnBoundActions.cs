// Stand-in for the NOAH server's unbound-action part (actions stored without a patient).
using System;

namespace NoahDataObjects
{
    [Serializable]
    public class UnBoundAction
    {
        public int ActionID;
        public DateTime CreateDate;
        public DateTime LastModifiedDate;
        public int UserID;
        public string UserInitials;
        public int ModuleID;
        public string Description;
        public short DeviceType;
        public short DataTypeCode;
        public short DataFmtStd;
        public short DataFmtExt;
        public byte[] PrivateData;
        public byte[] PublicData;
        public bool Removed;
        public bool Hidden;
        public DateTime ActionGroup;
        public Guid ActionGUID;
        public Guid UserGUID;
        public Guid? ActionGroupGUID;
    }

    [Serializable]
    public class UnBoundActionRefIds
    {
        public Guid ActionGUID;
        public int[] RefIDs;
    }
}
