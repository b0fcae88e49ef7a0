using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Privevex.Noah.ClientIF;
using Xunit;

namespace NoahClientCore.Tests
{
    [Collection("Noah")]
    public class EventTests
    {
        private readonly NoahFixture f;

        public EventTests(NoahFixture fixture)
        {
            f = fixture;
        }

        public class Sink : MarshalByRefObject
        {
            public readonly List<NCEventArgs> Got = new List<NCEventArgs>();
            public Thread On;

            public void Handle(int InstanceID, NCEventArgs ea)
            {
                lock (Got)
                    Got.Add(ea);
                On = Thread.CurrentThread;
            }

            public void Throw(int InstanceID, NCEventArgs ea)
            {
                throw new InvalidOperationException();
            }

            public NCEventArgs Wait(NCEventType t, string text, int tries = 100, int id = 0)
            {
                for (int i = 0; i < tries; i++, Thread.Sleep(50))
                    lock (Got)
                    {
                        NCEventArgs got = Got.FirstOrDefault(e => e.EventType == t && (e.Description == text || e.UpdatedID == id && id != 0));
                        if (got != null)
                            return got;
                    }
                return null;
            }
        }

        [Fact]
        public void EventsAndMessagesReachTheirHandlersUntilRemoved()
        {
            int mid, sid, hid;
            INoahClient module = f.Module(out mid);
            INoahClient second = f.SecondClient(out sid);
            f.Client.Initialize(null, "localhost", f.Port, NoahAppType.Module, null, 0, "tester", "here.exe", null, null, 0, out hid);
            Sink m = new Sink(), s = new Sink(), h = new Sink();
            module.NCEventAdd(mid, m.Throw);
            module.NCEventAdd(mid, m.Handle);
            second.NCEventAdd(sid, s.Handle);
            f.Client.NCEventAdd(hid, h.Handle);

            module.EventTest(mid, false, NCEventType.UserUpdated, 1, 2, 3, 4, 5, 6, "one");
            module.EventTest(mid, true, NCEventType.ActionAdded, -8, -9, 0, 0, 0, 0, "all");
            Assert.Equal(-9, m.Wait(NCEventType.ActionAdded, "all").ActionId);
            Assert.NotNull(h.Wait(NCEventType.ActionAdded, "all"));
            Assert.Equal(5, m.Wait(NCEventType.UserUpdated, "one").UserId);
            Assert.Null(h.Wait(NCEventType.UserUpdated, "one", 1));

            second.MsgToAllNoahClients(sid, true, "not you");
            second.MsgToAllNoahClients(sid, false, "everyone");
            Assert.NotNull(s.Wait(NCEventType.MessageToClients, "everyone"));
            Assert.NotNull(m.Wait(NCEventType.MessageToClients, "everyone"));
            Assert.NotNull(m.Wait(NCEventType.MessageToClients, "not you"));
            Assert.Null(s.Wait(NCEventType.MessageToClients, "not you", 1));
            second.KillNoahApps(sid, false);
            second.MsgToAllNoahClients(sid, false, "killed");
            Assert.NotNull(s.Wait(NCEventType.MessageToClients, "killed"));
            Assert.Null(s.Wait(NCEventType.KillNoahApps, null, 1));
            Assert.NotNull(m.Wait(NCEventType.KillNoahApps, null));

            int pid = second.PutPatient(sid, 0, null, "tester", "Eve", "Events", null, null, null, null, null, null, null, null, null, null, null, null, 2, DateTime.Today);
            Assert.NotNull(m.Wait(NCEventType.PatientAdded, "none", 100, pid));
            int locked, aid, asid;
            Assert.True(second.SetCurrentUser(sid, 2));
            Assert.Equal(SwitchPatientRes.OK, second.SetCurrentPatient(sid, pid, out locked));
            Assert.NotNull(m.Wait(NCEventType.CurrentPatientSet, "none", 100, pid));
            Assert.True(second.AddAction(sid, "Journal", 0, 100, 0, 4711, 4, new byte[] { 1 }, null, null, null, false, DateTime.Today, null, out aid, out asid));
            Assert.Equal(aid, m.Wait(NCEventType.ActionAdded, "none", 100, aid).ActionId);
            second.SetCurrentPatient(sid, 0, out locked);
            second.LogoffCurrentUser(sid, false);

            Thread t;
            f.Client.NCEventRemoveInstance(hid, out t);
            Assert.False(h.On.IsAlive);
            f.Client.EventTest(hid, false, NCEventType.UserUpdated, 0, 0, 0, 0, 0, 0, "gone");
            module.NCEventRemoveInstance(mid, out t);
            module.EventTest(mid, false, NCEventType.UserUpdated, 0, 0, 0, 0, 0, 0, "gone");
            Assert.Null(h.Wait(NCEventType.UserUpdated, "gone", 10));
            Assert.Null(m.Wait(NCEventType.UserUpdated, "gone", 10));
            f.Client.Uninitialize(hid);
            module.Uninitialize(mid);
            second.Uninitialize(sid);
        }
    }
}
