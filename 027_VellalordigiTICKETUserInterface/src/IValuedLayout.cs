/*
 * Layout holding a settable Value and DefaultValue. It raises value-change notifications and is
 * extensible as its own type.
 */
namespace Vellalor.digiTICKET.UserInterface
{
	using Vellalor.digiTICKET.Utilities.Behaviors;
	using Vellalor.digiTICKET.Utilities.Events;
	using System.ServiceModel;

	public interface IValuedLayout : ILayout, INotifyValueChanged, IExtensibleObject<IValuedLayout>
	{
		#region Properties

		object Value
		{
			get;
			set;
		}

		object DefaultValue
		{
			get;
			set;
		}

		#endregion
	}
}
