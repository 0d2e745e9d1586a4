/*
 * Holds items for derived collections in an IList<T> that is built lazily. Constructors only store
 * the source sequence, and the first member that reads or writes converts it once, under a lock,
 * through GetInitialItems. Mutating helpers take the same lock, and lookups use the comparer given
 * at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vellalor.Activity.digiTICKET.System.Collections.Generic;

public class EnumerableBase<T> : IEnumerable<T> {
	private object _SyncRoot = new object();
	/// <summary>
	/// _RawItems is non-null only while _Items is not yet built.
	/// </summary>
	private IList<T>? _Items;
	private IEnumerable<T>? _RawItems;

	protected IEqualityComparer<T> EqualityComparer { get; private set; }

	protected virtual int ItemCount {
		get {
			EnsureInitialzed();
			return _Items.Count;
		}
	}

	protected virtual bool ItemsAreIsReadOnly {
		get {
			EnsureInitialzed();
			return _Items.IsReadOnly;
		}
	}

	protected EnumerableBase() : this(new global::System.Collections.Generic.List<T>(), EqualityComparer<T>.Default) {
	}

	protected EnumerableBase(IEqualityComparer<T> comparer) : this(new global::System.Collections.Generic.List<T>(), comparer) {
	}

	protected EnumerableBase(IEnumerable<T> items) : this(items, EqualityComparer<T>.Default) {
	}

	protected EnumerableBase(IEnumerable<T> items, IEqualityComparer<T> comparer) {
		_RawItems = items ?? throw new ArgumentNullException(nameof(items));
		EqualityComparer = comparer ?? throw new ArgumentNullException(nameof(comparer));
	}

	protected EnumerableBase(IList<T> items) : this(items, EqualityComparer<T>.Default) {
	}

	protected EnumerableBase(IList<T> items, IEqualityComparer<T> comparer) {
		_RawItems = items ?? throw new ArgumentNullException(nameof(items));
		EqualityComparer = comparer ?? throw new ArgumentNullException(nameof(comparer));
	}

	protected EnumerableBase(int capacity) : this(capacity, EqualityComparer<T>.Default) {
	}

	/// <summary>
	/// A capacity of zero is allowed; a negative one throws before the comparer is checked.
	/// </summary>
	protected EnumerableBase(int capacity, IEqualityComparer<T> comparer) {
		if (capacity < 0) {
			throw new ArgumentOutOfRangeException(nameof(capacity));
		}
		_RawItems = new global::System.Collections.Generic.List<T>(capacity);
		EqualityComparer = comparer ?? throw new ArgumentNullException(nameof(comparer));
	}

	global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator() {
		return GetEnumerator();
	}

	public virtual IEnumerator<T> GetEnumerator() {
		EnsureInitialzed();
		return _Items.GetEnumerator();
	}

	/// <summary>
	/// The count read before the add is the new item's index: with three items this returns 3.
	/// </summary>
	protected virtual int AddItem(T item) {
		EnsureInitialzed();
		int index;
		lock (_SyncRoot) {
			index = ItemCount;
			_Items.Add(item);
		}
		return index;
	}

	protected bool ContainsItem(T item) {
		return IndexOfItem(item) > -1;
	}

	protected virtual void CopyItemsTo(T[]? array, int arrayIndex) {
		EnsureInitialzed();
		_Items.CopyTo(array, arrayIndex);
	}

	/// <summary>
	/// Double-checked: the outer test skips the lock after setup, and the inner test stops a second
	/// thread from rebuilding the list.
	/// </summary>
	private void EnsureInitialzed() {
		if (_RawItems != null) {
			lock (_SyncRoot) {
				if (_RawItems != null) {
					_Items = GetInitialItems(_RawItems);
					_RawItems = null;
				}
			}
		}
	}

	/// <summary>
	/// An input that already is an IList&lt;T&gt; becomes the backing list itself; other sequences
	/// are enumerated once into a new List&lt;T&gt;.
	/// </summary>
	protected virtual IList<T> GetInitialItems(IEnumerable<T> items) {
		return items as IList<T> ?? items.ToList();
	}

	protected virtual T GetItem(int index) {
		EnsureInitialzed();
		return _Items[index];
	}

	/// <summary>
	/// Linear scan from index 0: the first match wins when items repeat, and -1 means none matched.
	/// </summary>
	protected virtual int IndexOfItem(T item) {
		EnsureInitialzed();
		int index = -1;
		for (int total = ItemCount, i = 0; i < total; i++) {
			if (EqualityComparer.Equals(GetItem(i), item)) {
				index = i;
				break;
			}
		}
		return index;
	}

	protected virtual void InsertItem(int index, T item) {
		EnsureInitialzed();
		lock (_SyncRoot) {
			_Items.Insert(index, item);
		}
	}

	protected virtual T RemoveItemAt(int index) {
		EnsureInitialzed();
		T removed;
		lock (_SyncRoot) {
			removed = GetItem(index);
			_Items.RemoveAt(index);
		}
		return removed;
	}

	protected virtual T SetItem(int index, T item) {
		EnsureInitialzed();
		T original;
		lock (_SyncRoot) {
			original = GetItem(index);
			_Items[index] = item;
		}
		return original;
	}

	/// <summary>
	/// Empty lists stay untouched, with a null result and false returned; otherwise result is an
	/// array taken before Clear.
	/// </summary>
	protected virtual bool TryClearItems(out IEnumerable<T>? result) {
		EnsureInitialzed();
		result = null;
		int total;
		lock (_SyncRoot) {
			total = ItemCount;
			if (total > 0) {
				result = _Items.ToArray();
				_Items.Clear();
			}
		}
		return total > 0;
	}

	/// <summary>
	/// Search and removal share one lock, so the index found is the one removed.
	/// </summary>
	protected virtual bool TryRemoveItem(T item, out int index) {
		EnsureInitialzed();
		lock (_SyncRoot) {
			index = IndexOfItem(item);
			if (index > -1) {
				_Items.RemoveAt(index);
			}
		}
		return index > -1;
	}
}
