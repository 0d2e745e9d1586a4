/*
 * Gives a read-only collection positional access. Every constructor passes its arguments unchanged
 * to the base collection, which keeps the items and the optional equality comparer, and the
 * indexer reads through the base's GetItem.
 */
using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Utilities.Collections.ReadOnly
{
    public abstract class ReadOnlyListBase<T> : ReadOnlyCollectionBase<T>, IReadOnlyList<T>
    {
        protected
            ReadOnlyListBase()
        {
        }

        protected
            ReadOnlyListBase([NotNull] IEnumerable<T> items)
            : base(items)
        {
        }

        protected
            ReadOnlyListBase([CanBeNull] IEqualityComparer<T> comparer)
            : base(comparer)
        {
        }

        protected
            ReadOnlyListBase([NotNull] IEnumerable<T> items, [CanBeNull] IEqualityComparer<T> comparer)
            : base(items, comparer)
        {
        }

        protected
            ReadOnlyListBase([NotNull] IList<T> items)
            : base(items)
        {
        }

        protected
            ReadOnlyListBase([NotNull] IList<T> items, [CanBeNull] IEqualityComparer<T> comparer)
            : base(items, comparer)
        {
        }

        protected
            ReadOnlyListBase(int capacity)
            : base(capacity)
        {
        }

        protected
            ReadOnlyListBase(int capacity, [CanBeNull] IEqualityComparer<T> comparer)
            : base(capacity, comparer)
        {
        }

        /// <summary>
        /// The indexer has only a getter, so derived lists allow positional reads but no
        /// replacement of items. How an out-of-range index is handled is up to GetItem.
        /// </summary>
        public T this[int index]
        {
            get { return GetItem(index); }
        }
    }
}
