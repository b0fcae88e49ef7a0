using System;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace Privevex.Noah.ClientCore
{
    public class Action : BaseObject, IChainOfResponsibility, Privevex.Noah.ClientIF.IAction, Privevex.Noah.ClientIF.IBaseObject
    {
        #region member variables

        internal DateTime m_CreateDate = default(DateTime);
        internal DateTime m_LastModifiedDate;
        internal int m_SessionID;
        internal int m_UserID;
        internal string m_UserInitials;
        internal int m_ModuleID;
        internal string m_Description;
        internal short m_DeviceType;
        internal short m_DataTypeCode;
        internal short m_DataFmtStd;
        internal short m_DataFmtExt;
        internal byte[] m_PrivateData;
        internal byte[] m_PublicData;
        private Privevex.Noah.ClientIF.IFastView m_FastView;
        internal bool m_Removed;
        internal bool m_Hidden;
        internal DateTime m_ActionGroup = default(DateTime);
        internal Guid m_ActionGUID;
        internal Guid m_UserGUID = Guid.Empty;
        internal Guid? m_ActionGroupGUID;
        internal int[] m_ReferencedActionIDs;
        internal bool m_ReferencedActionIDsRead = false;
        internal NoahDataObjects.Action m_NDOAction;
        private bool UpdateActionWhenUpdateRefIds;
        private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(typeof(Action));

        #endregion

        #region Chain of Responsibility members
        [MethodImpl(MethodImplOptions.NoInlining)] public void Log(string Blancs)
        {
            Logger.Info(Blancs + "Action " + m_NDOAction.ActionID + " " + m_Description + ", data type " + m_DataTypeCode + ", module " + m_ModuleID
                + ", " + m_UserInitials + " " + m_LastModifiedDate.ToString("o"));
        }
        #region IChainOfResponsibility Members
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool HandleRequest(Notification nt)
        {
            if (nt.ID != m_NDOAction.ActionID)
                return false;
            if (((NoahDataObjects.Action)nt.Data).LastModifiedDate >= m_LastModifiedDate)
                SetVars((NoahDataObjects.Action)nt.Data);
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetCurrentPatientID(int InstanceID)
        {
            return default(int);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetCurrentPatientAndSessionID(out int PatientID, out int SessionID)
        {
            PatientID = 0;
            SessionID = 0;

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        bool IChainOfResponsibility.HandleRequest(Notification nt)
        {
            return HandleRequest(nt);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetVars(NoahDataObjects.Action action)
        {
            m_NDOAction = action;
            m_CreateDate = action.CreateDate;
            m_LastModifiedDate = action.LastModifiedDate;
            m_SessionID = action.SessionID;
            m_UserID = action.UserID;
            m_UserInitials = action.UserInitials;
            m_ModuleID = action.ModuleID;
            m_Description = action.Description;
            m_DeviceType = action.DeviceType;
            m_DataTypeCode = action.DataTypeCode;
            m_DataFmtStd = action.DataFmtStd;
            m_DataFmtExt = action.DataFmtExt;
            m_PrivateData = action.PrivateData;
            m_PublicData = action.PublicData;
            m_FastView = action.FastView == null ? null : new FastView(action.FastView);
            m_Removed = action.Removed;
            m_Hidden = action.Hidden;
            m_ActionGroup = action.ActionGroup;
            m_ActionGUID = action.ActionGUID;
            m_UserGUID = action.UserGUID;
            m_ActionGroupGUID = action.ActionGroupGUID;
            m_ReferencedActionIDs = action.RefIDs;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReEstablishDataObjectMember()
        {
            m_NDOAction = new NoahDataObjects.Action
            {
                ActionID = m_NDOAction.ActionID, SessionID = m_SessionID, PatientID = m_NDOAction.PatientID, CreateDate = m_CreateDate,
                LastModifiedDate = m_LastModifiedDate, UserID = m_UserID, UserInitials = m_UserInitials, ModuleID = m_ModuleID,
                Description = m_Description, DeviceType = m_DeviceType, DataTypeCode = m_DataTypeCode, DataFmtStd = m_DataFmtStd,
                DataFmtExt = m_DataFmtExt, PublicData = m_PublicData, PrivateData = m_PrivateData, FastView = ClientCore.FastView.ToDataObject(0, m_FastView),
                Removed = m_Removed, Hidden = m_Hidden, ActionGroup = m_ActionGroup, ActionGUID = m_ActionGUID, UserGUID = m_UserGUID,
                ActionGroupGUID = m_ActionGroupGUID, RefIDs = m_ReferencedActionIDs
            };
        }
        #endregion

        #endregion
        #region constructor

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Action()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Action(NoahDataObjects.Action action)
        {
            SetVars(action);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Action(Action action)
        {
            SetVars(action.m_NDOAction);
            m_NDOAction = action.m_NDOAction;
        }
        #endregion

        #region update
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Privevex.Noah.ClientIF.NoahVersionType GetNoahVersionType(int InstanceID)
        {
            Privevex.Noah.ClientIF.NoahAppType at = CurrentSession(InstanceID).NC.ServerDesiredApp(InstanceID);
            return at == null ? Privevex.Noah.ClientIF.NoahVersionType.None : (Privevex.Noah.ClientIF.NoahVersionType)at.Noah3Mode;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateAction(int InstanceID, Privevex.Noah.ClientIF.NCEventType EventType, byte[] _PublicData, byte[] _PrivateData, Privevex.Noah.ClientIF.IFastView _FastView, DateTime ETag)
        {
            NoahDataObjects.Action old = m_NDOAction;
            m_PublicData = _PublicData;
            m_PrivateData = _PrivateData;
            m_FastView = _FastView;
            ReEstablishDataObjectMember();
            m_NDOAction.LastModifiedDate = ETag;
            try
            {
                SaveAction();
            }
            catch (Exception)
            {
                SetVars(old);
                throw;
            }
            SaveMsgCBWithReturnValue(InstanceID, m_NDOAction.ActionID, EventType, this, null);
        }
        #endregion

        #region getter and setter
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetActionCategoryName(int InstanceID, int dataTypeCode)
        {
            
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetModuleName(int InstanceID, int ModuleID)
        {
                return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetModuleVersion(int InstanceID, int ModuleID)
        {
            return null;
        }

        // Property bags
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DateTime CreateDate(int InstanceID)
        {
            return m_CreateDate;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DateTime LastModifiedDate(int InstanceID)
        {
            return m_LastModifiedDate;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int SessionID(int InstanceID)
        {
            return m_SessionID;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int UserID(int InstanceID)
        {
            return m_UserID;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string UserInitials(int InstanceID)
        {
            return m_UserInitials;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int ModuleID(int InstanceID)
        {
            return m_ModuleID;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Description(int InstanceID)
        {
            return m_Description;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short DeviceType(int InstanceID)
        {
            return m_DeviceType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short DataTypeCode(int InstanceID)
        {
            return m_DataTypeCode;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short DataFmtStd(int InstanceID)
        {
            return m_DataFmtStd;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short DataFmtExt(int InstanceID)
        {
            return m_DataFmtExt;
        }

        // PublicData and PrivateData
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetPublicPrivateDataFromServer(int InstanceID)
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetFastViewFromServer(int InstanceID)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private byte[] GetPrivateOrPublicdata(int InstanceID, bool GetPrivate)
        {
            return GetPrivate ? m_PrivateData : m_PublicData;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Privevex.Noah.ClientIF.IFastView GetFastView(int InstanceID)
        {
            return m_FastView;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] PrivateData(int InstanceID)
        {
            return GetPrivateOrPublicdata(InstanceID, true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PutPrivateData(int InstanceID, byte[] Data, DateTime ETag)
        {
            UpdateAction(InstanceID, Privevex.Noah.ClientIF.NCEventType.UpdateNormalAction, m_PublicData, Data, m_FastView, ETag);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] PublicData(int InstanceID)
        {
            return GetPrivateOrPublicdata(InstanceID, false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PutPublicData(int InstanceID, byte[] Data, DateTime ETag)
        {
            UpdateAction(InstanceID, Privevex.Noah.ClientIF.NCEventType.UpdateNormalAction, Data, m_PrivateData, m_FastView, ETag);
        }

        // Fastview
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Privevex.Noah.ClientIF.IFastView FastView(int InstanceID)
        {
            return GetFastViewsEnabled(InstanceID) ? GetFastView(InstanceID) : null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool GetFastViewsEnabled(int InstanceID)
        {
            return GetNoahVersionType(InstanceID) != Privevex.Noah.ClientIF.NoahVersionType.Noah3;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PutFastView(int InstanceID, Privevex.Noah.ClientIF.IFastView FastView, DateTime ETag)
        {
            UpdateAction(InstanceID, Privevex.Noah.ClientIF.NCEventType.UpdateNormalAction, m_PublicData, m_PrivateData, FastView, ETag);
        }

        // Removed and skip delete
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Removed(int InstanceID, bool Removed, DateTime ETag)
        {
            m_Removed = Removed;
            UpdateAction(InstanceID, Privevex.Noah.ClientIF.NCEventType.UpdateNormalAction, m_PublicData, m_PrivateData, m_FastView, ETag);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsRemoved(int InstanceID)
        {
            return m_Removed;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Remove(int InstanceID, DateTime ETag)
        {
            Removed(InstanceID, true, ETag);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Restore(int InstanceID, DateTime ETag)
        {
            Removed(InstanceID, false, ETag);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Hidden(int InstanceID)
        {
            return m_Hidden;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DateTime ActionGroup(int InstanceID)
        {
            return m_ActionGroup;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Guid ActionGUID(int InstanceID)
        {
            return m_ActionGUID;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Guid UserGUID(int InstanceID)
        {
            return m_UserGUID;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Guid? ActionGroupGUID(int InstanceID)
        {
            return m_ActionGroupGUID;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ReloadReferenceIDs(int InstanceID)
        {
            m_ReferencedActionIDs = LoadReferencedActionIDs();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int[] ReferencedActionIDs(int InstanceID)
        {
            return m_ReferencedActionIDs;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ReferencedActionIDs(int InstanceID, int[] Data, DateTime ETag)
        {
            m_ReferencedActionIDs = Data;
            UpdateAction(InstanceID, Privevex.Noah.ClientIF.NCEventType.UpdateRefIds, m_PublicData, m_PrivateData, m_FastView, ETag);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetReferencedActionIDsNoEvent(int InstanceID, int[] RefIds, bool SaveOnServer)
        {
            m_ReferencedActionIDs = RefIds;
            if (SaveOnServer)
                SaveReferencedActionIDs();
        }

        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Update(int InstanceID, string description, short? devicetype, int? moduleid, byte[] publicdata, byte[] privatedata, Privevex.Noah.ClientIF.IFastView fastView, int[] refactionids, short? DataTypeCode, short? DataFmtStd, short? DataFmtExt, bool? Hidden, DateTime? actionGroup, Guid? actionGroupGUID, DateTime ETag)
        {
            m_Description = description ?? m_Description;
            m_DeviceType = devicetype ?? m_DeviceType;
            m_ModuleID = moduleid ?? m_ModuleID;
            m_ReferencedActionIDs = refactionids ?? m_ReferencedActionIDs;
            m_DataTypeCode = DataTypeCode ?? m_DataTypeCode;
            m_DataFmtStd = DataFmtStd ?? m_DataFmtStd;
            m_DataFmtExt = DataFmtExt ?? m_DataFmtExt;
            m_Hidden = Hidden ?? m_Hidden;
            m_ActionGroup = actionGroup ?? m_ActionGroup;
            m_ActionGroupGUID = actionGroupGUID ?? m_ActionGroupGUID;
            UpdateAction(InstanceID, Privevex.Noah.ClientIF.NCEventType.UpdateNormalAction, publicdata ?? m_PublicData, privatedata ?? m_PrivateData,
                fastView ?? m_FastView, ETag);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Purge(int InstanceID)
        {
            Global.g_NoahServer.DeleteAction(Global.g_NoahServerCookie, m_NDOAction.ActionID);
            CurrentSession(InstanceID).RemoveAction(InstanceID, m_NDOAction.ActionID);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ReadOnlyCollection<NoahDataObjects.Action> GetArchivedActions(int InstanceID)
        {
            return Array.AsReadOnly(LoadArchivedActions());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Retrieve(int InstanceID, out int Id, out DateTime CreateDate, out DateTime LastModifiedDate, out int SessionID, out int UserID, out string UserInitials, out int ModuleID, out string Description, out short DeviceType, out short DataTypeCode, out short DataFmtStd, out short DataFmtExt, out bool Removed, out bool Hidden, out DateTime ActionGroup, out Guid ActionGUID, out Guid? ActionGroupGUID, out Guid UserGUID)
        {
            Id = m_NDOAction.ActionID;
            CreateDate = m_CreateDate;
            LastModifiedDate = m_LastModifiedDate;
            SessionID = m_SessionID;
            UserID = m_UserID;
            UserInitials = m_UserInitials;
            ModuleID = m_ModuleID;
            Description = m_Description;
            DeviceType = m_DeviceType;
            DataTypeCode = m_DataTypeCode;
            DataFmtStd = m_DataFmtStd;
            DataFmtExt = m_DataFmtExt;
            Removed = m_Removed;
            Hidden = m_Hidden;
            ActionGroup = m_ActionGroup;
            ActionGUID = m_ActionGUID;
            ActionGroupGUID = m_ActionGroupGUID;
            UserGUID = m_UserGUID;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] ConvertData(int InstanceID, short toFormat)
        {
            return Global.g_Root.ConvertPublicData(InstanceID, DataTypeCode(InstanceID), DataFmtStd(InstanceID), toFormat, PublicData(InstanceID));
        }
        #region IFastViewCreate
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Privevex.Noah.ClientIF.IFastView IFastViewCreate(int InstanceID, DateTime createDate, DateTime lastModifieDate, int version, Privevex.Noah.ClientIF.FastViewDataFormat format, byte[] data)
        {
            return CurrentSession(InstanceID).NC.IFastViewCreate(InstanceID, createDate, lastModifieDate, version, format, data);
        }
        #endregion
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void FastViewDelete(int InstanceID)
        {
            UpdateAction(InstanceID, Privevex.Noah.ClientIF.NCEventType.UpdateNormalAction, m_PublicData, m_PrivateData, null, m_LastModifiedDate);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private NoahDataObjects.Action LoadNdoAction()
        {
            return Global.g_NoahServer.GetAction(Global.g_NoahServerCookie, m_NDOAction.ActionID);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RefreshNdoAction()
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private int[] LoadReferencedActionIDs()
        {
            return LoadNdoAction().RefIDs;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaveAction()
        {
            SetVars(Global.g_NoahServer.UpdateAction(Global.g_NoahServerCookie, m_NDOAction));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaveReferencedActionIDs()
        {
            ReEstablishDataObjectMember();
            SaveAction();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaveFastView()
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DeleteFastViewOnServer()
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private NoahDataObjects.Action[] LoadArchivedActions()
        {
            return Global.g_NoahServer.GetArchivedActions(Global.g_NoahServerCookie, m_NDOAction.ActionID);
        }
    }
}
