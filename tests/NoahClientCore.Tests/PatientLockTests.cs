using System;
using System.Linq;
using log4net.Appender;
using log4net.Repository.Hierarchy;
using Privevex.Noah.ClientIF;
using Xunit;

namespace NoahClientCore.Tests
{
    [Collection("Noah")]
    public class PatientLockTests
    {
        private readonly NoahFixture f;

        public PatientLockTests(NoahFixture fixture)
        {
            f = fixture;
        }

        private static int NewPatient(INoahClient c, int id)
        {
            return c.PutPatient(id, 0, null, "tester", "Lock", Guid.NewGuid().ToString("N"), null, null, null, null, null, null, null, null, null, null, null, null, 0, DateTime.MinValue);
        }

        private INoahClient SecondWithUser(out int id2, out int uid)
        {
            INoahClient second = f.SecondClient(out id2);
            Assert.True(second.ValidateLogin(id2, "asmith", "hearing", out uid));
            Assert.True(second.SetCurrentUser(id2, uid));
            return second;
        }

        [Fact]
        public void PatientLockedByOneClientIsRefusedToAnotherUntilUnlocked()
        {
            int id, id2, uid, locker;
            INoahClient m = f.Module(out id);
            INoahClient second = SecondWithUser(out id2, out uid);
            int p = NewPatient(m, id);
            Assert.True(second.LockPatient(id2, p, out locker));
            Assert.False(m.LockPatient(id, p, out locker));
            Assert.Equal(uid, locker);
            locker = 0;
            Assert.Equal(SwitchPatientRes.PatientLocked, m.SetCurrentPatient(id, p, out locker));
            Assert.Equal(uid, locker);

            var mem = new MemoryAppender();
            var root = ((Hierarchy)log4net.LogManager.GetRepository()).Root;
            log4net.Config.BasicConfigurator.Configure(mem);
            m.DumpPatientLocks(id);
            root.RemoveAppender(mem);
            Assert.Contains(mem.GetEvents(), e => e.RenderedMessage.StartsWith("Patient " + p + " locked by user " + uid));

            Assert.True(second.UnlockPatient(id2, p));
            Assert.False(second.UnlockPatient(id2, p));
            Assert.True(m.LockPatient(id, p, out locker));
            Assert.Empty(m.UnlockPatients(id, new[] { p }));
            second.Uninitialize(id2);
            m.Uninitialize(id);
        }

        [Fact]
        public void DeleteLockIsRefusedWhileAModuleHoldsThePatientOrToAppsNotAllowed()
        {
            int id, pmid, id2, uid, locker;
            INoahClient m = f.Module(out id);
            INoahClient pm = f.Module(out pmid, NoahAppType.PatientManager);
            INoahClient second = SecondWithUser(out id2, out uid);
            int p = NewPatient(m, id), q = NewPatient(m, id);
            Assert.True(m.LockPatient(id, p, out locker));
            Assert.False(pm.LockPatientForDelete(pmid, p, out locker));
            Assert.True(m.UnlockPatient(id, p));
            Assert.False(m.LockPatientForDelete(id, p, out locker));

            Assert.True(second.LockPatient(id2, q, out locker));
            Assert.Equal(Tuple.Create(q, uid), pm.LockPatientsForDelete(pmid, new[] { p, q }).Single());
            Assert.False(second.LockPatient(id2, p, out locker));
            Assert.False(m.LockPatient(id, p, out locker));
            Assert.Equal(new[] { q }, pm.UnlockPatients(pmid, new[] { p, q }));
            Assert.True(m.LockPatient(id, p, out locker));
            Assert.True(second.UnlockPatient(id2, q));
            second.Uninitialize(id2);
            pm.Uninitialize(pmid);
            m.Uninitialize(id);
        }
    }
}
