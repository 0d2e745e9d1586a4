/*
 * Counts IDisposable instances per runtime type as they move from created, to disposed, to
 * finalized, and writes a debug summary of those counts. Objects report themselves through
 * OnInstanceCreated, OnInstanceDisposed and OnInstanceFinalized, and the compiler keeps calls to
 * these only where MONITOR_DISPOSABLE is defined. Each type gets a TypeCounts that holds weak
 * references in an active list and a waiting list. Dispose moves an entry from active to waiting,
 * and finalization removes it from either list and raises the finalized count. Every event calls
 * Change on one shared timer, whose callback snapshots all TypeCounts and writes three sorted
 * lines.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Threading;

namespace Vellalor.digiTICKET.Utilities
{
    /// <summary>
    /// Monitor to track the number of active Disposable instances by Type.
    /// Counts any Disposable instance that have not been coorectly disposed or finalized.
    /// </summary>
    public class DisposableMonitor
    {
        /// <summary>
        /// Shared instance for callers that do not create their own monitor.
        /// </summary>
        private static DisposableMonitor _Default = new DisposableMonitor();
        public static DisposableMonitor Default { get { return _Default; } }

        private SafeTimer _Timer;
        /// <summary>
        /// Keyed by the exact runtime type from GetType(), so a derived class is counted apart from
        /// its base.
        /// </summary>
        private ConcurrentDictionary<Type, TypeCounts> _TypeCounts = new ConcurrentDictionary<Type, TypeCounts>();

        /// <summary>
        /// Initializes a new instance of the <see cref="DisposableMonitor"/> class.
        /// </summary>
        public DisposableMonitor()
        {
            // Both times are Timeout.Infinite, so nothing is scheduled until the first event calls
            // Change.
            _Timer = new SafeTimer(OnTimerAlert, null, Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        /// Called when the instance of a Disposable class is created.
        /// </summary>
        [Conditional("MONITOR_DISPOSABLE")]
        public void OnInstanceCreated([NotNull] IDisposable value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // Under contention GetOrAdd may run the factory more than once, but only one
            // TypeCounts is stored and returned to every caller.
            TypeCounts typeCounts = _TypeCounts.GetOrAdd(value.GetType(), x => new TypeCounts(x));
            typeCounts.Add(value);

            // Each event sets the due time to 5000 again, with an infinite period.
            _Timer.Change(5000, Timeout.Infinite); // Setup periodic report
        }

        /// <summary>
        /// Called when the instance of a Disposable class is finalized.
        /// </summary>
        [Conditional("MONITOR_DISPOSABLE")]
        public void OnInstanceFinalized([NotNull] IDisposable value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            TypeCounts typeCounts;
            // A type never seen by OnInstanceCreated has no entry, so its finalization is not
            // counted anywhere.
            if (_TypeCounts.TryGetValue(value.GetType(), out typeCounts))
            {
                // The bool result is not used here; an object found in neither list leaves the
                // counts unchanged.
                typeCounts.TryMoveToFinalized(value);
            }

            _Timer.Change(5000, Timeout.Infinite); // Setup periodic report
        }

        /// <summary>
        /// Runs on the timer; any exception while building or writing the report goes to
        /// ExceptionHandler with ErrorImportance.Ignore instead of escaping the callback.
        /// </summary>
        private void OnTimerAlert(object state)
        {
            try
            {
                // Copies the dictionary into an array sized from Count, so the three summaries
                // below cover the same set of types.
                var counts = new KeyValuePair<Type, TypeCounts>[_TypeCounts.Count];
                ((ICollection<KeyValuePair<Type, TypeCounts>>)_TypeCounts).CopyTo(counts, 0);

                // Each line gives a total, then only the types with a nonzero count, largest
                // first; e.g. Foo with 3 active and Bar with 1 gives "ActiveInstances x4: Foo x3,
                // Bar x1".
                string activeMessage = string.Format("ActiveInstances x{0}: {1}",
                    counts.Sum(x => x.Value.ActiveCount),
                    string.Join(", ", (from x in counts where x.Value.ActiveCount > 0 orderby x.Value.ActiveCount descending select string.Format("{0} x{1}", x.Value.Name, x.Value.ActiveCount)).ToArray())
                );
                string waitingMessage = string.Format("WaitingForFinalizeInstances x{0}: {1}",
                    counts.Sum(x => x.Value.WaitingCount),
                    string.Join(", ", (from x in counts where x.Value.WaitingCount > 0 orderby x.Value.WaitingCount descending select string.Format("{0} x{1}", x.Value.Name, x.Value.WaitingCount)).ToArray())
                );
                string finalizedMessage = string.Format("FinalizedInstances x{0}: {1}",
                    counts.Sum(x => x.Value.FinalizedCount),
                    string.Join(", ", (from x in counts where x.Value.FinalizedCount > 0 orderby x.Value.FinalizedCount descending select string.Format("{0} x{1}", x.Value.Name, x.Value.FinalizedCount)).ToArray())
                );

                DebugX.WriteLine("{0} - {1}\r\n{2}\r\n{3}", typeof(DisposableMonitor).Name, activeMessage, waitingMessage, finalizedMessage);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex, ErrorImportance.Ignore);
            }
        }

        /// <summary>
        /// Called when the instance of a Disposable class is disposed.
        /// </summary>
        [Conditional("MONITOR_DISPOSABLE")]
        public void OnInstanceDisposed([NotNull] IDisposable value, bool disposing)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // Only disposing == true, the explicit Dispose path, moves an entry; a call with false
            // changes no count and leaves the timer alone.
            if (disposing)
            {
                TypeCounts typeCounts;
                // If the type has no entry nothing is logged, unlike a miss inside an existing
                // entry.
                if (_TypeCounts.TryGetValue(value.GetType(), out typeCounts))
                {
                    if (!typeCounts.TryMoveToWaiting(value))
                    {
                        DebugX.WriteLine("{0}.OnInstanceDisposed - Unable to locate '{1}'", typeof(DisposableMonitor).Name, value);
                    }
                }

                _Timer.Change(5000, Timeout.Infinite); // Setup periodic report
            }
        }

        /// <summary>
        /// Per-type tracker: _Active holds instances created but not yet disposed, and _Waiting
        /// holds those disposed but not yet finalized. Both are unordered arrays whose first Count
        /// slots are in use; _FinalizedCount only grows. When both locks are held, _SyncActive is
        /// taken before _SyncWaiting.
        /// </summary>
        private class TypeCounts
        {
            private WeakReference[] _Active;
            private int _ActiveCapacity;
            private int _ActiveCount;
            private int _FinalizedCount;
            private WeakReference[] _Waiting;
            private int _WaitingCapacity;
            private int _WaitingCount;

            private object _SyncActive = new object();
            private object _SyncWaiting = new object();

            [NotNull]
            public string Name { get; private set; }
            /// <summary>
            /// These counts are written with Interlocked inside the locks but read here without
            /// taking a lock.
            /// </summary>
            public int ActiveCount { get { return _ActiveCount; } }
            public int FinalizedCount { get { return _FinalizedCount; } }
            public int WaitingCount { get { return _WaitingCount; } }

            public TypeCounts(Type type)
            {
                this.Name = type.FriendlyName();
                // Both arrays start with 4 slots and double whenever they are full.
                _ActiveCapacity = 4;
                _WaitingCapacity = 4;
                _Active = new WeakReference[_ActiveCapacity];
                _Waiting = new WeakReference[_WaitingCapacity];
            }

            public void Add(object value)
            {
                WeakReference r;
                int newCapacity;
                lock (_SyncActive)
                {
                    // With trackResurrection true, the reference keeps tracking the object during
                    // and after finalization. A call made while the object is being finalized can
                    // therefore still match it by ReferenceEquals.
                    r = new WeakReference(value, true);

                    // Example: with all 4 slots used, the fifth Add resizes to 8 and stores at
                    // index 4.
                    if (_ActiveCount >= _ActiveCapacity)
                    {
                        newCapacity = _ActiveCapacity * 2;
                        Array.Resize(ref _Active, newCapacity);
                        Interlocked.Exchange(ref _ActiveCapacity, newCapacity);
                    }

                    _Active[_ActiveCount] = r;
                    Interlocked.Increment(ref _ActiveCount);
                }
            }

            public bool TryMoveToFinalized(object target)
            {
                bool result = false;

                WeakReference onWaiting;
                // Disposed instances sit in _Waiting, so that list is searched first. An instance
                // found only in _Active was finalized without Dispose and is logged.
                if (TryRemoveWaiting(target, out onWaiting))
                {
                    Interlocked.Increment(ref _FinalizedCount);
                    result = true;
                }
                else
                {
                    WeakReference onActive;
                    if (TryRemoveActive(target, false, out onActive))
                    {
                        Interlocked.Increment(ref _FinalizedCount);
                        result = true;

                        DebugX.WriteLine("{0}.TryMoveToFinalized - Dispose not called on '{1}'", typeof(DisposableMonitor).Name, target);
                    }
                }

                return result;
            }

            public bool TryMoveToWaiting(object target)
            {
                bool result = false;

                WeakReference onActive;
                // Passing true moves the matched reference into _Waiting while _SyncActive is
                // still held, so the entry is never missing from both lists at once.
                if (TryRemoveActive(target, true, out onActive))
                {
                    result = true;
                }
                else
                {
                    if (_Waiting.Contains(onActive))
                    {
                        DebugX.WriteLine("{0}.TryMoveToWaiting - Dispose already called on '{1}'", typeof(DisposableMonitor).Name, target);
                        result = true;
                    }
                }

                return result;
            }

            /// <summary>
            /// A linear scan for the target that also sweeps out references whose objects are gone,
            /// counting each of those as finalized.
            /// </summary>
            private bool TryRemoveActive(object target, bool addToWaiting, out WeakReference result)
            {
                bool success = false;
                result = null;

                lock (_SyncActive)
                {
                    for (int i = 0; i < _ActiveCount; i++)
                    {
                        var r = _Active[i];
                        // success is assigned inside the condition. Because || stops early when
                        // the reference is dead, a dead entry leaves success false and is only
                        // swept.
                        if ((!r.IsAlive) || (success = object.ReferenceEquals(r.Target, target)))
                        {
                            // swap with the last item in the list
                            if (i < _ActiveCount - 1)
                            {
                                // Removal is O(1) and does not keep order: e.g. [A, B, C] with A
                                // removed becomes [C, B] with count 2; the old last slot still
                                // holds C but lies beyond the count.
                                _Active[i] = _Active[_ActiveCount - 1];
                            }

                            Interlocked.Decrement(ref _ActiveCount);

                            if (success)
                            {
                                result = r;

                                if (addToWaiting)
                                {
                                    // This lock is taken while _SyncActive is held.
                                    // TryRemoveWaiting takes only _SyncWaiting and Add takes only
                                    // _SyncActive, so the two locks are never acquired in the
                                    // opposite order.
                                    lock (_SyncWaiting)
                                    {
                                        if (_WaitingCount >= _WaitingCapacity)
                                        {
                                            int newCapacity = _WaitingCapacity * 2;
                                            Array.Resize(ref _Waiting, newCapacity);
                                            Interlocked.Exchange(ref _WaitingCapacity, newCapacity);
                                        }

                                        _Waiting[_WaitingCount] = r;
                                        Interlocked.Increment(ref _WaitingCount);
                                    }
                                }
                                break;
                            }
                            else
                            {
                                // A swept dead entry was never matched by OnInstanceFinalized, so
                                // it is counted as finalized here.
                                Interlocked.Increment(ref _FinalizedCount);
                                i--;    // redo this slot (it was filled with data from the last slot)
                            }
                        }
                    }
                }

                return success;
            }

            /// <summary>
            /// Uses the same swap-with-last scan as TryRemoveActive, over _Waiting and under
            /// _SyncWaiting alone; dead entries met on the way are also counted as finalized.
            /// </summary>
            private bool TryRemoveWaiting(object target, out WeakReference result)
            {
                bool success = false;
                result = null;

                lock (_SyncWaiting)
                {
                    for (int i = 0; i < _WaitingCount; i++)
                    {
                        var r = _Waiting[i];
                        if ((!r.IsAlive) || (success = object.ReferenceEquals(r.Target, target)))
                        {
                            if (i < _WaitingCount - 1)
                            {
                                _Waiting[i] = _Waiting[_WaitingCount - 1];
                            }

                            Interlocked.Decrement(ref _WaitingCount);

                            if (success)
                            {
                                result = r;
                                break;
                            }
                            else
                            {
                                Interlocked.Increment(ref _FinalizedCount);
                                i--;    // redo this slot (it was filled with data from the last slot)
                            }
                        }
                    }
                }

                return success;
            }
        }
    }
}
