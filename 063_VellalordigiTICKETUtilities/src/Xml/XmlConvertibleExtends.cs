/*
 * Extension methods that write typed values onto an XmlWriter, each as an optional element, and
 * skip any value that equals a default such as zero, false, null or empty. Most types have a short
 * overload that supplies the default and a full overload that does the work. The full overload
 * checks the writer, compares the value with the default, and opens an element only when a name is
 * given, so an empty name puts the bare value into the element already open. Collections and
 * objects go either to XmlSerialization, for IXmlConvertible items, or through a TypeConverter,
 * one element per item. The class also clones or copies objects through an XML round trip, builds
 * print-XML streams and writes raw or base64 content.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Converters;
using Vellalor.digiTICKET.Utilities.Exceptions;
using Vellalor.digiTICKET.Utilities.Localization;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Utilities.Xml
{
    /// <summary>
    /// Stateless helpers, so nothing has to be called in any order. Because values equal to their
    /// defaults are omitted, a reader of this XML must treat a missing element as that default.
    /// </summary>
    public static class XmlConvertibleExtends
    {
        private const bool SUPPRESS_EMPTY_STRUCTS = true;

        public static void AddItem(
            [NotNull] this XmlWriter writer,
            [NotNull] string itemName,
            bool value)
        {
            // The default is false, so only true ever produces output: AddItem(w, "Paid", true)
            // writes <Paid>true</Paid>, and AddItem(w, "Paid", false) writes nothing.
            AddItem(writer, itemName, value, defaultValue: false);
        }

        public static void AddItem(
            [NotNull] this XmlWriter writer,
            [NotNull] string itemName,
            bool value,
            bool defaultValue)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            // When the value equals the default, nothing is written, not even an empty element.
            if (value != defaultValue)
            {
                // A null or empty name is accepted despite the annotation and means no wrapping
                // element, so the value becomes text inside whatever element is open.
                var hasItemName = !string.IsNullOrEmpty(itemName);
                if (hasItemName)
                {
                    writer.WriteStartElement(itemName);
                }
                // WriteValue(bool) produces the XSD form, "true" or "false", whatever the current
                // culture.
                writer.WriteValue(value);
                if (hasItemName)
                {
                    writer.WriteEndElement();
                }
            }
        }

        public static void AddItem(
            [NotNull] this XmlWriter writer,
            [NotNull] string itemName,
            decimal value)
        {
            // Zero is the default, and decimal equality ignores scale, so 0.00m is also treated as
            // the default and omitted.
            AddItem(writer, itemName, value, 0);
        }

        public static void AddItem(
            [NotNull] this XmlWriter writer,
            [NotNull] string itemName,
            decimal value,
            decimal defaultValue)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            // For example, 12.50m against the default 0 differs and is written, but 0.0m equals 0m
            // and is skipped.
            if (value != defaultValue)
            {
                var hasItemName = !string.IsNullOrEmpty(itemName);
                if (hasItemName)
                {
                    writer.WriteStartElement(itemName);
                }
                writer.WriteValue(value);
                if (hasItemName)
                {
                    writer.WriteEndElement();
                }
            }
        }

        public static void AddItem(
            [NotNull] this XmlWriter writer,
            [NotNull] string itemName,
            double value)
        {
            // Because the comparison below uses double equality, -0.0 counts as equal to the 0.0
            // default and is dropped, while NaN never equals anything and is always written.
            AddItem(writer, itemName, value, 0.0);
        }

        public static void AddItem(
            [NotNull] this XmlWriter writer,
            [NotNull] string itemName,
            double value,
            double defaultValue)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            // NaN != NaN is true, so a NaN value is written even when the caller passes NaN as the
            // default.
            if (value != defaultValue)
            {
                var hasItemName = !string.IsNullOrEmpty(itemName);
                if (hasItemName)
                {
                    writer.WriteStartElement(itemName);
                }
                writer.WriteValue(value);
                if (hasItemName)
                {
                    writer.WriteEndElement();
                }
            }
        }

        public static void AddItem(
            [NotNull] this XmlWriter writer,
            [NotNull] string itemName,
            float value)
        {
            // The float overloads behave like the double ones: negative zero is skipped and NaN is
            // always written.
            AddItem(writer, itemName, value, 0);
        }

        public static void AddItem(
            [NotNull] this XmlWriter writer,
            [NotNull] string itemName,
            float value,
            float defaultValue)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            if (value != defaultValue)
            {
                var hasItemName = !string.IsNullOrEmpty(itemName);
                if (hasItemName)
                {
                    writer.WriteStartElement(itemName);
                }
                writer.WriteValue(value);
                if (hasItemName)
                {
                    writer.WriteEndElement();
                }
            }
        }
        public static void AddItem(
            [NotNull] this XmlWriter writer,
            [NotNull] string itemName,
            int value)
        {
            // The int overload has a default of 0, so a count of 0 produces no element.
            AddItem(writer, itemName, value, 0);
        }

        public static void AddItem(
            [NotNull] this XmlWriter writer,
            [NotNull] string itemName,
            int value,
            int defaultValue)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            if (value != defaultValue)
            {
                var hasItemName = !string.IsNullOrEmpty(itemName);
                if (hasItemName)
                {
                    writer.WriteStartElement(itemName);
                }
                // WriteValue(int) writes plain invariant digits, for example -42.
                writer.WriteValue(value);
                if (hasItemName)
                {
                    writer.WriteEndElement();
                }
            }
        }

        public static void AddItem(
            [NotNull] this XmlWriter writer,
            [NotNull] string itemName,
            long value)
        {
            // The long default is 0L, so zero is omitted.
            AddItem(writer, itemName, value, 0L);
        }

        public static void AddItem(
            [NotNull] this XmlWriter writer,
            [NotNull] string itemName,
            long value,
            long defaultValue)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            if (value != defaultValue)
            {
                var hasItemName = !string.IsNullOrEmpty(itemName);
                if (hasItemName)
                {
                    writer.WriteStartElement(itemName);
                }
                writer.WriteValue(value);
                if (hasItemName)
                {
                    writer.WriteEndElement();
                }
            }
        }

        public static void AddItem(
            [NotNull] this XmlWriter writer,
            [NotNull] string itemName,
            [NotNull] Enum value)
        {
            // Null is rejected here because the runtime type of the value is needed to find its
            // default.
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // The default comes from the enum's own runtime type through GetDefaultValue, so
            // callers of this overload never supply one.
            AddItem(writer, itemName, value, (Enum)value.GetType().GetDefaultValue());
        }

        public static void AddItem(
            [NotNull] this XmlWriter writer,
            [NotNull] string itemName,
            [NotNull] Enum value,
            [NotNull] Enum defaultValue)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            // Enum.Equals returns false for null or for a value of a different enum type, so such
            // a default never suppresses output.
            if (!value.Equals(defaultValue))
            {
                // Non-default enums are written through the type's default converter with no
                // default value. That path throws on a null or empty item name, so, unlike the
                // numeric overloads, this one needs a real element name.
                AddItem(writer, itemName, value, (TypeConverter)SystemTypeConverter.GetDefault(value.GetType()));
            }
        }

        public static void AddItem(
            [NotNull] this XmlWriter writer,
            [NotNull] string itemName,
            DateTime value)
        {
            // The default is default(DateTime), which is DateTime.MinValue.
            AddItem(writer, itemName, value, defaultValue: default(DateTime));
        }

        public static void AddItem(
            [NotNull] this XmlWriter writer,
            [NotNull] string itemName,
            DateTime value,
            DateTime defaultValue)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            // DateTime equality compares ticks only, so MinValue is skipped whatever its Kind.
            if (value != defaultValue)
            {
                var hasItemName = !string.IsNullOrEmpty(itemName);
                if (hasItemName)
                {
                    writer.WriteStartElement(itemName);
                }
                // WriteRaw inserts the converter's invariant string as is, with no escaping, so
                // the converter output must already be valid element text.
                writer.WriteRaw(SystemTypeConverter<DateTime>.ConvertToInvariantString(value));
                if (hasItemName)
                {
                    writer.WriteEndElement();
                }
            }
        }

        public static void AddItem(
            [NotNull] this XmlWriter writer,
            [NotNull] string itemName,
            Guid value)
        {
            // The default is Guid.Empty, so the all-zero Guid is never written.
            AddItem(writer, itemName, value, defaultValue: default(Guid));
        }

        public static void AddItem(
            [NotNull] this XmlWriter writer,
            [NotNull] string itemName,
            Guid value,
            Guid defaultValue)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            if (value != defaultValue)
            {
                var hasItemName = !string.IsNullOrEmpty(itemName);
                if (hasItemName)
                {
                    writer.WriteStartElement(itemName);
                }
                // Written through the Guid converter's invariant string rather than WriteValue,
                // which has no Guid overload.
                writer.WriteRaw(SystemTypeConverter<Guid>.ConvertToInvariantString(value));
                if (hasItemName)
                {
                    writer.WriteEndElement();
                }
            }
        }

        public static void AddItem(
            [NotNull] this XmlWriter writer,
            [NotNull] string itemName,
            short value)
        {
            // The cast keeps the default typed as short so the call binds to the short overload.
            AddItem(writer, itemName, value, (short)0);
        }

        public static void AddItem(
            [NotNull] this XmlWriter writer,
            [NotNull] string itemName,
            short value,
            short defaultValue)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            if (value != defaultValue)
            {
                var hasItemName = !string.IsNullOrEmpty(itemName);
                if (hasItemName)
                {
                    writer.WriteStartElement(itemName);
                }
                // XmlWriter.WriteValue has no short overload; the short widens to int here.
                writer.WriteValue(value);
                if (hasItemName)
                {
                    writer.WriteEndElement();
                }
            }
        }

        public static void AddItem(
            [NotNull] this XmlWriter writer,
            [NotNull] string itemName,
            uint value)
        {
            // The uint default is 0u.
            AddItem(writer, itemName, value, 0u);
        }

        public static void AddItem(
            [NotNull] this XmlWriter writer,
            [NotNull] string itemName,
            uint value,
            uint defaultValue)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            if (value != defaultValue)
            {
                var hasItemName = !string.IsNullOrEmpty(itemName);
                if (hasItemName)
                {
                    writer.WriteStartElement(itemName);
                }
                // Unsigned values are written as raw invariant text from the uint converter
                // instead of through WriteValue.
                writer.WriteRaw(SystemTypeConverter<uint>.ConvertToInvariantString(value));
                if (hasItemName)
                {
                    writer.WriteEndElement();
                }
            }
        }

        public static void AddItem(
            [NotNull] this XmlWriter writer,
            [NotNull] string itemName,
            ulong value)
        {
            // The ulong default is 0, so zero is never written.
            AddItem(writer, itemName, value, 0ul);
        }

        public static void AddItem(
            [NotNull] this XmlWriter writer,
            [NotNull] string itemName,
            ulong value,
            ulong defaultValue)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            if (value != defaultValue)
            {
                var hasItemName = !string.IsNullOrEmpty(itemName);
                if (hasItemName)
                {
                    writer.WriteStartElement(itemName);
                }
                // Written as raw invariant text from the ulong converter.
                writer.WriteRaw(SystemTypeConverter<ulong>.ConvertToInvariantString(value));
                if (hasItemName)
                {
                    writer.WriteEndElement();
                }
            }
        }

        public static void AddItem(
            [NotNull] this XmlWriter writer,
            [NotNull] string itemName,
            ushort value)
        {
            // The cast keeps the default typed as ushort to pick the ushort overload.
            AddItem(writer, itemName, value, (ushort)0);
        }

        public static void AddItem(
            [NotNull] this XmlWriter writer,
            [NotNull] string itemName,
            ushort value,
            ushort defaultValue)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            if (value != defaultValue)
            {
                var hasItemName = !string.IsNullOrEmpty(itemName);
                if (hasItemName)
                {
                    writer.WriteStartElement(itemName);
                }
                // Written as raw invariant text from the ushort converter.
                writer.WriteRaw(SystemTypeConverter<ushort>.ConvertToInvariantString(value));
                if (hasItemName)
                {
                    writer.WriteEndElement();
                }
            }
        }

        public static void AddItem(
            [NotNull] this XmlWriter writer,
            [NotNull] string itemName,
            string value)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            // Null and empty strings are both omitted, so an empty string cannot be told apart
            // from a missing one in the output.
            if (!string.IsNullOrEmpty(value))
            {
                var hasItemName = !string.IsNullOrEmpty(itemName);
                if (hasItemName)
                {
                    writer.WriteStartElement(itemName);
                }
                // WriteString escapes markup characters, unlike AddRawItem, which passes text
                // through unchanged.
                writer.WriteString(value);
                if (hasItemName)
                {
                    writer.WriteEndElement();
                }
            }
        }

        public static void AddItem(
            [NotNull] this XmlWriter writer,
            [NotNull] string itemName,
            byte[] value)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            // A null or zero-length array writes nothing.
            if (value != null && value.Length > 0)
            {
                var hasItemName = !string.IsNullOrEmpty(itemName);
                if (hasItemName)
                {
                    writer.WriteStartElement(itemName);
                }
                // The whole array is written as base64 content.
                writer.WriteBase64(value, 0, value.Length);
                if (hasItemName)
                {
                    writer.WriteEndElement();
                }
            }
        }

        public static void AddItem(
            [NotNull] this XmlWriter writer,
            [NotNull] string itemName,
            [NotNull] byte[] value,
            int startIndex,
            int count)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            // The range checks run only for a non-empty array; a null or empty array is silently
            // skipped whatever the indexes.
            if (value != null && value.Length > 0)
            {
                // startIndex must point inside the array, so for a 4-byte array the valid values
                // are 0 to 3.
                if (startIndex < 0 || startIndex >= value.Length)
                {
                    throw new ArgumentOutOfRangeException("startIndex");
                }
                // With a 4-byte array and startIndex 2, a count of 2 passes and a count of 3
                // throws. A count of 0 passes and writes an element with no content.
                if (count < 0 || startIndex + count > value.Length)
                {
                    throw new ArgumentOutOfRangeException("count");
                }
                var hasItemName = !string.IsNullOrEmpty(itemName);
                if (hasItemName)
                {
                    writer.WriteStartElement(itemName);
                }
                writer.WriteBase64(value, startIndex, count);
                if (hasItemName)
                {
                    writer.WriteEndElement();
                }
            }
        }

        public static void AddItem(
            [NotNull] this XmlWriter writer,
            [NotNull] string itemName,
            Stream value)
        {
            // A null stream writes nothing.
            if (value != null)
            {
                // Rewinding first makes the whole stream be written, not just the part after its
                // current position. Seek throws on a stream that cannot seek.
                value.Seek(0, SeekOrigin.Begin);
                // The bytes go through the byte[] overload, so an empty stream writes nothing.
                AddItem(writer, itemName, value.ToByteArray());
            }
        }

        public static void AddItem<T>(
            [NotNull] this XmlWriter writer,
            [NotNull] string itemName,
            T? value)
            where T : struct
        {
            // A null nullable writes nothing. This overload has no default of its own, so a value
            // of 0 in an int? is written, unlike the plain int overload.
            if (value.HasValue)
            {
                // Boxing a nullable that has a value boxes the underlying T, so the converter sees
                // a plain T. The target overload throws on a null or empty item name.
                AddItem(writer, itemName, value, SystemTypeConverter<T>.Default);
            }
        }

        public static void AddItem(
            [NotNull] this XmlWriter writer,
            [NotNull] string itemName,
            [NotNull] ILazyConversion<string, byte[]> value)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            // Only the string side, Value1, is read; the byte[] side is not used here.
            var rawValue1 = value.Value1;
            if (!string.IsNullOrEmpty(rawValue1))
            {
                var hasItemName = !string.IsNullOrEmpty(itemName);
                if (hasItemName)
                {
                    writer.WriteStartElement(itemName);
                }
                // The string is inserted as raw markup without escaping.
                writer.WriteRaw(rawValue1);
                if (hasItemName)
                {
                    writer.WriteEndElement();
                }
            }
        }

        public static void AddItem(
            [NotNull] this XmlWriter writer,
            [NotNull] string itemName,
            [NotNull] System.Collections.Generic.IDictionary<string, string> value)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            // An empty dictionary writes nothing, not even the wrapping element.
            if (value.Count > 0)
            {
                var hasItemName = !string.IsNullOrEmpty(itemName);
                if (hasItemName)
                {
                    writer.WriteStartElement(itemName);
                }
                foreach (var keyValuePair in value)
                {
                    // Each pair becomes an element named by its key and goes through the string
                    // overload. A pair with an empty value is skipped, and an empty key writes its
                    // value as bare text inside the wrapper.
                    writer.AddItem(keyValuePair.Key, keyValuePair.Value);
                }
                if (hasItemName)
                {
                    writer.WriteEndElement();
                }
            }
        }

        public static void AddItem(
            [NotNull] this XmlWriter writer,
            [NotNull] string itemName,
            object value,
            [NotNull] TypeConverter typeConverter)
        {
            // With a null default, only a null value is skipped; every other value is converted
            // and written.
            AddItem(writer, itemName, value, typeConverter, null);
        }

        public static void AddItem(
            [NotNull] this XmlWriter writer,
            [NotNull] string itemName,
            object value,
            [NotNull] TypeConverter typeConverter,
            object defaultValue)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }
            // Unlike most overloads here, this one requires a non-empty element name and throws
            // instead of writing bare text.
            if (itemName == null)
            {
                throw new ArgumentNullException("itemName");
            }
            if (itemName.Length == 0)
            {
                throw new ArgumentEmptyException("itemName");
            }
            if (typeConverter == null)
            {
                throw new ArgumentNullException("typeConverter");
            }

            // object.Equals handles nulls on both sides and uses the value's own Equals otherwise.
            // A boxed 5 with a boxed default 5 is treated as equal and skipped.
            if (!object.Equals(value, defaultValue))
            {
                var valueType = value.GetType();
                // A converter that cannot produce a string is treated as a usage error and throws
                // instead of writing nothing.
                if (!typeConverter.CanConvertTo(typeof(string)))
                {
                    var messageText = string.Format(CultureInfo.InvariantCulture, "TypeConverter cannot convert type '{0}'", valueType);
                    throw new System.InvalidOperationException(messageText);
                }
                else
                {
                    // Conversion uses the invariant culture, so the text does not depend on the
                    // current thread culture.
                    var propertyValueString = typeConverter.ConvertToInvariantString(value);
                    // A value whose converted text is empty is omitted even though it differs from
                    // the default.
                    if (!string.IsNullOrEmpty(propertyValueString))
                    {
                        var hasItemName = !string.IsNullOrEmpty(itemName);
                        if (hasItemName)
                        {
                            writer.WriteStartElement(itemName);
                        }
                        // WriteValue(string) escapes the text, so converter output cannot inject
                        // markup.
                        writer.WriteValue(propertyValueString);
                        if (hasItemName)
                        {
                            writer.WriteEndElement();
                        }
                    }
                }
            }
        }

        internal static void AddItem(
            [NotNull] this XmlWriter writer,
            [NotNull] string itemName,
            ILocalized<string> value)
        {
            // A null localized value writes nothing. One element is written per culture, named by
            // GetName, so "Title" with a German culture becomes "Title_de".
            if (value != null)
            {
                foreach (var keyValuePair in value)
                {
                    writer.AddItem(GetName(itemName, keyValuePair.Key), keyValuePair.Value);
                }
            }
        }

        internal static void AddItem<T>(
            [NotNull] this XmlWriter writer,
            [NotNull] string itemName,
            ILocalized<T> value)
            where T : struct
        {
            if (value != null)
            {
                foreach (var keyValuePair in value)
                {
                    // The cast sends each value through the nullable overload and the type's
                    // default converter, so zero values are written, not dropped.
                    writer.AddItem(GetName(itemName, keyValuePair.Key), (T?)keyValuePair.Value);
                }
            }
        }

        internal static void AddItem<T>(
            [NotNull] this XmlWriter writer,
            [NotNull] string itemName,
            ILocalized<T?> value)
            where T : struct
        {
            if (value != null)
            {
                foreach (var keyValuePair in value)
                {
                    // Entries holding null are skipped by the nullable overload; other entries are
                    // written with their culture suffix.
                    writer.AddItem(GetName(itemName, keyValuePair.Key), keyValuePair.Value);
                }
            }
        }

        public static void AddItem(
            [NotNull] this XmlWriter writer,
            [NotNull] IXmlConvertible value)
        {
            // A null object writes nothing; otherwise XmlSerialization chooses the element name
            // and content.
            if (value != null)
            {
                XmlSerialization.Serialize(value, writer);
            }
        }

        public static void AddItem(
            [NotNull] this XmlWriter writer,
            [NotNull] IXmlConvertible value,
            [CanBeNull] bool suppressEmpty)
        {
            if (value != null)
            {
                // The suppressEmpty flag is passed through to XmlSerialization unchanged.
                XmlSerialization.Serialize(value, suppressEmpty, writer);
            }
        }

        public static void AddItem(
            [NotNull] this XmlWriter writer,
            [CanBeNull] object value,
            [NotNull] TypeConverter typeConverter)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }
            if (value != null)
            {
                // Objects that can serialize themselves are handed to XmlSerialization; everything
                // else is written through the supplied converter.
                var xmlConvertible = value as IXmlConvertible;
                if (xmlConvertible != null)
                {
                    writer.AddItem(xmlConvertible);
                }
                else
                {
                    // The element name comes from the runtime type's FriendlyName, passed through
                    // XmlElementNameEncoding, not from any name the caller chooses.
                    var itemName = XmlElementNameEncoding.ElementNameEncoding.Encode(value.GetType().FriendlyName());
                    // This goes to the converter overload with a null default, so an item whose
                    // converted text is empty still writes nothing.
                    writer.AddItem(itemName, value, typeConverter);
                }
            }
        }

        public static void AddItem(
            [NotNull] this XmlWriter writer,
            [CanBeNull] string itemName,
            [CanBeNull] IXmlConvertible value)
        {
            if (value != null)
            {
                // The caller's element name, which may be null, is passed to XmlSerialization
                // together with the object.
                XmlSerialization.Serialize(itemName, value, writer);
            }
        }

        public static void AddItem(
            [NotNull] this XmlWriter writer,
            [CanBeNull] string itemName,
            [CanBeNull] IXmlConvertible value,
            [CanBeNull] bool suppressEmpty)
        {
            if (value != null)
            {
                // Named form that also forwards suppressEmpty to XmlSerialization.
                XmlSerialization.Serialize(itemName, value, suppressEmpty, writer);
            }
        }

        public static void AddItem<T>(
            [NotNull] this XmlWriter writer,
            [NotNull] string itemName,
            [CanBeNull] System.Collections.Generic.IEnumerable<T> collection)
            where T : global::Vellalor.digiTICKET.Utilities.Xml.IXmlConvertible
        {
            if (collection != null)
            {
                // A null collection writes nothing; all other handling, empty collections
                // included, is left to XmlSerialization.
                XmlSerialization.SerializeCollection(itemName, collection, writer);
            }
        }

        public static void AddItem<T>(
            [NotNull] this XmlWriter writer,
            [CanBeNull] string itemName,
            [CanBeNull] System.Collections.Generic.IEnumerable<T> collection,
            [CanBeNull] bool suppressEmpty)
            where T : global::Vellalor.digiTICKET.Utilities.Xml.IXmlConvertible
        {
            if (collection != null)
            {
                // Same as the version without suppressEmpty, except the flag is forwarded to
                // XmlSerialization.
                XmlSerialization.SerializeCollection(itemName, collection, suppressEmpty, writer);
            }
        }

        public static void AddItem(
            [NotNull] this XmlWriter writer,
            string rootName,
            [CanBeNull] System.Collections.IEnumerable collection,
            [NotNull] Type itemType)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }
            if (itemType == null)
            {
                throw new ArgumentNullException("itemType");
            }
            System.Collections.IEnumerable notEmptyCollection;
            // Output happens only when GetTryGetAny returns true, and the code then enumerates the
            // collection it hands back instead of the original argument.
            if (collection != null && collection.GetTryGetAny(out notEmptyCollection))
            {
                if (XmlSerialization.Supports(itemType))
                {
                    // When the declared item type is supported, every item is cast to
                    // IXmlConvertible; Cast throws InvalidCastException during enumeration if an
                    // item is not one.
                    XmlSerialization.SerializeCollection(rootName, notEmptyCollection.Cast<IXmlConvertible>(), writer);
                }
                else
                {
                    var hasRootName = !string.IsNullOrEmpty(rootName);
                    if (hasRootName)
                    {
                        writer.WriteStartElement(rootName);
                    }
                    // The converter is chosen once, from the declared item type, and applied to
                    // every item whatever its runtime type.
                    var itemTypeConverter = SystemTypeConverter.GetDefault(itemType);
                    foreach (var item in notEmptyCollection)
                    {
                        // Each non-null item becomes its own element named after its runtime type;
                        // null items are skipped.
                        writer.AddItem(item, itemTypeConverter);
                    }
                    if (hasRootName)
                    {
                        writer.WriteEndElement();
                    }
                }
            }
        }

        public static void AddItem(
            [NotNull] this XmlWriter writer,
            string rootName,
            [CanBeNull] System.Collections.IEnumerable collection,
            [NotNull] Type itemType,
            [CanBeNull] bool suppressEmpty)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }
            if (itemType == null)
            {
                throw new ArgumentNullException("itemType");
            }
            System.Collections.IEnumerable notEmptyCollection;
            if (collection != null && collection.GetTryGetAny(out notEmptyCollection))
            {
                // Supported item types go to XmlSerialization with the suppressEmpty flag; all
                // others go to the converter-based collection overload.
                if (XmlSerialization.Supports(itemType))
                {
                    XmlSerialization.SerializeCollection(rootName, notEmptyCollection.Cast<IXmlConvertible>(), suppressEmpty, writer);
                }
                else
                {
                    // The converter comes from the declared item type, not from each item.
                    var itemTypeConverter = SystemTypeConverter.GetDefault(itemType);
                    writer.AddItem(rootName, notEmptyCollection, itemTypeConverter, suppressEmpty);
                }
            }
        }

        public static void AddItem(
            [NotNull] this XmlWriter writer,
            string rootName,
            [CanBeNull] System.Collections.IEnumerable collection,
            [NotNull] TypeConverter typeConverter,
            [CanBeNull] bool suppressEmpty)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }
            if (typeConverter == null)
            {
                throw new ArgumentNullException("typeConverter");
            }
            System.Collections.IEnumerable notEmptyCollection;
            if (collection != null && collection.GetTryGetAny(out notEmptyCollection))
            {
                // The wrapping element is written only when a name is given; without one, the item
                // elements sit directly in the current element.
                var hasRootName = !string.IsNullOrEmpty(rootName);
                if (hasRootName)
                {
                    writer.WriteStartElement(rootName);
                }
                foreach (var item in notEmptyCollection)
                {
                    // Every item shares the same converter and is named after its own runtime
                    // type.
                    writer.AddItem(item, typeConverter);
                }
                if (hasRootName)
                {
                    writer.WriteEndElement();
                }
            }
        }

        public static void AddItem(
            [NotNull] this XmlWriter writer,
            string rootName,
            [CanBeNull] System.Collections.IEnumerable collection,
            [NotNull] Func<int, TypeConverter> getTypeConverterMethod,
            [CanBeNull] bool suppressEmpty)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }
            if (getTypeConverterMethod == null)
            {
                throw new ArgumentNullException("getTypeConverterMethod");
            }
            System.Collections.IEnumerable notEmptyCollection;
            if (collection != null && collection.GetTryGetAny(out notEmptyCollection))
            {
                var hasRootName = !string.IsNullOrEmpty(rootName);
                if (hasRootName)
                {
                    writer.WriteStartElement(rootName);
                }
                // The index counts every item, including nulls that write nothing. For items [a,
                // null, b], converters are requested for 0, 1 and 2, so each index matches the
                // item's position.
                var index = 0;
                foreach (var item in notEmptyCollection)
                {
                    // The converter is fetched before the item is checked, so the callback runs
                    // even for null items.
                    writer.AddItem(item, getTypeConverterMethod(index++));
                }
                if (hasRootName)
                {
                    writer.WriteEndElement();
                }
            }
        }

        public static void AddLocalizedItem(
            [NotNull] this XmlWriter writer,
            [NotNull] string rootName,
            ILocalized<string> value)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }
            // Unlike the internal localized overloads, a null value throws here instead of writing
            // nothing.
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            foreach (var keyValuePair in value)
            {
                // Each culture's text becomes one element, for example "Name" with French gives
                // "Name_fr". Empty texts are skipped by the string overload.
                writer.AddItem(GetLocalizedName(rootName, keyValuePair.Key), keyValuePair.Value);
            }
        }

        public static void AddLocalizedItem(
            [NotNull] this XmlWriter writer,
            [NotNull] string rootName,
            ILocalized<int?> value)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            foreach (var keyValuePair in value)
            {
                // The nullable overload skips null entries but writes zeros, since it has no
                // default to compare against.
                writer.AddItem(GetLocalizedName(rootName, keyValuePair.Key), keyValuePair.Value);
            }
        }

        public static void AddRawItem(
            [NotNull] this XmlWriter writer,
            [NotNull] string itemName,
            string value)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }
            // Null or empty markup writes nothing.
            if (!string.IsNullOrEmpty(value))
            {
                var hasItemName = !string.IsNullOrEmpty(itemName);
                if (hasItemName)
                {
                    writer.WriteStartElement(itemName);
                }
                // The value is inserted without escaping or checking, so it must already be
                // well-formed XML content for the spot where it lands.
                writer.WriteRaw(value);
                if (hasItemName)
                {
                    writer.WriteEndElement();
                }
            }
        }

        public static T Clone<T>(
            [NotNull] this T item)
            where T : global::Vellalor.digiTICKET.Utilities.Xml.IXmlConvertible
        {
            // Comparing with default(T) rejects null for reference types and also the zero value
            // when T is a struct.
            if (Equals(item, default(T)))
            {
                throw new ArgumentNullException("item");
            }
            var stringBuilder = new StringBuilder();
            // The clone is built by serializing to XML text and reading it back as a new T with no
            // extra known types. Anything the type's XML form leaves out does not reach the copy.
            Serialization.Serialize(item, false, stringBuilder);
            // An empty Type array is passed for the extra types of the deserializer.
            return Serialization.Deserialize<T>(stringBuilder, new Type[0]);
        }

        public static void CopyInto<TIn, TOut>(
            [NotNull] this TIn item,
            TOut result)
            where TIn : class, global::Vellalor.digiTICKET.Utilities.Xml.IXmlConvertible
            where TOut : class, TIn
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            if (result == null)
            {
                throw new ArgumentNullException("result");
            }
            var stringBuilder = new StringBuilder();
            // Copies by serializing the source and deserializing that XML into the existing result
            // object. TOut must derive from TIn, so the result can read what the source wrote.
            Serialization.Serialize(item, false, stringBuilder);
            Serialization.Deserialize(result, stringBuilder, new Type[0]);
        }

        /// <summary>
        /// Builds root plus underscore plus the two-letter language code, for example "Price" with
        /// English gives "Price_en". A null culture throws.
        /// </summary>
        private static string GetLocalizedName(string rootName, CultureInfo cultureInfo)
        {
            if (cultureInfo == null)
            {
                throw new ArgumentNullException("cultureInfo");
            }
            return string.Format(CultureInfo.InvariantCulture, "{0}_{1}", rootName, cultureInfo.TwoLetterISOLanguageName);
        }

        /// <summary>
        /// Produces the same name as GetLocalizedName but with plain concatenation and no null
        /// check on the culture.
        /// </summary>
        private static string GetName(string rootName, CultureInfo cultureInfo)
        {
            return rootName + "_" + cultureInfo.TwoLetterISOLanguageName;
        }

        public static Stream ToPrintXml<T>([NotNull] this T source)
            where T : IXmlConvertiblePrint
        {
            var streamProvider = new global::Vellalor.digiTICKET.Utilities.IO.TemporaryStreamProvider();
            // The stream comes from TemporaryStreamProvider and is returned to the caller, who
            // then owns and must dispose it.
            var stream = streamProvider.GetItem();
            try
            {
                using (var streamWriter = new global::Vellalor.digiTICKET.Utilities.IO.SafeStreamWriter(stream, digiTICKETEncoding.Default, true))
                {
                    // No XML declaration is written, so the output is a bare element.
                    using (var xmlWriter = XmlWriter.Create(streamWriter, new XmlWriterSettings { OmitXmlDeclaration = true }))
                    {
                        // The root element is named after the serialization type name, and the
                        // source fills in its content.
                        xmlWriter.WriteStartElement(Serialization.GetTypeName((IXmlConvertible)source));
                        source.WritePrintXml(xmlWriter);
                        // Disposing the XmlWriter and the stream writer at the end of the using
                        // blocks flushes their buffered output into the stream before it is
                        // returned.
                        xmlWriter.WriteEndElement();
                    }
                }
            }
            catch (Exception ex)
            {
                // On failure the stream is disposed before rethrowing, and the wrapping exception
                // message names the type followed by ".ToPrintXml".
                stream.Dispose();
                throw new System.InvalidOperationException(Serialization.GetTypeName((IXmlConvertible)source) + ".ToPrintXml", ex);
            }
            return stream;
        }

        #region Basics Raw

        public static void WriteRaw(
            [NotNull] this XmlWriter writer,
            [NotNull] TextReader reader)
        {
            // Copies the reader's content with no wrapping element.
            WriteRaw(writer, null, reader);
        }

        public static void WriteRaw(
            [NotNull] this XmlWriter writer,
            [CanBeNull] string itemName,
            [NotNull] TextReader reader)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }
            // The element is optional; a null or empty name copies the content straight into the
            // current element.
            if (!string.IsNullOrEmpty(itemName))
            {
                writer.WriteStartElement(itemName);
            }
            // The copying is done by the CopyTo extension for TextReader.
            reader.CopyTo(writer);
            if (!string.IsNullOrEmpty(itemName))
            {
                writer.WriteEndElement();
            }
        }

        public static void WriteRaw(
            [NotNull] this XmlWriter writer,
            Stream data)
        {
            // Uses digiTICKETEncoding.Default to read the stream and adds no wrapping element.
            WriteRaw(writer, null, data, digiTICKETEncoding.Default);
        }

        public static void WriteRaw(
            [NotNull] this XmlWriter writer,
            [CanBeNull] string itemName,
            Stream data)
        {
            // Wraps the stream's content in the named element and reads it with
            // digiTICKETEncoding.Default.
            WriteRaw(writer, itemName, data, digiTICKETEncoding.Default);
        }

        public static void WriteRaw(
            [NotNull] this XmlWriter writer,
            Stream data,
            Encoding encoding)
        {
            // Reads the stream with the caller's encoding and adds no wrapping element.
            WriteRaw(writer, null, data, encoding);
        }

        public static void WriteRaw(
            [NotNull] this XmlWriter writer,
            [CanBeNull] string itemName,
            Stream data,
            [NotNull] Encoding encoding)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }
            // Unlike AddItem(Stream), a null stream throws here instead of writing nothing, and
            // the stream is not rewound first.
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            if (encoding == null)
            {
                throw new ArgumentNullException("encoding");
            }
            if (!string.IsNullOrEmpty(itemName))
            {
                writer.WriteStartElement(itemName);
            }
            // The encoding is handed to the CopyTo extension used for the copy.
            data.CopyTo(writer, encoding);
            if (!string.IsNullOrEmpty(itemName))
            {
                writer.WriteEndElement();
            }
        }

        public static void WriteValue(
            [NotNull] this XmlWriter writer,
            byte[] buffer,
            int index,
            int count)
        {
            // Writes base64 with no wrapping element.
            WriteValue(writer, null, buffer, index, count);
        }

        public static void WriteValue(
            [NotNull] this XmlWriter writer,
            [CanBeNull] string itemName,
            byte[] buffer,
            int index,
            int count)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }
            // Unlike the AddItem byte range overload, these checks run even for an empty buffer.
            // An empty buffer therefore always throws, because index 0 is not less than a length
            // of 0.
            if (index < 0 || index >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            // For a 10-byte buffer, index 8 allows a count of at most 2.
            if (count < 0 || index + count > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("count");
            }
            // A count of zero writes nothing at all, not even the element, whereas the AddItem
            // byte range overload writes an empty element.
            if (count > 0)
            {
                var hasItemName = !string.IsNullOrEmpty(itemName);
                if (hasItemName)
                {
                    writer.WriteStartElement(itemName);
                }
                writer.WriteBase64(buffer, index, count);
                if (hasItemName)
                {
                    writer.WriteEndElement();
                }
            }
        }

        #endregion
    }
}
