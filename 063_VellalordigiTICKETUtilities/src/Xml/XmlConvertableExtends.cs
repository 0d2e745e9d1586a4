/*
 * Extension helpers that turn objects into XML. Clone and CopyInto copy an IXmlConvertable by
 * serializing it into a text buffer and reading it back, and ToPrintXml renders a print view into
 * a new memory stream. The AddItem overloads write one value each as an element and skip it when
 * it equals the type's default or is empty. A null or empty element name writes the bare value
 * into the current element, except in the TypeConverter overload, which demands a name. Localized
 * values become one element per culture, and IXmlConvertable items and collections are handed to
 * XmlSerialization.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

using Vellalor.digiTICKET.Utilities.Collections;
using Vellalor.digiTICKET.Utilities.Converters;
using Vellalor.digiTICKET.Utilities.Exceptions;
using Vellalor.digiTICKET.Utilities.IO;
using Vellalor.digiTICKET.Utilities.Localization;

namespace Vellalor.digiTICKET.Utilities.Xml
{
    public static class XmlConvertableExtends
    {
        #region  Fields 
        private const bool SUPPRESS_EMPTY_STRUCTS = true;
        #endregion

        /// <summary>
        /// The copy carries only the state that the serialization writes. Equals against default(T)
        /// rejects null, and for a value type T it also rejects an instance equal to its default.
        /// </summary>
        public static T Clone<T>(this T item)
            where T : IXmlConvertable
        {
            if (Equals(item, default(T)))
                throw new ArgumentNullException("item");

            StringBuilder buffer = new StringBuilder();
            Serialization.Serialize(item, false, buffer);
            return Serialization.Deserialize<T>(buffer);
        }

        /// <summary>
        /// Fills an existing object instead of creating one. Item is serialized to text and the
        /// text is deserialized into result, which must be TIn or derive from it, so other
        /// references to result see the copied state.
        /// </summary>
        public static void CopyInto<TIn, TOut>(this TIn item, TOut result)
            where TIn : class, IXmlConvertable
            where TOut : class, TIn
        {
            if (item == null)
                throw new ArgumentNullException("item");
            if (result == null)
                throw new ArgumentNullException("result");

            StringBuilder buffer = new StringBuilder();
            Serialization.Serialize(item, false, buffer);
            Serialization.Deserialize(result, buffer);
        }

        /// <summary>
        /// The returned stream belongs to the caller, who must dispose it. Its root element is
        /// named after the source's type name, and it has no XML declaration.
        /// </summary>
        public static System.IO.Stream ToPrintXml<T>(this T source)
            where T : IXmlConvertablePrint
        {
            System.IO.Stream stream = new System.IO.MemoryStream();
            try
            {
                // Both writers are disposed inside the try, so the end element and buffered output
                // are written before the stream is returned.
                using (SafeStreamWriter writer = new SafeStreamWriter(stream, digiTICKETEncoding.Default, true))
                    using (XmlWriter xml = XmlWriter.Create(writer, new XmlWriterSettings() { OmitXmlDeclaration = true }))
                    {
                        xml.WriteStartElement(Serialization.GetTypeName(source));
                        source.WritePrintXml(xml);
                        xml.WriteEndElement();
                    }
            }
            catch (Exception ex)
            {
                // On failure the half-written stream is disposed before the exception is wrapped
                // with the type name, so nothing is handed back.
                stream.Dispose();
                throw new InvalidOperationException(Serialization.GetTypeName(source) + ".ToPrintXml", ex);
            }
            return stream;
        }

        #region  Write Item 
        /// <summary>
        /// Writes one element per culture entry, named rootName_xx with the two-letter language
        /// code. For rootName Title with en and de entries, this writes Title_en and Title_de;
        /// entries with null or empty text are skipped by the string AddItem.
        /// </summary>
        public static void AddLocalizedItem(this XmlWriter writer, string rootName, ILocalized<string> value) 
        {
            if (writer == null) throw new ArgumentNullException("writer");
            if (value == null) throw new ArgumentNullException("value");
            foreach (var entry in value)
                AddItem(writer, GetLocalizedName(rootName, entry.Key), entry.Value);
        }

        /// <summary>
        /// Each int? entry goes through the nullable overload. There a null is skipped but 0 is
        /// written, because the default compared against is null, not 0.
        /// </summary>
        public static void AddLocalizedItem(this XmlWriter writer, string rootName, ILocalized<int?> value)
        {
            if (writer == null) throw new ArgumentNullException("writer");
            if (value == null) throw new ArgumentNullException("value");
            foreach (var entry in value)
                AddItem(writer, GetLocalizedName(rootName, entry.Key), entry.Value);
        }

        private static string GetLocalizedName(string rootName, System.Globalization.CultureInfo cultureInfo)
        {
            if (cultureInfo == null) throw new ArgumentNullException("cultureInfo");
            return string.Format("{0}_{1}", rootName, cultureInfo.TwoLetterISOLanguageName);
        }
        /// <summary>
        /// Builds the same rootName_xx name as GetLocalizedName, but without the null check, so a
        /// null culture fails on the property access.
        /// </summary>
        private static string GetName(string rootName, System.Globalization.CultureInfo cultureInfo) { return rootName + "_" + cultureInfo.TwoLetterISOLanguageName; }

        /// <summary>
        /// Writes the byte range as base64 text; checking index and count is left to WriteBase64.
        /// </summary>
        public static void WriteValue(this System.Xml.XmlWriter writer, byte[] buffer, int index, int count)
        {
            if (writer == null) throw new ArgumentNullException("writer");
            if (buffer == null) throw new ArgumentNullException("buffer");
            writer.WriteBase64(buffer, index, count);
        }

        public static void WriteRaw(this System.Xml.XmlWriter writer, Stream data) { WriteRaw(writer, data, digiTICKETEncoding.Default); }
        
        /// <summary>
        /// Only the reader is checked here; the copying is done by the CopyTo extension.
        /// </summary>
        public static void WriteRaw(this System.Xml.XmlWriter writer, TextReader reader)
        {
            if (reader == null)
                throw new ArgumentNullException("reader");
            reader.CopyTo(writer);
        }

        /// <summary>
        /// The encoding is passed along to the CopyTo extension that moves the stream's content
        /// into the writer.
        /// </summary>
        public static void WriteRaw(this System.Xml.XmlWriter writer, Stream data, Encoding encoding)
        {
            if (writer == null) throw new ArgumentNullException("writer");
            if (data == null) throw new ArgumentNullException("data");
            data.CopyTo(writer, encoding);
        }

        /// <summary>
        /// The default is false, so only true produces output.
        /// </summary>
        public static void AddItem(this XmlWriter writer, string itemName, bool value)
        {
            AddItem(writer, itemName, value, false);
        }
        /// <summary>
        /// The pattern shared by the scalar overloads: equal to defaultValue means no output at
        /// all. For bool, AddItem(w, "Flag", true) writes &lt;Flag&gt;true&lt;/Flag&gt;, while
        /// AddItem(w, "", true) writes just true inside the current element.
        /// </summary>
        public static void AddItem(this XmlWriter writer, string itemName, bool value, bool defaultValue)
        {
            if (writer == null) throw new ArgumentNullException("writer");
            if (value != defaultValue)
            {
                bool writeElement = !string.IsNullOrEmpty(itemName);
                if (writeElement) writer.WriteStartElement(itemName);
                writer.WriteValue(value);
                if (writeElement) writer.WriteEndElement();
            }
        }

        /// <summary>
        /// With the default of 0m, a zero amount is omitted; only a non-zero value is written.
        /// </summary>
        public static void AddItem(this XmlWriter writer, string itemName, decimal value)
        {
            AddItem(writer, itemName, value, 0m);
        }
        public static void AddItem(this XmlWriter writer, string itemName, decimal value, decimal defaultValue)
        {
            if (writer == null) throw new ArgumentNullException("writer");
            if (value != defaultValue)
            {
                bool writeElement = !string.IsNullOrEmpty(itemName);
                if (writeElement) writer.WriteStartElement(itemName);
                writer.WriteValue(value);
                if (writeElement) writer.WriteEndElement();
            }
        }
        
        public static void AddItem(this XmlWriter writer, string itemName, double value)
        {
            AddItem(writer, itemName, value, 0.0);
        }
        /// <summary>
        /// Uses C# != on doubles, so NaN never equals the default and is always written, while 0.0
        /// and -0.0 compare equal and are both skipped.
        /// </summary>
        public static void AddItem(this XmlWriter writer, string itemName, double value, double defaultValue)
        {
            if (writer == null) throw new ArgumentNullException("writer");
            if (value != defaultValue)
            {
                bool writeElement = !string.IsNullOrEmpty(itemName);
                if (writeElement) writer.WriteStartElement(itemName);
                writer.WriteValue(value);
                if (writeElement) writer.WriteEndElement();
            }
        }
        
        public static void AddItem(this XmlWriter writer, string itemName, float value)
        {
            AddItem(writer, itemName, value, 0.0f);
        }
        public static void AddItem(this XmlWriter writer, string itemName, float value, float defaultValue)
        {
            if (writer == null) throw new ArgumentNullException("writer");
            if (value != defaultValue)
            {
                bool writeElement = !string.IsNullOrEmpty(itemName);
                if (writeElement) writer.WriteStartElement(itemName);
                writer.WriteValue(value);
                if (writeElement) writer.WriteEndElement();
            }
        }
        
        /// <summary>
        /// AddItem(w, "Count", 0) writes nothing, and AddItem(w, "Count", 5) writes
        /// &lt;Count&gt;5&lt;/Count&gt;.
        /// </summary>
        public static void AddItem(this XmlWriter writer, string itemName, int value)
        {
            AddItem(writer, itemName, value, 0);
        }
        public static void AddItem(this XmlWriter writer, string itemName, int value, int defaultValue)
        {
            if (writer == null) throw new ArgumentNullException("writer");
            if (value != defaultValue)
            {
                bool writeElement = !string.IsNullOrEmpty(itemName);
                if (writeElement) writer.WriteStartElement(itemName);
                writer.WriteValue(value);
                if (writeElement) writer.WriteEndElement();
            }
        }

        public static void AddItem(this XmlWriter writer, string itemName, long value)
        {
            AddItem(writer, itemName, value, 0L);
        }
        public static void AddItem(this XmlWriter writer, string itemName, long value, long defaultValue)
        {
            if (writer == null) throw new ArgumentNullException("writer");
            if (value != defaultValue)
            {
                bool writeElement = !string.IsNullOrEmpty(itemName);
                if (writeElement) writer.WriteStartElement(itemName);
                writer.WriteValue(value);
                if (writeElement) writer.WriteEndElement();
            }
        }

		/// <summary>
		/// The default is the enum type's default as returned by GetDefaultValue, so the member
		/// with value 0 is normally omitted.
		/// </summary>
		public static void AddItem(this XmlWriter writer, string itemName, Enum value)
		{
			if (value == null) throw new ArgumentNullException("value");
			AddItem(writer, itemName, value, (Enum)value.GetType().GetDefaultValue());
		}
		public static void AddItem(this XmlWriter writer, string itemName, Enum value, Enum defaultValue)
		{
			if (value == null) throw new ArgumentNullException("value");
			// After the comparison, the value goes to the object overload with the enum's
			// converter and no default. That overload throws on a null or empty itemName, unlike
			// the numeric overloads.
			if (!object.Equals(value, defaultValue))
			    AddItem(writer, itemName, (object)value, SystemTypeConverter.GetDefault(value.GetType()));
			return;
		}

		public static void AddItem(this XmlWriter writer, string itemName, DateTime value) { AddItem(writer, itemName, value, default(DateTime) ); }
		/// <summary>
		/// The invariant string is written raw, with no escaping; default(DateTime), that is
		/// DateTime.MinValue, is skipped.
		/// </summary>
		public static void AddItem(this XmlWriter writer, string itemName, DateTime value, DateTime defaultValue) {
		    if (writer == null) throw new ArgumentNullException("writer");
		    if (value != defaultValue) {
		        bool writeElement = !string.IsNullOrEmpty(itemName);
		        if (writeElement) writer.WriteStartElement(itemName);
		        writer.WriteRaw(SystemTypeConverter<DateTime>.ConvertToInvariantString(value));
		        if (writeElement) writer.WriteEndElement();
		    }
		    return;
		}
		
		/// <summary>
		/// Guid.Empty is the default and is never written.
		/// </summary>
		public static void AddItem(this XmlWriter writer, string itemName, Guid value) { AddItem(writer, itemName, value, default(Guid) ); }
		public static void AddItem(this XmlWriter writer, string itemName, Guid value, Guid defaultValue) {
			if (writer == null) throw new ArgumentNullException("writer");
			if (value != defaultValue) {
				bool writeElement = !string.IsNullOrEmpty(itemName);
				if (writeElement) writer.WriteStartElement(itemName);
				writer.WriteRaw(SystemTypeConverter<Guid>.ConvertToInvariantString(value));
				if (writeElement) writer.WriteEndElement();
			}
			return;
		    
		}

		public static void AddItem(this XmlWriter writer, string itemName, short value) { AddItem(writer, itemName, value, (short)0 ); }
		public static void AddItem(this XmlWriter writer, string itemName, short value, short defaultValue) {
		    if (writer == null) throw new ArgumentNullException("writer");
		    if (value != defaultValue) {
		        bool writeElement = !string.IsNullOrEmpty(itemName);
		        if (writeElement) writer.WriteStartElement(itemName);
		        // Widened to int because XmlWriter.WriteValue has no short overload; the text is
		        // the same.
		        writer.WriteValue((int)value);
		        if (writeElement) writer.WriteEndElement();
		    }
		    return;
		    
		}

		/// <summary>
		/// Unsigned types are not accepted by XmlWriter.WriteValue, so they are turned into
		/// invariant strings and written raw.
		/// </summary>
		public static void AddItem(this XmlWriter writer, string itemName, uint value) { AddItem(writer, itemName, value, default(uint) ); }
		public static void AddItem(this XmlWriter writer, string itemName, uint value, uint defaultValue) {
			if (writer == null) throw new ArgumentNullException("writer");
			if (value != defaultValue) {
				bool writeElement = !string.IsNullOrEmpty(itemName);
				if (writeElement) writer.WriteStartElement(itemName);
				writer.WriteRaw(SystemTypeConverter<uint>.ConvertToInvariantString(value));
				if (writeElement) writer.WriteEndElement();
			}
			return;
		    
		}

		public static void AddItem(this XmlWriter writer, string itemName, ulong value) { AddItem(writer, itemName, value, default(ulong) ); }
		public static void AddItem(this XmlWriter writer, string itemName, ulong value, ulong defaultValue) {
			if (writer == null) throw new ArgumentNullException("writer");
			if (value != defaultValue) {
				bool writeElement = !string.IsNullOrEmpty(itemName);
				if (writeElement) writer.WriteStartElement(itemName);
				writer.WriteRaw(SystemTypeConverter<ulong>.ConvertToInvariantString(value));
				if (writeElement) writer.WriteEndElement();
			}
			return;
		    
		}

		public static void AddItem(this XmlWriter writer, string itemName, ushort value) { AddItem(writer, itemName, value, (ushort)0 ); }
		public static void AddItem(this XmlWriter writer, string itemName, ushort value, ushort defaultValue) {
			if (writer == null) throw new ArgumentNullException("writer");
			if (value != defaultValue) {
				bool writeElement = !string.IsNullOrEmpty(itemName);
				if (writeElement) writer.WriteStartElement(itemName);
				writer.WriteRaw(SystemTypeConverter<ushort>.ConvertToInvariantString(value));
				if (writeElement) writer.WriteEndElement();
			}
			return;
		    
		}

		/// <summary>
		/// Null and empty strings are both omitted, so an empty string cannot be written as an
		/// empty element. WriteString escapes markup characters.
		/// </summary>
		public static void AddItem(this XmlWriter writer, string itemName, string value) {
		    if (writer == null) throw new ArgumentNullException("writer");
		    if (!string.IsNullOrEmpty(value)) {
		        bool writeElement = !string.IsNullOrEmpty(itemName);
		        if (writeElement) writer.WriteStartElement(itemName);
		        writer.WriteString(value);
		        if (writeElement) writer.WriteEndElement();
		    }
		    return;
		    
		}
		/// <summary>
		/// Unlike AddItem, the text is written unescaped, so value must already be well-formed XML
		/// content.
		/// </summary>
		public static void AddRawItem(this XmlWriter writer, string itemName, string value) {
		    if (writer == null) throw new ArgumentNullException("writer");
		    if (!string.IsNullOrEmpty(value)) {
		        bool writeElement = !string.IsNullOrEmpty(itemName);
		        if (writeElement) writer.WriteStartElement(itemName);
		        writer.WriteRaw(value);
		        if (writeElement) writer.WriteEndElement();
		    }
		    return;
		    
		}

		/// <summary>
		/// A null or zero-length array writes nothing.
		/// </summary>
		public static void AddItem(this XmlWriter writer, string itemName, byte[] value) {
			if (writer == null) throw new ArgumentNullException("writer");
			if (value != null) {
				if (value.Length > 0)
				{
					bool writeElement = !string.IsNullOrEmpty(itemName);
					if (writeElement) writer.WriteStartElement(itemName);
					writer.WriteBase64(value, 0, value.Length);
					if (writeElement) writer.WriteEndElement();
				}
			}
			return;
		    
		}
		/// <summary>
		/// Range checks run only for a non-empty array, and startIndex must lie inside it. With
		/// length 10, startIndex 8 and count 3, 8 + 3 = 11 &gt; 10 throws; count 0 writes an empty
		/// element.
		/// </summary>
		public static void AddItem(this XmlWriter writer, string itemName, byte[] value, int startIndex, int count) {
			if (writer == null) throw new ArgumentNullException("writer");
			if (value != null) {
				if (value.Length > 0)
				{
					if ((startIndex < 0) || (startIndex >= value.Length)) throw new ArgumentOutOfRangeException("startIndex");
					if ((count < 0) || (startIndex + count) > value.Length) throw new ArgumentOutOfRangeException("count");
					bool writeElement = !string.IsNullOrEmpty(itemName);
					if (writeElement) writer.WriteStartElement(itemName);
					writer.WriteBase64(value, startIndex, count);
					if (writeElement) writer.WriteEndElement();
				}
			}
			return;
		    
		}
        public static void AddItem(this XmlWriter writer, string itemName, Stream value) {
            if (value != null) {
                // Rewinds the caller's stream, so all of its content is written whatever its
                // position was, and its position is changed. A stream that cannot seek throws
                // here.
                value.Seek(0, SeekOrigin.Begin);
                AddItem(writer, itemName, value.ToByteArray());
            }
            return;
        }

        public static void AddItem(this XmlWriter writer, string itemName, Exception value) {
            if (value != null) {
                // Goes through the TypeConverter overload, so itemName must be non-empty.
                AddItem(writer, itemName, value as object, new ExceptionTypeConverter());
            }
            return;
        }

        /// <summary>
        /// A null value is skipped, but any non-null value, including 0, is written, because the
        /// object overload compares against a null default.
        /// </summary>
        public static void AddItem<T>(this XmlWriter writer, string itemName, T? value)
            where T : struct {
            if (value != null) {
                AddItem(writer, itemName, value as object, SystemTypeConverter<T>.Default);
            }
            return;
        }

        public static void AddItem(this XmlWriter writer, string itemName, LazyBinaryValue value) {
            if (writer == null) throw new ArgumentNullException("writer");
            // Unlike most overloads, a null LazyBinaryValue throws. A value without HasValue
            // writes nothing, and Text is written raw.
            if (value == null) throw new ArgumentNullException("value");
            if (value.HasValue) {
                bool writeElement = !string.IsNullOrEmpty(itemName);
                if (writeElement) writer.WriteStartElement(itemName);
                writer.WriteRaw(value.Text);
                if (writeElement) writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Each key becomes a child element name. Entries with null or empty values are skipped,
        /// and an empty dictionary writes nothing, not even the wrapper.
        /// </summary>
        public static void AddItem(this XmlWriter writer, string itemName, IDictionary<string, string> value) {
            if (writer == null) throw new ArgumentNullException("writer");
            if (value == null) throw new ArgumentNullException("value");
            if (value.Count > 0) {
                bool writeElement = !string.IsNullOrEmpty(itemName);
                if (writeElement) writer.WriteStartElement(itemName);
                foreach (var entry in value) {
                    AddItem(writer, entry.Key, entry.Value);
                }
                if (writeElement) writer.WriteEndElement();
            }
            return;
        }

        public static void AddItem(this XmlWriter writer, string itemName, object value, TypeConverter typeConverter)
        {
            AddItem(writer, itemName, value, typeConverter, null);
        }

        /// <summary>
        /// Because itemName must be non-empty, the element is always written once a value passes
        /// the checks. A null value against the null default is skipped, but a null value with a
        /// non-null default fails on GetType. A converted string that is empty is also skipped.
        /// </summary>
        public static void AddItem(this XmlWriter writer, string itemName, object value, TypeConverter typeConverter, object defaultValue) {
            if (writer == null) throw new ArgumentNullException("writer");
            if (itemName == null) throw new ArgumentNullException("itemName");
            if (itemName.Length == 0) throw new ArgumentEmptyException("itemName");
            if (typeConverter == null) throw new ArgumentNullException("typeConverter");
            if (!Equals(value, defaultValue)) {
                var type = value.GetType();
                // The converter is checked before conversion, so an unusable converter is reported
                // with the value's type instead of failing inside ConvertToInvariantString.
                if (!typeConverter.CanConvertTo(typeof(string)))
                    throw new InvalidOperationException(string.Format("TypeConverter cannot convert type \"{0}\"", type));
                var strValue = typeConverter.ConvertToInvariantString(value);
                if (!string.IsNullOrEmpty(strValue)) {
                    bool writeElement = !string.IsNullOrEmpty(itemName);
                    if (writeElement) writer.WriteStartElement(itemName);
                    writer.WriteValue(strValue);
                    if (writeElement) writer.WriteEndElement();
                }
            }
        }

        /// <summary>
        /// Unlike AddLocalizedItem, a null localized value writes nothing instead of throwing.
        /// </summary>
        internal static void AddItem(this XmlWriter writer, string itemName, ILocalized<string> value) {
            if (value != null) {
                foreach (var entry in value) {
                    AddItem(writer, GetName(itemName, entry.Key), entry.Value);
                }
            }
        }

        internal static void AddItem<T>(this XmlWriter writer, string itemName, ILocalized<T> value)
            where T : struct {
            if (value != null) {
                foreach (var entry in value) {
                    // The cast to T? routes each entry through the nullable overload, so values
                    // equal to default(T), such as 0, are still written.
                    AddItem(writer, GetName(itemName, entry.Key), (T?)entry.Value);
                }
            }
        }

        internal static void AddItem<T>(this XmlWriter writer, string itemName, ILocalized<T?> value)
            where T : struct
        {
            if (value != null) {
                foreach (var entry in value) {
                    AddItem(writer, GetName(itemName, entry.Key), entry.Value);
                }
            }
        }

        /// <summary>
        /// Element naming and content are decided by XmlSerialization; a null value writes nothing.
        /// </summary>
        public static void AddItem(this XmlWriter writer, IXmlConvertable value) {
            if (value != null) {
                XmlSerialization.Serialize(value, writer);
            }
            return;
        }

        public static void AddItem(this XmlWriter writer, IXmlConvertable value, bool suppressEmpty) {
            if (value != null) {
                XmlSerialization.Serialize(value, suppressEmpty, writer);
            }
            return;
        }

        /// <summary>
        /// An IXmlConvertable serializes itself. Any other value is written under an element named
        /// after its encoded friendly type name. The untyped collection overloads use this for each
        /// item.
        /// </summary>
        public static void AddItem(this XmlWriter writer, object value, TypeConverter typeConverter) {
            if (writer == null) throw new ArgumentNullException("writer");
            if (value != null) {
                var xmlItem = value as IXmlConvertable;
                if (xmlItem != null) {
                    AddItem(writer, xmlItem);
                } else {
                    var itemName = XmlElementNameEncoding.ElementNameEncoding.Encode(value.GetType().FriendlyName());
                    AddItem(writer, itemName, value, typeConverter);
                }
            }
            return;
        }

        /// <summary>
        /// Null values are skipped; otherwise XmlSerialization writes the value under itemName.
        /// </summary>
        public static void AddItem(this XmlWriter writer, string itemName, IXmlConvertable value) {
            if (value != null) {
                XmlSerialization.Serialize(itemName, value, writer);
            }
            return;
        }
        public static void AddItem(this XmlWriter writer, string itemName, IXmlConvertable value, bool suppressEmpty) {
            if (value != null) {
                XmlSerialization.Serialize(itemName, value, suppressEmpty, writer);
            }
            return;
        }

        /// <summary>
        /// A null collection writes nothing; everything else, including how items are named, is
        /// left to SerializeCollection.
        /// </summary>
        public static void AddItem<T>(this XmlWriter writer, string itemName, IEnumerable<T> collection)
            where T : IXmlConvertable
        {
            if (collection != null) {
                XmlSerialization.SerializeCollection(itemName, collection, writer);
            }
            return;
        }

        public static void AddItem<T>(this XmlWriter writer, string itemName, IEnumerable<T> collection, bool suppressEmpty)
            where T : IXmlConvertable
        {
            if (collection != null) {
                XmlSerialization.SerializeCollection(itemName, collection, suppressEmpty, writer);
            }
            return;
        }

        /// <summary>
        /// Nothing is written for a null collection or one for which GetAny returns false. If
        /// itemType is supported by XmlSerialization, every item is cast to IXmlConvertable, and an
        /// item that does not implement it throws during enumeration.
        /// </summary>
        public static void AddItem(this XmlWriter writer, string rootName, IEnumerable collection, Type itemType)
        {
            if (writer == null) throw new ArgumentNullException("writer");
            if (itemType == null) throw new ArgumentNullException("itemType");

            if (collection != null && collection.GetAny()) {
                if (XmlSerialization.Supports(itemType)) {
                    XmlSerialization.SerializeCollection(rootName, collection.Cast<IXmlConvertable>(), writer);
                } else {
                    bool writeElement = !string.IsNullOrEmpty(rootName);
                    if (writeElement) writer.WriteStartElement(rootName);
                    // One converter for itemType serves all items. Null items are skipped by the
                    // per-item overload, and items that implement IXmlConvertable still serialize
                    // themselves.
                    var converter = SystemTypeConverter.GetDefault(itemType);
                    foreach (var item in collection) {
                        AddItem(writer, item, converter);
                    }
                    if (writeElement) writer.WriteEndElement();
                }
            }
        }

        /// <summary>
        /// Same as the overload above, but suppressEmpty is passed on only on the XmlSerialization
        /// path; converted items ignore it.
        /// </summary>
        public static void AddItem(this XmlWriter writer, string rootName, IEnumerable collection, Type itemType, bool suppressEmpty)
        {
            if (writer == null) throw new ArgumentNullException("writer");
            if (itemType == null) throw new ArgumentNullException("itemType");

            if (collection != null && collection.GetAny()) {
                if (XmlSerialization.Supports(itemType)) {
                    XmlSerialization.SerializeCollection(rootName, collection.Cast<IXmlConvertable>(), suppressEmpty, writer);
                } else {
                    bool writeElement = !string.IsNullOrEmpty(rootName);
                    if (writeElement) writer.WriteStartElement(rootName);
                    var converter = SystemTypeConverter.GetDefault(itemType);
                    foreach (var item in collection) {
                        AddItem(writer, item, converter);
                    }
                    if (writeElement) writer.WriteEndElement();
                }
            }
        }
		#endregion
    }
}
