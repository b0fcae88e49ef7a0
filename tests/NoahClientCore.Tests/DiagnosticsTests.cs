using log4net;
using log4net.Appender;
using log4net.Repository.Hierarchy;
using Privevex.Noah.ClientCore;
using Privevex.Noah.ClientIF;
using Xunit;

namespace NoahClientCore.Tests
{
    [Collection("Noah")]
    public class DiagnosticsTests
    {
        private readonly NoahFixture f;

        public DiagnosticsTests(NoahFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public void NetTestEchoesAndThresholdAndCallContextAreReadBack()
        {
            int id;
            INoahClient m = f.Module(out id);
            byte[] data = { 1, 2, 3, 4, 5 };
            Assert.Equal(data, m.NetTest(id, data));
            int old = m.GetNetPerfThreshold(id);
            m.SetNetPerfThreshold(id, 250);
            Assert.Equal(250, m.GetNetPerfThreshold(id));
            m.SetNetPerfThreshold(id, old);
            m.SetNoahCallContext(id, "context " + id);
            Assert.Equal("context " + id, m.NoahCallContext(id));
            m.SetNoahCallContext(id, null);
            m.Uninitialize(id);
        }

        [Fact]
        public void LogCollectedLockDataWritesTheHeldLocks()
        {
            var memory = new MemoryAppender();
            var h = (Hierarchy)LogManager.GetRepository();
            bool configured = h.Configured;
            h.Root.AddAppender(memory);
            h.Configured = true;
            int id, handle;
            INoahClient m = f.Module(out id);
            Lock.dl.EnterReadLock(id, "LockLogTest", out handle);
            try
            {
                m.LogCollectedLockData(id, true);
            }
            finally
            {
                Lock.dl.ExitReadLock(id, "LockLogTest", handle);
                h.Root.RemoveAppender(memory);
                h.Configured = configured;
                m.Uninitialize(id);
            }
            Assert.Contains(memory.GetEvents(), e => e.RenderedMessage.Contains("HaveReadLock") && e.RenderedMessage.Contains("LockLogTest"));
        }
    }
}
