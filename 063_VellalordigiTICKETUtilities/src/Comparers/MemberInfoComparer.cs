using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Vellalor.digiTICKET.Utilities.Comparers
{
    /// <summary>Provides default equality comparison for instances of <see cref="MemberInfo"/>.</summary>
    public class MemberInfoComparer : IEqualityComparer<MemberInfo>
    {
        #region Members

        private static MemberInfoComparer _Default = new MemberInfoComparer();

        #endregion

        #region Methods

        /// <summary>Returns whether two <see cref="MemberInfo"/>s are equal.</summary>
        /// <param name="x">The first <see cref="MemberInfo"/> to compare.</param>
        /// <param name="y">The second <see cref="MemberInfo"/> to compare.</param>
        /// <returns>Returns whether <paramref name="x"/> is equal to <paramref name="y"/>.</returns>
        public bool Equals(MemberInfo x, MemberInfo y)
        {
            // Members with different hash codes are unequal; otherwise the identifying parts are
            // compared.
            return GetHashCode(x) == GetHashCode(y) && x.DeclaringType.Equals(y.DeclaringType) && x.ReflectedType.Equals(y.ReflectedType) && x.MemberType == y.MemberType && x.MetadataToken == y.MetadataToken && x.Module.Equals(y.Module) && x.Name == y.Name;
        }

        /// <summary>Returns a hash code for <paramref name="obj"/>.</summary>
        /// <param name="obj">The <see cref="MemberInfo"/> to calculate a hash code for.</param>
        /// <returns>Returns a hash code for <paramref name="obj"/>.</returns>
        public int GetHashCode(MemberInfo obj)
        {
            // Null members, or members with no declaring or reflected type, throw instead of
            // hashing, so Equals with a null argument also throws.
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            if (obj.DeclaringType == null)
            {
                throw new InvalidOperationException("Declaring type is null");
            }
            if (obj.ReflectedType == null)
            {
                throw new InvalidOperationException("Reflected type is null");
            }


            // Every part is multiplied by 397 before XOR, and the custom attributes are hashed
            // too, so the result changes if the member's attributes differ.
            return obj.DeclaringType.GetHashCode()*397 ^ HashCodeHelper.GetHashCode(obj.GetCustomAttributes(false).Cast<Attribute>(), AttributeComparer.Default)*397 ^ obj.MemberType.GetHashCode()*397 ^ obj.MetadataToken.GetHashCode()*397 ^ obj.Module.GetHashCode()*397 ^ obj.Name.GetHashCode()*397 ^ obj.ReflectedType.GetHashCode()*397;
        }

        #endregion

        #region Properties

        /// <summary>Gets the default instance of <see cref="MemberInfoComparer"/>.</summary>
        public static MemberInfoComparer Default
        {
            get { return _Default; }
        }

        #endregion
    }
}
