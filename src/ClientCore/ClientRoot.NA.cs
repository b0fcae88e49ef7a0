using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Privevex.Noah.ClientIF;
using NoahServerLib;
using NoahServerProxy;

namespace Privevex.Noah.ClientCore
{
    public partial class ClientRoot
    {
        internal Session m_Session;
        private Dictionary<int, InstanceObjectMap> m_ObjectMaps = new Dictionary<int, InstanceObjectMap>();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Notify(INotifyEventArgs Args)
        {
            if (m_ServerEvents != null)
                m_ServerEvents.Notify(Args);
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NoahAppType ServerDesiredApp(int InstanceID)
        {
            IConnection c = FindConnection(InstanceID);
            return c == null ? null : c.ConnectType(InstanceID);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public InstanceObjectMap ObjectMap(int InstanceID)
        {
            lock (m_ObjectMaps)
            {
                InstanceObjectMap m;
                if (!m_ObjectMaps.TryGetValue(InstanceID, out m))
                    m_ObjectMaps[InstanceID] = m = new InstanceObjectMap();
                return m;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ServerRequestObj RetrieveUser(int InstanceID, Guid UserGUID, int Flags)
        {
            return Global.g_NoahServer.RetrieveUser(Global.g_NoahServerCookie, UserGUID, Flags);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateUserSetup(int InstanceID, int ModuleID, UserSetupStatusFlags Flags, byte[] Data)
        {
            Global.g_NoahServer.UpdateUserSetup(Global.g_NoahServerCookie, ModuleID, (int)Flags, Data);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteUserSetup(int InstanceID, int ModuleID)
        {
            Global.g_NoahServer.UpdateUserSetup(Global.g_NoahServerCookie, ModuleID, 0, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int UpdateServerUnBoundAction(int InstanceID, NoahDataObjects.UnBoundAction Action, int[] RefActionIDs, opType Op)
        {
            return Global.g_NoahServer.UpdateUnBoundAction(Global.g_NoahServerCookie, Action, RefActionIDs, Op);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ServerRequestObj RetrieveActionData(int InstanceID, Guid ActionGUID, DateTime CreateDate)
        {
            return new ServerRequestObj { SavedUnBoundActionINF = Global.g_NoahServer.FindUnBoundAction(Global.g_NoahServerCookie, ActionGUID) };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RemoveServerUnBoundAction(int InstanceID, Guid ActionGUID, DateTime CreateDate)
        {
            Global.g_NoahServer.SetUnBoundActionRemoved(Global.g_NoahServerCookie, ActionGUID, true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RestoreServerUnBoundAction(int InstanceID, Guid ActionGUID, DateTime CreateDate)
        {
            Global.g_NoahServer.SetUnBoundActionRemoved(Global.g_NoahServerCookie, ActionGUID, false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NoahDataObjects.UnBoundActionRefIds RetrieveActionRefIds(int InstanceID, Guid ActionGUID)
        {
            return new NoahDataObjects.UnBoundActionRefIds { ActionGUID = ActionGUID, RefIDs = Global.g_NoahServer.GetUnBoundActionRefIDs(Global.g_NoahServerCookie, ActionGUID) };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateServerUnBoundActionRefIds(int InstanceID, NoahDataObjects.UnBoundActionRefIds RefIds)
        {
            Global.g_NoahServer.SetUnBoundActionRefIDs(Global.g_NoahServerCookie, RefIds.ActionGUID, RefIds.RefIDs);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NoahDataObjects.UnBoundAction[] GetArchivedUnBoundActions(int InstanceID, Guid ActionGUID, DateTime CreateDate)
        {
            return Global.g_NoahServer.GetArchivedUnBoundActions(Global.g_NoahServerCookie, ActionGUID);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] ConvertUnBoundActionData(int InstanceID, Guid ActionGUID, DateTime CreateDate, ushort ToFormat)
        {
            return Global.g_NoahServer.ConvertUnBoundActionData(Global.g_NoahServerCookie, ActionGUID, (short)ToFormat);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RetrieveActionHeaderData(int InstanceID, Guid ActionGUID, out int ID, out DateTime CreateDate,
            out DateTime LastModifiedDate, out int UserID, out string UserInitials, out int ModuleID, out string Description,
            out short DeviceType, out short DataTypeCode, out short DataFmtStd, out short DataFmtExt, out byte[] PublicData,
            out byte[] PrivateData, out bool Removed, out bool Hidden, out DateTime ActionGroup, out Guid OutActionGUID,
            out Guid UserGUID, out Guid? ActionGroupGUID)
        {
            NoahDataObjects.UnBoundAction a = Global.g_NoahServer.FindUnBoundAction(Global.g_NoahServerCookie, ActionGUID);
            ID = a.ActionID;
            CreateDate = a.CreateDate;
            LastModifiedDate = a.LastModifiedDate;
            UserID = a.UserID;
            UserInitials = a.UserInitials;
            ModuleID = a.ModuleID;
            Description = a.Description;
            DeviceType = a.DeviceType;
            DataTypeCode = a.DataTypeCode;
            DataFmtStd = a.DataFmtStd;
            DataFmtExt = a.DataFmtExt;
            PublicData = a.PublicData;
            PrivateData = a.PrivateData;
            Removed = a.Removed;
            Hidden = a.Hidden;
            ActionGroup = a.ActionGroup;
            OutActionGUID = a.ActionGUID;
            UserGUID = a.UserGUID;
            ActionGroupGUID = a.ActionGroupGUID;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int[] GetRefActionIDs(int InstanceID, Guid ActionGUID, bool UnBound)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Guid[] GetRefActions(int InstanceID, Guid ActionGUID, bool UnBound)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NoahDataObjects.UnBoundAction[] GetSearchedUnBoundActions(int InstanceID, int[] ActionIDs, Guid[] ActionGUIDs)
        {
            return null;
        }
    }
}
