/*
 * General sequence, list, dictionary and predicate helpers. Non-generic variants cast items to
 * object and use object.Equals unless a list answers itself. Methods that change a list first copy
 * the incoming items, so the items may be the list itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Vellalor.digiTICKET.Utilities.Attributes;

namespace Vellalor.digiTICKET.Utilities
{
	public static partial class ExtensionMethods
	{
		/// <summary>The sequence followed by the given items.</summary>
		public static IEnumerable<T> Concat<T>(this IEnumerable<T> source, params T[] items)
		{
			// Called as a static method so it binds to LINQ's Concat; written as
			// source.Concat(items), the array argument would match this overload better and
			// recurse.
			return Enumerable.Concat(source, items);
		}

		/// <summary>Whether both sequences hold the same items, in any order (null equals null).</summary>
		public static bool NonSequentialEquals<T>(this IEnumerable<T> source, IEnumerable<T> other)
		{
			return NonSequentialEquals(source, other, EqualityComparer<T>.Default);
		}

		public static bool NonSequentialEquals<T>(this IEnumerable<T> source, IEnumerable<T> other, IEqualityComparer<T> comparer)
		{
			if (source == null || other == null)
				return source == null && other == null;
			var remaining = other.ToList();
			foreach (var item in source)
			{
				// Each match is removed, so duplicates count: [1, 1, 2] against [1, 2, 2] fails at
				// the second 1. Cost is quadratic in the lengths.
				var index = remaining.FindIndex(x => comparer.Equals(x, item));
				if (index < 0) return false;
				remaining.RemoveAt(index);
			}
			return remaining.Count == 0;
		}

		public static int GetIndexOf(this IEnumerable source, object value)
		{
			var list = source as IList;
			// A list answers with its own IndexOf and its own notion of equality; otherwise items
			// are compared with object.Equals.
			if (list != null) return list.IndexOf(value);
			var index = 0;
			foreach (var item in source)
			{
				if (Equals(item, value)) return index;
				index++;
			}
			return -1;
		}

		/// <summary>
		/// The first item, through the selector; false for an empty sequence.
		/// </summary>
		public static bool TryGetFirst<T, TResult>(this IEnumerable<T> source, Func<T, TResult> selector, out TResult result)
		{
			T first;
			var found = source.TryGetFirst(out first);
			// The selector runs only when an item was found.
			result = found ? selector(first) : default(TResult);
			return found;
		}

		public static IOrderedEnumerable<T> OrderByDescending<T>(this IEnumerable<T> source, IComparer<T> comparer)
		{
			return source.OrderByDescending(x => x, comparer);
		}

		public static int GetIndexOf<T>(this IEnumerable<T> source, Func<T, bool> predicate)
		{
			var index = 0;
			foreach (var item in source)
			{
				if (predicate(item)) return index;
				index++;
			}
			return -1;
		}

		public static object GetElementAt(this IEnumerable source, int index)
		{
			var list = source as IList;
			// A list is indexed directly; other sequences are walked up to the index, and
			// ElementAt throws when the index is past the end.
			return list != null ? list[index] : source.Cast<object>().ElementAt(index);
		}

		public static object[] GetToArray(this IEnumerable source)
		{
			return source.Cast<object>().ToArray();
		}

		public static IEnumerable<T> GetCast<T>(this IEnumerable source)
		{
			return source.Cast<T>();
		}

		public static IEnumerable GetExcept(this IEnumerable source, IEnumerable other)
		{
			// A set operation: the result is distinct, compared with default object equality, and
			// evaluated lazily on enumeration.
			return source.Cast<object>().Except(other.Cast<object>());
		}

		public static IEnumerable GetIntersect(this IEnumerable source, IEnumerable other)
		{
			return source.Cast<object>().Intersect(other.Cast<object>());
		}

		public static IEqualityComparer AsNonGeneric<T>(this IEqualityComparer<T> comparer)
		{
			// A comparer that already implements the non-generic interface is returned as is.
			return comparer as IEqualityComparer ?? new NonGenericEqualityComparer<T>(comparer);
		}

		private sealed class NonGenericEqualityComparer<T> : IEqualityComparer
		{
			private readonly IEqualityComparer<T> _Comparer;

			public NonGenericEqualityComparer(IEqualityComparer<T> comparer)
			{
				_Comparer = comparer;
			}

			/// <summary>
			/// Implemented explicitly so that the unqualified Equals(x, y) below binds to the
			/// static object.Equals and does not recurse. Pairs where either value is not a T, null
			/// included, fall back to object.Equals.
			/// </summary>
			bool IEqualityComparer.Equals(object x, object y)
			{
				return x is T && y is T ? _Comparer.Equals((T)x, (T)y) : Equals(x, y);
			}

			public int GetHashCode(object obj)
			{
				return obj is T ? _Comparer.GetHashCode((T)obj) : obj == null ? 0 : obj.GetHashCode();
			}
		}

		/// <summary>
		/// Splits on <paramref name="delimiter"/>, except where it follows <paramref name="escape"/>;
		/// the escape is dropped from the parts (a doubled escape stands for itself).
		/// </summary>
		public static string[] SplitAndUnescape(this string value, char delimiter, string escape)
		{
			var result = new List<string>();
			var part = new System.Text.StringBuilder();
			for (var i = 0; i < value.Length; i++)
			{
				// The escape counts only when a character follows it, and that character is
				// appended literally. With delimiter ',' and escape "\", "a\,b,c" gives ["a,b",
				// "c"] and "a\\b" gives "a\b"; an escape at the very end is kept as plain text.
				if (string.CompareOrdinal(value, i, escape, 0, escape.Length) == 0 && i + escape.Length < value.Length)
				{
					i += escape.Length;
					part.Append(value[i]);
				}
				else if (value[i] == delimiter)
				{
					result.Add(part.ToString());
					part.Clear();
				}
				else
					part.Append(value[i]);
			}
			// The last part is always added, so "" gives [""] and "a," gives ["a", ""].
			result.Add(part.ToString());
			return result.ToArray();
		}

		public static bool GetContains(this IEnumerable source, object value)
		{
			return source.GetIndexOf(value) >= 0;
		}

		public static IEnumerable GetConvert(this IEnumerable source, Func<object, object> converter)
		{
			return source.Cast<object>().Select(converter);
		}

		/// <summary>True when the sequence holds exactly one item (of type T), which goes to <paramref name="item"/>.</summary>
		public static bool GetTryGetSingle<T>(this IEnumerable source, ref T item)
		{
			// Take(2) stops after a second item; item is left unchanged when false is returned.
			var items = source.Cast<object>().Take(2).ToArray();
			if (items.Length != 1 || !(items[0] is T))
				return false;
			item = (T)items[0];
			return true;
		}

		/// <summary>Where the item goes in a list kept sorted by <paramref name="comparer"/> (after equal items).</summary>
		public static int GetInsertIndex<T>(this IList<T> source, T item, IComparer<T> comparer)
		{
			return source.GetBinaryInsertIndex(item, comparer, true);
		}

		public static ReadOnlyCollection<T> AsReadOnlyCollection<T>(this IEnumerable<T> source)
		{
			return new ReadOnlyCollection<T>(source.ToList());
		}

		public static void InsertRange<T>(this IList<T> source, int index, IEnumerable<T> items)
		{
			// Items keep their order from index onward: index 2 with [x, y] puts x at 2 and y at
			// 3.
			foreach (var item in items.ToList())
				source.Insert(index++, item);
		}

		public static void Sort<T>(this IList<T> source, Comparison<T> comparison)
		{
			// Sorted in a copy with List.Sort, which is not stable, then written back through the
			// indexer so that any IList works.
			var items = source.ToList();
			items.Sort(comparison);
			for (var i = 0; i < items.Count; i++)
				source[i] = items[i];
		}

		public static void RemoveItems<T>(this ICollection<T> source, IEnumerable<T> items)
		{
			foreach (var item in items.ToList())
				source.Remove(item);
		}

		public static Func<T, bool> And<T>(this Func<T, bool> source, Func<T, bool> other)
		{
			return x => source(x) && other(x);
		}

		public static Func<T, bool> Not<T>(this Func<T, bool> source)
		{
			return x => !source(x);
		}

		public static Func<T, bool> And<T>(this IEnumerable<Func<T, bool>> source)
		{
			// The predicates are copied when the combinator is built. An empty list gives a
			// predicate that is always true here and always false for Or.
			var predicates = source.ToArray();
			return x => predicates.All(p => p(x));
		}

		public static Func<T, bool> Or<T>(this IEnumerable<Func<T, bool>> source)
		{
			var predicates = source.ToArray();
			return x => predicates.Any(p => p(x));
		}

		/// <summary>True when the sequence holds exactly one item, which goes to <paramref name="result"/>.</summary>
		public static bool TryGetSingle<T>(this IEnumerable<T> source, out T result)
		{
			var items = source.Take(2).ToArray();
			// Take(2) limits enumeration to two items; more than one item gives default and false.
			result = items.Length == 1 ? items[0] : default(T);
			return items.Length == 1;
		}

		public static bool TryRemove<TKey, TValue>(this IDictionary<TKey, TValue> source, TKey key, out TValue value)
		{
			return source.TryGetValue(key, out value) && source.Remove(key);
		}

		public static bool GetIsReusable(this Type type)
		{
			return ReusableAttribute.GetIsReusable(type);
		}
	}
}

namespace Vellalor.digiTICKET
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	/// <summary>
	/// Kept in the product's root namespace: its callers (extension collections, lists of
	/// data objects) import no one Utilities namespace in common.
	/// </summary>
	public static class CollectionExtends
	{
		/// <summary>Removes every item that matches and returns how many were removed.</summary>
		public static int RemoveAll<T>(this ICollection<T> source, Func<T, bool> match)
		{
			// Matches are collected before any removal, so the collection is not changed while it
			// is enumerated; the count is of matched items.
			var items = source.Where(match).ToList();
			foreach (var item in items)
				source.Remove(item);
			return items.Count;
		}
	}
}
