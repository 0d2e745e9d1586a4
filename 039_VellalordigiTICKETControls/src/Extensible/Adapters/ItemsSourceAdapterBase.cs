/*
 * Keeps a component's items in step with an arbitrary IEnumerable source held by this adapter.
 * When both a component and a source exist, StartSynchronizing obtains an items adapter from the
 * base behavior, fills it with the source's items, and subscribes to CollectionChanged if the
 * source supports it; StopSynchronizing reverses this. Changes to the source reference, to the
 * component, and to the source's contents all arrive through InvokeSync and are applied between
 * SuspendLayout and ResumeLayout calls. Before each item is added it may be mapped and decorated
 * by provider and decorator extensions found on the component.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using Vellalor.digiTICKET.Controls.Extensible.Behaviors;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Adapters;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Decorators;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
	internal abstract class ItemsSourceAdapterBase<TComponent> : ItemsAdapterProviderBehaviorBase<TComponent>, IItemsSourceAdapter, IDisposable
		where TComponent : class, IComponent
	{
		private IEnumerable _ItemsSource;

		protected abstract void ResumeLayout(TComponent component, bool performLayout);

		protected abstract void SuspendLayout(TComponent component);

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		public event EventHandler<ValueChangedEventArgs<IEnumerable>> ItemsSourceChanged;

		public IEnumerable ItemsSource
		{
			get
			{
				return _ItemsSource;
			}
			set
			{
				if (!ReferenceEquals(_ItemsSource, value))
				{
					// The field is updated before the change handler runs, so code reached from
					// that handler already sees the new source.
					IEnumerable oldValue = _ItemsSource;
					_ItemsSource = value;
					InvokeSync(new Action<IEnumerable, IEnumerable>(OnItemsSourceChanged), new object[] { oldValue, value });
				}
			}
		}

		/// <summary>
		/// Applies one change notification from the source to the items adapter; both checks run
		/// before SuspendLayout, so a failed check leaves the layout untouched.
		/// </summary>
		private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			TComponent component = Component;
			if (Equals(component, default(TComponent)))
			{
				throw new InvalidOperationException("Associated object not set");
			}
			if (!ItemsAdapterSet)
			{
				throw new InvalidOperationException("Items adapter not set");
			}
			SuspendLayout(component);
			// A Reset event carries no item lists, so the adapter is emptied and refilled from the source.
			if (e.Action == NotifyCollectionChangedAction.Reset)
			{
				if (ItemsAdapter.Count > 0)
				{
					ItemsAdapter.Clear();
				}
				// The refill reads the stored source, not the event sender, and a null result
				// leaves the adapter empty.
				IEnumerable componentItems = ToComponentItems(component, _ItemsSource);
				if (componentItems != null)
				{
					foreach (object component_item in componentItems)
					{
						ItemsAdapter.Add(component_item);
					}
				}
			}
			else
			{
				// Removal runs before insertion so that Replace and Move work as a pair: replacing
				// one item at index 2 becomes RemoveRange(2, 1) followed by InsertRange(2, the new
				// item), with the new item mapped through ToComponentItems.
				if (e.OldItems != null)
				{
					ItemsAdapter.RemoveRange(e.OldStartingIndex, e.OldItems.Count);
				}
				if (e.NewItems != null)
				{
					ItemsAdapter.InsertRange(e.NewStartingIndex, ToComponentItems(component, e.NewItems));
				}
			}
			ResumeLayout(component, performLayout: true);
		}

		/// <summary>
		/// Moves synchronization from the old component to the new one, but only while a source is
		/// set; without a source only the base class reacts. Layout is suspended and resumed only
		/// on the new component, and the old adapter is released before a new one is requested.
		/// </summary>
		protected override void OnComponentChanged(TComponent oldValue, TComponent newValue)
		{
			base.OnComponentChanged(oldValue, newValue);
			if (_ItemsSource != null)
			{
				if (!Equals(newValue, default(TComponent)))
				{
					SuspendLayout(newValue);
				}
				if (!Equals(oldValue, default(TComponent)) && ItemsAdapterSet)
				{
					StopSynchronizing(oldValue, _ItemsSource, ItemsAdapter);
					ItemsAdapter = null;
				}
				if (!Equals(newValue, default(TComponent)) && !ItemsAdapterSet)
				{
					ItemsAdapter = StartSynchronizing(newValue, _ItemsSource);
				}
				if (!Equals(newValue, default(TComponent)))
				{
					ResumeLayout(newValue, performLayout: true);
				}
			}
		}

		/// <summary>
		/// Does nothing while no component is attached, so a source set before a component raises
		/// no ItemsSourceChanged; OnComponentChanged later starts synchronizing it. Setting null
		/// stops synchronizing and leaves ItemsAdapter null.
		/// </summary>
		private void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
		{
			TComponent component = Component;
			if (!Equals(component, default(TComponent)))
			{
				SuspendLayout(component);
				if (oldValue != null && ItemsAdapterSet)
				{
					StopSynchronizing(component, oldValue, ItemsAdapter);
					ItemsAdapter = null;
				}
				if (newValue != null && !ItemsAdapterSet)
				{
					ItemsAdapter = StartSynchronizing(component, newValue);
				}
				ResumeLayout(component, performLayout: true);
				OnItemsSourceChanged(new ValueChangedEventArgs<IEnumerable>(newValue));
			}
		}

		protected virtual void OnItemsSourceChanged(ValueChangedEventArgs<IEnumerable> e)
		{
			this.ItemsSourceChanged?.Invoke(this, e);
		}

		/// <summary>
		/// This is the handler attached to the source's CollectionChanged; it passes the event on
		/// through InvokeSync rather than touching the component directly.
		/// </summary>
		private void OnItemsSourceCollectionChangedUnsafe(object sender, NotifyCollectionChangedEventArgs e)
		{
			InvokeSync(new Action<object, NotifyCollectionChangedEventArgs>(OnCollectionChanged), new object[] { sender, e });
		}

		/// <summary>
		/// Returning null means the single-argument path used by the base behavior produces no
		/// items adapter; synchronization begins only through the overload that also takes the
		/// source.
		/// </summary>
		protected override IItemsAdapter StartSynchronizing(TComponent component)
		{
			return null;
		}

		/// <summary>
		/// Requires a non-null source, since ToComponentItems returns null for null and the loop
		/// below would then fail; both callers check for this. The base.StartSynchronizing call
		/// runs the base behavior's implementation, not the null-returning override above, and any
		/// items already in the adapter are cleared before the source is copied in.
		/// </summary>
		protected virtual IItemsAdapter StartSynchronizing([NotNull] TComponent component, IEnumerable itemsSource)
		{
			if (component == null)
			{
				throw new ArgumentNullException(nameof(component));
			}
			IItemsAdapter itemsAdapter = base.StartSynchronizing(component);
			if (itemsAdapter.Count > 0)
			{
				itemsAdapter.Clear();
			}
			foreach (object component_item in ToComponentItems(component, itemsSource))
			{
				itemsAdapter.Add(component_item);
			}
			INotifyCollectionChanged notifyCollection = itemsSource as INotifyCollectionChanged;
			if (notifyCollection != null)
			{
				notifyCollection.CollectionChanged += OnItemsSourceCollectionChangedUnsafe;
			}
			return itemsAdapter;
		}

		protected override void StopSynchronizing(TComponent component, IItemsAdapter itemsAdapter)
		{
		}

		/// <summary>
		/// Detaches from the source's CollectionChanged before clearing, so a change raised during
		/// the teardown is not applied to the adapter being cleared.
		/// </summary>
		protected virtual void StopSynchronizing(TComponent component, IEnumerable itemsSource, IItemsAdapter itemsAdapter)
		{
			INotifyCollectionChanged notifyCollection = itemsSource as INotifyCollectionChanged;
			if (notifyCollection != null)
			{
				notifyCollection.CollectionChanged -= OnItemsSourceCollectionChangedUnsafe;
			}
			if (itemsAdapter.Count > 0)
			{
				itemsAdapter.Clear();
			}
			base.StopSynchronizing(component, itemsAdapter);
		}

		~ItemsSourceAdapterBase()
		{
			Dispose(false);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				TComponent component = Component;
				if (component != null)
				{
					// The removal is keyed on ItemsAdapterProviderBehaviorBase<TComponent>, the
					// base behavior type, and only happens while a component is still attached.
					ExtensibleProxyManager.Remove<ItemsAdapterProviderBehaviorBase<TComponent>>(component);
				}
				this.ItemsSourceChanged = null;
				_ItemsSource = null;
			}
		}

		/// <summary>
		/// The provider, if any, maps the source value to the component item; the decorator then
		/// receives both the original value and the mapped item. With no provider the item is the
		/// value itself.
		/// </summary>
		private static object GetFinalItem(object value, IAssociatedItemProvider itemProvider, IItemDecorator itemDecorator)
		{
			object item = value;
			if (itemProvider != null)
			{
				item = itemProvider.GetItem(item);
			}
			itemDecorator?.DecorateItem(value, item);
			return item;
		}

		private static IEnumerable ToComponentItems([NotNull] TComponent component, IEnumerable value)
		{
			if (component == null)
			{
				throw new ArgumentNullException(nameof(component));
			}
			if (value == null)
			{
				return null;
			}
			IItemProviderAdapter extension;
			// Provider and decorator are looked up once per call, so every element in one batch is
			// mapped with the same pair.
			IAssociatedItemProvider itemProvider = ExtensionManager.TryFindExtension<IItemProviderAdapter>(component, out extension) ? extension.ItemProvider : null;
			IItemDecoratorAdapter extension2;
			IItemDecorator itemDecorator = ExtensionManager.TryFindExtension<IItemDecoratorAdapter>(component, out extension2) ? extension2.ItemDecorator : null;
			if (itemProvider != null || itemDecorator != null)
			{
				return value.GetSelect<object>(x => GetFinalItem(x, itemProvider, itemDecorator));
			}
			// With neither extension present the source is passed back unchanged rather than
			// wrapped.
			return value;
		}
	}
}
