/*
 * Wraps a DispatcherTimer that calls the given handler on each interval until Stop.
 */
using System;
using System.Windows.Threading;

namespace EPDViewerLib
{
    public class WpfTimer
    {
        DispatcherTimer timer = new DispatcherTimer();
        /// <summary>
        /// Converts milliseconds to ticks, so 250 gives a 250 ms interval.
        /// </summary>
        public WpfTimer(int milliseconds, EventHandler tick, bool isEnabled, bool start) :
            this(new TimeSpan(milliseconds * TimeSpan.TicksPerMillisecond), tick, isEnabled, start)
        {
        }

        public WpfTimer(TimeSpan interval, EventHandler tick, bool isEnabled, bool start)
        {
            timer.Interval = interval;
            timer.Tick += tick;
            // Setting IsEnabled to true already starts the timer, so start matters only when
            // isEnabled is false.
            timer.IsEnabled = isEnabled;

            if (start)
                timer.Start();
        }

        public void Start()
        {
            timer.Start();
        }

        public void Stop()
        {
            timer.Stop();
        }
    }
}
