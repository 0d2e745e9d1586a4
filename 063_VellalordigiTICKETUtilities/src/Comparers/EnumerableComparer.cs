namespace Vellalor.digiTICKET.Utilities.Comparers {
    using System.Collections;
    using System.Collections.Generic;


    /// <summary>
    /// A comparer that compares two collections.
    /// </summary>
    /// <remarks>
    /// This comparer ignores sequence by default
    /// </remarks>
    public class EnumerableComparer : EqualityComparer<IEnumerable> {
        /// <summary>
        /// Determines whether the specified objects are equal.
        /// </summary>
        /// <returns>
        /// true if the specified objects are equal; otherwise, false.
        /// </returns>
        /// <param name="value1">The first object  of type <paramref name="T"/> to compare.</param><param name="value2">The second object of type <paramref name="T"/> to compare.</param>
        public override bool Equals(IEnumerable value1, IEnumerable value2) {
            // Instance equality always ignores order, unlike the static IsEqual overloads, which
            // compare in order unless ignoreSequence is true.
            return IsEqualNonSequence(value1, value2, this._ElementComparer);
        }

        /// <summary>
        /// Returns a hash code for the specified object.
        /// </summary>
        /// <returns>
        /// A hash code for the specified object.
        /// </returns>
        /// <param name="obj">The <see cref="T:System.Object"/> for which a hash code is to be returned.</param><exception cref="T:System.ArgumentNullException">The type of <paramref name="obj"/> is a reference type and <paramref name="obj"/> is null.</exception>
        public override int GetHashCode(IEnumerable obj) {
            if (obj == null)
            { throw new System.ArgumentNullException("obj"); }
            // The element hashes are summed, so the order does not matter, as in Equals.
            int hash = 17;
            foreach (object item in obj) {
                hash = unchecked(hash + (item == null ? 0 : this._ElementComparer.GetHashCode(item)));
            }
            return hash;
        }

        /// <summary>
        /// Gets the default comparer for this type
        /// </summary>
        public static new EqualityComparer<IEnumerable> Default { get { return new EnumerableComparer(); } }

        /// <summary>
        /// Used only by the instance Equals; the static overloads take their own comparer.
        /// </summary>
        private readonly IEqualityComparer _ElementComparer;

        /// <summary>
        /// Initializes a new instance of the <see cref="EnumerableComparer"/> class.
        /// </summary>
        /// <param name="elementComparer">An element comparer.</param>
        public EnumerableComparer(IEqualityComparer elementComparer) {
            this._ElementComparer = elementComparer;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="EnumerableComparer"/> class.
        /// </summary>
        public EnumerableComparer() : this(new ObjectEqualityComparer()) { }

        /// <summary>
        /// Determines whether the specified list of values are equal.
        /// </summary>
        /// <param name="value1">The first list.</param>
        /// <param name="value2">The second list.</param>
        /// <returns>
        /// true if the specified values are equal; otherwise, false.
        /// </returns>
        public static bool IsEqual(IEnumerable value1, IEnumerable value2) {
            // Defaults to ordered comparison with the object default comparer.
            return EnumerableComparer.IsEqual(value1, value2, EqualityComparer.GetDefault(typeof(object)), false);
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
        public static bool IsEqual(IEnumerable value1, IEnumerable value2, bool ignoreSequence) {
            return IsEqual(value1, value2, EqualityComparer.GetDefault(typeof(object)), ignoreSequence);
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
        public static bool IsEqual(IEnumerable value1, IEnumerable value2, IEqualityComparer itemComparer) {
            return EnumerableComparer.IsEqual(value1, value2, itemComparer, false);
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
        public static bool IsEqual(IEnumerable value1, IEnumerable value2, IEqualityComparer itemComparer, bool ignoreSequence) {
            return ignoreSequence ? IsEqualNonSequence(value1, value2, itemComparer) : IsEqualSequence(value1, value2, itemComparer);
        }

        /// <summary>
        /// Multiset comparison: each item of value1 consumes one matching item of value2, so
        /// duplicates must appear the same number of times. For example, {1,1,2} against {1,2,2}
        /// fails because the second 1 finds no partner. Cost is quadratic in the item count.
        /// </summary>
        private static bool IsEqualNonSequence(IEnumerable value1, IEnumerable value2, IEqualityComparer comparer) {
            bool result = false;
            if (value1 == null) {

                // Two nulls are equal; one null against a collection is not equal, even an empty
                // one.
                result = value2 == null;
            } else if (value2 == null) {
                result = false;
            } else {
                result = true;
                // A copy of value2 is taken so that matched items can be removed without changing
                // the caller's collection.
                IList remaining = value2.GetToList();
                foreach (object item in value1) {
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
                    // Removing the match stops one item of value2 from pairing with two equal
                    // items of value1.
                    remaining.RemoveAt(matchPos);
                }

                // Leftover items mean value2 was longer, for example {1} against {1,1}.
                result = result && remaining.Count == 0;
            }

            return result;

        }
        /// <summary>
        /// Ordered comparison: equal only if both sequences have the same length and the items
        /// match pair by pair.
        /// </summary>
        private static bool IsEqualSequence(IEnumerable value1, IEnumerable value2, IEqualityComparer comparer) {
            bool result;
            if (value1 == null && value2 == null) { result = true; } else if (value1 == null || value2 == null) { result = false; } else {
                // The same instance is equal without enumerating, which also avoids running a
                // single-pass enumerable twice.
                if (object.ReferenceEquals(value1, value2)) {
                    result = true;
                } else {
                    result = true;
                    IEnumerator e1 = value1.GetEnumerator();
                    IEnumerator e2 = value2.GetEnumerator();
                    bool eof = false;
                    while (!eof) {
                        // Both enumerators advance every round, so the length difference shows up
                        // on the first round where only one of them moves.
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
                            // value1 is exhausted: equal only if value2 ended on the same round.
                            result = !e2Next;
                            eof = true;
                        }
                    }
                }
            }
            return result;
        }
    }
}
