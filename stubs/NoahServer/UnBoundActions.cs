// Stand-in for the NOAH server's unbound-action part (actions stored without a patient).
using System;
using System.Collections.Generic;
using System.Linq;
using NoahDataObjects;
using NoahServerLib;
using NoahServerProxy;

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

namespace NoahServerProxy
{
    public partial interface INoahServer
    {
        int UpdateUnBoundAction(int Cookie, NoahDataObjects.UnBoundAction Action, int[] RefIDs, opType Op);
        NoahDataObjects.UnBoundAction GetUnBoundAction(int Cookie, int ActionID);
        NoahDataObjects.UnBoundAction FindUnBoundAction(int Cookie, Guid ActionGUID);
        NoahDataObjects.UnBoundAction[] GetUnBoundActions(int Cookie);
        void SetUnBoundActionRemoved(int Cookie, Guid ActionGUID, bool Removed);
        int[] GetUnBoundActionRefIDs(int Cookie, Guid ActionGUID);
        void SetUnBoundActionRefIDs(int Cookie, Guid ActionGUID, int[] RefIDs);
        NoahDataObjects.UnBoundAction[] GetArchivedUnBoundActions(int Cookie, Guid ActionGUID);
    }
}

namespace NoahServer
{
    public partial class NoahServerImpl
    {
        private readonly Dictionary<Guid, UnBoundAction> m_UnBoundActions = new Dictionary<Guid, UnBoundAction>();
        private readonly Dictionary<Guid, int[]> m_UnBoundRefIDs = new Dictionary<Guid, int[]>();
        private readonly List<UnBoundAction> m_UnBoundArchive = new List<UnBoundAction>();
        private int m_NextUnBoundActionID = 0;

        // The user of the caller's connection, as actions are stamped with it.
        private void CallerUser(int Cookie, out int UserID, out string UserInitials, out Guid UserGUID)
        {
            UserID = m_Clients[Cookie].UserID;
            string id = UserID.ToString();
            string[] row = Section("Users").FirstOrDefault(r => r[0] == id);
            UserInitials = row == null ? null : row[2];
            UserGUID = row == null ? Guid.Empty : new Guid(row[6]);
        }

        private UnBoundAction UnBound(Guid ActionGUID)
        {
            UnBoundAction a;
            if (!m_UnBoundActions.TryGetValue(ActionGUID, out a))
                throw new InvalidOperationException("No unbound action " + ActionGUID);
            return a;
        }

        // create: stored as a new action of the caller's user; update: replaces the action, whose earlier version goes to the archive;
        // delete: the action, its references and its archive are gone.
        public int UpdateUnBoundAction(int Cookie, UnBoundAction Action, int[] RefIDs, opType Op)
        {
            lock (Sync)
            {
                if (Op == opType.create)
                {
                    Action.ActionID = ++m_NextUnBoundActionID;
                    Action.ActionGUID = Guid.NewGuid();
                    Action.CreateDate = Action.LastModifiedDate = DateTime.Now;
                    CallerUser(Cookie, out Action.UserID, out Action.UserInitials, out Action.UserGUID);
                }
                else
                {
                    UnBoundAction old = UnBound(Action.ActionGUID);
                    Action.ActionID = old.ActionID;
                    Action.CreateDate = old.CreateDate;
                    Action.LastModifiedDate = DateTime.Now;
                    m_UnBoundArchive.Add(old);
                    m_UnBoundActions.Remove(old.ActionGUID);
                }
                if (Op == opType.delete)
                {
                    m_UnBoundRefIDs.Remove(Action.ActionGUID);
                    m_UnBoundArchive.RemoveAll(a => a.ActionGUID == Action.ActionGUID);
                }
                else
                {
                    m_UnBoundActions[Action.ActionGUID] = Action;
                    if (RefIDs != null)
                        m_UnBoundRefIDs[Action.ActionGUID] = RefIDs;
                }
            }
            NotifyClients(new NotifyEventArgs
            {
                EventType = Op == opType.create ? ServerEventType.UnBoundActionAdded : Op == opType.update ? ServerEventType.UnBoundActionUpdated : ServerEventType.UnBoundActionDeleted,
                SenderCookie = Cookie, ID = Action.ActionID, GUID = Action.ActionGUID
            });
            return Action.ActionID;
        }

        public UnBoundAction GetUnBoundAction(int Cookie, int ActionID)
        {
            lock (Sync)
                return m_UnBoundActions.Values.FirstOrDefault(a => a.ActionID == ActionID);
        }

        public UnBoundAction FindUnBoundAction(int Cookie, Guid ActionGUID)
        {
            lock (Sync)
                return UnBound(ActionGUID);
        }

        public UnBoundAction[] GetUnBoundActions(int Cookie)
        {
            lock (Sync)
                return m_UnBoundActions.Values.OrderBy(a => a.ActionID).ToArray();
        }

        public void SetUnBoundActionRemoved(int Cookie, Guid ActionGUID, bool Removed)
        {
            UnBoundAction a;
            lock (Sync)
                (a = UnBound(ActionGUID)).Removed = Removed;
            NotifyClients(new NotifyEventArgs { EventType = ServerEventType.UnBoundActionUpdated, SenderCookie = Cookie, ID = a.ActionID, GUID = ActionGUID });
        }

        public int[] GetUnBoundActionRefIDs(int Cookie, Guid ActionGUID)
        {
            int[] r;
            lock (Sync)
                return m_UnBoundRefIDs.TryGetValue(ActionGUID, out r) ? r : null;
        }

        public void SetUnBoundActionRefIDs(int Cookie, Guid ActionGUID, int[] RefIDs)
        {
            UnBoundAction a;
            lock (Sync)
                m_UnBoundRefIDs[(a = UnBound(ActionGUID)).ActionGUID] = RefIDs;
            NotifyClients(new NotifyEventArgs { EventType = ServerEventType.UnBoundActionUpdated, SenderCookie = Cookie, ID = a.ActionID, GUID = ActionGUID });
        }

        public UnBoundAction[] GetArchivedUnBoundActions(int Cookie, Guid ActionGUID)
        {
            lock (Sync)
                return m_UnBoundArchive.Where(a => a.ActionGUID == ActionGUID).ToArray();
        }
    }
}
