/*
 * Converts IXmlConvertible objects, sequences of them and exceptions to and from XML fragments
 * over XmlReader/XmlWriter, TextReader/TextWriter, StringBuilder and Stream. Each public overload
 * checks its arguments, wraps the source or target in an XmlReader or XmlWriter built from the
 * shared settings, and hands off to a private Impl method. Objects read and write their own
 * content through ReadXml and WriteXml, while this class writes or chooses only the enclosing
 * element. Exceptions get a fixed element layout and are read back as private exception classes
 * that keep the original type name and stack trace. Reading methods that take an XmlReader need it
 * already positioned on the element to consume, and that element's name decides the concrete type
 * that is created.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using Vellalor.Activity.digiTICKET.Utilities.Annotations;
using Vellalor.Activity.digiTICKET.Utilities.Exceptions;
using Vellalor.Activity.digiTICKET.Utilities.IO;
using Vellalor.Activity.digiTICKET.Utilities.Versioning;
using Vellalor.Activity.Utils.Encoding;

namespace Vellalor.Activity.digiTICKET.Utilities.Xml
{
    /// <summary>
    /// Every public entry point null-checks its arguments before delegating, so the private Impl
    /// methods assume valid, non-null input and a correctly positioned reader or writer.
    /// </summary>
    internal static class XmlSerialization
    {
        /// <summary>
        /// These element names are shared by the writers, the readers and the textual check in
        /// IsException, so changing one changes the format on both sides.
        /// </summary>
        private const string EXCEPTION = "Exception";

        private const string EXCEPTION_TYPE = "ExceptionType";

        private const string INNER_EXCEPTION = "InnerException";

        private const string MESSAGE = "Message";

        private const string STACK_TRACE = "StackTrace";

        private const string VALIDATION_EXCEPTION = "ValidationException";

        private const string VERSION_EXCEPTION = "VersionException";

        /// <summary>
        /// Overloads without a suppressEmpty argument pass this value, so they add no
        /// NonEmptyElementXmlWriter unless the caller supplies one.
        /// </summary>
        private const bool DEFAULT_SUPPRESS_EMPTY = false;

        /// <summary>
        /// A new settings object is built on each access, so callers never share a mutable
        /// instance. Fragment conformance allows several top-level elements, as bare collection
        /// items need. DTDs are refused with an XmlException, processing instructions are dropped,
        /// and character checking is off so characters XML disallows do not stop the read.
        /// Whitespace is not ignored, so whitespace between elements shows up as nodes.
        /// </summary>
        private static XmlReaderSettings DefaultReaderSettings
        {
            get {
                return new XmlReaderSettings {
                    CheckCharacters = false,
                    ConformanceLevel = ConformanceLevel.Fragment,
                    IgnoreProcessingInstructions = true,
                    DtdProcessing = DtdProcessing.Prohibit,
                };
            }
        }

        /// <summary>
        /// Fragment conformance and no XML declaration let output hold several top-level elements
        /// and be appended after existing text. NewLineHandling.None writes line breaks in values
        /// unchanged. The Encoding setting applies only when the writer targets a Stream; a writer
        /// over a TextWriter or StringBuilder takes its encoding from that target.
        /// </summary>
        private static XmlWriterSettings DefaultWriterSettings
        {
            get {
                return new XmlWriterSettings {
                    CheckCharacters = false,
                    ConformanceLevel = ConformanceLevel.Fragment,
                    Encoding = VellalorEncoding.Default,
                    NewLineHandling = NewLineHandling.None,
                    OmitXmlDeclaration = true,
                };
            }
        }

        /// <summary>
        /// Builds a List of a type known only at run time, so DeserializeEnumerableContentImpl can
        /// return a typed list (for itemType Order, a List&lt;Order&gt;) while adding items through
        /// the non-generic IList.
        /// </summary>
        private static IList CreateGenericList([NotNull] Type itemType)
        {
            var listType = typeof(List<>).MakeGenericType(itemType);
            return (IList)listType.CreateInstance();
        }

        /// <summary>
        /// The returned reader starts before the first node, so callers must call Read once before
        /// they inspect NodeType or Name.
        /// </summary>
        internal static XmlReader CreateXmlReader([NotNull] TextReader input)
        {
            if (input == null)
                throw new ArgumentNullException("input");

            return XmlReader.Create(input, DefaultReaderSettings);
        }

        internal static XmlReader CreateXmlReader([NotNull] Stream input)
        {
            if (input == null)
                throw new ArgumentNullException("input");

            return XmlReader.Create(input, DefaultReaderSettings);
        }

        /// <summary>
        /// When suppressEmpty is true, the base writer is wrapped in a NonEmptyElementXmlWriter
        /// with suppression switched on. The caller then owns only the returned writer and must
        /// dispose it.
        /// </summary>
        internal static XmlWriter CreateXmlWriter(Boolean suppressEmpty, [NotNull] TextWriter output)
        {
            if (output == null)
                throw new ArgumentNullException("output");

            var result = XmlWriter.Create(output, DefaultWriterSettings);
            try {

                // If building the wrapper throws, the base writer is disposed before the exception
                // is rethrown, so it is not left open.
                if (suppressEmpty)
                    result = new NonEmptyElementXmlWriter(result, true);

            } catch {
                result.Dispose();
                throw;
            }
            return result;
        }

        /// <summary>
        /// XmlWriter.Create over a StringBuilder appends, so the XML follows any text the builder
        /// already holds.
        /// </summary>
        internal static XmlWriter CreateXmlWriter(Boolean suppressEmpty, [NotNull] StringBuilder output)
        {
            if (output == null)
                throw new ArgumentNullException("output");

            var result = XmlWriter.Create(output, DefaultWriterSettings);
            try {

                if (suppressEmpty)
                    result = new NonEmptyElementXmlWriter(result, true);

            } catch {
                result.Dispose();
                throw;
            }
            return result;
        }

        /// <summary>
        /// Because the target is a raw Stream, the bytes use the Encoding from
        /// DefaultWriterSettings.
        /// </summary>
        internal static XmlWriter CreateXmlWriter(Boolean suppressEmpty, [NotNull] Stream output)
        {
            if (output == null)
                throw new ArgumentNullException("output");

            var result = XmlWriter.Create(output, DefaultWriterSettings);

            if (suppressEmpty)
                result = new NonEmptyElementXmlWriter(result, true);

            return result;
        }

        #region Deserialize

        /// <summary>
        /// No Read is issued here, so the reader must already be on the element to read. Exception
        /// types go to the exception reader, which ignores objectType and picks the class from the
        /// element name. Every other supported type is created through DeserializeImpl. A type that
        /// is neither IXmlConvertible nor Exception is rejected by Supports.
        /// </summary>
        public static Object Deserialize([NotNull] Type objectType, [NotNull] XmlReader input, [CanBeNull] params Type[] knownTypes)
        {
            if (objectType == null)
                throw new ArgumentNullException("objectType");

            if (input == null)
                throw new ArgumentNullException("input");

            if (!Supports(objectType))
                throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "Type '{0}' is not XML serializable", objectType.Name), "objectType");

            return !typeof(Exception).IsAssignableFrom(objectType)
                ? (Object)DeserializeImpl(objectType, input, knownTypes)
                : DeserializeExceptionImpl(input);
        }

        /// <summary>
        /// Empty input (Peek returns -1) and input that yields no node both return null rather than
        /// throwing. Otherwise the first Read moves the new reader onto the first node, which is
        /// read as in the XmlReader overload. Disposing the XmlReader leaves the TextReader open,
        /// because the settings keep CloseInput at its default of false.
        /// </summary>
        public static Object Deserialize([NotNull] Type objectType, [NotNull] TextReader input, [CanBeNull] params Type[] knownTypes)
        {
            if (objectType == null)
                throw new ArgumentNullException("objectType");

            if (input == null)
                throw new ArgumentNullException("input");

            if (!Supports(objectType))
                throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "Type '{0}' is not XML serializable", objectType.Name), "objectType");

            Object result = null;
            if (input.Peek() != -1) {
                using (var reader = CreateXmlReader(input))
                    if (reader.Read())
                        result = !typeof(Exception).IsAssignableFrom(objectType)
                            ? DeserializeImpl(objectType, reader, knownTypes)
                            : DeserializeExceptionImpl(reader);
            }
            return result;
        }

        /// <summary>
        /// An empty builder returns null at once, before objectType is checked. A nonempty builder
        /// is read through the TextReader overload.
        /// </summary>
        public static Object Deserialize([NotNull] Type objectType, [NotNull] StringBuilder input, [CanBeNull] params Type[] knownTypes)
        {
            if (input == null)
                throw new ArgumentNullException("input");

            Object result = null;
            if (input.Length > 0)
                using (var reader = input.AsTextReader())
                    result = Deserialize(objectType, reader, knownTypes);
            return result;
        }

        /// <summary>
        /// A seekable stream at or past its end gives null. A stream that cannot seek is always
        /// handed to the reader, and if no node comes out the result is also null.
        /// </summary>
        public static Object Deserialize([NotNull] Type objectType, [NotNull] Stream input, [CanBeNull] params Type[] knownTypes)
        {
            if (objectType == null)
                throw new ArgumentNullException("objectType");

            if (input == null)
                throw new ArgumentNullException("input");

            Object result = null;
            if (!input.CanSeek || (input.Position < input.Length)) {
                using (var reader = CreateXmlReader(input))
                    if (reader.Read())
                        result = !typeof(Exception).IsAssignableFrom(objectType)
                            ? DeserializeImpl(objectType, reader, knownTypes)
                            : DeserializeExceptionImpl(reader);
            }
            return result;
        }

        /// <summary>
        /// Fills an existing instance instead of creating one, so no type lookup by element name
        /// happens and knownTypes is not used on this path.
        /// </summary>
        public static void Deserialize([NotNull] IXmlConvertible value, [NotNull] XmlReader input, [CanBeNull] params Type[] knownTypes)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            if (input == null)
                throw new ArgumentNullException("input");

            DeserializeImpl(value, input, knownTypes);
        }

        /// <summary>
        /// Unlike the Type-based overloads, nonempty input that yields no node throws XmlException
        /// instead of returning null. Empty input leaves value untouched.
        /// </summary>
        public static void Deserialize([NotNull] IXmlConvertible value, [NotNull] TextReader input, [CanBeNull] params Type[] knownTypes)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            if (input == null)
                throw new ArgumentNullException("input");

            if (input.Peek() != -1) {

                using (var reader = CreateXmlReader(input)) {
                    if (!reader.Read())
                        throw new XmlException("Invalid xml");

                    DeserializeImpl(value, reader, knownTypes);
                }
            }
        }

        /// <summary>
        /// An empty builder leaves value untouched; otherwise the TextReader overload applies.
        /// </summary>
        public static void Deserialize([NotNull] IXmlConvertible value, [NotNull] StringBuilder input, [CanBeNull] params Type[] knownTypes)
        {
            if (input == null)
                throw new ArgumentNullException("input");

            if (input.Length > 0)
                using (var reader = input.AsTextReader())
                    Deserialize(value, reader, knownTypes);
        }

        /// <summary>
        /// A seekable stream at its end is skipped and value stays as it was; a stream that yields
        /// no node throws XmlException.
        /// </summary>
        public static void Deserialize([NotNull] IXmlConvertible value, [NotNull] Stream input, [CanBeNull] params Type[] knownTypes)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            if (input == null)
                throw new ArgumentNullException("input");

            if (!input.CanSeek || (input.Position < input.Length)) {

                using (var reader = CreateXmlReader(input)) {
                    if (!reader.Read())
                        throw new XmlException("Invalid xml");

                    DeserializeImpl(value, reader, knownTypes);
                }
            }
        }

        #endregion

        #region DeserializeEnumerable

        /// <summary>
        /// Expects the reader on the wrapper element whose children are the items, the layout
        /// SerializeCollection writes when given a root name. On return the reader has moved past
        /// that wrapper.
        /// </summary>
        public static IEnumerable DeserializeEnumerable([NotNull] Type itemType, [NotNull] XmlReader input, [CanBeNull] params Type[] knownTypes)
        {
            if (itemType == null)
                throw new ArgumentNullException("itemType");

            if (input == null)
                throw new ArgumentNullException("input");

            if (!Supports(itemType))
                throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "Type '{0}' is not XML serializable", itemType.Name), "itemType");

            return DeserializeEnumerableImpl(itemType, input, knownTypes);
        }

        /// <summary>
        /// Empty input gives an empty array of itemType, not null. The returned list is complete
        /// before the using block disposes the reader, because the content reader adds every item
        /// before it returns.
        /// </summary>
        public static IEnumerable DeserializeEnumerable([NotNull] Type itemType, [NotNull] TextReader input, [CanBeNull] params Type[] knownTypes)
        {
            if (itemType == null)
                throw new ArgumentNullException("itemType");

            if (input == null)
                throw new ArgumentNullException("input");

            if (!Supports(itemType))
                throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "Type '{0}' is not XML serializable", itemType.Name), "itemType");

            if (input.Peek() == -1)
                return Array.CreateInstance(itemType, 0);

            using (var reader = CreateXmlReader(input)) {
                if (!reader.Read())
                    throw new XmlException("Invalid collection");

                return DeserializeEnumerableImpl(itemType, reader, knownTypes);
            }
        }

        /// <summary>
        /// There is no early exit for an empty builder here; it reaches the Peek check in the
        /// TextReader overload and yields an empty array.
        /// </summary>
        public static IEnumerable DeserializeEnumerable([NotNull] Type itemType, [NotNull] StringBuilder input, [CanBeNull] params Type[] knownTypes)
        {
            if (input == null)
                throw new ArgumentNullException("input");

            using (var reader = input.AsTextReader())
                return DeserializeEnumerable(itemType, reader, knownTypes);
        }

        /// <summary>
        /// A seekable stream at its end gives an empty array. A stream that then yields no node
        /// throws XmlException instead.
        /// </summary>
        public static IEnumerable DeserializeEnumerable([NotNull] Type itemType, [NotNull] Stream input, [CanBeNull] params Type[] knownTypes)
        {
            if (itemType == null)
                throw new ArgumentNullException("itemType");

            if (input == null)
                throw new ArgumentNullException("input");

            if (!Supports(itemType))
                throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "Type '{0}' is not XML serializable", itemType.Name), "itemType");

            if (input.CanSeek && input.Position >= input.Length)
                return Array.CreateInstance(itemType, 0);

            using (var reader = CreateXmlReader(input)) {
                if (!reader.Read())
                    throw new XmlException("Invalid collection");

                return DeserializeEnumerableImpl(itemType, reader, knownTypes);
            }
        }

        #endregion

        #region DeserializeEnumerableContent

        /// <summary>
        /// Reads items that sit side by side with no wrapper, the layout SerializeEnumerableItems
        /// writes. The reader must be on the first item's element, and reading stops at the first
        /// node that is not an element.
        /// </summary>
        public static IEnumerable DeserializeEnumerableContent([NotNull] Type itemType, [NotNull] XmlReader input, [CanBeNull] params Type[] knownTypes)
        {
            if (itemType == null)
                throw new ArgumentNullException("itemType");

            if (input == null)
                throw new ArgumentNullException("input");

            if (!Supports(itemType))
                throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "Type '{0}' is not XML serializable", itemType.Name), "itemType");

            if (input.NodeType != XmlNodeType.Element)
                throw new InvalidOperationException(
                    String.Format(CultureInfo.InvariantCulture, "Invalid node type '{0}'", input.NodeType));

            return DeserializeEnumerableContentImpl(itemType, input, knownTypes);
        }

        /// <summary>
        /// The first node must be an element, so leading whitespace or text before the first item
        /// raises InvalidOperationException.
        /// </summary>
        public static IEnumerable DeserializeEnumerableContent([NotNull] Type itemType, [NotNull] TextReader input, [CanBeNull] params Type[] knownTypes)
        {
            if (itemType == null)
                throw new ArgumentNullException("itemType");

            if (input == null)
                throw new ArgumentNullException("input");

            if (!Supports(itemType))
                throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "Type '{0}' is not XML serializable", itemType.Name), "itemType");

            if (input.Peek() == -1)
                return Array.CreateInstance(itemType, 0);

            using (var reader = CreateXmlReader(input)) {
                if (!reader.Read())
                    throw new XmlException("Invalid collection");

                if (reader.NodeType != XmlNodeType.Element)
                    throw new InvalidOperationException(
                        String.Format(CultureInfo.InvariantCulture, "Invalid node type '{0}'", reader.NodeType));

                return DeserializeEnumerableContentImpl(itemType, reader, knownTypes);
            }
        }

        /// <summary>
        /// An empty builder reaches the Peek check in the TextReader overload and yields an empty
        /// array.
        /// </summary>
        public static IEnumerable DeserializeEnumerableContent([NotNull] Type itemType, [NotNull] StringBuilder input, [CanBeNull] params Type[] knownTypes)
        {
            if (itemType == null)
                throw new ArgumentNullException("itemType");

            if (input == null)
                throw new ArgumentNullException("input");

            using (var reader = input.AsTextReader())
                return DeserializeEnumerableContent(itemType, reader, knownTypes);
        }

        /// <summary>
        /// A seekable stream at its end yields an empty array. Otherwise the same first-node rules
        /// as the TextReader overload apply.
        /// </summary>
        public static IEnumerable DeserializeEnumerableContent([NotNull] Type itemType, [NotNull] Stream input, [CanBeNull] params Type[] knownTypes)
        {
            if (itemType == null)
                throw new ArgumentNullException("itemType");

            if (input == null)
                throw new ArgumentNullException("input");

            if (!Supports(itemType))
                throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "Type '{0}' is not XML serializable", itemType.Name), "itemType");

            if (input.CanSeek && input.Position >= input.Length)
                return Array.CreateInstance(itemType, 0);

            using (var reader = CreateXmlReader(input)) {
                if (!reader.Read())
                    throw new XmlException("Invalid collection");

                if (reader.NodeType != XmlNodeType.Element)
                    throw new InvalidOperationException(
                        String.Format(CultureInfo.InvariantCulture, "Invalid node type '{0}'", reader.NodeType));

                return DeserializeEnumerableContentImpl(itemType, reader, knownTypes);
            }
        }

        /// <summary>
        /// Each DeserializeImpl call must leave the reader after the element it consumed, usually
        /// on the next sibling or the parent's end tag. The loop depends on that to advance and
        /// would not end if ReadXml left the reader where it was. Whitespace is kept, so a
        /// whitespace node between items also ends the loop. Example: on &lt;A/&gt;&lt;B/&gt;
        /// followed by an end tag, two items are added and the reader stops on that end tag.
        /// </summary>
        private static IEnumerable DeserializeEnumerableContentImpl([NotNull] Type itemType, [NotNull] XmlReader input, [CanBeNull] params Type[] knownTypes)
        {
            var result = CreateGenericList(itemType);
            while (input.NodeType == XmlNodeType.Element)
                result.Add(DeserializeImpl(itemType, input, knownTypes));
            return result;
        }

        /// <summary>
        /// Reads one wrapper element. &lt;Items/&gt; and &lt;Items&gt;&lt;/Items&gt; both give an
        /// empty array. For &lt;Items&gt;&lt;A/&gt;&lt;B/&gt;&lt;/Items&gt; it moves to A, collects
        /// A and B through the content reader and stops on &lt;/Items&gt;. A first child that is
        /// not an element, such as text, throws InvalidOperationException. Callers should rely only
        /// on IEnumerable, since empty results are arrays and the rest are lists.
        /// </summary>
        private static IEnumerable DeserializeEnumerableImpl([NotNull] Type itemType, [NotNull] XmlReader input, [CanBeNull] params Type[] knownTypes)
        {
            IEnumerable result;
            if (input.IsEmptyElement)
                result = Array.CreateInstance(itemType, 0);
            else {
                if (!input.Read())
                    throw new XmlException("Invalid collection");

                if (input.NodeType == XmlNodeType.EndElement)
                    result = Array.CreateInstance(itemType, 0);
                else {
                    if (input.NodeType != XmlNodeType.Element)
                        throw new InvalidOperationException(
                            String.Format(CultureInfo.InvariantCulture, "Invalid node type '{0}'", input.NodeType));
                    result = DeserializeEnumerableContentImpl(itemType, input, knownTypes);
                }
            }
            // Steps past the empty wrapper or its end tag, so the caller continues with the node
            // after the whole collection.
            input.Read();
            return result;
        }

        #endregion

        #region DeserializeException

        /// <summary>
        /// The reader must be on the root exception element; no Read is issued first.
        /// </summary>
        public static Exception DeserializeException([NotNull] XmlReader input)
        {
            if (input == null)
                throw new ArgumentNullException("input");

            return DeserializeExceptionImpl(input);
        }

        /// <summary>
        /// The root element name chooses the exception class. Any name other than the three that
        /// SerializeImpl writes throws the exception built by CreateUnexpectedElementException.
        /// </summary>
        private static Exception DeserializeExceptionImpl([NotNull] XmlReader input)
        {
            switch (input.Name) {
                case EXCEPTION:
                    return DeserializeInnerException(input, ErrorType.Normal);

                case VERSION_EXCEPTION:
                    return DeserializeInnerException(input, ErrorType.Version);

                case VALIDATION_EXCEPTION:
                    return DeserializeInnerException(input, ErrorType.Validation);

                default:
                    throw input.CreateUnexpectedElementException();
            }
        }

        /// <summary>
        /// Gets the concrete class from objectType, the current element name and knownTypes through
        /// Serialization.GetType. It creates the class through Serialization.CreateObject and then
        /// lets the new instance read itself.
        /// </summary>
        private static IXmlConvertible DeserializeImpl([NotNull] Type objectType, [NotNull] XmlReader input, [CanBeNull] params Type[] knownTypes)
        {
            var result = Serialization.CreateObject(Serialization.GetType(objectType, input.Name, knownTypes));
            DeserializeImpl(result, input, knownTypes);
            return result;
        }

        /// <summary>
        /// All element content, including how far the reader moves, is left to the object's
        /// ReadXml.
        /// </summary>
        private static void DeserializeImpl([NotNull] IXmlConvertible value, [NotNull] XmlReader input, [CanBeNull] params Type[] knownTypes)
        {
            value.ReadXml(input);
        }

        /// <summary>
        /// Starts with the reader on an exception element, or on an InnerException element when
        /// called recursively. Returns null when that element is empty or its first child is not an
        /// element.
        /// </summary>
        private static Exception DeserializeInnerException([NotNull] XmlReader reader, ErrorType errorType)
        {
            Exception result = null;
            if (reader.Read() && (reader.NodeType == XmlNodeType.Element)) {
                String exceptionType = null;
                String message = null;
                String stackTrace = null;
                Exception innerException = null;

                // Known children are read with ReadElementContentAsString, which moves past them,
                // and unknown ones are skipped. The method leaves the reader on the end tag of the
                // element it read, not past it. After an InnerException child the outer loop
                // therefore sees that end tag and stops. SerializeException writes InnerException
                // last, so every earlier child is still read.
                while (reader.NodeType == XmlNodeType.Element) {
                    switch (reader.Name) {
                        case EXCEPTION_TYPE:
                            exceptionType = reader.ReadElementContentAsString();
                            break;

                        case INNER_EXCEPTION:
                            // Nested exceptions are always rebuilt as plain SerializedException,
                            // whatever root kind their outer exception had.
                            innerException = DeserializeInnerException(reader, ErrorType.Normal);
                            break;

                        case MESSAGE:
                            message = reader.ReadElementContentAsString();
                            break;

                        case STACK_TRACE:
                            stackTrace = reader.ReadElementContentAsString();
                            break;

                        default:
                            reader.Skip();
                            break;
                    }
                }

                // Normal and Validation need ExceptionType, and their constructors throw when that
                // child was missing or empty. Version keeps only the message and inner exception
                // and drops the type name and stack trace.
                switch (errorType) {
                    case ErrorType.Normal:
                        result = new SerializedException(exceptionType, message, stackTrace, innerException);
                        break;

                    case ErrorType.Version:
                        result = new VersionException(message, innerException);
                        break;

                    case ErrorType.Validation:
                        result = new SerializedValidationException(exceptionType, message, stackTrace, innerException);
                        break;

                    default:
                        throw new ArgumentOutOfRangeException("errorType");
                }
            }
            return result;
        }

        #endregion

        #region GetCollectionDefaultRootName

        /// <summary>
        /// Appends Items to the friendly name of T. If FriendlyName gives Order, the root element
        /// is OrderItems.
        /// </summary>
        private static String GetCollectionDefaultRootName<T>()
        {
            return String.Format(CultureInfo.InvariantCulture, "{0}Items", typeof(T).FriendlyName());
        }

        #endregion

        #region IsException

        /// <summary>
        /// Looks at the start of the stream without consuming it. The position is saved, the text
        /// is inspected, and the stream is moved back to that position whatever the reader
        /// buffered. That is why a stream that cannot seek is refused. Empty input counts as no
        /// exception.
        /// </summary>
        public static Boolean IsException([NotNull] Stream value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            if (!value.CanSeek)
                throw new ArgumentException("Stream cannot seek", "value");

            var result = false;
            var original = value.Position;
            using (var reader = new SafeStreamReader(value, VellalorEncoding.Default, true))
                result = (reader.Peek() != -1) && IsException(reader);
            value.Seek(original, SeekOrigin.Begin);
            return result;
        }

        /// <summary>
        /// An empty builder counts as no exception.
        /// </summary>
        public static Boolean IsException([NotNull] StringBuilder value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            if (value.Length > 0)
                using (var reader = value.AsTextReader())
                    return IsException(reader);

            return false;
        }

        /// <summary>
        /// Checks the text without parsing XML. The first character must be '&lt;', and the string
        /// ReadTo('&gt;') returns must equal one of the three root names exactly. Input that starts
        /// with whitespace or an XML declaration therefore gives false, as does any other root
        /// element.
        /// </summary>
        private static Boolean IsException([NotNull] TextReader value)
        {
            var result = false;
            if (value.Read() == '<') {
                switch (value.ReadTo('>')) {
                    case EXCEPTION:
                    case VERSION_EXCEPTION:
                    case VALIDATION_EXCEPTION:
                        result = true;
                        break;
                }
            }
            return result;
        }

        #endregion

        #region Serialize

        /// <summary>
        /// A null itemName throws, but an empty one is accepted and makes SerializeImpl write the
        /// object's content with no enclosing element. Output is written directly, with no
        /// suppression wrapper.
        /// </summary>
        public static void Serialize([NotNull] String itemName, [NotNull] IXmlConvertible value, [NotNull] XmlWriter output)
        {
            if (itemName == null)
                throw new ArgumentNullException("itemName");

            if (value == null)
                throw new ArgumentNullException("value");

            if (output == null)
                throw new ArgumentNullException("output");

            SerializeImpl(itemName, value, output);
        }

        /// <summary>
        /// This overload and the other flagless Serialize overloads pass DEFAULT_SUPPRESS_EMPTY.
        /// </summary>
        public static void Serialize([NotNull] String itemName, [NotNull] IXmlConvertible value, [NotNull] TextWriter output)
        {
            Serialize(itemName, value, DEFAULT_SUPPRESS_EMPTY, output);
        }

        public static void Serialize([NotNull] String itemName, [NotNull] IXmlConvertible value, [NotNull] StringBuilder output)
        {
            Serialize(itemName, value, DEFAULT_SUPPRESS_EMPTY, output);
        }

        public static void Serialize([NotNull] String itemName, [NotNull] IXmlConvertible value, [NotNull] Stream output)
        {
            Serialize(itemName, value, DEFAULT_SUPPRESS_EMPTY, output);
        }

        /// <summary>
        /// If output is already a NonEmptyElementXmlWriter, its SuppressEmpty flag is set for this
        /// call and then put back, so the caller's setting is kept. Any other writer is wrapped
        /// only when suppression is wanted, and that wrapper is disposed when the call ends.
        /// </summary>
        public static void Serialize([NotNull] String itemName, [NotNull] IXmlConvertible value, Boolean suppressEmpty, [NotNull] XmlWriter output)
        {
            if (itemName == null)
                throw new ArgumentNullException("itemName");

            if (value == null)
                throw new ArgumentNullException("value");

            if (output == null)
                throw new ArgumentNullException("output");

            var writer = output as NonEmptyElementXmlWriter;
            if (writer != null) {
                var oldSuppressEmpty = writer.SuppressEmpty;
                writer.SuppressEmpty = suppressEmpty;
                SerializeImpl(itemName, value, writer);
                writer.SuppressEmpty = oldSuppressEmpty;
            } else {
                if (suppressEmpty) {
                    using (writer = new NonEmptyElementXmlWriter(output)) {
                        writer.SuppressEmpty = true;
                        SerializeImpl(itemName, value, writer);
                    }
                } else
                    SerializeImpl(itemName, value, output);
            }
        }

        /// <summary>
        /// Creates and disposes its own XmlWriter, so the XML has been flushed into output when the
        /// call returns. output stays open because the settings keep CloseOutput at its default of
        /// false.
        /// </summary>
        public static void Serialize([NotNull] String itemName, [NotNull] IXmlConvertible value, Boolean suppressEmpty, [NotNull] TextWriter output)
        {
            if (itemName == null)
                throw new ArgumentNullException("itemName");

            if (value == null)
                throw new ArgumentNullException("value");

            if (output == null)
                throw new ArgumentNullException("output");

            using (var writer = CreateXmlWriter(suppressEmpty, output))
                SerializeImpl(itemName, value, writer);
        }

        public static void Serialize([NotNull] String itemName, [NotNull] IXmlConvertible value, Boolean suppressEmpty, [NotNull] StringBuilder output)
        {
            if (itemName == null)
                throw new ArgumentNullException("itemName");

            if (value == null)
                throw new ArgumentNullException("value");

            if (output == null)
                throw new ArgumentNullException("output");

            using (var writer = CreateXmlWriter(suppressEmpty, output))
                SerializeImpl(itemName, value, writer);
        }

        /// <summary>
        /// The writer from CreateXmlWriter already carries the suppression choice, so the flagless
        /// XmlWriter overload is enough here.
        /// </summary>
        public static void Serialize([NotNull] String itemName, [NotNull] IXmlConvertible value, Boolean suppressEmpty, [NotNull] Stream output)
        {
            if (itemName == null)
                throw new ArgumentNullException("itemName");

            if (value == null)
                throw new ArgumentNullException("value");

            if (output == null)
                throw new ArgumentNullException("output");

            using (var writer = CreateXmlWriter(suppressEmpty, output))
                Serialize(itemName, value, writer);
        }

        /// <summary>
        /// The enclosing element is named by Serialization.GetTypeName(value). When the object is
        /// read back, the element name goes to Serialization.GetType to choose the class.
        /// </summary>
        public static void Serialize([NotNull] IXmlConvertible value, [NotNull] XmlWriter output)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            Serialize(Serialization.GetTypeName(value), value, output);
        }

        public static void Serialize([NotNull] IXmlConvertible value, [NotNull] TextWriter output)
        {
            Serialize(value, DEFAULT_SUPPRESS_EMPTY, output);
        }

        public static void Serialize([NotNull] IXmlConvertible value, [NotNull] StringBuilder output)
        {
            Serialize(value, DEFAULT_SUPPRESS_EMPTY, output);
        }

        public static void Serialize([NotNull] IXmlConvertible value, [NotNull] Stream output)
        {
            Serialize(value, DEFAULT_SUPPRESS_EMPTY, output);
        }

        public static void Serialize([NotNull] IXmlConvertible value, Boolean suppressEmpty, [NotNull] XmlWriter output)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            Serialize(Serialization.GetTypeName(value), value, suppressEmpty, output);
        }

        public static void Serialize([NotNull] IXmlConvertible value, Boolean suppressEmpty, [NotNull] TextWriter output)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            Serialize(Serialization.GetTypeName(value), value, suppressEmpty, output);
        }

        public static void Serialize([NotNull] IXmlConvertible value, Boolean suppressEmpty, [NotNull] StringBuilder output)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            Serialize(Serialization.GetTypeName(value), value, suppressEmpty, output);
        }

        public static void Serialize([NotNull] IXmlConvertible value, Boolean suppressEmpty, [NotNull] Stream output)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            Serialize(Serialization.GetTypeName(value), value, suppressEmpty, output);
        }

        // Exception

        public static void Serialize([NotNull] Exception value, [NotNull] XmlWriter output)
        {
            // Exceptions take no element name; SerializeImpl chooses the root from the exception's
            // class.
            if (value == null)
                throw new ArgumentNullException("value");

            if (output == null)
                throw new ArgumentNullException("output");

            SerializeImpl(value, output);
        }

        public static void Serialize([NotNull] Exception value, [NotNull] TextWriter output)
        {
            Serialize(value, DEFAULT_SUPPRESS_EMPTY, output);
        }

        public static void Serialize([NotNull] Exception value, [NotNull] StringBuilder output)
        {
            Serialize(value, DEFAULT_SUPPRESS_EMPTY, output);
        }

        public static void Serialize([NotNull] Exception value, [NotNull] Stream output)
        {
            Serialize(value, DEFAULT_SUPPRESS_EMPTY, output);
        }

        /// <summary>
        /// Handles suppression the same way as the IXmlConvertible overload. An existing
        /// NonEmptyElementXmlWriter has its flag swapped and restored, and any other writer is
        /// wrapped only when suppression is requested.
        /// </summary>
        public static void Serialize([NotNull] Exception value, Boolean suppressEmpty, [NotNull] XmlWriter output)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            if (output == null)
                throw new ArgumentNullException("output");

            var writer = output as NonEmptyElementXmlWriter;
            if (writer != null) {
                var oldSuppressEmpty = writer.SuppressEmpty;
                writer.SuppressEmpty = suppressEmpty;
                SerializeImpl(value, writer);
                writer.SuppressEmpty = oldSuppressEmpty;
            } else {
                if (suppressEmpty) {
                    using (writer = new NonEmptyElementXmlWriter(output)) {
                        writer.SuppressEmpty = true;
                        SerializeImpl(value, writer);
                    }
                } else
                    SerializeImpl(value, output);
            }
        }

        public static void Serialize([NotNull] Exception value, Boolean suppressEmpty, [NotNull] TextWriter output)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            if (output == null)
                throw new ArgumentNullException("output");

            using (var writer = CreateXmlWriter(suppressEmpty, output))
                SerializeImpl(value, writer);
        }

        public static void Serialize([NotNull] Exception value, Boolean suppressEmpty, [NotNull] StringBuilder output)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            if (output == null)
                throw new ArgumentNullException("output");

            using (var writer = CreateXmlWriter(suppressEmpty, output))
                SerializeImpl(value, writer);
        }

        public static void Serialize([NotNull] Exception value, Boolean suppressEmpty, [NotNull] Stream output)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            if (output == null)
                throw new ArgumentNullException("output");

            using (var writer = CreateXmlWriter(suppressEmpty, output))
                SerializeImpl(value, writer);
        }

        #endregion

        #region SerializeCollection

        /// <summary>
        /// rootName may be null or empty, and then the items are written side by side with no
        /// wrapper.
        /// </summary>
        public static void SerializeCollection<T>([CanBeNull] String rootName, [NotNull] IEnumerable<T> collection, [NotNull] XmlWriter output)
            where T : IXmlConvertible
        {
            if (collection == null)
                throw new ArgumentNullException("collection");

            if (output == null)
                throw new ArgumentNullException("output");

            SerializeCollectionImpl(rootName, collection, output);
        }

        public static void SerializeCollection<T>([CanBeNull] String rootName, [NotNull] IEnumerable<T> collection, [NotNull] TextWriter output)
            where T : IXmlConvertible
        {
            SerializeCollection(rootName, collection, DEFAULT_SUPPRESS_EMPTY, output);
        }

        public static void SerializeCollection<T>([CanBeNull] String rootName, [NotNull] IEnumerable<T> collection, [NotNull] StringBuilder output)
            where T : IXmlConvertible
        {
            SerializeCollection(rootName, collection, DEFAULT_SUPPRESS_EMPTY, output);
        }

        public static void SerializeCollection<T>([CanBeNull] String rootName, [NotNull] IEnumerable<T> collection, [NotNull] Stream output)
            where T : IXmlConvertible
        {
            SerializeCollection(rootName, collection, DEFAULT_SUPPRESS_EMPTY, output);
        }

        /// <summary>
        /// Handles suppression like the single-object overload. An empty collection writes nothing,
        /// not even the root element.
        /// </summary>
        public static void SerializeCollection<T>([CanBeNull] String rootName, [NotNull] IEnumerable<T> collection, Boolean suppressEmpty, [NotNull] XmlWriter output)
            where T : IXmlConvertible
        {
            if (collection == null)
                throw new ArgumentNullException("collection");

            if (output == null)
                throw new ArgumentNullException("output");

            var writer = output as NonEmptyElementXmlWriter;
            if (writer != null) {
                var oldSuppressEmpty = writer.SuppressEmpty;
                writer.SuppressEmpty = suppressEmpty;
                SerializeCollectionImpl(rootName, collection, output);
                writer.SuppressEmpty = oldSuppressEmpty;
            } else if (suppressEmpty) {
                using (writer = new NonEmptyElementXmlWriter(output)) {
                    writer.SuppressEmpty = true;
                    SerializeCollectionImpl(rootName, collection, writer);
                }
            } else
                SerializeCollectionImpl(rootName, collection, output);
        }

        /// <summary>
        /// A writer is created only when TryGetAny returns true, and the sequence it hands back
        /// through references is the one written. Otherwise output is left untouched.
        /// </summary>
        public static void SerializeCollection<T>([CanBeNull] String rootName, [NotNull] IEnumerable<T> collection, Boolean suppressEmpty, [NotNull] TextWriter output)
            where T : IXmlConvertible
        {
            if (collection == null)
                throw new ArgumentNullException("collection");

            if (output == null)
                throw new ArgumentNullException("output");

            IEnumerable<T> references;
            if (collection.TryGetAny(out references)) {
                using (var writer = CreateXmlWriter(suppressEmpty, output))
                    SerializeCollectionImpl(rootName, references, writer);
            }
        }

        public static void SerializeCollection<T>([CanBeNull] String rootName, [NotNull] IEnumerable<T> collection, Boolean suppressEmpty, [NotNull] StringBuilder output)
            where T : IXmlConvertible
        {
            if (collection == null)
                throw new ArgumentNullException("collection");

            if (output == null)
                throw new ArgumentNullException("output");

            IEnumerable<T> references;
            if (collection.TryGetAny(out references)) {
                using (var writer = CreateXmlWriter(suppressEmpty, output))
                    SerializeCollectionImpl(rootName, references, writer);
            }
        }

        public static void SerializeCollection<T>([CanBeNull] String rootName, [NotNull] IEnumerable<T> collection, Boolean suppressEmpty, [NotNull] Stream output)
            where T : IXmlConvertible
        {
            if (collection == null)
                throw new ArgumentNullException("collection");

            if (output == null)
                throw new ArgumentNullException("output");

            IEnumerable<T> references;
            if (collection.TryGetAny(out references)) {
                using (var writer = CreateXmlWriter(suppressEmpty, output))
                    SerializeCollectionImpl(rootName, references, writer);
            }
        }

        /// <summary>
        /// The root name defaults to GetCollectionDefaultRootName&lt;T&gt;(), for example
        /// OrderItems.
        /// </summary>
        public static void SerializeCollection<T>([NotNull] IEnumerable<T> collection, Boolean suppressEmpty, [NotNull] XmlWriter output)
            where T : IXmlConvertible
        {
            SerializeCollection(GetCollectionDefaultRootName<T>(), collection, suppressEmpty, output);
        }

        public static void SerializeCollection<T>([NotNull] IEnumerable<T> collection, Boolean suppressEmpty, [NotNull] TextWriter output)
            where T : IXmlConvertible
        {
            SerializeCollection(GetCollectionDefaultRootName<T>(), collection, suppressEmpty, output);
        }

        public static void SerializeCollection<T>([NotNull] IEnumerable<T> collection, Boolean suppressEmpty, [NotNull] StringBuilder output)
            where T : IXmlConvertible
        {
            SerializeCollection(GetCollectionDefaultRootName<T>(), collection, suppressEmpty, output);
        }

        public static void SerializeCollection<T>([NotNull] IEnumerable<T> collection, Boolean suppressEmpty, [NotNull] Stream output)
            where T : IXmlConvertible
        {
            SerializeCollection(GetCollectionDefaultRootName<T>(), collection, suppressEmpty, output);
        }

        /// <summary>
        /// The root element is opened on the first item, so an empty sequence writes nothing
        /// instead of an empty root, and the readers turn empty input into an empty array. The
        /// sequence is enumerated once. Example: with rootName OrderItems and two items, the output
        /// is &lt;OrderItems&gt;, then each item in an element named by Serialization.GetTypeName
        /// for that item, then &lt;/OrderItems&gt;. With a null or empty rootName, the two item
        /// elements stand alone. Items of different classes get different element names.
        /// </summary>
        private static void SerializeCollectionImpl<T>([CanBeNull] String rootName, [NotNull] IEnumerable<T> collection, [NotNull] XmlWriter output)
            where T : IXmlConvertible
        {
            var wait = !String.IsNullOrEmpty(rootName);
            var items = false;
            foreach (var item in collection) {
                if (!items && wait) {
                    output.WriteStartElement(rootName);
                    items = true;
                }
                SerializeImpl(Serialization.GetTypeName(item), item, output);
            }
            if (items)
                output.WriteEndElement();
        }

        #endregion

        #region SerializeEnumerableItems

        /// <summary>
        /// Writes items with no root element, the layout DeserializeEnumerableContent reads back.
        /// </summary>
        public static void SerializeEnumerableItems<T>([NotNull] IEnumerable<T> collection, Boolean suppressEmpty, [NotNull] XmlWriter output)
            where T : IXmlConvertible
        {
            SerializeCollection(null, collection, suppressEmpty, output);
        }

        public static void SerializeEnumerableItems<T>([NotNull] IEnumerable<T> collection, Boolean suppressEmpty, [NotNull] TextWriter output)
            where T : IXmlConvertible
        {
            SerializeCollection(null, collection, suppressEmpty, output);
        }

        public static void SerializeEnumerableItems<T>([NotNull] IEnumerable<T> collection, Boolean suppressEmpty, [NotNull] StringBuilder output)
            where T : IXmlConvertible
        {
            SerializeCollection(null, collection, suppressEmpty, output);
        }

        public static void SerializeEnumerableItems<T>([NotNull] IEnumerable<T> collection, Boolean suppressEmpty, [NotNull] Stream output)
            where T : IXmlConvertible
        {
            SerializeCollection(null, collection, suppressEmpty, output);
        }

        #endregion

        #region SerializeException

        /// <summary>
        /// Writes the child elements of one exception. ExceptionType is always written. For an
        /// exception rebuilt from XML it comes from ISerializedException, so a round trip keeps the
        /// original short class name rather than the private class's name. Message and StackTrace
        /// are left out when null or empty. An inner exception is nested last, which
        /// DeserializeInnerException relies on.
        /// </summary>
        private static void SerializeException([NotNull] Exception value, [NotNull] XmlWriter output)
        {
            output.WriteStartElement(EXCEPTION_TYPE);
            output.WriteValue(value is ISerializedException serialized ? serialized.ExceptionType : value.GetType().Name);
            output.WriteEndElement();

            if (!String.IsNullOrEmpty(value.Message)) {
                output.WriteStartElement(MESSAGE);
                output.WriteValue(value.Message);
                output.WriteEndElement();
            }

            if (!String.IsNullOrEmpty(value.StackTrace)) {
                output.WriteStartElement(STACK_TRACE);
                output.WriteValue(value.StackTrace);
                output.WriteEndElement();
            }

            if (value.InnerException != null) {
                output.WriteStartElement(INNER_EXCEPTION);
                SerializeException(value.InnerException, output);
                output.WriteEndElement();
            }
        }

        /// <summary>
        /// VersionException is tested first, then ValidationException, and anything else gets the
        /// Exception root. A SerializedValidationException read earlier is a ValidationException,
        /// so it is written back under the same root.
        /// </summary>
        private static void SerializeImpl([NotNull] Exception value, [NotNull] XmlWriter output)
        {
            String rootname;
            if (value is VersionException)
                rootname = VERSION_EXCEPTION;
            else if (value is ValidationException)
                rootname = VALIDATION_EXCEPTION;
            else
                rootname = EXCEPTION;

            output.WriteStartElement(rootname);
            SerializeException(value, output);
            output.WriteEndElement();
        }

        /// <summary>
        /// With a null or empty itemName, only the object's own WriteXml output is written.
        /// Otherwise that output is enclosed in an element named itemName.
        /// </summary>
        private static void SerializeImpl([CanBeNull] String itemName, [NotNull] IXmlConvertible value, [NotNull] XmlWriter output)
        {
            var wait = !String.IsNullOrEmpty(itemName);
            if (wait)
                output.WriteStartElement(itemName);

            value.WriteXml(output);

            if (wait)
                output.WriteEndElement();
        }

        #endregion

        #region Supports

        /// <summary>
        /// Only two kinds of type are handled: types that implement IXmlConvertible and types
        /// derived from Exception.
        /// </summary>
        public static Boolean Supports([NotNull] Type type)
        {
            if (type == null)
                throw new ArgumentNullException("type");

            return typeof(IXmlConvertible).IsAssignableFrom(type) || typeof(Exception).IsAssignableFrom(type);
        }

        #endregion

        /// <summary>
        /// Each value matches one exception root element and tells DeserializeInnerException which
        /// class to build.
        /// </summary>
        private enum ErrorType : int { Normal, Version, Validation }

        #region ISerializedException

        /// <summary>
        /// Lets SerializeException report the type name read from XML instead of the private
        /// class's own name.
        /// </summary>
        internal interface ISerializedException
        {
            String ExceptionType { get; }
        }

        #endregion

        #region SerializedException

        /// <summary>
        /// Holds an exception rebuilt from XML. StackTrace is overridden because an exception that
        /// was never thrown has no trace of its own. Here it returns the text that was read, which
        /// may be null.
        /// </summary>
        private class SerializedException : Exception, ISerializedException
        {
            private readonly String _StackTrace;

            public override String StackTrace
            {
                get { return _StackTrace; }
            }

            internal SerializedException(String exceptionType, String message, String stackTrace, Exception innerException)
                : base(message, innerException)
            {
                // A missing ExceptionType child arrives as null, so such XML fails with
                // ArgumentNullException; an empty child gives ArgumentEmptyException.
                if (exceptionType == null)
                    throw new ArgumentNullException("exceptionType");

                if (exceptionType == String.Empty)
                    throw new ArgumentEmptyException("exceptionType");

                _StackTrace = stackTrace;
                ExceptionType = exceptionType;
            }

            public String ExceptionType { get; private set; }
        }

        #endregion

        #region SerializedValidationException

        /// <summary>
        /// Same as SerializedException but derived from ValidationException, so handlers for
        /// ValidationException still catch it and re-serialization uses the ValidationException
        /// root.
        /// </summary>
        private class SerializedValidationException : ValidationException, ISerializedException
        {
            private readonly String _StackTrace;

            public override String StackTrace
            {
                get { return _StackTrace; }
            }

            public SerializedValidationException(String exceptionType, String message, String stackTrace, Exception innerException)
                : base(message, innerException)
            {
                // The same ExceptionType rule applies: a missing child throws
                // ArgumentNullException, an empty one ArgumentEmptyException.
                if (exceptionType == null)
                    throw new ArgumentNullException("exceptionType");

                if (exceptionType == String.Empty)
                    throw new ArgumentEmptyException("exceptionType");

                _StackTrace = stackTrace;
                ExceptionType = exceptionType;
            }

            public String ExceptionType { get; private set; }
        }

        #endregion
    }
}
