/*
 * Factory contract: TryCreate reports whether a value with the given name could be built for the
 * owner, and returns it through result.
 */
namespace Vellalor.digiTICKET.UserInterface.Coercion.EntityCoercers
{
	using Vellalor.digiTICKET.UserInterface.Coercion.CoercibleValues;

	using System.ServiceModel;

	internal interface ICoercibleValueProvider<TOwner> where TOwner : IExtensibleObject<TOwner>
	{
		#region Methods

		bool TryCreate(TOwner associatedObject, string name, out ICoercibleValue<TOwner> result);

		#endregion
	}
}
