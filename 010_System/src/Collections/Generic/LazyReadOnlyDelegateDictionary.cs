/*
 * Turns a caller-supplied TryGetValue delegate into a LazyReadOnlyDictionary by overriding
 * TryGetValueInternal, the lookup hook the base class declares, to forward each call to that
 * delegate.
 */
using System.Collections.Generic;

namespace System.Collections.Generic
{
    internal class LazyReadOnlyDelegateDictionary<TKey, TValue> : LazyReadOnlyDictionary<TKey, TValue>
    {
        /// <summary>
        /// Set once by a constructor and checked there for null, so TryGetValueInternal can call it
        /// without a check.
        /// </summary>
        private TryGetValueDelegate<TKey, TValue> _TryGetValueDelegate;

        public LazyReadOnlyDelegateDictionary(TryGetValueDelegate<TKey, TValue> tryGetValueDelegate)
        {
            if (tryGetValueDelegate == null)
                throw new ArgumentNullException("tryGetValueDelegate");
            _TryGetValueDelegate = tryGetValueDelegate;
        }
        /// <summary>
        /// Same as the first constructor, but passes the key comparer on to the base class.
        /// </summary>
        public LazyReadOnlyDelegateDictionary(TryGetValueDelegate<TKey, TValue> tryGetValueDelegate, IEqualityComparer<TKey> comparer)
            : base(comparer)
        {
            if (tryGetValueDelegate == null)
                throw new ArgumentNullException("tryGetValueDelegate");
            _TryGetValueDelegate = tryGetValueDelegate;
        }

        protected override bool TryGetValueInternal(TKey key, out TValue value)
        {
            return _TryGetValueDelegate(key, out value);
        }
    }
}
