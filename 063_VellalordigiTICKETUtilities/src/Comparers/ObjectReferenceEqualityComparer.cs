/*
 * Non-generic comparer treating objects as equal only when both are null or both are the same
 * instance; null hashes to 0.
 */
using System;
using System.Collections;

namespace Vellalor.digiTICKET.Utilities.Comparers
{
    public class ObjectReferenceEqualityComparer : IEqualityComparer
    {
        bool IEqualityComparer.Equals(object x, object y)
        {
            return x != null
                    ? y != null && ReferenceEquals(x, y)
                    : y == null;
        }

        public int GetHashCode(object obj)
        {
            return obj == null ? 0 : obj.GetHashCode();
        }
    }
}
