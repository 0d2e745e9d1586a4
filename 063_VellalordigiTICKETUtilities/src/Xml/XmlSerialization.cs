/*
 * Converts IXmlConvertible objects, sequences of them, and exceptions to and from XML fragments
 * over XmlReader/XmlWriter, TextReader/TextWriter, StringBuilder and Stream. The public overloads
 * check their arguments, build readers and writers from the shared default settings, and hand off
 * to private Impl methods. Objects read and write their own content through ReadXml and WriteXml.
 * Exceptions are written as a root element holding ExceptionType, Message, StackTrace and a nested
 * InnerException, and are read back as SerializedException, SerializedValidationException or
 * VersionException. The suppressEmpty flag routes output through NonEmptyElementXmlWriter, either
 * by wrapping a new writer or by switching the flag on one the caller passed in and setting it
 * back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Exceptions;
namespace Vellalor.digiTICKET.Utilities.Xml
{
internal static class XmlSerialization
{
    /// <summary>
    /// Element names shared by the exception writer, the exception reader and the raw-text
    /// IsException check. All three must stay in step, or XML written by one side is no longer
    /// recognised by the others.
    /// </summary>
    private const string EXCEPTION = "Exception",
        EXCEPTION_TYPE = "ExceptionType",
        INNER_EXCEPTION = "InnerException",
        MESSAGE = "Message",
        STACK_TRACE = "StackTrace",
        VALIDATION_EXCEPTION = "ValidationException",
        VERSION_EXCEPTION = "VersionException";
    /// <summary>
    /// Used by every overload that takes no suppressEmpty argument, so by default empty elements go
    /// through unchanged.
    /// </summary>
    private const bool DEFAULT_SUPPRESS_EMPTY = false;
    /// <summary>
    /// An expression-bodied getter, so each access builds a new settings object and no caller can
    /// alter the defaults seen by another. Fragment conformance accepts several top-level nodes.
    /// DTDs are rejected with an XmlException, and processing instructions are skipped.
    /// </summary>
    private static XmlReaderSettings DefaultReaderSettings {
        get => new XmlReaderSettings {
            CheckCharacters = false,
            ConformanceLevel = ConformanceLevel.Fragment,
            IgnoreProcessingInstructions = true,
            DtdProcessing = DtdProcessing.Prohibit
        };
    }
    /// <summary>
    /// Built fresh on each access, like the reader settings. The XmlWriter ignores the Encoding
    /// setting when it writes to a TextWriter or StringBuilder, so it only matters for the Stream
    /// overload. No declaration is written, and newlines inside values are left as they are.
    /// </summary>
    private static XmlWriterSettings DefaultWriterSettings {
        get => new XmlWriterSettings {
            CheckCharacters = false,
            ConformanceLevel = ConformanceLevel.Fragment,
            Encoding = digiTICKETEncoding.Default,
            NewLineHandling = NewLineHandling.None,
            OmitXmlDeclaration = true
        };
    }
    /// <summary>
    /// Builds List&lt;itemType&gt; by reflection. The collection readers therefore return a list
    /// typed to the item type, which callers can cast to IEnumerable&lt;T&gt;, instead of a list of
    /// object.
    /// </summary>
    private static IList CreateGenericList([NotNull]Type itemType)
        => (IList)typeof(List<>).MakeGenericType(itemType).CreateInstance();
    /// <summary>
    /// Returns an unadvanced reader that the caller owns and must dispose. Callers here call Read
    /// once before handing it to an Impl method, because the Impl methods expect to sit on an
    /// element.
    /// </summary>
    internal static XmlReader CreateXmlReader([NotNull]TextReader input) {
        if (input == null) throw new ArgumentNullException(nameof(input));
        return XmlReader.Create(input, DefaultReaderSettings);
    }
    internal static XmlReader CreateXmlReader([NotNull]Stream input) {
        if (input == null) throw new ArgumentNullException(nameof(input));
        return XmlReader.Create(input, DefaultReaderSettings);
    }
    /// <summary>
    /// If wrapping in NonEmptyElementXmlWriter throws, the inner writer is disposed before the
    /// exception is rethrown, so it is not left open. On success only the returned writer is held,
    /// and disposing it is the caller's job.
    /// </summary>
    internal static XmlWriter CreateXmlWriter(bool suppressEmpty, [NotNull]TextWriter output) {
        if (output == null) throw new ArgumentNullException(nameof(output));
        XmlWriter writer = XmlWriter.Create(output, XmlSerialization.DefaultWriterSettings);
        try {
            if (suppressEmpty)
                writer = new NonEmptyElementXmlWriter(writer, true);
        } catch {
            writer.Dispose();
            throw;
        }
        return writer;
    }
    internal static XmlWriter CreateXmlWriter(bool suppressEmpty, [NotNull]StringBuilder output) {
        if (output == null) throw new ArgumentNullException(nameof(output));
        XmlWriter writer = XmlWriter.Create(output, XmlSerialization.DefaultWriterSettings);
        try {
            if (suppressEmpty)
                writer = new NonEmptyElementXmlWriter(writer, true);
        } catch {
            writer.Dispose();
            throw;
        }
        return writer;
    }
    /// <summary>
    /// Stream target; here the Encoding from the default writer settings decides the bytes written.
    /// </summary>
    internal static XmlWriter CreateXmlWriter(bool suppressEmpty, [NotNull]Stream output) {
        if (output == null) throw new ArgumentNullException(nameof(output));
        XmlWriter writer = XmlWriter.Create(output, XmlSerialization.DefaultWriterSettings);
        if (suppressEmpty)
            writer = new NonEmptyElementXmlWriter(writer, true);
        return writer;
    }
    /// <summary>
    /// The reader must already be positioned on the element to read. Unlike the other overloads,
    /// this one does not call Read first. Types that are neither IXmlConvertible nor Exception are
    /// rejected before any input is consumed.
    /// </summary>
    public static object Deserialize([NotNull]Type objectType, [NotNull]XmlReader input, [CanBeNull]params Type[] knownTypes) {
        if (objectType == null) throw new ArgumentNullException(nameof(objectType));
        if (input == null) throw new ArgumentNullException(nameof(input));
        if (!Supports(objectType)) {
            string message = string.Format(CultureInfo.InvariantCulture,
                "Type '{0}' is not XML serializable", objectType.Name);
            throw new ArgumentException(message, nameof(objectType));
        }
        return DeserializeObjectImpl(objectType, input, knownTypes);
    }
    public static object Deserialize([NotNull]Type objectType, [NotNull]TextReader input, [CanBeNull]params Type[] knownTypes) {
        if (objectType == null) throw new ArgumentNullException(nameof(objectType));
        if (input == null) throw new ArgumentNullException(nameof(input));
        if (!Supports(objectType)) {
            string message = string.Format(CultureInfo.InvariantCulture,
                "Type '{0}' is not XML serializable", objectType.Name);
            throw new ArgumentException(message, nameof(objectType));
        }
        object obj = null;
        // Peek returning -1 means no characters are left, so the result is null and no XmlReader
        // is built. XmlReader.Create leaves the TextReader open on dispose, so the caller still
        // owns it.
        if (input.Peek() != -1) {
            using (XmlReader reader = XmlSerialization.CreateXmlReader(input)) {
                // When the reader finds no node the result stays null.
                if (reader.Read()) obj = DeserializeObjectImpl(objectType, reader, knownTypes);
            }
        }
        return obj;
    }
    /// <summary>
    /// objectType is not checked here; a null objectType is rejected by the TextReader overload
    /// this delegates to. An empty builder returns null without reaching it.
    /// </summary>
    public static object Deserialize([NotNull]Type objectType, [NotNull]StringBuilder input, [CanBeNull]params Type[] knownTypes) {
        if (input == null) throw new ArgumentNullException(nameof(input));
        object value = null;
        if (input.Length > 0) {
            using (TextReader reader = input.AsTextReader())
                value = Deserialize(objectType, reader, knownTypes);
        }
        return value;
    }
    public static object Deserialize([NotNull]Type objectType, [NotNull]Stream input, [CanBeNull]params Type[] knownTypes) {
        if (objectType == null) throw new ArgumentNullException(nameof(objectType));
        if (input == null) throw new ArgumentNullException(nameof(input));
        object value = null;
        // The end-of-data test needs Position and Length, so it only runs on seekable streams. A
        // non-seekable stream is always handed to a reader, and if that reader finds no node the
        // result is null.
        if (!input.CanSeek || input.Position < input.Length) {
            using (XmlReader reader = XmlSerialization.CreateXmlReader(input)) {
                if (reader.Read()) value = DeserializeObjectImpl(objectType, reader, knownTypes);
            }
        }
        return value;
    }
    /// <summary>
    /// Fills an existing object in place, so no type lookup or Supports check is needed. The reader
    /// must be on the object's element.
    /// </summary>
    public static void Deserialize([NotNull]IXmlConvertible value, [NotNull]XmlReader input, [CanBeNull]params Type[] knownTypes) {
        if (value == null) throw new ArgumentNullException(nameof(value));
        if (input == null) throw new ArgumentNullException(nameof(input));
        DeserializeImpl(value, input, knownTypes);
    }
    public static void Deserialize([NotNull]IXmlConvertible value, [NotNull]TextReader input, [CanBeNull]params Type[] knownTypes) {
        if (value == null) throw new ArgumentNullException(nameof(value));
        if (input == null) throw new ArgumentNullException(nameof(input));
        if (input.Peek() != -1) {
            using (XmlReader reader = XmlSerialization.CreateXmlReader(input)) {
                // Unlike the object-returning overload, text with no readable node is an error
                // here, not a null result. Fully empty input still returns without touching value.
                if (!reader.Read()) throw new XmlException("Invalid xml");
                DeserializeImpl(value, reader, knownTypes);
            }
        }
    }
    public static void Deserialize([NotNull]IXmlConvertible value, [NotNull]StringBuilder input, [CanBeNull]params Type[] knownTypes) {
        if (input == null) throw new ArgumentNullException(nameof(input));
        if (input.Length > 0) {
            using (TextReader reader = input.AsTextReader())
                Deserialize(value, reader, knownTypes);
        }
    }
    public static void Deserialize([NotNull]IXmlConvertible value, [NotNull]Stream input, [CanBeNull]params Type[] knownTypes) {
        if (value == null) throw new ArgumentNullException(nameof(value));
        if (input == null) throw new ArgumentNullException(nameof(input));
        if (!input.CanSeek || input.Position < input.Length) {
            using (XmlReader reader = XmlSerialization.CreateXmlReader(input)) {
                if (!reader.Read()) throw new XmlException("Invalid xml");
                DeserializeImpl(value, reader, knownTypes);
            }
        }
    }
    /// <summary>
    /// The reader must be on the wrapper element that holds the items; the items themselves are
    /// read from its children.
    /// </summary>
    public static IEnumerable DeserializeEnumerable([NotNull]Type itemType, [NotNull]XmlReader input, [CanBeNull]params Type[] knownTypes) {
        if (itemType == null) throw new ArgumentNullException(nameof(itemType));
        if (input == null) throw new ArgumentNullException(nameof(input));
        if (!Supports(itemType)) {
            string message = string.Format(CultureInfo.InvariantCulture,
                "Type '{0}' is not XML serializable", itemType.Name);
            throw new ArgumentException(message, nameof(itemType));
        }
        return DeserializeEnumerableImpl(itemType, input, knownTypes);
    }
    public static IEnumerable DeserializeEnumerable([NotNull]Type itemType, [NotNull]TextReader input, [CanBeNull]params Type[] knownTypes) {
        if (itemType == null) throw new ArgumentNullException(nameof(itemType));
        if (input == null) throw new ArgumentNullException(nameof(input));
        if (!Supports(itemType)) {
            string message = string.Format(CultureInfo.InvariantCulture,
                "Type '{0}' is not XML serializable", itemType.Name);
            throw new ArgumentException(message, nameof(itemType));
        }
        IEnumerable enumerable;
        // Empty input yields a zero-length array of itemType rather than null, so callers can
        // always enumerate the result.
        if (input.Peek() != -1) {
            using (XmlReader reader = XmlSerialization.CreateXmlReader(input)) {
                if (!reader.Read()) throw new XmlException("Invalid collection");
                enumerable = DeserializeEnumerableImpl(itemType, reader, knownTypes);
            }
        } else enumerable = Array.CreateInstance(itemType, 0);
        return enumerable;
    }
    /// <summary>
    /// No length check here; an empty builder reaches the TextReader overload, whose Peek test
    /// returns the empty array.
    /// </summary>
    public static IEnumerable DeserializeEnumerable([NotNull]Type itemType, [NotNull]StringBuilder input, [CanBeNull]params Type[] knownTypes) {
        if (input == null) throw new ArgumentNullException(nameof(input));
        IEnumerable value;
        using (TextReader reader = input.AsTextReader())
            value = DeserializeEnumerable(itemType, reader, knownTypes);
        return value;
    }
    public static IEnumerable DeserializeEnumerable([NotNull]Type itemType, [NotNull]Stream input, [CanBeNull]params Type[] knownTypes) {
        if (itemType == null) throw new ArgumentNullException(nameof(itemType));
        if (input == null) throw new ArgumentNullException(nameof(input));
        if (!Supports(itemType)) {
            string message = string.Format(CultureInfo.InvariantCulture,
                "Type '{0}' is not XML serializable", itemType.Name);
            throw new ArgumentException(message, nameof(itemType));
        }
        IEnumerable enumerable;
        // Same seekable-only end test as the single-object Stream overload; an exhausted stream
        // gives an empty array.
        if (!input.CanSeek || input.Position < input.Length) {
            using (XmlReader reader = XmlSerialization.CreateXmlReader(input)) {
                if (!reader.Read()) throw new XmlException("Invalid collection");
                enumerable = DeserializeEnumerableImpl(itemType, reader, knownTypes);
            }
        } else enumerable = Array.CreateInstance(itemType, 0);
        return enumerable;
    }
    /// <summary>
    /// Reads consecutive sibling elements with no wrapper, starting at the current node. This is
    /// the reading side of SerializeEnumerableItems.
    /// </summary>
    public static IEnumerable DeserializeEnumerableContent([NotNull]Type itemType, [NotNull]XmlReader input, [CanBeNull]params Type[] knownTypes) {
        if (itemType == null) throw new ArgumentNullException(nameof(itemType));
        if (input == null) throw new ArgumentNullException(nameof(input));
        if (!Supports(itemType)) {
            string message = string.Format(CultureInfo.InvariantCulture,
                "Type '{0}' is not XML serializable", itemType.Name);
            throw new ArgumentException(message, nameof(itemType));
        }
        // Checked before any reading, so a reader left on text, whitespace or an end tag fails
        // fast rather than giving an empty list.
        if (input.NodeType != XmlNodeType.Element)
            throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                "Invalid node type '{0}'", input.NodeType));
        return DeserializeEnumerableContentImpl(itemType, input, knownTypes);
    }
    public static IEnumerable DeserializeEnumerableContent([NotNull]Type itemType, [NotNull]TextReader input, [CanBeNull]params Type[] knownTypes) {
        if (itemType == null) throw new ArgumentNullException(nameof(itemType));
        if (input == null) throw new ArgumentNullException(nameof(input));
        if (!Supports(itemType)) {
            string message = string.Format(CultureInfo.InvariantCulture,
                "Type '{0}' is not XML serializable", itemType.Name);
            throw new ArgumentException(message, nameof(itemType));
        }
        IEnumerable enumerable;
        if (input.Peek() != -1) {
            using (XmlReader reader = XmlSerialization.CreateXmlReader(input)) {
                if (!reader.Read()) throw new XmlException("Invalid collection");
                if (reader.NodeType != XmlNodeType.Element)
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                        "Invalid node type '{0}'", reader.NodeType));
                enumerable = DeserializeEnumerableContentImpl(itemType, reader, knownTypes);
            }
        } else enumerable = Array.CreateInstance(itemType, 0);
        return enumerable;
    }
    public static IEnumerable DeserializeEnumerableContent([NotNull]Type itemType, [NotNull]StringBuilder input, [CanBeNull]params Type[] knownTypes) {
        if (itemType == null) throw new ArgumentNullException(nameof(itemType));
        if (input == null) throw new ArgumentNullException(nameof(input));
        IEnumerable value;
        using (TextReader reader = input.AsTextReader())
            value = DeserializeEnumerableContent(itemType, reader, knownTypes);
        return value;
    }
    public static IEnumerable DeserializeEnumerableContent([NotNull]Type itemType, [NotNull]Stream input, [CanBeNull]params Type[] knownTypes) {
        if (itemType == null) throw new ArgumentNullException(nameof(itemType));
        if (input == null) throw new ArgumentNullException(nameof(input));
        if (!Supports(itemType)) {
            string message = string.Format(CultureInfo.InvariantCulture,
                "Type '{0}' is not XML serializable", itemType.Name);
            throw new ArgumentException(message, nameof(itemType));
        }
        IEnumerable enumerable;
        if (!input.CanSeek || input.Position < input.Length) {
            using (XmlReader reader = XmlSerialization.CreateXmlReader(input)) {
                if (!reader.Read()) throw new XmlException("Invalid collection");
                if (reader.NodeType != XmlNodeType.Element)
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                        "Invalid node type '{0}'", reader.NodeType));
                enumerable = DeserializeEnumerableContentImpl(itemType, reader, knownTypes);
            }
        } else enumerable = Array.CreateInstance(itemType, 0);
        return enumerable;
    }
    /// <summary>
    /// Each item's ReadXml must leave the reader just past that item, on the next sibling or on the
    /// parent's end tag. Any other node type ends the loop. That includes whitespace, which the
    /// default reader settings keep, unless an item's ReadXml moves past it. For example,
    /// &lt;A/&gt;&lt;A/&gt;&lt;/Root&gt; gives two items and stops on &lt;/Root&gt;.
    /// </summary>
    private static IEnumerable DeserializeEnumerableContentImpl([NotNull]Type itemType, [NotNull]XmlReader input, [CanBeNull]params Type[] knownTypes) {
        IList list = CreateGenericList(itemType);
        while (input.NodeType == XmlNodeType.Element)
            list.Add(DeserializeImpl(itemType, input, knownTypes));
        return list;
    }
    /// <summary>
    /// Reads a wrapper element and its item children. The result is a zero-length array when there
    /// are no items and a List when there are some, so callers should rely only on IEnumerable.
    /// </summary>
    private static IEnumerable DeserializeEnumerableImpl([NotNull]Type itemType, [NotNull]XmlReader input, [CanBeNull]params Type[] knownTypes) {
        IEnumerable enumerable;
        // A self-closing wrapper such as <OrderItems/> has no content and no end tag, so it is
        // treated as empty without reading inside it.
        if (input.IsEmptyElement)
            enumerable = Array.CreateInstance(itemType, 0);
        else {
            // Moves from the wrapper's start tag to its first child.
            if (!input.Read()) throw new XmlException("Invalid collection");
            // An end tag straight away means <OrderItems></OrderItems>, which is empty. Text or
            // whitespace as the first child is rejected.
            if (input.NodeType == XmlNodeType.EndElement)
                enumerable = Array.CreateInstance(itemType, 0);
            else if (input.NodeType == XmlNodeType.Element)
                enumerable = DeserializeEnumerableContentImpl(itemType, input, knownTypes);
            else throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                "Invalid node type '{0}'", input.NodeType));
        }
        // Consumes the wrapper's end tag, or moves past the self-closing element, so the caller
        // continues at the wrapper's next sibling.
        input.Read();
        return enumerable;
    }
    /// <summary>
    /// The reader must be on the exception's root element; the element's name decides which
    /// exception class is built.
    /// </summary>
    public static Exception DeserializeException([NotNull]XmlReader input) {
        if (input == null) throw new ArgumentNullException(nameof(input));
        return DeserializeExceptionImpl(input);
    }
    private static Exception DeserializeExceptionImpl([NotNull]XmlReader input) {
        Exception exception;
        // Only the three root names written by SerializeImpl(Exception) are accepted. Any other
        // name raises the reader's unexpected-element exception.
        string name = input.Name;
        switch (name) {
            case EXCEPTION:
                exception = DeserializeInnerException(input, ErrorType.Normal);
                break;
            case VERSION_EXCEPTION:
                exception = DeserializeInnerException(input, ErrorType.Version);
                break;
            case VALIDATION_EXCEPTION:
                exception = DeserializeInnerException(input, ErrorType.Validation);
                break;
            default:
                throw input.CreateUnexpectedElementException();
        }
        return exception;
    }
    /// <summary>
    /// Exception targets are built from the element name, while IXmlConvertible targets use the
    /// type resolved for that name.
    /// </summary>
    private static object DeserializeObjectImpl([NotNull]Type objectType, [NotNull]XmlReader input, [CanBeNull]params Type[] knownTypes) {
        // Supports has already limited objectType to these two families, so the IXmlConvertible
        // branch needs no further type check.
        return !typeof(Exception).IsAssignableFrom(objectType)
            ? (object)DeserializeImpl(objectType, input, knownTypes)
            : DeserializeExceptionImpl(input);
    }
    /// <summary>
    /// The concrete type comes from Serialization.GetType, given the declared type, the element
    /// name and knownTypes, so an element written under a derived type's name can be read back as
    /// that type. The new instance then fills itself through ReadXml.
    /// </summary>
    private static IXmlConvertible DeserializeImpl([NotNull]Type objectType, [NotNull]XmlReader input, [CanBeNull]params Type[] knownTypes) {
        IXmlConvertible value = Serialization.CreateObject(Serialization.GetType(objectType, input.Name, knownTypes));
        DeserializeImpl(value, input, knownTypes);
        return value;
    }
    /// <summary>
    /// Every IXmlConvertible read passes through here. ReadXml is responsible for consuming its own
    /// element, and the collection loops depend on where it leaves the reader.
    /// </summary>
    private static void DeserializeImpl([NotNull]IXmlConvertible value, [NotNull]XmlReader input, [CanBeNull]params Type[] knownTypes) {
        value.ReadXml(input);
    }
    /// <summary>
    /// The reader starts on the outer element (the root or an InnerException). If the first node
    /// inside is not an element, as with &lt;Exception/&gt;, null is returned. Missing Message or
    /// StackTrace children stay null. A Normal or Validation exception without an ExceptionType
    /// child fails in the constructor with ArgumentNullException.
    /// </summary>
    private static Exception DeserializeInnerException([NotNull]XmlReader reader, ErrorType errorType) {
        Exception exception = null;
        if (reader.Read() && reader.NodeType == XmlNodeType.Element) {
            string exceptionType = null;
            string message = null;
            string stackTrace = null;
            Exception innerException = null;
            // Each case consumes exactly one child element. ReadElementContentAsString and Skip
            // both end past the element's end tag. The loop stops at the first non-element node,
            // normally this element's end tag, which is left unconsumed.
            while (reader.NodeType == XmlNodeType.Element) {
                string name = reader.Name;
                switch (name) {
                    case EXCEPTION_TYPE:
                        exceptionType = reader.ReadElementContentAsString();
                        break;
                    case MESSAGE:
                        message = reader.ReadElementContentAsString();
                        break;
                    case STACK_TRACE:
                        stackTrace = reader.ReadElementContentAsString();
                        break;
                    case INNER_EXCEPTION:
                        // The recursive call stops on </InnerException> without consuming it, and
                        // that end tag also ends this loop. Any children after InnerException are
                        // therefore never read, which matches SerializeException writing
                        // InnerException last. Nested exceptions always come back as the Normal
                        // kind.
                        innerException = DeserializeInnerException(reader, ErrorType.Normal);
                        break;
                    default:
                        reader.Skip();
                        break;
                }
            }
            // The kind comes from the root element name. The Version kind keeps only the message
            // and inner exception; the exception type and stack trace read above are dropped.
            switch (errorType) {
                case ErrorType.Normal:
                    exception = new SerializedException(exceptionType, message, stackTrace, innerException);
                    break;
                case ErrorType.Version:
                    exception = new Versioning.VersionException(message, innerException);
                    break;
                case ErrorType.Validation:
                    exception = new SerializedValidationException(exceptionType, message, stackTrace, innerException);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(errorType));
            }
        }
        return exception;
    }
    /// <summary>
    /// Default wrapper name for collections. If FriendlyName gives "Order" for T, the root element
    /// is "OrderItems".
    /// </summary>
    private static string GetCollectionDefaultRootName<T>()
        => string.Format(CultureInfo.InvariantCulture, "{0}Items", typeof(T).FriendlyName());
    /// <summary>
    /// Reads ahead to look at the first tag, so the stream must be seekable. The saved Position is
    /// restored with Seek after the reader is disposed, which also undoes any read-ahead buffering.
    /// The caller can then deserialize from the same place. An empty stream returns false.
    /// </summary>
    public static bool IsException([NotNull]Stream value) {
        if (value == null) throw new ArgumentNullException(nameof(value));
        if (!value.CanSeek) throw new ArgumentException("Stream cannot seek", nameof(value));
        bool isException;
        long position = value.Position;
        using (TextReader reader = new IO.SafeStreamReader(value, digiTICKETEncoding.Default, true))
            isException = reader.Peek() != -1 && IsException(reader);
        value.Seek(position, SeekOrigin.Begin);
        return isException;
    }
    public static bool IsException([NotNull]StringBuilder value) {
        if (value == null) throw new ArgumentNullException(nameof(value));
        bool isException;
        if (value.Length > 0) {
            using (TextReader reader = value.AsTextReader())
                isException = IsException(reader);
        } else isException = false;
        return isException;
    }
    /// <summary>
    /// The first character must be '&lt;'; leading whitespace or an XML declaration makes the
    /// answer false. The text up to '&gt;' must equal one of the three root names exactly, so
    /// attributes or a namespace prefix also give false. For example,
    /// "&lt;Exception&gt;&lt;Message&gt;…" is true and "&lt;Order&gt;" is false.
    /// </summary>
    private static bool IsException([NotNull]TextReader value) {
        bool isException = false;
        if (value.Read() == '<') {
            string elementName = value.ReadTo('>');
            switch (elementName) {
                case EXCEPTION:
                case VERSION_EXCEPTION:
                case VALIDATION_EXCEPTION:
                    isException = true;
                    break;
            }
        }
        return isException;
    }
    /// <summary>
    /// A null itemName throws, but an empty one passes and SerializeImpl then writes the value's
    /// content with no wrapping element. The writer is used as it is, with no change to any
    /// suppress-empty flag.
    /// </summary>
    public static void Serialize([NotNull]string itemName, [NotNull]IXmlConvertible value, [NotNull]XmlWriter output) {
        if (itemName == null) throw new ArgumentNullException(nameof(itemName));
        if (value == null) throw new ArgumentNullException(nameof(value));
        if (output == null) throw new ArgumentNullException(nameof(output));
        SerializeImpl(itemName, value, output);
    }
    /// <summary>
    /// The overloads without a flag pass DEFAULT_SUPPRESS_EMPTY, so empty elements are kept.
    /// </summary>
    public static void Serialize([NotNull]string itemName, [NotNull]IXmlConvertible value, [NotNull]TextWriter output)
        => Serialize(itemName, value, XmlSerialization.DEFAULT_SUPPRESS_EMPTY, output);
    public static void Serialize([NotNull]string itemName, [NotNull]IXmlConvertible value, [NotNull]StringBuilder output)
        => Serialize(itemName, value, XmlSerialization.DEFAULT_SUPPRESS_EMPTY, output);
    public static void Serialize([NotNull]string itemName, [NotNull]IXmlConvertible value, [NotNull]Stream output)
        => Serialize(itemName, value, XmlSerialization.DEFAULT_SUPPRESS_EMPTY, output);
    public static void Serialize([NotNull]string itemName, [NotNull]IXmlConvertible value, bool suppressEmpty, [NotNull]XmlWriter output) {
        if (itemName == null) throw new ArgumentNullException(nameof(itemName));
        if (value == null) throw new ArgumentNullException(nameof(value));
        if (output == null) throw new ArgumentNullException(nameof(output));
        // A writer that is already a NonEmptyElementXmlWriter is reused. Its flag is switched for
        // this call and set back once SerializeImpl returns, so the caller's setting holds for
        // later writes.
        if (output is NonEmptyElementXmlWriter nonEmptyWriter) {
            bool oldValue = nonEmptyWriter.SuppressEmpty;
            nonEmptyWriter.SuppressEmpty = suppressEmpty;
            SerializeImpl(itemName, value, nonEmptyWriter);
            nonEmptyWriter.SuppressEmpty = oldValue;
        } else {
            if (suppressEmpty) {
                // A plain writer gets a temporary adapter only when suppression is wanted. With
                // suppressEmpty false, the writer is used directly with no wrapper.
                using (NonEmptyElementXmlWriter nonEmptyXmlWriterAdapter = new NonEmptyElementXmlWriter(output)) {
                    nonEmptyXmlWriterAdapter.SuppressEmpty = true;
                    SerializeImpl(itemName, value, nonEmptyXmlWriterAdapter);
                }
            } else SerializeImpl(itemName, value, output);
        }
    }
    /// <summary>
    /// A new XmlWriter is made per call. Disposing it flushes the XML into output, and
    /// XmlWriter.Create leaves the TextWriter open, so the caller still owns it.
    /// </summary>
    public static void Serialize([NotNull]string itemName, [NotNull]IXmlConvertible value, bool suppressEmpty, [NotNull]TextWriter output) {
        if (itemName == null) throw new ArgumentNullException(nameof(itemName));
        if (value == null) throw new ArgumentNullException(nameof(value));
        if (output == null) throw new ArgumentNullException(nameof(output));
        using (XmlWriter writer = XmlSerialization.CreateXmlWriter(suppressEmpty, output))
            SerializeImpl(itemName, value, writer);
    }
    public static void Serialize([NotNull]string itemName, [NotNull]IXmlConvertible value, bool suppressEmpty, [NotNull]StringBuilder output) {
        if (itemName == null) throw new ArgumentNullException(nameof(itemName));
        if (value == null) throw new ArgumentNullException(nameof(value));
        if (output == null) throw new ArgumentNullException(nameof(output));
        using (XmlWriter writer = XmlSerialization.CreateXmlWriter(suppressEmpty, output))
            SerializeImpl(itemName, value, writer);
    }
    /// <summary>
    /// Routes through the XmlWriter overload rather than SerializeImpl. When suppressEmpty is true,
    /// the created writer is already a NonEmptyElementXmlWriter, so that overload takes its reuse
    /// branch.
    /// </summary>
    public static void Serialize([NotNull]string itemName, [NotNull]IXmlConvertible value, bool suppressEmpty, [NotNull]Stream output) {
        if (itemName == null) throw new ArgumentNullException(nameof(itemName));
        if (value == null) throw new ArgumentNullException(nameof(value));
        if (output == null) throw new ArgumentNullException(nameof(output));
        using (XmlWriter writer = XmlSerialization.CreateXmlWriter(suppressEmpty, output))
            Serialize(itemName, value, writer);
    }
    /// <summary>
    /// The element name comes from Serialization.GetTypeName. That name is also what
    /// Serialization.GetType resolves on reading, which lets DeserializeImpl pick the same concrete
    /// type back.
    /// </summary>
    public static void Serialize([NotNull]IXmlConvertible value, [NotNull]XmlWriter output) {
        if (value == null) throw new ArgumentNullException(nameof(value));
        Serialize(Serialization.GetTypeName(value), value, output);
    }
    public static void Serialize([NotNull]IXmlConvertible value, [NotNull]TextWriter output)
        => Serialize(value, XmlSerialization.DEFAULT_SUPPRESS_EMPTY, output);
    public static void Serialize([NotNull]IXmlConvertible value, [NotNull]StringBuilder output)
        => Serialize(value, XmlSerialization.DEFAULT_SUPPRESS_EMPTY, output);
    public static void Serialize([NotNull]IXmlConvertible value, [NotNull]Stream output)
        => Serialize(value, XmlSerialization.DEFAULT_SUPPRESS_EMPTY, output);
    public static void Serialize([NotNull]IXmlConvertible value, bool suppressEmpty, [NotNull]XmlWriter output) {
        if (value == null) throw new ArgumentNullException(nameof(value));
        Serialize(Serialization.GetTypeName(value), value, suppressEmpty, output);
    }
    public static void Serialize([NotNull]IXmlConvertible value, bool suppressEmpty, [NotNull]TextWriter output) {
        if (value == null) throw new ArgumentNullException(nameof(value));
        Serialize(Serialization.GetTypeName(value), value, suppressEmpty, output);
    }
    public static void Serialize([NotNull]IXmlConvertible value, bool suppressEmpty, [NotNull]StringBuilder output) {
        if (value == null) throw new ArgumentNullException(nameof(value));
        Serialize(Serialization.GetTypeName(value), value, suppressEmpty, output);
    }
    public static void Serialize([NotNull]IXmlConvertible value, bool suppressEmpty, [NotNull]Stream output) {
        if (value == null) throw new ArgumentNullException(nameof(value));
        Serialize(Serialization.GetTypeName(value), value, suppressEmpty, output);
    }
    /// <summary>
    /// Writes with the given writer unchanged; the root element name is picked from the exception's
    /// class.
    /// </summary>
    public static void Serialize([NotNull]Exception value, [NotNull]XmlWriter output) {
        if (value == null) throw new ArgumentNullException(nameof(value));
        if (output == null) throw new ArgumentNullException(nameof(output));
        SerializeImpl(value, output);
    }
    public static void Serialize([NotNull]Exception value, [NotNull]TextWriter output)
        => Serialize(value, XmlSerialization.DEFAULT_SUPPRESS_EMPTY, output);
    public static void Serialize([NotNull]Exception value, [NotNull]StringBuilder output)
        => Serialize(value, XmlSerialization.DEFAULT_SUPPRESS_EMPTY, output);
    public static void Serialize([NotNull]Exception value, [NotNull]Stream output)
        => Serialize(value, XmlSerialization.DEFAULT_SUPPRESS_EMPTY, output);
    public static void Serialize([NotNull]Exception value, bool suppressEmpty, [NotNull]XmlWriter output) {
        if (value == null) throw new ArgumentNullException(nameof(value));
        if (output == null) throw new ArgumentNullException(nameof(output));
        // Same flag switch-and-restore as the IXmlConvertible overload, applied to an exception.
        if (output is NonEmptyElementXmlWriter nonEmptyWriter) {
            bool oldValue = nonEmptyWriter.SuppressEmpty;
            nonEmptyWriter.SuppressEmpty = suppressEmpty;
            SerializeImpl(value, nonEmptyWriter);
            nonEmptyWriter.SuppressEmpty = oldValue;
        } else {
            if (suppressEmpty) {
                using (NonEmptyElementXmlWriter nonEmptyXmlWriterAdapter = new NonEmptyElementXmlWriter(output)) {
                    nonEmptyXmlWriterAdapter.SuppressEmpty = true;
                    SerializeImpl(value, nonEmptyXmlWriterAdapter);
                }
            } else SerializeImpl(value, output);
        }
    }
    public static void Serialize([NotNull]Exception value, bool suppressEmpty, [NotNull]TextWriter output) {
        if (value == null) throw new ArgumentNullException(nameof(value));
        if (output == null) throw new ArgumentNullException(nameof(output));
        using (XmlWriter writer = XmlSerialization.CreateXmlWriter(suppressEmpty, output))
            SerializeImpl(value, writer);
    }
    public static void Serialize([NotNull]Exception value, bool suppressEmpty, [NotNull]StringBuilder output) {
        if (value == null) throw new ArgumentNullException(nameof(value));
        if (output == null) throw new ArgumentNullException(nameof(output));
        using (XmlWriter writer = XmlSerialization.CreateXmlWriter(suppressEmpty, output))
            SerializeImpl(value, writer);
    }
    public static void Serialize([NotNull]Exception value, bool suppressEmpty, [NotNull]Stream output) {
        if (value == null) throw new ArgumentNullException(nameof(value));
        if (output == null) throw new ArgumentNullException(nameof(output));
        using (XmlWriter writer = XmlSerialization.CreateXmlWriter(XmlSerialization.DEFAULT_SUPPRESS_EMPTY, output))
            SerializeImpl(value, writer);
    }
    /// <summary>
    /// A null or empty rootName writes the items as bare siblings. An empty collection writes
    /// nothing at all, not even an empty root element.
    /// </summary>
    public static void SerializeCollection<T>([CanBeNull]string rootName, [NotNull]IEnumerable<T> collection, [NotNull]XmlWriter output) where T : IXmlConvertible {
        if (collection == null) throw new ArgumentNullException(nameof(collection));
        if (output == null) throw new ArgumentNullException(nameof(output));
        XmlSerialization.SerializeCollectionImpl(rootName, collection, output);
    }
    public static void SerializeCollection<T>([CanBeNull]string rootName, [NotNull]IEnumerable<T> collection, [NotNull]TextWriter output)
        where T : IXmlConvertible {
        SerializeCollection(rootName, collection, XmlSerialization.DEFAULT_SUPPRESS_EMPTY, output);
    }
    public static void SerializeCollection<T>([CanBeNull]string rootName, [NotNull]IEnumerable<T> collection, [NotNull]StringBuilder output)
        where T : IXmlConvertible {
        SerializeCollection(rootName, collection, XmlSerialization.DEFAULT_SUPPRESS_EMPTY, output);
    }
    public static void SerializeCollection<T>([CanBeNull]string rootName, [NotNull]IEnumerable<T> collection, [NotNull]Stream output)
        where T : IXmlConvertible {
        SerializeCollection(rootName, collection, XmlSerialization.DEFAULT_SUPPRESS_EMPTY, output);
    }
    public static void SerializeCollection<T>([CanBeNull]string rootName, [NotNull]IEnumerable<T> collection, bool suppressEmpty, [NotNull]XmlWriter output) where T : IXmlConvertible {
        if (collection == null) throw new ArgumentNullException(nameof(collection));
        if (output == null) throw new ArgumentNullException(nameof(output));
        if (output is NonEmptyElementXmlWriter nonEmptyWriter) {
            bool oldValue = nonEmptyWriter.SuppressEmpty;
            nonEmptyWriter.SuppressEmpty = suppressEmpty;
            SerializeCollectionImpl(rootName, collection, output);
            nonEmptyWriter.SuppressEmpty = oldValue;
        } else {
            if (suppressEmpty) {
                using (NonEmptyElementXmlWriter nonEmptyXmlWriterAdapter = new NonEmptyElementXmlWriter(output)) {
                    nonEmptyXmlWriterAdapter.SuppressEmpty = true;
                    SerializeCollectionImpl(rootName, collection, nonEmptyXmlWriterAdapter);
                }
            } else SerializeCollectionImpl(rootName, collection, output);
        }
    }
    public static void SerializeCollection<T>([CanBeNull]string rootName, [NotNull]IEnumerable<T> collection, bool suppressEmpty, [NotNull]TextWriter output)
        where T : IXmlConvertible {
        if (collection == null) throw new ArgumentNullException(nameof(collection));
        if (output == null) throw new ArgumentNullException(nameof(output));
        IEnumerable<T> nonEmptyCollection;
        // When TryGetAny reports no item, no writer is created and output is left untouched.
        // Otherwise the enumerable it hands back is serialized in place of collection.
        if (collection.TryGetAny(out nonEmptyCollection)) {
            using (XmlWriter writer = XmlSerialization.CreateXmlWriter(suppressEmpty, output))
                XmlSerialization.SerializeCollectionImpl(rootName, nonEmptyCollection, writer);
        }
    }
    public static void SerializeCollection<T>([CanBeNull]string rootName, [NotNull]IEnumerable<T> collection, bool suppressEmpty, [NotNull]StringBuilder output)
        where T : IXmlConvertible {
        if (collection == null) throw new ArgumentNullException(nameof(collection));
        if (output == null) throw new ArgumentNullException(nameof(output));
        IEnumerable<T> nonEmptyCollection;
        if (collection.TryGetAny(out nonEmptyCollection)) {
            using (XmlWriter writer = XmlSerialization.CreateXmlWriter(suppressEmpty, output))
                XmlSerialization.SerializeCollectionImpl(rootName, nonEmptyCollection, writer);
        }
    }
    public static void SerializeCollection<T>([CanBeNull]string rootName, [NotNull]IEnumerable<T> collection, bool suppressEmpty, [NotNull]Stream output)
        where T : IXmlConvertible {
        if (collection == null) throw new ArgumentNullException(nameof(collection));
        if (output == null) throw new ArgumentNullException(nameof(output));
        IEnumerable<T> nonEmptyCollection;
        if (collection.TryGetAny(out nonEmptyCollection)) {
            using (XmlWriter writer = XmlSerialization.CreateXmlWriter(suppressEmpty, output))
                XmlSerialization.SerializeCollectionImpl(rootName, nonEmptyCollection, writer);
        }
    }
    /// <summary>
    /// These overloads wrap the items in a root named by GetCollectionDefaultRootName, such as
    /// "OrderItems".
    /// </summary>
    public static void SerializeCollection<T>([NotNull]IEnumerable<T> collection, bool suppressEmpty, [NotNull]XmlWriter output)
        where T : IXmlConvertible {
        SerializeCollection(XmlSerialization.GetCollectionDefaultRootName<T>(), collection, suppressEmpty, output);
    }
    public static void SerializeCollection<T>([NotNull]IEnumerable<T> collection, bool suppressEmpty, [NotNull]TextWriter output)
        where T : IXmlConvertible {
        SerializeCollection(XmlSerialization.GetCollectionDefaultRootName<T>(), collection, suppressEmpty, output);
    }
    public static void SerializeCollection<T>([NotNull]IEnumerable<T> collection, bool suppressEmpty, [NotNull]StringBuilder output)
        where T : IXmlConvertible {
        SerializeCollection(XmlSerialization.GetCollectionDefaultRootName<T>(), collection, suppressEmpty, output);
    }
    public static void SerializeCollection<T>([NotNull]IEnumerable<T> collection, bool suppressEmpty, [NotNull]Stream output)
        where T : IXmlConvertible {
        SerializeCollection(XmlSerialization.GetCollectionDefaultRootName<T>(), collection, suppressEmpty, output);
    }
    /// <summary>
    /// Enumerates collection once, writing each item under its own type name so that
    /// DeserializeEnumerableImpl can resolve each one back.
    /// </summary>
    private static void SerializeCollectionImpl<T>([CanBeNull]string rootName, [NotNull]IEnumerable<T> collection, [NotNull]XmlWriter output)
        where T : IXmlConvertible {
        // For example, rootName "OrderItems" with two items gives
        // <OrderItems><A/><B/></OrderItems>, while a null rootName gives <A/><B/>.
        bool hasRootName = !string.IsNullOrEmpty(rootName);
        bool iterated = false;
        foreach (T item in collection) {
            // The root is opened lazily, on the first item, so an empty sequence produces no
            // element. iterated becomes true only once the root is open, never when there is no
            // rootName.
            if (!iterated && hasRootName) {
                output.WriteStartElement(rootName);
                iterated = true;
            }
            SerializeImpl(Serialization.GetTypeName(item), item, output);
        }
        // Closes the root only if it was opened; with no rootName there is nothing to close.
        if (iterated) output.WriteEndElement();
    }
    /// <summary>
    /// A null root writes the items as siblings, which DeserializeEnumerableContent reads back.
    /// </summary>
    public static void SerializeEnumerableItems<T>([NotNull]IEnumerable<T> collection, bool suppressEmpty, [NotNull]XmlWriter output) where T : IXmlConvertible {
        SerializeCollection((string)null, collection, suppressEmpty, output);
    }
    public static void SerializeEnumerableItems<T>([NotNull]IEnumerable<T> collection, bool suppressEmpty, [NotNull]TextWriter output) where T : IXmlConvertible {
        SerializeCollection((string)null, collection, suppressEmpty, output);
    }
    public static void SerializeEnumerableItems<T>([NotNull]IEnumerable<T> collection, bool suppressEmpty, [NotNull]StringBuilder output) where T : IXmlConvertible {
        SerializeCollection((string)null, collection, suppressEmpty, output);
    }
    public static void SerializeEnumerableItems<T>([NotNull]IEnumerable<T> collection, bool suppressEmpty, [NotNull]Stream output) where T : IXmlConvertible {
        SerializeCollection((string)null, collection, suppressEmpty, output);
    }
    /// <summary>
    /// Writes the children that DeserializeInnerException reads. ExceptionType is always written.
    /// An exception that was itself read from XML keeps its original type name through
    /// ISerializedException instead of reporting its own class. Otherwise the short class name is
    /// used, without a namespace.
    /// </summary>
    private static void SerializeException([NotNull]Exception value, [NotNull]XmlWriter output) {
        output.WriteStartElement(XmlSerialization.EXCEPTION_TYPE);
        output.WriteValue(value is ISerializedException serialized ? serialized.ExceptionType : value.GetType().Name);
        output.WriteEndElement();
        // Message and StackTrace are left out when null or empty; on reading, the missing elements
        // leave those values null.
        if (!string.IsNullOrEmpty(value.Message)) {
            output.WriteStartElement(XmlSerialization.MESSAGE);
            output.WriteValue(value.Message);
            output.WriteEndElement();
        }
        if (!string.IsNullOrEmpty(value.StackTrace)) {
            output.WriteStartElement(XmlSerialization.STACK_TRACE);
            output.WriteValue(value.StackTrace);
            output.WriteEndElement();
        }
        // InnerException is written last and recursively. The reader relies on this order, because
        // the loop ends once the nested exception is read. Nested exceptions lose their kind: only
        // the outer root carries Version or Validation.
        if (value.InnerException != null) {
            output.WriteStartElement(INNER_EXCEPTION);
            SerializeException(value.InnerException, output);
            output.WriteEndElement();
        }
    }
    private static void SerializeImpl([NotNull]Exception value, [NotNull]XmlWriter output) {
        string name;
        // VersionException is tested first. SerializedValidationException derives from
        // ValidationException, so a read-back validation exception is written under the same root
        // name again.
        if (value is Versioning.VersionException)
            name = XmlSerialization.VERSION_EXCEPTION;
        else if (value is System.ComponentModel.DataAnnotations.ValidationException)
            name = XmlSerialization.VALIDATION_EXCEPTION;
        else name = XmlSerialization.EXCEPTION;
        output.WriteStartElement(name);
        SerializeException(value, output);
        output.WriteEndElement();
    }
    /// <summary>
    /// An empty or null itemName writes the value's content with no enclosing element. Otherwise
    /// WriteXml writes inside &lt;itemName&gt;…&lt;/itemName&gt;.
    /// </summary>
    private static void SerializeImpl([CanBeNull]string itemName, [NotNull]IXmlConvertible value, [NotNull]XmlWriter output) {
        bool hasRootName = !string.IsNullOrEmpty(itemName);
        if (hasRootName) output.WriteStartElement(itemName);
        value.WriteXml(output);
        if (hasRootName) output.WriteEndElement();
    }
    public static bool Supports([NotNull]Type type) {
        if (type == null) throw new ArgumentNullException(nameof(type));
        // The gate used by every type-based read; any type outside these two families is rejected
        // with ArgumentException.
        return typeof(IXmlConvertible).IsAssignableFrom(type) || typeof(Exception).IsAssignableFrom(type);
    }
    /// <summary>
    /// Holds the type name, message and stack trace read from XML so they survive another round of
    /// serialization. StackTrace is overridden to return the stored text, because the base value
    /// would reflect where this instance was thrown, not the remote trace.
    /// </summary>
    private class SerializedException : Exception, ISerializedException
    {
        private string _StackTrace;
        public override string StackTrace => _StackTrace;
        internal SerializedException(string exceptionType, string message, string stackTrace, Exception innerException) : base(message, innerException) {
            if (exceptionType == null) throw new ArgumentNullException(nameof(exceptionType));
            // A null or empty type name is refused. XML missing ExceptionType, or with an empty
            // one, fails during reading instead of producing a nameless exception.
            if (exceptionType == string.Empty) throw new ArgumentEmptyException(nameof(exceptionType));
            _StackTrace = stackTrace;
            ExceptionType = exceptionType;
        }
        public string ExceptionType { get; private set; }
    }
    /// <summary>
    /// The validation counterpart of SerializedException. Being a ValidationException, it is
    /// written back under the ValidationException root name.
    /// </summary>
    private class SerializedValidationException : System.ComponentModel.DataAnnotations.ValidationException, ISerializedException
    {
        private string _StackTrace;
        public override string StackTrace => _StackTrace;
        public SerializedValidationException(string exceptionType, string message, string stackTrace, Exception innerException) : base(message, innerException) {
            if (exceptionType == null) throw new ArgumentNullException(nameof(exceptionType));
            if (exceptionType == string.Empty) throw new ArgumentEmptyException(nameof(exceptionType));
            _StackTrace = stackTrace;
            ExceptionType = exceptionType;
        }
        public string ExceptionType { get; private set; }
    }
    /// <summary>
    /// Maps the three root element names to the class that DeserializeInnerException builds.
    /// </summary>
    private enum ErrorType
    {
        Normal,
        Version,
        Validation
    }
    /// <summary>
    /// Lets SerializeException write the original type name for exceptions rebuilt from XML instead
    /// of their own class name.
    /// </summary>
    internal interface ISerializedException
    {
        string ExceptionType { get; }
    }
}
}
