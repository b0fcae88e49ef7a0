using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Privevex.Noah.ClientIF;
using Xunit;

namespace NoahClientCore.Tests
{
    [Collection("Noah")]
    public class NoahAppTests
    {
        private readonly NoahFixture f;

        public NoahAppTests(NoahFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public void PreferredConsoleAppIsListedAndStartedByStartNoahGUI()
        {
            int id;
            INoahClient m = f.Module(out id);
            string co = "Test " + Guid.NewGuid().ToString("N"), dir = Path.Combine(Path.GetTempPath(), co), exe = Path.Combine(dir, "console.sh");
            Directory.CreateDirectory(dir);
            File.WriteAllText(exe, "#!/bin/sh\necho \"$(pwd) $@\" > out.txt\n");
            Process.Start("chmod", "+x \"" + exe + "\"").WaitForExit();
            Assert.True(m.RegisterNoahApp(id, co, "A", NoahAppType.NoahConsole, exe, dir, "-x 1"));
            Assert.True(m.RegisterNoahApp(id, co, "B", NoahAppType.NoahConsole, "/bin/false", dir, ""));
            Assert.True(m.SetPreferredNoahApp(id, co, "B", NoahAppType.NoahConsole, null, false));
            Assert.False(m.SetPreferredNoahApp(id, co, "A", NoahAppType.NoahConsole, null, true));
            Assert.True(m.SetPreferredNoahApp(id, co, "A", NoahAppType.NoahConsole, null, false));
            INoahApp app = m.GetNoahApps(id).Single(a => a.PreferredAppType(id) == NoahAppType.NoahConsole);
            Assert.Equal(new[] { co, "A", exe, dir, "-x 1" }, new[] { app.CompanyName(id), app.AppName(id), app.ExePath(id), app.ExeStartIn(id), app.CmdLineArgs(id) });
            Assert.Equal(NoahAppType.NoahConsole, app.AppType(id));
            Assert.Contains(m.GetFormattedNoahApps(id), s => s.StartsWith(co + ", B, "));

            Assert.True(m.StartNoahGUI(id));
            string outFile = Path.Combine(dir, "out.txt");
            for (int i = 0; i < 100 && !File.Exists(outFile); i++)
                Thread.Sleep(100);
            Thread.Sleep(200);
            Assert.Equal(dir + " -x 1", File.ReadAllText(outFile).Trim());

            Assert.True(m.UnregisterNoahApp(id, co, "A"));
            Assert.True(m.UnregisterNoahApp(id, co, "B"));
            Assert.DoesNotContain(m.GetNoahApps(id), a => a.CompanyName(id) == co);
            m.Uninitialize(id);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ConsoleRequestsQueuePerConsoleInstanceInOrder()
        {
            int id, cid;
            NoahConsoleAction a;
            NoahConsoleActionIcon icon;
            string text;
            int timeout;
            bool more;
            INoahClient m = f.Module(out id);
            m.NoahConsoleActionRequestIfRunning(id, NoahConsoleAction.ShowMessage, NoahConsoleActionIcon.Information, "no console");
            INoahClient console = f.Module(out cid, NoahAppType.NoahConsole);
            console.NoahConsoleActionRetrieve(cid, out a, out icon, out text, out timeout, out more);
            Assert.Equal(NoahConsoleAction.None, a);

            m.NoahConsoleActionRequest(id, NoahConsoleAction.ShowMessage, NoahConsoleActionIcon.Warning, "first", 5000);
            m.NoahConsoleActionRequestIfRunning(id, NoahConsoleAction.Close, NoahConsoleActionIcon.None, "second");
            m.NoahConsoleActionRetrieve(id, out a, out icon, out text, out timeout, out more);
            Assert.Equal(NoahConsoleAction.None, a);
            console.NoahConsoleActionRetrieve(cid, out a, out icon, out text, out timeout, out more);
            Assert.Equal(Tuple.Create(NoahConsoleAction.ShowMessage, NoahConsoleActionIcon.Warning, "first", 5000, true), Tuple.Create(a, icon, text, timeout, more));
            console.NoahConsoleActionRetrieve(cid, out a, out icon, out text, out timeout, out more);
            Assert.Equal(Tuple.Create(NoahConsoleAction.Close, "second", false), Tuple.Create(a, text, more));
            console.Uninitialize(cid);
            m.Uninitialize(id);
        }
    }
}
