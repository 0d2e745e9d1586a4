namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
	using System;
	using System.ServiceModel;
	using System.Windows.Forms;
	using Utilities;
	using Utilities.Synchronization;

	/// <summary>
	/// Provides an binding to a ComboBox's SelectedItem property
	/// </summary>
	internal class ComboBoxSelectedItemAdapter<TComponent> : SelectedItemAdapterBase<TComponent>
		where TComponent : ComboBox, ISynchronizable, IExtensibleObject<TComponent>
	{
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

			// In DropDown style the user can type text that matches no item, so text edits must be
			// watched as well as index changes; other styles only change through the selection.
			if (component.DropDownStyle == ComboBoxStyle.DropDown)
				component.TextChanged += eventHandler;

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

			// Must mirror the add logic exactly; if DropDownStyle changed since subscribing, the
			// TextChanged handler stays attached.
			if (component.DropDownStyle == ComboBoxStyle.DropDown)
				component.TextChanged -= eventHandler;

			component.SelectedIndexChanged -= eventHandler;
		}

		/// <summary>
		/// Get the value from the bound component
		/// </summary>
		/// <param name="component">A component with an instance of
		/// <see cref="IValueControl"/> to get the value from</param>
		/// <returns>Returns the current value from the bound component</returns>
		protected override object SelectedObjectGet(
			TComponent component)
		{
			if (component == null)
				throw new ArgumentNullException("component");

			// Reads Text rather than SelectedItem, so typed text that matches no item still counts
			// as the selected value.
			return component.Text;
		}

		/// <summary>
		/// Sets the value in the bound component
		/// </summary>
		/// <param name="component">A component with an instance of
		/// <see cref="IValueControl"/> to get the value from</param>
		/// <param name="value">The value for the component</param>
		protected override void SelectedObjectSet(
			TComponent component,
			object value)
		{
			if (component == null)
				throw new ArgumentNullException("component");

			try
			{
				// Null and the empty string both mean "clear the selection"; the control's own
				// value setter gets the first chance.
				if (value == null || Object.Equals(value, String.Empty))
				{
					if (!ComboBoxExtends.TrySetValue(component, value))

					{
						// Clearing is skipped when the text is already empty, so no needless
						// change events are raised.
						if (!String.IsNullOrEmpty(component.Text))
						{
							//     Work-a-round: Reset twice to insure the
							//     bodColumnn.Value isn't treated as selectedItem
							component.SelectedItem = null;
							component.SelectedItem = null;
						}

						// Only DropDown style keeps free text after the selection is cleared, so
						// the text is blanked explicitly.
						if (component.DropDownStyle == ComboBoxStyle.DropDown)
							component.Text = String.Empty;
					}
				}
				else
				{
					// For a non-empty value the current selection and text are cleared before the
					// value itself is written.
					if (!String.IsNullOrEmpty(component.Text))
					{
						//     Work-a-round: Reset twice to insure the
						//     bodColumnn.Value isn't treated as selectedItem
						component.SelectedItem = null;
						component.SelectedItem = null;
						component.Text = null;
					}

					component.SelectedItem = value;
					if (component.SelectedItem == null && component.DropDownStyle == ComboBoxStyle.DropDown)
						component.Text = value.ToString();
				}
			}
			catch (Exception ex)
			{
				// Failures are routed to the shared handler instead of propagating into the
				// binding that called the setter.
				ExceptionHandler.Handle(ex);
			}
		}
	}
}
