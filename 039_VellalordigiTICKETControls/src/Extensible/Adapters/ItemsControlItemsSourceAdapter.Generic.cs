/*
 * Exposes an items source that reads from and writes straight into the ItemsSource property of an
 * ItemsControl reached through the proxy behavior's Component, with no copy kept in the adapter.
 * Assigning a different reference writes it to the component and raises ItemsSourceChanged with
 * the new value. Disposing drops all event subscribers; the finalizer path does nothing further.
 */
using System;
using System.Collections;
using Vellalor.digiTICKET.Controls.Extensible.Behaviors;
using Vellalor.digiTICKET.Controls.Layout;
using Vellalor.digiTICKET.Utilities.Adapters;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
	internal class ItemsControlItemsSourceAdapter<TComponent> : ProxyBehavior<TComponent>, IItemsSourceAdapter, IDisposable where TComponent : ItemsControl
	{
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
				TComponent component = Component;
				return component.ItemsSource;
			}
			set
			{
				TComponent component = Component;
				// The check is by reference, so assigning the same collection instance again
				// neither writes to the component nor raises the event, even if its contents
				// changed.
				if (!ReferenceEquals(component.ItemsSource, value))
				{
					component = Component;
					component.ItemsSource = value;
					OnItemsSourceChanged(new ValueChangedEventArgs<IEnumerable>(value));
				}
			}
		}

		protected virtual void OnItemsSourceChanged(ValueChangedEventArgs<IEnumerable> e)
		{
			this.ItemsSourceChanged?.Invoke(this, e);
		}

		~ItemsControlItemsSourceAdapter()
		{
			Dispose(false);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Only the explicit Dispose path clears the subscriber list, because the finalizer
				// passes false.
				this.ItemsSourceChanged = null;
			}
		}
	}
}
