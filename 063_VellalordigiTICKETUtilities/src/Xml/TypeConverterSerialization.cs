using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Xml;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Converters;

namespace Vellalor.digiTICKET.Utilities.Xml
{
    /// <summary>
    /// Contains extension methods for serialization.
    /// </summary>
    internal static class TypeConverterSerialization
    {
        /// <summary>
        /// Deserializes an object from the specified text reader using the specified type converter.
        /// </summary>
        /// <param name="input">An input reader from which the string value of the object will be read.</param>
        /// <param name="typeConverter">The type converter used in deserialization.</param>
        /// <returns>An object of which its value was read from the specified text reader; null if the reader is empty.</returns>
        public static Object Deserialize([NotNull] TextReader input, [NotNull] TypeConverter typeConverter)
        {
            if (input == null) throw new ArgumentNullException("input");
            if (typeConverter == null) throw new ArgumentNullException("typeConverter");

            // Peek returns -1 when no characters remain, so empty input yields null and the
            // converter never sees an empty string. Peek does not consume, so ReadToEnd still gets
            // the whole text.
            return input.Peek() != -1 ? typeConverter.ConvertFromInvariantString(input.ReadToEnd()) : null;
        }

        /// <summary>
        /// Deserializes an object from the specified XML reader using the specified type converter.
        /// </summary>
        /// <param name="input">An input reader from which the string value of the object will be read.</param>
        /// <param name="typeConverter">The type converter used in deserialization.</param>
        /// <returns>An object of which its value was read from the specified XML reader; null if the reader is empty.</returns>
        public static Object Deserialize([NotNull] XmlReader input, [NotNull] TypeConverter typeConverter)
        {
            if (input == null) throw new ArgumentNullException("input");
            if (typeConverter == null) throw new ArgumentNullException("typeConverter");

            // ReadElementContentAsString passes only the element's text content to the converter,
            // as the Type overload does, and moves the reader past the end tag.
            return !input.EOF ? typeConverter.ConvertFromInvariantString(input.ReadElementContentAsString()) : null;
        }

        /// <summary>
        /// Deserializes an object from the specified string builder using the specified type converter.
        /// </summary>
        /// <param name="input">An input string builder from which the string value of the object will be read.</param>
        /// <param name="typeConverter">The type converter used in deserialization.</param>
        /// <returns>An object of which its value was read from the specified string builder; null if the string builder is empty.</returns>
        public static Object Deserialize([NotNull] StringBuilder input, [NotNull] TypeConverter typeConverter)
        {
            if (input == null) throw new ArgumentNullException("input");
            if (typeConverter == null) throw new ArgumentNullException("typeConverter");

            return input.Length > 0 ? typeConverter.ConvertFromInvariantString(input.ToString()) : null;
        }

        /// <summary>
        /// Deserializes an object from the specified stream using the specified type converter.
        /// </summary>
        /// <param name="input">An input stream from which the string value of the object will be read.</param>
        /// <param name="typeConverter">The type converter used in deserialization.</param>
        /// <returns>An object of which its value was read from the specified stream; null if the stream is empty.</returns>
        public static Object Deserialize([NotNull] Stream input, [NotNull] TypeConverter typeConverter)
        {
            if (input == null) throw new ArgumentNullException("input");
            if (typeConverter == null) throw new ArgumentNullException("typeConverter");

            Object result = null;
            // Counts the bytes that remain from the current position rather than from the start. A
            // stream that has already been partly read gives only its tail. Length and Position
            // must be supported by the stream, or this line throws.
            int inputLength = (int) (input.Length - input.Position);
            if (inputLength > 0)
            {
                // Reads exactly the remaining byte count and decodes it with the same encoding the
                // stream Serialize overload writes with. The two must stay the same for values to
                // round-trip.
                String inputString = input.ReadString(inputLength, digiTICKETEncoding.Default);
                result = typeConverter.ConvertFromInvariantString(inputString);
            }
            return result;
        }

        /// <summary>
        /// Deserializes an object from the specified XML reader using the type converter for the specified object type.
        /// </summary>
        /// <param name="objectType">The type of object to deserialize.</param>
        /// <param name="input">An input reader from which the string value of the object will be read.</param>
        /// <returns>An object of which its value was read from the specified XML reader; null if the reader is empty.</returns>
        public static Object Deserialize([NotNull] Type objectType, [NotNull] XmlReader input)
        {
            if (objectType == null) throw new ArgumentNullException("objectType");
            if (input == null) throw new ArgumentNullException("input");

            // A self-closing element such as <a/> yields null. A start and end tag with nothing
            // between them is not an empty element, so the converter gets an empty string.
            // ReadElementContentAsString moves the reader past the end tag.
            return !input.IsEmptyElement ? SystemTypeConverter.GetDefault(objectType).ConvertFromInvariantString(input.ReadElementContentAsString()) : null;
        }

        /// <summary>
        /// Deserializes an object from the specified text reader using the type converter for the specified object type.
        /// </summary>
        /// <param name="objectType">The type of object to deserialize.</param>
        /// <param name="input">An input reader from which the string value of the object will be read.</param>
        /// <returns>An object of which its value was read from the specified text reader; null if the reader is empty.</returns>
        public static Object Deserialize([NotNull] Type objectType, [NotNull] TextReader input)
        {
            if (objectType == null) throw new ArgumentNullException("objectType");
            if (input == null) throw new ArgumentNullException("input");

            // The same empty check runs again in the overload called here. This check exists so
            // that no type converter is looked up for empty input.
            return input.Peek() != -1 ? Deserialize(input, SystemTypeConverter.GetDefault(objectType)) : null;
        }

        /// <summary>
        /// Deserializes an object from the specified string builder using the type converter for the specified object type.
        /// </summary>
        /// <param name="objectType">The type of object to deserialize.</param>
        /// <param name="input">An input string builder from which the string value of the object will be read.</param>
        /// <returns>An object of which its value was read from the specified string builder; null if the string builder is empty.</returns>
        public static Object Deserialize([NotNull] Type objectType, [NotNull] StringBuilder input)
        {
            if (objectType == null) throw new ArgumentNullException("objectType");
            if (input == null) throw new ArgumentNullException("input");

            return input.Length > 0 ? Deserialize(input, SystemTypeConverter.GetDefault(objectType)) : null;
        }

        /// <summary>
        /// Deserializes an object from the specified stream using the type converter for the specified object type.
        /// </summary>
        /// <param name="objectType">The type of object to deserialize.</param>
        /// <param name="input">An input stream from which the string value of the object will be read.</param>
        /// <returns>An object of which its value was read from the specified stream; null if the stream is empty.</returns>
        public static Object Deserialize([NotNull] Type objectType, [NotNull] Stream input)
        {
            if (objectType == null) throw new ArgumentNullException("objectType");
            if (input == null) throw new ArgumentNullException("input");

            // Position below Length means at least one unread byte. An empty stream, or one
            // already read to the end, gives null without a converter lookup.
            return input.Position < input.Length ? Deserialize(input, SystemTypeConverter.GetDefault(objectType)) : null;
        }

        /// <summary>
        /// Deserializes elements from the specified XML reader using the specified type converter.
        /// </summary>
        /// <param name="input">An input reader from which the string values of the objects will be read.</param>
        /// <param name="converter">The type converter used in deserialization.</param>
        /// <returns>A list of objects of which their values were read from the specified XML reader.</returns>
        public static IEnumerable DeserializeEnumerableContent([NotNull] XmlReader input, [NotNull] TypeConverter converter)
        {
            if (input == null) throw new ArgumentNullException("input");
            if (converter == null) throw new ArgumentNullException("converter");

            var result = new System.Collections.Generic.List<Object>();

            // The reader must already sit on the first item element. Reading stops at the first
            // node that is not an element, such as the parent's end tag. Each pass must leave the
            // reader on the next sibling.
            while (input.NodeType == XmlNodeType.Element)
            {
                if (input.IsEmptyElement)
                {
                    // A self-closing item stands for a null entry. This keeps the list index equal
                    // to the element's position among its siblings.
                    result.Add(null);
                    input.Read();
                }
                else
                {
                    // Steps from the item's start tag to its first child. That child is either a
                    // nested element or text.
                    input.Read();
                    String inputValue;

                    if (input.NodeType == XmlNodeType.Element)
                    {
                        // A nested element is passed whole, as markup, to the converter.
                        // ReadOuterXml leaves the reader on the item's end tag, so the extra Read
                        // moves onto the next sibling.
                        inputValue = input.ReadOuterXml();
                        input.Read();
                    }
                    else
                    {
                        // Text content is read as one string, which leaves the reader on the
                        // item's end tag. The following Read moves onto the next sibling so that
                        // the loop condition sees it.
                        inputValue = input.ReadContentAsString();
                        input.Read();
                    }

                    // Each item is converted with invariant culture, so numbers and dates do not
                    // depend on the machine's locale.
                    result.Add(converter.ConvertFromInvariantString(inputValue));
                }
            }

            return result;
        }

        /// <summary>
        /// Deserializes elements from the specified text reader using the specified type converter.
        /// </summary>
        /// <param name="input">An input reader from which the string values of the objects will be read.</param>
        /// <param name="converter">The type converter used in deserialization.</param>
        /// <returns>A list of objects of which their values were read from the specified text reader; an empty list if the reader is empty.</returns>
        public static IEnumerable DeserializeEnumerableContent([NotNull] TextReader input, [NotNull] TypeConverter converter)
        {
            if (input == null) throw new ArgumentNullException("input");
            if (converter == null) throw new ArgumentNullException("converter");

            // Empty input gives an empty sequence rather than null. Callers may enumerate the
            // result without a null check.
            IEnumerable result = System.Linq.Enumerable.Empty<Object>();
            if (input.Peek() != -1)
            {
                // The XML reader is disposed before returning. That is possible because the list
                // is fully built inside this block and is not read lazily.
                using (XmlReader reader = XmlSerialization.CreateXmlReader(input))
                {
                    // Read returns false when the text holds no nodes, and in that case the empty
                    // sequence is kept. After a true Read the reader sits on the first node, which
                    // for a fragment is the first item element.
                    if (reader.Read())
                    {
                        result = DeserializeEnumerableContent(reader, converter);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Deserializes elements from the specified string builder using the specified type converter.
        /// </summary>
        /// <param name="input">An input string builder from which the string values of the objects will be read.</param>
        /// <param name="converter">The type converter used in deserialization.</param>
        /// <returns>A list of objects of which their values were read from the specified string builder; an empty list if the string builder is empty.</returns>
        public static IEnumerable DeserializeEnumerableContent([NotNull] StringBuilder input, [NotNull] TypeConverter converter)
        {
            if (input == null) throw new ArgumentNullException("input");
            IEnumerable result;
            // The converter null check is left to the TextReader overload. The wrapper reader is
            // disposed once the list has been built.
            using (TextReader reader = input.AsTextReader())
            {
                result = DeserializeEnumerableContent(reader, converter);
            }
            return result;
        }

        /// <summary>
        /// Deserializes elements from the specified stream using the specified type converter.
        /// </summary>
        /// <param name="input">An input stream from which the string values of the objects will be read.</param>
        /// <param name="converter">The type converter used in deserialization.</param>
        /// <returns>A list of objects of which their values were read from the specified stream; an empty list if the stream is empty.</returns>
        public static IEnumerable DeserializeEnumerableContent([NotNull] Stream input, [NotNull] TypeConverter converter)
        {
            if (input == null) throw new ArgumentNullException("input");
            if (converter == null) throw new ArgumentNullException("converter");

            IEnumerable result = System.Linq.Enumerable.Empty<Object>();
            // Like the single-value overload, this reads only from the current position onward. A
            // stream already at its end gives an empty sequence.
            if (!input.CanSeek || input.Position < input.Length)
            {
                // The XML reader works straight on the stream bytes, so its encoding handling
                // applies here and not the encoding the single-value stream overloads use.
                using (XmlReader reader = XmlSerialization.CreateXmlReader(input))
                {
                    if (reader.Read())
                    {
                        result = DeserializeEnumerableContent(reader, converter);
                    }
                }
            }
            return result; 
        }

        /// <summary>
        /// Deserializes elements from the specified XML reader using the specified type converter getter method.
        /// </summary>
        /// <param name="input">An input reader from which the string values of the objects will be read.</param>
        /// <param name="getTypeConverterMethod">A methods that returns a type converter for the specified position.</param>
        /// <returns>A list of objects of which their values were read from the specified XML reader.</returns>
        public static IEnumerable DeserializeEnumerableContent([NotNull] XmlReader input, [NotNull] Func<int, TypeConverter> getTypeConverterMethod)
        {
            if (input == null) throw new ArgumentNullException("input");
            if (getTypeConverterMethod == null) throw new ArgumentNullException("getTypeConverterMethod");

            var result = new System.Collections.Generic.List<Object>();

            while (input.NodeType == XmlNodeType.Element)
            {
                if (input.IsEmptyElement)
                {
                    result.Add(null);
                    input.Read();
                }
                else
                {
                    input.Read();
                    String inputValue;

                    if (input.NodeType == XmlNodeType.Element)
                    {
                        inputValue = input.ReadOuterXml();
                        input.Read();
                    }
                    else
                    {
                        inputValue = input.ReadContentAsString();
                        input.Read();
                    }

                    // The index passed in is the count of items already added, null entries
                    // included. It therefore equals the zero-based position of this element. For
                    // example, the third element gets 2 even when the first was self-closing. The
                    // getter is never called for self-closing elements.
                    TypeConverter converter = getTypeConverterMethod(result.Count);
                    // A null converter returned by the getter makes this line throw a
                    // NullReferenceException rather than an ArgumentNullException.
                    result.Add(converter.ConvertFromInvariantString(inputValue));
                }
            }

            return result;
        }

        /// <summary>
        /// Deserializes elements from the specified text reader using the specified type converter.
        /// </summary>
        /// <param name="input">An input reader from which the string values of the objects will be read.</param>
        /// <param name="getTypeConverterMethod">A methods that returns a type converter for the specified position.</param>
        /// <returns>A list of objects of which their values were read from the specified text reader; an empty list if the reader is empty.</returns>
        public static IEnumerable DeserializeEnumerableContent([NotNull] TextReader input, [NotNull] Func<int, TypeConverter> getTypeConverterMethod)
        {
            if (input == null) throw new ArgumentNullException("input");
            if (getTypeConverterMethod == null) throw new ArgumentNullException("getTypeConverterMethod");

            IEnumerable result = System.Linq.Enumerable.Empty<Object>();
            if (input.Peek() != -1)
            {
                // The XML reader is disposed here, after the list has been fully materialised, so
                // the returned list stays usable.
                using (XmlReader reader = XmlSerialization.CreateXmlReader(input))
                {
                    if (reader.Read())
                    {
                        result = DeserializeEnumerableContent(reader, getTypeConverterMethod);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Deserializes elements from the specified string builder using the specified type converter getter method.
        /// </summary>
        /// <param name="input">An input string builder from which the string values of the objects will be read.</param>
        /// <param name="getTypeConverterMethod">A methods that returns a type converter for the specified position.</param>
        /// <returns>A list of objects of which their values were read from the specified string builder; an empty list if the string builder is empty.</returns>
        public static IEnumerable DeserializeEnumerableContent([NotNull] StringBuilder input, [NotNull] Func<int, TypeConverter> getTypeConverterMethod)
        {
            if (input == null) throw new ArgumentNullException("input");
            IEnumerable result;
            // The converter getter null check is left to the TextReader overload.
            using (TextReader reader = input.AsTextReader())
            {
                result = DeserializeEnumerableContent(reader, getTypeConverterMethod);
            }
            return result;
        }

        /// <summary>
        /// Deserializes elements from the specified stream using the specified type converter getter method.
        /// </summary>
        /// <param name="input">An input stream from which the string values of the objects will be read.</param>
        /// <param name="getTypeConverterMethod">A methods that returns a type converter for the specified position.</param>
        /// <returns>A list of objects of which their values were read from the specified stream; an empty list if the stream is empty.</returns>
        public static IEnumerable DeserializeEnumerableContent([NotNull] Stream input, [NotNull] Func<int, TypeConverter> getTypeConverterMethod)
        {
            if (input == null) throw new ArgumentNullException("input");
            if (getTypeConverterMethod == null) throw new ArgumentNullException("getTypeConverterMethod");

            IEnumerable result = System.Linq.Enumerable.Empty<Object>();
            // Only bytes after the current position count. For example, a stream of length 10 at
            // position 10 gives an empty sequence without creating an XML reader.
            if (!input.CanSeek || input.Position < input.Length)
            {
                using (XmlReader reader = XmlSerialization.CreateXmlReader(input))
                {
                    if (reader.Read())
                    {
                        result = DeserializeEnumerableContent(reader, getTypeConverterMethod);
                    }
                }
            }
            return result; 
        }

        /// <summary>
        /// Serializes the specified value using the default type converter for its type.
        /// </summary>
        /// <param name="value">The object to serialize.</param>
        /// <param name="output">The output writer to which the data is to be written.</param>
        public static void Serialize([NotNull] Object value, [NotNull] TextWriter output)
        {
            if (value == null) throw new ArgumentNullException("value");
            if (output == null) throw new ArgumentNullException("output");
            // The converter is chosen by the runtime type of the value, not by the declared type.
            // A derived value is therefore written with its own type's converter.
            Serialize(value, SystemTypeConverter.GetDefault(value.GetType()), output);
        }

        /// <summary>
        /// Serializes the specified value using the default type converter for its type.
        /// </summary>
        /// <param name="value">The object to serialize.</param>
        /// <param name="output">The XML writer to which the data is to be written.</param>
        public static void Serialize([NotNull] Object value, [NotNull] XmlWriter output)
        {
            if (value == null) throw new ArgumentNullException("value");
            if (output == null) throw new ArgumentNullException("output");
            // Writes text content only, with no element around it. The caller must already have
            // opened the element that should hold the value.
            Serialize(value, SystemTypeConverter.GetDefault(value.GetType()), output);
        }

        /// <summary>
        /// Serializes the specified value using the default type converter for its type.
        /// </summary>
        /// <param name="value">The object to serialize.</param>
        /// <param name="output">The output string to which the data is to be written.</param>
        public static void Serialize([NotNull] Object value, [NotNull] StringBuilder output)
        {
            if (value == null) throw new ArgumentNullException("value");
            if (output == null) throw new ArgumentNullException("output");
            Serialize(value, SystemTypeConverter.GetDefault(value.GetType()), output);
        }

        /// <summary>
        /// Serializes the specified value using the default type converter for its type.
        /// </summary>
        /// <param name="value">The object to serialize.</param>
        /// <param name="output">The output stream to which the data is to be written.</param>
        public static void Serialize([NotNull] Object value, [NotNull] Stream output)
        {
            if (value == null) throw new ArgumentNullException("value");
            if (output == null) throw new ArgumentNullException("output");
            Serialize(value, SystemTypeConverter.GetDefault(value.GetType()), output);
        }

        /// <summary>
        /// Serializes the specified value using the specified type converter.
        /// </summary>
        /// <param name="value">The object to serialize.</param>
        /// <param name="converter">The type converter used in serialization.</param>
        /// <param name="output">The output text writer to which the data is to be written.</param>
        public static void Serialize([NotNull] Object value, [NotNull] TypeConverter converter, [NotNull] TextWriter output)
        {
            if (value == null) throw new ArgumentNullException("value");
            if (converter == null) throw new ArgumentNullException("converter");
            if (output == null) throw new ArgumentNullException("output");
            // A null string from the converter writes nothing, so the output is the same as for an
            // empty string.
            output.Write(converter.ConvertToInvariantString(value));
        }

        /// <summary>
        /// Serializes the specified value using the specified type converter.
        /// </summary>
        /// <param name="value">The object to serialize.</param>
        /// <param name="converter">The type converter used in serialization.</param>
        /// <param name="output">The output XML writer to which the data is to be written.</param>
        public static void Serialize([NotNull] Object value, [NotNull] TypeConverter converter, [NotNull] XmlWriter output)
        {
            if (value == null) throw new ArgumentNullException("value");
            if (converter == null) throw new ArgumentNullException("converter");
            if (output == null) throw new ArgumentNullException("output");
            // A null string from the converter becomes an empty string. WriteString escapes
            // characters such as < and &, so the value cannot add markup.
            output.WriteString(converter.ConvertToInvariantString(value) ?? String.Empty);
        }

        /// <summary>
        /// Serializes the specified value using the specified type converter.
        /// </summary>
        /// <param name="value">The object to serialize.</param>
        /// <param name="converter">The type converter used in serialization.</param>
        /// <param name="output">The output string to which the data is to be written.</param>
        public static void Serialize([NotNull] Object value, [NotNull] TypeConverter converter, [NotNull] StringBuilder output)
        {
            if (value == null) throw new ArgumentNullException("value");
            if (converter == null) throw new ArgumentNullException("converter");
            if (output == null) throw new ArgumentNullException("output");
            // A null string from the converter appends nothing. The builder's existing contents
            // are kept, and the value is added after them.
            output.Append(converter.ConvertToInvariantString(value));
        }

        /// <summary>
        /// Serializes the specified value using the specified type converter.
        /// </summary>
        /// <param name="value">The object to serialize.</param>
        /// <param name="converter">The type converter used in serialization.</param>
        /// <param name="output">The output stream to which the data is to be written.</param>
        public static void Serialize([NotNull] Object value, [NotNull] TypeConverter converter, [NotNull] Stream output)
        {
            if (value == null) throw new ArgumentNullException("value");
            if (converter == null) throw new ArgumentNullException("converter");
            if (output == null) throw new ArgumentNullException("output");

            string outputString = converter.ConvertToInvariantString(value);

            // A null or empty string writes no bytes at all. Reading that stream back with a
            // stream Deserialize overload then yields null, not an empty string. For example, an
            // empty string written at position 0 leaves Length at 0.
            if (!String.IsNullOrEmpty(outputString))
            {
                // Uses the same encoding the stream Deserialize overload decodes with, so bytes
                // written here read back as the same text.
                output.Write(ref outputString, 0, outputString.Length, digiTICKETEncoding.Default);
            }
        }
    }
}
