/*
 * Contract for a value that attaches as a behavior to an owner; both its Name and its Type are
 * annotated as possibly null.
 */
namespace Vellalor.digiTICKET.UserInterface.Coercion.CoercibleValues
{
	using Vellalor.digiTICKET.Utilities.Behaviors;

	using Vellalor.digiTICKET.Utilities.Annotations;
	using System;
	using System.Diagnostics.Contracts;
	using System.ServiceModel;

	public interface ICoercibleValue<TOwner> : IBehavior<TOwner> where TOwner : IExtensibleObject<TOwner>
	{
		#region Properties

		[CanBeNull]
		string Name { get; }

		[CanBeNull]
		Type Type { get; }

		#endregion
	}
}
