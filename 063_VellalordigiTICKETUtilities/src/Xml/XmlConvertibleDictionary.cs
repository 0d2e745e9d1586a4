/*
 * String-valued dictionary that writes each entry through the writer's AddItem and reads each
 * element's text back as its value; keys compare case-insensitively unless another comparer is
 * given.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities.Converters;

namespace Vellalor.digiTICKET.Utilities.Xml
{
	public class XmlConvertibleDictionary : XmlConvertibleDictionaryBase<string>
	{
		public XmlConvertibleDictionary(): this(System.StringComparer.OrdinalIgnoreCase) { }
		public XmlConvertibleDictionary(System.Collections.Generic.IEqualityComparer<string> comparer): base(comparer) { }
		public XmlConvertibleDictionary(System.Collections.Generic.IDictionary<string, string> values): base(values) { }
		public XmlConvertibleDictionary(System.Collections.Generic.IDictionary<string, string> values, System.Collections.Generic.IEqualityComparer<string> comparer): base(values, comparer) { }
		public XmlConvertibleDictionary(int capacity): base(capacity) { }
		public XmlConvertibleDictionary(int capacity, System.Collections.Generic.IEqualityComparer<string> comparer): base(capacity, comparer) { }

		protected override void WriteItem(System.Xml.XmlWriter writer, System.Collections.Generic.KeyValuePair<string, string> item)
		{
			if (object.Equals(writer, null))
			{
				throw new ArgumentNullException("writer");
			}
			// The key here has already been encoded into an element name by the base class's
			// WriteXml.
			writer.AddItem(item.Key, item.Value);
		}

		protected override string ReadValue(System.Xml.XmlReader reader, string key)
		{
			if (object.Equals(reader, null))
			{
				throw new ArgumentNullException("reader");
			}
			// ReadElementContentAsString consumes the whole element, leaving the reader past its
			// end tag for the next item; the key was already decoded by the caller.
			return reader.ReadElementContentAsString();
		}
	}
}
