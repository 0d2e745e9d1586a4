namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers
{
	using System;
	using System.ServiceModel;
	using Extensible;
	using Extensible.Adapters;
	using Utilities.Behaviors;
	using Utilities.Events;

	/// <summary>
	/// Extends the VisualToolItem class with custom behavior,
	/// for adapting items in collections to and from commands
	/// Visible behavior
	/// </summary>
	public static class VisualToolItemExtends
	{
		/// <summary>
		/// Behavior recognized for VisualToolItemContainer
		/// collections
		/// </summary>
		private sealed class VisualToolItemVisibleAdapter<T> : Behavior<T>,
				IVisibleAdapter
			where T : IVisualToolItem, IExtensibleObject<T>
		{
			/// <summary>
			/// Occurs when the component visibility changes
			/// </summary>
			public event EventHandler<ValueChangedEventArgs<Boolean>> VisibleChanged;

			/// <summary>
			/// Gets or sets if the item is
			/// visible or not
			/// </summary>
			public Boolean Visible
			{
				get { return this.AssociatedObject.Visible; }
				set
				{
					T source = this.AssociatedObject;

					// Setting the value relies on the item to raise VisibleChanged; the adapter
					// raises nothing itself.
					source.Visible = value;
				}
			}

			/// <summary>
			/// Releases the subscribers of the adapter
			/// </summary>
			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}

			~VisualToolItemVisibleAdapter()
			{
				Dispose(false);
			}

			private void Dispose(Boolean disposing)
			{
				// Only the event subscribers are dropped; the item's own event subscription stays
				// until the item changes.
				if (disposing)
					VisibleChanged = null;
			}

			protected override void OnAssociatedObjectChanged(T oldValue,
				T newValue)
			{
				// Moves the subscription from the old item to the new one, so only the current
				// item raises VisibleChanged.
				if (!Object.Equals(oldValue, default(T)))
					oldValue.VisibleChanged -= OnVisibleChanged;

				if (!Object.Equals(newValue, default(T)))
					newValue.VisibleChanged += OnVisibleChanged;

				base.OnAssociatedObjectChanged(oldValue, newValue);
			}

			private void OnVisibleChanged(Object sender, EventArgs e)
			{
				// Copied to a local so a handler removed on another thread cannot leave a null
				// delegate being called.
				var eventHandler = VisibleChanged;

				if (eventHandler != null)
					eventHandler(this, new ValueChangedEventArgs<Boolean>(AssociatedObject.Visible));
			}
		}

		/// <summary>
		/// Adds a VisualToolItemVisibleAdapter to the source
		/// <para>Enables syncing of indefinite collections to commands</para>
		/// </summary>
		/// <param name="source">The source object's instance</param>
		/// <returns>Returns an instance of the newly bound adapter</returns>
		public static IVisibleAdapter AddVisibleAdapter(
			this IVisualToolItem source)
		{
			return ExtensionHelper<IVisualToolItem>.
					Add<VisualToolItemVisibleAdapter<IVisualToolItem>>(source);
		}

		/// <summary>
		/// Indexed extension to check if the source object
		/// has an attached VisualToolItemVisibleAdapter
		/// </summary>
		/// <param name="source">The source object's instance</param>
		/// <returns>Returns true if the object was found</returns>
		public static Boolean ContainsVisibleAdapter(
			this IVisualToolItem source)
		{
			return ExtensionHelper<IVisualToolItem>.
					Contains<VisualToolItemVisibleAdapter<IVisualToolItem>>(
						source);
		}

		/// <summary>
		/// Indexed extension to remove the a VisualToolItemVisibleAdapter
		/// </summary>
		/// <param name="source">The source object's instance</param>
		/// <returns>Returns true if the object was found and removed</returns>
		public static Boolean RemoveVisibleAdapter(
			this IVisualToolItem source)
		{
			return ExtensionHelper<IVisualToolItem>.
					Remove<VisualToolItemVisibleAdapter<IVisualToolItem>>(
						source);
		}
	}
}
