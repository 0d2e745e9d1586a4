/*
 * Read side of a coercible value: an object Value getter plus change notification. A generic
 * variant adds a covariant TValue getter that hides the object one.
 */
namespace Vellalor.digiTICKET.UserInterface.Coercion.CoercibleValues
{
	using Vellalor.digiTICKET.Utilities.Events;

	using System.Diagnostics.Contracts;
	using System.ServiceModel;

	internal interface IReadableCoercibleValue<TOwner> : ICoercibleValue<TOwner>, INotifyValueChanged where TOwner : IExtensibleObject<TOwner>
	{
		#region Properties

		object Value { get; }

		#endregion
	}

	internal interface IReadableCoercibleValue<TOwner, out TValue> : IReadableCoercibleValue<TOwner> where TOwner : IExtensibleObject<TOwner>
	{
		#region Properties

		new TValue Value { get; }

		#endregion
	}
}
