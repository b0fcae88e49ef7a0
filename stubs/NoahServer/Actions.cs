// Stand-in for the NOAH server's session and action part (NoahDataObjects.Session, Action, FastView, archive).
using System;
using System.Collections.Generic;
using System.Linq;
using NoahDataObjects;
using NoahServerLib;
using NoahServerProxy;
using Action = NoahDataObjects.Action;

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

namespace NoahServerProxy
{
    public partial interface INoahServer
    {
        NoahDataObjects.Session GetCurrentSession(int Cookie);
        NoahDataObjects.Session GetLatestSession(int Cookie);
        NoahDataObjects.Action[] AddActions(int Cookie, DateTime? CreateDate, NoahDataObjects.Action[] Actions);
        NoahDataObjects.Action[] GetActions(int Cookie, int SessionID);
        NoahDataObjects.Action GetAction(int Cookie, int ActionID);
        NoahDataObjects.Action UpdateAction(int Cookie, NoahDataObjects.Action Action);
        void DeleteAction(int Cookie, int ActionID);
        NoahDataObjects.Action[] GetArchivedActions(int Cookie, int ActionID);
        void DeleteArchivedActions(int Cookie, int ActionID);
    }
}

namespace NoahServer
{
    public partial class NoahServerImpl
    {
        private readonly List<Session> m_Sessions = new List<Session>();
        private readonly Dictionary<int, Action> m_Actions = new Dictionary<int, Action>();
        private readonly List<Action> m_ActionArchive = new List<Action>();
        private int m_NextSessionID = 0;
        private int m_NextActionID = 0;

        // A session belongs to a user and a patient on one day; there is none without a logged-in user and a current patient.
        private Session SessionOf(Client c, DateTime Date)
        {
            return m_Sessions.FirstOrDefault(s => s.UserID == c.UserID && s.PatientID == c.PatientID && s.CreateDate.Date == Date.Date);
        }

        public Session GetCurrentSession(int Cookie)
        {
            lock (Sync)
                return SessionOf(m_Clients[Cookie], DateTime.Today);
        }

        public Session GetLatestSession(int Cookie)
        {
            lock (Sync)
                return m_Sessions.Where(s => s.PatientID == m_Clients[Cookie].PatientID).OrderBy(s => s.CreateDate).LastOrDefault();
        }

        // The actions go to the caller's session of the day given (today when none is), made on its first action.
        public Action[] AddActions(int Cookie, DateTime? CreateDate, Action[] Actions)
        {
            Session s;
            bool added;
            lock (Sync)
            {
                Client c = m_Clients[Cookie];
                if (c.UserID == 0 || c.PatientID == 0)
                    throw new InvalidOperationException("Actions need a logged-in user and a current patient");
                DateTime date = CreateDate ?? DateTime.Now;
                s = SessionOf(c, date);
                if (added = s == null)
                    m_Sessions.Add(s = new Session { SessionID = ++m_NextSessionID, PatientID = c.PatientID, UserID = c.UserID, CreateDate = date });
                foreach (Action a in Actions)
                {
                    a.ActionID = ++m_NextActionID;
                    a.SessionID = s.SessionID;
                    a.PatientID = s.PatientID;
                    a.ActionGUID = Guid.NewGuid();
                    a.CreateDate = a.LastModifiedDate = date;
                    CallerUser(Cookie, out a.UserID, out a.UserInitials, out a.UserGUID);
                    m_Actions.Add(a.ActionID, a);
                }
            }
            if (added)
                NotifyClients(new NotifyEventArgs { EventType = ServerEventType.SessionAdded, SenderCookie = Cookie, ID = s.SessionID });
            foreach (Action a in Actions)
                NotifyClients(new NotifyEventArgs { EventType = ServerEventType.ActionAdded, SenderCookie = Cookie, ID = a.ActionID, GUID = a.ActionGUID });
            return Actions;
        }

        // The actions of a session, or with no session those of the caller's current patient.
        public Action[] GetActions(int Cookie, int SessionID)
        {
            lock (Sync)
                return m_Actions.Values.Where(a => SessionID == 0 ? a.PatientID == m_Clients[Cookie].PatientID : a.SessionID == SessionID)
                    .OrderBy(a => a.ActionID).ToArray();
        }

        public Action GetAction(int Cookie, int ActionID)
        {
            Action a;
            lock (Sync)
                return m_Actions.TryGetValue(ActionID, out a) ? a : null;
        }

        private Action StoredAction(int ActionID)
        {
            Action a = GetAction(0, ActionID);
            if (a == null)
                throw new InvalidOperationException("No action " + ActionID);
            return a;
        }

        // The action's LastModifiedDate is the one the caller read (its ETag): a stale one is refused, and so is a change
        // to a removed action other than restoring it. The earlier version goes to the archive.
        public Action UpdateAction(int Cookie, Action Action)
        {
            lock (Sync)
            {
                Action old = StoredAction(Action.ActionID);
                if (old.LastModifiedDate != Action.LastModifiedDate)
                    throw new InvalidOperationException("Action " + old.ActionID + " was changed at " + old.LastModifiedDate.ToString("o") + ", after it was read");
                if (old.Removed && Action.Removed)
                    throw new InvalidOperationException("Action " + old.ActionID + " is removed");
                Action.SessionID = old.SessionID;
                Action.PatientID = old.PatientID;
                Action.CreateDate = old.CreateDate;
                Action.ActionGUID = old.ActionGUID;
                Action.UserID = old.UserID;
                Action.UserInitials = old.UserInitials;
                Action.UserGUID = old.UserGUID;
                Action.LastModifiedDate = DateTime.Now > old.LastModifiedDate ? DateTime.Now : old.LastModifiedDate.AddTicks(1);
                m_ActionArchive.Add(old);
                m_Actions[old.ActionID] = Action;
            }
            NotifyClients(new NotifyEventArgs { EventType = ServerEventType.ActionUpdated, SenderCookie = Cookie, ID = Action.ActionID, GUID = Action.ActionGUID });
            return Action;
        }

        public void DeleteAction(int Cookie, int ActionID)
        {
            Action a;
            lock (Sync)
            {
                m_Actions.Remove((a = StoredAction(ActionID)).ActionID);
                m_ActionArchive.RemoveAll(x => x.ActionID == ActionID);
            }
            NotifyClients(new NotifyEventArgs { EventType = ServerEventType.ActionDeleted, SenderCookie = Cookie, ID = ActionID, GUID = a.ActionGUID });
        }

        // The earlier versions of an action, or with no action those of every action of the caller's current patient.
        public Action[] GetArchivedActions(int Cookie, int ActionID)
        {
            lock (Sync)
                return m_ActionArchive.Where(a => ActionID == 0 ? a.PatientID == m_Clients[Cookie].PatientID : a.ActionID == ActionID).ToArray();
        }

        public void DeleteArchivedActions(int Cookie, int ActionID)
        {
            lock (Sync)
                m_ActionArchive.RemoveAll(a => a.ActionID == ActionID);
        }
    }
}
