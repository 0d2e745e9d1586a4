/*
 * Clear releases and removes items from the front one at a time. The finalizer runs the same
 * cleanup when Dispose was never called.
 */
namespace System.Native.DirectShow
{
    partial class DirectShowCollectionBase<T>
    {
        protected void Add( T value )
        {
            this._InternalCollection.Add( value );
        }

        protected void Clear()
        {
            while( this._InternalCollection.Count > 0 )
            {
                this.Release( this._InternalCollection[ 0 ] );
                this._InternalCollection.RemoveAt( 0 );
            }

            this._InternalCollection.Clear();
        }

        /// <summary>
        /// Does nothing after Dispose, which also suppresses finalization.
        /// </summary>
        ~DirectShowCollectionBase()
        {
            if( !this.IsDisposed )
            {
                this.Dispose( false );
                this.IsDisposed = true;
            }
        }
    }
}
