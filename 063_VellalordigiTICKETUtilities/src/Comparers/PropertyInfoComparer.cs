using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;

namespace Vellalor.digiTICKET.Utilities.Comparers
{
   /// <summary>
   /// Equality is defined purely by hash codes, so two different properties whose combined hashes
   /// collide compare equal.
   /// </summary>
   public class PropertyInfoComparer : IEqualityComparer<PropertyInfo>
   {
      #region IEqualityComparer<PropertyInfo> Members

      public bool Equals(PropertyInfo x, PropertyInfo y)
      {
         // Equals throws ArgumentNullException if either side is null, because GetHashCode rejects
         // null.
         return GetHashCode(x) == GetHashCode(y);
      }

      public int GetHashCode(PropertyInfo obj)
      {
         if(obj == null)
            throw new ArgumentNullException("obj");

         // Each part is multiplied by 397 before XOR. Since every term gets the same multiplier,
         // swapping two components with equal hashes leaves the result unchanged. Non-public
         // accessors are included via GetGetMethod(true).
         return MemberInfoComparer.Default.GetHashCode(obj) * 397
            ^ obj.Attributes.GetHashCode() * 397
            ^ obj.CanRead.GetHashCode() * 397
            ^ obj.CanWrite.GetHashCode() * 397
            ^ obj.PropertyType.GetHashCode() * 397
            ^ HashCodeHelper.GetHashCode<ParameterInfo>(obj.GetIndexParameters(), ParameterInfoComparer.Default) * 397
            ^ HashCodeHelper.GetHashCode<MethodInfo>(obj.GetGetMethod(true), MethodInfoComparer.Default) * 397
            ^ HashCodeHelper.GetHashCode<MethodInfo>(obj.GetSetMethod(true), MethodInfoComparer.Default) * 397;
      }

      #endregion
   }
}
