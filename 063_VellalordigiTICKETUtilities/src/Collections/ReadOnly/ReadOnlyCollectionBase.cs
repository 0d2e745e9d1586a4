using System.Collections.Generic;

namespace Vellalor.digiTICKET.Utilities.Collections.ReadOnly
{
	/// <summary>
	/// Provides a strong-typed read-only collection base class.
	/// </summary>
	public abstract class ReadOnlyCollectionBase<T> : EnumerableBase<T>, IReadOnlyCollection<T>
	{
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		protected ReadOnlyCollectionBase()
		{
		}

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		protected ReadOnlyCollectionBase(IEqualityComparer<T> comparer)
			: base(comparer)
		{
		}

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		protected ReadOnlyCollectionBase(IEnumerable<T> items)
			: base(items)
		{
		}

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		protected ReadOnlyCollectionBase(IEnumerable<T> items, IEqualityComparer<T> comparer)
			: base(items, comparer)
		{
		}

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		protected ReadOnlyCollectionBase(IList<T> items)
			: base(items)
		{
		}

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		protected ReadOnlyCollectionBase(IList<T> items, IEqualityComparer<T> comparer)
			: base(items, comparer)
		{
		}

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		protected ReadOnlyCollectionBase(int capacity)
			: base(capacity)
		{
		}

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		protected ReadOnlyCollectionBase(int capacity, IEqualityComparer<T> comparer)
			: base(capacity, comparer)
		{
		}

		/// <summary>
		/// Gets the number of elements contained in the read-only collection.
		/// </summary>
		public int Count
		{
			// Count forwards the base enumerable's item count, so it reflects whatever items the
			// base holds. This collection adds no storage or mutation of its own.
			get { return ItemCount; }
		}
	}
}
