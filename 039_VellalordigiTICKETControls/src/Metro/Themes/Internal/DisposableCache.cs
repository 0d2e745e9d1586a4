/*
 * Lazily creates and holds disposable values per key. Each missing value is built once through a
 * factory, and all held values are disposed when the cache itself is disposed. After that, every
 * lookup throws ObjectDisposedException.
 */
using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Themes.Internal
{
    internal class DisposableCache<TKey, TValue> : IDisposable where TValue : IDisposable
    {
        /// <summary>
        /// The factory is called on each miss, once per distinct key under the dictionary's
        /// comparer.
        /// </summary>
        private readonly Func<TKey, TValue> _CreateValueMethod;

        private IDictionary<TKey, TValue> _InternalCollection;

        public TValue this[TKey key]
        {
            get
            {
                EnsureNotDisposed();
                // If the factory throws, nothing is stored and the next lookup for that key calls
                // it again.
                if (!_InternalCollection.TryGetValue(key, out var value))
                {
                    _InternalCollection[key] = (value = _CreateValueMethod(key));
                }
                return value;
            }
        }

        public DisposableCache([NotNull] Func<TKey, TValue> createValueMethod)
        {
            if (createValueMethod == null)
            {
                throw new ArgumentNullException("createValueMethod");
            }
            _CreateValueMethod = createValueMethod;
            _InternalCollection = new Dictionary<TKey, TValue>();
        }

        public DisposableCache([NotNull] Func<TKey, TValue> createValueMethod, IEqualityComparer<TKey> comparer)
        {
            if (createValueMethod == null)
            {
                throw new ArgumentNullException("createValueMethod");
            }
            _CreateValueMethod = createValueMethod;
            // A null comparer makes the dictionary use the default comparer for TKey.
            _InternalCollection = new Dictionary<TKey, TValue>(comparer);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        private void EnsureNotDisposed()
        {
            // The null collection doubles as the disposed flag.
            if (_InternalCollection == null)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only explicit disposal releases the values; the false path does nothing.
            if (!disposing)
            {
                return;
            }
            // Swapping the collection to null first makes a second Dispose return early, so no
            // value is disposed twice.
            IDictionary<TKey, TValue> dictionary = System.Threading.Interlocked.Exchange(ref _InternalCollection, null);
            if (dictionary == null)
            {
                return;
            }
            {
                foreach (TValue value in dictionary.Values)
                {
                    value.Dispose();
                }
                return;
            }
        }
    }
}
