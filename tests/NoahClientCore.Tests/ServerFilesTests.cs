using System;
using System.IO;
using System.Linq;
using System.Threading;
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
            m.Uninitialize(id);
        }

        [Fact]
        public void RegisteredExtensionIsLoadedAndSettingsAreBackedUpAtTheNextStart()
        {
            int id;
            INoahClient m = f.Module(out id);
            string backups = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "NOAH", "Server", "Backup");
            if (Directory.Exists(backups))
                foreach (string b in Directory.GetFiles(backups, "ClientSettings*"))
                    File.Delete(b);
            File.Delete(TestExtension.LogFile);
            m.RegisterNoahClientExtensionDLL(id, new Uri(typeof(TestExtension).Assembly.CodeBase).LocalPath);
            m.Uninitialize(id);
            try
            {
                f.Restart();
            }
            finally
            {
                f.Client.RegisterNoahClientExtensionDLL(f.InstanceID, null);
            }
            Assert.Equal(new[] { "Start Noah_NCCA" }, File.ReadAllLines(TestExtension.LogFile));
            Assert.True(SpinWait.SpinUntil(() => Directory.Exists(backups) && Directory.GetFiles(backups, "ClientSettings*").Length > 0, 10000));
        }
    }
}
