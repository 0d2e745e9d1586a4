/*
 * Exposes IList<T> on the observable collection by forwarding to its protected item operations.
 * Inserts, replacements and removals therefore pass through the overrides that raise
 * CollectionChanged and PropertyChanged.
 */
using System.Collections;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Utilities.Collections
{
	public class ObservableList<T> : ObservableCollection<T>, IList<T>
	{

		#region Constructors

		public ObservableList()
			: base() { }
		public ObservableList(IEqualityComparer<T> comparer)
			: base(comparer) { }
		public ObservableList(IEnumerable<T> items)
			: base(items) { }
		public ObservableList(IEnumerable<T> items, IEqualityComparer<T> comparer)
			: base(items, comparer) { }
		public ObservableList(IList<T> items)
			: base(items) { }
		public ObservableList(IList<T> items, IEqualityComparer<T> comparer)
			: base(items, comparer) { }
		public ObservableList(int capacity)
			: base(capacity) { }
		public ObservableList(int capacity, IEqualityComparer<T> comparer)
			: base(capacity, comparer) { }

		#endregion Constructors

		#region IList members

		public T this[int index]
		{
			get
			{
				return GetItem(index);
			}
			// SetItem raises a Replace change and an Item[] property change; the old item it
			// returns is discarded.
			set
			{
				SetItem(index, value);
			}
		}

		public int IndexOf(T item)
		{
			return IndexOfItem(item);
		}

		public void Insert(int index, T item)
		{
			InsertItem(index, item);
		}

		/// <summary>
		/// The removed item returned by RemoveItemAt is dropped, but Count, Item[] and Remove
		/// notifications are still raised.
		/// </summary>
		public void RemoveAt(int index)
		{
			RemoveItemAt(index);
		}
		#endregion IList members

	}
}
