/*
 * Treats two parameters as equal when name, default value, type and position all match; default
 * values go through object.Equals so two null defaults count as equal, and the hash formats the
 * same four values.
 */
using System.Collections.Generic;
using System.Reflection;

namespace System.Windows
{
	public class ParameterInfoComparer : IEqualityComparer<ParameterInfo>
	{
		public static readonly ParameterInfoComparer Default = new ParameterInfoComparer();

		public bool Equals(ParameterInfo x, ParameterInfo y)
		{
			if (x == y)
			{
				return true;
			}

			if (x == null || y == null)
			{
				return false;
			}

			return (x.Name == y.Name)
					&& object.Equals(x.DefaultValue, y.DefaultValue)
					&& (x.ParameterType == y.ParameterType)
					&& (x.Position == y.Position);
		}

		public int GetHashCode(ParameterInfo obj)
		{
			return obj == null ? 0 : string.Format("{0}{1}{2}{3}", obj.Name, obj.DefaultValue, obj.ParameterType, obj.Position).GetHashCode();
		}
	}
}
