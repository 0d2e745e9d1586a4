using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading;

namespace Vellalor.digiTICKET.Utilities.Collections
{
	/// <summary>
	/// Generic base that raises CollectionChanged after each change. It refuses reentrant changes
	/// that would leave later listeners with stale event args.
	/// </summary>
	public abstract class ObservableEnumerableBase<T> : EnumerableBase<T>, INotifyCollectionChanged
	{
		#region Fields
		private NotifyCollectionChangedEventHandler _collectionChanged;
		private SimpleMonitor _Monitor = new SimpleMonitor();
		#endregion Fields

		#region Construction

		protected ObservableEnumerableBase()
			: base() { }
		protected ObservableEnumerableBase(IEqualityComparer<T> comparer)
			: base(comparer) { }
		protected ObservableEnumerableBase(IEnumerable<T> items)
			: base(items) { }
		protected ObservableEnumerableBase(IEnumerable<T> items, IEqualityComparer<T> comparer)
			: base(items, comparer) { }
		protected ObservableEnumerableBase(IList<T> items)
			: base(items) { }
		protected ObservableEnumerableBase(IList<T> items, IEqualityComparer<T> comparer)
			: base(items, comparer) { }
		protected ObservableEnumerableBase(int capacity)
			: base(capacity) { }
		protected ObservableEnumerableBase(int capacity, IEqualityComparer<T> comparer)
			: base(capacity, comparer) { }

		#endregion Construction

		#region INotifyCollectionChanged members

		public event NotifyCollectionChangedEventHandler CollectionChanged
		{
			add
			{
				// Lock-free subscribe. The loop retries whenever another thread changed the
				// delegate between the read and the exchange.
				NotifyCollectionChangedEventHandler handler = _collectionChanged;
				NotifyCollectionChangedEventHandler action;

				do
				{
					action = handler;
					NotifyCollectionChangedEventHandler next = (NotifyCollectionChangedEventHandler)Delegate
						.Combine(action, value);
					handler = Interlocked.CompareExchange<NotifyCollectionChangedEventHandler>(ref _collectionChanged, next, action);
				} while (handler != action);
			}
			remove
			{
				NotifyCollectionChangedEventHandler handler = _collectionChanged;
				NotifyCollectionChangedEventHandler action;

				do
				{
					action = handler;
					NotifyCollectionChangedEventHandler next = (NotifyCollectionChangedEventHandler)Delegate
						.Remove(action, value);
					handler = Interlocked.CompareExchange<NotifyCollectionChangedEventHandler>(ref _collectionChanged, next, action);
				} while (handler != action);
			}
		}

		#endregion INotifyCollectionChanged members

		#region Operations

		protected override int AddItem(T item)
		{
			// Checked before the change, so a rejected reentrant call leaves the items untouched.
			CheckReentrancy();

			int index = base.AddItem(item);
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
			return index;
		}

		protected IDisposable BlockReentrancy()
		{
			return _Monitor.Enter();
		}

		protected void CheckReentrancy()
		{
			// A count above zero means a CollectionChanged handler is still running on this
			// collection.
			if (_Monitor.Count > 0)
			{
				// we can allow changes if there's only one listener - the problem
				// only arises if reentrant changes make the original event args
				// invalid for later listeners.  This keeps existing code working
				// (e.g. Selector.SelectedItems).
				if ((_collectionChanged != null) && (_collectionChanged.GetInvocationList().Length > 1))
				{
					throw new InvalidOperationException("Reentrancy not allowed");
				}
			}
		}

		protected override void InsertItem(int index, T item)
		{
			CheckReentrancy();

			base.InsertItem(index, item);
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
		}

		protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs eventArgs)
		{
			if (_collectionChanged != null)
			{
				// Note that we're permitted to handle reentrancy here, but one likely 
				// scenario is that we want to raise other events and/or generate more 
				// collection change events.  If we pass the event on, we may break
				// the handler if it isn't expecting reentrancy.  However, passing the
				// event may be the desired behavior in some costs, in particular those 
				// where we're essentially layering one event on top of another.
				using (BlockReentrancy())
				{
					// The using block releases the reentrancy block even when a handler throws.
					// Any further change made by a handler meets CheckReentrancy.
					NotifyCollectionChangedEventHandler handler = _collectionChanged;
					if (handler != null)
					{
						handler(this, eventArgs);
					}
				}
			}
		}

		protected override T RemoveItemAt(int index)
		{
			CheckReentrancy();

			T item = base.RemoveItemAt(index);
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
			return item;
		}

		protected override T SetItem(int index, T item)
		{
			CheckReentrancy();

			T oldItem = base.SetItem(index, item);
			// Replace carries both the new and the old item at the same index, so listeners can
			// swap in place.
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, item, oldItem, index));

			return oldItem;
		}

		protected override bool TryClearItems(out IEnumerable<T> result)
		{
			CheckReentrancy();

			bool success = base.TryClearItems(out result);
			if (success)
			{
				// Reset carries no items, so listeners must re-read the whole collection.
				OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
			}
			return success;
		}

		protected override bool TryRemoveItem(T item, out int index)
		{
			// The removal is announced with the index the item had before it was taken out.
			bool success = base.TryRemoveItem(item, out index);
			if (success)
			{
				OnCollectionChanged(new NotifyCollectionChangedEventArgs(
					NotifyCollectionChangedAction.Remove,
					item,
					index));
			}
			return success;
		}

		#endregion Operations
	}
}
