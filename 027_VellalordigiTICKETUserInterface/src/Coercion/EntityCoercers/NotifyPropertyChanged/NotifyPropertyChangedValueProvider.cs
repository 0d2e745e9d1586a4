/*
 * Creates coercible values for owners that raise property-change notifications.
 */
namespace Vellalor.digiTICKET.UserInterface.Coercion.EntityCoercers.NotifyPropertyChanged
{
	using Vellalor.digiTICKET.UserInterface.Coercion.CoercibleValues;

	using System.ComponentModel;
	using System.Diagnostics.Contracts;
	using System.Reflection;
	using System.ServiceModel;

	internal class NotifyPropertyChangedValueProvider<TOwner> : ICoercibleValueProvider<TOwner> where TOwner : IExtensibleObject<TOwner>, INotifyPropertyChanged
	{
		#region Methods

		public bool TryCreate(TOwner associatedObject, string name, out ICoercibleValue<TOwner> result)
		{
			// With a real owner, a value is created only if the owner's runtime type has a public
			// instance property of that name, and it is attached at once. With a default owner, no
			// check is made: an unattached value is created and the method returns true.
			if (!Equals(associatedObject, default(TOwner)))
			{
				var specifiedProperty = associatedObject.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
				if (specifiedProperty != null)
				{
					result = new CoercibleNotifyPropertyChangedValue<TOwner>(name);
					result.Attach(associatedObject);
				}
				else
				{
					result = null;
				}
			}
			else
			{
				result = new CoercibleNotifyPropertyChangedValue<TOwner>(name);
			}

			return result != null;
		}

		#endregion
	}
}
