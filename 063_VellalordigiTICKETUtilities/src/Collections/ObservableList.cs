/*
 * Non-generic IList over the observable collection. Each member forwards to a protected item
 * operation, so changes made through IList raise the same CollectionChanged and PropertyChanged
 * notifications as the collection's own methods.
 */
using System;
using System.Collections;

namespace Vellalor.digiTICKET.Utilities.Collections
{
	public class ObservableList : ObservableCollection, IList
	{

		#region Constructors

		public ObservableList()
			: base() { }
		public ObservableList(IEqualityComparer comparer)
			: base(comparer) { }
		public ObservableList(IEnumerable items)
			: base(items) { }
		public ObservableList(IEnumerable items, IEqualityComparer comparer)
			: base(items, comparer) { }
		public ObservableList(IList items)
			: base(items) { }
		public ObservableList(IList items, IEqualityComparer comparer)
			: base(items, comparer) { }
		public ObservableList(int capacity)
			: base(capacity) { }
		public ObservableList(int capacity, IEqualityComparer comparer)
			: base(capacity, comparer) { }

		#endregion Constructors

		#region IList members

		public bool IsFixedSize
		{
			get
			{
				return ItemsFixedSize;
			}
		}

		public object this[int index]
		{
			get
			{
				return GetItem(index);
			}
			set
			{
				SetItem(index, value);
			}
		}

		/// <summary>
		/// Returns the position AddItem reports, after the Add, Count and Item[] notifications have
		/// been raised.
		/// </summary>
		int IList.Add(object value)
		{
			return AddItem(value);
		}

		public int IndexOf(object value)
		{
			return IndexOfItem(value);
		}

		public void Insert(int index, object value)
		{
			InsertItem(index, value);
		}

		/// <summary>
		/// As IList requires, an item that is not present leaves the list unchanged.
		/// </summary>
		void IList.Remove(object value)
		{
			// The public Remove reports success as a bool. That result is dropped here because
			// IList.Remove returns nothing.
			Remove(value);
		}

		public void RemoveAt(int index)
		{
			RemoveItemAt(index);
		}
		#endregion IList members
	}
}
