/*
 * Two read-only list views over an existing IList. They hold the list itself rather than a copy,
 * so later changes to it show through. The two-type form exposes a list of TIn as TOut, which the
 * constraint guarantees TIn can be converted to.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    /// <summary>
    /// Read access only: Count, the indexer and enumeration are passed straight to the wrapped
    /// list.
    /// </summary>
    internal class ReadOnlyItems<T> : IReadOnlyList<T>
    {
        private readonly IList<T> _Items;

        public ReadOnlyItems(IList<T> items)
        {
            _Items = items;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _Items.GetEnumerator();
        }

        public int Count
        {
            get
            {
                return _Items.Count;
            }
        }

        public T this[int index]
        {
            get
            {
                return _Items[index];
            }
        }
    }

    /// <summary>
    /// Lets a list of derived items be handed out as a read-only list of the base type without
    /// copying it.
    /// </summary>
    internal class ReadOnlyItems<TIn, TOut> : IReadOnlyList<TOut> where TIn : TOut
    {
        private readonly IList<TIn> _Items;

        public ReadOnlyItems(IList<TIn> items)
        {
            _Items = items;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<TOut> GetEnumerator()
        {
            // Cast turns each element into TOut as enumeration reaches it.
            return _Items.Cast<TOut>().GetEnumerator();
        }

        public int Count
        {
            get
            {
                return _Items.Count;
            }
        }

        public TOut this[int index]
        {
            get
            {
                // The TIn : TOut constraint makes this a plain implicit conversion, with no
                // runtime type check.
                return _Items[index];
            }
        }
    }
}
