/*
 * Converts objects to and from their invariant-culture string form through a TypeConverter,
 * reading from TextReader, XmlReader, StringBuilder or Stream and writing to TextWriter,
 * XmlWriter, StringBuilder or Stream. Overloads that take a Type or only a value look up a
 * converter with SystemTypeConverter.GetDefault and hand off to the overloads that take a
 * converter. Single-value reads return null when there is no input left. The enumerable reads
 * return an empty sequence in that case; otherwise they wrap the source in an XmlReader from
 * XmlSerialization.CreateXmlReader and turn each sibling element into one list entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

using Vellalor.Activity.Utils.Encoding;
using Vellalor.Activity.digiTICKET.Utilities.Annotations;
using Vellalor.Activity.digiTICKET.Utilities.Converters.TypeConverters;

namespace Vellalor.Activity.digiTICKET.Utilities.Xml
{
    /// <summary>
    /// Stateless: every member is static and works only on its arguments, so calls may come in any
    /// order.
    /// </summary>
    internal static class TypeConverterSerialization
    {
        /// <summary>
        /// Converts everything left in the reader as one string. When Peek reports -1 the reader is
        /// exhausted and the result is null, so the converter never sees an empty string from here.
        /// </summary>
        public static object Deserialize([NotNull] TextReader input,
                [NotNull] TypeConverter typeConverter)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
            if (typeConverter == null)
            {
                throw new ArgumentNullException("typeConverter");
            }

            return input.Peek() != -1 ? typeConverter.ConvertFromInvariantString(input.ReadToEnd()) : null;
        }
        /// <summary>
        /// Returns null only at EOF. An empty element such as &lt;x/&gt; is still read, and the
        /// converter receives an empty string. This differs from the Type overload, which returns
        /// null for that case. ReadElementContentAsString also moves the reader past the element's
        /// end tag.
        /// </summary>
        public static object Deserialize([NotNull] XmlReader input,
                [NotNull] TypeConverter typeConverter)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
            if (typeConverter == null)
            {
                throw new ArgumentNullException("typeConverter");
            }

            // ReadElementContentAsString passes only the element's text content to the converter,
            // as the Type overload does.
            return (input.EOF) ? null : typeConverter.ConvertFromInvariantString(input.ReadElementContentAsString());
        }
        /// <summary>
        /// The whole builder is converted, however much text it holds. An empty builder yields
        /// null.
        /// </summary>
        public static object Deserialize([NotNull] StringBuilder input,
                [NotNull] TypeConverter typeConverter)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
            if (typeConverter == null)
            {
                throw new ArgumentNullException("typeConverter");
            }

            return input.Length > 0 ? typeConverter.ConvertFromInvariantString(input.ToString()) : null;
        }
        /// <summary>
        /// Needs a seekable stream, because Length and Position are read to size the data. Only the
        /// bytes from the current position to the end are decoded.
        /// </summary>
        public static object Deserialize([NotNull] Stream input,
                [NotNull] TypeConverter typeConverter)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
            if (typeConverter == null)
            {
                throw new ArgumentNullException("typeConverter");
            }

            // Stays null when no bytes remain after the current position.
            object ret = null;
            {
                int dataLen = (int)(input.Length - input.Position);
                if (dataLen > 0)
                {
                    // Both ReadString here and the Stream overload of Serialize use
                    // VellalorEncoding.Default, so text written by one reads back the same through
                    // the other.
                    string value = input.ReadString(dataLen, VellalorEncoding.Default);

                    ret = typeConverter.ConvertFromInvariantString(value);
                }
            }
            return ret;
        }

        /// <summary>
        /// Null is returned only for a self-closing element. For &lt;x&gt;&lt;/x&gt;,
        /// IsEmptyElement is false, so the converter is handed an empty string.
        /// </summary>
        public static object Deserialize([NotNull] Type objectType,
                    [NotNull] XmlReader input)
        {
            if (objectType == null)
                throw new ArgumentNullException("objectType");
            if (input == null)
                throw new ArgumentNullException("input");

            return (!input.IsEmptyElement) ?
                SystemTypeConverter.GetDefault(objectType).ConvertFromInvariantString(input.ReadElementContentAsString()) :
                null;
        }
        /// <summary>
        /// The Peek check repeats the one in the converter overload, but it also avoids looking up
        /// a converter when there is nothing to read.
        /// </summary>
        public static object Deserialize([NotNull] Type objectType,
                    [NotNull] TextReader input)
        {
            if (objectType == null)
                throw new ArgumentNullException("objectType");
            if (input == null)
                throw new ArgumentNullException("input");

            return (input.Peek() != -1) ?
                Deserialize(input, SystemTypeConverter.GetDefault(objectType)) :
                null;
        }
        public static object Deserialize([NotNull] Type objectType,
                    [NotNull] StringBuilder input)
        {
            if (objectType == null)
                throw new ArgumentNullException("objectType");
            if (input == null)
                throw new ArgumentNullException("input");

            return (input.Length > 0) ?
                Deserialize(input, SystemTypeConverter.GetDefault(objectType)) :
                null;
        }
        /// <summary>
        /// Position &lt; Length requires a seekable stream here. Unlike the enumerable Stream
        /// overloads, no CanSeek test comes first.
        /// </summary>
        public static object Deserialize([NotNull] Type objectType,
                    [NotNull] Stream input)
        {
            if (objectType == null)
                throw new ArgumentNullException("objectType");
            if (input == null)
                throw new ArgumentNullException("input");

            return (input.Position < input.Length) ?
                Deserialize(input, SystemTypeConverter.GetDefault(objectType)) :
                null;
        }

        /// <summary>
        /// Expects the reader to be on the first entry element. Each following sibling element is
        /// another entry, and the first node that is not an element ends the loop, such as the
        /// parent's end tag. Example with an integer converter:
        /// &lt;a&gt;1&lt;/a&gt;&lt;a/&gt;&lt;a&gt;3&lt;/a&gt; gives [1, null, 3]. The list is
        /// filled eagerly, so it stays valid after the reader is disposed.
        /// </summary>
        public static IEnumerable DeserializeEnumerableContent([NotNull] XmlReader input,
                [NotNull] TypeConverter converter)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
            if (converter == null)
            {
                throw new ArgumentNullException("converter");
            }
            List<object> ret = new List<object>();
            while (input.NodeType == XmlNodeType.Element)
            {
                // Read an entry
                if (input.IsEmptyElement)
                {
                    // An empty element still adds an entry, so list positions match element
                    // positions. The Read then moves to the next sibling.
                    ret.Add(null);
                    input.Read();
                }
                else
                {
                    // Steps inside the entry to see whether its content begins with markup or with
                    // text.
                    input.Read();
                    string strValue;
                    // When the content begins with a child element, that child's full markup, tags
                    // included, goes to the converter. This lets a converter parse nested XML.
                    if (input.NodeType == XmlNodeType.Element)
                    {
                        strValue = input.ReadOuterXml();
                        // The reader is now on the entry's end tag, so we need to jump over it
                        input.Read();
                    }
                    else
                    {
                        // ReadContentAsString gathers the text, CDATA and whitespace up to the
                        // next tag, so the entry's end tag remains to be skipped.
                        strValue = input.ReadContentAsString();
                        // The reader is not on the node-end element yet so we need to jump over it
                        input.Read();
                    }
                    // Converting with the invariant culture keeps numbers and dates independent of
                    // the machine's locale, matching the Serialize overloads.
                    ret.Add(converter.ConvertFromInvariantString(strValue));
                }
            }
            return ret;
        }
        public static IEnumerable DeserializeEnumerableContent([NotNull] TextReader input,
                [NotNull] TypeConverter converter)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
            if (converter == null)
            {
                throw new ArgumentNullException("converter");
            }

            // Starts as an empty sequence, so callers get an empty result rather than null when
            // the reader holds nothing or no node can be read.
            IEnumerable ret = Enumerable.Empty<object>();
            if (input.Peek() != -1)
            {
                // Disposing the XmlReader here is fine for the result, because the XmlReader
                // overload returns a fully built List, not a lazy sequence.
                using (XmlReader xmlReader = XmlSerialization.CreateXmlReader(input))
                {
                    // The first node read must itself be an entry element. If it is something
                    // else, such as an XML declaration, the loop in the XmlReader overload never
                    // runs and the list comes back empty.
                    if (xmlReader.Read())
                    {
                        ret = DeserializeEnumerableContent(xmlReader, converter);
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// The converter is not checked here. The TextReader overload checks it before anything
        /// else, so a null converter still throws ArgumentNullException.
        /// </summary>
        public static IEnumerable DeserializeEnumerableContent([NotNull] StringBuilder input,
                [NotNull] TypeConverter converter)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            IEnumerable ret;
            // The text reader made from the builder lives only for this call. The result does not
            // depend on it afterwards, because the list is built eagerly.
            using (TextReader tr = input.AsTextReader())
            {
                ret = DeserializeEnumerableContent(tr, converter);
            }
            return ret;
        }
        public static IEnumerable DeserializeEnumerableContent([NotNull] Stream input,
                [NotNull] TypeConverter converter)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
            if (converter == null)
            {
                throw new ArgumentNullException("converter");
            }

            IEnumerable ret = Enumerable.Empty<object>();
            // A non-seekable stream cannot report Length, so it is always parsed. A seekable
            // stream is parsed only when bytes remain after the current position.
            if (!input.CanSeek || input.Position < input.Length)
            {
                using (XmlReader xmlReader = XmlSerialization.CreateXmlReader(input))
                {
                    if (xmlReader.Read())
                    {
                        ret = DeserializeEnumerableContent(xmlReader, converter);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Walks entries exactly like the single-converter overload but asks getTypeConverterMethod
        /// for a converter per entry. The index passed is the number of entries already collected,
        /// nulls included. For &lt;a&gt;x&lt;/a&gt;&lt;a/&gt;&lt;a&gt;y&lt;/a&gt; the delegate is
        /// called with 0 and 2, never 1, because empty elements do not call it.
        /// </summary>
        public static IEnumerable DeserializeEnumerableContent([NotNull] XmlReader input,
                [NotNull] Func<int, TypeConverter> getTypeConverterMethod)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
            if (getTypeConverterMethod == null)
            {
                throw new ArgumentNullException("getTypeConverterMethod");
            }
            List<object> ret = new List<object>();
            while (input.NodeType == XmlNodeType.Element)
            {
                // Read an entry
                if (input.IsEmptyElement)
                {
                    ret.Add(null);
                    input.Read();
                }
                else
                {
                    input.Read();
                    string strValue;
                    if (input.NodeType == XmlNodeType.Element)
                    {
                        strValue = input.ReadOuterXml();
                        // The reader is now on the entry's end tag, so we need to jump over it
                        input.Read();
                    }
                    else
                    {
                        strValue = input.ReadContentAsString();
                        // The reader is not on the node-end element yet so we need to jump over it
                        input.Read();
                    }
                    // Called only after the entry's text has been read. The returned converter is
                    // used as is, so the delegate must return a non-null converter for every index
                    // it is given.
                    TypeConverter converter = getTypeConverterMethod(ret.Count);
                    ret.Add(converter.ConvertFromInvariantString(strValue));
                }
            }
            return ret;
        }
        /// <summary>
        /// Same flow as the single-converter TextReader overload. An empty reader yields an empty
        /// sequence, and the delegate is never called.
        /// </summary>
        public static IEnumerable DeserializeEnumerableContent([NotNull] TextReader input,
                [NotNull] Func<int, TypeConverter> getTypeConverterMethod)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
            if (getTypeConverterMethod == null)
            {
                throw new ArgumentNullException("getTypeConverterMethod");
            }

            IEnumerable ret = Enumerable.Empty<object>();
            if (input.Peek() != -1)
            {
                using (XmlReader xmlReader = XmlSerialization.CreateXmlReader(input))
                {
                    if (xmlReader.Read())
                    {
                        ret = DeserializeEnumerableContent(xmlReader, getTypeConverterMethod);
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// The delegate is not checked here. The TextReader overload checks it before peeking, so
        /// null still throws ArgumentNullException.
        /// </summary>
        public static IEnumerable DeserializeEnumerableContent([NotNull] StringBuilder input,
                [NotNull] Func<int, TypeConverter> getTypeConverterMethod)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            IEnumerable ret;
            using (TextReader tr = input.AsTextReader())
            {
                ret = DeserializeEnumerableContent(tr, getTypeConverterMethod);
            }
            return ret;
        }
        public static IEnumerable DeserializeEnumerableContent([NotNull] Stream input,
                [NotNull] Func<int, TypeConverter> getTypeConverterMethod)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
            if (getTypeConverterMethod == null)
            {
                throw new ArgumentNullException("getTypeConverterMethod");
            }

            IEnumerable ret = Enumerable.Empty<object>();
            // A non-seekable stream is always handed to the XML reader. A seekable one is skipped
            // when it is already at its end.
            if (!input.CanSeek || input.Position < input.Length)
            {
                using (XmlReader xmlReader = XmlSerialization.CreateXmlReader(input))
                {
                    if (xmlReader.Read())
                    {
                        ret = DeserializeEnumerableContent(xmlReader, getTypeConverterMethod);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// The converter comes from the value's runtime type, not a declared type. To read the text
        /// back, the reader must pass that same type to Deserialize.
        /// </summary>
        public static void Serialize([NotNull] object value,
                    [NotNull] TextWriter output)
        {
            if (value == null)
                throw new ArgumentNullException("value");
            if (output == null)
                throw new ArgumentNullException("output");

            Serialize(value, SystemTypeConverter.GetDefault(value.GetType()), output);
        }
        public static void Serialize([NotNull] object value,
                    [NotNull] XmlWriter output)
        {
            if (value == null)
                throw new ArgumentNullException("value");
            if (output == null)
                throw new ArgumentNullException("output");

            Serialize(value, SystemTypeConverter.GetDefault(value.GetType()), output);
        }
        public static void Serialize([NotNull] object value,
                    [NotNull] StringBuilder output)
        {
            if (value == null)
                throw new ArgumentNullException("value");
            if (output == null)
                throw new ArgumentNullException("output");

            Serialize(value, SystemTypeConverter.GetDefault(value.GetType()), output);
        }
        public static void Serialize([NotNull] object value,
                    [NotNull] Stream output)
        {
            if (value == null)
                throw new ArgumentNullException("value");
            if (output == null)
                throw new ArgumentNullException("output");

            Serialize(value, SystemTypeConverter.GetDefault(value.GetType()), output);
        }

        /// <summary>
        /// If the converter returns null, TextWriter.Write(string) writes nothing, so the output is
        /// left unchanged.
        /// </summary>
        public static void Serialize([NotNull] object value,
                    [NotNull] TypeConverter converter,
                    [NotNull] TextWriter output)
        {
            if (value == null)
                throw new ArgumentNullException("value");
            if (converter == null)
                throw new ArgumentNullException("converter");
            if (output == null)
                throw new ArgumentNullException("output");

            output.Write(converter.ConvertToInvariantString(value));
        }
        public static void Serialize([NotNull] object value,
                    [NotNull] TypeConverter converter,
                    [NotNull] XmlWriter output)
        {
            if (value == null)
                throw new ArgumentNullException("value");
            if (converter == null)
                throw new ArgumentNullException("converter");
            if (output == null)
                throw new ArgumentNullException("output");

            // Null from the converter becomes an empty string. WriteString escapes characters such
            // as < and &, and it writes into whatever element the caller has already opened.
            output.WriteString(converter.ConvertToInvariantString(value) ?? String.Empty);
        }
        public static void Serialize([NotNull] object value,
                    [NotNull] TypeConverter converter,
                    [NotNull] StringBuilder output)
        {
            if (value == null)
                throw new ArgumentNullException("value");
            if (converter == null)
                throw new ArgumentNullException("converter");
            if (output == null)
                throw new ArgumentNullException("output");

            // Appending a null string leaves the builder unchanged, matching the TextWriter
            // overload.
            output.Append(converter.ConvertToInvariantString(value));
        }
        public static void Serialize([NotNull] object value,
                    [NotNull] TypeConverter converter,
                    [NotNull] Stream output)
        {
            if (value == null)
                throw new ArgumentNullException("value");
            if (converter == null)
                throw new ArgumentNullException("converter");
            if (output == null)
                throw new ArgumentNullException("output");

            // Null and empty strings write no bytes. So a value whose text is empty reads back as
            // null through the Stream Deserialize overloads, because they find no data left to
            // decode.
            string strValue = converter.ConvertToInvariantString(value);
            if (!string.IsNullOrEmpty(strValue))
            {
                output.Write(ref strValue, 0, strValue.Length, VellalorEncoding.Default);
            }
        }
    }
}
