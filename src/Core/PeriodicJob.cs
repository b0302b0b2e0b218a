using System;
using System.Threading;

namespace Torrozo.Core.Util
{
    /// <summary>
    /// Calls work every interval on a thread of its own until Stop, or until work returns false.
    /// Start on a running job does nothing; Start after Stop runs it again.
    /// </summary>
    public class PeriodicJob
    {
        private readonly int milliseconds;
        private readonly Func<bool> work;
        private readonly string name;
        private readonly bool background;
        private readonly object sync = new object();
        private CancellationTokenSource running;

        public PeriodicJob(int milliseconds, Func<bool> work, string name, bool startNow, bool background)
        {
            this.milliseconds = milliseconds;
            this.work = work;
            this.name = name;
            this.background = background;
            if (startNow)
                Start();
        }

        public void Start()
        {
            lock (sync)
            {
                if (running != null)
                    return;
                var run = running = new CancellationTokenSource();
                new Thread(() => Loop(run)) { Name = name, IsBackground = background }.Start();
            }
        }

        public void Stop()
        {
            lock (sync)
            {
                running?.Cancel();
                running = null;
            }
        }

        private void Loop(CancellationTokenSource run)
        {
            while (!run.IsCancellationRequested && work())
                run.Token.WaitHandle.WaitOne(milliseconds);

            lock (sync)
            {
                if (running == run)
                    running = null;
            }
        }
    }
}
