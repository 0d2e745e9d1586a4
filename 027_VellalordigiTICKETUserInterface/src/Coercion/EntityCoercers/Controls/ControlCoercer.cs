/*
 * Entity coercer for Windows Forms controls. It passes a ControlValueProvider, built from the
 * given control type, to the base class and also keeps that type in a field.
 */
namespace Vellalor.digiTICKET.UserInterface.Coercion.EntityCoercers.Controls
{
	using Vellalor.digiTICKET.Utilities.Annotations;
	using System;
	using System.Diagnostics.Contracts;
	using System.ServiceModel;
	using System.Windows.Forms;

	internal class ControlCoercer<TControl> : EntityCoercer<TControl> where TControl : Control, IExtensibleObject<TControl>
	{
		#region Fields

		private readonly Type _ControlType;

		#endregion

		#region Constructors

		public ControlCoercer([NotNull] Type controlType)
			: base(new ControlValueProvider<TControl>(controlType))
		{
			_ControlType = controlType;
		}

		#endregion
	}
}
