/*
 * Write side of a coercible value: a set-only object Value. A generic variant adds a contravariant
 * TValue setter that hides it.
 */
namespace Vellalor.digiTICKET.UserInterface.Coercion.CoercibleValues
{
	using System.ServiceModel;

	public interface IWritableCoercibleValue<TOwner> : ICoercibleValue<TOwner> where TOwner : IExtensibleObject<TOwner>
	{
		#region Properties

		object Value { set; }

		#endregion
	}

	public interface IWritableCoercibleValue<TOwner, in TValue> : IWritableCoercibleValue<TOwner> where TOwner : IExtensibleObject<TOwner>
	{
		#region Properties

		new TValue Value { set; }

		#endregion
	}
}
