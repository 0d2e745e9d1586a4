namespace Vellalor.digiTICKET.Utilities.Collections.Trees.Notify
{
	using System;
	using System.Collections.Generic;
	using System.Collections.Specialized;
	using System.Threading;

	/// <summary>
	/// Defines the base class for the <see cref="ITreeNodeCollection{T}"/> interface that notifies upon each
	/// transition.
	/// </summary>
	/// <typeparam name="T">The type of the tree node.</typeparam>
	public abstract class TreeNodeCollectionNotifyBase2<T> : TreeNodeCollectionBase<T>, INotifyCollectionChanged
		where T : class, ITreeNode<T>, INotifyCollectionChanged
	{
		/// <summary>
		/// Stores the collection changed event handler.
		/// </summary>
		private NotifyCollectionChangedEventHandler _CollectionChanged;

		/// <summary>
		/// Initializes a new instance of the <see cref="TreeNodeCollectionNotifyBase2{T}"/> class.
		/// </summary>
		protected TreeNodeCollectionNotifyBase2() { }

		/// <summary>
		/// Initializes a new instance of the <see cref="TreeNodeCollectionNotifyBase2{T}"/> class.
		/// </summary>
		/// <param name="parent">The parent item.</param>
		protected TreeNodeCollectionNotifyBase2(T parent)
			: base(parent) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="TreeNodeCollectionNotifyBase2{T}"/> class.
		/// </summary>
		/// <param name="capacity">The capacity.</param>
		protected TreeNodeCollectionNotifyBase2(int capacity)
			: base(capacity) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="TreeNodeCollectionNotifyBase2{T}"/> class.
		/// </summary>
		/// <param name="parent">The parent item.</param>
		/// <param name="capacity">The capacity.</param>
		protected TreeNodeCollectionNotifyBase2(T parent, int capacity)
			: base(parent, capacity) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="TreeNodeCollectionNotifyBase2{T}"/> class.
		/// </summary>
		/// <param name="capacity">The capacity.</param>
		/// <param name="comparer">The comparer.</param>
		protected TreeNodeCollectionNotifyBase2(int capacity, IEqualityComparer<T> comparer)
			: base(capacity, comparer) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="TreeNodeCollectionNotifyBase2{T}"/> class.
		/// </summary>
		/// <param name="parent">The parent item.</param>
		/// <param name="capacity">The capacity.</param>
		/// <param name="comparer">The comparer.</param>
		protected TreeNodeCollectionNotifyBase2(T parent, int capacity, IEqualityComparer<T> comparer)
			: base(parent, capacity, comparer) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="TreeNodeCollectionNotifyBase2{T}"/> class.
		/// </summary>
		/// <param name="collection">The collection.</param>
		protected TreeNodeCollectionNotifyBase2(IEnumerable<T> collection)
			: base(collection) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="TreeNodeCollectionNotifyBase2{T}"/> class.
		/// </summary>
		/// <param name="parent">The parent item.</param>
		/// <param name="collection">The collection.</param>
		protected TreeNodeCollectionNotifyBase2(T parent, IEnumerable<T> collection)
			: base(parent, collection) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="TreeNodeCollectionNotifyBase2{T}"/> class.
		/// </summary>
		/// <param name="collection">The collection.</param>
		/// <param name="comparer">The comparer.</param>
		protected TreeNodeCollectionNotifyBase2(IEnumerable<T> collection, IEqualityComparer<T> comparer)
			: base(collection, comparer) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="TreeNodeCollectionNotifyBase2{T}"/> class.
		/// </summary>
		/// <param name="parent">The parent item.</param>
		/// <param name="collection">The collection.</param>
		/// <param name="comparer">The comparer.</param>
		protected TreeNodeCollectionNotifyBase2(T parent, IEnumerable<T> collection, IEqualityComparer<T> comparer)
			: base(parent, collection, comparer) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="TreeNodeCollectionBase&lt;T&gt;"/> class.
		/// </summary>
		/// <param name="collection">The collection.</param>
		protected TreeNodeCollectionNotifyBase2(IList<T> collection)
			: base(collection) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="TreeNodeCollectionBase&lt;T&gt;"/> class.
		/// </summary>
		/// <param name="parent">The parent item.</param>
		/// <param name="collection">The collection.</param>
		protected TreeNodeCollectionNotifyBase2(T parent, IList<T> collection)
			: base(parent, collection) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="TreeNodeCollectionBase&lt;T&gt;"/> class.
		/// </summary>
		/// <param name="collection">The collection.</param>
		/// <param name="comparer">The comparer.</param>
		protected TreeNodeCollectionNotifyBase2(IList<T> collection, IEqualityComparer<T> comparer)
			: base(collection, comparer) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="TreeNodeCollectionBase&lt;T&gt;"/> class.
		/// </summary>
		/// <param name="parent">The parent item.</param>
		/// <param name="collection">The collection.</param>
		/// <param name="comparer">The comparer.</param>
		protected TreeNodeCollectionNotifyBase2(T parent, IList<T> collection, IEqualityComparer<T> comparer)
			: base(parent, collection, comparer) { }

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
					NotifyCollectionChangedEventHandler newHandler = (NotifyCollectionChangedEventHandler) Delegate.Combine(combinedHandler, value);
					// The combined delegate is stored only if the field still holds the value it
					// was built from. Otherwise another thread changed the list, and the loop
					// retries with the fresh value so no concurrent subscription is lost.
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
					// This is the same retry loop for removal. Removing a handler that is not
					// subscribed leaves the list unchanged. Removing the last one sets the field
					// to null.
					NotifyCollectionChangedEventHandler newHandler = (NotifyCollectionChangedEventHandler) Delegate.Remove(combinedHandler, value);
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
		protected override int AddItem(T item)
		{
			int index = base.AddItem(item);
			OnCountChanged();
			OnIndexerChanged();
			// The event is raised before OnItemAdded, so that hook runs after listeners have
			// seen the new item at index.
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
			OnItemAdded(item);
			return index;
		}

		/// <summary>
		/// Gets the initial items.
		/// </summary>
		/// <param name="items">The items collection.</param>
		/// <returns></returns>
		protected override IList<T> GetInitialItems(IEnumerable<T> items)
		{
			IList<T> result = base.GetInitialItems(items);
			// Initial items only pass through OnItemAdded. No CollectionChanged event is raised
			// for them.
			foreach (T item in result)
				OnItemAdded(item);
			return result;
		}

		/// <summary>
		/// Inserts the item.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="item">The item to insert.</param>
		protected override void InsertItem(int index, T item)
		{
			base.InsertItem(index, item);
			OnCountChanged();
			OnIndexerChanged();
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
			OnItemAdded(item);
		}

		/// <summary>
		/// Raises the CollectionChanged event.
		/// </summary>
		/// <param name="eventArgs">The <see cref="System.Collections.Specialized.NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
		protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs eventArgs)
		{
			// Copying the field first means a handler removed on another thread after the null
			// check cannot cause a null invocation. This class takes no reentrancy block around
			// the call.
			NotifyCollectionChangedEventHandler changedEvent = _CollectionChanged;
			if (changedEvent != null)
			{
				changedEvent(this, eventArgs);
			}
		}

		/// <summary>
		/// Called when the count changes.
		/// </summary>
		protected virtual void OnCountChanged() { }

		/// <summary>
		/// Called when the indexer changes.
		/// </summary>
		protected virtual void OnIndexerChanged() { }

		/// <summary>
		/// Called when an item has been added.
		/// </summary>
		/// <param name="item">The added item.</param>
		protected virtual void OnItemAdded(T item) { }

		/// <summary>
		/// Called when an item has been removed.
		/// </summary>
		/// <param name="item">The removed item.</param>
		protected virtual void OnItemRemoved(T item) { }

		/// <summary>
		/// Removes the item at the specified index.
		/// </summary>
		/// <param name="index">The index of the item to remove.</param>
		/// <returns>The removed item.</returns>
		protected override T RemoveItemAt(int index)
		{
			T item = base.RemoveItemAt(index);
			// Clear runs on each child of the removed node before anyone is notified. The removed
			// node itself is not cleared here, unlike in TryClearItems.
			foreach (T node in item)
				node.Clear();
			// The count and indexer hooks run before the CollectionChanged event. OnItemRemoved
			// runs last, after listeners have seen the removal.
			OnCountChanged();
			OnIndexerChanged();
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
			OnItemRemoved(item);
			return item;
		}

		/// <summary>
		/// Sets the item.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="item">The item.</param>
		/// <returns></returns>
		protected override T SetItem(int index, T item)
		{
			T result = base.SetItem(index, item);
			// Arguments go new item, old item, index, as the Replace constructor expects. Swapping
			// them would report the change backwards.
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, item, result, index));
			// The old item's removal hook runs before the new item's add hook. The replaced node
			// is not cleared, unlike a removed one.
			OnItemRemoved(result);
			OnItemAdded(item);
			return result;
		}

		/// <summary>
		/// Tries to clear the items.
		/// </summary>
		/// <param name="result">The result.</param>
		/// <returns></returns>
		protected override bool TryClearItems(out IEnumerable<T> result)
		{
			bool success = base.TryClearItems(out result);
			// When the base refuses to clear, no event is raised and no hook runs.
			if (success)
			{
				OnCountChanged();
				OnIndexerChanged();
				// Reset carries no items, so listeners cannot learn from the event which nodes
				// left. Clear and OnItemRemoved run on each former item only after the event.
				OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
				foreach (T item in result)
				{
					item.Clear();
					OnItemRemoved(item);
				}
			}
			return success;
		}

		/// <summary>
		/// Tries to remove the item.
		/// </summary>
		/// <param name="item">The item.</param>
		/// <param name="index">The index.</param>
		/// <returns></returns>
		protected override bool TryRemoveItem(T item, out int index)
		{
			bool success = base.TryRemoveItem(item, out index);
			if (success)
			{
				// Children are cleared only when the base actually removed the node. index is the
				// position it held and is reported in the Remove event.
				foreach (T node in item)
					node.Clear();
				OnCountChanged();
				OnIndexerChanged();
				OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
				OnItemRemoved(item);
			}
			return success;
		}
	}
}
