namespace Vellalor.digiTICKET.Utilities.Comparers {
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// A comparer that compares two collections.
    /// </summary>
    /// <typeparam name="T">The element type</typeparam>
    /// <remarks>
    /// This comparer cares about sequence by default
    /// </remarks>
    public class EnumerableComparer<T> : EqualityComparer<IEnumerable<T>> {

        /// <summary>
        /// Determines whether the specified objects are equal.
        /// </summary>
        /// <returns>
        /// true if the specified objects are equal; otherwise, false.
        /// </returns>
        /// <param name="value1">The first object  of type <paramref name="T"/> to compare.</param><param name="value2">The second object of type <paramref name="T"/> to compare.</param>
        public override bool Equals(IEnumerable<T> value1, IEnumerable<T> value2) {
            // Instance equality compares in order here, while the non-generic EnumerableComparer
            // ignores order.
            return EnumerableComparer<T>.IsEqualSequence(value1, value2, this._ElementComparer);
        }

        /// <summary>
        /// Returns a hash code for the specified object.
        /// </summary>
        /// <returns>
        /// A hash code for the specified object.
        /// </returns>
        /// <param name="obj">The <see cref="T:System.Object"/> for which a hash code is to be returned.</param><exception cref="T:System.ArgumentNullException">The type of <paramref name="obj"/> is a reference type and <paramref name="obj"/> is null.</exception>
        public override int GetHashCode(IEnumerable<T> obj) {
            if (obj == null)
            { throw new System.ArgumentNullException("obj"); }
            // The hash combines the element hashes in order, so collections that Equals reports
            // as equal hash alike.
            return HashCodeHelper.GetHashCode(obj, this._ElementComparer);
        }

        private readonly IEqualityComparer<T> _ElementComparer;

        /// <summary>
        /// Initializes a new instance of the <see cref="EnumerableComparer{T}"/> class.
        /// </summary>
        /// <param name="elementComparer">An element comparer.</param>
        public EnumerableComparer(IEqualityComparer<T> elementComparer) {
            this._ElementComparer = elementComparer;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="EnumerableComparer{T}"/> class.
        /// </summary>
        public EnumerableComparer() : this(EqualityComparer<T>.Default) { }

        /// <summary>
        /// Determines whether the specified list of values are equal.
        /// </summary>
        /// <param name="value1">The first list.</param>
        /// <param name="value2">The second list.</param>
        /// <returns>
        /// true if the specified values are equal; otherwise, false.
        /// </returns>
        public static bool IsEqual(IEnumerable<T> value1, IEnumerable<T> value2) {
            return EnumerableComparer<T>.IsEqual(value1, value2, EqualityComparer<T>.Default, false);
        }


        /// <summary>
        /// Determines whether the specified list of values are equal.
        /// </summary>
        /// <param name="value1">The first list.</param>
        /// <param name="value2">The second list.</param>
        /// <param name="ignoreSequence">if set to <c>true</c> [ignore sequence].</param>
        /// <returns>
        /// true if the specified values are equal; otherwise, false.
        /// </returns>
        public static bool IsEqual(IEnumerable<T> value1, IEnumerable<T> value2, bool ignoreSequence) {
            return IsEqual(value1, value2, EqualityComparer<T>.Default, ignoreSequence);
        }


        /// <summary>
        /// Determines whether the specified list of values are equal.
        /// </summary>
        /// <param name="value1">The first list.</param>
        /// <param name="value2">The second list.</param>
        /// <param name="itemComparer">The elements' comparer</param>
        /// <returns>
        /// true if the specified values are equal; otherwise, false.
        /// </returns>
        public static bool IsEqual(IEnumerable<T> value1, IEnumerable<T> value2, IEqualityComparer<T> itemComparer) {
            return EnumerableComparer<T>.IsEqual(value1, value2, itemComparer, false);
        }


        /// <summary>
        /// Determines whether the specified list of values are equal.
        /// </summary>
        /// <param name="value1">The first list.</param>
        /// <param name="value2">The second list.</param>
        /// <param name="itemComparer">The elements' comparer</param>
        /// <param name="ignoreSequence">if set to <c>true</c> [ignore sequence].</param>
        /// <returns>
        /// true if the specified values are equal; otherwise, false.
        /// </returns>
        public static bool IsEqual(IEnumerable<T> value1, IEnumerable<T> value2, IEqualityComparer<T> itemComparer, bool ignoreSequence) {
            return ignoreSequence ? IsEqualNonSequence(value1, value2, itemComparer) : IsEqualSequence(value1, value2, itemComparer);
        }

        /// <summary>
        /// Multiset comparison: each item of value1 consumes one equal item of value2, so duplicate
        /// counts must agree. Cost is quadratic in the item count.
        /// </summary>
        private static bool IsEqualNonSequence(IEnumerable<T> value1, IEnumerable<T> value2, IEqualityComparer<T> comparer) {
            bool result = false;
            if (value1 == null) {

                result = value2 == null;
            } else if (value2 == null) {
                result = false;
            } else {
                result = true;
                // ToList copies value2, so removals never touch the caller's collection.
                List<T> remaining = value2.ToList();
                foreach (T item in value1) {
                    int matchPos = -1;
                    for (int i = 0; i < remaining.Count; i++) {
                        if (comparer.Equals(item, remaining[i])) {
                            matchPos = i;
                            break;
                        }
                    }
                    if (matchPos == -1) {
                        result = false;
                        break;
                    }
                    // Each item of value2 may pair with one item of value1 only.
                    remaining.RemoveAt(matchPos);
                }

                // Unmatched items left in value2 mean it held more items than value1.
                result = result && remaining.Count == 0;
            }

            return result;

        }
        private static bool IsEqualSequence(IEnumerable<T> value1, IEnumerable<T> value2, IEqualityComparer<T> comparer) {
            bool result;
            if (value1 == null && value2 == null) { result = true; } else if (value1 == null || value2 == null) { result = false; } else {
                // The same instance is equal without enumerating it.
                if (object.ReferenceEquals(value1, value2)) {
                    result = true;
                } else {
                    result = true;
                    // Both enumerators are disposed even when the loop stops early on a mismatch.
                    using (IEnumerator<T> e1 = value1.GetEnumerator()) {
                        using (IEnumerator<T> e2 = value2.GetEnumerator()) {
                            bool eof = false;
                            while (!eof) {
                                bool e1Next = e1.MoveNext();
                                bool e2Next = e2.MoveNext();
                                if (e1Next) {
                                    if (!e2Next) {
                                        // x has more than y
                                        result = false;
                                        eof = true;
                                    } else if (!comparer.Equals(e1.Current, e2.Current)) {
                                        result = false;
                                        eof = true;
                                    }
                                } else {
                                    // value1 has ended: equal only if value2 ended on the same
                                    // round.
                                    result = !e2Next;
                                    eof = true;
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }
    }
}
