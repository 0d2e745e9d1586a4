/*
 * Extends items-source synchronization so that a component refreshes an item's displayed text
 * whenever that item raises PropertyChanged for the property named by the component's display
 * member. The display member name is cached when a component is attached and re-read on its change
 * event. StartSynchronizing subscribes to every INotifyPropertyChanged item in the items adapter
 * and to its CollectionChanged event, which keeps subscriptions in step as items are added or
 * removed. StopSynchronizing undoes both before calling the base.
 */
namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Linq;
	using System.Collections.Specialized;
	using Vellalor.digiTICKET.Utilities.Annotations;

	internal abstract class DisplayMemberItemsSourceAdapterBase<TComponent> : ItemsSourceAdapterBase<TComponent>
		where TComponent : class, IComponent
	{
		/// <summary>
		/// Cached display member name compared against PropertyChanged names; it is null while no
		/// component is attached.
		/// </summary>
		private String _DisplayMember;

		protected abstract void DisplayMemberChangedEventHandlerAdd([NotNull] TComponent component, EventHandler handler);

		protected abstract void DisplayMemberChangedEventHandlerRemove([NotNull] TComponent component, EventHandler handler);

		protected abstract String GetDisplayMember([NotNull] TComponent component);

		protected abstract void OnDisplayedTextChanged([NotNull] TComponent component, Object item);

		protected override void OnComponentChanged(TComponent oldValue, TComponent newValue)
		{
			base.OnComponentChanged(oldValue, newValue);

			// The old component's handler is removed and the cache cleared before the new
			// component is hooked, so only one component feeds the cache at a time.
			if (!Object.Equals(oldValue, default(TComponent)))
			{
				this.DisplayMemberChangedEventHandlerRemove(oldValue, this.OnDisplayMemberChanged);
				_DisplayMember = null;
			}

			if (!Object.Equals(newValue, default(TComponent)))
			{
				this.DisplayMemberChangedEventHandlerAdd(newValue, this.OnDisplayMemberChanged);
				_DisplayMember = this.GetDisplayMember(newValue);
			}
		}

		private void OnDisplayMemberChanged(Object sender, EventArgs e)
		{
			_DisplayMember = this.GetDisplayMember((TComponent)sender);
		}

		private void OnItemPropertyChanged(Object sender, PropertyChangedEventArgs e)
		{
			// Only a change to the displayed property triggers a refresh; with display member
			// "Name", a "Price" change is ignored. The refresh runs through InvokeSync with the
			// current component and the changed item.
			if (e.PropertyName == _DisplayMember)
			{
				this.InvokeSync(new Action<TComponent, Object>(this.OnDisplayedTextChanged), this.Component, sender);
			}
		}

		private void OnItemsCollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
		{
			// While no display member is set, item subscriptions are not adjusted for added or
			// removed items.
			if (!String.IsNullOrEmpty(_DisplayMember))
			{
				// A Reset supplies no old items, so their PropertyChanged subscriptions could not
				// be detached; it is rejected with an exception.
				if (e.Action == NotifyCollectionChangedAction.Reset)
				{
					throw new InvalidOperationException("Event handlers not released");
				}

				if (e.OldItems != null)
				{
					foreach (var observableObject in e.OldItems.OfType<INotifyPropertyChanged>())
					{
						observableObject.PropertyChanged -= this.OnItemPropertyChanged;
					}
				}

				if (e.NewItems != null)
				{
					foreach (var observableObject in e.NewItems.OfType<INotifyPropertyChanged>())
					{
						observableObject.PropertyChanged += this.OnItemPropertyChanged;
					}
				}
			}
		}

		protected override IItemsAdapter StartSynchronizing(TComponent component, IEnumerable itemsSource)
		{
			var itemsAdapter = base.StartSynchronizing(component, itemsSource);

			foreach (var observableObject in itemsAdapter.OfType<INotifyPropertyChanged>())
			{
				observableObject.PropertyChanged += this.OnItemPropertyChanged;
			}

			itemsAdapter.CollectionChanged += this.OnItemsCollectionChanged;
			return itemsAdapter;
		}

		protected override void StopSynchronizing(TComponent component, IEnumerable itemsSource, [NotNull] IItemsAdapter itemsAdapter)
		{
			if (itemsAdapter == null)
			{
				throw new ArgumentNullException("itemsAdapter");
			}

			// The collection handler is detached before the item loop, so no subscription is added
			// while existing ones are being removed.
			itemsAdapter.CollectionChanged -= this.OnItemsCollectionChanged;
			foreach (var observableObject in itemsAdapter.OfType<INotifyPropertyChanged>())
			{
				observableObject.PropertyChanged -= this.OnItemPropertyChanged;
			}

			base.StopSynchronizing(component, itemsSource, itemsAdapter);
		}
	}
}
