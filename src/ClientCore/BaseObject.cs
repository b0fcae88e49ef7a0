using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Privevex.Noah.ClientIF;

namespace Privevex.Noah.ClientCore
{
    internal interface IChainOfResponsibility
    {
        bool HandleRequest(Notification nt);
    }

    internal class Notification
    {
        public int InstanceID;
        public NCEventType EventType;
        public int ID;
        public object Data;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Notification(int InstanceID, NCEventType EventType, int ID, object Data)
        {
            this.InstanceID = InstanceID;
            this.EventType = EventType;
            this.ID = ID;
            this.Data = Data;
        }
    }

    internal class NoahObjectsCollectionWithChain<T, P> : List<T> where T : IChainOfResponsibility
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool HandleRequest(Notification nt)
        {
            foreach (T o in ToArray())
            {
                if (o.HandleRequest(nt))
                    return true;
            }
            return false;
        }
    }

    public class UserProfile
    {
        internal Guid UserID;
        private Dictionary<int, byte[]> m_Setups = new Dictionary<int, byte[]>();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal byte[] GetBytesFromHash(int ModuleID)
        {
            byte[] d;
            return m_Setups.TryGetValue(ModuleID, out d) ? d : null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void PutBytesToHash(int ModuleID, byte[] d)
        {
            if (d == null)
                m_Setups.Remove(ModuleID);
            else
                m_Setups[ModuleID] = d;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void RemoveFromHash(int ModuleID)
        {
            m_Setups.Remove(ModuleID);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void LoadProfile(ref NoahDataObjects.User User, bool Clear, bool FireEvents)
        {
            UserID = User.UserGUID;
            if (Clear)
                m_Setups.Clear();
            foreach (NoahDataObjects.UserSetup us in User.UserSetups)
                m_Setups[us.ModuleID] = us.Data;
        }
    }

    public class SessionBlock
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal byte[] GetUserSetup(int InstanceID, int ModuleID)
        {
            return null;
        }
    }

    public class BaseObject : RemoteByRef
    {
        internal bool m_Modified;
        internal NCMsg m_UserChanged;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal Session CurrentSession(int InstanceID)
        {
            return Global.g_Root.m_Session;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ChangeState(int InstanceID, UBAState State)
        {
            m_Modified = State != UBAState.Unchanged;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SaveMsgCBWithReturnValue(int InstanceID, int ReturnValue, NCEventType EventType, object Sender, object Data)
        {
            NCMsg msg = CurrentSession(InstanceID).NC.ObjectMap(InstanceID).SetMsg;
            if (msg != null)
                msg(InstanceID, Sender, EventType, Data ?? ReturnValue);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void UpdateProfile(int InstanceID, object Sender, int ModuleID, byte[] Data)
        {
            CurrentSession(InstanceID).UserProfile.PutBytesToHash(ModuleID, Data);
            m_Modified = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void DoUserSetupChangedNotification(int ModuleID)
        {
            DoUserSetupUpdatedNotification(ModuleID);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void DoUserSetupUpdatedNotification(int ModuleID)
        {
            if (m_UserChanged != null)
                m_UserChanged(0, this, NCEventType.UserSetupUpdated, ModuleID);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void DoUserSetupDeletedNotification(int ModuleID)
        {
            if (m_UserChanged != null)
                m_UserChanged(0, this, NCEventType.UserSetupDeleted, ModuleID);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void UserSetupUpdatedMsgCB(int InstanceID, int ModuleID)
        {
            CurrentSession(InstanceID).UserProfile.RemoveFromHash(ModuleID);
            NCMsg msg = CurrentSession(InstanceID).NC.ObjectMap(InstanceID).SetMsg;
            if (msg != null)
                msg(InstanceID, this, NCEventType.UserSetupUpdated, ModuleID);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void UserSetupDeletedMsgCB(int InstanceID, int ModuleID)
        {
            CurrentSession(InstanceID).UserProfile.RemoveFromHash(ModuleID);
            NCMsg msg = CurrentSession(InstanceID).NC.ObjectMap(InstanceID).SetMsg;
            if (msg != null)
                msg(InstanceID, this, NCEventType.UserSetupDeleted, ModuleID);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ProcessUserUpdate(int InstanceID, ClientRoot NC, Session s, UserProfile up, out bool UserChanged,
            out bool InitialsChanged, out bool NameChanged, out bool LoginNameChanged, out bool SetupChanged,
            out bool SetupAdded, out bool SetupDeleted, out bool PasswordChanged, out bool RightsChanged,
            out NoahDataObjects.User NewUserINF, out bool Deleted, out bool Reloaded)
        {
            UserChanged = InitialsChanged = NameChanged = LoginNameChanged = SetupChanged = false;
            SetupAdded = SetupDeleted = PasswordChanged = RightsChanged = Deleted = Reloaded = false;
            NewUserINF = NC.RetrieveUser(InstanceID, up.UserID, 0).UserINF;
            up.LoadProfile(ref NewUserINF, true, false);
            Reloaded = true;
        }
    }
}
