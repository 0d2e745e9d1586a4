/*
 * Wraps any sequence as a read-only list by answering Count and the indexer through LINQ over the
 * sequence, with no copy taken, so changes to the source show through.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Vellalor.digiTICKET.Utilities.Collections.ReadOnly.Internal {
    internal class AsReadOnlySlow<T> : IReadOnlyList<T> {
        protected IEnumerable<T> Items { get; private set; }

        public AsReadOnlySlow(IEnumerable<T> items) {
            Items = items;
        }

        #region IEnumerable Members
        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }

        public IEnumerator<T> GetEnumerator() {
            return Items.GetEnumerator();
        }
        #endregion

        #region IReadOnlyCollection<T> Members
        public int Count {
            // For a sequence with no collection behind it, both Count and the indexer walk the
            // items again on every read.
            get { return Items.Count(); }
        }
        #endregion

        #region IReadOnlyList<T> Members
        public T this[int index] {
            get { return Items.ElementAt(index); }
        }
        #endregion
    }
}
