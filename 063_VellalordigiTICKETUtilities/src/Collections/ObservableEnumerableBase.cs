namespace Vellalor.digiTICKET.Utilities.Collections
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Collections.Specialized;
	using System.Threading;

	/// <summary>
	/// Defines the base class that can be used to create a concrete <see cref="IEnumerable"/> collection that
	/// provides change notifications.
	/// </summary>
	public abstract class ObservableEnumerableBase : EnumerableBase, INotifyCollectionChanged
	{

		/// <summary>
		/// Stores the collection changed event handler.
		/// </summary>
		private NotifyCollectionChangedEventHandler _CollectionChanged;

		/// <summary>
		/// Stores the reentrancy monitor.
		/// </summary>
		private SimpleMonitor _Monitor = new SimpleMonitor();

		/// <summary>
		/// Initializes a new instance of the <see cref="ObservableEnumerableBase"/> class.
		/// </summary>
		protected ObservableEnumerableBase() { }

		/// <summary>
		/// Initializes a new instance of the <see cref="ObservableEnumerableBase"/> class.
		/// </summary>
		/// <param name="comparer">The equality comparer.</param>
		protected ObservableEnumerableBase(IEqualityComparer comparer) : base(comparer)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="ObservableEnumerableBase"/> class.
		/// </summary>
		/// <param name="items">The enumerable collection of items to initialize the base collection with.</param>
		protected ObservableEnumerableBase(IEnumerable items) : base(items)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="ObservableEnumerableBase"/> class.
		/// </summary>
		/// <param name="items">The enumerable collection of items to initialize the base collection with.</param>
		/// <param name="comparer">The equality comparer.</param>
		protected ObservableEnumerableBase(IEnumerable items, IEqualityComparer comparer) : base(items, comparer)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="ObservableEnumerableBase"/> class.
		/// </summary>
		/// <param name="items">The list of items to initialize the base collection with.</param>
		protected ObservableEnumerableBase(IList items) : base(items)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="ObservableEnumerableBase"/> class.
		/// </summary>
		/// <param name="items">The list of items to initialize the base collection with.</param>
		/// <param name="comparer">The equality comparer.</param>
		protected ObservableEnumerableBase(IList items, IEqualityComparer comparer) : base(items, comparer)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="ObservableEnumerableBase"/> class.
		/// </summary>
		/// <param name="capacity">The initial capacity.</param>
		protected ObservableEnumerableBase(int capacity) : base(capacity)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="ObservableEnumerableBase"/> class.
		/// </summary>
		/// <param name="capacity">The initial capacity.</param>
		/// <param name="comparer">The equality comparer.</param>
		protected ObservableEnumerableBase(int capacity, IEqualityComparer comparer) : base(capacity, comparer)
		{ }

		#region Members_INotifyCollectionChanged
		/// <summary>
		/// Occurs when the collection changes.
		/// </summary>
		public event NotifyCollectionChangedEventHandler CollectionChanged
		{
			add
			{
				NotifyCollectionChangedEventHandler currentHandler = _CollectionChanged;
				NotifyCollectionChangedEventHandler combinedHandler;
				do
				{
					combinedHandler = currentHandler;
					NotifyCollectionChangedEventHandler newHandler =
						(NotifyCollectionChangedEventHandler)
							Delegate.Combine(combinedHandler, value);
					// The new list is stored only if no other thread changed the field since it
					// was read. Otherwise the loop retries so no subscription is lost.
					currentHandler = Interlocked.CompareExchange(ref _CollectionChanged, newHandler, combinedHandler);
				} while (currentHandler != combinedHandler);
			}
			remove
			{
				NotifyCollectionChangedEventHandler currentHandler = _CollectionChanged;
				NotifyCollectionChangedEventHandler combinedHandler;
				do
				{
					combinedHandler = currentHandler;
					NotifyCollectionChangedEventHandler newHandler = (NotifyCollectionChangedEventHandler)Delegate.Remove(combinedHandler, value);
					// This is the same retry for removal. Removing the last handler leaves the
					// field null, which OnCollectionChanged treats as no listeners.
					currentHandler = Interlocked.CompareExchange(ref _CollectionChanged, newHandler, combinedHandler);
				} while (currentHandler != combinedHandler);
			}
		}
		#endregion

		/// <summary>
		/// Adds the item.
		/// </summary>
		/// <param name="item">The item to add.</param>
		/// <returns></returns>
		protected override int AddItem(object item)
		{
			// The check comes before the base change, so a rejected call leaves the collection
			// untouched. Every mutator follows this order.
			CheckReentrancy();
			int index = base.AddItem(item);
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
			return index;
		}

		/// <summary>
		/// Blocks the reentrancy.
		/// </summary>
		/// <returns></returns>
		protected IDisposable BlockReentrancy()
		{
			// Nested notifications raise the count further. Changes stay blocked until every
			// returned object has been disposed.
			return _Monitor.Enter();
		}

		/// <summary>
		/// Checks the reentrancy.
		/// </summary>
		protected void CheckReentrancy()
		{
			// This throws only while a notification is in progress and more than one handler is
			// subscribed. A lone listener may still change the collection from its handler.
			// Example: count 1 with two handlers throws InvalidOperationException; count 1 with
			// one handler passes.
			if (_Monitor.Count > 0 && _CollectionChanged != null && _CollectionChanged.GetInvocationList().Length > 1)
				throw new InvalidOperationException("Reentrancy not allowed");
		}

		/// <summary>
		/// Inserts the item.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="item">The item to insert.</param>
		protected override void InsertItem(int index, object item)
		{
			CheckReentrancy();
			base.InsertItem(index, item);
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
		}

		/// <summary>
		/// Raises the CollectionChanged event.
		/// </summary>
		/// <param name="eventArgs">The <see cref="System.Collections.Specialized.NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
		protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs eventArgs)
		{
			// The monitor is not entered when nobody listens. Inside, the monitor count stays
			// above zero for the whole handler call, and the using block lowers it again even if a
			// handler throws.
			if (_CollectionChanged != null)
				using (BlockReentrancy())
				{
					// The field is read again inside the block so a handler removed meanwhile on
					// another thread does not cause a null invocation.
					NotifyCollectionChangedEventHandler changedEvent = _CollectionChanged;
					if (changedEvent != null)
						changedEvent(this, eventArgs);
				}
		}

		/// <summary>
		/// Removes the item at the specified index.
		/// </summary>
		/// <param name="index">The index of the item to remove.</param>
		/// <returns>
		/// The removed item.
		/// </returns>
		protected override object RemoveItemAt(int index)
		{
			CheckReentrancy();
			object result = base.RemoveItemAt(index);
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, result, index));
			return result;
		}

		/// <summary>
		/// Sets the item.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="item">The item.</param>
		/// <returns></returns>
		protected override object SetItem(int index, object item)
		{
			CheckReentrancy();
			object result = base.SetItem(index, item);
			// The new item comes first and the old item second, as the Replace constructor
			// expects.
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, item, result, index));
			return result;
		}

		/// <summary>
		/// Tries to clear the items.
		/// </summary>
		/// <param name="result">The result.</param>
		/// <returns></returns>
		protected override bool TryClearItems(out IEnumerable result)
		{
			// The check runs even when the clear then fails. Reset is raised only when the base
			// reports success.
			CheckReentrancy();
			bool success = base.TryClearItems(out result);
			if (success)
				OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
			return success;
		}

		/// <summary>
		/// Tries to remove the item.
		/// </summary>
		/// <param name="item">The item.</param>
		/// <param name="index">The index.</param>
		/// <returns></returns>
		protected override bool TryRemoveItem(object item, out int index)
		{
			CheckReentrancy();
			// The Remove event reports the item passed in, at the index where the base found it.
			bool success = base.TryRemoveItem(item, out index);
			if (success)
				OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
			return success;
		}
	}
}
