using System.Linq;
using Privevex.Noah.ClientCore;
using Privevex.Noah.ClientIF;
using Xunit;

namespace NoahClientCore.Tests
{
    [Collection("Noah")]
    public class ConnectionTests
    {
        private readonly NoahFixture f;

        public ConnectionTests(NoahFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public void ModuleConnectsOverIpcWithItsOwnInstance()
        {
            int id;
            INoahClient module = f.Module(out id);
            Assert.NotEqual(f.InstanceID, id);
            Assert.True(module.IsNoahAlive(id));
            Assert.Equal(ServerConnectionState.Connected, module.ConnectionState(id));
            Assert.Contains(module.GetConnections(id), c => c.InstanceID(id) == id);
            Assert.Contains(module.GetConnections(id), c => c.InstanceID(id) == f.InstanceID);
            int before = module.GetNumberOfConnectedNoahClients(id);
            Assert.True(before >= 2);
            Assert.Equal(before, module.GetConnectedClientInfo(id).Count);
            Assert.True(module.ConnectedToLocalHost(id));
            Assert.Equal("localhost", module.ServerLocation(id));

            module.Uninitialize(id);
            Assert.Equal(before - 1, f.Client.GetNumberOfConnectedNoahClients(f.InstanceID));
            Assert.DoesNotContain(f.Client.GetConnections(f.InstanceID), c => c.InstanceID(f.InstanceID) == id);
        }

        [Fact]
        public void UnreachableServerIsReportedNotHungOn()
        {
            Assert.False(f.Client.CheckServerAvailabilityNoConnectCall("localhost", 1, 1000));
            var domain = System.AppDomain.CreateDomain("Unreachable", null, System.AppDomain.CurrentDomain.SetupInformation);
            try
            {
                var nc = (INoahClient)domain.CreateInstanceAndUnwrap(typeof(NoahClient).Assembly.FullName, typeof(NoahClient).FullName);
                int id;
                Assert.ThrowsAny<System.Exception>(() => nc.Initialize(null, "localhost", 1, NoahAppType.Module, null, 0, "t", "t", null, null, 0, out id));
                domain.DoCallBack(StartHostAgainstClosedPort);
                Assert.False((bool)domain.GetData("started"));
            }
            finally
            {
                System.AppDomain.Unload(domain);
            }
        }

        private static void StartHostAgainstClosedPort()
        {
            INoahClient c;
            int id;
            System.AppDomain.CurrentDomain.SetData("started", new ClientApp().Start(new[] { "localhost", "1" }, out c, out id));
        }

        private static void DropConnection()
        {
            Global.g_NoahServerProxy.Disconnect(Global.g_NoahServerCookie);
        }

        [Fact]
        public void ReconnectedClientKeepsItsUserAndItsPatientLocked()
        {
            var domain = System.AppDomain.CreateDomain("Reconnect", null, System.AppDomain.CurrentDomain.SetupInformation);
            try
            {
                var nc = (INoahClient)domain.CreateInstanceAndUnwrap(typeof(NoahClient).Assembly.FullName, typeof(NoahClient).FullName);
                int id, locker, aid, sid;
                nc.Initialize(null, "localhost", f.Port, NoahAppType.Module, null, 0, "t", "t", null, null, 0, out id);
                Assert.True(nc.SetCurrentUser(id, 2));
                int pid = nc.PutPatient(id, 0, null, "tester", "Ray", "Reconnect", null, null, null, null, null, null, null, null, null, null, null, null,
                    1, System.DateTime.Today);
                Assert.Equal(SwitchPatientRes.OK, nc.SetCurrentPatient(id, pid, out locker));
                domain.DoCallBack(DropConnection);
                Assert.False(nc.IsNoahAlive(id));
                for (int i = 0; i < 300 && !nc.IsNoahAlive(id); i++)
                    System.Threading.Thread.Sleep(100);
                Assert.True(nc.AddAction(id, "Reconnected", 0, 100, 0, 4711, 4, new byte[] { 1 }, null, null, null, false, System.DateTime.Today, null,
                    out aid, out sid));
                Assert.False(f.Client.LockPatient(f.InstanceID, pid, out locker));
                Assert.Equal(2, locker);
                nc.Uninitialize(id);
            }
            finally
            {
                System.AppDomain.Unload(domain);
            }
        }
    }
}
