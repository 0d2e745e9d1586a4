/*
 * The public Dispose runs only once, guarded by IsDisposed: it empties the collection through
 * Clear and then suppresses the finalizer.
 */
namespace System.Native.DirectShow
{
    partial class DirectShowCollectionBase<T>
    {
        public void Dispose()
        {
            if( !this.IsDisposed )
            {
                this.Dispose( true );
                this.IsDisposed = true;

                System.GC.SuppressFinalize( this );
            }
        }

        protected bool IsDisposed
        {
            get;

            private set;
        }

        protected void Dispose( bool disposing )
        {
            this.Clear();
        }

        /// <summary>
        /// Clear invokes this once for each stored item, before that item is removed.
        /// </summary>
        protected abstract void Release( T value );
    }
}
