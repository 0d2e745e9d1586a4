using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;

namespace Vellalor.digiTICKET.Utilities.Collections
{
	/// <summary>
	/// Non-generic collection that adds PropertyChanged for Count and the indexer on top of the
	/// collection change notifications of its base.
	/// </summary>
	public class ObservableCollection : ObservableEnumerableBase, ICollection, IEnumerable, INotifyPropertyChanged
	{
		private const string COUNT_STRING = "Count";
		private const string INDEXER_NAME = "Item[]";

		public bool IsReadOnly
		{
			get
			{
				return ItemsAreIsReadOnly;
			}
		}

		
		/// <summary>
		/// Lock object handed out through SyncRoot for callers that synchronise externally. The
		/// collection itself takes no lock, so IsSynchronized reports false.
		/// </summary>
		private object _SyncRoot = new object();

		#region Construction

		public ObservableCollection() { }
		public ObservableCollection(IEqualityComparer comparer)
			: base(comparer) { }
		public ObservableCollection(IEnumerable items)
			: base(items) { }
		public ObservableCollection(IEnumerable items, IEqualityComparer comparer)
			: base(items, comparer) { }
		public ObservableCollection(IList items)
			: base(items) { }
		protected ObservableCollection(IList items, IEqualityComparer comparer)
			: base(items, comparer) { }
		public ObservableCollection(int capacity)
			: base(capacity) { }
		public ObservableCollection(int capacity, IEqualityComparer comparer)
			: base(capacity, comparer) { }

		#endregion Construction

		#region ICollection members

		public int Count
		{
			get { return base.ItemCount; }
		}

		public bool IsSynchronized
		{
			get { return false; }
		}

		public object SyncRoot
		{
			get { return _SyncRoot; }
		}

		public void CopyTo(Array array, int index)
		{
			base.CopyItemsTo(array, index);
		}

		#endregion ICollection members

		#region INotifyPropertyChanged members

		private PropertyChangedEventHandler _propertyChanged;
		public event PropertyChangedEventHandler PropertyChanged
		{
			// Lock-free subscribe. If another thread swapped the delegate between the read and the
			// exchange, the loop retries with the newer value so no handler is lost.
			add
			{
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
			// Same retry loop as add, so concurrent removals and additions cannot overwrite each
			// other.
			remove
			{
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

		public void Add(object item)
		{
			AddItem(item);
		}
		protected override int AddItem(object item)
		{
			int index = base.AddItem(item);

			// We must raise PropertyChanged after adding/removing elements, or else
			// we risk triggering OutOfRangeExceptions when INC handlers observe adds/removals
			// on the same class.  This also improves sanity.
			OnPropertyChanged(COUNT_STRING);
			OnPropertyChanged(INDEXER_NAME);

			return index;
		}

		/// <summary>
		/// The items reported by TryClearItems are discarded here.
		/// </summary>
		public void Clear()
		{
			IEnumerable result;
			TryClearItems(out result);
		}

		public bool Contains(object item)
		{
			return base.ContainsItem(item);
		}

		protected override void InsertItem(int index, object item)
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
			// Copied to a local so a handler removed on another thread between the null check and
			// the call cannot cause a null invocation.
			PropertyChangedEventHandler handler = _propertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		public bool Remove(object item)
		{
			int index;
			return TryRemoveItem(item, out index);
		}

		protected override object RemoveItemAt(int index)
		{
			object value = base.RemoveItemAt(index);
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
		protected override object SetItem(int index, object item)
		{
			object value = base.SetItem(index, item);
			OnPropertyChanged(INDEXER_NAME);
			return value;
		}

		protected override bool TryClearItems(out IEnumerable result)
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

		protected override bool TryRemoveItem(object item, out int index)
		{
			bool success = base.TryRemoveItem(item, out index);
			// An item that is not found leaves the collection unchanged and raises nothing.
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
