/*
 * Delegate that builds a coercible value for a given owner object.
 */
namespace Vellalor.digiTICKET.UserInterface.Coercion.EntityCoercers
{
	using Vellalor.digiTICKET.UserInterface.Coercion.CoercibleValues;

	using System.ServiceModel;

	internal delegate ICoercibleValue<TOwner> CreateCoercibleValueDelegate<TOwner>(TOwner owner) where TOwner : IExtensibleObject<TOwner>;
}
