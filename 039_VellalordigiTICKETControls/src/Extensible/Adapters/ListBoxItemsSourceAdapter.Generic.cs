/*
 * Specializes the display-member adapter for a ListBox. It supplies a ListBox items adapter, hooks
 * DisplayMemberChanged, reads DisplayMember and forwards layout suspension to the control. When an
 * item's displayed property changes, it calls the list box's non-public RefreshItem method through
 * reflection; the method is located once and cached as a delegate.
 */
namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
	using System;
	using System.Reflection;
	using Vellalor.digiTICKET.Utilities.Extensibility;
	using Vellalor.digiTICKET.Utilities.Adapters;
	using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;
	using System.Windows.Forms;

	/// <summary>
	/// Synchronizes the <see cref="System.Windows.Forms.ListBox.Items" /> collection of a <see cref="ListBox" /> with an items source.
	/// </summary>
	internal class ListBoxItemsSourceAdapter<TComponent> : DisplayMemberItemsSourceAdapterBase<TComponent>
		where TComponent : ListBox
	{
		/// <summary>
		/// Built lazily by EnsureRefreshItem; read it through the RefreshItem property.
		/// </summary>
		private Action<TComponent, Object> _RefreshItem;

		private Action<TComponent, Object> RefreshItem
		{
			get
			{
				this.EnsureRefreshItem();
				return _RefreshItem;
			}
		}

		protected override IItemsAdapter CreateItemsAdapter(TComponent component)
		{
			return new ListBoxItemsAdapter<TComponent>();
		}

		protected override void DisplayMemberChangedEventHandlerAdd(TComponent component, EventHandler handler)
		{
			component.DisplayMemberChanged += handler;
		}

		protected override void DisplayMemberChangedEventHandlerRemove(TComponent component, EventHandler handler)
		{
			component.DisplayMemberChanged -= handler;
		}

		private void EnsureRefreshItem()
		{
			if (_RefreshItem == null)
			{
				// If the method is not found, the exception surfaces on the first refresh, not
				// when the adapter is created.
				var refreshItemMethod = typeof(TComponent).GetMethod("RefreshItem", BindingFlags.Instance | BindingFlags.NonPublic);
				if (refreshItemMethod == null)
				{
					throw new InvalidOperationException("Unable to get 'RefreshItem' method");
				}

				_RefreshItem = delegate(TComponent component, Object item)
				{
					IEventSuppressible eventSuppressible;
					// When the component has an IEventSuppressible extension, its events are
					// suppressed during the refresh, and the finally block ends suppression even
					// if Invoke throws.
					var isEventSuppressible = ExtensionManager.TryFindExtension<IEventSuppressible>(component, out eventSuppressible);
					if (isEventSuppressible)
					{
						eventSuppressible.BeginSuppress();
					}

					try
					{
						// The item is converted to its index in Items; an item not in the list
						// gives -1, which is passed on unchanged.
						refreshItemMethod.Invoke(component, new[] { (Object)component.Items.IndexOf(item) });
					}
					finally
					{
						if (isEventSuppressible)
						{
							eventSuppressible.EndSuppress();
						}
					}
				};
			}
		}

		protected override string GetDisplayMember(TComponent component)
		{
			return component.DisplayMember;
		}

		protected override void OnDisplayedTextChanged(TComponent component, Object item)
		{
			this.RefreshItem(component, item);
		}

		protected override void ResumeLayout(TComponent component, Boolean performLayout)
		{
			component.ResumeLayout(performLayout);
		}

		protected override void SuspendLayout(TComponent component)
		{
			component.SuspendLayout();
		}
	}
}
