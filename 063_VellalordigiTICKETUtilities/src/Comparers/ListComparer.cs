/*
 * Compares lists for equality in two parallel forms, one for non-generic IList with an
 * IEqualityComparer and one for IList<T> with an IEqualityComparer<T>. Instance Equals and
 * GetHashCode compare the items in order with the stored element comparer. The static IsEqual
 * overloads choose between that ordered check and an order-ignoring one, supplying a default
 * element comparer when none is given. The order-ignoring check matches each item of the first
 * list to an unused equal item of the second, so duplicates must occur the same number of times.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Utilities.Comparers
{
    public class ListComparer : EqualityComparer<IList>
    {
        /// <summary>
        /// The shared instance is built by the parameterless constructor, so it compares elements
        /// with ObjectEqualityComparer.
        /// </summary>
        private static ListComparer _Default = new ListComparer();

        /// <summary>
        /// Equals and GetHashCode both use this comparer. Equal lists hash alike as long as this
        /// comparer's own Equals and GetHashCode agree.
        /// </summary>
        private IEqualityComparer _ElementComparer;

        public ListComparer(IEqualityComparer elementComparer)
        {
            _ElementComparer = elementComparer;
        }

        public ListComparer() : this(new ObjectEqualityComparer())
        {
        }

        /// <summary>
        /// Instance equality is always order-sensitive, and two null lists count as equal. Order is
        /// ignored only through the static IsEqual with ignoreSequence true.
        /// </summary>
        public override bool Equals(IList value1, IList value2)
        {
            return IsEqualSequence(value1, value2, _ElementComparer);
        }

        /// <summary>
        /// The hash is built from the items in order with the element comparer, so two lists that
        /// Equals reports as equal hash alike.
        /// </summary>
        public override int GetHashCode(IList obj)
        {
            // Equals accepts null lists, but hashing a null list throws.
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            var hash = 17;
            foreach (var item in obj)
            {
                // Null items add 0, so lists may contain nulls. unchecked lets long lists wrap
                // instead of overflowing. Example: with items hashing to 1 and 2, 17*31+1 = 528,
                // then 528*31+2 = 16370.
                hash = unchecked(hash * 31 + (item == null ? 0 : _ElementComparer.GetHashCode(item)));
            }

            return hash;
        }

        public static ListComparer Default
        {
            get { return _Default; }
        }

        public static bool IsEqual(IList value1, IList value2)
        {
            // With no comparer given, these static overloads use the comparer from
            // EqualityComparer.GetDefault for object, not the instance's ObjectEqualityComparer.
            return IsEqual(value1, value2, EqualityComparer.GetDefault(typeof (object)));
        }

        public static bool IsEqual(IList value1, IList value2, bool ignoreSequence)
        {
            return
                IsEqual(value1, value2, EqualityComparer.GetDefault(typeof (object)), ignoreSequence);
        }

        public static bool IsEqual(IList value1, IList value2, IEqualityComparer itemComparer)
        {
            return IsEqual(value1, value2, itemComparer, false);
        }

        public static bool IsEqual(IList value1, IList value2, IEqualityComparer itemComparer, bool ignoreSequence)
        {
            return ignoreSequence
                ? IsEqualNonSequence(value1, value2, itemComparer)
                : IsEqualSequence(value1, value2, itemComparer);
        }

        /// <summary>
        /// Example: [a,a,b] against [a,b,b]. The first a takes position 0, leaving [1,2]. The
        /// second a finds no equal item there, so the result is false even though both lists hold
        /// the same distinct values. Running time grows with the product of the two counts.
        /// </summary>
        private static bool IsEqualNonSequence(IList value1, IList value2, IEqualityComparer comparer)
        {
            bool isEqual;

            if (value1 == null)
            {
                // Unlike the ordered check, there is no same-reference shortcut, so one list
                // compared with itself is still matched item by item.
                isEqual = value2 == null;
            }
            else if (value2 == null)
            {
                isEqual = false;
            }
            else
            {
                // Checking the counts first means that once every value1 item is matched, no
                // value2 item is left over. Two empty lists are equal.
                if (value1.Count == value2.Count)
                {
                    isEqual = true;

                    // Holds the positions in value2 that are not yet matched, so each value2 item
                    // can satisfy only one value1 item.
                    var itemValue2Indexes = new List<int>();

                    for (var value2Index = 0; value2Index < value2.Count; value2Index++)
                    {
                        itemValue2Indexes.Add(value2Index);
                    }

                    foreach (var value1Item in value1)
                    {
                        var value2Index = -1;
                        for (var value2IndexIndex = 0; value2IndexIndex < itemValue2Indexes.Count; value2IndexIndex++)
                        {
                            if (comparer.Equals(value1Item, value2[itemValue2Indexes[value2IndexIndex]]))
                            {
                                // The stored value is a position within the index list, not in
                                // value2, so that RemoveAt removes the matched entry.
                                value2Index = value2IndexIndex;
                                break;
                            }
                        }

                        if (value2Index == -1)
                        {
                            isEqual = false;
                            break;
                        }
                        else
                        {
                            itemValue2Indexes.RemoveAt(value2Index);
                        }
                    }
                }
                else
                {
                    isEqual = false;
                }
            }

            return isEqual;
        }

        private static bool IsEqualSequence(IList value1, IList value2, IEqualityComparer comparer)
        {
            bool isEqual;

            if ((value1 == null) && (value2 == null))
            {
                isEqual = true;
            }
            else if ((value1 == null) || (value2 == null))
            {
                isEqual = false;
            }
            else if ((object) value1 == (object) value2)
            {
                // The same reference means equal, without comparing any items.
                isEqual = true;
            }
            else
            {
                if (value1.Count == value2.Count)
                {
                    isEqual = true;

                    // Stops at the first position where the items differ.
                    for (var itemIndex = 0; itemIndex < value1.Count; itemIndex++)
                    {
                        if (!comparer.Equals(value1[itemIndex], value2[itemIndex]))
                        {
                            isEqual = false;
                            break;
                        }
                    }
                }
                else
                {
                    isEqual = false;
                }
            }

            return isEqual;
        }
    }

    /// <summary>
    /// Generic counterpart with the same rules. Its default element comparer is
    /// EqualityComparer&lt;T&gt;.Default, which is also used by the static overloads without a
    /// comparer.
    /// </summary>
    public class ListComparer<T> : EqualityComparer<IList<T>>
    {
        /// <summary>
        /// Static fields of a generic class are per type argument, so each T gets its own default
        /// instance.
        /// </summary>
        private static ListComparer<T> _Default = new ListComparer<T>();

        private IEqualityComparer<T> _ElementComparer;

        public ListComparer(IEqualityComparer<T> elementComparer)
        {
            _ElementComparer = elementComparer;
        }

        public ListComparer() : this(EqualityComparer<T>.Default)
        {
        }

        public override bool Equals(IList<T> value1, IList<T> value2)
        {
            return IsEqualSequence(value1, value2, _ElementComparer);
        }

        /// <summary>
        /// The hash is built from the items in order with the element comparer, as in the
        /// non-generic class.
        /// </summary>
        public override int GetHashCode(IList<T> obj)
        {
            // As in the non-generic class, hashing a null list throws, while the equality methods
            // accept nulls.
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            return HashCodeHelper.GetHashCode(obj, _ElementComparer);
        }

        public static ListComparer<T> Default
        {
            get { return _Default; }
        }

        public static bool IsEqual([CanBeNull] IList<T> value1, [CanBeNull] IList<T> value2)
        {
            return IsEqual(value1, value2, EqualityComparer<T>.Default);
        }

        public static bool IsEqual([CanBeNull] IList<T> value1, [CanBeNull] IList<T> value2, bool ignoreSequence)
        {
            return IsEqual(value1, value2, EqualityComparer<T>.Default, ignoreSequence);
        }

        public static bool IsEqual([CanBeNull] IList<T> value1, [CanBeNull] IList<T> value2,
                                   [NotNull] IEqualityComparer<T> itemComparer)
        {
            return IsEqual(value1, value2, itemComparer, false);
        }

        public static bool IsEqual([CanBeNull] IList<T> value1, [CanBeNull] IList<T> value2,
                                   [NotNull] IEqualityComparer<T> itemComparer, bool ignoreSequence)
        {
            return ignoreSequence
                ? IsEqualNonSequence(value1, value2, itemComparer)
                : IsEqualSequence(value1, value2, itemComparer);
        }

        /// <summary>
        /// The same multiset matching as the non-generic version: each value1 item takes the first
        /// unused equal value2 position.
        /// </summary>
        private static bool IsEqualNonSequence(IList<T> value1, IList<T> value2, IEqualityComparer<T> comparer)
        {
            bool isEqual;

            if (value1 == null)
            {
                isEqual = value2 == null;
            }
            else if (value2 == null)
            {
                isEqual = false;
            }
            else
            {
                if (value1.Count == value2.Count)
                {
                    isEqual = true;

                    // Holds the value2 positions still free to match, and shrinks by one for each
                    // value1 item that is matched.
                    var itemValue2Indexes = new List<int>();

                    for (var value2Index = 0; value2Index < value2.Count; value2Index++)
                    {
                        itemValue2Indexes.Add(value2Index);
                    }

                    foreach (var value1Item in value1)
                    {
                        var value2Index = -1;

                        for (var value2IndexIndex = 0; value2IndexIndex < itemValue2Indexes.Count; value2IndexIndex++)
                        {
                            if (comparer.Equals(value1Item, value2[itemValue2Indexes[value2IndexIndex]]))
                            {
                                // The position is within itemValue2Indexes, which the RemoveAt
                                // below needs.
                                value2Index = value2IndexIndex;
                                break;
                            }
                        }

                        if (value2Index == -1)
                        {
                            isEqual = false;
                            break;
                        }
                        else
                        {
                            itemValue2Indexes.RemoveAt(value2Index);
                        }
                    }
                }
                else
                {
                    isEqual = false;
                }
            }

            return isEqual;
        }

        private static bool IsEqualSequence(IList<T> value1, IList<T> value2, IEqualityComparer<T> comparer)
        {
            bool isEqual;

            if ((value1 == null) && (value2 == null))
            {
                isEqual = true;
            }
            else if ((value1 == null) || (value2 == null))
            {
                isEqual = false;
            }
            else if ((object) value1 == (object) value2)
            {
                // The same reference skips the item loop.
                isEqual = true;
            }
            else
            {
                if (value1.Count == value2.Count)
                {
                    isEqual = true;

                    for (var itemIndex = 0; itemIndex < value1.Count; itemIndex++)
                    {
                        // Items are compared position by position, so [1,2] and [2,1] differ here.
                        if (!comparer.Equals(value1[itemIndex], value2[itemIndex]))
                        {
                            isEqual = false;
                            break;
                        }
                    }
                }
                else
                {
                    isEqual = false;
                }
            }

            return isEqual;
        }
    }
}
