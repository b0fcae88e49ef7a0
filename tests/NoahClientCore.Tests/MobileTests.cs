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
            try
            {
                m.PutMobileCnf(id, m.IMobileCnfCreate(id, true, true, false, "clinic", NCAppAccessLevel.Read_Write, NCGeoLocation.EU, "a@clinic",
                    "proxy", 8080, true, false, "lan:80", "auth:8808", "res:11580", true));
                m.ChangeEmail(id, "b@clinic");
                IMobileCnf c = m.GetMobileCnf(id);
                Assert.Equal(new object[] { true, true, false, "clinic", NCAppAccessLevel.Read_Write, NCGeoLocation.EU, "b@clinic", "proxy", 8080, true, false, "lan:80", "auth:8808", "res:11580", true },
                    new object[] { c.IsProvisioned(id), c.InternetEnabled(id), c.LANEnabled(id), c.HostName(id), c.DefaultAccessLevel(id), c.GeoLocation(id), c.EMail(id), c.ProxyHost(id),
                        c.ProxyPort(id), c.UseProxy(id), c.UpdateCnf(id), c.NoahMobileLocalHostAddr(id), c.LocalWEBAPIAuthorizationAddr(id), c.LocalWEBAPIResourceAddr(id), c.ServiceAppsEnabled(id) });

                m.PutAppPermissions(id, new[] { m.IAppPermissionCreate(id, 501, "Phone", NCDataType.String, true, false, true, 3, 20) });
                IAppPermission p = m.GetAppPermissions(id).Single(x => x.PermissionID(id) == 501);
                Assert.Equal(new object[] { "Phone", NCDataType.String, true, false, true, 3, 20 },
                    new object[] { p.Name(id), p.Type(id), p.Required(id), p.Default(id), p.ReadOnly(id), p.MinLength(id), p.MaxLength(id) });
                m.DelAppPermissions(id, new[] { p });
                Assert.DoesNotContain(m.GetAppPermissions(id), x => x.PermissionID(id) == 501);
                m.PutMobileAppPermissions(id, 7001, new[] { 1, 2, 3 });
                m.DelMobileAppPermissions(id, 7001, new[] { 2 });
                Assert.Equal(new[] { 1, 3 }, m.GetMobileAppPermissions(id, 7001).OrderBy(x => x));

                IMobileApp diary = m.GetMobileApps(id).Single(a => a.ModuleID(id) == 65537);
                Assert.Equal(new[] { "1:FirstName:True:Read", "2:Audiogram:False:Read_Write" },
                    diary.PendingRequirements(id).DataRequirements.Select(r => r.PermissionId + ":" + r.Name + ":" + r.Require + ":" + r.AccessLevel));
                m.PutAppAcceptStates(id, new[] { m.IAppAcceptStateCreate(id, 65537, AcceptState.Accepted) });
                Assert.Equal(AcceptState.Accepted, m.GetMobileApps(id).Single(a => a.ModuleID(id) == 65537).AcceptState(id));

                m.MobileAppEditPatientsEnable(id, true);
                Assert.True(m.MobileAppEditPatientsEnabled(id));
                bool inet, local;
                m.SetMobileServicesRunningState(id, true, false);
                m.GetMobileServicesRunningState(id, out inet, out local);
                Assert.True(inet && !local);
                m.RestartMobileServices(id, true, true);
                m.GetMobileServicesRunningState(id, out inet, out local);
                Assert.True(inet && local);
            }
            finally
            {
                m.Uninitialize(id);
            }
        }

        [Fact]
        public void HostNameBelongsToItsOwnerUntilDeleted()
        {
            INoahClient c = f.Client;
            int id = f.InstanceID;
            c.ClaimRemoteHostNames(id, "owner-a");
            c.AddNameToRemoteHost(id, "Clinic-X");
            Assert.False(c.IsHostNameAvailable(id, "clinic-x"));
            Assert.Empty(c.ClaimRemoteHostNames(id, "owner-b"));
            Assert.ThrowsAny<System.Exception>(() => c.AddNameToRemoteHost(id, "clinic-x"));
            Assert.Equal(new[] { "Clinic-X" }, c.ClaimRemoteHostNames(id, "owner-a"));
            c.DeleteNameForRemoteHost(id, "Clinic-X");
            Assert.True(c.IsHostNameAvailable(id, "clinic-x"));
            Assert.Empty(c.GetNamesForRemoteHost(id));
        }
    }
}
