using System.Collections;
using System.Collections.Generic;
using Privevex.Noah.ClientCore.RemoteLive;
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

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ServerEventHandler(ClientRoot root)
        {
            m_Root = root;
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void FireServerEventThread()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Dispose()
		{
		}

        /// <summary>
        /// Handle backup failures
        /// </summary>
        /// <param name="Fail">Kind of failure</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleBackupFailures(NoahBackupFaileurs Fail)
        {
        }

        /// <summary>
        /// Fires a server event.
        /// </summary>
        /// <param name="Args">Arguments of the event.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FireEvent(INotifyEventArgs Args)
        {
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
        public void Notify(INotifyEventArgs Args)
        {
        }
	}
}
