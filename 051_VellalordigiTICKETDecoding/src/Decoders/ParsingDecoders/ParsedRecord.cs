/*
 * Holds parsed values keyed by decoded name, compared without regard to case, with string and enum
 * indexers that both resolve through the name. Adding a value whose decoded name already exists
 * merges it into the stored entry: the entry takes the new Value and, if the encoded names differ,
 * gets the new encoded name appended after a comma. The indexers and Add(decodedName, value)
 * create a ParsedValue("???", key) entry when the name is missing. Reading an unknown key through
 * an indexer therefore never fails, but it does grow the record.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities;


namespace Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders
{
	internal class ParsedRecord : ICollection<ParsedValue>
	{
		private Dictionary<string, ParsedValue> _InternalValues;

		public ParsedValue this[Enum key]
		{
			get { return this[key.ToString()]; }
			// The setter copies only Value into the existing or newly created entry; the assigned
			// ParsedValue object itself is not stored. Enum keys are looked up by their ToString
			// name.
			set { this[key.ToString()].Value = value.Value; }
		}

		public ParsedValue this[string key]
		{
			get { return GetValue(key); }
			set { GetValue(key).Value = value.Value; }
		}

		public ParsedRecord() : this(new IElementMap[0])
		{
		}

		public ParsedRecord(IEnumerable<IElementMap> recordElements)
		{
			_InternalValues = new Dictionary<string, ParsedValue>(StringComparer.OrdinalIgnoreCase);
			// Elements whose DecodedName is null or empty are skipped by Add(IElementMap), and
			// duplicate names merge as in Add(ParsedValue).
			foreach (var element in recordElements)
			{
				Add(element);
			}
		}
		#region IEnumerable Members

		public IEnumerator<ParsedValue> GetEnumerator()
		{
			return _InternalValues.Values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion
		#region ICollection<ParsedValue> Members

		public void Add(ParsedValue item)
		{
			ParsedValue existingValue;
			// Example: adding encoded name "A1" and then "B2" under the same decoded name leaves
			// one entry with EncodedName "A1, B2" and the Value from the second item.
			if (_InternalValues.TryGetValue(item.DecodedName, out existingValue))
			{
				if (item.EncodedName != existingValue.EncodedName)
				{
					existingValue.EncodedName += ", " + item.EncodedName;
				}
				existingValue.Value = item.Value;
			}
			else
			{
				_InternalValues.Add(item.DecodedName, item);
			}
		}

		public void Clear()
		{
			_InternalValues.Clear();
		}

		/// <summary>
		/// Contains and Remove match by DecodedName only, not by the item's Value or reference.
		/// </summary>
		public bool Contains(ParsedValue item)
		{
			return _InternalValues.ContainsKey(item.DecodedName);
		}

		public void CopyTo(ParsedValue[] array, int arrayIndex)
		{
			_InternalValues.Values.CopyTo(array, arrayIndex);
		}

		public bool Remove(ParsedValue item)
		{
			return _InternalValues.Remove(item.DecodedName);
		}

		public int Count
		{
			get { return _InternalValues.Count; }
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		#endregion

		public bool TryGetValue(string key, out ParsedValue value)
		{
			return _InternalValues.TryGetValue(key, out value);
		}

		public bool TryGetValue(Enum key, out ParsedValue value)
		{
			return _InternalValues.TryGetValue(key.ToString(), out value);
		}

		public bool TryGetValue(string key, out IParsedValue value)
		{
			ParsedValue parsedValue;
			var result = _InternalValues.TryGetValue(key, out parsedValue);
			value = parsedValue;
			return result;
		}

		/// <summary>
		/// The values by decoded name, for the typed views (ParsedRecord{TParsedValueKey}).
		/// </summary>
		protected IDictionary<string, ParsedValue> BaseDictionary { get { return _InternalValues; } }

		public IEnumerable<IParsedValue> Values { get { return _InternalValues.Values; } }

		public bool ContainsKey(string key)
		{
			return _InternalValues.ContainsKey(key);
		}

		public bool ContainsKey(Enum key)
		{
			return _InternalValues.ContainsKey(key.ToString());
		}

		private void Add(IElementMap element)
		{
			if (!string.IsNullOrEmpty(element.DecodedName))
			{
				Add(new ParsedValue(element));
			}
		}

		public void Add(string decodedName, string value)
		{
			GetValue(decodedName).Value = value;
		}

		private ParsedValue GetValue(string key)
		{
			ParsedValue value;
			if (!_InternalValues.TryGetValue(key, out value))
			{
				value = new ParsedValue("???", key);
				_InternalValues.Add(key, value);
			}

			return value;
		}
	}
}
