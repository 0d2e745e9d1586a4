/*
 * Abstract class attribute with an IsValid flag; marked obsolete as an error, so any use fails to
 * compile.
 */
using System;

namespace Vellalor.digiTICKET.Utilities.Attributes
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
	[Obsolete("Use IsValidAttribute", true)]
	public abstract class IsValidAttributeBase : Attribute
	{
		public abstract bool IsValid { get; }
	}
}
