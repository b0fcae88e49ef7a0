// Stand-in for the NOAH server's messages to its clients (messages, disconnect requests, killing NOAH apps).
using NoahServerLib;

namespace NoahServerProxy
{
    public partial interface INoahServer
    {
        void MsgToAllNoahClients(int Cookie, bool ExcludeRequester, string Msg);
        void RequestNoahClientsToDisconnect(int Cookie, int InstanceID);
        void KillNoahApps(int Cookie, int SparedInstanceID);
    }
}

namespace NoahServer
{
    public partial class NoahServerImpl
    {
        public void MsgToAllNoahClients(int Cookie, bool ExcludeRequester, string Msg)
        {
            NotifyClients(new NotifyEventArgs { EventType = ServerEventType.MessageToClients, SenderCookie = Cookie, Text = Msg }, ExcludeRequester ? Cookie : 0);
        }

        public void RequestNoahClientsToDisconnect(int Cookie, int InstanceID)
        {
            NotifyClients(new NotifyEventArgs { EventType = ServerEventType.DisconnectRequest, SenderCookie = Cookie, ID = InstanceID });
        }

        public void KillNoahApps(int Cookie, int SparedInstanceID)
        {
            NotifyClients(new NotifyEventArgs { EventType = ServerEventType.KillNoahApps, SenderCookie = Cookie, ID = SparedInstanceID });
        }
    }
}
