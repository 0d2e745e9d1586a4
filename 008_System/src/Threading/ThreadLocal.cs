using System.Diagnostics;


namespace System.Threading
{
    /// <summary>
    /// Provides thread-local storage of data.
    /// </summary>
    /// <typeparam name="T">Specifies the type of data stored per-thread.</typeparam>
    public class ThreadLocal<T> : IDisposable
    {
        /// <summary>
        /// Each thread gets one item in its data slot. Its state is what lets a recursive factory
        /// call be detected and a factory failure be rethrown.
        /// </summary>
        private class TlsItem
        {
            // flag indicates whether Data has been initialized or not
            internal TlsState State;

            // exception from the Value_factory
            internal Exception Exception;

            // those are the actual value
            internal T Data;
        }

        /// <summary>
        /// This is null when built without a factory, in which case uninitialized threads get
        /// default(T). An explicit Dispose also clears it.
        /// </summary>
        private Func<T> _ValueFactory;
        /// <summary>
        /// A null slot marks the instance as disposed; EnsureNotDisposed relies on that.
        /// </summary>
        internal LocalDataStoreSlot DataStoreSlot;

        /// <summary>
        /// Gets or sets the value of this instance for the current thread, returning the default
        /// value of the T type if it has not been initialized.
        /// </summary>
        /// <exception cref="T:System.InvalidOperationException">The initialization factory attempted to recursively evaluate the Value property.</exception>
        /// <exception cref="T:System.ObjectDisposedException">The <see cref="System.Threading.ThreadLocal{T}"/> instance
        /// has been disposed.
        /// </exception>
        /// <remarks>
        /// set will set the value for the current thread.
        /// get will either return the value last set for the current thread by setting Value, or, if the
        /// Value has not been set on the current thread, will return the result of evaluating the
        /// init function specified during the construction of this instance.
        /// </remarks>
        [DebuggerHidden]
        public T Value
        {
            get
            {
                // This goes through the thread indexer, so the same lazy-initialization and
                // recursion rules apply.
                return this[Thread.CurrentThread];
            }
            set
            {
                this[Thread.CurrentThread] = value;
            }
        }

        public ThreadLocal()
        {
            // Each instance allocates its own unnamed slot, so two instances never share
            // per-thread data.
            DataStoreSlot = Thread.AllocateDataSlot();
        }

        public ThreadLocal(Func<T> valueFactory)
            : this()
        {
            // A null factory is rejected; use the parameterless constructor to get default(T).
            if (valueFactory == null)
                throw new ArgumentNullException("valueFactory");
            _ValueFactory = valueFactory;
        }

        public void Dispose()
        {
            Dispose(true);
        }

        private TlsItem GetTlsItem(Thread thread)
        {
            EnsureNotDisposed();
            TlsItem tlsItem;
            // The ThreadExtends extension reads the given thread's own store, so the item can be
            // created for a thread other than the caller.
            object o = thread.GetThreadData(DataStoreSlot);
            // Null means that thread has no item yet. SetThreadData rejects null, so null is never
            // a stored value.
            if (o == null)
            {
                tlsItem = new TlsItem();
                thread.SetThreadData(DataStoreSlot, tlsItem);
            }
            else
            {
                tlsItem = (TlsItem)o;
            }
            return tlsItem;
        }
        /// <summary>
        /// Releases the resources used by this <see cref="System.Threading.ThreadLocal{T}" /> instance.
        /// </summary>
        /// <remarks>
        /// Unlike most of the members of <see cref="ThreadLocal{T}"/>, this method is not thread-safe.
        /// </remarks>
        protected virtual void Dispose(bool disposing)
        {
            // A null slot means disposal already ran, which makes repeated calls do nothing.
            if (DataStoreSlot != null)
            {
                DataStoreSlot = null;

                // The factory reference is dropped only on an explicit Dispose; the finalizer path
                // leaves managed references alone.
                if (disposing)
                {
                    _ValueFactory = null;
                }

                GC.SuppressFinalize(this);
            }
        }

        ~ThreadLocal()
        {
            Dispose(false);
        }

        private void EnsureNotDisposed()
        {
            if (DataStoreSlot == null)
            {
                throw new ObjectDisposedException("ThreadLocal object");
            }
        }
        /// <summary>
        /// Creates and returns a string representation of this instance for the current thread.
        /// </summary>
        /// <returns>The result of calling <see cref="System.Object.ToString"/> on the
        /// <see cref="System.Threading.ThreadLocal{T}.Value">Value</see>
        /// of this instance.</returns>
        /// <exception cref="T:System.InvalidOperationException">The initialization factory attempted to recursively evaluate the Value property.</exception>
        /// <exception cref="T:System.NullReferenceException">The <see cref="T:System.Threading.ThreadLocal`1.Value"/> for the
        /// current thread is a null reference.
        /// </exception>
        /// <exception cref="T:System.ObjectDisposedException">The <see cref="System.Threading.ThreadLocal{T}"/> instance has been disposed.</exception>
        public override string ToString()
        {
            // Reading Value may run the factory. A null value for a reference type throws
            // NullReferenceException, as documented.
            return this.Value.ToString();
        }

        /// <summary>
        /// Uninitialized is the zero value, so a freshly created item starts in that state.
        /// </summary>
        private enum TlsState : sbyte
        {
            //Uninitialized means either the value_factory call hasn't happen
            // or Value setter hasn't been called at this point
            Uninitialized = default(sbyte),

            // Initializing means the value_factory is calling back into Value
            Initializing,

            // The value is initialized. Either the value_factory finished running, or Value setter is done
            Initialized
        }

        /// <summary>
        /// Gets the value of this instance for the specified thread.  If this instance was not previously
        /// initialized for the specified thread, the instance will be initialized by invoking it's init
        /// function.
        /// </summary>
        public T this[Thread thread]
        {
            // get will check whether the tls object belongs to the calling thread and whether it has been initialized, then return accordingly
            get
            {
                TlsItem tlsItem = GetTlsItem(thread);

                switch (tlsItem.State)
                {
                    // not initialized yet
                    case TlsState.Uninitialized:
                        // The state is marked before the factory runs, so a factory that reads
                        // Value on the same thread lands in the Initializing case instead of
                        // recursing without end.
                        tlsItem.State = TlsState.Initializing;

                        if (_ValueFactory != null)
                        {
                            try
                            {
                                tlsItem.Data = _ValueFactory();
                            }
                            catch (Exception ex)
                            {
                                // The state stays Initializing with the exception stored, so every
                                // later read on this thread rethrows it instead of calling the
                                // factory again.
                                tlsItem.Exception = ex;
                                throw;
                            }
                        }
                        else
                        {
                            tlsItem.Data = default(T);
                        }
                        tlsItem.State = TlsState.Initialized;
                        break;

                    case TlsState.Initializing:
                        if (tlsItem.Exception != null)
                        {
                            throw tlsItem.Exception;
                        }
                        // Initializing with no stored exception means the factory is still running
                        // on this thread and read Value again.
                        throw new InvalidOperationException(
                          "The initialization function attempted to reference Value recursively");
                    case TlsState.Initialized:
                        break;

                    default:
                        throw new ArgumentOutOfRangeException();
                }

                return tlsItem.Data;
            }
            set
            {
                TlsItem tlsItem = GetTlsItem(thread);
                // Setting a value marks the item Initialized, so the factory never runs for that
                // thread afterwards, even after an earlier factory failure.
                tlsItem.State = TlsState.Initialized;
                tlsItem.Data = value;
            }
        }
    }
}
