/*
 * Compares reflection members by declaring type, reflected type, member kind, metadata token,
 * module and name. The hash also includes the member's custom attributes, and Equals checks the
 * hashes before comparing each property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Vellalor.Activity.digiTICKET.Utilities.Comparers
{
	public class MemberInfoComparer : IEqualityComparer<MemberInfo>
	{
		public bool Equals(MemberInfo x, MemberInfo y)
		{
			return GetHashCode(x) == GetHashCode(y) && x.DeclaringType.Equals(y.DeclaringType) && x.ReflectedType.Equals(y.ReflectedType) && x.MemberType == y.MemberType && x.MetadataToken == y.MetadataToken && x.Module.Equals(y.Module) && x.Name == y.Name;
		}

		/// <summary>
		/// Members without a declaring or reflected type throw here, so Equals throws for them too.
		/// Because * binds tighter than ^, each part is multiplied by 397 separately and the
		/// products are XORed together; earlier parts are not scaled again by later ones.
		/// </summary>
		public int GetHashCode(MemberInfo obj)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			else if (obj.DeclaringType == null)
			{
				throw new InvalidOperationException("Declaring type is null");
			}
			else if (obj.ReflectedType == null)
			{
				throw new InvalidOperationException("Reflected type is null");
			}
			else
			{
				return
					obj.DeclaringType.GetHashCode() * 397 ^
					HashCodeHelper.GetHashCode(obj.GetCustomAttributes(false).Cast<Attribute>(), AttributeComparer.Default) * 397 ^
					obj.MemberType.GetHashCode() * 397 ^
					obj.MetadataToken.GetHashCode() * 397 ^
					obj.Module.GetHashCode() * 397 ^
					obj.Name.GetHashCode() * 397 ^
					obj.ReflectedType.GetHashCode() * 397;
			}
		}

		public static MemberInfoComparer Default
		{
			get { return _Default; }
		}

		private static MemberInfoComparer _Default = new MemberInfoComparer();
	}
}
