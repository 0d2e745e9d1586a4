using System;

namespace Vellalor.digiTICKET.Utilities.Annotations
{
	/// <summary>
	/// Code annotations read by static analysis: the value marked can never be null.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Delegate | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.GenericParameter)]
	public sealed class NotNullAttribute : Attribute
	{
	}

	/// <summary>
	/// The value marked may be null.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Delegate | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.GenericParameter)]
	public sealed class CanBeNullAttribute : Attribute
	{
	}

	/// <summary>
	/// The items of the collection marked are never null.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Delegate | AttributeTargets.Field)]
	public sealed class ItemNotNullAttribute : Attribute
	{
	}

	/// <summary>
	/// The symbol marked is used implicitly (reflection, external library), so it is not reported as unused.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	public sealed class UsedImplicitlyAttribute : Attribute
	{
	}

	/// <summary>
	/// The symbol marked is part of a public API and must not be removed as unused.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, Inherited = false)]
	public sealed class PublicAPIAttribute : Attribute
	{
	}

	/// <summary>
	/// The return value of the method marked must be used.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
	public sealed class MustUseReturnValueAttribute : Attribute
	{
	}

	/// <summary>
	/// Describes how a method's output depends on its input (e.g. "=> true, result: notnull").
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ContractAnnotationAttribute : Attribute
	{
		public ContractAnnotationAttribute(string contract)
		{
			Contract = contract;
		}

		public string Contract { get; private set; }
	}
}
