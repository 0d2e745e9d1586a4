/*
 * Compares arrays by content. Two arrays are equal when both are null, when they are the same
 * instance, or when they have the same length and each pair of elements is equal under an element
 * comparer; the checks run in that order. The non-generic comparer handles any Array through
 * GetValue and enumeration, and the generic one indexes T[] directly. Each comparer hashes with
 * the same element comparer it uses for Equals, so arrays that compare equal also hash alike.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Utilities.Comparers
{
    public class ArrayEqualityComparer : EqualityComparer<Array>
    {
        /// <summary>
        /// Shared instance that uses the default element comparer set up by the parameterless
        /// constructor.
        /// </summary>
        public static readonly ArrayEqualityComparer Default = new ArrayEqualityComparer();

        private IEqualityComparer _ElementComparer;
        public ArrayEqualityComparer(IEqualityComparer elementComparer)
        {
            _ElementComparer = elementComparer;
        }
        public ArrayEqualityComparer()
            : this(new ObjectEqualityComparer())
        { }

        public override bool Equals(Array x, Array y)
        {
            bool returnValue;
            if (x == null && y == null)
            {
                returnValue = true;
            }
            else if (x == null || y == null)
            {
                returnValue = false;
            }
            else if (ReferenceEquals(x, y))
            {
                returnValue = true;
            }
            else if (x.Length != y.Length)
            {
                returnValue = false;
            }
            else
            {
                returnValue = true;
                // GetValue(int) needs a one-dimensional array. The loop stops at the first pair
                // that the element comparer rejects.
                for (int i = 0; i < x.Length; i++)
                {
                    if (!_ElementComparer.Equals(x.GetValue(i), y.GetValue(i)))
                    {
                        returnValue = false;
                        break;
                    }
                }
            }
            return returnValue;
        }

        public override int GetHashCode(Array obj)
        {
            // A null array throws here, even though Equals counts two null arrays as equal.
            if (obj == null) { throw new ArgumentNullException("obj"); }
            // Starts from 17 and folds in each element as hash * 31 + elementHash. Null elements
            // add 0, and overflow wraps around. For element hashes 1 and 2: 17*31+1 = 528, then
            // 528*31+2 = 16370.
            int hash = 17;
            // foreach visits every element of every dimension.
            foreach (object value in obj)
            {
                hash = unchecked(hash * 31 + (value == null ? 0 : _ElementComparer.GetHashCode(value)));
            }
            return hash;
        }
    }

    public class ArrayEqualityComparer<T> : EqualityComparer<T[]>
    {
        private IEqualityComparer<T> _ElementComparer;
        public ArrayEqualityComparer(IEqualityComparer<T> elementComparer)
        {
            _ElementComparer = elementComparer;
        }
        /// <summary>
        /// Falls back to EqualityComparer&lt;T&gt;.Default, so elements compare through
        /// IEquatable&lt;T&gt; when T implements it, and through Object.Equals otherwise.
        /// </summary>
        public ArrayEqualityComparer()
            : this(EqualityComparer<T>.Default)
        { }

        public override bool Equals(T[] x, T[] y)
        {
            bool returnValue;
            if (x == null && y == null)
            {
                returnValue = true;
            }
            else if (x == null || y == null)
            {
                returnValue = false;
            }
            else if (ReferenceEquals(x, y))
            {
                returnValue = true;
            }
            else if (x.Length != y.Length)
            {
                returnValue = false;
            }
            else
            {
                returnValue = true;
                for (int i = 0; i < x.Length; i++)
                {
                    if (!_ElementComparer.Equals(x[i], y[i]))
                    {
                        returnValue = false;
                        break;
                    }
                }
            }
            return returnValue;
        }

        public override int GetHashCode(T[] obj)
        {
            if (obj == null) { throw new ArgumentNullException("obj"); }
            // Passes the same element comparer that Equals uses, so hashing and equality agree.
            return HashCodeHelper.GetHashCode(obj, _ElementComparer);
        }
    }
}
