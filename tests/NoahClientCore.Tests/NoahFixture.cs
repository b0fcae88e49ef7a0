// Test helper: starts the server stand-in on a free port and the client core through ClientApp.Start,
// as a host does; modules reach that client over IPC, a second client core runs in an AppDomain of its own.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Privevex.Noah.ClientCore;
using Privevex.Noah.ClientIF;
using Xunit;

namespace NoahClientCore.Tests
{
    public class NoahFixture : IDisposable
    {
        public readonly int Port;
        public readonly ClientApp App = new ClientApp();
        public INoahClient Client;
        public int InstanceID;
        private readonly Process m_Server;
        private AppDomain m_SecondDomain;

        public NoahFixture()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            Port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            string exe = Path.Combine(dir, "NoahServer.exe");
            bool mono = Type.GetType("Mono.Runtime") != null;
            var psi = new ProcessStartInfo(mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : "") + Port + " \"" + Path.Combine(dir, "NoahServer.data") + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardInput = true
            };
            m_Server = Process.Start(psi);
            Assert.Contains("listening", m_Server.StandardOutput.ReadLine());
            App.Start(new[] { "localhost", Port.ToString() }, out Client, out InstanceID);
        }

        // Stops the host's client core and starts it again, as the host's next start does.
        public void Restart()
        {
            App.Stop();
            Assert.True(App.Start(new[] { "localhost", Port.ToString() }, out Client, out InstanceID));
        }

        // A module in another process: the host's NoahClient reached over IPC, with an instance of its own.
        public INoahClient Module(out int InstanceID, NoahAppType AppType = null)
        {
            var nc = (INoahClient)Activator.GetObject(typeof(INoahClient), "ipc://NoahClient/NoahClient");
            nc.Initialize(null, "localhost", Port, AppType ?? NoahAppType.Module, null, 0, "tester", "module.exe", null, null, 0, out InstanceID);
            return nc;
        }

        // A second client core (its own ClientRoot and server connection), as on another computer.
        public INoahClient SecondClient(out int InstanceID)
        {
            if (m_SecondDomain == null)
                m_SecondDomain = AppDomain.CreateDomain("SecondClient", null, AppDomain.CurrentDomain.SetupInformation);
            var nc = (INoahClient)m_SecondDomain.CreateInstanceAndUnwrap(typeof(NoahClient).Assembly.FullName, typeof(NoahClient).FullName);
            nc.Initialize(null, "localhost", Port, NoahAppType.Module, null, 0, "tester", "second.exe", null, null, 0, out InstanceID);
            return nc;
        }

        public void Dispose()
        {
            App.Stop();
            if (m_SecondDomain != null)
                AppDomain.Unload(m_SecondDomain);
            m_Server.Kill();
        }
    }

    [CollectionDefinition("Noah")]
    public class NoahCollection : ICollectionFixture<NoahFixture>
    {
    }
}
