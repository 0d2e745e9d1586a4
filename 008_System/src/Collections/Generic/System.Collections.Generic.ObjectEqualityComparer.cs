/*
 * Compares and hashes arbitrary objects with null handled. Two nulls are equal, null never equals
 * a non-null value, and null hashes to zero.
 */
using System.Collections;
using System.Collections.Generic;

namespace System.Collections.Generic
{
    class ObjectEqualityComparer : IEqualityComparer
    {
        #region IEqualityComparer Members

        /// <summary>
        /// Equals is implemented explicitly, so it is reachable only through an IEqualityComparer
        /// reference. Non-null pairs are decided by x.Equals(y).
        /// </summary>
        bool IEqualityComparer.Equals(object x, object y)
        {
            if (x != null)
                return (y != null) && x.Equals(y);
            return (y == null);
        }

        public int GetHashCode(object obj)
        {
            return ((obj != null) ? obj.GetHashCode() : 0);
        }

        #endregion
    }
}
