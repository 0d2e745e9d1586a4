/*
 * Holds a value found through a delegate by key, kept only through a weak reference so the garbage
 * collector may reclaim it. The first read of HasValue or Value calls the delegate under a lock.
 * If that lookup fails, the container stays empty for good. Later reads of Value reload a
 * collected target through the same delegate and key.
 */
namespace System.Collections.Generic
{
    internal class LazyWeakValueContainer<TKey, TValue> : ValueContainerBase<TValue> where TValue : class
    {
        #region Fields

        private readonly TKey _Key;
        private TryGetValueDelegate<TKey, TValue> _TryGetValueDelegate;
        private WeakReference<TValue> _Value;
        /// <summary>
        /// Volatile so the unlocked checks in HasValue and Value see the flag written inside
        /// CheckValue's lock.
        /// </summary>
        private volatile bool _ValueChecked;
        private object _SyncRoot = new object();

        #endregion


        #region Properties

        public override bool HasValue
        {
            get
            {
                if ( !_ValueChecked )
                {
                    CheckValue();
                }

                // A null reference means the first lookup failed. A collected target still counts
                // as having a value, since Value can reload it.
                return !ReferenceEquals( null, _Value );
            }
        }

        public override TValue Value
        {
            get
            {
                if ( !_ValueChecked )
                {
                    CheckValue();
                }

                TValue result;

                if ( !ReferenceEquals( null, _Value ) )
                {
                    // The target was collected, so the delegate is asked again and the new object
                    // is stored in the same weak reference. If the delegate now fails, the value
                    // cannot be restored and reading throws.
                    if ( !_Value.TryGetTarget( out result ) )
                    {
                        if ( _TryGetValueDelegate( _Key, out result ) )
                        {
                            _Value.SetTarget( result );
                        }
                        else
                        {
                            // An object we required is garbage collected.
                            throw new InvalidOperationException();
                        }
                    }
                }
                else
                {
                    // Reached only when the first lookup failed, matching HasValue being false.
                    result = default( TValue );
                }

                return result;
            }

            set
            {
                // Lazy container is read only.
                throw new NotSupportedException();
            }
        }

        #endregion


        #region Construction

        public LazyWeakValueContainer( TKey key, TryGetValueDelegate<TKey, TValue> tryGetValueDelegate )
        {
            if ( ReferenceEquals( null, tryGetValueDelegate ) )
            {
                throw new ArgumentNullException( "tryGetValueDelegate" );
            }

            _Key = key;
            _TryGetValueDelegate = tryGetValueDelegate;
        }

        #endregion


        #region Methods

        /// <summary>
        /// The flag is tested again under the lock so concurrent first reads call the delegate only
        /// once. It is set even when the lookup fails, so a missing key is never retried.
        /// </summary>
        private void CheckValue()
        {
            TValue result;

            lock ( _SyncRoot )
            {
                if ( !_ValueChecked )
                {
                    // Not yet tested, do it now.
                    if ( _TryGetValueDelegate( _Key, out result ) )
                    {
                        _Value = new WeakReference<TValue>( result );
                    }

                    _ValueChecked = true;
                }
            }
        }

        #endregion
    }
}
