/*
 * Compares methods by name, parameter list and return type rather than by identity, using
 * ParameterInfoComparer for the parameters.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace System.Windows
{
	public class MethodInfoComparer : IEqualityComparer<MethodInfo>
	{
		public static readonly MethodInfoComparer Default = new MethodInfoComparer();

		public bool Equals(MethodInfo x, MethodInfo y)
		{
			if (x == y)
			{
				return true;
			}

			if (x == null || y == null)
			{
				return false;
			}

			if (x.Name != y.Name)
			{
				return false;
			}

			var xp = x.GetParameters();
			var yp = y.GetParameters();
			// A length mismatch ends the check before any parameters are compared pairwise.
			if (!(xp.Length == yp.Length))
			{
				return false;
			}

			if (!xp.SequenceEqual(yp, ParameterInfoComparer.Default))
			{
				return false;
			}

			var xt = x.ReturnType;
			var yt = y.ReturnType;

			// For two generic methods, return types match loosely: List<T> and List<U> match
			// through their shared definition, and bare type parameters match by name, so T in one
			// method equals T in another.
			if (x.IsGenericMethod && y.IsGenericMethod)
			{
				if (xt.IsGenericType && yt.IsGenericType)
				{
					return xt.GetGenericTypeDefinition() == yt.GetGenericTypeDefinition();
				}

				if (xt.IsGenericParameter && yt.IsGenericParameter)
				{
					return xt.Name == yt.Name;
				}
			}

			return xt == yt;
		}

		public int GetHashCode(MethodInfo obj)
		{
			// The hash uses only member type, name and return type, a constructed generic return
			// type counting as its definition, which every pair Equals accepts as equal shares.
			if (obj == null)
			{
				return 0;
			}
			var type = obj.ReturnType.IsGenericType ? obj.ReturnType.GetGenericTypeDefinition() : obj.ReturnType;
			return string.Format("{0}{1}{2}", obj.MemberType, obj.Name, type).GetHashCode();
		}
	}
}
