using System;
using System.Collections;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Utilities.Collections.Ordered
{
	/// <summary>
	/// Provides an ordered (auto-sort) list implementation that does not permit duplicate items.
	/// </summary>
#if !SILVERLIGHT
    [Serializable]
#endif
	public class OrderedList : OrderedCollection, IList
	{
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public OrderedList()
		{
		}

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public OrderedList([NotNull] IEnumerable source, [NotNull] IComparer comparer)
			: base(source, comparer)
		{
		}

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public OrderedList([NotNull] IEnumerable source)
			: base(source)
		{
		}

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public OrderedList([NotNull] IComparer comparer)
			: base(comparer)
		{
		}

		/// <summary>
		/// Gets a value indicating whether the list has a fixed number of elements.
		/// </summary>
		public bool IsFixedSize
		{
			get { return ItemsFixedSize; }
		}

		/// <summary>
		/// Gets a value indicating whether the list is read-only.
		/// </summary>
		public bool IsReadOnly
		{
			get { return ItemsAreIsReadOnly; }
		}

		/// <summary>
		/// Gets or sets the item at the specified index.
		/// </summary>
		public object this[int index]
		{
			get { return GetItem(index); }
			set { SetItem(index, value); }
		}

		/// <summary>
		/// Inserts a new item.
		/// </summary>
		public int Add(object value)
		{
			return AddItem(value);
		}

		/// <summary>
		/// Removes all items from the list.
		/// </summary>
		public void Clear()
		{
			IEnumerable items;
			TryClearItems(out items);
		}

		/// <summary>
		/// Gets a value indicating whether the list contains a specified item.
		/// </summary>
		public bool Contains(object value)
		{
			return ContainsItem(value);
		}

		/// <summary>
		/// Gets the index of a specified item in the list.
		/// </summary>
		public int IndexOf(object value)
		{
			return IndexOfItem(value);
		}

		/// <summary>
		/// Inserts an item at the specified position.
		/// </summary>
		public void Insert(int index, object value)
		{
			InsertItem(index, value);
		}

		/// <summary>
		/// Removes the first occurrence of a specific object from the list.
		/// </summary>
		public void Remove(object value)
		{
			int removedAtIndex;
			TryRemoveItem(value, out removedAtIndex);
		}

		/// <summary>
		/// Removes an item at the specified index.
		/// </summary>
		public void RemoveAt(int index)
		{
			RemoveItemAt(index);
		}
	}
}
