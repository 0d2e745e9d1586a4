namespace System.Collections.Generic
{
    /// <summary>
    ///     <para>
    ///         <b><i>
    ///             Immulatable and thread-safe. Read-Only. Represents a read only collection
    ///             that lazy loads its contents when queried.
    ///         </i></b>
    ///     </para>
    /// </summary>
    internal abstract class LazyReadOnlyCollection
        : IReadOnlyCollection, System.Collections.IEnumerable
    {
        #region Fields

        /// <summary>
        /// Position i always holds the container for item i, for every index below KnownCount, with
        /// no gaps.
        /// </summary>
        private List<ValueContainerBase<object>> _InternalCollection
            = new List<ValueContainerBase<object>>();

        /// <summary>
        /// An upper bound on the count. It stays int.MaxValue until the first missing index is
        /// found, and then equals the count exactly.
        /// </summary>
        private int _PossibleCount = int.MaxValue;
        private object _SyncRoot = new object();

        #endregion


        #region Properties

        /// <summary>
        ///     <para>
        ///         Gets the number of items contained by the collection since the last Clear.
        ///     </para>
        /// </summary>
        protected int KnownCount
        {
            get
            {
                return _InternalCollection.Count;
            }
        }

        #endregion


        #region Implements IReadOnlyCollection

        public System.Collections.IEnumerator GetEnumerator()
        {
            // Enumeration stops at the first index that has no item, so the items must be
            // contiguous.
            for ( int index = 0; this.TryGetItem( index, out var result ); index++ )
            {
                yield return result;
            }
        }

        public virtual int Count
        {
            get
            {
                lock ( _SyncRoot )
                {
                    // Once the end has been found and every item before it is cached, the count is
                    // known without any probing.
                    if ( _PossibleCount == _InternalCollection.Count )
                    {
                        // We've reached the end so that the count must be so far.
                        return _PossibleCount;
                    }
                    else
                    {
                        return GetCount();
                    }
                }
            }
        }

        #endregion


        #region Methods

        protected void Clear()
        {
            _InternalCollection.Clear();
        }

        protected virtual ValueContainerBase<object> CreateValueContainer( int index )
        {
            return new LazyValueContainer<int, object>( index, TryGetItemAt );
        }

        /// <summary>
        /// Finds the first missing index by stepping outward and then halving. Example: with 3
        /// items cached (hi = 2) it probes 12, 112, 1112 while items exist. A miss at 12 narrows
        /// the search to indexes 7, then 5, and so on. Items must be contiguous. The result is not
        /// stored, so the probing repeats on each call.
        /// </summary>
        private int GetCount()
        {
            int lo = _PossibleCount;
            int hi = _InternalCollection.Count - 1;

            int multiplicand = 10;

            // The loop ends when lo == hi + 1: hi is the last present index and lo is the count.
            while ( lo > hi + 1 )
            {
                // The long arithmetic avoids overflow: with lo = int.MaxValue and hi = -1, lo - hi
                // would be 2^31.
                int mid = hi + ( int )( ( ( long )lo - hi ) / 2 );

                int x = hi + multiplicand;

                int index;

                if ( mid < x )
                {
                    index = mid;
                    multiplicand = 10;
                }
                else
                {
                    index = x;
                    multiplicand *= 10;
                }

                if ( TryGetItemAt( index, out object _ ) )
                {
                    hi = index;
                }
                else
                {
                    lo = index;
                    multiplicand = 10;
                }
            }

            return lo;
        }

        protected abstract bool TryGetItemAt( int index, out object result );

        protected void SetValueAt( int index, object value )
        {
            // Skipped indexes are padded with lazy containers so the list position keeps matching
            // the item index.
            while ( _InternalCollection.Count <= index )
            {
                _InternalCollection.Add( CreateValueContainer( _InternalCollection.Count ) );
            }

            _InternalCollection[index].Value = value;
        }

        protected bool TryGetItem( int index, out object result )
        {
            // A negative index throws rather than returning false.
            if ( index < 0 )
            {
                // Index cannot be negative value.
                throw new ArgumentOutOfRangeException( "index" );
            }
            else
            {
                lock ( _SyncRoot )
                {
                    if ( index < _InternalCollection.Count )
                    {
                        // Item at index has been retrieved before.
                        result = _InternalCollection[index].Value;
                        return true;
                    }
                    else if ( index < _PossibleCount )
                    {
                        // Ok, we've not reached the known end of collection,
                        // check if this index points to a valid item.
                        ValueContainerBase<object> item = CreateValueContainer( index );

                        // Only a confirmed item extends the cache. The gap below it is filled with
                        // lazy containers.
                        if ( item.HasValue )
                        {
                            while ( _InternalCollection.Count < index )
                            {
                                _InternalCollection.Add( CreateValueContainer( _InternalCollection.Count ) );
                            }

                            // Insert the item we've found.
                            _InternalCollection.Add( item );

                            // Give the found item to the result.
                            result = item.Value;
                            return true;
                        }
                        else
                        {
                            // Wee've reached the index that exceeds the limit of collection.
                            // This index is the collection's count.
                            _PossibleCount = index;

                            result = null;
                            return false;
                        }
                    }
                    else
                    {
                        // We already checked if this index exceeds the collection.
                        result = null;
                        return false;
                    }
                }
            }
        }

        #endregion
    }
}
