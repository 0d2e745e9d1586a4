/*
 * Entity coercer for owners that raise PropertyChanged; its coercible values come from a
 * NotifyPropertyChangedValueProvider created for each coercer.
 */
using System.ComponentModel;
using System.ServiceModel;
using Vellalor.digiTICKET.UserInterface.Coercion.CoercibleValues;
using Vellalor.digiTICKET.Utilities.Behaviors;

namespace Vellalor.digiTICKET.UserInterface.Coercion.EntityCoercers.NotifyPropertyChanged
{
	internal class NotifyPropertyChangedCoercer<TOwner> : EntityCoercer<TOwner> where TOwner : IExtensibleObject<TOwner>,INotifyPropertyChanged
	{
		public NotifyPropertyChangedCoercer()
		{
			CoercibleValueProvider = new NotifyPropertyChangedValueProvider<TOwner>();
		}
	}
}
