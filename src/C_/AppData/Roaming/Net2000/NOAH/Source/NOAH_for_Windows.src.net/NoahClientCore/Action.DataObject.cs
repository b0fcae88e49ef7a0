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

        #endregion

        #region Chain of Responsibility members
        [MethodImpl(MethodImplOptions.NoInlining)] public void Log(string Blancs)
        {
        }
        #region IChainOfResponsibility Members
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool HandleRequest(Notification nt)
        {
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
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetVars(NoahDataObjects.Action action)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReEstablishDataObjectMember()
        {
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
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateAction(int InstanceID, Privevex.Noah.ClientIF.NCEventType EventType, byte[] _PublicData, byte[] _PrivateData, Privevex.Noah.ClientIF.IFastView _FastView, DateTime ETag)
        {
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
            return default(DateTime);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DateTime LastModifiedDate(int InstanceID)
        {
            return default(DateTime);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int SessionID(int InstanceID)
        {
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int UserID(int InstanceID)
        {
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string UserInitials(int InstanceID)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int ModuleID(int InstanceID)
        {
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Description(int InstanceID)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short DeviceType(int InstanceID)
        {
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short DataTypeCode(int InstanceID)
        {
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short DataFmtStd(int InstanceID)
        {
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short DataFmtExt(int InstanceID)
        {
            return 0;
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
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Privevex.Noah.ClientIF.IFastView GetFastView(int InstanceID)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] PrivateData(int InstanceID)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PutPrivateData(int InstanceID, byte[] Data, DateTime ETag)
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] PublicData(int InstanceID)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PutPublicData(int InstanceID, byte[] Data, DateTime ETag)
        {

        }

        // Fastview
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Privevex.Noah.ClientIF.IFastView FastView(int InstanceID)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool GetFastViewsEnabled(int InstanceID)
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PutFastView(int InstanceID, Privevex.Noah.ClientIF.IFastView FastView, DateTime ETag)
        {

        }

        // Removed and skip delete
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Removed(int InstanceID, bool Removed, DateTime ETag)
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsRemoved(int InstanceID)
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Remove(int InstanceID, DateTime ETag)
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Restore(int InstanceID, DateTime ETag)
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Hidden(int InstanceID)
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DateTime ActionGroup(int InstanceID)
        {
            return default(DateTime);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Guid ActionGUID(int InstanceID)
        {
            return Guid.Empty;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Guid UserGUID(int InstanceID)
        {
            return Guid.Empty;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Guid? ActionGroupGUID(int InstanceID)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ReloadReferenceIDs(int InstanceID)
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int[] ReferencedActionIDs(int InstanceID)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ReferencedActionIDs(int InstanceID, int[] Data, DateTime ETag)
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetReferencedActionIDsNoEvent(int InstanceID, int[] RefIds, bool SaveOnServer)
        {


        }

        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Update(int InstanceID, string description, short? devicetype, int? moduleid, byte[] publicdata, byte[] privatedata, Privevex.Noah.ClientIF.IFastView fastView, int[] refactionids, short? DataTypeCode, short? DataFmtStd, short? DataFmtExt, bool? Hidden, DateTime? actionGroup, Guid? actionGroupGUID, DateTime ETag)
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Purge(int InstanceID)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ReadOnlyCollection<NoahDataObjects.Action> GetArchivedActions(int InstanceID)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Retrieve(int InstanceID, out int Id, out DateTime CreateDate, out DateTime LastModifiedDate, out int SessionID, out int UserID, out string UserInitials, out int ModuleID, out string Description, out short DeviceType, out short DataTypeCode, out short DataFmtStd, out short DataFmtExt, out bool Removed, out bool Hidden, out DateTime ActionGroup, out Guid ActionGUID, out Guid? ActionGroupGUID, out Guid UserGUID)
        {
            Id = 0;
            CreateDate = default(DateTime);
            LastModifiedDate = default(DateTime);
            SessionID = 0;
            UserID = 0;
            UserInitials = null;
            ModuleID = 0;
            Description = null;
            DeviceType = 0;
            DataTypeCode = 0;
            DataFmtStd = 0;
            DataFmtExt = 0;
            Removed = false;
            Hidden = false;
            ActionGroup = default(DateTime);
            ActionGUID = Guid.Empty;
            ActionGroupGUID = null;
            UserGUID = Guid.Empty;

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
            return null;
        }
        #endregion
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void FastViewDelete(int InstanceID)
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private NoahDataObjects.Action LoadNdoAction()
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RefreshNdoAction()
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private int[] LoadReferencedActionIDs()
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaveAction()
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaveReferencedActionIDs()
        {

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
            return null;
        }
    }
}
