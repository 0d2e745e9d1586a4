/*
 * Orders key/value pairs by key alone using the supplied key comparer, so pairs with equal keys
 * compare as 0 whatever their values.
 */
using System.Collections;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Utilities.Collections {
    internal class KeyComparer<TKey, TValue> : IComparer<KeyValuePair<TKey, TValue>> {
        private readonly IComparer<TKey> _Comparer;

        public KeyComparer(IComparer<TKey> comparer) {
            _Comparer = comparer;
        }

        public int Compare(KeyValuePair<TKey, TValue> x, KeyValuePair<TKey, TValue> y) {
            return _Comparer.Compare(x.Key, y.Key);
        }
    }
}
