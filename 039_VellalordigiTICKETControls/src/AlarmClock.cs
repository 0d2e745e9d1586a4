using System;
using System.Threading;

namespace Vellalor.digiTICKET.Controls
{
    /// <summary>
    /// Raises its handler once, when the given time has passed after <see cref="Start"/>.
    /// </summary>
    internal sealed class AlarmClock : IDisposable
    {
        private readonly EventHandler _Handler;
        private readonly TimeSpan _DueTime;
        private Timer _Timer;

        public AlarmClock(EventHandler handler, TimeSpan dueTime)
        {
            if (handler == null)
                throw new ArgumentNullException("handler");
            _Handler = handler;
            _DueTime = dueTime;
        }

        /// <summary>
        /// Calling Start again restarts the countdown from now and drops the earlier timer.
        /// </summary>
        public void Start()
        {
            Stop();
            // An infinite period makes the timer fire once. The handler runs on a thread-pool
            // thread.
            _Timer = new Timer(x => _Handler(this, EventArgs.Empty), null, _DueTime, Timeout.InfiniteTimeSpan);
        }

        public void Stop()
        {
            // The exchange makes concurrent stops dispose the timer only once.
            var timer = Interlocked.Exchange(ref _Timer, null);
            if (timer != null)
                timer.Dispose();
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
