using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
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
            Assert.Equal("jdoe", u.UserLoginName(id));
            Assert.Equal(u.UserGUID(id), f.Client.CurrentUser(f.InstanceID).UserGUID(f.InstanceID));
            Assert.Equal(u.UserGUID(id), m.GetUser(id, "jdoe").UserGUID(id));
            IUser byID;
            m.GetNoahUser(id, uid, out byID);
            Assert.Equal(u.UserGUID(id), byID.UserGUID(id));
            int[] ids;
            m.GetNoahUserIDList(id, out ids);
            Assert.Equal(new[] { 1, 2, 3 }, ids);

            byte[] setup = { 1, 2, 3 };
            u.PutUserSetup(id, 70001, setup);
            Assert.Equal(setup, f.Client.CurrentUser(f.InstanceID).GetUserSetup(f.InstanceID, 70001));
            INoahClient other = f.SecondClient(out id2);
            other.SetCurrentUser(id2, uid);
            Assert.Equal(setup, other.CurrentUser(id2).GetUserSetup(id2, 70001));
            u.DeleteUserSetup(id, 70001);
            Assert.Null(m.CurrentUser(id).GetUserSetup(id, 70001));
            Assert.True(SpinWait.SpinUntil(() => other.CurrentUser(id2).GetUserSetup(id2, 70001) == null, 5000));
            other.Uninitialize(id2);

            Assert.True(m.LogoffCurrentUser(id, false));
            Assert.Null(f.Client.CurrentUser(f.InstanceID));
            mgr.Uninitialize(um);
            m.Uninitialize(id);
        }

        [Fact]
        public void GetSetCurrentUserStartsTheUserManagerAndWaitsForItsLoginOrItsEnd()
        {
            int id, um, uid;
            f.Client.LogoffCurrentUser(f.InstanceID, false);
            INoahClient m = f.Module(out id);
            string co = "UM " + Guid.NewGuid().ToString("N"), dir = Path.Combine(Path.GetTempPath(), co);
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "waits.sh"), "#!/bin/sh\necho \"$@\" > started.txt\nwhile [ ! -f done ]; do sleep 0.1; done\n");
            File.WriteAllText(Path.Combine(dir, "exits.sh"), "#!/bin/sh\ntouch ended\n");
            Process.Start("chmod", "+x \"" + dir + "/waits.sh\" \"" + dir + "/exits.sh\"").WaitForExit();
            try
            {
                Assert.True(m.RegisterNoahApp(id, co, "UM", NoahAppType.UserManager, Path.Combine(dir, "waits.sh"), dir, ""));
                Task<IUser> asked = Task.Run(() => m.GetSetCurrentUser(id));
                Assert.True(SpinWait.SpinUntil(() => File.Exists(Path.Combine(dir, "started.txt")), 10000));
                Assert.Equal("/AppToConnect:UserManager", File.ReadAllText(Path.Combine(dir, "started.txt")).Trim());
                INoahClient mgr = f.Module(out um, NoahAppType.UserManager);
                Assert.True(mgr.ValidateLogin(um, "JDoe", "secret", out uid));
                Assert.True(mgr.SetCurrentUser(um, uid));
                Assert.Equal("jdoe", asked.Result.UserLoginName(id));
                File.WriteAllText(Path.Combine(dir, "done"), "");
                mgr.Uninitialize(um);

                Assert.True(m.LogoffCurrentUser(id, false));
                Assert.True(m.RegisterNoahApp(id, co, "UM", NoahAppType.UserManager, Path.Combine(dir, "exits.sh"), dir, ""));
                Assert.Null(m.GetSetCurrentUser(id));
                Assert.True(File.Exists(Path.Combine(dir, "ended")));
            }
            finally
            {
                m.UnregisterNoahApp(id, co, "UM");
                m.Uninitialize(id);
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void WrongPasswordIsRefusedAndSetupChangesAreFoundBySHA1()
        {
            int uid, id;
            Assert.False(f.Client.ValidateLogin(f.InstanceID, "jdoe", "Secret", out uid));
            Assert.False(f.Client.SetCurrentUser(f.InstanceID, 99));

            INoahClient m = f.Module(out id);
            var sink = new EventTests.Sink();
            m.NCEventAdd(id, sink.Handle);
            m.SetCurrentUser(id, 3);
            IUser u = m.CurrentUser(id);
            u.PutUserSetup(id, 70002, new byte[] { 1 });
            u.CheckUseretupChanged(true);
            m.GetUser(id, "asmith").PutUserSetup(id, 70002, new byte[] { 2 });
            u.CheckUseretupChanged(true);
            u.CheckUseretupChanged(true);
            Func<int> updates = () => { lock (sink.Got) return sink.Got.Count(e => e.EventType == NCEventType.UserSetupUpdated && e.ModuleId == 70002); };
            Assert.True(SpinWait.SpinUntil(() => updates() == 2, 5000));
            Thread.Sleep(300);
            Assert.Equal(2, updates());
            Assert.Equal(new byte[] { 2 }, u.GetUserSetup(id, 70002));
            m.LogoffCurrentUser(id, false);
            m.Uninitialize(id);
        }
    }
}
