/*
 * Provides generic extension helpers over System.Reflection: typed single and array attribute
 * lookups on any MemberInfo, and a public-type listing for an assembly. The overloads without an
 * inherit argument forward with inherit set to false. Both attribute methods reject a null member
 * before delegating to the static Attribute lookups.
 */
using System;
using System.Linq;

namespace System.Reflection
{
    public static class CompactFrameworkAdaptationExtends
    {
        public static TAttribute GetCustomAttribute<TAttribute>(this MemberInfo memberInfo)
            where TAttribute: Attribute
        {
            return GetCustomAttribute<TAttribute>(memberInfo,false);
        }

        public static TAttribute GetCustomAttribute<TAttribute>(this MemberInfo memberInfo,bool inherit)
            where TAttribute: Attribute
        {
            if(memberInfo==null)
            {
                throw new ArgumentNullException("memberInfo");
            }
            // Returns null when no matching attribute is applied. The cast goes through Object so
            // that the generic conversion compiles.
            return (TAttribute)(Object)Attribute.GetCustomAttribute(memberInfo,typeof(TAttribute),inherit);
        }

        public static TAttribute[] GetCustomAttributes<TAttribute>(this MemberInfo memberInfo)
            where TAttribute: Attribute
        {
            return GetCustomAttributes<TAttribute>(memberInfo,false);
        }

        public static TAttribute[] GetCustomAttributes<TAttribute>(this MemberInfo memberInfo,bool inherit)
            where TAttribute: Attribute
        {
            if(memberInfo==null)
            {
                throw new ArgumentNullException("memberInfo");
            }
            // The array returned by Attribute.GetCustomAttributes is cast directly to
            // TAttribute[], and it is empty when nothing matches.
            return (TAttribute[])(Object)Attribute.GetCustomAttributes(memberInfo,typeof(TAttribute),inherit);
        }

        /// <summary>
        /// Type.IsPublic is false for nested types, so only top-level public types pass this
        /// filter.
        /// </summary>
        private static Func<Type,Boolean> ExportedTypePridcate=new Func<Type,bool>(x=>x.IsPublic);
        public static Type[] GetExportedTypes(this System.Reflection.Assembly assembly)
        {
            return assembly.GetTypes().Where(ExportedTypePridcate).ToArray();
        }
    }
}
