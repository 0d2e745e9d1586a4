/*
 * Parameters are equal when name, default value, parameter type and position all match. The hash
 * formats those same four values with invariant culture.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Globalization;

namespace System.Windows
{
    public class ParameterInfoComparer : IEqualityComparer<ParameterInfo>
    {
        private static ParameterInfoComparer _Default = new ParameterInfoComparer();

        public bool Equals(ParameterInfo x, ParameterInfo y)
        {
            // Casting to object forces a reference comparison, which also returns true when both
            // are null.
            if ((object)x == (object)y)
                return true;
            else if ((x == null) || (y == null))
                return false;

            // object.Equals compares boxed default values by value, so two default values of 5
            // match.
            return x.Name == y.Name && object.Equals(x.DefaultValue, y.DefaultValue) &&
                x.ParameterType == y.ParameterType && x.Position == y.Position;
        }

        public int GetHashCode(ParameterInfo obj)
        {
            return obj == null ? 0 : string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}{3}", obj.Name,
                obj.DefaultValue, obj.ParameterType, obj.Position).GetHashCode();
        }

        public static ParameterInfoComparer Default { get { return _Default; } }
    }
}
