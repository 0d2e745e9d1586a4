using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;

namespace Vellalor.digiTICKET.Utilities.Collections
{
	/// <summary>
	/// Generic collection that adds PropertyChanged for Count and the indexer after the base's
	/// CollectionChanged notifications.
	/// </summary>
	public class ObservableCollection<T> : ObservableEnumerableBase<T>, ICollection<T>, INotifyPropertyChanged
	{
		#region Constants
		private const string COUNT_STRING = "Count";
		private const string INDEXER_NAME = "Item[]";
		#endregion Constants

		#region Construction

		public ObservableCollection() { }
		public ObservableCollection(IEqualityComparer<T> comparer)
			: base(comparer) { }
		public ObservableCollection(IEnumerable<T> items)
			: base(items) { }
		public ObservableCollection(IEnumerable<T> items, IEqualityComparer<T> comparer)
			: base(items, comparer) { }
		public ObservableCollection(IList<T> items)
			: base(items) { }
		protected ObservableCollection(IList<T> items, IEqualityComparer<T> comparer)
			: base(items, comparer) { }
		public ObservableCollection(int capacity)
			: base(capacity) { }
		public ObservableCollection(int capacity, IEqualityComparer<T> comparer)
			: base(capacity, comparer) { }

		#endregion Construction

		#region ICollection members
		public int Count
		{
			get { return base.ItemCount; }
		}

		public bool IsReadOnly
		{
			get { return ItemsAreIsReadOnly; }
		}

		#endregion ICollection members

		#region INotifyPropertyChanged members

		private PropertyChangedEventHandler _propertyChanged;
		public event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				// Lock-free subscribe. The loop retries if another thread replaced the delegate
				// between the read and the exchange.
				PropertyChangedEventHandler handler = _propertyChanged;
				PropertyChangedEventHandler action;

				do
				{
					action = handler;
					PropertyChangedEventHandler next = (PropertyChangedEventHandler)Delegate
						.Combine(action, value);
					handler = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref _propertyChanged, next, action);
				} while (handler != action);
			}
			remove
			{
				// Same retry loop as add, so concurrent subscribe and unsubscribe calls cannot
				// drop each other's change.
				PropertyChangedEventHandler handler = _propertyChanged;
				PropertyChangedEventHandler action;

				do
				{
					action = handler;
					PropertyChangedEventHandler next = (PropertyChangedEventHandler)Delegate
						.Remove(action, value);
					handler = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref _propertyChanged, next, action);
				} while (handler != action);
			}
		}

		#endregion INotifyPropertyChanged members
		#region Operations

		public void Add(T item)
		{
			AddItem(item);
		}
		protected override int AddItem(T item)
		{
			// The base raises CollectionChanged inside this call, so listeners see it before the
			// Count and Item[] notifications.
			int index = base.AddItem(item);

			// We must raise PropertyChanged after adding/removing elements, or else
			// we risk triggering OutOfRangeExceptions when INC handlers observe adds/removals
			// on the same class.  This also improves sanity.
			OnPropertyChanged(COUNT_STRING);
			OnPropertyChanged(INDEXER_NAME);

			return index;
		}

		public void Clear()
		{
			// The removed items reported by TryClearItems are discarded.
			IEnumerable<T> result;
			TryClearItems(out result);
		}

		public bool Contains(T item)
		{
			return base.ContainsItem(item);
		}

		public void CopyTo(T[] array, int arrayIndex)
		{
			base.CopyItemsTo(array, arrayIndex);
		}

		protected override void InsertItem(int index, T item)
		{
			base.InsertItem(index, item);

			// We must raise PropertyChanged after adding/removing elements, or else
			// we risk triggering OutOfRangeExceptions when INC handlers observe adds/removals
			// on the same class.  This also improves sanity.
			OnPropertyChanged(COUNT_STRING);
			OnPropertyChanged(INDEXER_NAME);
		}

		protected virtual void OnPropertyChanged(string propertyName)
		{
			// Copied to a local so a handler removed on another thread between the check and the
			// call cannot cause a null invocation.
			PropertyChangedEventHandler handler = _propertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		public bool Remove(T item)
		{
			int index;
			return TryRemoveItem(item, out index);
		}

		protected override T RemoveItemAt(int index)
		{
			T value = base.RemoveItemAt(index);
			// We must raise PropertyChanged after adding/removing elements, or else
			// we risk triggering OutOfRangeExceptions when INC handlers observe adds/removals
			// on the same class.  This also improves sanity.
			OnPropertyChanged(COUNT_STRING);
			OnPropertyChanged(INDEXER_NAME);
			return value;
		}

		/// <summary>
		/// Replacing an item leaves the count unchanged, so only the indexer is announced.
		/// </summary>
		protected override T SetItem(int index, T item)
		{
			T value = base.SetItem(index, item);
			OnPropertyChanged(INDEXER_NAME);
			return value;
		}

		protected override bool TryClearItems(out IEnumerable<T> result)
		{
			bool success = base.TryClearItems(out result);
			// A clear that did not succeed announces nothing.
			if (success)
			{
				// We must raise PropertyChanged after adding/removing elements, or else
				// we risk triggering OutOfRangeExceptions when INC handlers observe adds/removals
				// on the same class.  This also improves sanity.
				OnPropertyChanged(COUNT_STRING);
				OnPropertyChanged(INDEXER_NAME);
			}
			return success;
		}

		protected override bool TryRemoveItem(T item, out int index)
		{
			bool success = base.TryRemoveItem(item, out index);
			// A missing item changes nothing and raises no property notifications.
			if (success)
			{
				// We must raise PropertyChanged after adding/removing elements, or else
				// we risk triggering OutOfRangeExceptions when INC handlers observe adds/removals
				// on the same class.  This also improves sanity.
				OnPropertyChanged(COUNT_STRING);
				OnPropertyChanged(INDEXER_NAME);
			}
			return success;
		}

		#endregion Operations

	}
}
