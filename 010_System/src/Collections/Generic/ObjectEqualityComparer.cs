/*
 * Compares and hashes objects through their own Equals and GetHashCode, with null handled
 * explicitly.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace System.Collections.Generic
{
    public class ObjectEqualityComparer : IEqualityComparer
    {
        bool IEqualityComparer.Equals( object x, object y )
        {
            // Two nulls are equal, and a null never equals a non-null.
            return x != null ? y != null && x.Equals( y ) : y == null;
        }

        public int GetHashCode( object obj )
        {
            return obj == null ? 0 : obj.GetHashCode();
        }
    }
}
