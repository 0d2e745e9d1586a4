namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
	using System;
	using System.ServiceModel;
	using System.Windows;
	using System.Windows.Forms;
	using Utilities;
	using Utilities.Adapters;
	using Utilities.Events;
	using Utilities.Synchronization;

	/// <summary>
	/// Provides extensions for binding the selected index
	/// property of a components to a ValueAdapter
	/// </summary>
	public static class ComboBoxSelectedIndexAdapter
	{
		/// <summary>
		/// Adds a ComboBoxSelectedIndexAdapter to an ExtensibleComboBox
		/// </summary>
		/// <param name="source">The object to add the extension to</param>
		/// <returns>Returns the adapter instance</returns>
		public static ISelectedIndexAdapter AddSelectedIndexAdapter(this IExtensibleObject<ExtensibleComboBox> source)
		{
			return ExtensionHelper<ExtensibleComboBox>.Add<ComboBoxSelectedIndexAdapter<ExtensibleComboBox>>(source);
		}

		/// <summary>
		/// Adds a ComboBoxSelectedIndexAdapter to an ExtensibleComboBox
		/// </summary>
		/// <param name="source">The object to add the extension to</param>
		/// <param name="selectedIndexChangedHandler">An event handler
		/// for receiving change notification</param>
		/// <returns>Returns the adapter instance</returns>
		public static ISelectedIndexAdapter AddSelectedIndexAdapter(
				this IExtensibleObject<ExtensibleComboBox> source,
				EventHandler<ValueChangedEventArgs> selectedIndexChangedHandler)
		{
			// The adapter is added before the handler is attached, so the handler sees only later
			// changes.
			var result = AddSelectedIndexAdapter(source);

			// Subscribed by event name through a weak reference, so the handler does not keep its
			// subscriber alive.
			WeakEventManager
					.AddHandler<ISelectedIndexAdapter,
						EventHandler<ValueChangedEventArgs>>(
						result, "SelectedIndexChanged", selectedIndexChangedHandler);

			return result;
		}

		/// <summary>
		/// Checks to see if a ComboBoxSelectedIndexAdapter
		/// assigned to an ExtensibleComboBox
		/// </summary>
		/// <param name="source">The object to check</param>
		/// <returns>Returns true if the adapter was found</returns>
		public static Boolean ContainsSelectedIndexAdapter(this IExtensibleObject<ExtensibleComboBox> source)
		{
			return ExtensionHelper<ExtensibleComboBox>.Contains<ComboBoxSelectedIndexAdapter<ExtensibleComboBox>>(source);
		}

		/// <summary>
		/// Removes a ComboBoxSelectedIndexAdapter to an ExtensibleComboBox
		/// </summary>
		/// <param name="source">The object to remove the extension from</param>
		/// <returns>Returns true if the adapter was found an removed</returns>
		public static Boolean RemoveSelectedIndexAdapter(this IExtensibleObject<ExtensibleComboBox> source)
		{
			return ExtensionHelper<ExtensibleComboBox>.Remove<ComboBoxSelectedIndexAdapter<ExtensibleComboBox>>(source);
		}
	}

	/// <summary>
	/// Binds the combo box's SelectedIndex; unlike the selected-item adapter, typed text does not
	/// raise changes.
	/// </summary>
	internal class ComboBoxSelectedIndexAdapter<TComponent> : SelectedIndexAdapterBase<TComponent>
		where TComponent : ComboBox, ISynchronizable, IExtensibleObject<TComponent>
	{
		#region Methods

		/// <summary>
		/// Builds the adapter for the targeted items
		/// </summary>
		/// <param name="component">The component to which the adapter will be bound</param>
		/// <returns>Returns a ComboBox items adapter</returns>
		protected override IItemsAdapter CreateItemsAdapter(
			TComponent component)
		{
			return new ComboBoxItemsAdapter<TComponent>();
		}

		/// <summary>
		/// Subscribe to a component's SelectedChanged event
		/// </summary>
		/// <param name="component">The component to monitor for changes</param>
		/// <param name="eventHandler">The event handler for change events</param>
		protected override void SelectedChangedEventHandlerAdd(
			TComponent component,
			EventHandler eventHandler)
		{
			if (component == null)
				throw new ArgumentNullException("component");

			if (eventHandler == null)
				throw new ArgumentNullException("eventHandler");

			// Only index changes are watched, whatever the DropDownStyle.
			component.SelectedIndexChanged += eventHandler;
		}

		/// <summary>
		/// Unsubscribe a component's SelectedChanged event
		/// </summary>
		/// <param name="component">The component to stop monitoring for changes</param>
		/// <param name="eventHandler">The event handler for change events</param>
		protected override void SelectedChangedEventHandlerRemove(
			TComponent component,
			EventHandler eventHandler)
		{
			if (component == null)
				throw new ArgumentNullException("component");

			if (eventHandler == null)
				throw new ArgumentNullException("eventHandler");

			component.SelectedIndexChanged -= eventHandler;
		}

		/// <summary>
		/// Get the value from the bound component
		/// </summary>
		/// <param name="component">A component with an instance of
		/// <see cref="IValueControl"/> to get the value from</param>
		/// <returns>Returns the current value from the bound component</returns>
		protected override Int32 SelectedGet(TComponent component)
		{
			if (component == null)
				throw new ArgumentNullException("component");

			// Returns -1 when nothing is selected.
			return component.SelectedIndex;
		}

		/// <summary>
		/// Sets the value in the bound component
		/// </summary>
		/// <param name="component">A component with an instance of
		/// <see cref="IValueControl"/> to get the value from</param>
		/// <param name="selectedIndex">The value for the component</param>
		protected override void SelectedSet(TComponent component, Int32 selectedIndex)
		{
			if (component == null)
				throw new ArgumentNullException("component");

			try
			{
				// The index is assigned twice in a row; both assignments use the same value.
				component.SelectedIndex = selectedIndex;

				component.SelectedIndex = selectedIndex;
			}
			catch (Exception ex)
			{
				// Failures, such as an index out of range, go to the shared handler instead of the
				// caller.
				ExceptionHandler.Handle(ex);
			}
		}

		#endregion Methods
	}
}
