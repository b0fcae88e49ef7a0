using System;
using System.Linq;
using Privevex.Noah.ClientIF;
using Xunit;

namespace NoahClientCore.Tests
{
    [Collection("Noah")]
    public class ActionTests
    {
        private readonly NoahFixture f;

        public ActionTests(NoahFixture fixture)
        {
            f = fixture;
        }

        private int LogInWithNewPatient(INoahClient c, int i)
        {
            int locker;
            Assert.True(c.SetCurrentUser(i, 2));
            int pid = c.PutPatient(i, 0, null, "tester", "Ann", "Act" + Guid.NewGuid().ToString("N"), null, null, null, null, null, null, null, null,
                null, null, null, null, 2, new DateTime(1980, 1, 1));
            Assert.Equal(SwitchPatientRes.OK, c.SetCurrentPatient(i, pid, out locker));
            return pid;
        }

        private IAction Add(INoahClient c, int i, byte data, out int id)
        {
            int sid;
            Assert.True(c.AddAction(i, "Journal", 0, 100, 0, 4711, 4, new[] { data }, null, null, null, false, DateTime.Today, null, out id, out sid));
            return c.GetCurrentSession(i).GetAction(i, id);
        }

        // Waits until the other client has had from the server every change made before this call.
        private static void Synced(INoahClient c, int i, EventTests.Sink other)
        {
            string tag = Guid.NewGuid().ToString();
            c.MsgToAllNoahClients(i, false, tag);
            Assert.NotNull(other.Wait(NCEventType.MessageToClients, tag));
        }

        [Fact]
        public void ActionsAddedLandInTheCurrentSessionAndChangesShowElsewhere()
        {
            int i, j, locker, aid, sid, sid2, rid, rsid;
            int[] ids;
            INoahClient c = f.Module(out i), other = f.SecondClient(out j);
            int pid = LogInWithNewPatient(c, i);
            Assert.Null(c.GetCurrentSession(i));
            Guid group = Guid.NewGuid();
            DateTime when = new DateTime(2026, 2, 3, 4, 5, 6);
            IFastView fv = c.IFastViewCreate(i, when, when, 3, FastViewDataFormat.Png, new byte[] { 9, 9 });
            Assert.True(c.AddAction(i, "Audiogram", 2, 500, 7, 4711, 1, new byte[] { 1, 2 }, new byte[] { 3 }, fv, new[] { 5 }, true, when, group, out aid, out sid));
            Assert.True(c.AddActions(i, new[] { "Left", "Right" }, new short[] { 1, 1 }, new short[] { 100, 100 }, new short[2], new[] { 4712, 4712 },
                new short[] { 3, 3 }, new[] { new byte[] { 4 }, new byte[] { 5 } }, new byte[2][], new IFastView[2], new int[2][], new bool[2],
                new DateTime[2], new Guid?[2], out ids, out sid2));
            Assert.Equal(sid, sid2);
            Assert.True(c.AddNonCurrentAction(i, DateTime.Today.AddDays(-3), "Old", 0, 100, 0, 4712, 4, null, null, null, null, out rid, out rsid, false, when, null));
            Assert.NotEqual(sid, rsid);
            IAction mine = c.GetCurrentSession(i).GetAction(i, aid);
            c.SetCurrentPatient(i, 0, out locker);

            Assert.True(other.SetCurrentUser(j, 2));
            var seen = new EventTests.Sink();
            other.NCEventAdd(j, seen.Handle);
            Assert.Equal(SwitchPatientRes.OK, other.SetCurrentPatient(j, pid, out locker));
            ISession s = other.GetCurrentSession(j);
            Assert.Equal(3, s.ActionCount(j));
            Assert.Equal(s.CreateDate(j), other.GetLatestSession(j).CreateDate(j));
            Assert.Equal(new[] { "Left", "Right", "Old" }, other.GetActionCollection(j, 4712).Select(x => x.Description(j)));
            IAction a = s.GetAction(j, aid);
            Assert.Equal(new object[] { "Audiogram", sid, "JD", group }, new object[] { a.Description(j), a.SessionID(j), a.UserInitials(j), a.ActionGroupGUID(j) });
            Assert.Equal(new byte[] { 1, 2 }, a.PublicData(j));
            Assert.Equal(new byte[] { 3 }, a.PrivateData(j));
            Assert.Equal(new[] { 5 }, a.ReferencedActionIDs(j));
            Assert.Equal(new byte[] { 9, 9 }, a.FastView(j).Data(j));

            mine.Update(i, "Audiogram 2", null, null, new byte[] { 8 }, null, null, new[] { 6, 7 }, null, null, null, false, null, null, mine.LastModifiedDate(i));
            mine.PutPrivateData(i, new byte[] { 4 }, mine.LastModifiedDate(i));
            mine.FastViewDelete(i);
            mine.Remove(i, mine.LastModifiedDate(i));
            Synced(c, i, seen);
            a = other.GetCurrentSession(j).GetAction(j, aid);
            Assert.Equal(new object[] { "Audiogram 2", false, true, null }, new object[] { a.Description(j), a.Hidden(j), a.IsRemoved(j), a.FastView(j) });
            Assert.Equal(new byte[] { 8 }, a.PublicData(j));
            Assert.Equal(new byte[] { 4 }, a.PrivateData(j));
            Assert.Equal(new[] { 6, 7 }, a.ReferencedActionIDs(j));
            mine.Restore(i, mine.LastModifiedDate(i));
            mine.ReferencedActionIDs(i, new[] { 8 }, mine.LastModifiedDate(i));
            Synced(c, i, seen);
            a = other.GetCurrentSession(j).GetAction(j, aid);
            Assert.False(a.IsRemoved(j));
            Assert.Equal(new[] { 8 }, a.ReferencedActionIDs(j));

            mine.SetReferencedActionIDsNoEvent(i, new[] { 9 }, true);
            Synced(c, i, seen);
            s = other.GetCurrentSession(j);
            Assert.Equal(new[] { 9 }, s.GetAction(j, aid).ReferencedActionIDs(j));
            Assert.True(s.RemoveAction(j, aid));
            Assert.Equal(2, s.ActionCount(j));
            Assert.Null(s.GetAction(j, aid));
            Assert.Contains(other.GetActionCollection(j, 4711), x => x.Description(j) == "Audiogram 2");
            other.SetCurrentPatient(j, 0, out locker);
            other.Uninitialize(j);
            c.Uninitialize(i);
        }

        [Fact]
        public void StaleETagsChangesToRemovedActionsAndActionsWithoutUserAreRefused()
        {
            int i, id;
            INoahClient c = f.Module(out i);
            LogInWithNewPatient(c, i);
            IAction a = Add(c, i, 1, out id);
            DateTime read = a.LastModifiedDate(i);
            a.PutPublicData(i, new byte[] { 2 }, read);
            Assert.ThrowsAny<Exception>(() => a.PutPublicData(i, new byte[] { 3 }, read));
            Assert.Equal(new byte[] { 2 }, a.PublicData(i));
            a.Remove(i, a.LastModifiedDate(i));
            Assert.ThrowsAny<Exception>(() => a.PutPublicData(i, new byte[] { 4 }, a.LastModifiedDate(i)));
            Assert.ThrowsAny<Exception>(() => a.Remove(i, a.LastModifiedDate(i)));
            Assert.True(c.GetCurrentSession(i).GetAction(i, id).IsRemoved(i));
            a.Restore(i, a.LastModifiedDate(i));
            a.PutPublicData(i, new byte[] { 5 }, a.LastModifiedDate(i));
            Assert.Equal(new byte[] { 5 }, c.GetCurrentSession(i).GetAction(i, id).PublicData(i));

            Assert.True(c.LogoffCurrentUser(i, false));
            Assert.Null(c.GetCurrentSession(i));
            Assert.ThrowsAny<Exception>(() => Add(c, i, 6, out id));
            c.SetCurrentPatient(i, 0, out id);
            c.Uninitialize(i);
        }

        [Fact]
        public void UpdatedActionsKeepTheirEarlierVersionsInTheArchive()
        {
            int i, id1, id2;
            INoahClient c = f.Module(out i);
            LogInWithNewPatient(c, i);
            IAction a1 = Add(c, i, 1, out id1), a2 = Add(c, i, 7, out id2);
            a1.PutPublicData(i, new byte[] { 2 }, a1.LastModifiedDate(i));
            a1.PutPublicData(i, new byte[] { 3 }, a1.LastModifiedDate(i));
            a2.PutPublicData(i, new byte[] { 8 }, a2.LastModifiedDate(i));

            Assert.Equal(2, c.GetArchivedActionsCount(i, id1, false));
            Assert.Equal(new byte[] { 1, 2 }, c.GetArchivedActions(i, id1).Select(x => x.PublicData(i)[0]));
            Assert.Equal(2, a1.GetArchivedActions(i).Count);
            var byAction = c.GetArchivedActionsForPatient(i);
            Assert.Equal(new[] { id1, id2 }, byAction.Keys.OrderBy(k => k));
            Assert.Equal(new byte[] { 7 }, byAction[id2].Select(x => x.PublicData(i)[0]));
            c.DeleteArchivedActions(i, id1);
            Assert.Equal(0, c.GetArchivedActionsCount(i, id1, false));
            Assert.Equal(1, c.GetArchivedActionsCount(i, id2, false));
            c.SetCurrentPatient(i, 0, out id1);
            c.Uninitialize(i);
        }
    }
}
