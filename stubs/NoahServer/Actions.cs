// Stand-in for the NOAH server's session and action part (NoahDataObjects.Session, Action, FastView, archive).
using System;

namespace NoahDataObjects
{
    [Serializable]
    public class Session
    {
        public int SessionID;
        public int PatientID;
        public int UserID;
        public DateTime CreateDate;
    }

    [Serializable]
    public class FastView
    {
        public DateTime CreateDate;
        public DateTime LastModifiedDate;
        public int Version;
        public int Format;
        public byte[] Data;
    }

    [Serializable]
    public class Action
    {
        public int ActionID;
        public int SessionID;
        public int PatientID;
        public DateTime CreateDate;
        public DateTime LastModifiedDate;
        public int UserID;
        public string UserInitials;
        public Guid UserGUID;
        public int ModuleID;
        public string Description;
        public short DeviceType;
        public short DataTypeCode;
        public short DataFmtStd;
        public short DataFmtExt;
        public byte[] PublicData;
        public byte[] PrivateData;
        public FastView FastView;
        public bool Removed;
        public bool Hidden;
        public DateTime ActionGroup;
        public Guid ActionGUID;
        public Guid? ActionGroupGUID;
        public int[] RefIDs;
    }
}
