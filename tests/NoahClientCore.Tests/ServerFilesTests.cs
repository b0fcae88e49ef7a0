using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Privevex.Noah.ClientCore;
using Privevex.Noah.ClientIF;
using Privevex.Noah.NoahAPI;
using Xunit;

namespace NoahClientCore.Tests
{
    public class TestExtension : MarshalByRefObject, INoahExtension
    {
        public static readonly string LogFile = Path.Combine(Path.GetTempPath(), "NoahClientCore.TestExtension.log");

        public void Start()
        {
            File.AppendAllText(LogFile, "Start " + AppDomain.CurrentDomain.FriendlyName + "\n");
        }

        public void Stop(bool ServiceShutDown)
        {
            File.AppendAllText(LogFile, "Stop " + AppDomain.CurrentDomain.FriendlyName + "\n");
        }
    }

    [Collection("Noah")]
    public class ServerFilesTests
    {
        private readonly NoahFixture f;

        public ServerFilesTests(NoahFixture fixture)
        {
            f = fixture;
        }

        private class ProgressLog : MarshalByRefObject, IFileTransferProgress
        {
            public int Calls;
            public long Done, Total;

            public void Progress(int InstanceID, long BytesTransferred, long TotalBytes)
            {
                Calls++;
                Done = BytesTransferred;
                Total = TotalBytes;
            }
        }

        [Fact]
        public void FilePutOnTheServerComesBackWholeInTheWriteModeAsked()
        {
            int id;
            INoahClient m = f.Module(out id);
            string name = "tests/" + Guid.NewGuid().ToString("N"), local = Path.GetTempFileName();
            byte[] data = new byte[150000];
            new Random().NextBytes(data);
            File.WriteAllBytes(local, data);
            var progress = new ProgressLog();
            Global.g_Root.PutServerFile(f.InstanceID, local, name + ".bin", FileMode.Create, progress);
            Assert.Equal(3, progress.Calls);
            Global.g_Root.FileCopy(f.InstanceID, name + ".bin", name + ".copy");
            Global.g_Root.FileMove(f.InstanceID, name + ".copy", name + ".moved");
            File.WriteAllBytes(local, new byte[] { 7 });
            m.GetServerFile(id, name + ".moved", local, FileMode.Append, progress);
            Assert.Equal(new byte[] { 7 }.Concat(data), File.ReadAllBytes(local));
            Assert.Equal(6, progress.Calls);
            Assert.Equal(data.Length, progress.Done);
            Assert.Equal(data.Length, progress.Total);

            Global.g_Root.FileDelete(f.InstanceID, name + ".bin");
            Global.g_Root.FileDelete(f.InstanceID, name + ".moved");
            Assert.ThrowsAny<Exception>(() => m.GetServerFile(id, name + ".copy", local, FileMode.Create, null));
            Assert.ThrowsAny<Exception>(() => m.GetServerFile(id, name + ".bin", local, FileMode.Create, null));
            Assert.Equal(data.Length + 1, new FileInfo(local).Length);
            File.Delete(local);
            Assert.Equal(Path.Combine(PRIVEVEX.Noah.CommonUtil.Util.GetNoah4InstallationPath(), "NetworkTool.exe"), m.GetPathToNetworkTool(id));
            m.Uninitialize(id);
        }

        [Fact]
        public void RegisteredExtensionIsLoadedInItsOwnDomainAndUnloadedAtStop()
        {
            int id;
            INoahClient m = f.Module(out id);
            MethodInfo stop = typeof(ClientApp).GetMethod("StopNoahExtension", BindingFlags.NonPublic | BindingFlags.Static);
            stop.Invoke(null, new object[] { false });
            File.Delete(TestExtension.LogFile);
            m.RegisterNoahClientExtensionDLL(id, new Uri(typeof(TestExtension).Assembly.CodeBase).LocalPath);
            try
            {
                Assert.True((bool)typeof(ClientApp).GetMethod("StartNoahExtension", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null));
                stop.Invoke(null, new object[] { false });
            }
            finally
            {
                m.RegisterNoahClientExtensionDLL(id, null);
                m.Uninitialize(id);
            }
            Assert.Equal(new[] { "Start Noah_NCCA", "Stop Noah_NCCA" }, File.ReadAllLines(TestExtension.LogFile));
        }
    }
}
