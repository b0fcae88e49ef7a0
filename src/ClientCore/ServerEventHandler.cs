/*
 * Turns server notifications into client events on a dedicated background thread. Notify adds each
 * notification to a synchronized queue and signals QueRecAdded, and the thread wakes on
 * SyncObj.Events to drain the queue. FireEvent maps each notification to an NCEventArgs by enum
 * name, updates the user setup or the action and session hierarchy of ClientRoot, then fires the
 * event. Dispose sets Disposed, which stops draining, and signals ThreadStop.
 */
using System;
using System.Collections;
using System.Threading;
using System.Collections.Generic;
using Privevex.Noah.ClientCore.RemoteLive;
using Privevex.Noah.ClientIF;
using Privevex.Noah.Util;
using Privevex.Noah.Util.Threading;
using log4net;
using NoahServerLib;
using NoahServerProxy;
using System.Runtime.CompilerServices;

namespace Privevex.Noah.ClientCore
{
	public class ServerEventHandler : System.MarshalByRefObject, IServerEvents
	{
		private bool Disposed;
		private ClientRoot m_Root;
		private ClientRoot.SyncObject SyncObj;
		private Queue EventQue;
		private static readonly ILog Logger = LogManager.GetLogger(typeof(ServerEventHandler));

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ServerEventHandler(ClientRoot root)
        {
            m_Root = root;
            SyncObj = new ClientRoot.SyncObject();
            // Notify runs on the caller's thread while the dispatch thread dequeues, so the queue
            // needs the synchronized wrapper.
            EventQue = Queue.Synchronized(new Queue());
            new Thread(FireServerEventThread) { IsBackground = true, Name = "ServerEvents" }.Start();
        }

        /// <summary>
        /// A null lease keeps this remoting object alive for the process lifetime.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void FireServerEventThread()
		{
            // The loop continues only while WaitAny returns index 1; any other signalled handle
            // ends the thread.
            while (WaitHandle.WaitAny(SyncObj.Events) == 1)
            {
                // Several Notify calls can happen before the thread wakes, so each wake-up empties
                // the whole queue.
                while (!Disposed && EventQue.Count > 0)
                {
                    try
                    {
                        // A server event type with no same-named NCEventType makes Enum.Parse
                        // throw; the catch logs it and the loop keeps going.
                        FireEvent((INotifyEventArgs)EventQue.Dequeue());
                    }
                    catch (Exception e)
                    {
                        Logger.Error("Server event could not be handled", e);
                    }
                }
            }
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Dispose()
		{
            Disposed = true;
            SyncObj.ThreadStop.Set();
		}

        /// <summary>
        /// Handle backup failures
        /// </summary>
        /// <param name="Fail">Kind of failure</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleBackupFailures(NoahBackupFaileurs Fail)
        {
            m_Root.FireEvent(0, new NCEventArgs(NCEventType.BackupFailed, (int)Fail, 0, 0, 0, 0, 0, Fail.ToString()));
        }

        /// <summary>
        /// Fires a server event.
        /// </summary>
        /// <param name="Args">Arguments of the event.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FireEvent(INotifyEventArgs Args)
        {
            if (Args.EventType == ServerEventType.BackupFailed)
            {
                // For backup failures the ID carries the failure kind.
                HandleBackupFailures((NoahBackupFaileurs)Args.ID);
                return;
            }
            NCEventType t = (NCEventType)Enum.Parse(typeof(NCEventType), Args.EventType.ToString());
            string n = t.ToString();
            int id = Args.ID;
            // The id goes into the slot matching the name: for ActionAdded it is the third
            // argument, for SessionAdded the fourth, for UserUpdated the sixth.
            NCEventArgs ea = new NCEventArgs(t, id, n.Contains("Action") ? id : 0, n.StartsWith("Session") ? id : 0, n.StartsWith("UserSetup") ? id : 0, n == "UserUpdated" ? id : 0, 0,
                n.StartsWith("DashboardAlert") ? Args.GUID.ToString() : Args.Text);
            User u = m_Root.CurrentUser;
            // Setup changes are applied only when the event's GUID matches the logged-in user.
            if (n.StartsWith("UserSetup") && u != null && Args.GUID == u.UserGUID(0))
            {
                if (t == NCEventType.UserSetupUpdated)
                    u.UserSetupUpdated(0, id);
                else
                    u.UserSetupDeleted(0, id);
            }
            if (n.StartsWith("UnBoundAction"))
                m_Root.UpdateUnBoundAction(t, id);
            else if (n.StartsWith("Action"))
                m_Root.AddExistingActionToHierarchy(id);
            else if (t == NCEventType.SessionAdded)
                m_Root.AddExistingSessionToHierarchy(id);
            // The id is passed on only when the sender cookie equals this client's server cookie;
            // otherwise 0 is passed.
            if (t == NCEventType.DisconnectRequest || t == NCEventType.KillNoahApps)
                m_Root.FireEventToOthers(Args.SenderCookie == Global.g_NoahServerCookie ? id : 0, ea);
            else
                m_Root.FireEvent(0, ea);
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
        public void Notify(INotifyEventArgs Args)
        {
            // Notifications arriving after Dispose are dropped.
            if (Disposed)
                return;
            EventQue.Enqueue(Args);
            SyncObj.QueRecAdded.Set();
        }
	}
}
