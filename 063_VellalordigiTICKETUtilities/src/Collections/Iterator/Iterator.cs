/*
 * Base for iterators that are both their own sequence and their own enumerator: subclasses supply
 * TryMoveNext, Reset and Clone, and this class decides who gets the instance, serializes stepping
 * and tracks the enumeration state. GetEnumerator hands out the instance itself at most once and
 * only on the creating thread, and a clone otherwise. MoveNext and Reset share one flag that turns
 * a concurrent or reentrant call into a no-op.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace Vellalor.digiTICKET.Utilities.Collections.Iterator {
    public abstract class Iterator<T> : Disposable, IEnumerable<T>, IEnumerator<T> {
        private T _Current;
        private int _InitialThreadId;

        /// <summary>
        /// Set to 1 for whichever caller first receives this instance, and on every clone handed
        /// out by GetEnumerator.
        /// </summary>
        protected int IsUsed;

        private int _Lock;

        protected EnumeratorState State { get; private set; }

        protected Iterator() {
            _InitialThreadId = Thread.CurrentThread.ManagedThreadId;
        }

        protected abstract Iterator<T> Clone();
        protected abstract void Reset();
        protected abstract bool TryMoveNext(out T current);

        #region IEnumerable Members
        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }

        public IEnumerator<T> GetEnumerator() {
            EnsureNotDisposed();

            Iterator<T> enumerator;
            // Only the thread that built the iterator may take this instance, and the
            // compare-exchange lets just one such call win; a second GetEnumerator, even on that
            // thread, gets a clone already marked used.
            if (Thread.CurrentThread.ManagedThreadId == _InitialThreadId && Interlocked.CompareExchange(ref IsUsed, 1, 0) == 0) {
                enumerator = this;
            }
            else {
                enumerator = Clone();
                enumerator.IsUsed = 1;
            }

            return enumerator;
        }
        #endregion

        #region IEnumerator Members

        object IEnumerator.Current {
            get { return Current; }
        }

        public bool MoveNext() {
            EnsureNotDisposed();

            bool result = false;
            // Once the end has been reached TryMoveNext is not called again, so an exhausted
            // iterator keeps returning false.
            if (State != EnumeratorState.AfterEnd) {
                // If another MoveNext or Reset holds the flag, this call returns false without
                // stepping.
                if (Interlocked.CompareExchange(ref _Lock, 1, 0) == 0) {
                    try {
                        try {
                            T current;
                            if (TryMoveNext(out current)) {
                                result = true;
                                Current = current;
                            }
                            else {
                                Current = default(T);
                            }

                            State = result ? EnumeratorState.Iterating : EnumeratorState.AfterEnd;
                        }
                        catch {
                            Dispose();
                            throw;
                        }
                    }
                    finally {
                        Interlocked.Exchange(ref _Lock, 0);
                    }
                }
            }

            return result;
        }

        void IEnumerator.Reset() {
            EnsureNotDisposed();

            if (Interlocked.CompareExchange(ref _Lock, 1, 0) == 0) {
                try {
                    try {
                        Reset();
                        State = EnumeratorState.BeforeBegin;
                    }
                    catch {
                        Dispose();
                        throw;
                    }
                }
                finally {
                    Interlocked.Exchange(ref _Lock, 0);
                }
            }
        }

        public T Current {
            get {
                EnsureNotDisposed();
                return _Current;
            }
            private set { _Current = value; }
        }
        #endregion
    }
}
