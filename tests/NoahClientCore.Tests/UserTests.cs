using System;
using System.Threading.Tasks;
using Privevex.Noah.ClientIF;
using Xunit;

namespace NoahClientCore.Tests
{
    [Collection("Noah")]
    public class UserTests
    {
        private readonly NoahFixture f;

        public UserTests(NoahFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public void ModuleGetsTheUserLoggedInAndKeepsItsSetup()
        {
            int id, um, id2, uid;
            f.Client.LogoffCurrentUser(f.InstanceID, false);
            INoahClient m = f.Module(out id);
            INoahClient mgr = f.Module(out um, NoahAppType.UserManager);
            Task<IUser> asked = Task.Run(() => m.GetSetCurrentUser(id));
            Assert.False(asked.Wait(300));
            Assert.True(mgr.ValidateLogin(um, "JDoe", "secret", out uid));
            Assert.True(mgr.SetCurrentUser(um, uid));
            IUser u = asked.Result;
            Assert.Equal(new object[] { "JD", "John Doe", "jdoe", new DateTime(2021, 3, 15) },
                new object[] { u.UserInitials(id), u.UserName(id), u.UserLoginName(id), u.CreateDate(id) });
            Assert.Equal(u.UserGUID(id), f.Client.CurrentUser(f.InstanceID).UserGUID(f.InstanceID));
            Assert.Equal(u.UserGUID(id), m.GetUser(id, "jdoe").UserGUID(id));
            IUser byID;
            m.GetNoahUser(id, uid, out byID);
            Assert.Equal("John Doe", byID.UserName(id));
            int[] ids;
            m.GetNoahUserIDList(id, out ids);
            Assert.Equal(new[] { 1, 2, 3 }, ids);

            byte[] setup = { 1, 2, 3 };
            u.PutUserSetup(id, 70001, setup);
            Assert.Equal(setup, f.Client.CurrentUser(f.InstanceID).GetUserSetup(f.InstanceID, 70001));
            INoahClient other = f.SecondClient(out id2);
            other.SetCurrentUser(id2, uid);
            Assert.Equal(setup, other.CurrentUser(id2).GetUserSetup(id2, 70001));
            other.Uninitialize(id2);
            u.DeleteUserSetup(id, 70001);
            Assert.Null(m.CurrentUser(id).GetUserSetup(id, 70001));

            Assert.True(m.LogoffCurrentUser(id, false));
            Assert.Null(f.Client.CurrentUser(f.InstanceID));
            mgr.Uninitialize(um);
            m.Uninitialize(id);
        }

        [Fact]
        public void WrongPasswordOrUnknownLoginIsRefused()
        {
            int uid;
            Assert.False(f.Client.ValidateLogin(f.InstanceID, "jdoe", "Secret", out uid));
            Assert.False(f.Client.ValidateLogin(f.InstanceID, "nobody", "secret", out uid));
            Assert.Equal(0, uid);
            Assert.False(f.Client.SetCurrentUser(f.InstanceID, 99));
        }
    }
}
