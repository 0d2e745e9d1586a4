using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace Vellalor.digiTICKET
{
	/// <summary>
	/// A setting that holds named child settings. Keys come from decoded XML element names and
	/// compare case-insensitively, so "Foo" and "foo" are one entry.
	/// </summary>
	public class XmlConvertibleDictionary<TValue> : ConfigSetting, IDictionary<string, TValue>
	{
		private IDictionary<string, TValue> _InternalDictionary;

		public XmlConvertibleDictionary()
		{
			// The comparer is chosen here only; the explicit interface members forward to this
			// dictionary, so they share its case-insensitive keys.
			_InternalDictionary = new Dictionary<string, TValue>(StringComparer.OrdinalIgnoreCase);
		}

		#region 「IDictionary Members」

		/// <summary>
		/// Returns a count of elements in the dictionary.
		/// </summary>
		/// <value>The count.</value>
		public int Count
		{
			get { return _InternalDictionary.Count; }
		}

		bool ICollection<KeyValuePair<string, TValue>>.IsReadOnly
		{
			get { return _InternalDictionary.IsReadOnly; }
		}

		void ICollection<KeyValuePair<string, TValue>>.Add(KeyValuePair<string, TValue> item)
		{
		    _InternalDictionary.Add(item);
		}

		void ICollection<KeyValuePair<string, TValue>>.Clear()
		{
			_InternalDictionary.Clear();
		}

		bool ICollection<KeyValuePair<string, TValue>>.Contains(KeyValuePair<string, TValue> item)
		{
			return _InternalDictionary.Contains(item);
		}

		void ICollection<KeyValuePair<string, TValue>>.CopyTo(KeyValuePair<string, TValue>[] array, int arrayIndex)
		{
			_InternalDictionary.CopyTo(array, arrayIndex);
		}

		bool ICollection<KeyValuePair<string, TValue>>.Remove(KeyValuePair<string, TValue> item)
		{
		    return _InternalDictionary.Remove(item);
		}

		/// <summary>
		/// Gets an System.Collections.ICollection containing the keys of the System.Collections.IDictionary.
		/// </summary>
		/// <value></value>
		/// <returns>An System.Collections.ICollection containing the keys of the
		/// System.Collections.IDictionary.</returns>
		public ICollection<string> Keys
		{
			get { return _InternalDictionary.Keys; }
		}

		/// <summary>
		/// Gets an System.Collections.ICollection containing the values of the
		/// System.Collections.IDictionary.
		/// </summary>
		/// <value></value>
		/// <returns>An System.Collections.ICollection containing the values of the
		/// System.Collections.IDictionary.</returns>
		public ICollection<TValue> Values
		{
			get { return _InternalDictionary.Values; }
		}

		/// <summary>
		/// Gets or sets the value with the specified key.
		/// </summary>
		/// <value></value>
		public TValue this[string key]
		{
			get { return _InternalDictionary[key]; }
			set { _InternalDictionary[key] = value; }
		}

		/// <summary>
		/// Adds an element with the provided key and value to the
		/// System.Collections.IDictionary.
		/// </summary>
		/// <param name="key">The System.Object to use as the key of the element to add.</param>
		/// <param name="value">The System.Object to use as the value of the element to add.</param>
		public void Add(string key, TValue value)
		{
			_InternalDictionary.Add(key, value);
		}

		/// <summary>
		/// Determines whether the System.Collections.IDictionary contains an element with
		/// the specified key.
		/// </summary>
		/// <param name="key">The key to locate in the System.Collections.IDictionary.</param>
		/// <returns>
		/// true if the System.Collections.IDictionary contains an element with the key;
		/// otherwise, false.
		/// </returns>
		public bool ContainsKey(string key)
		{
			return _InternalDictionary.ContainsKey(key);
		}

		/// <summary>
		/// Removes the element with the specified key from the System.Collections.IDictionary.
		/// </summary>
		/// <param name="key">The key of the element to remove.</param>
		public bool Remove(string key)
		{
			return _InternalDictionary.Remove(key);
		}

		/// <summary>
		/// Gets the value associated with the specified key.
		/// </summary>
		/// <param name="key">The key whose value to get.</param>
		/// <param name="value">When this method returns, the value associated with the specified key, if the
		/// key is found; otherwise, the default value for the type of the value parameter.
		/// This parameter is passed uninitialized.</param>
		/// <returns>
		/// true if the object that implements System.Collections.Generic.IDictionaryImplements
		/// contains an element with the specified key; otherwise, false.
		/// </returns>
		public bool TryGetValue(string key, out TValue value)
		{
			return _InternalDictionary.TryGetValue(key, out value);
		}

		/// <summary>
		/// Returns an System.Collections.IEnumerator for the System.Collections.IDictionary.
		/// </summary>
		/// <returns>
		/// An System.Collections.IEnumerator for the System.Collections.IDictionary.
		/// </returns>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// Returns an enumerator that iterates through the collection.
		/// </summary>
		/// <returns>
		/// A System.Collections.Generic.IEnumerator`1 that can be used to iterate through
		/// the collection.
		/// </returns>
		public IEnumerator<KeyValuePair<string, TValue>> GetEnumerator()
		{
			return _InternalDictionary.GetEnumerator();
		}

		#endregion

		/// <summary>
		/// Reads the value of the current XmlReader element
		/// as the specific value type.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="reader">Reader.</param>
		protected virtual TValue ReadValue(string key, XmlReader reader)
		{
			// Reuses an existing entry for the key so repeated elements update one instance
			// instead of replacing it. TValue must have a parameterless constructor and derive
			// from ConfigSetting or the cast throws.
			var dictionary = this.GetOrAdd(key, (x) => Activator.CreateInstance<TValue>());
			((ConfigSetting)(object)dictionary).ReadXml(reader);
			return dictionary;
		}

		/// <summary>
		/// Sets the value for the current key based on its XML... since this is a dictionary
		/// there is no XML attribute or method, only the value of the current XML element
		/// and its children.
		/// </summary>
		/// <param name="reader">The reader.</param>
		protected override void SetValueFromXml(XmlReader reader)
		{
			// Element names cannot contain most characters, so keys are stored escaped as "_XXXX_"
			// hex and decoded here, e.g. "a_20_b" becomes "a b".
			var key = Decode(reader.Name);
			// A later element whose decoded name matches an earlier one, ignoring case, overwrites
			// its entry.
			_InternalDictionary[key] = ReadValue(key, reader);
		}

		/// <summary>
		/// Same escape handling as the decoder in ConfigurationExtends; both must change together
		/// for keys to decode the same way.
		/// </summary>
		static string Decode(string value)
		{
			if (value == null) throw new ArgumentNullException("value");

			var valueChars = value.ToCharArray();
			var chars = Decode(valueChars, 0, valueChars.Length);
			return new string(chars);
		}

		static char[] Decode(char[] value, int offset, int count)
		{
			if (value == null) throw new ArgumentNullException("value");

		    var result = new System.Text.StringBuilder();

			for (int i = offset; i < offset + count; i++)
			{
				var ch = value[i];
				char unescapedValue;

				if (ch == '_' && TryUnescape(value, offset, count, ref i, out unescapedValue))
					result.Append(unescapedValue);
				else
					result.Append(ch); // Nothing to unescape? Just embed the string
			}

			return result.ToString().ToCharArray();
		}

		static bool TryUnescape(
			char[] value, int offset, int count, ref int currentIndex, out char result)
		{
			result = (char) 0;

			var escapeCharacterCount = 0;
			var foundEscape = false;

			for (int i = currentIndex + 1; i < offset + count; i++)
			{
				var ch = value[i];
				if (ch == '_')
				{
					foundEscape = true;
					break;
				} else if (!ch.IsHex())
				{
					escapeCharacterCount = 0;
					break;
				}
				if (++escapeCharacterCount > 5) break;
			}

			// Two to five hex digits between underscores form an escape; anything else is copied
			// literally.
			if (foundEscape && escapeCharacterCount >= 2 && escapeCharacterCount <= 5)
			{
				var escapedString = new string(value, currentIndex + 1, escapeCharacterCount);

				short charCode;
				if (!short.TryParse(escapedString,
					System.Globalization.NumberStyles.AllowHexSpecifier, null, out charCode))
					throw new FormatException();

				result = (char) charCode;

				// skip the already unescaped string
				currentIndex += escapeCharacterCount + 1;
			}

			// A zero result counts as not unescaped, so "_0000_" stays in the key as written.
			return result != (char) 0;
		}
	}

	public class XmlConvertibleDictionary : XmlConvertibleDictionary<string>
	{
		internal XmlConvertibleDictionary()
		{
		}

		#region 「Methods」

		/// <summary>
		/// Reads the value of the current XmlReader element
		/// as a string
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="reader">Reader.</param>
		protected override string ReadValue(string key, XmlReader reader)
		{
			// Reads the element text as the value and advances the reader past the element, which
			// the base reading loop depends on.
			return reader.ReadElementContentAsString();
		}

		#endregion
	}
}
