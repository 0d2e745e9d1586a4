/*
 * Marks a member as read-only or not, and exposes shared Yes, No and Default instances. Equality
 * and hashing depend only on the flag, so Default equals No, and IsDefaultAttribute is true for
 * any instance built with false.
 */
using System;

namespace System.ComponentModel
{
    [AttributeUsage(
            AttributeTargets.All)]
    public sealed class ReadOnlyAttribute : AttributeCF
    {
        public static readonly ReadOnlyAttribute No = new ReadOnlyAttribute(false);
        public static readonly ReadOnlyAttribute Yes = new ReadOnlyAttribute(true);
        public static readonly ReadOnlyAttribute Default = new ReadOnlyAttribute(false);

        public bool IsReadOnly { get; private set; }

        public ReadOnlyAttribute(bool readOnly)
        {
            IsReadOnly = readOnly;
        }

        public override int GetHashCode()
        {
            return IsReadOnly.GetHashCode();
        }

        public override bool Equals(object o)
        {
            // A null argument or any other type returns false before the cast.
            if (!(o is ReadOnlyAttribute))
                return false;

            return ((ReadOnlyAttribute)o).IsReadOnly.Equals(IsReadOnly);
        }

        public override bool IsDefaultAttribute()
        {
            return Equals(Default);
        }
    }
}
