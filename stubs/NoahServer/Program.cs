// Stand-in for the NOAH server process: `NoahServer.exe <port> [data file]` publishes one NoahServerImpl
// at tcp://localhost:<port>/NoahServer (listening on 127.0.0.1 only) until it is stopped.
using System;
using System.Collections;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Threading;

namespace NoahServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: NoahServer.exe <port> [data file]");
                return 2;
            }
            int port = int.Parse(args[0]);
            string dataFile = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NoahServer.data");

            var props = new Hashtable { { "port", port }, { "bindTo", "127.0.0.1" }, { "name", "NoahServer" } };
            var provider = new BinaryServerFormatterSinkProvider { TypeFilterLevel = TypeFilterLevel.Full };
            ChannelServices.RegisterChannel(new TcpChannel(props, new BinaryClientFormatterSinkProvider(), provider), false);
            var server = new NoahServerImpl(dataFile);
            RemotingServices.Marshal(server, "NoahServer");
            Console.WriteLine("NoahServer listening on tcp://localhost:" + port + "/NoahServer");

            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            stop.WaitOne();
            return 0;
        }
    }
}
