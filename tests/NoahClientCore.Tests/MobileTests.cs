using System.Linq;
using Privevex.Noah.ClientIF;
using Xunit;

namespace NoahClientCore.Tests
{
    [Collection("Noah")]
    public class MobileTests
    {
        private readonly NoahFixture f;

        public MobileTests(NoahFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public void MobileSettingsAppsAndPermissionsAreKeptByTheServer()
        {
            int id;
            INoahClient m = f.Module(out id);
            m.PutMobileCnf(id, m.IMobileCnfCreate(id, true, true, false, "clinic", NCAppAccessLevel.Read_Write, NCGeoLocation.EU, "a@clinic",
                "proxy", 8080, true, false, "lan:80", "auth:8808", "res:11580", true));
            m.ChangeEmail(id, "b@clinic");
            IMobileCnf c = m.GetMobileCnf(id);
            Assert.Equal(new object[] { false, "clinic", NCAppAccessLevel.Read_Write, NCGeoLocation.EU, "b@clinic" },
                new object[] { c.LANEnabled(id), c.HostName(id), c.DefaultAccessLevel(id), c.GeoLocation(id), c.EMail(id) });

            m.PutAppPermissions(id, new[] { m.IAppPermissionCreate(id, 501, "Phone", NCDataType.String, true, false, true, 3, 20) });
            IAppPermission p = m.GetAppPermissions(id).Single(x => x.PermissionID(id) == 501);
            Assert.Equal("Phone", p.Name(id));
            m.DelAppPermissions(id, new[] { p });
            Assert.DoesNotContain(m.GetAppPermissions(id), x => x.PermissionID(id) == 501);
            m.PutMobileAppPermissions(id, 7001, new[] { 1, 2, 3 });
            m.DelMobileAppPermissions(id, 7001, new[] { 2 });
            Assert.Equal(new[] { 1, 3 }, m.GetMobileAppPermissions(id, 7001).OrderBy(x => x));

            m.PutAppAcceptStates(id, new[] { m.IAppAcceptStateCreate(id, 65537, AcceptState.Accepted) });
            Assert.Equal(AcceptState.Accepted, m.GetMobileApps(id).Single(a => a.ModuleID(id) == 65537).AcceptState(id));
            m.MobileAppEditPatientsEnable(id, true);
            Assert.True(m.MobileAppEditPatientsEnabled(id));
            bool inet, local;
            m.SetMobileServicesRunningState(id, true, false);
            m.GetMobileServicesRunningState(id, out inet, out local);
            Assert.True(inet && !local);

            m.AddNameToRemoteHost(id, "Clinic-X");
            Assert.False(m.IsHostNameAvailable(id, "clinic-x"));
            m.DeleteNameForRemoteHost(id, "Clinic-X");
            Assert.True(m.IsHostNameAvailable(id, "clinic-x"));
            m.Uninitialize(id);
        }
    }
}
