/*
 * Tracks named background tasks so the application knows when it is busy, shows a wait cursor
 * while work runs, and reports tasks that stay busy too long. Register and Unregister add and
 * remove names in a shared list under a lock; a change in the busy flag raises IsBusyChanged,
 * refreshes the cursor and timeout timer through UpdateBusyState, and then runs queued actions on
 * a background thread. Activity notifiers, disposable handlers from CreateHandler and direct calls
 * all feed the same list. Pause/Resume and Show/Hide gate the cursor and timer without touching
 * the list.
 */
namespace Vellalor.digiTICKET.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Windows.Forms;

    using Vellalor.digiTICKET.Configuration;
    using Vellalor.digiTICKET.Utilities;
    using Vellalor.digiTICKET.Utilities.Events;
    using Vellalor.digiTICKET.Utilities.Threading;

    public static class BusyManager
    {
        /// <summary>
        /// Holds one entry per Register call, so a name registered twice needs two Unregister
        /// calls; Remove drops only the first match.
        /// </summary>
        private static List<string> _RunningTasks = new List<string>();
        private static object _RunningTasksLock = new object();
        /// <summary>
        /// MaxValue means no interval has been read from configuration yet.
        /// </summary>
        private static TimeSpan _TimeoutInterval = TimeSpan.MaxValue;
        /// <summary>
        /// One-shot timer created stopped; its period is always Infinite, so it fires once per
        /// Change call.
        /// </summary>
        private static readonly System.Threading.Timer _TimeoutTimer = new System.Threading.Timer(OnTimeout, null, Timeout.Infinite, Timeout.Infinite);
        private static object _InvokeWhenNotBusyCollectionLock = new object();
        private static List<Action> _InvokeWhenNotBusyCollection = new List<Action>();

        private static EventHandler ev;

        public static event EventHandler IsBusyChanged
        {
            // Lock-free subscription: it retries the combine until no other thread has swapped the
            // delegate between the read and the CompareExchange.
            add
            {
                EventHandler efInitial, efNew, efCurrent;
                efCurrent = ev;
                do
                {
                    efInitial = efCurrent;
                    efNew = (EventHandler)Delegate.Combine(efInitial, value);
                    efCurrent = Interlocked.CompareExchange(ref ev, efNew, efInitial);
                } while ((object)efCurrent != (object)efInitial);
            }
            // Same retry loop as add, using Delegate.Remove instead of Combine.
            remove
            {
                EventHandler efInitial, efNew, efCurrent;
                efCurrent = ev;
                do
                {
                    efInitial = efCurrent;
                    efNew = (EventHandler)Delegate.Remove(efInitial, value);
                    efCurrent = Interlocked.CompareExchange(ref ev, efNew, efInitial);
                } while ((object)efCurrent != (object)efInitial);
            }
        }

        private static bool _IsBusy;
        public static bool IsBusy
        {
            get { return _IsBusy; }
        }

        /// <summary>
        /// Counts nested Pause calls; the cursor and timer are suppressed while it is above zero.
        /// </summary>
        private static int _PauseCount;

        /// <summary>
        /// Set by Show and Hide; only gates the wait cursor, not the timeout timer.
        /// </summary>
        private static bool _IsShown;

        private static bool _WaitCursorVisible;
        /// <summary>
        /// The setter reacts only to real changes, so the cursor is marshalled to the UI thread
        /// once per transition.
        /// </summary>
        private static bool WaitCursorVisible
        {
            get { return _WaitCursorVisible; }
            set
            {
                if (_WaitCursorVisible != value)
                {
                    _WaitCursorVisible = value;
                    OnWaitCursorVisibleChanged(value);
                }
            }
        }

        private static bool _TimeoutTimerRunning;
        /// <summary>
        /// The setter starts or stops the timer only when the value actually flips.
        /// </summary>
        private static bool TimeoutTimerRunning
        {
            get { return _TimeoutTimerRunning; }
            set
            {
                if (_TimeoutTimerRunning != value)
                {
                    _TimeoutTimerRunning = value;
                    OnTimoutTimerRunningChanged(value);
                }
            }
        }

        /// <summary>
        /// A non-Idle status registers the notifier's Name and Idle unregisters it; activity detail
        /// changes restart the timeout countdown.
        /// </summary>
        public static void AddStatusNotifier(IActivityStatusNotifier value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            value.StatusChanged += OnStatusNotifierStatusChanged;
            value.ActivityDetailChanged += OnStatusNotifierActivityDetailChanged;
        }

        public static void RemoveStatusNotifier(IActivityStatusNotifier value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            value.StatusChanged -= OnStatusNotifierStatusChanged;
            value.ActivityDetailChanged -= OnStatusNotifierActivityDetailChanged;
        }

        private static void OnStatusNotifierStatusChanged(object sender, ValueChangedEventArgs<ActivityStatus> e)
        {
            AddRemove(((IActivityStatusNotifier)sender).Name, e.Value != ActivityStatus.Idle);
        }

        private static void OnStatusNotifierActivityDetailChanged(object sender, ActivityDetailChangedEventArgs e)
        {
            Nudge(((IActivityStatusNotifier)sender).Name);
        }

        public static void Show()
        {
            if (!_IsShown)
            {
                _IsShown = true;
                UpdateBusyState();
            }
        }

        public static void Hide()
        {
            if (_IsShown)
            {
                _IsShown = false;
                UpdateBusyState();
            }
        }

        /// <summary>
        /// Runs the action at once when not busy; otherwise queues it for the background thread to
        /// run after the next change to not busy. The second busy check inside the lock keeps an
        /// action from being queued just after the queue was drained.
        /// </summary>
        public static void InvokeWhenNotBusy(Action action)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            bool invokeImmediately = true;
            if (_IsBusy)
            {
                lock (_InvokeWhenNotBusyCollectionLock)
                {
                    if (_IsBusy)
                    {
                        invokeImmediately = false;
                        _InvokeWhenNotBusyCollection.Add(action);
                    }
                }
            }

            if (invokeImmediately)
            {
                action();
            }
        }

        /// <summary>
        /// Caches the configured interval only once configuration is loaded; before that it returns
        /// five minutes each call without caching, so a later call can still pick up the configured
        /// value. For example, TimeoutAfterSec of 30 gives 30 seconds and GetTimeout returns 30000.
        /// </summary>
        private static TimeSpan GetTimeoutInterval()
        {
            TimeSpan interval = _TimeoutInterval;
            if (_TimeoutInterval == TimeSpan.MaxValue)
            {
                if (Configuration.IsLoaded)
                {
                    interval = _TimeoutInterval = TimeSpan.FromSeconds(Configuration.Current.ClientShared.Utilities.BusyManager.TimeoutAfterSec);
                }
                else
                {
                    interval = TimeSpan.FromMinutes(5);
                }
            }

            return interval;
        }

        private static int GetTimeout()
        {
            return (int)GetTimeoutInterval().TotalMilliseconds;
        }

        public static void AddRemove(string process, bool value)
        {
            if (value)
            {
                Register(process);
            }
            else
            {
                Unregister(process);
            }
        }

        public static void Register(string process)
        {
            DebugX.WriteLine(string.Format("Register {0}", process));
            // The change notification is raised only on a real transition, so repeated Register
            // calls notify once.
            bool changed;
            lock (_RunningTasksLock)
            {
                _RunningTasks.Add(process);
                changed = !_IsBusy;
                _IsBusy = true;
            }
            if (changed)
            {
                OnIsBusyChanged();
            }
        }

        /// <summary>
        /// Busy becomes false only when the list is empty, so one of several overlapping tasks
        /// finishing leaves the manager busy.
        /// </summary>
        public static void Unregister(string process)
        {
            DebugX.WriteLine(string.Format("Unregister {0}", process));
            bool isBusy;
            bool changed;
            lock (_RunningTasksLock)
            {
                _RunningTasks.Remove(process);
                isBusy = _RunningTasks.Count > 0;
                changed = _IsBusy != isBusy;
                _IsBusy = isBusy;
            }

            if (changed)
            {
                OnIsBusyChanged();
            }
        }

        /// <summary>
        /// Restarts the one-shot countdown from the full interval, so the timeout fires only after
        /// that long with no nudge; does nothing while not busy, paused or closing.
        /// </summary>
        public static void Nudge(string process)
        {
            if (GetShouldBeBusy())
            {
                _TimeoutTimer.Change(GetTimeout(), Timeout.Infinite);
            }
        }

        /// <summary>
        /// Only the first of nested Pause calls updates state, since later ones change nothing
        /// visible.
        /// </summary>
        public static void Pause()
        {
            bool isTransition = _PauseCount == 0;
            ++_PauseCount;
            if (isTransition)
            {
                UpdateBusyState();
            }
        }

        /// <summary>
        /// Throws when called more often than Pause; only the call that brings the count back to
        /// zero refreshes the state.
        /// </summary>
        public static void Resume()
        {
            --_PauseCount;
            if (_PauseCount < 0)
            {
                throw new InvalidOperationException("Unable to resume BusyManager");
            }
            else if (_PauseCount == 0)
            {
                UpdateBusyState();
            }
        }

        /// <summary>
        /// The event is raised with a null sender; queued actions are handed to a background thread
        /// so they do not run inside the caller's Register or Unregister.
        /// </summary>
        private static void OnIsBusyChanged()
        {
            if (ev != null)
            {
                ev(null, EventArgs.Empty);
            }

            UpdateBusyState();

            BackgroundThread.Invoke(OnIsBusyChangedThread);
        }

        private static void OnIsBusyChangedThread()
        {
            // Re-checks the flag on the background thread; if work was registered again in the
            // meantime, the queued actions stay queued for the next change to not busy.
            if (!_IsBusy)
            {
                Action[] items;
                lock (_InvokeWhenNotBusyCollectionLock)
                {
                    items = _InvokeWhenNotBusyCollection.ToArray();
                    _InvokeWhenNotBusyCollection.Clear();
                }

                foreach (Action item in items)
                {
                    item();
                }
            }
        }

        /// <summary>
        /// The timeout timer runs whenever busy and not paused, even while hidden; the cursor
        /// additionally needs Show.
        /// </summary>
        private static void UpdateBusyState()
        {
            bool shouldBeBusy = GetShouldBeBusy();
            WaitCursorVisible = shouldBeBusy && _IsShown;
            TimeoutTimerRunning = shouldBeBusy && _PauseCount == 0;
        }

        private static void OnWaitCursorVisibleChanged(bool value)
        {
            UiThread.Invoke<bool>(OnWaitCursorVisibleChangedUiThread, value);
        }

        private static void OnWaitCursorVisibleChangedUiThread(bool value)
        {
            DebugX.WriteLine("OnWaitCursorVisibleChanged " + value);
            // Cursor.Current is set on the UI thread; showing the wait cursor also pumps pending
            // messages so the change takes effect before work continues.
            Cursor.Current = value ? Cursors.WaitCursor : Cursors.Default;
            if (value)
            {
                Application.DoEvents();
            }
        }

        private static void OnTimoutTimerRunningChanged(bool value)
        {
            _TimeoutTimer.Change(value ? GetTimeout() : Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        /// Reports the names of the tasks still registered as an inner exception, one per line,
        /// only if the manager is still busy when the timer fires.
        /// </summary>
        private static void OnTimeout(object state)
        {
            try
            {
                if (GetShouldBeBusy())
                {
                    string[] tasks;
                    lock (_RunningTasksLock)
                    {
                        tasks = _RunningTasks.ToArray();
                    }
                    ExceptionHandler.Handle(new TimeoutException("BusyTimeout", new TimeoutException(string.Join("\r\n", tasks))));
                }
            }
            catch (Exception ex)
            {
                // Any failure while reporting is logged with Ignore importance and then rethrown
                // on the timer thread.
                ExceptionHandler.Handle(ex, ErrorImportance.Ignore);
                throw;
            }
        }

        public static IDisposable CreateHandler(string process)
        {
            return new BusyManagerTask(process);
        }

        /// <summary>
        /// Registers its name on construction and unregisters it on dispose, so a using block keeps
        /// the manager busy for its duration; an empty or null name throws.
        /// </summary>
        private class BusyManagerTask : Disposable
        {
            private readonly string _Name;
            public BusyManagerTask(string name)
            {
                if (string.IsNullOrEmpty(name))
                {
                    throw new ArgumentNullException("name");
                }

                _Name = name;

                Register(_Name);
            }

            protected override void Dispose(bool disposing)
            {
                Unregister(_Name);
            }

        }

        /// <summary>
        /// Application closing or a pause overrides the busy flag, so neither the cursor nor the
        /// timeout runs then.
        /// </summary>
        private static bool GetShouldBeBusy()
        {
            return !AppConfig.IsApplicationClosing && _IsBusy && _PauseCount == 0;
        }
    }
}
