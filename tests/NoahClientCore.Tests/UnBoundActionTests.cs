using System;
using System.Linq;
using Privevex.Noah.ClientIF;
using Xunit;

namespace NoahClientCore.Tests
{
    [Collection("Noah")]
    public class UnBoundActionTests
    {
        private readonly NoahFixture f;

        public UnBoundActionTests(NoahFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public void UnBoundActionIsStoredUpdatedArchivedAndPurged()
        {
            int i, j, id;
            INoahClient c = f.Module(out i), other = f.SecondClient(out j);
            Guid group = Guid.NewGuid();
            DateTime when = new DateTime(2026, 2, 3, 4, 5, 6);
            c.AddUnBoundAction(i, "Unbound audiogram", 2, 500, 7, 1234, 1, new byte[] { 1, 2 }, new byte[] { 3 }, new[] { 11, 12 }, true, when, group, out id);

            IUnBoundAction a = other.GetUnBoundActions(j).Single(x => x.Description(j) == "Unbound audiogram");
            Assert.Equal(group, a.ActionGroupGUID(j));
            Assert.Equal(new byte[] { 1, 2 }, a.PublicData(j));
            Assert.Equal(new byte[] { 3 }, a.PrivateData(j));
            Assert.Equal(new[] { 11, 12 }, a.ReferencedActionIDs(j));
            Assert.NotEqual(Guid.Empty, a.ActionGUID(j));

            IUnBoundAction mine = c.GetUnBoundAction(i, id);
            mine.PutPublicData(i, new byte[] { 9 });
            mine.ReferencedActionIDs(i, new[] { 13 });
            mine.Remove(i);
            IUnBoundAction later = other.GetUnBoundAction(j, id);
            Assert.Equal(new byte[] { 9 }, later.PublicData(j));
            Assert.Equal(new[] { 13 }, later.ReferencedActionIDs(j));
            Assert.True(later.IsRemoved(j));
            mine.Restore(i);
            Assert.False(other.GetUnBoundAction(j, id).IsRemoved(j));
            Assert.Equal(new byte[] { 1, 2 }, other.GetArchivedUnBoundActions(j, id).Single().PublicData(j));

            Assert.Equal(0, c.GetArchivedActionsCount(i, 99999, true));
            Assert.Empty(c.GetArchivedUnBoundActions(i, 99999));
            c.PurgeUnBoundAction(i, 99999, 1);
            Assert.Single(other.GetArchivedUnBoundActions(j, id));

            c.PurgeUnBoundAction(i, id, 1);
            Assert.Null(other.GetUnBoundAction(j, id));
            Assert.DoesNotContain(other.GetUnBoundActions(j), x => x.ActionGUID(j) == a.ActionGUID(j));
            c.Uninitialize(i);
            other.Uninitialize(j);
        }
    }
}
