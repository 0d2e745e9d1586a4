/*
 * Read-only list view over an inner IList that derived classes fill through the protected Add.
 * Enumeration, Count and the indexer all read that inner list directly.
 */
using System.Collections.Generic;

namespace System.Native.DirectShow
{
    abstract partial class DirectShowCollectionBase<T> : IReadOnlyList<T>, IDisposable
    {
        private IList<T> _InternalCollection;

        protected DirectShowCollectionBase()
            : this( new List<T>() )
        {
        }

        /// <summary>
        /// Copies the sequence into a new List, so later changes to the source do not affect this
        /// collection.
        /// </summary>
        protected DirectShowCollectionBase( IEnumerable<T> collection )
            : this( new List<T>( collection ) )
        {
        }

        /// <summary>
        /// Keeps the given list itself rather than a copy.
        /// </summary>
        protected DirectShowCollectionBase( IList<T> list )
        {
            this._InternalCollection = list;
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _InternalCollection.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public int Count
        {
            get
            {
                return _InternalCollection.Count;
            }
        }

        public T this[ int index ]
        {
            get
            {
                return _InternalCollection[ index ];
            }
        }
    }
}
