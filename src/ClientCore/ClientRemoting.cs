using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;

namespace Privevex.Noah.ClientCore
{
    internal class ClientRemoting
    {
        internal const string PortName = "NoahClient";
        internal const string ObjectName = "NoahClient";
        private IpcChannel m_Channel;
        private NoahClient m_Client;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Publish(NoahClient nc)
        {
            var props = new Hashtable { { "portName", PortName }, { "name", "NoahClientIpc" }, { "authorizedGroup", System.Security.Principal.WindowsIdentity.GetCurrent().Name } };
            var provider = new BinaryServerFormatterSinkProvider { TypeFilterLevel = TypeFilterLevel.Full };
            m_Channel = new IpcChannel(props, new BinaryClientFormatterSinkProvider(), provider);
            ChannelServices.RegisterChannel(m_Channel, false);
            m_Client = nc;
            RemotingServices.Marshal(nc, ObjectName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Unpublish()
        {
            if (m_Client != null)
                RemotingServices.Disconnect(m_Client);
            if (m_Channel != null)
                ChannelServices.UnregisterChannel(m_Channel);
            m_Client = null;
            m_Channel = null;
        }
    }
}
