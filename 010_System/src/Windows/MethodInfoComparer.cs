/*
 * Treats two MethodInfo objects as equal when they share a name, have pairwise-equal parameters
 * under ParameterInfoComparer, and have matching return types. Generic methods use a looser
 * return-type rule. The hash uses member type, name and return type, with the open definition for
 * generic return types, and leaves parameters out. Overloads that share a name and return type
 * therefore collide and are told apart only by Equals.
 */
using System.Linq;
using System.Reflection;
using System.Collections.Generic;
using System.Globalization;


namespace System.Windows
{
    public class MethodInfoComparer : IEqualityComparer<MethodInfo>
    {
        private static MethodInfoComparer _Default = new MethodInfoComparer();

        public bool Equals(MethodInfo x, MethodInfo y)
        {
            // Reference equality also covers the case where both are null.
            if (x == y)
                return true;
            else if (x == null || y == null)
                return false;
            else if (x.Name != y.Name)
                return false;

            var paras_x = x.GetParameters();
            var paras_y = y.GetParameters();

            if (paras_x.Length != paras_y.Length)
                return false;

            if (!paras_x.SequenceEqual(paras_y, ParameterInfoComparer.Default))
                return false;

            var type_x = x.ReturnType;
            var type_y = y.ReturnType;

            // Between two generic methods, List<T> and List<U> returns match through their open
            // definition, and bare type parameters match by name. Any other mix falls through to
            // exact equality.
            if (x.IsGenericMethod && y.IsGenericMethod)
            {
                if (type_x.IsGenericType && type_y.IsGenericType)
                    return type_x.GetGenericTypeDefinition() == type_y.GetGenericTypeDefinition();

                if (type_x.IsGenericParameter && type_y.IsGenericParameter)
                    return type_x.Name == type_y.Name;
            }

            return type_x == type_y;
        }

        public int GetHashCode(MethodInfo obj)
        {
            if (obj == null)
                return 0;
            var type = obj.ReturnType.IsGenericType ? obj.ReturnType.GetGenericTypeDefinition() : obj.ReturnType;
            return string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}", obj.MemberType, obj.Name, type).GetHashCode();
        }

        public static MethodInfoComparer Default { get { return _Default; } }
    }
}
