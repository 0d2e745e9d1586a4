namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.ServiceModel;
	using Utilities.Events;
	using Utilities.Synchronization;

	/// <summary>
	/// Provides an binding to the back color property of a component
	/// </summary>
	internal class BackColorAdapter<TComponent> :
			GetSetPropertyValueAdapterBase<TComponent, Color>,
			IBackColorAdapter
		where TComponent : class, IComponent, ISynchronizable, IExtensibleObject<TComponent>
	{
		/// <summary>
		/// Occurs when the back color of the component has changed
		/// </summary>
		public event EventHandler<ValueChangedEventArgs<Color>> ColorChanged
		{
			// Forwards to the base ValueChanged event, so handlers on either name receive the same
			// notifications.
			add { ValueChanged += value; }
			remove { ValueChanged -= value; }
		}

		/// <summary>
		/// Gets the event name for registering events
		/// to detect item change events
		/// </summary>
		protected override String ChangedEventName
		{
			// The names must match the component's event and property exactly, since the base
			// class binds them by name.
			get { return "BackColorChanged"; }
		}

		/// <summary>
		/// Gets the property name of the component
		/// to which the adapter provides binding
		/// </summary>
		protected override String PropertyName
		{
			get { return "BackColor"; }
		}

		/// <summary>
		/// Gets or sets the back color of the component
		/// </summary>
		public Color Color
		{
			get { return Value; }
			set { Value = value; }
		}
	}
}
