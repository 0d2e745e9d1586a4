/*
 * Compares device addresses by their 64-bit value, and hashes that same value, so equal addresses
 * always land in the same bucket of a hash set or Distinct call.
 */
using System.Collections.Generic;

namespace System.Native
{
    // Moved out of Win32.Misc.cs, which can't come in whole.
    public static partial class Win32
    {
        private class BT_ADDRComparer : IEqualityComparer<BT_ADDR>
        {
            public bool Equals(BT_ADDR x, BT_ADDR y)
            {
                return x.ToInt64() == y.ToInt64();
            }

            public int GetHashCode(BT_ADDR obj)
            {
                return obj.ToInt64().GetHashCode();
            }
        }
    }
}
