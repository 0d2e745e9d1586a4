/*
 * Serves as both the sequence and its enumerator. The first GetEnumerator call on the constructing
 * thread hands back the instance itself; later calls, or calls from another thread, get a Clone,
 * so two loops do not share one position. GetEnumerator and MoveNext lock on the instance, and
 * each step comes from the subclass's TryMoveNext.
 */
using System.Collections;
using System.Threading;

namespace Vellalor.digiTICKET.Utilities.Collections {
    public abstract class Iterator : System.Collections.IEnumerable, System.Collections.IEnumerator {
        private int _InitialThreadId;
        
        private bool _IsUsed;
        
        private object _Current;
        
        protected abstract Iterator Clone();
        
        protected abstract bool TryMoveNext(out object current);
        
        protected bool IsUsed {
            get {
                return this._IsUsed;
            }
            set {
                this._IsUsed = value;
            }
        }
        
        protected Iterator() {
            // Recorded so that GetEnumerator hands out the instance itself only on the thread that
            // created it.
            this._InitialThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
        }
        
        public System.Collections.IEnumerator GetEnumerator() {
            Iterator next;
            bool lockTaken = false;
            Iterator temp0 = default(Iterator);
            try {
                temp0 = this;
                System.Threading.Monitor.Enter(temp0, ref lockTaken);
                // Example: a foreach on the creating thread gets this and marks it used; a second
                // foreach, even on the same thread, gets a clone.
                if ((!this.IsUsed 
                            && (System.Threading.Thread.CurrentThread.ManagedThreadId == this._InitialThreadId))) {
                    next = this;
                }
                else {
                    next = this.Clone();
                }
                // Marking the clone too means a GetEnumerator call on the clone returns a further
                // clone rather than itself.
                next.IsUsed = true;
            } finally{
                if (lockTaken) System.Threading.Monitor.Exit(temp0);
            }
            return next;
        }
        
        public bool MoveNext() {
            bool result = false;
            // TryEnter waits without a time limit: if another thread holds the lock, MoveNext waits
            // for it to be released rather than ending the sequence early.
            if (System.Threading.Monitor.TryEnter(this, System.Threading.Timeout.Infinite)) {
                try {
                    object current;
                    if (this.TryMoveNext(out current)) {
                        result = true;
                        this.Current = current;
                    }
                    else {
                        // Current is cleared at the end of the sequence, so it reads null after
                        // MoveNext returns false.
                        this.Current = null;
                    }
                } finally{
                    System.Threading.Monitor.Exit(this);
                }
            }
            return result;
        }
        
        public virtual void Reset() {
            // Virtual but throwing here, so an iterator cannot be rewound unless a subclass
            // overrides this.
            throw new System.NotSupportedException();
        }
        
        public object Current {
            get {
                return this._Current;
            }
            private set {
                this._Current = value;
            }
        }
    }
}
