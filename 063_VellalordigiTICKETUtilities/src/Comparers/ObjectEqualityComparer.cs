/*
 * Compares arbitrary objects by their own Equals and GetHashCode, treating two nulls as equal,
 * null and non-null as unequal, and hashing null to zero.
 */
using System;

namespace Vellalor.digiTICKET.Utilities.Comparers
{
    public class ObjectEqualityComparer : System.Collections.IEqualityComparer
    {
        #region IEqualityComparer interface
		bool System.Collections.IEqualityComparer.Equals(object x, object y)
		{
		    return x == null ? y == null
                             : y != null
                             ? x.Equals(y)
                             : false;
        }

		public int GetHashCode(object obj)
		{
            return obj == null ? 0 : obj.GetHashCode();
		}
        #endregion
    }
}
