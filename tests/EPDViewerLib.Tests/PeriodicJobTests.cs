/*
 * Drives PeriodicJob through start, stop and restart with a 10 ms callback that records its thread
 * id and counts calls, sleeping to let the loop run.
 */
using System.Collections.Concurrent;
using System.Threading;
using Torrozo.Core.Util;
using Xunit;

namespace EPDViewerLib.Tests
{
    public class PeriodicJobTests
    {
        [Fact]
        public void StartRunsOneLoopUntilStopAndAgainAfterIt()
        {
            var threads = new ConcurrentDictionary<int, int>();
            var calls = 0;
            var job = new PeriodicJob(10, () =>
            {
                threads[Thread.CurrentThread.ManagedThreadId] = 0;
                Interlocked.Increment(ref calls);
                return true;
            }, "test", false, true);

            job.Start();
            // A second Start on a running job must not launch another loop; the single thread id
            // checked below confirms it.
            job.Start();
            Thread.Sleep(200);
            job.Stop();
            Thread.Sleep(50);
            Assert.Single(threads);

            // The call count must not grow after Stop, and a restart must make it grow again.
            var stopped = calls;
            Thread.Sleep(100);
            Assert.Equal(stopped, calls);

            job.Start();
            Thread.Sleep(100);
            job.Stop();
            Assert.True(calls > stopped);
        }
    }
}
