using System;
using System.Linq;
using Privevex.Noah.ClientIF;
using Xunit;

namespace NoahClientCore.Tests
{
    [Collection("Noah")]
    public class DashboardTests
    {
        private readonly NoahFixture f;

        public DashboardTests(NoahFixture fixture)
        {
            f = fixture;
        }

        private IDashboardAlert Alert(INoahClient c, int i, Guid guid, Guid group, int? action, Priority p, int? assignee, bool read, Guid patient = default(Guid))
        {
            return c.IDashboardAlertCreate(i, guid, 5, "Fitting", "Check the fitting", patient, action, "http://localhost/a", 7,
                "param", "icon.png", group, 3, new DateTime(2026, 1, 2, 3, 4, 5, DateTimeKind.Utc), new DateTime(2026, 1, 3, 0, 0, 0, DateTimeKind.Utc), p, assignee, read);
        }

        [Fact]
        public void AlertsAreCreatedFoundUpdatedAndArchived()
        {
            int i;
            INoahClient c = f.Module(out i);
            Guid a1 = Guid.NewGuid(), a2 = Guid.NewGuid(), group = Guid.NewGuid();
            var seen = new EventTests.Sink();
            c.NCEventAdd(i, seen.Handle);
            c.CreateDashboardAlert(i, Alert(c, i, a1, group, 42, Priority.High, 9001, false));
            c.CreateDashboardAlert(i, Alert(c, i, a2, group, 43, Priority.Normal, null, false));

            IDashboardAlert mine = c.GetDashboardAlerts(i, c.IDashboardAlertSearchOptionsCreate(i, AlertAssignee.Me, 9001, null, null)).Single();
            Assert.Equal(a1, mine.AlertGUID(i));
            Assert.Contains(c.GetDashboardAlerts(i, c.IDashboardAlertSearchOptionsCreate(i, AlertAssignee.Unassigned, null, null, false)), a => a.AlertGUID(i) == a2);
            Assert.Equal(new[] { 42, 43 }, c.GetActionIDsFromDashboardGroup(i, group).OrderBy(x => x));

            c.UpdateDashboardAlert(i, Alert(c, i, a1, group, 42, Priority.Low, 9001, true));
            Assert.Empty(c.GetDashboardAlerts(i, c.IDashboardAlertSearchOptionsCreate(i, AlertAssignee.Me, 9001, null, false)));
            Assert.Equal(Priority.Low, c.GetDashboardAlerts(i, c.IDashboardAlertSearchOptionsCreate(i, AlertAssignee.Me, 9001, null, true)).Single().Priority(i));

            c.ArchiveDashboardAlert(i, a1);
            Assert.NotNull(seen.Wait(NCEventType.DashboardAlertArchived, a1.ToString()));
            Assert.Empty(c.GetDashboardAlerts(i, c.IDashboardAlertSearchOptionsCreate(i, AlertAssignee.All, 9001, null, null)));
            Assert.Equal(new[] { 43 }, c.GetActionIDsFromDashboardGroup(i, group));
            c.ArchiveDashboardAlert(i, a2);
            c.Uninitialize(i);
        }
    }
}
