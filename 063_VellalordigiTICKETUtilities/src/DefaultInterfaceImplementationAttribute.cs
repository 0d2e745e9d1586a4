using System;

namespace Vellalor.digiTICKET.Utilities
{
	/// <summary>
	/// Marks a class as the default implementation of the given interface.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
	public sealed class DefaultInterfaceImplementationAttribute : Attribute
	{
		public DefaultInterfaceImplementationAttribute(Type interfaceType)
		{
			InterfaceType = interfaceType;
		}

		public Type InterfaceType { get; private set; }
	}
}
