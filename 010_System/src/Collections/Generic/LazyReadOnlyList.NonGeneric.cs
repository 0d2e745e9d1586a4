/*
 * Provides a read-only, index-based lookup over the lazy collection by passing each read to the
 * base TryGetItem.
 */
using System.Native;

namespace System.Collections.Generic
{
    internal abstract class LazyReadOnlyList : LazyReadOnlyCollection, IReadOnlyList
    {
        public object this[int index]
        {
            get
            {
                object value;
                // The success flag is ignored, so a failed lookup returns whatever TryGetItem left
                // in value.
                TryGetItem(index, out value);
                return value;
            }
        }

        protected LazyReadOnlyList()
        {
            // do nothing.
        }
    }
}
