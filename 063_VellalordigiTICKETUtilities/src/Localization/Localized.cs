/*
 * Keeps one value per culture in a list of culture/value pairs. It exposes them as a dictionary
 * keyed by CultureInfo and, through ILocalized, as a single value for the current culture. Reads,
 * writes, key checks and key removals all find a culture through TryGetIndex, which matches keys
 * with CultureInfoComparer. An absent culture reads as default(T), and the implicit conversion to
 * T reads the current culture's value.
 */
namespace Vellalor.digiTICKET.Utilities.Localization
{
    using Comparers;

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    using ExtensionMethods = Vellalor.digiTICKET.Utilities.ExtensionMethods;

    public class Localized<T> : ILocalized<T>
	{
		private int _LastAccessed = -1;
		private IList<KeyValuePair<CultureInfo, T>> _ValuesCollection;

		public int Count
		{
			get { return _ValuesCollection.Count; }
		}

		public bool IsReadOnly
		{
			get { return _ValuesCollection.IsReadOnly; }
		}

		void ICollection<KeyValuePair<CultureInfo, T>>.Add(KeyValuePair<CultureInfo, T> item)
		{
			_ValuesCollection.Add(item);
		}

		void ICollection<KeyValuePair<CultureInfo, T>>.Clear()
		{
			_ValuesCollection.Clear();
		}

		bool ICollection<KeyValuePair<CultureInfo, T>>.Contains(KeyValuePair<CultureInfo, T> item)
		{
			// Matches on both the culture, via CultureInfoComparer, and the value, via
			// object.Equals.
			return ExtensionMethods.Contains(_ValuesCollection, item, ItemComparer.Default);
		}

		void ICollection<KeyValuePair<CultureInfo, T>>.CopyTo(KeyValuePair<CultureInfo, T>[] array, int arrayIndex)
		{
			_ValuesCollection.CopyTo(array, arrayIndex);
		}

		bool ICollection<KeyValuePair<CultureInfo, T>>.Remove(KeyValuePair<CultureInfo, T> item)
		{
			return _ValuesCollection.Remove(item);
		}

		/// <summary>
		/// Keys and Values return array snapshots, so later changes are not reflected and the
		/// returned collections reject Add and Remove.
		/// </summary>
		ICollection<CultureInfo> IDictionary<CultureInfo, T>.Keys
		{
			get
			{
				return _ValuesCollection
					.Select(x => x.Key)
					.ToArray();
			}
		}

		ICollection<T> IDictionary<CultureInfo, T>.Values
		{
			get { return _ValuesCollection.Select(x => x.Value).ToArray(); }
		}

		T IDictionary<CultureInfo, T>.this[CultureInfo key]
		{
			get { return GetValue(key); }
			set { SetValue(key, value); }
		}

		public Localized()
		{
			_ValuesCollection = new List<KeyValuePair<CultureInfo, T>>();
		}

		/// <summary>
		/// Stores the value under the culture that is current at construction time.
		/// </summary>
		public Localized(T value)
			: this(CultureInfo.CurrentCulture, value)
		{
		}

		public Localized(CultureInfo cultureInfo, T value)
			: this()
		{
			SetValue(cultureInfo, value);
		}

		public void Add(CultureInfo key, T value)
		{
			// There is no duplicate check here, unlike the indexer. With duplicate cultures, every
			// lookup uses the first one in the list.
			_ValuesCollection.Add(new KeyValuePair<CultureInfo, T>(key, value));
		}

		bool IDictionary<CultureInfo, T>.ContainsKey(CultureInfo key)
		{
			int index;
			return TryGetIndex(key, out index);
		}

		bool IDictionary<CultureInfo, T>.Remove(CultureInfo key)
		{
			int index;
			if (TryGetIndex(key, out index))
			{
				_ValuesCollection.RemoveAt(index);
				// Removal shifts later positions, so the remembered index is dropped.
				_LastAccessed = -1;
			}
			else
			{
				index = -1;
			}
			return index > -1;
		}

		bool IDictionary<CultureInfo, T>.TryGetValue(CultureInfo key, out T value)
		{
			return TryGetValue(key, out value);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _ValuesCollection.GetEnumerator();
		}

		IEnumerator<KeyValuePair<CultureInfo, T>> IEnumerable<KeyValuePair<CultureInfo, T>>.GetEnumerator()
		{
			return _ValuesCollection.GetEnumerator();
		}

		T ILocalized<T>.Value
		{
			get { return GetValue(CultureInfo.CurrentCulture); }
			set { SetValue(CultureInfo.CurrentCulture, value); }
		}

		ILocalized<T> ILocalized<T>.Clone()
		{
			var localized = new Localized<T>();
			foreach (var item in _ValuesCollection)
			{
				// Copies the pairs into a new list; when T is a reference type, both instances
				// share the same value objects.
				localized._ValuesCollection.Add(item);
			}
			return localized;
		}

		private T GetValue(CultureInfo cultureInfo)
		{
			if (cultureInfo == null)
			{
				throw new ArgumentNullException("cultureInfo");
			}
			T value;
			if (!TryGetValue(cultureInfo, out value))
			{
				value = default(T);
			}
			return value;
		}

		private void SetValue(CultureInfo key, T value)
		{
			if (key == null)
			{
				throw new ArgumentNullException("key");
			}
			int index;
			if (TryGetIndex(key, out index))
			{
				// An equal value leaves the pair untouched. Otherwise a new pair replaces it,
				// because KeyValuePair is immutable.
				if (!Equals(value, _ValuesCollection[index].Value))
				{
					_ValuesCollection[index] = new KeyValuePair<CultureInfo, T>(key, value);
				}
			}
			else
			{
				_ValuesCollection.Add(new KeyValuePair<CultureInfo, T>(key, value));
			}
		}

		public override string ToString()
		{
			var value = string.Empty;
			foreach (var kvp in _ValuesCollection)
			{
				// For en-US and de-DE values this builds ", en: {Hello}, de: {Hallo}". The doubled
				// braces produce literal braces, and cultures that share a language show the same
				// code.
				value += string.Format(CultureInfo.InvariantCulture, ", {0}: {{{1}}}", kvp.Key.TwoLetterISOLanguageName, kvp.Value);
			}
			if (value.Length > 0)
			{
				// Drops the leading ", " of the first entry.
				value = value.Substring(2);
			}

			return value;
		}

		private bool TryGetIndex(CultureInfo key, out int result)
		{
			result = -1;
			// A remembered index is reused only while its key still matches. Otherwise the list is
			// scanned from the start and the first match wins.
			if ((_LastAccessed > -1) && CultureInfoComparer.Default.Equals(_ValuesCollection[_LastAccessed].Key, key))
			{
				result = _LastAccessed;
			}
			else
			{
				for (var i = 0; i < _ValuesCollection.Count; i++)
				{
					var kvp = _ValuesCollection[i];
					if (CultureInfoComparer.Default.Equals(kvp.Key, key))
					{
						result = i;
						break;
					}
				}
			}
			return result > -1;
		}

		private bool TryGetValue(CultureInfo key, out T value)
		{
			if (key == null)
			{
				throw new ArgumentNullException("key");
			}
			bool result;
			int index;
			if (TryGetIndex(key, out index))
			{
				value = _ValuesCollection[index].Value;
				result = true;
			}
			else
			{
				value = default(T);
				result = false;
			}
			return result;
		}

		public static implicit operator T(Localized<T> value)
		{
			// A null Localized converts to default(T) instead of throwing.
			return (value == null) ? default(T) : value.GetValue(CultureInfo.CurrentCulture);
		}

		private class ItemComparer : IEqualityComparer<KeyValuePair<CultureInfo, T>>
		{
			private static ItemComparer _Default = new ItemComparer();

			public bool Equals(KeyValuePair<CultureInfo, T> x, KeyValuePair<CultureInfo, T> y)
			{
				return CultureInfoComparer.Default.Equals(x.Key, y.Key)
					&& Equals(x.Value, y.Value);
			}

			public int GetHashCode(KeyValuePair<CultureInfo, T> obj)
			{
				// Since * binds tighter than ^, this is the key hash XOR the value hash times 397.
				return CultureInfoComparer.Default.GetHashCode(obj.Key) ^ obj.Value.GetHashCode() *397;
			}

			public static ItemComparer Default
			{
				get { return _Default; }
			}
		}
	}
}
