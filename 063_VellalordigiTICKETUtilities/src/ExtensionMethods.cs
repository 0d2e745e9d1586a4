/*
 * Extension helpers for sequences, enumerators, arrays, strings, directories and weak references.
 * The non-generic IEnumerable forms cast items to object so the generic LINQ operators can do the
 * work. A small binary-search family shares one core: BinaryIndexOf finds an item or the
 * complement of its slot, GetBinaryInsertIndex finds the first or last slot for an item among
 * equals, and BinaryInsert inserts at that slot. Non-generic IComparer arguments are wrapped with
 * Comparer<object>.Create. Every searched range must already be sorted by the comparer given, or
 * results are meaningless.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Vellalor.digiTICKET.Utilities
{
	/// <summary>
	/// The library's general extension methods (sequences, types, streams, strings…), as its callers name them.
	/// </summary>
	public static partial class ExtensionMethods
	{
		public static bool Contains<T>(IEnumerable<T> source, T value, IEqualityComparer<T> comparer)
		{
			// Delegates to LINQ; with a null comparer, Enumerable.Contains uses the default
			// equality comparer.
			return Enumerable.Contains(source, value, comparer);
		}

		public static bool TryGetFirst<T>(this IEnumerable<T> source, out T result)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			// The using block disposes the enumerator. Only the first element is read, so lazy or
			// endless sources are fine.
			using (var enumerator = source.GetEnumerator())
			{
				var found = enumerator.MoveNext();
				// For an empty list, found is false and result is default(T): null for references,
				// 0 for int.
				result = found ? enumerator.Current : default(T);
				return found;
			}
		}

		public static bool TryGetFirst<T>(this IEnumerable<T> source, Func<T, bool> predicate, out T result)
		{
			// Where is lazy, so the predicate runs only until the first match.
			return source.Where(predicate).TryGetFirst(out result);
		}

		/// <summary>
		/// The items, read once, when there is at least one; otherwise false and null.
		/// </summary>
		public static bool TryGetAny<T>(this IEnumerable<T> source, out IEnumerable<T> result)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			// An ICollection<T> is handed back as is, with no copy. Any other source is enumerated
			// once into a list, so the caller can enumerate result again without rerunning the
			// source.
			var items = source as ICollection<T> ?? source.ToList();
			result = items.Count > 0 ? items : null;
			return result != null;
		}

		public static bool GetTryGetAny(this IEnumerable source, out IEnumerable result)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			// The non-generic form follows the same rule: an ICollection is reused and anything
			// else is copied once. An empty source gives false and a null result.
			var items = source as ICollection ?? source.Cast<object>().ToList();
			result = items.Count > 0 ? items : null;
			return result != null;
		}

		public static bool GetAny(this IEnumerable source)
		{
			var enumerator = source.GetEnumerator();
			try { return enumerator.MoveNext(); }
			finally { (enumerator as IDisposable)?.Dispose(); }
		}

		public static IList GetToList(this IEnumerable source)
		{
			// The ArrayList is a separate copy, so later changes to source don't show in it.
			return new ArrayList(source.Cast<object>().ToList());
		}

		public static IEnumerable GetOrderBy(this IEnumerable source, IComparer comparer)
		{
			var list = source.Cast<object>().ToList();
			// With no comparer, Comparer<object>.Default needs the items to be IComparable.
			// List.Sort is not stable, so equal items may swap places.
			list.Sort(comparer == null ? (IComparer<object>)Comparer<object>.Default : Comparer<object>.Create(comparer.Compare));
			return list;
		}

		public static IEnumerable<TResult> GetSelect<TResult>(this IEnumerable source, Func<object, TResult> selector)
		{
			return source.Cast<object>().Select(selector);
		}

		public static bool GetSequenceEqual(this IEnumerable source, IEnumerable other)
		{
			// True only when both sequences have the same length and equal items at each position,
			// compared with object equality.
			return source.Cast<object>().SequenceEqual(other.Cast<object>());
		}

		/// <summary>
		/// The target, when it is still alive and is a <typeparamref name="T"/>.
		/// </summary>
		public static bool TryGetTarget<T>(this WeakReference reference, out T target)
		{
			var value = reference.Target;
			// A collected target reads as null, which fails the type test, so a dead reference
			// returns false and default(T).
			target = value is T ? (T)value : default(T);
			return value is T;
		}

		public static int Count<T>(this IEnumerator<T> source)
		{
			var count = 0;
			// Counts from the enumerator's current position and leaves it at the end, so it cannot
			// be reused afterwards.
			while (source.MoveNext())
				count++;
			return count;
		}

		public static bool Contains<T>(this IEnumerator<T> source, T item)
		{
			var comparer = EqualityComparer<T>.Default;
			// Stops at the first match and leaves the enumerator just past it.
			while (source.MoveNext())
				if (comparer.Equals(source.Current, item))
					return true;
			return false;
		}

		public static void CopyTo<T>(this IEnumerator<T> source, T[] array, int arrayIndex)
		{
			// The array needs room for every remaining item from arrayIndex on; otherwise array
			// indexing throws IndexOutOfRangeException.
			while (source.MoveNext())
				array[arrayIndex++] = source.Current;
		}

		public static T ElementAt<T>(this IEnumerator<T> source, int index)
		{
			// With index 2, MoveNext runs three times, so Current is the third remaining item.
			// Running out first throws.
			for (var i = 0; i <= index; i++)
				if (!source.MoveNext())
					throw new ArgumentOutOfRangeException("index");
			return source.Current;
		}

		public static bool Contains(this string value, string text, StringComparison comparison)
		{
			return value.IndexOf(text, comparison) >= 0;
		}

		public static void EnsureExists(this System.IO.DirectoryInfo directory)
		{
			if (!directory.Exists)
				directory.Create();
			// Refresh updates the cached Exists value after Create, so later reads see the new
			// directory.
			directory.Refresh();
		}

		// A List<T> is both an IList<T> and an IReadOnlyList<T>; this form settles which one is meant.
		public static int IndexOf<T>(this List<T> source, T item, IEqualityComparer<T> comparer)
		{
			return IndexOf((IList<T>)source, item, comparer);
		}

		public static int IndexOf<T>(this IList<T> source, T item, IEqualityComparer<T> comparer)
		{
			// Linear scan that returns the first match, or -1 when there is none.
			for (var i = 0; i < source.Count; i++)
				if (comparer.Equals(source[i], item))
					return i;
			return -1;
		}

		public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			if (action == null)
				throw new ArgumentNullException("action");
			// ToList takes a snapshot first, so the action may change the source collection
			// without breaking enumeration.
			foreach (var item in source.ToList())
				action(item);
		}

		public static bool All<T>(this IEnumerable<T> source, Func<T, int, bool> predicate)
		{
			var index = 0;
			foreach (var item in source)
				if (!predicate(item, index++))
					return false;
			return true;
		}

		public static IReadOnlyList<T> AsReadOnlyList<T>(this IEnumerable<T> source)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			// An IReadOnlyList is returned unwrapped, and an IList gets a ReadOnlyCollection view
			// that reflects its later changes. Only other sources are copied.
			return source as IReadOnlyList<T> ?? new ReadOnlyCollection<T>(source as IList<T> ?? source.ToList());
		}

		public static ReadOnlyDictionary<TKey, TValue> AsReadOnly<TKey, TValue>(this IDictionary<TKey, TValue> source)
		{
			return new ReadOnlyDictionary<TKey, TValue>(source);
		}

		public static void AddRange<T>(this ICollection<T> source, IEnumerable<T> items)
		{
			foreach (var item in items)
				source.Add(item);
		}

		public static Dictionary<TKey, IEnumerable<TElement>> ToDictionary<TKey, TElement>(this IEnumerable<IGrouping<TKey, TElement>> source)
		{
			// Each group is copied into a list, so the dictionary values don't re-run the grouping
			// query.
			return source.ToDictionary(x => x.Key, x => (IEnumerable<TElement>)x.ToList());
		}

		public static int IndexOf<T>(this IReadOnlyList<T> source, T item)
		{
			return IndexOf(source, item, EqualityComparer<T>.Default);
		}

		public static int IndexOf<T>(this IReadOnlyList<T> source, T item, IEqualityComparer<T> comparer)
		{
			for (var i = 0; i < source.Count; i++)
				if (comparer.Equals(source[i], item))
					return i;
			return -1;
		}

		public static bool SequentialEquals<T>(this T[] source, T[] other)
		{
			return source.Length == other.Length && SequentialEquals(source, 0, other, 0, source.Length);
		}

		/// <summary>
		/// Whether <paramref name="count"/> items of source from <paramref name="index"/> equal those of other from <paramref name="otherIndex"/>.
		/// </summary>
		public static bool SequentialEquals<T>(this T[] source, int index, T[] other, int otherIndex, int count)
		{
			// An out-of-range window returns false rather than throwing. For example, index 2 with
			// count 3 on a length-4 array gives 5 > 4, so the result is false.
			if (index < 0 || otherIndex < 0 || index + count > source.Length || otherIndex + count > other.Length)
				return false;
			var comparer = EqualityComparer<T>.Default;
			for (var i = 0; i < count; i++)
				if (!comparer.Equals(source[index + i], other[otherIndex + i]))
					return false;
			return true;
		}

		public static string JoinFormat<T>(this IEnumerable<T> source, string separator)
		{
			// Convert.ToString turns null items into empty text and formats numbers and dates in
			// the current culture.
			return string.Join(separator, source.Select(x => Convert.ToString(x, System.Globalization.CultureInfo.CurrentCulture)));
		}

		/// <summary>
		/// Index of item in the sorted list, or the bitwise complement of where it would go.
		/// </summary>
		public static int BinaryIndexOf<T>(this Func<int, T> getItem, T item, int index, int count, IComparer<T> comparer)
		{
			var low = index;
			var high = index + count - 1;
			while (low <= high)
			{
				// Taking half the gap avoids the overflow low + high could cause on very large
				// ranges.
				var middle = low + ((high - low) >> 1);
				var order = comparer.Compare(getItem(middle), item);
				if (order == 0)
					return middle;
				if (order < 0)
					low = middle + 1;
				else
					high = middle - 1;
			}
			// For the list [1,3,5] and item 4: middle 1 (3 < 4) sets low to 2, then middle 2 (5 >
			// 4) sets high to 1, so the loop exits and returns ~2, which is -3. ~result gives back
			// the slot.
			return ~low;
		}

		public static int BinaryIndexOf<T>(this IList<T> source, T item, IComparer<T> comparer)
		{
			return BinaryIndexOf(i => source[i], item, 0, source.Count, comparer);
		}

		/// <summary>
		/// Where item goes in the sorted range: after equal items when <paramref name="afterEqual"/>, else before them.
		/// </summary>
		public static int GetBinaryInsertIndex<T>(this Func<int, T> getItem, T item, int index, int count, IComparer<T> comparer, bool afterEqual)
		{
			var low = index;
			var high = index + count;
			while (low < high)
			{
				var middle = low + ((high - low) >> 1);
				var order = comparer.Compare(getItem(middle), item);
				// For the list [1,3,3,5] and item 3: with afterEqual false the bounds close to 1,
				// before the equal items. With afterEqual true, middle 2 sets low to 3 and middle
				// 3 sets high to 3, so the result is 3, after them.
				if (order < 0 || (afterEqual && order == 0))
					low = middle + 1;
				else
					high = middle;
			}
			return low;
		}

		public static int GetBinaryInsertIndex<T>(this IList<T> source, T item, IComparer<T> comparer, bool afterEqual)
		{
			return GetBinaryInsertIndex(i => source[i], item, 0, source.Count, comparer, afterEqual);
		}

		public static int GetBinaryInsertIndex<T>(this IList<T> source, T item, int index, int count, bool afterEqual)
		{
			return GetBinaryInsertIndex(i => source[i], item, index, count, Comparer<T>.Default, afterEqual);
		}

		public static int GetBinaryInsertIndex<T>(this IList<T> source, T item, int index, int count, IComparer<T> comparer, bool afterEqual)
		{
			return GetBinaryInsertIndex(i => source[i], item, index, count, comparer, afterEqual);
		}

		public static int BinaryIndexOf(Func<int, object> getItem, object item, int index, int count, IComparer comparer)
		{
			// The non-generic comparer is wrapped so the generic search can be reused as is.
			return BinaryIndexOf<object>(getItem, item, index, count, Comparer<object>.Create(comparer.Compare));
		}

		public static int GetBinaryInsertIndex(Func<int, object> getItem, object item, int index, int count, IComparer comparer, bool afterEqual)
		{
			return GetBinaryInsertIndex<object>(getItem, item, index, count, Comparer<object>.Create(comparer.Compare), afterEqual);
		}

		public static IOrderedEnumerable<T> OrderBy<T>(this IEnumerable<T> source, IComparer<T> comparer)
		{
			// Enumerable.OrderBy is stable, so equal items keep their source order.
			return source.OrderBy(x => x, comparer);
		}

		public static int BinaryInsert<T>(this IList<T> source, T item, bool afterEqual)
		{
			return BinaryInsert(source, item, 0, source.Count, Comparer<T>.Default, afterEqual);
		}

		public static int BinaryInsert<T>(this IList<T> source, T item, IComparer<T> comparer, bool afterEqual)
		{
			return BinaryInsert(source, item, 0, source.Count, comparer, afterEqual);
		}

		public static int BinaryInsert<T>(this IList<T> source, T item, int index, int count, IComparer<T> comparer, bool afterEqual)
		{
			// Range and comparer must match the list's sort order. With afterEqual true, equal
			// items stay in insertion order. The return value is the index the item now has.
			var position = GetBinaryInsertIndex(i => source[i], item, index, count, comparer, afterEqual);
			source.Insert(position, item);
			return position;
		}
	}
}
