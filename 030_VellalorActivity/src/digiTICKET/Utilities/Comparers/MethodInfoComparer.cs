/*
 * Compares methods by runtime method handle and reflected type after a hash check. The hash
 * combines MemberInfoComparer's member hash with the method's attributes, calling convention,
 * generic arguments and flags. Equals hashes both sides first, so a null argument throws.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Vellalor.Activity.digiTICKET.Utilities.Comparers
{
	public class MethodInfoComparer : IEqualityComparer<MethodInfo>
	{
		public bool Equals(MethodInfo x, MethodInfo y)
		{
			// Because ReflectedType is compared too, the same method obtained through a base type
			// and through a derived type is not equal.
			return GetHashCode(x) == GetHashCode(y) && x.MethodHandle == y.MethodHandle && x.ReflectedType == y.ReflectedType;
		}

		/// <summary>
		/// Each boolean hashes to 1 or 0 and so adds 397 or 0 to the XOR. Two true flags therefore
		/// cancel each other out: IsPublic and IsVirtual both true gives 397 ^ 397 = 0. Generic
		/// arguments are hashed in order.
		/// </summary>
		public int GetHashCode(MethodInfo obj)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			else
			{
				return
					MemberInfoComparer.Default.GetHashCode(obj) * 397 ^
					obj.Attributes.GetHashCode() * 397 ^
					obj.CallingConvention.GetHashCode() * 397 ^
					obj.ContainsGenericParameters.GetHashCode() * 397 ^
					HashCodeHelper.GetHashCode(obj.GetGenericArguments(), EqualityComparer<Type>.Default) * 397 ^
					obj.IsAbstract.GetHashCode() * 397 ^
					obj.IsAssembly.GetHashCode() * 397 ^
					obj.IsConstructor.GetHashCode() * 397 ^
					obj.IsFamily.GetHashCode() * 397 ^
					obj.IsFamilyAndAssembly.GetHashCode() * 397 ^
					obj.IsFamilyOrAssembly.GetHashCode() * 397 ^
					obj.IsFinal.GetHashCode() * 397 ^
					obj.IsGenericMethod.GetHashCode() * 397 ^
					obj.IsGenericMethodDefinition.GetHashCode() * 397 ^
					obj.IsHideBySig.GetHashCode() * 397 ^
					obj.IsPublic.GetHashCode() * 397 ^
					obj.IsSpecialName.GetHashCode() * 397 ^
					obj.IsStatic.GetHashCode() * 397 ^
					obj.IsVirtual.GetHashCode() * 397 ^
					obj.MethodHandle.GetHashCode() * 397;
			}
		}

		public static MethodInfoComparer Default
		{
			get { return _Default; }
		}

		private static MethodInfoComparer _Default = new MethodInfoComparer();
	}
}
