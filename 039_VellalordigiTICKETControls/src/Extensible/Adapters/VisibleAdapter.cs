namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
	using System;
	using System.ComponentModel;
	using System.ServiceModel;
	using Utilities.Events;
	using Utilities.Synchronization;

	/// <summary>
	/// Provides an binding to the visible property of a component
	/// </summary>
	internal class VisibleAdapter<TComponent> :
			GetSetPropertyValueAdapterBase<TComponent, Boolean>,
			IVisibleAdapter
		where TComponent : class, IComponent, ISynchronizable, IExtensibleObject<TComponent>
	{
		/// <summary>
		/// Gets the event name for registering events
		/// to detect item change events
		/// </summary>
		protected override String ChangedEventName
		{
			// The name must match the component's event and property exactly, since the base class
			// binds them by name.
			get { return "VisibleChanged"; }
		}

		/// <summary>
		/// Gets the property name of the component
		/// to which the adapter provides binding
		/// </summary>
		protected override String PropertyName
		{
			get { return "Visible"; }
		}

		/// <summary>
		/// Occurs when the visibility of the component has changed
		/// </summary>
		public event EventHandler<ValueChangedEventArgs<Boolean>> VisibleChanged
		{
			// Forwards to the base ValueChanged event, so handlers on either name receive the same
			// notifications.
			add { ValueChanged += value; }
			remove { ValueChanged -= value; }
		}

		/// <summary>
		/// Sets the visibility of the component
		/// </summary>
		public Boolean Visible
		{
			get { return Value; }
			set { Value = value; }
		}
	}
}
