/*
 * Provides enter and exit locking on any object without the Monitor class, keeping one
 * ObjectAccess record per object identity in a list guarded by a spin flag. Each record holds an
 * entered flag behind its own spin flag and a first-in, first-out queue of wait handles behind a
 * second one. TryEnter takes the flag if it is free; the timed overload otherwise queues a handle
 * and blocks on it outside the flag lock. Exit hands ownership straight to the first queued
 * waiter, leaving the flag set, and signals it after the flag lock is released. Where both spin
 * flags are held, the entered flag is taken first and the queue flag second.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Threading;

namespace Vellalor.digiTICKET.Utilities.Synchronization
{
    /// <summary>
    /// Represents an alternative to the <see cref="Monitor"/> class.
    /// </summary>
    public class SynchronizationMonitor : SynchronizationMonitorBase
    {
        /// <summary>
        /// Lets a callback read and overwrite the guarded field by reference while the spin flag is
        /// held, so a check and its update happen as one step.
        /// </summary>
        private delegate void InvokeSafe<T>(ref T value);
        /// <summary>
        /// Spin flag for the object list: 0 means free and 1 means held; CompareExchange claims it
        /// and Exchange releases it.
        /// </summary>
        private int _AccessObjectAccessCollection;

        private IList<ObjectAccess> _ObjectAccessCollection = new List<ObjectAccess>();

        public override void Exit(object obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            // The InvalidOperationException for an object that is not entered is captured inside
            // the callback and thrown only after the flag lock is released.
            ObjectAccess access = GetObjectAccess(obj);
            Exception error = null;
            WaitHandle waiting = null;
            access.AccessEntered(delegate(ref bool entered)
            {
                if (!entered)
                {
                    error = new InvalidOperationException();
                }
                else
                {
                    // Stays true when a waiter was dequeued, so ownership passes to that waiter
                    // with no gap in which another TryEnter could take the object; it becomes
                    // false only when the queue is empty.
                    entered = access.TryGetFirstWaiting(out waiting);
                }
            }
);
            if (error != null)
            {
                throw error;
            }
            // Signalled outside the flag lock; the woken waiter already owns the object.
            if (waiting != null)
            {
                waiting.Set();
            }
        }

        /// <summary>
        /// Finds the record by reference identity, not Equals, and creates and stores one on first
        /// use, so two equal but distinct objects get separate locks; it spins in 10 ms sleeps
        /// until the list flag is free.
        /// </summary>
        private ObjectAccess GetObjectAccess(object obj)
        {
            ObjectAccess retVal;
            while (Interlocked.CompareExchange(ref _AccessObjectAccessCollection, 1, 0) != 0)
            {
                Thread.Sleep(10);
            }
            try
            {
                if (!_ObjectAccessCollection.TryGetFirst((ObjectAccess x) => object.ReferenceEquals(obj, x.MonitoredObject), out retVal))
                {
                    retVal = new ObjectAccess(obj);
                    _ObjectAccessCollection.Add(retVal);
                }
            }
            finally
            {
                //-> end access
                Interlocked.Exchange(ref _AccessObjectAccessCollection, 0);
            }
            return retVal;
        }

        /// <summary>
        /// Only a snapshot that may change once the flag lock is released; the flag records no
        /// owning thread.
        /// </summary>
        public override bool IsEntered(object obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            bool retVal = default(bool);
            GetObjectAccess(obj).AccessEntered(delegate(ref bool entered)
            {
                retVal = entered;
            }
);
            return retVal;
        }

        /// <summary>
        /// Does not block: it returns false at once when the object is already entered.
        /// </summary>
        public override bool TryEnter(object obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            bool retVal = default(bool);
            GetObjectAccess(obj).AccessEntered(delegate(ref bool entered)
            {
                if (!entered)
                {
                    retVal = true;
                    entered = true;
                }
            }
);
            return retVal;
        }

        public override bool TryEnter([NotNull] object obj, int millisecondsTimeout)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            bool retVal = default(bool);
            Func<TimeSpan, bool> waitDelegate = null;
            ObjectAccess access = GetObjectAccess(obj);
            // The wait handle is queued while the entered flag is still held, so an Exit running
            // between this check and the wait still finds and signals it.
            access.AccessEntered(delegate(ref bool entered)
            {
                if (!entered)
                {
                    retVal = true;
                    entered = true;
                }
                else
                {
                    waitDelegate = access.CreateWaitDelegate();
                }
            }
);
            // Blocks outside the flag lock so that Exit can run; for example, a timeout of 500
            // becomes a TimeSpan of 500 ms.
            if (waitDelegate != null)
            {
                TimeSpan millisecondsTimeout2 = default(TimeSpan);
                millisecondsTimeout2 = TimeSpan.FromMilliseconds(millisecondsTimeout);
                retVal = waitDelegate(millisecondsTimeout2);
            }
            return retVal;
        }

        private class ObjectAccess
        {
            private int _AccessEntered;

            private int _AccessWaiting;

            private bool _IsEntered;

            /// <summary>
            /// Queue of handles for threads waiting to enter; Exit takes the one at index 0.
            /// </summary>
            private IList<WaitHandle> _Waiting;

            public object MonitoredObject { get; private set; }

            public ObjectAccess(object monitoredObject)
            {
                MonitoredObject = monitoredObject;
                _Waiting = new List<WaitHandle>();
            }

            public void AccessEntered(InvokeSafe<bool> method)
            {
                while (Interlocked.CompareExchange(ref _AccessEntered, 1, 0) != 0)
                {
                    Thread.Sleep(10);
                }
                try
                {
                    method(ref _IsEntered);
                }
                finally
                {
                    //-> end access
                    Interlocked.Exchange(ref _AccessEntered, 0);
                }
            }

            /// <summary>
            /// Queues a new manual-reset, initially unsignaled handle at once and returns a
            /// delegate that waits on it later.
            /// </summary>
            public Func<TimeSpan, bool> CreateWaitDelegate()
            {
                WaitHandle waitHandle = null;
                InvokeWaiting(delegate(IList<WaitHandle> x)
                {
                    waitHandle = new EventWaitHandleProvider().GetItem(EventResetMode.ManualReset, false);
                    x.Add(waitHandle);
                }
);
                return delegate(TimeSpan x)
                {
                    // A manual-reset handle stays signalled, so a Set that arrives just before the
                    // wait starts is not lost.
                    bool retVal = waitHandle.WaitOne(x, false);
                    InvokeWaiting(delegate(IList<WaitHandle> y)
                    {
                        // The handle is dropped after a timeout so that Exit will not hand
                        // ownership to a thread that has stopped waiting.
                        // If Exit already dequeued the handle, ownership was handed to this waiter.
                        if (!y.Remove(waitHandle))
                        {
                            retVal = true;
                        }
                    }
);
                    return retVal;
                }
;
            }

            /// <summary>
            /// Same spin-flag pattern as AccessEntered, applied to the queue; callbacks run here
            /// never take the entered flag.
            /// </summary>
            private void InvokeWaiting(Action<IList<WaitHandle>> method)
            {
                while (Interlocked.CompareExchange(ref _AccessWaiting, 1, 0) != 0)
                {
                    Thread.Sleep(10);
                }
                try
                {
                    method(_Waiting);
                }
                finally
                {
                    //-> end access
                    Interlocked.Exchange(ref _AccessWaiting, 0);
                }
            }

            /// <summary>
            /// Dequeues the oldest waiter; returns false with a null handle when the queue is
            /// empty.
            /// </summary>
            public bool TryGetFirstWaiting(out WaitHandle result)
            {
                WaitHandle waiting = null;
                InvokeWaiting(delegate(IList<WaitHandle> x)
                {
                    if (x.Count > 0)
                    {
                        waiting = x[0];
                        x.RemoveAt(0);
                    }
                }
);
                result = waiting;
                return result != null;
            }
        }
    }
}
