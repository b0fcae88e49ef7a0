// Part of the client core's public contract: sessions, actions, unbound actions, fast views and data types.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Privevex.Noah.ClientIF
{
    public interface IBaseObject
    {
    }

    public interface ISession
    {
        void Log(int InstanceID, string Blancs);
        DateTime CreateDate(int InstanceID);
        int ActionCount(int InstanceID);
        List<IAction> ActionsIF(int InstanceID);
        IAction GetAction(int InstanceID, int actionID);
        void Purge(int InstanceID);
        bool RemoveAction(int InstanceID, int ActionID);
    }

    public interface IAction
    {
        void Log(string Blancs);
        DateTime CreateDate(int InstanceID);
        DateTime LastModifiedDate(int InstanceID);
        int SessionID(int InstanceID);
        int UserID(int InstanceID);
        string UserInitials(int InstanceID);
        int ModuleID(int InstanceID);
        string Description(int InstanceID);
        short DeviceType(int InstanceID);
        short DataTypeCode(int InstanceID);
        short DataFmtStd(int InstanceID);
        short DataFmtExt(int InstanceID);
        byte[] PrivateData(int InstanceID);
        void PutPrivateData(int InstanceID, byte[] Data, DateTime ETag);
        byte[] PublicData(int InstanceID);
        void PutPublicData(int InstanceID, byte[] Data, DateTime ETag);
        IFastView FastView(int InstanceID);
        void PutFastView(int InstanceID, IFastView FastView, DateTime ETag);
        bool IsRemoved(int InstanceID);
        void Remove(int InstanceID, DateTime ETag);
        void Restore(int InstanceID, DateTime ETag);
        bool Hidden(int InstanceID);
        DateTime ActionGroup(int InstanceID);
        Guid ActionGUID(int InstanceID);
        Guid UserGUID(int InstanceID);
        Guid? ActionGroupGUID(int InstanceID);
        void ReloadReferenceIDs(int InstanceID);
        int[] ReferencedActionIDs(int InstanceID);
        void ReferencedActionIDs(int InstanceID, int[] Data, DateTime ETag);
        void SetReferencedActionIDsNoEvent(int InstanceID, int[] RefIds, bool SaveOnServer);
        void Update(int InstanceID, string description, short? devicetype, int? moduleid, byte[] publicdata, byte[] privatedata, IFastView fastView, int[] refactionids, short? DataTypeCode, short? DataFmtStd, short? DataFmtExt, bool? Hidden, DateTime? actionGroup, Guid? actionGroupGUID, DateTime ETag);
        void Purge(int InstanceID);
        ReadOnlyCollection<NoahDataObjects.Action> GetArchivedActions(int InstanceID);
        void Retrieve(int InstanceID, out int Id, out DateTime CreateDate, out DateTime LastModifiedDate, out int SessionID, out int UserID, out string UserInitials, out int ModuleID, out string Description, out short DeviceType, out short DataTypeCode, out short DataFmtStd, out short DataFmtExt, out bool Removed, out bool Hidden, out DateTime ActionGroup, out Guid ActionGUID, out Guid? ActionGroupGUID, out Guid UserGUID);
        byte[] ConvertData(int InstanceID, short toFormat);
        IFastView IFastViewCreate(int InstanceID, DateTime createDate, DateTime lastModifieDate, int version, FastViewDataFormat format, byte[] data);
        void FastViewDelete(int InstanceID);
    }

    public interface IUnBoundAction
    {
        DateTime CreateDate(int InstanceID);
        DateTime LastModifiedDate(int InstanceID);
        int UserID(int InstanceID);
        string UserInitials(int InstanceID);
        int ModuleID(int InstanceID);
        string Description(int InstanceID);
        short DeviceType(int InstanceID);
        short DataTypeCode(int InstanceID);
        short DataFmtStd(int InstanceID);
        short DataFmtExt(int InstanceID);
        byte[] PrivateData(int InstanceID);
        void PutPrivateData(int InstanceID, byte[] Data);
        byte[] PublicData(int InstanceID);
        void PutPublicData(int InstanceID, byte[] Data);
        bool IsRemoved(int InstanceID);
        void Remove(int InstanceID);
        void Restore(int InstanceID);
        bool Hidden(int InstanceID);
        DateTime ActionGroup(int InstanceID);
        Guid ActionGUID(int InstanceID);
        Guid UserGUID(int InstanceID);
        Guid? ActionGroupGUID(int InstanceID);
        int[] ReferencedActionIDs(int InstanceID);
        void ReferencedActionIDs(int InstanceID, int[] ReferencedActionIDs);
        void SetReferencedActionIDsNoEvent(int InstanceID, int[] RefIDs, bool SaveOnServer);
        void UpdateObject(int InstanceID, NCEventType EventType);
        void UpdateReferencedIDsFromServer(int InstanceID, NCEventType EventType);
        ReadOnlyCollection<NoahDataObjects.UnBoundAction> GetArchivedUnBoundActions(int InstanceID);
        byte[] ConvertData(int InstanceID, short toFormat);
        void Update(int InstanceID, string description, short? devicetype, int? moduleid, byte[] publicdata, byte[] privatedata, int[] refactionids, short? DataTypeCode, short? DataFmtStd, short? DataFmtExt, bool? Hidden, DateTime? actionGroup, Guid? actioGroupGUID);
        void Retrieve(int InstanceID, out int Id, out DateTime CreateDate, out DateTime LastModifiedDate, out int UserID, out string UserInitials, out int ModuleID, out string Description, out short DeviceType, out short DataTypeCode, out short DataFmtStd, out short DataFmtExt, out bool Removed, out bool Hidden, out DateTime ActionGroup, out Guid ActionGUID, out Guid UserGUID, out Guid? ActionGroupGUID);
    }

    public interface IFastView
    {
        DateTime CreateDate(int InstanceID);
        DateTime LastModifiedDate(int InstanceID);
        int Version(int InstanceID);
        FastViewDataFormat Format(int InstanceID);
        byte[] Data(int InstanceID);
    }

    [Serializable]
    public enum FastViewDataFormat
    {
        Unknown = 0,
        Png = 1,
        Jpeg = 2,
        Bmp = 3
    }

    [Serializable]
    public enum UBAState
    {
        Unchanged = 0,
        New = 1,
        Modified = 2,
        Removed = 3
    }

    public interface IActionCategory
    {
        int Code(int InstanceID);
        string Description(int InstanceID);
        int Ear(int InstanceID);
        string IconPath(int InstanceID);
        string Name(int InstanceID);
    }

    public interface IActionConverter
    {
        NoahVersionType VersionType(int InstanceID);
        string ClassPath(int InstanceID);
        short DataType(int InstanceID);
        short FromDataFmt(int InstanceID);
        short ToDataFmt(int InstanceID);
        bool ValidateFlag(int InstanceID);
    }

    public interface IDataType
    {
        short Code(int InstanceID);
        string Name(int InstanceID);
        short[] DataFmts(int InstanceID);
    }
}
