/*
 * Runs many callback timers on one background thread. Each timer is a TimerInstanceInfo registered
 * in _TimerInstances by Guid. Timers with a positive deadline also sit in _Active, earliest first.
 * WaitingLoop sleeps until that first deadline, and OnWaitCallback fires due timers outside the
 * lock and reinserts the repeating ones. Change moves a timer in or out of _Active and wakes or
 * starts the thread when the first deadline moves; all shared state is guarded by _SyncRoot.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace Vellalor.digiTICKET.Utilities.Threading
{
    internal class SharedTimer : Disposable
    {
        /// <summary>
        /// Timeout holds either the absolute UtcNow tick count of the next firing or one of the
        /// negative markers, and ordering compares Timeout alone.
        /// </summary>
        private class TimerInstanceInfo : IComparable<TimerInstanceInfo>
        {
            public Guid         Id;
            public Int64        Timeout;
            public Int64        Period;
            public WaitCallback Callback;
            public Object       State;
            public Boolean      Invoking;

            private Int64 _PostInvokeTimeout;

            public Int32 CompareTo(TimerInstanceInfo other)
            {
                return other == null ? -1 : Timeout.CompareTo(other.Timeout);
            }

            /// <summary>
            /// Runs under the lock before the callback. The invoking marker lets OnInvokeCallback
            /// detect a Change made during the run. The next deadline is fixed now, from the start
            /// time: with a 10 s Period it becomes start plus 10 s, and a Period of zero or less
            /// leaves the timer inactive afterwards.
            /// </summary>
            public void OnInvokeCallbackPrepare()
            {
                Invoking = true;
                if (Timeout != SharedTimer.DISPOSING_TIMEOUT)
                {
                    Timeout = SharedTimer.INVOKING_TIMEOUT;

                    _PostInvokeTimeout = Period <= 0 ? SharedTimer.INACTIVE : DateTime.UtcNow.Ticks + Period;
                }
            }

            /// <summary>
            /// Runs outside the lock, and the callback is skipped if the timer was disposed after
            /// preparation. If Timeout still holds the invoking marker, nothing changed it
            /// meanwhile and the precomputed deadline applies; otherwise the value written by
            /// Change is kept.
            /// </summary>
            public void OnInvokeCallback()
            {
                if (Timeout != SharedTimer.DISPOSING_TIMEOUT)
                {
                    Callback(State);
                }

                if (Timeout == SharedTimer.INVOKING_TIMEOUT)
                {
                    Timeout = _PostInvokeTimeout;
                }

                _PostInvokeTimeout = 0;
                Invoking = false;
            }
        }

        // ReSharper disable InconsistentNaming
        private const Int64 INACTIVE          = -2;
        /// <summary>
        /// All markers are at or below zero, so none counts as a deadline, and only positive
        /// Timeouts enter _Active.
        /// </summary>
        private const Int64 INVOKING_TIMEOUT  = -3;
        private const Int64 DISPOSING_TIMEOUT = -1;
        // ReSharper restore InconsistentNaming

        public static readonly SharedTimer Default = new SharedTimer();
        /// <summary>
        /// The thread never waits less than this, and a timer due within this window of a wake-up
        /// fires in that pass.
        /// </summary>
        private static readonly Int64 _FudgeFactorTicks = TimeSpan.FromMilliseconds(100).Ticks;

        private readonly List<TimerInstanceInfo>   _Active = new List<TimerInstanceInfo>();
        private readonly IDictionary<Guid, TimerInstanceInfo> _TimerInstances = new Dictionary<Guid, TimerInstanceInfo>();
        private readonly Object                    _SyncRoot = new Object();

        private AutoResetEvent _WaitEvent = new AutoResetEvent(false);

        private Thread _WaitingThread;

        private Int64 Timeout
        {
            get
            {
                lock (_SyncRoot)
                {
                    // Since _Active holds only positive deadlines, a positive result means at
                    // least one timer is waiting.
                    return _Active.Count == 0 ? INACTIVE : _Active[0].Timeout;
                }
            }
        }

        private SharedTimer() {}

        private void WaitingLoop()
        {
            try
            {
                while(Timeout > 0)
                {
                    // The wait lasts until the earliest deadline, or at least 100 ms. A signalled
                    // event means the schedule changed, so the loop just recomputes the wait,
                    // while a timed-out wait fires due timers. The loop ends once no timer is
                    // active.
                    var ts = TimeSpan.FromTicks(Math.Max(Timeout - DateTime.UtcNow.Ticks, _FudgeFactorTicks));
                    var shutdown = _WaitEvent.WaitOne((int)ts.TotalMilliseconds);

                    if (!shutdown)
                    {
                        OnWaitCallback();
                    }
                }
            }
            catch (ThreadAbortException) {}
            catch (Exception exception)
            {
                // An exception from a callback ends the loop here, and the finally block may then
                // start a fresh thread.
                ExceptionHandler.Handle(exception);
            }
            finally
            {
                // Clearing the field lets the next schedule change start a fresh thread. A timer
                // scheduled while this thread was leaving starts a fresh thread here.
                lock (_SyncRoot)
                {
                    _WaitingThread = null;
                    OnTimeoutChangedLocked(Timeout);
                }
            }
        }

        private void OnWaitCallback()
        {
            var callbacking = new List<TimerInstanceInfo>();

            lock (_SyncRoot)
            {
                // Applying the 100 ms margin at time T, a timer due at T + 50 ms fires in this
                // pass and one due at T + 150 ms waits. Because _Active is ordered, the scan stops
                // at the first timer not yet due.
                var now   = (DateTime.UtcNow.Ticks + _FudgeFactorTicks);
                var count = _Active.Count;

                for (var i = 0; i < count; i++)
                {
                    var timerInstance = _Active[i];
                    if (timerInstance.Timeout >= now)
                    {
                        break;
                    }

                    _Active.RemoveAt(i);
                    // Stepping i and count back keeps the scan on the element that shifted into
                    // slot i.
                    i--;
                    count--;

                    callbacking.Add(timerInstance);

                    timerInstance.OnInvokeCallbackPrepare();
                }
            }

            // Callbacks run without _SyncRoot, so a slow callback does not block Add, Change or
            // Remove on other threads.
            foreach (var timerInstance in callbacking)
            {
                timerInstance.OnInvokeCallback();
            }

            lock (_SyncRoot)
            {
                foreach (var timerInstance in callbacking)
                {
                    // Only timers left with a positive Timeout return: repeating ones, or ones
                    // rescheduled during the callback. One-shot timers stay registered but
                    // inactive until Change.
                    if (timerInstance.Timeout > 0)
                    {
                        _Active.BinaryInsert(timerInstance, true);
                    }
                }
            }
        }

        public Guid Add(WaitCallback callback, Object state, TimeSpan dueTime, TimeSpan period)
        {
            var timerInstance = new TimerInstanceInfo { Id = Guid.NewGuid(), Callback = callback, State = state, Timeout = INACTIVE, Period = INACTIVE };
            lock (_SyncRoot) _TimerInstances.Add(timerInstance.Id, timerInstance);

            Change(timerInstance, dueTime, period);

            return timerInstance.Id;
        }

        public void Stop(Guid instanceId)
        {
            TimerInstanceInfo timerInstance;
            if (!TryGetTimer(instanceId, out timerInstance))
            {
                throw new KeyNotFoundException("Timer not found");
            }

            // The timer stays registered and only leaves _Active, so Change can start it again.
            Change(timerInstance, INACTIVE, INACTIVE);
        }

        public void Change(Guid instanceId, TimeSpan dueTime, TimeSpan period)
        {
            TimerInstanceInfo timerInstance;
            if (!TryGetTimer(instanceId, out timerInstance))
            {
                throw new KeyNotFoundException("Timer not found");
            }

            Change(timerInstance, dueTime, period);
        }

        private Boolean TryGetTimer(Guid instanceId, out TimerInstanceInfo timerInstance)
        {
            lock (_SyncRoot)
            {
                return _TimerInstances.TryGetValue(instanceId, out timerInstance);
            }
        }

        private void Change(TimerInstanceInfo timerInstance, TimeSpan dueTime, TimeSpan period)
        {
            var timeout = DateTime.UtcNow;
            timeout = timeout.Add(dueTime);
            // dueTime becomes an absolute tick count from now, and periods below INACTIVE are
            // raised to it. For example, a dueTime of 5 s with a period of 0 fires once, about
            // five seconds on.
            var timerTimeout = Math.Max(timeout.Ticks, INACTIVE);
            var timerPeriod  = Math.Max(period.Ticks, INACTIVE);

            Change(timerInstance, timerTimeout, timerPeriod);
        }

        private void Change(TimerInstanceInfo timerInstance, Int64 timeout, Int64 period)
        {
            if (timeout > 0)
            {
                lock (_SyncRoot)
                {
                    var originalTimerTimeout = Timeout;
                    // Removing first keeps a timer from appearing twice. A timer inside its
                    // callback is not reinserted here; OnWaitCallback puts it back afterwards
                    // because its Timeout is now positive. The thread is woken only if the
                    // earliest deadline moved by more than 100 ms.
                    _Active.Remove(timerInstance);
                    timerInstance.Timeout = timeout;
                    timerInstance.Period = period;
                    if (!timerInstance.Invoking) _Active.BinaryInsert(timerInstance, true);
                    var changedTimerTimeout = Timeout;
                    if (Math.Abs(changedTimerTimeout - originalTimerTimeout) > _FudgeFactorTicks)
                    {
                        OnTimeoutChangedLocked(changedTimerTimeout);
                    }
                }
            }
            else
            {
                // Disable or Disposing
                lock (_SyncRoot)
                {
                    var originalTimerTimeout = Timeout;
                    // A Timeout at or below zero only takes the timer out of _Active. If it was
                    // the last active timer, Timeout drops to INACTIVE and the wake-up lets
                    // WaitingLoop exit.
                    _Active.Remove(timerInstance);
                    timerInstance.Timeout = timeout;
                    timerInstance.Period = period;
                    var changedTimerTimeout = Timeout;
                    if (Math.Abs(changedTimerTimeout - originalTimerTimeout) > _FudgeFactorTicks)
                    {
                        OnTimeoutChangedLocked(changedTimerTimeout);
                    }
                }
            }
        }

        private void OnTimeoutChangedLocked(Int64 value)
        {
            // The caller holds _SyncRoot. A thread is started only for a positive deadline, and an
            // existing thread is woken to recompute its wait.
            if (_WaitingThread == null)
            {
                if (value > 0)
                {
                    _WaitingThread = new Thread(WaitingLoop) { IsBackground = true, Name = "SharedTimerThread" };
                    _WaitingThread.Start();
                }
            }
            else
            {
                _WaitEvent.Set();
            }
        }

        public Boolean Remove(Guid instanceId)
        {
            TimerInstanceInfo timerInstance;
            lock (_SyncRoot)
            {
                if (_TimerInstances.TryGetValue(instanceId, out timerInstance))
                {
                    _TimerInstances.Remove(timerInstance.Id);

                    // Marking the timer as disposing lets a running callback finish but keeps it
                    // from being rescheduled. The nested lock in Change is allowed because Monitor
                    // locks are reentrant.
                    Dispose(timerInstance);
                }
                else
                {
                    timerInstance = null;
                }
            }

            return (timerInstance != null);
        }

        private void Dispose(TimerInstanceInfo timerInstance)
        {
            Change(timerInstance, DISPOSING_TIMEOUT, INACTIVE);
        }

        [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "<Pending>")]
        protected override void Dispose(Boolean disposing)
        {
            lock (_SyncRoot)
            {
                foreach(var timerInstance in _TimerInstances.Values)
                {
                    Dispose(timerInstance);
                }
            }

            if (_WaitEvent != null)
            {
                _WaitEvent.Dispose();
            }
        }
    }
}
