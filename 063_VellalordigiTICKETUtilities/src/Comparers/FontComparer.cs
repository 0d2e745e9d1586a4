/*
 * Font equality comparer that allows null on either side in comparisons, defers to Font.Equals for
 * two distinct instances, and offers a shared instance through Default.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Vellalor.digiTICKET.Utilities.Comparers
{
    public class FontComparer
        : EqualityComparer<Font>
    {
        // --------
        // IEqualityComparer<Font>
        // --------

        public override bool Equals(Font x, Font y)
        {
            return IsEqual(x, y);
        }

        public override int GetHashCode(Font obj)
        {
            // Unlike Equals, a null font is rejected here.
            if (obj == null)
                throw new ArgumentNullException("obj");

            return obj.GetHashCode();
        }

        // --------

        public static EqualityComparer<Font> Default
        {
            get { return _Default; }
        }
        private static EqualityComparer<Font> _Default = new FontComparer();

        // --------

        public static bool IsEqual(Font value1, Font value2)
        {
            // Same reference, both null included, is equal; exactly one null is unequal; otherwise
            // Font.Equals decides.
            var result =
                ReferenceEquals(value1, value2)
                    ? true
                    : value1 == null
                        ? value2 == null
                        : value2 != null && value1.Equals(value2);
            return result;
        }
    }
}
