/*
 * Adds disposal to a lazily loaded read-only dictionary. Every overridden read member first calls
 * EnsureNotDisposed and then defers to the base dictionary, so any read after disposal throws
 * ObjectDisposedException. Derived classes release their resources in Dispose(bool). It runs once,
 * either from Dispose with true or from the finalizer with false.
 */
using System.Collections.Generic;

namespace System.Collections.Generic
{
    internal abstract class LazyDisposableReadOnlyDictionary<TKey, TValue>
        : LazyReadOnlyDictionary<TKey, TValue>,
        IDisposable
    {
        #region Fields

        /// <summary>
        /// Set only after Dispose(bool) returns, from either Dispose or the finalizer.
        /// </summary>
        private bool _IsDisposed;

        #endregion


        #region Properties

        protected bool IsDisposed
        {
            get
            {
                return _IsDisposed;
            }

            private set
            {
                _IsDisposed = value;
            }
        }

        #endregion


        #region Implements IDictionary

        public override int Count
        {
            get
            {
                this.EnsureNotDisposed();
                return base.Count;
            }
        }

        public override bool IsReadOnly
        {
            get
            {
                this.EnsureNotDisposed();
                return base.IsReadOnly;
            }
        }

        public override IEnumerable<TKey> Keys
        {
            get
            {
                this.EnsureNotDisposed();
                return base.Keys;
            }
        }

        public override TValue this[TKey key]
        {
            get
            {
                this.EnsureNotDisposed();
                return base[key];
            }
        }

        public override IEnumerable<TValue> Values
        {
            get
            {
                this.EnsureNotDisposed();
                return base.Values;
            }
        }

        #endregion


        #region Construction

        protected LazyDisposableReadOnlyDictionary()
        {
        }

        protected LazyDisposableReadOnlyDictionary( IEqualityComparer<TKey> comparer )
            : base( comparer )
        {
        }

        #endregion


        #region Methods

        /// <summary>
        /// Dispose(true) runs before IsDisposed is set, so the derived cleanup can still read
        /// through the guarded members. If it throws, the flag stays false and the finalizer is not
        /// suppressed, so the finalizer may later run Dispose(false).
        /// </summary>
        public void Dispose()
        {
            if ( !this.IsDisposed )
            {
                this.Dispose( true );

                this.IsDisposed = true;

                // Reached only after Dispose(true) returned; skipping the finalizer stops a second
                // cleanup with disposing false.
                GC.SuppressFinalize( this );
            }
        }

        public override bool ContainsKey( TKey key )
        {
            this.EnsureNotDisposed();
            return base.ContainsKey( key );
        }

        public override IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            this.EnsureNotDisposed();
            return base.GetEnumerator();
        }

        protected abstract void Dispose( bool disposing );

        /// <summary>
        /// Uses the runtime type's name, so the exception names the derived class rather than this
        /// base.
        /// </summary>
        protected void EnsureNotDisposed()
        {
            if ( this.IsDisposed )
            {
                throw new ObjectDisposedException( GetType().Name );
            }
        }

        public override bool TryGetValue( TKey key, out TValue value )
        {
            this.EnsureNotDisposed();
            return base.TryGetValue( key, out value );
        }

        /// <summary>
        /// Runs only if Dispose never completed. It passes false so the derived code knows it is on
        /// the finalizer path, where other managed objects may already be finalized.
        /// </summary>
        ~LazyDisposableReadOnlyDictionary()
        {
            if ( !this.IsDisposed )
            {
                this.Dispose( false );

                this.IsDisposed = true;
            }
        }

        #endregion
    }
}
