/*
 * Exposes a sorted collection through the non-generic ICollection interface by forwarding Count,
 * IsSynchronized, SyncRoot and CopyTo to protected members of OrderedEnumerable, which keeps the
 * items in comparer order. The constructors only pass the source and comparer on to the base. A
 * constructor given no comparer ends up with Comparer.Default there.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Utilities.Collections.Ordered
{
    /// <summary>
    /// Provides an array of items kept in sorted order.
    /// </summary>
    public class OrderedCollection : OrderedEnumerable, ICollection
    {
        /// <inheritdoc />
        public OrderedCollection()
        {
        }

        /// <inheritdoc />
        public OrderedCollection([NotNull]IEnumerable source, [NotNull]IComparer comparer)
             : base(source, comparer)
        {
        }

        /// <inheritdoc />
        public OrderedCollection([NotNull]IEnumerable source)
             : base(source)
        {
        }

        /// <inheritdoc />
        public OrderedCollection([NotNull]IComparer comparer)
             : base(comparer)
        {
        }
        /// <inheritdoc />
        public int Count
        {
            get
            {
                // Reflects the items held by the base, including any added through its sorted
                // insert path.
                return ItemCount;
            }
        }

        /// <inheritdoc />
        public bool IsSynchronized
        {
            get
            {
                return ItemsSynchronized;
            }
        }

        /// <inheritdoc />
        public object SyncRoot
        {
            get
            {
                return ItemsSyncRoot;
            }
        }/// <inheritdoc />
        public void CopyTo(Array array, int index)
        {
            // No argument checks are made here; array and index go unchanged to CopyItemsTo.
            CopyItemsTo(array, index);
        }
    }
}
