/*
 * Tracks which caller-supplied objects are registered as running work and reports an overall Idle
 * or Working status plus a text detail for each object. Register adds an entry to a lock-guarded
 * list, recomputes the status from the list count and raises events. Unregister removes the entry,
 * recomputes the status, announces "Finished" and stops the entry's stopwatch. Objects are matched
 * by reference, not by Equals. CreateRegisteration pairs Register with a disposable that calls
 * Unregister, so a using block brackets the work.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;


namespace Vellalor.digiTICKET.Utilities.Events
{
    public class ActivityStatusMonitor : IActivityStatusNotifier
    {
        #region Public Constructor
        /// <summary>
        /// An empty name is rejected as well as null, both with ArgumentNullException.
        /// </summary>
        public ActivityStatusMonitor(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            this.Name = name;
            _RunningProcesses = new List<ProcessActivityInfo>();
        }
        #endregion

        public string Name { get; private set; }

        public event EventHandler<ValueChangedEventArgs<ActivityStatus>> StatusChanged;
        public event EventHandler<ActivityDetailChangedEventArgs> ActivityDetailChanged;

        /// <summary>
        /// The setter raises StatusChanged only on a real change, so registering a second process
        /// while already Working raises no status event.
        /// </summary>
        public ActivityStatus Status
        {
            get { return _Status; }
            private set
            {
                if (_Status != value)
                {
                    _Status = value;
                    OnStatusChanged();
                }
            }
        }

        /// <summary>
        /// Returns null both for an unregistered process and for a registered one whose detail is
        /// null, so the result alone cannot tell these apart.
        /// </summary>
        public string GetActivityDetail(object process)
        {
            var processActivityInfo = this[process];
            return (processActivityInfo != null) ? processActivityInfo.ActivityDetail : null;
        }

        /// <summary>
        /// Throws for an unregistered process. ActivityDetailChanged is raised only when the new
        /// string differs from the stored one.
        /// </summary>
        public void SetActivityDetail(object process, string value)
        {
            var processActivityInfo = this[process];
            if (processActivityInfo == null)
            {
                throw new InvalidOperationException("Unable to locate process detail");
            }

            if (processActivityInfo.ActivityDetail != value)
            {
                processActivityInfo.ActivityDetail = value;
                OnActivityDetailChanged(processActivityInfo);
            }
        }

        /// <summary>
        /// Register runs before the Registration is built, so if it throws, no disposable is
        /// returned.
        /// </summary>
        public IDisposable CreateRegisteration(object process)
        {
            Register(process);
            return new Registration(process, Unregister);
        }
        /// <summary>
        /// There is no duplicate check. Registering the same object twice adds two entries, and
        /// since lookup finds the first match, one Unregister leaves the second entry and the
        /// status stays Working.
        /// </summary>
        public void Register(object process)
        {
            var processActivityInfo = new ProcessActivityInfo(process, "Starting");
            try
            {
                int runningProcessesCount;
                lock (_RunningProcessesLock)
                {
                    _RunningProcesses.Add(processActivityInfo);
                    runningProcessesCount = _RunningProcesses.Count;
                }
                // After the Add the count is at least 1, so this sets Working. The first
                // registration moves Idle to Working and raises StatusChanged.
                Status = (runningProcessesCount > 0) ? ActivityStatus.Working : ActivityStatus.Idle;

                OnActivityDetailChanged(processActivityInfo);
            }
            catch
            {
                // Reached if an event handler throws. The entry's stopwatch is stopped before the
                // exception is rethrown.
                processActivityInfo.Dispose();
                throw;
            }
        }

        /// <summary>
        /// An object with no entry is ignored.
        /// </summary>
        public void Unregister(object process)
        {
            var processActivityInfo = this[process];
            if (processActivityInfo != null)
            {
                int runningProcessesCount;
                lock (_RunningProcessesLock)
                {
                    _RunningProcesses.Remove(processActivityInfo);
                    runningProcessesCount = _RunningProcesses.Count;
                }
                Status = (runningProcessesCount > 0) ? ActivityStatus.Working : ActivityStatus.Idle;
                // The detail is assigned directly because the entry has already left the list,
                // where SetActivityDetail would fail to find it and throw.
                processActivityInfo.ActivityDetail = "Finished";
                OnActivityDetailChanged(processActivityInfo);
                processActivityInfo.Dispose();
            }
        }

        #region NotifyStatusChanged
        private void OnStatusChanged()
        {
            var h = StatusChanged;
            if (h != null)
            {
                // Events are raised on the calling thread after the lock is released, so handlers
                // do not run while the list is locked.
                h(this, new ValueChangedEventArgs<ActivityStatus>(Status));
            }
        }

        private void OnActivityDetailChanged(ProcessActivityInfo processActivityInfo)
        {
            var h = ActivityDetailChanged;
            if (h != null)
            {
                h(this, new ActivityDetailChangedEventArgs(processActivityInfo.Process, processActivityInfo.ActivityDetail));
            }
        }

        /// <summary>
        /// Runs a linear search under the lock using reference identity and returns null when
        /// nothing matches.
        /// </summary>
        private ProcessActivityInfo this[object process]
        {
            get
            {
                lock (_RunningProcessesLock)
                {
                    return _RunningProcesses.FirstOrDefault(x => object.ReferenceEquals(x.Process, process));
                }
            }
        }
        #endregion

        #region Private Implementation

        #region ProcessActivityInfo

        /// <summary>
        /// Holds one registration: the process object, its current detail, and a stopwatch started
        /// at construction that Dispose stops.
        /// </summary>
        private class ProcessActivityInfo : Disposable
        {
            #region Public Constructor
            public ProcessActivityInfo(object process, string activityDetail)
                : this(process)
            {
                this.ActivityDetail = activityDetail;
            }
            #endregion

            #region Disposable
            protected override void Dispose(bool disposing)
            {
                _RegisteredStopwatch.Stop();
            }
            #endregion

            public readonly Guid Id = Guid.NewGuid();
            public object Process { get; private set; }
            public string ActivityDetail { get; set; }
            #region Private Implementation
            private ProcessActivityInfo(object process)
            {
                this.Process = process;
                _RegisteredStopwatch = new Stopwatch();
                _RegisteredStopwatch.Start();
            }

            private Stopwatch _RegisteredStopwatch;
            #endregion
        }
        #endregion

        #region Registration

        /// <summary>
        /// Keeps the registered object so that disposing calls the callback with that same
        /// reference.
        /// </summary>
        private class Registration : Disposable
        {
            public Registration(object process, Action<object> unregisterCallback)
            {
                if (unregisterCallback == null)
                {
                    throw new ArgumentNullException("unregisterCallback");
                }

                _Process = process;
                _UnregisterCallback = unregisterCallback;
            }

            #region Disposable
            protected override void Dispose(bool disposing)
            {
                _UnregisterCallback(_Process);
            }
            #endregion

            private readonly Action<object> _UnregisterCallback;
            private readonly object _Process;
        }
        #endregion

        private List<ProcessActivityInfo> _RunningProcesses;
        /// <summary>
        /// Guards only _RunningProcesses. _Status is read and written outside this lock.
        /// </summary>
        private object _RunningProcessesLock = new Object();
        private ActivityStatus _Status = ActivityStatus.Idle;
        #endregion
    }

    /// <summary>
    /// Carries the process object as Activity and its detail text as Message.
    /// </summary>
    public class ActivityDetailChangedEventArgs : EventArgs
    {
        public object Activity { get; private set; }

        public string Message { get; private set; }

        public ActivityDetailChangedEventArgs(object activity, string message)
        {
            this.Activity = activity;
            this.Message = message;
        }
    }
}
