using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Utilities.Collections.Ordered
{
	/// <summary>
	/// Provides a strong-typed ordered (auto-sort) list implementation that does not permit duplicate items, per comparer.
	/// </summary>
	/// <typeparam name="T">The type of elements in the list.</typeparam>
#if !SILVERLIGHT
    [Serializable]
#endif
	public class OrderedList<T> : OrderedCollection<T>, IList<T>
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
		public OrderedList([NotNull] IEnumerable<T> source, [NotNull] IComparer<T> comparer)
			: base(source, comparer)
		{
		}

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public OrderedList([NotNull] IEnumerable<T> source)
			: base(source)
		{
		}

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public OrderedList([NotNull] IComparer<T> comparer)
			: base(comparer)
		{
		}

		/// <summary>
		/// Gets or sets the item at the specified index.
		/// </summary>
		public T this[int index]
		{
			get { return GetItem(index); }
			set { SetItem(index, value); }
		}

		/// <summary>
		/// Gets the index of a specified item in the list.
		/// </summary>
		public int IndexOf(T item)
		{
			return IndexOfItem(item);
		}

		/// <summary>
		/// Inserts an item at the specified position.
		/// </summary>
		public void Insert(int index, T item)
		{
			InsertItem(index, item);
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
