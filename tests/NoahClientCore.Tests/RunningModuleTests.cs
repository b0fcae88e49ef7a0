using System;
using System.Linq;
using Privevex.Noah.ClientIF;
using Xunit;

namespace NoahClientCore.Tests
{
    [Collection("Noah")]
    public class RunningModuleTests
    {
        private readonly NoahFixture f;

        public RunningModuleTests(NoahFixture fixture)
        {
            f = fixture;
        }

        // A module's event handler: answers close requests and disconnects when it accepts.
        public class Closer : EventTests.Sink
        {
            public INoahClient NC;
            public int ID;
            public bool Accept;

            public void Answer(int InstanceID, NCEventArgs ea)
            {
                Handle(InstanceID, ea);
                if (ea.EventType == NCEventType.CloseModuleRequest && NC.CloseModuleAccept(ID, Accept, ea.RunningModuleHandle) && Accept)
                    NC.DisconnectModule(ID, ea.RunningModuleHandle);
            }
        }

        private int Register(INoahClient m, int id, short mmid, string PrintHandler, string IMCServer)
        {
            m.RegisterModule4(id, 9, mmid, null, "Run" + mmid, "1", 2, "run.exe", null, null, PrintHandler, true, null, null, null, null, IMCServer, null);
            return (9 << 16) + mmid;
        }

        [Fact]
        public void ConnectedModuleIsAskedToCloseAndOnPatientSwitchThenDisconnects()
        {
            int id, rid, th, sth, locker;
            object imc;
            INoahClient m = f.Module(out id), r = f.Module(out rid);
            int mid = Register(m, id, 1, null, null), stays = Register(m, id, 4, null, null);
            var closer = new Closer { NC = m, ID = id };
            var rs = new EventTests.Sink();
            m.NCEventAdd(id, closer.Answer);
            r.NCEventAdd(rid, rs.Handle);
            Assert.Equal(NCRCode.OK, m.ConnectModule(id, mid, false, false, out imc, out th));
            Assert.Equal(NCRCode.OK, m.ConnectModule(id, stays, false, true, out imc, out sth));
            Assert.Contains(r.GetRunningModules(rid), x => x.ModuleID(rid) == mid && x.TableHandle(rid) == th);

            r.CloseModuleRequest(rid, mid, th);
            Assert.Equal(th, closer.Wait(NCEventType.CloseModuleRequest, null).RunningModuleHandle);
            Assert.Equal(0, rs.Wait(NCEventType.CloseModuleAccepted, null).UpdatedID);

            int pid = r.PutPatient(rid, 0, null, "t", "Run", Guid.NewGuid().ToString(), null, null, null, null, null, null, null, null, null, null, null,
                null, 1, DateTime.Today);
            Assert.Equal(SwitchPatientRes.ModulesDidNotDisconnect, r.SetCurrentPatient(rid, pid, out locker));
            closer.Accept = true;
            Assert.Equal(SwitchPatientRes.OK, r.SetCurrentPatient(rid, pid, out locker));
            Assert.DoesNotContain(r.GetRunningModules(rid), x => x.ModuleID(rid) == mid);
            Assert.Contains(r.GetRunningModules(rid), x => x.ModuleID(rid) == stays);
            m.DisconnectModule(id, sth);

            m.UnregisterModule(id, 9, 1);
            m.UnregisterModule(id, 9, 4);
            m.Uninitialize(id);
            r.Uninitialize(rid);
        }

        [Fact]
        public void StartRulesOneInstancePrintHandlerAndIMCServer()
        {
            int id, th1, th2, th3;
            object imc;
            INoahClient m = f.Module(out id);
            int a = Register(m, id, 2, "http://localhost/ph.ashx", "IMC.Server"), b = Register(m, id, 3, null, null);
            Assert.Equal(NCRCode.IllegalModuleID, m.LegalToStartModule(id, (9 << 16) + 99));
            Assert.Equal(NCRCode.OK, m.ConnectModule(id, a, false, false, out imc, out th1));
            Assert.Equal(NCRCode.ModuleAlreadyRunning, m.LegalToStartModule(id, a));
            Assert.Equal(NCRCode.ModuleAlreadyRunning, m.ConnectModule(id, a, false, false, out imc, out th2));
            Assert.Equal(NCRCode.OK, m.ConnectModule(id, a, true, false, out imc, out th2));
            Assert.Equal(NCRCode.ModuleAlreadyRunning, m.ConnectModule(id, a, true, false, out imc, out th3));
            Assert.Equal(NCRCode.NotAllowed, m.ConnectModule(id, b, true, false, out imc, out th3));

            Assert.Equal(NCRCode.NotAllowed, m.IMCRequest(id, b, a, "client"));
            Assert.Equal(NCRCode.OK, m.IMCRequest(id, a, b, "client"));
            Assert.Equal(NCRCode.OK, m.ConnectModule(id, a, false, false, out imc, out th3));
            Assert.Equal("client", imc);
            Assert.Equal(2, new[] { th1, th3 }.Count(t => m.DisconnectModule(id, t) == NCRCode.OK));
            Assert.Equal(NCRCode.OK, m.IMCRequest(id, a, b, "again"));
            m.RevokeIMCRequest(id, a);
            Assert.Equal(NCRCode.OK, m.ConnectModule(id, a, false, false, out imc, out th1));
            Assert.Null(imc);
            Assert.Equal(2, new[] { th1, th2 }.Count(t => m.DisconnectModule(id, t) == NCRCode.OK));
            Assert.Equal(NCRCode.IllegalTableHandle, m.DisconnectModule(id, th1));
            Assert.Equal(NCRCode.OK, m.LegalToStartModule(id, a));
            m.UnregisterModule(id, 9, 2);
            m.UnregisterModule(id, 9, 3);
            m.GetModules(id);
            m.Uninitialize(id);
        }
    }
}
