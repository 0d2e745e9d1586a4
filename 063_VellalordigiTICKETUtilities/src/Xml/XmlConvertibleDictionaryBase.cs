/*
 * Dictionary with string keys that converts itself to and from XML, one element per entry, with
 * the entry's key as the element name. Writing skips null values and encodes each key into a valid
 * element name before calling WriteItem; reading hands SetValueFromXml to the reader's ReadXml
 * extension, which decodes the element name back into the key and stores whatever ReadValue
 * returns. Subclasses supply only how one value is written and read.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Linq;

namespace Vellalor.digiTICKET.Utilities.Xml
{
	///<remarks>This class is an abstract because it is expected that reader and writer are specifically different for the value types being written.</remarks>
	public abstract class XmlConvertibleDictionaryBase<TValue>: System.Collections.Generic.DictionaryBase<string, TValue>, IXmlConvertible
	{
		protected XmlConvertibleDictionaryBase(): this(System.StringComparer.OrdinalIgnoreCase) { }
		protected XmlConvertibleDictionaryBase(System.Collections.Generic.IEqualityComparer<string> comparer): base(comparer) { }
		protected XmlConvertibleDictionaryBase(System.Collections.Generic.IDictionary<string, TValue> values): base(values) { }
		protected XmlConvertibleDictionaryBase(System.Collections.Generic.IDictionary<string, TValue> values, System.Collections.Generic.IEqualityComparer<string> comparer): base(values, comparer) { }
		protected XmlConvertibleDictionaryBase(int capacity): base(capacity) { }
		protected XmlConvertibleDictionaryBase(int capacity, System.Collections.Generic.IEqualityComparer<string> comparer): base(capacity, comparer) { }

		void IXmlConvertible.WriteXml(System.Xml.XmlWriter writer)
		{
			foreach (var item in this.Where(x => !object.Equals(x.Value, null)))
			{
				WriteItem(writer, new KeyValuePair<string, TValue>(XmlElementNameEncoding.ElementNameEncoding.Encode(item.Key), item.Value));
			}
		}

		void IXmlConvertible.ReadXml(System.Xml.XmlReader reader)
		{
			reader.ReadXml(SetValueFromXml);
		}

		private void SetValueFromXml(XmlReader reader)
		{
			// The name is taken before ReadValue runs, since reading the value moves the reader
			// off this element; assigning through the indexer lets a repeated key overwrite the
			// earlier value.
			var itemKey = XmlElementNameEncoding.ElementNameEncoding.Decode(reader.Name);
			this[itemKey] = ReadValue(reader, itemKey);
		}

		protected abstract TValue ReadValue(System.Xml.XmlReader reader, string key);
		protected abstract void WriteItem(System.Xml.XmlWriter writer, System.Collections.Generic.KeyValuePair<string, TValue> item);
	}
}
