/*
 * Compares reflected properties by structure: member identity through MemberInfoComparer,
 * attributes, readability, writability, property type, index parameters and both accessors,
 * non-public ones included, so PropertyInfo values can key hash-based collections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace Vellalor.digiTICKET.Utilities.Comparers
{
   /// <summary>
   /// Equality compares the hash codes first and then each component, so two different properties
   /// whose combined hashes collide still compare unequal.
   /// </summary>
   public class PropertyInfoComparer : IEqualityComparer<PropertyInfo>
   {
      #region IEqualityComparer<PropertyInfo> Members

      /// <summary>
      /// A null on either side throws ArgumentNullException from GetHashCode before any field is
      /// compared.
      /// </summary>
      public bool Equals(PropertyInfo x, PropertyInfo y)
      {
         if(GetHashCode(x) != GetHashCode(y))
            return false;
         return MemberInfoComparer.Default.Equals(x, y)
            && x.Attributes == y.Attributes
            && x.CanRead == y.CanRead
            && x.CanWrite == y.CanWrite
            && x.PropertyType == y.PropertyType
            && x.GetIndexParameters().SequenceEqual(y.GetIndexParameters(), ParameterInfoComparer.Default)
            && MethodsEqual(x.GetGetMethod(true), y.GetGetMethod(true))
            && MethodsEqual(x.GetSetMethod(true), y.GetSetMethod(true));
      }

      /// <summary>
      /// A property may have only one accessor: two missing accessors match, one missing against
      /// one present does not, and only two present ones reach MethodInfoComparer.
      /// </summary>
      private static bool MethodsEqual(MethodInfo a, MethodInfo b)
      {
         if(a == null || b == null)
            return a == b;
         return MethodInfoComparer.Default.Equals(a, b);
      }

      public int GetHashCode(PropertyInfo obj)
      {
         if(obj == null)
            throw new ArgumentNullException("obj");

         // Every part is scaled by 397 and XORed; since * binds tighter than ^, no part depends on
         // the ones before it. GetGetMethod(true) and GetSetMethod(true) include non-public
         // accessors, as Equals does.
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
