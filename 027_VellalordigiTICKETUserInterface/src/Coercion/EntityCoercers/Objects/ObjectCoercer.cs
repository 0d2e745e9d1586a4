/*
 * Entity coercer for any extensible object. The constructor creates an ObjectValueProvider, keeps
 * it in a field and installs it as the base class's CoercibleValueProvider.
 */
namespace Vellalor.digiTICKET.UserInterface.Coercion.EntityCoercers.Objects
{
	using System.Diagnostics.CodeAnalysis;
	using System.ServiceModel;

	internal class ObjectCoercer<TOwner> : EntityCoercer<TOwner> where TOwner : IExtensibleObject<TOwner>
	{
		#region Fields

		private ObjectValueProvider<TOwner> _ValueProvider;

		#endregion

		#region Constructors

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId="0", Justification="We are validating the parameter. No underlying contracts.")]
		public ObjectCoercer()
		{
			_ValueProvider = new ObjectValueProvider<TOwner>();
			CoercibleValueProvider = _ValueProvider;
		}

		#endregion
	}
}
