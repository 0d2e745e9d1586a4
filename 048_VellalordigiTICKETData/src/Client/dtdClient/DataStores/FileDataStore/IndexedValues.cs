/*
 * Exposes parallel arrays of property metadata and matching values as a read-only dictionary keyed
 * by property name. Lookups by key go through an inner dictionary that is built on first use and
 * compares keys case-insensitively under the current culture. Count, Keys, Values and ContainsKey
 * read the arrays directly. Both arrays must be non-null, non-empty and of equal length.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Data.Client.dtdClient.DataStores.FileDataStore
{
	internal class IndexedValues : IReadOnlyDictionary<string, object>
	{
		#region Fields
		private readonly PropertyInfo[] _IndexedProperties;
		private readonly object[] _IndexedValues;
		private readonly object _SyncRoot = new object();
		private Dictionary<string, object> _InternalDictionary;
		#endregion

		#region Constructors

		public IndexedValues(PropertyInfo[] indexedProperties, object[] indexedValues)
		{
			if (indexedProperties == null)
				throw new ArgumentNullException("indexedProperties");

			if (indexedValues == null)
				throw new ArgumentNullException("indexedValues");

			if (indexedProperties.Length == 0)
				throw new ArgumentOutOfRangeException("indexedProperties");

			if (indexedValues.Length == 0)
				throw new ArgumentOutOfRangeException("indexedValues");

			// Value i belongs to property i, so both arrays must have the same length.
			if (indexedProperties.Length != indexedValues.Length)
				throw new InvalidOperationException("Properties length must equal values length");

			_IndexedProperties = indexedProperties;
			_IndexedValues = indexedValues;
		}

		/// <summary>
		/// The indexed properties' values read from the object.
		/// </summary>
		public IndexedValues(PropertyInfo[] indexedProperties, IDatabaseObject value)
			: this(indexedProperties, indexedProperties.Select(x => x.GetValue(value, null)).ToArray())
		{
		}

		#endregion

		#region Methods

		public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
		{
			return InternalDictionary.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion

		#region Properties

		private Dictionary<string, object> InternalDictionary
		{
			get
			{
				// The unlocked test skips the lock once the dictionary exists, and the second test
				// inside the lock stops two threads from both building it.
				if (_InternalDictionary == null)
				{
					lock (_SyncRoot)
					{
						if (_InternalDictionary == null)
						{
							var dictionary =
								new Dictionary<string, object>(StringComparer.
									CurrentCultureIgnoreCase);

							// For properties Name and Status with values "A" and 1, this yields
							// {Name: "A", Status: 1}, and the key "name" also finds "A"; two
							// property names differing only by case make Add throw.
							for (var i = 0; i < _IndexedProperties.Length; i++)
								dictionary.Add(_IndexedProperties[i].Name, _IndexedValues[i]);

							// The field is assigned only once the dictionary is filled.
							_InternalDictionary = dictionary;
						}
					}
				}

				return _InternalDictionary;
			}
		}

		#endregion

		public int Count
		{
			get { return _IndexedProperties.Length; }
		}

		public object this[string key]
		{
			get { return InternalDictionary[key]; }
		}

		public IEnumerable<string> Keys
		{
			get { return _IndexedProperties.Select(x => x.Name); }
		}

		public IEnumerable<object> Values
		{
			get { return _IndexedValues; }
		}

		public bool ContainsKey(string key)
		{
			// Uses the same case-insensitive comparison as the inner dictionary and treats any
			// index above -1 as found, without building the dictionary.
			return (_IndexedProperties.GetIndexOf(x => String.Equals(x.Name, key, StringComparison.CurrentCultureIgnoreCase)) > -1);
		}

		public bool TryGetValue(string key, out object value)
		{
			return InternalDictionary.TryGetValue(key, out value);
		}
	}
}
