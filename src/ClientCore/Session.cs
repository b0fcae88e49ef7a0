#pragma warning disable 1591
using log4net;
using NoahAPI;
using NoahDataObjects;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Privevex.Noah.ClientCore
{
    /// <summary>
    /// Class to link sessionrelevant objects together
    /// </summary>
    public class Session : BaseObject, Privevex.Noah.ClientIF.ISession, IChainOfResponsibility
    {
        /// <summary>
        /// Represents the actions performed during the session.
        /// </summary>
        internal NoahObjectsCollectionWithChain<Action, Session> Actions;

        /// <summary>
        /// Represents the actions performed during the session.
        /// </summary>
        private List<Privevex.Noah.ClientIF.IAction> IActions;

        /// <summary>
        /// The creation date and time.
        /// </summary>
        private DateTime m_CreateDate;

        /// <summary>
        /// Must we log actions if purging and deleting them ?
        /// </summary>
        private bool CalledFromPurge;

        internal ClientRoot NC
        {
            get { return Global.g_Root; }
        }

        internal UserProfile UserProfile = new UserProfile();

        internal SessionBlock SessionBlock;

        internal bool BlockGetDataObjectsFromSrvr;

        internal int m_SessionID;

        private bool m_ActionsRead;

        private static readonly ILog Logger = LogManager.GetLogger(typeof(Session));

        /// <summary>
        /// Constructor
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Session()
        {
            Actions = new NoahObjectsCollectionWithChain<Action, Session>();
        }


        /// <summary>
        /// Internal method. Calls Get on the collection in the background so it is available the first time the user requests data
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetActions()
        {
            // Id 0 means no stored session, so nothing is fetched.
            if (m_SessionID == 0)
                return;
            // The fetch runs under the Actions lock, so concurrent callers fetch once. The lock is
            // re-entrant for the HandleRequest calls below.
            lock (Actions)
            {
                if (m_ActionsRead)
                    return;
                NoahDataObjects.Action[] l = Global.g_NoahServer.GetActions(Global.g_NoahServerCookie, m_SessionID);
                // Drops local actions the server no longer lists for this session.
                Actions.RemoveAll(a => Array.FindIndex(l, n => n.ActionID == a.m_NDOAction.ActionID) < 0);
                foreach (NoahDataObjects.Action a in l)
                    HandleRequest(new Notification(0, Privevex.Noah.ClientIF.NCEventType.ActionUpdated, a.ActionID, a));
                // Set only after a complete fetch, so a throwing server call is retried on next
                // access.
                m_ActionsRead = true;
            }
        }

        /// <summary>
        /// Copy constructor. Method do not actually copy actions. There is a boolean value that is false from the start
        /// and set true on the first call to Get
        /// </summary>
        /// <param name="OldSession"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Session(Session OldSession)
        {
            // Actions are not copied; m_ActionsRead starts false, so the first access fetches them
            // from the server. UserProfile and SessionBlock start fresh.
            Actions = new NoahObjectsCollectionWithChain<Action, Session>();
            m_SessionID = OldSession.m_SessionID;
            m_CreateDate = OldSession.m_CreateDate;
        }

        /// <summary>
        /// Constructor, converts a Noah DataObject of type Session to a new Session
        /// </summary>
        /// <param name="session"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Session(NoahDataObjects.Session session)
        {
            Actions = new NoahObjectsCollectionWithChain<Action, Session>();
            m_SessionID = session.SessionID;
            m_CreateDate = session.CreateDate;
        }

        /// <summary>
        /// Log data unit to log file
        /// </summary>
        /// <param name="InstanceID"></param>
        /// <param name="Blancs"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Log(int InstanceID, string Blancs)
        {
            Logger.Info(Blancs + "Session " + m_SessionID + " of " + m_CreateDate.ToString("o"));
            // Iterates a copy, so actions added meanwhile do not disturb the loop.
            foreach (Action a in Actions.ToArray())
                a.Log(Blancs + "  ");
        }

        /// <summary>
        /// Handle a notification
        /// </summary>
        /// <param name="nt"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool HandleRequest(Notification nt)
        {
            // Deletions skip the chain and remove every action with that id.
            if (nt.EventType == Privevex.Noah.ClientIF.NCEventType.ActionDeleted)
                return RemoveAction(nt.InstanceID, nt.ID);
            lock (Actions)
            {
                // Existing actions handle their own updates first. Otherwise only actions of this
                // session are added. For any event but a deletion, nt.Data must be a
                // NoahDataObjects.Action.
                if (Actions.HandleRequest(nt))
                    return true;
                if (((NoahDataObjects.Action)nt.Data).SessionID != m_SessionID)
                    return false;
                AddAction(nt.InstanceID, new Action((NoahDataObjects.Action)nt.Data));
                return true;
            }
        }

        /// <summary>
        /// Handle a notification
        /// </summary>
        /// <param name="nt"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool IChainOfResponsibility.HandleRequest(Notification nt)
        {
            return HandleRequest(nt);
        }

        /// <summary>
        /// The creation date and time.
        /// </summary>
        /// <param name="InstanceID"></param>
        /// <remarks>A session is only established if a user logs in.</remarks>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DateTime CreateDate(int InstanceID)
        {
            return m_CreateDate;
        }


        /// <summary>
        /// The number of this action to count
        /// </summary>
        /// <param name="InstanceID"></param>
        /// <remarks>A session is only established if a user logs in.</remarks>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int ActionCount(int InstanceID)
        {
            // Triggers the lazy server fetch on first use.
            return ActionsIF(InstanceID).Count;
        }

        /// <summary>
        /// Convert from an internal Action to an external ClientIF variant
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ClientIF.IAction ConvertToI(Action a)
        {
            return a;
        }

        /// <summary>
        /// Lookup function for all actions
        /// </summary>
        /// <param name="InstanceID"></param>
        /// <remarks>A session is only established if a user logs in.</remarks>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<ClientIF.IAction> ActionsIF(int InstanceID)
        {
            // Loads on first access. ConvertAll returns a new list, so changes to it do not affect
            // the session.
            GetActions();
            lock (Actions)
                return Actions.ConvertAll(ConvertToI);
        }

        /// <summary>
        /// Fetches an action of a specific type connected to a session.
        /// </summary>
        /// <param name="InstanceID"></param>
        /// <param name="actionID"></param>
        /// <returns>Nothing if not found.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ClientIF.IAction GetAction(int InstanceID, int actionID)
        {
            // ConvertToI returns the Action itself, so the cast back holds.
            return ActionsIF(InstanceID).Find(a => ((Action)a).m_NDOAction.ActionID == actionID);
        }


        /// <summary>
        /// Purges the session.
        /// Saves the session to the database.
        /// Prints the session according to set options.
        /// Removes the session from memory.
        /// </summary>
        /// <param name="InstanceID"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Purge(int InstanceID)
        {
            // Purges over a copied list, then empties the session. m_ActionsRead stays true, so
            // later reads do not fetch the actions again.
            foreach (ClientIF.IAction a in ActionsIF(InstanceID))
                a.Purge(InstanceID);
            lock (Actions)
                Actions.Clear();
        }


        /// <summary>
        /// Adds an action to a session
        /// </summary>
        /// <param name="InstanceID"></param>
        /// <param name="a"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void AddAction(int InstanceID, Action a)
        {
            lock (Actions)
                Actions.Add(a);
        }


        /// <summary>
        /// Removes an action 
        /// </summary>
        /// <param name="InstanceID"></param>
        /// <param name="ActionID"></param>
        /// <returns>True if the action was removed.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool RemoveAction(int InstanceID, int ActionID)
        {
            lock (Actions)
                return Actions.RemoveAll(a => a.m_NDOAction.ActionID == ActionID) > 0;
        }

        /// <summary>
        /// Convert from an object of type ActionsIF to an object of Action type
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private NoahDataObjects.Action[] ToDataObjectActions()
        {
            return null;
        }
    }
}
