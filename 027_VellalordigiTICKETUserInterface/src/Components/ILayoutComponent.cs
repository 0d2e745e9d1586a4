/*
 * Runtime component for a layout. It links a parent and children, exposes a layout view, and
 * supports initialization notification, validation and data-error notification, disposal and
 * extensions.
 */
namespace Vellalor.digiTICKET.UserInterface.Components
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.ComponentModel.DataAnnotations;
	using System.ServiceModel;

	public interface ILayoutComponent : ISupportInitializeNotification, IValidatableObject, INotifyDataErrorInfo, IDisposable, IExtensibleObject<ILayoutComponent>
	{
		#region Properties

		ILayout Layout
		{
			get;
		}

		ILayoutComponent Parent
		{
			get;
			set;
		}

		IEnumerable<ILayoutComponent> Children
		{
			get;
		}

		object LayoutView
		{
			get;
		}

		#endregion

		#region Methods

		void Validate();

		void Unvalidate();

		#endregion
	}
}
