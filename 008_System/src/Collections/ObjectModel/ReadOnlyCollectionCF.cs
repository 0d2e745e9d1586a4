/*
 * Wraps a list as a ReadOnlyCollection and also exposes IReadOnlyList, whose indexer forwards to
 * the base read-only indexer.
 */
using System.Collections.Generic;

namespace System.Collections.ObjectModel
{
    public class ReadOnlyCollectionCF<T> : ReadOnlyCollection<T>, IReadOnlyList<T>
    {
        public ReadOnlyCollectionCF(IList<T> list) : base(list) { }

        T IReadOnlyList<T>.this[int a]
        {
            get
            {
                return this[a];
            }
        }
    }
}
