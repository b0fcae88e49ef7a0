using System;
using System.Threading;
using Privevex.Noah.ClientCore;
using Xunit;

namespace NoahClientCore.Tests
{
    public class LockTests
    {
        private static Exception OnOtherThread(System.Action a)
        {
            Exception e = null;
            var t = new Thread(() => { try { a(); } catch (Exception x) { e = x; } });
            t.Start();
            t.Join();
            return e;
        }

        [Fact]
        public void HandlesAreIssuedOrForcedAndExitOfALockNotHeldIsIgnored()
        {
            var l = new Lock("Test", LockRecursionPolicy.SupportsRecursion);
            int h1, h2, h3;
            l.EnterReadLock(1, "T", out h1);
            l.EnterReadLock(1, "T", out h2);
            Assert.NotEqual(h1, h2);
            l.ExitReadLock(1, "T", h2 + 100);
            Assert.Equal(2, l.RecursiveReadCount);
            l.ExitReadLock(1, "T", h2);
            l.ExitReadLock(1, "T", h1);
            l.ExitReadLock(1, "T", h1);
            Assert.Equal(0, l.RecursiveReadCount);

            l.EnterWriteLock(1, "T", out h3, 42);
            Assert.Equal(42, h3);
            OnOtherThread(() => l.ExitWriteLock(2, "T", h3));
            Assert.True(l.IsWriteLockHeld);
            l.ExitWriteLock(1, "T", h3);
            Assert.False(l.IsWriteLockHeld);
        }

        [Fact]
        public void EnteringTimesOutWhileAnotherThreadHoldsTheLock()
        {
            var l = new Lock("Test");
            int h, r = 0;
            l.EnterWriteLock(1, "T", out h);
            Assert.IsType<TimeoutException>(OnOtherThread(() => l.EnterReadLock(2, "T", out r, -1, 100)));
            l.ExitWriteLock(1, "T", h);
            Assert.Null(OnOtherThread(() => { l.EnterUpgradeableReadLock(2, "T", out r, -1, 100); l.ExitUpgradeableReadLock(2, "T", r); }));
            Assert.False(l.IsUpgradeableReadLockHeld);
        }
    }
}
