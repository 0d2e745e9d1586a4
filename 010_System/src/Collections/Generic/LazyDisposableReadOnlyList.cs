/*
 * Makes the lazy list disposable. After Dispose or finalization, the cached containers are
 * released through Dispose(bool), and every later Count, indexer or GetEnumerator call throws
 * ObjectDisposedException.
 */
namespace System.Collections.Generic
{
    internal abstract class LazyDisposableReadOnlyList<T> : LazyReadOnlyList<T>
        , IDisposable
    {
        public override int Count
        {
            get
            {
                this.EnsureNotDisposed();
                return base.Count;
            }
        }

        public override T this[int index]
        {
            get
            {
                this.EnsureNotDisposed();
                return base[index];
            }
        }

        protected bool IsDisposed
        {
            get;
            private set;
        }

        /// <summary>
        /// Repeated calls return at once. The flag is set only after Dispose(true) returns, so an
        /// exception thrown there leaves the object marked as not disposed.
        /// </summary>
        public void Dispose()
        {
            if (this.IsDisposed)
                return;

            this.Dispose(true);
            this.IsDisposed = true;
            GC.SuppressFinalize(this);
        }

        protected void EnsureNotDisposed()
        {
            if (this.IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);
        }

        ~LazyDisposableReadOnlyList()
        {
            if (!this.IsDisposed)
            {
                this.Dispose(false);
                this.IsDisposed = true;
            }
        }

        /// <summary>
        /// Empties the value-container cache. An override that does not call this base method
        /// leaves the cache filled.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            this.Clear();
        }

        public override IEnumerator<T> GetEnumerator()
        {
            // The check runs when the enumerator is requested, before the base iterator is
            // created.
            this.EnsureNotDisposed();

            return base.GetEnumerator();
        }
    }
}
