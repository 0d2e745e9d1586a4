using System;
using System.Xml;
using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities.Converters;

namespace Vellalor.digiTICKET.Utilities.Xml
{
	public class XmlConvertibleDictionary<TValue>: XmlConvertibleDictionaryBase<TValue>
	{
		/// <summary>
		/// Computed once per closed generic type, since TValue cannot change for it.
		/// </summary>
		private static readonly bool _IsXmlConvertible = typeof(IXmlConvertible).IsAssignableFrom(typeof(TValue));

		///<summary>This bool is used to determine if the reading of existing values should update said values or just replace them.<para>See: <see cref="ReadValue(XmlReader, string)"/></para></summary>
		protected virtual bool UpdateExistingObjects
		{
			get { return true; }
		}

		public XmlConvertibleDictionary(): this(System.StringComparer.OrdinalIgnoreCase) { }
		public XmlConvertibleDictionary(System.Collections.Generic.IEqualityComparer<string> comparer): base(comparer) { }
		public XmlConvertibleDictionary(System.Collections.Generic.IDictionary<string, TValue> values): base(values) { }
		public XmlConvertibleDictionary(System.Collections.Generic.IDictionary<string, TValue> values, System.Collections.Generic.IEqualityComparer<string> comparer): base(values, comparer) { }
		public XmlConvertibleDictionary(int capacity): base(capacity) { }
		public XmlConvertibleDictionary(int capacity, System.Collections.Generic.IEqualityComparer<string> comparer): base(capacity, comparer) { }

		///<param name="reader">The reader is expected to be positioned on the first attribute prior to calling this method.</param>
		protected override TValue ReadValue(System.Xml.XmlReader reader, string key)
		{
			TValue value;
			// Existing values that read XML themselves are updated in place, which keeps
			// references held elsewhere valid; otherwise a new value is parsed.
			if (_IsXmlConvertible && UpdateExistingObjects && TryGetValue(key, out value) && value != null)
			{
				var xmlConvert = (IXmlConvertible)value;
				// The same instance is returned, so the indexer assignment in the base stores the
				// object it already held.
				xmlConvert.ReadXml(reader);
			} else {
				value = (TValue)XmlReaderExtends.ReadContentAs(reader, typeof(TValue));
			}
			return value;
		}

		protected override void WriteItem(System.Xml.XmlWriter writer, System.Collections.Generic.KeyValuePair<string, TValue> item)
		{
			writer.AddItem(item.Key, item.Value, SystemTypeConverter<TValue>.Default);
		}
	}
}
