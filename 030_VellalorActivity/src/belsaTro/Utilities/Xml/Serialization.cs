/*
 * Moves objects to and from XML text through one static facade. Each Deserialize or Serialize
 * overload checks its arguments and treats empty input as null, default, nothing or an empty
 * sequence. It then passes the work to XmlSerialization when that class supports the target type,
 * and to TypeConverterSerialization otherwise. There is an overload for each input or output form
 * (TextReader, XmlReader, StringBuilder, Stream), and the generic versions cast the untyped
 * result. A second part maps IXmlConvertible types to and from element names:
 * SerializationNameProvider derives and caches a name per type, and NamedTypeDictionary, built on
 * first use by scanning the cached assembly types, resolves a name back to a type assignable to a
 * requested base and caches each success.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using Vellalor.Activity.belsaTro.Utilities.Annotations;
using Vellalor.Activity.belsaTro.Utilities.IO;
using Vellalor.Activity.belsaTro.Utilities.Providers;
using Vellalor.Activity.belsaTro.Utilities.Reflection;
using Vellalor.Activity.belsaTro.Utilities.Exceptions;
using Vellalor.Activity.Utils.Activity;
using Vellalor.Activity.Utils.Encoding;

namespace Vellalor.Activity.belsaTro.Utilities.Xml
{
    /// <summary>
    /// The static state held here (the name cache, the type registry and the timing counters) is
    /// shared by every caller in the process, so a name or type resolved by one caller is reused by
    /// all others.
    /// </summary>
    public static class Serialization
    {
        /// <summary>
        /// Used by every overload that takes no suppressEmpty argument. The flag is passed through
        /// to XmlSerialization, which decides what suppression means for the output.
        /// </summary>
        private const bool DEFAULT_SUPPRESS_EMPTY = true;
        /// <summary>
        /// Composite format with the object name at {0} and the element name at {1}.
        /// GetInvalidXmlElementException picks it when a non-empty object name is supplied.
        /// </summary>
        private const string INVALID_OBJECT_XML_ELEMENT_FORMAT = "{0}.SetValueFromXml() - Invalid Xml Element '{1}'";
        /// <summary>
        /// Uses only index {1}. GetInvalidXmlElementException still passes both arguments, so the
        /// element name lands at {1} and the empty object name at {0} is never printed.
        /// </summary>
        private const string INVALID_XML_ELEMENT_FORMAT = "Invalid Xml Element '{1}'";
        /// <summary>
        /// The CLR puts this character in the Name of generic types, as in List`1. TryGetName tests
        /// for it to switch a type to the encoded assembly-qualified naming form.
        /// </summary>
        private const char GENERIC_ARGUMENT_COUNT_PREFIX = '`';

        /// <summary>
        /// A single shared instance. The public GetTypeName methods and NamedTypeDictionary both
        /// use it, so a name computed once serves every later lookup of that type.
        /// </summary>
        private static readonly SerializationNameProvider _NameProvider = new SerializationNameProvider();

        /// <summary>
        /// _Sw is started and stopped around each IsValidType call and is never reset, so it holds
        /// the running total. _SwPer is reset after each call, so it measures a single call.
        /// </summary>
        private static Stopwatch _Sw = new Stopwatch();
        private static Stopwatch _SwPer = new Stopwatch();
        /// <summary>
        /// Count of IsValidType calls since startup. The NamedTypeDictionary constructor logs it
        /// together with _Sw's total, so the figure also includes calls made outside the registry
        /// scan.
        /// </summary>
        private static int _Totalcount = 0;

        #region Deserialize Methods

        /// <summary>
        /// Returns null only when the reader's next character is 0. A reader already at its end
        /// (Peek returns -1) is not caught here and goes on to a deserializer. The generic overload
        /// tests for -1 before it calls this one.
        /// </summary>
        public static object Deserialize([NotNull] Type objectType, [NotNull] TextReader input, [CanBeNull] params Type[] knownTypes)
        {
            // - Verify

            if (objectType == null) { throw new ArgumentNullException("objectType"); }
            if (input == null) { throw new ArgumentNullException("input"); }

            // - Read

            if (input.Peek() == 0) { return null; } // NB: Considered as empty if first character is 0 value (ie, when XML document has been cleared)

            // - Process the input

            if (XmlSerialization.Supports(objectType))
            {
                // knownTypes is only forwarded on this path. The type-converter path below never
                // receives it.
                return XmlSerialization.Deserialize(objectType, input, knownTypes);
            }

            // Every type that XmlSerialization does not support falls through to
            // TypeConverterSerialization.
            return TypeConverterSerialization.Deserialize(objectType, input);
        }

        /// <summary>
        /// An XmlReader whose EOF is already true yields null and nothing is read.
        /// </summary>
        public static object Deserialize([NotNull] Type objectType, [NotNull] XmlReader input, [CanBeNull] params Type[] knownTypes)
        {
            // - Verify

            if (objectType == null) { throw new ArgumentNullException("objectType"); }
            if (input == null) { throw new ArgumentNullException("input"); }

            // - Read

            if (input.EOF) { return null; }

            // - Process the input

            if (XmlSerialization.Supports(objectType))
            {
                return XmlSerialization.Deserialize(objectType, input, knownTypes);
            }

            return TypeConverterSerialization.Deserialize(objectType, input);
        }

        /// <summary>
        /// Only a zero-length builder counts as empty. Any other content, whitespace included, goes
        /// on to a deserializer.
        /// </summary>
        public static object Deserialize([NotNull] Type objectType, [NotNull] StringBuilder input, [CanBeNull] params Type[] knownTypes)
        {
            // - Verify

            if (objectType == null) { throw new ArgumentNullException("objectType"); }
            if (input == null) { throw new ArgumentNullException("input"); }

            // - Read

            if (input.Length <= 0) { return null; }

            // - Process the input

            if (XmlSerialization.Supports(objectType))
            {
                return XmlSerialization.Deserialize(objectType, input, knownTypes);
            }

            return TypeConverterSerialization.Deserialize(objectType, input);
        }

        /// <summary>
        /// A seekable stream counts as empty when its position is at or past its length. A stream
        /// left at its end after being written must be rewound before it is passed in, or this
        /// returns null.
        /// </summary>
        public static object Deserialize([NotNull] Type objectType, [NotNull] Stream input, [CanBeNull] params Type[] knownTypes)
        {
            // - Verify

            if (objectType == null) { throw new ArgumentNullException("objectType"); }
            if (input == null) { throw new ArgumentNullException("input"); }
            // A non-seekable stream cannot be tested for emptiness, so it always goes to the
            // deserializers. The type-converter and IXmlConvertible overloads below read Length
            // directly and throw NotSupportedException on such streams.
            if (input.CanSeek && input.Position >= input.Length)
            {
                return null;
            }

            // - Process the input

            if (XmlSerialization.Supports(objectType))
            {
                return XmlSerialization.Deserialize(objectType, input, knownTypes);
            }

            return TypeConverterSerialization.Deserialize(objectType, input);
        }

        /// <summary>
        /// At end of input (Peek returns -1) this returns default(T) without calling the untyped
        /// overload. Otherwise the untyped result is cast to T, so a result of an unrelated type
        /// throws InvalidCastException.
        /// </summary>
        public static T Deserialize<T>([NotNull] TextReader input, [CanBeNull] params Type[] knownTypes)
        {
            if (input == null) { throw new ArgumentNullException("input"); }

            if (input.Peek() == -1)
            {
                return default(T);
            }

            return (T)Deserialize(typeof(T), input, knownTypes);
        }

        /// <summary>
        /// Same contract as the TextReader version, with XmlReader.EOF as the end test.
        /// </summary>
        public static T Deserialize<T>([NotNull] XmlReader input, [CanBeNull] params Type[] knownTypes)
        {
            if (input == null) { throw new ArgumentNullException("input"); }

            if (input.EOF)
            {
                return default(T);
            }

            return (T)Deserialize(typeof(T), input, knownTypes);
        }

        /// <summary>
        /// A zero-length builder returns default(T), which is null when T is a reference type.
        /// </summary>
        public static T Deserialize<T>([NotNull] StringBuilder input, [CanBeNull] params Type[] knownTypes)
        {
            if (input == null) { throw new ArgumentNullException("input"); }

            if (input.Length <= 0)
            {
                return default(T);
            }

            return (T)Deserialize(typeof(T), input, knownTypes);
        }

        /// <summary>
        /// A stream that cannot seek skips the emptiness test and is always deserialized.
        /// </summary>
        public static T Deserialize<T>([NotNull] Stream input, [CanBeNull] params Type[] knownTypes)
        {
            if (input == null) { throw new ArgumentNullException("input"); }

            if (input.CanSeek && input.Position >= input.Length)
            {
                return default(T);
            }

            return (T)Deserialize(typeof(T), input, knownTypes);
        }

        /// <summary>
        /// Skips the Supports check entirely. The caller's TypeConverter decides how the text
        /// becomes a value, and no known types take part.
        /// </summary>
        public static object Deserialize([NotNull] TextReader input, [NotNull] TypeConverter typeConverter)
        {
            // - Verify
            if (input == null) { throw new ArgumentNullException("input"); }
            if (typeConverter == null) { throw new ArgumentNullException("typeConverter"); }

            // - Read
            if (input.Peek() == -1)
            {
                return null;
            }

            // - Process the input
            return TypeConverterSerialization.Deserialize(input, typeConverter);
        }

        /// <summary>
        /// An XmlReader already at EOF yields null. Otherwise the reader and the converter are
        /// passed on unchanged.
        /// </summary>
        public static object Deserialize([NotNull] XmlReader input, [NotNull] TypeConverter typeConverter)
        {
            // - Verify
            if (input == null) { throw new ArgumentNullException("input"); }
            if (typeConverter == null) { throw new ArgumentNullException("typeConverter"); }

            // - Read
            if (input.EOF)
            {
                return null;
            }

            // - Process the input
            return TypeConverterSerialization.Deserialize(input, typeConverter);
        }

        /// <summary>
        /// A zero-length builder yields null before the converter is used.
        /// </summary>
        public static object Deserialize([NotNull] StringBuilder input, [NotNull] TypeConverter typeConverter)
        {
            // - Verify
            if (input == null) { throw new ArgumentNullException("input"); }
            if (typeConverter == null) { throw new ArgumentNullException("typeConverter"); }

            // - Read
            if (input.Length <= 0)
            {
                return null;
            }

            // - Process the input
            return TypeConverterSerialization.Deserialize(input, typeConverter);
        }

        /// <summary>
        /// A stream at or beyond its end yields null and the converter is never called.
        /// </summary>
        public static object Deserialize([NotNull] Stream input, [NotNull] TypeConverter typeConverter)
        {
            // - Verify
            if (input == null) { throw new ArgumentNullException("input"); }
            if (typeConverter == null) { throw new ArgumentNullException("typeConverter"); }

            // - Read
            if (input.Position >= input.Length)
            {
                return null;
            }

            // - Process the input
            return TypeConverterSerialization.Deserialize(input, typeConverter);
        }

        /// <summary>
        /// This overload makes no emptiness test of its own. The untyped overload returns null for
        /// empty input, and that null is then cast to T.
        /// </summary>
        public static T Deserialize<T>([NotNull] TextReader input, [NotNull] TypeConverter typeConverter)
        {
            // - Verify
            if (input == null) { throw new ArgumentNullException("input"); }
            if (typeConverter == null) { throw new ArgumentNullException("typeConverter"); }

            // - Process the input
            return (T)Deserialize(input, typeConverter);
        }

        public static T Deserialize<T>([NotNull] XmlReader input, [NotNull] TypeConverter typeConverter)
        {
            // - Verify
            if (input == null) { throw new ArgumentNullException("input"); }
            if (typeConverter == null) { throw new ArgumentNullException("typeConverter"); }

            // - Process the input
            return (T)Deserialize(input, typeConverter);
        }

        public static T Deserialize<T>([NotNull] StringBuilder input, [NotNull] TypeConverter typeConverter)
        {
            // - Verify
            if (input == null) { throw new ArgumentNullException("input"); }
            if (typeConverter == null) { throw new ArgumentNullException("typeConverter"); }

            // - Process the input
            return (T)Deserialize(input, typeConverter);
        }

        public static T Deserialize<T>([NotNull] Stream input, [NotNull] TypeConverter typeConverter)
        {
            // - Verify
            if (input == null) { throw new ArgumentNullException("input"); }
            if (typeConverter == null) { throw new ArgumentNullException("typeConverter"); }

            // - Process the input
            return (T)Deserialize(input, typeConverter);
        }

        /// <summary>
        /// Fills an existing IXmlConvertible instead of creating a new one. Empty input leaves
        /// value unchanged and returns without an error.
        /// </summary>
        public static void Deserialize([NotNull] IXmlConvertible value, [NotNull] TextReader input, [CanBeNull] params Type[] knownTypes)
        {
            // - Verify

            if (value == null) { throw new ArgumentNullException("value"); }
            if (input == null) { throw new ArgumentNullException("input"); }

            // - Read

            if (input.Peek() == -1) { return; }

            // - Process the input

            XmlSerialization.Deserialize(value, input, knownTypes);
        }

        /// <summary>
        /// An XmlReader at EOF leaves value unchanged.
        /// </summary>
        public static void Deserialize([NotNull] IXmlConvertible value, [NotNull] XmlReader input, [CanBeNull] params Type[] knownTypes)
        {
            // - Verify

            if (value == null) { throw new ArgumentNullException("value"); }
            if (input == null) { throw new ArgumentNullException("input"); }

            // - Read

            if (input.EOF) { return; }

            // - Process the input

            XmlSerialization.Deserialize(value, input, knownTypes);
        }

        /// <summary>
        /// A zero-length builder leaves value unchanged.
        /// </summary>
        public static void Deserialize([NotNull] IXmlConvertible value, [NotNull] StringBuilder input, [CanBeNull] params Type[] knownTypes)
        {
            // - Verify

            if (value == null) { throw new ArgumentNullException("value"); }
            if (input == null) { throw new ArgumentNullException("input"); }

            // - Read

            if (input.Length <= 0) { return; }

            // - Process the input

            XmlSerialization.Deserialize(value, input, knownTypes);
        }

        /// <summary>
        /// A stream at or past its end leaves value unchanged.
        /// </summary>
        public static void Deserialize([NotNull] IXmlConvertible value, [NotNull] Stream input, [CanBeNull] params Type[] knownTypes)
        {
            // - Verify

            if (value == null) { throw new ArgumentNullException("value"); }
            if (input == null) { throw new ArgumentNullException("input"); }

            // - Read

            if (input.Position >= input.Length) { return; }

            // - Process the input

            XmlSerialization.Deserialize(value, input, knownTypes);
        }

        /// <summary>
        /// Empty input gives a zero-length array whose element type is itemType. For itemType
        /// string the result is a string[0], so callers can still cast the result to the item
        /// type's array.
        /// </summary>
        public static IEnumerable DeserializeEnumerable([NotNull] Type itemType, [NotNull] TextReader input, [CanBeNull] params Type[] knownTypes)
        {
            // - Verify
            if (itemType == null) { throw new ArgumentNullException("itemType"); }
            if (input == null) { throw new ArgumentNullException("input"); }

            // - Read
            if (input.Peek() == -1)
            {
                IEnumerable result = Array.CreateInstance(itemType, 0); // Empty array
                return result;
            }

            // - Process the input
            return XmlSerialization.DeserializeEnumerable(itemType, input, knownTypes);
        }

        /// <summary>
        /// Same empty handling as the TextReader version, with XmlReader.EOF as the test.
        /// </summary>
        public static IEnumerable DeserializeEnumerable([NotNull] Type itemType, [NotNull] XmlReader input, [CanBeNull] params Type[] knownTypes)
        {
            // - Verify
            if (itemType == null) { throw new ArgumentNullException("itemType"); }
            if (input == null) { throw new ArgumentNullException("input"); }

            // - Read
            if (input.EOF)
            {
                IEnumerable result = Array.CreateInstance(itemType, 0); // Empty array
                return result;
            }

            // - Process the input
            return XmlSerialization.DeserializeEnumerable(itemType, input, knownTypes);
        }

        /// <summary>
        /// A zero-length builder gives an empty array of itemType.
        /// </summary>
        public static IEnumerable DeserializeEnumerable([NotNull] Type itemType, [NotNull] StringBuilder input, [CanBeNull] params Type[] knownTypes)
        {
            // - Verify
            if (itemType == null) { throw new ArgumentNullException("itemType"); }
            if (input == null) { throw new ArgumentNullException("input"); }

            // - Read
            if (input.Length <= 0)
            {
                IEnumerable result = Array.CreateInstance(itemType, 0); // Empty array
                return result;
            }

            // - Process the input
            return XmlSerialization.DeserializeEnumerable(itemType, input, knownTypes);
        }

        /// <summary>
        /// A stream that cannot seek is always passed on. A seekable one at its end yields an empty
        /// array.
        /// </summary>
        public static IEnumerable DeserializeEnumerable([NotNull] Type itemType, [NotNull] Stream input, [CanBeNull] params Type[] knownTypes)
        {
            // - Verify
            if (itemType == null) { throw new ArgumentNullException("itemType"); }
            if (input == null) { throw new ArgumentNullException("input"); }

            // - Read
            if (input.CanSeek && input.Position >= input.Length)
            {
                IEnumerable result = Array.CreateInstance(itemType, 0); // Empty array
                return result;
            }

            // - Process the input
            return XmlSerialization.DeserializeEnumerable(itemType, input, knownTypes);
        }

        /// <summary>
        /// Cast&lt;T&gt; is deferred, so items are converted only as the caller enumerates them. An
        /// item that is not a T throws at that point, not during this call.
        /// </summary>
        public static IEnumerable<T> DeserializeEnumerable<T>([NotNull] TextReader input, [CanBeNull] params Type[] knownTypes)
        {
            if (input == null) { throw new ArgumentNullException("input"); }

            return input.Peek() != -1
                ? DeserializeEnumerable(typeof(T), input, knownTypes).Cast<T>()
                : Enumerable.Empty<T>();
        }

        /// <summary>
        /// Returns Enumerable.Empty&lt;T&gt; when the reader is at EOF. Otherwise the untyped
        /// overload runs and its items are cast lazily.
        /// </summary>
        public static IEnumerable<T> DeserializeEnumerable<T>([NotNull] XmlReader input, [CanBeNull] params Type[] knownTypes)
        {
            if (input == null) { throw new ArgumentNullException("input"); }

            return !input.EOF
                ? DeserializeEnumerable(typeof(T), input, knownTypes).Cast<T>()
                : Enumerable.Empty<T>();
        }

        /// <summary>
        /// A zero-length builder returns an empty sequence without reaching XmlSerialization.
        /// </summary>
        public static IEnumerable<T> DeserializeEnumerable<T>([NotNull] StringBuilder input, [CanBeNull] params Type[] knownTypes)
        {
            if (input == null) { throw new ArgumentNullException("input"); }

            return input.Length > 0
                ? DeserializeEnumerable(typeof(T), input, knownTypes).Cast<T>()
                : Enumerable.Empty<T>();
        }

        /// <summary>
        /// Deserializes when the stream cannot seek or still has bytes left, and returns an empty
        /// sequence otherwise. The untyped overload then repeats the same test.
        /// </summary>
        public static IEnumerable<T> DeserializeEnumerable<T>([NotNull] Stream input, [CanBeNull] params Type[] knownTypes)
        {
            if (input == null) { throw new ArgumentNullException("input"); }

            if (!input.CanSeek || input.Position < input.Length)
            {
                IEnumerable x = DeserializeEnumerable(typeof(T), input, knownTypes);
                return x.Cast<T>();
            }

            return Enumerable.Empty<T>();
        }

        /// <summary>
        /// Used when deserializing an Enumerable of Objects
        /// </summary>
        public static IEnumerable DeserializeEnumerableContent([NotNull] Type itemType, [NotNull] TextReader input, [CanBeNull] params Type[] knownTypes)
        {
            // - Verify
            if (itemType == null) { throw new ArgumentNullException("itemType"); }
            if (input == null) { throw new ArgumentNullException("input"); }

            // - Read
            if (input.Peek() == -1)
            {
                IEnumerable result = Array.CreateInstance(itemType, 0); // Empty array
                return result;
            }

            // Differs from DeserializeEnumerable only in the XmlSerialization method it calls. The
            // empty-input handling is the same.
            return XmlSerialization.DeserializeEnumerableContent(itemType, input, knownTypes);
        }

        /// <summary>
        /// Used when deserializing an Enumerable of Objects
        /// </summary>
        public static IEnumerable DeserializeEnumerableContent([NotNull] Type itemType, [NotNull] XmlReader input, [CanBeNull] params Type[] knownTypes)
        {
            // - Verify
            if (itemType == null) { throw new ArgumentNullException("itemType"); }
            if (input == null) { throw new ArgumentNullException("input"); }

            // - Read
            if (input.EOF)
            {
                IEnumerable result = Array.CreateInstance(itemType, 0); // Empty array
                return result;
            }

            // An XmlReader at EOF yields an empty itemType array.
            return XmlSerialization.DeserializeEnumerableContent(itemType, input, knownTypes);
        }

        /// <summary>
        /// Used when deserializing an Enumerable of Objects
        /// </summary>
        public static IEnumerable DeserializeEnumerableContent([NotNull] Type itemType, [NotNull] StringBuilder input, [CanBeNull] params Type[] knownTypes)
        {
            // - Verify
            if (itemType == null) { throw new ArgumentNullException("itemType"); }
            if (input == null) { throw new ArgumentNullException("input"); }

            // - Read
            if (input.Length <= 0)
            {
                IEnumerable result = Array.CreateInstance(itemType, 0); // Empty array
                return result;
            }

            // A zero-length builder yields an empty itemType array.
            return XmlSerialization.DeserializeEnumerableContent(itemType, input, knownTypes);
        }

        /// <summary>
        /// Used when deserializing an Enumerable of Objects
        /// </summary>
        public static IEnumerable DeserializeEnumerableContent([NotNull] Type itemType, [NotNull] Stream input, [CanBeNull] params Type[] knownTypes)
        {
            // - Verify
            if (itemType == null) { throw new ArgumentNullException("itemType"); }
            if (input == null) { throw new ArgumentNullException("input"); }

            // - Read
            if (input.CanSeek && input.Position >= input.Length)
            {
                IEnumerable result = Array.CreateInstance(itemType, 0); // Empty array 
                return result;
            }

            // A stream that cannot seek is always passed to XmlSerialization.
            return XmlSerialization.DeserializeEnumerableContent(itemType, input, knownTypes);
        }

        /// <summary>
        /// Used when deserializing an Enumerable of Objects
        /// </summary>
        public static IEnumerable DeserializeEnumerableContent([NotNull] TextReader input, [CanBeNull] params Type[] knownTypes)
        {
            // - Verify
            if (input == null) { throw new ArgumentNullException("input"); }

            // - Read
            if (input.Peek() == -1)
            {
                // With no item type supplied, empty input gives an empty object sequence instead
                // of a typed array.
                return Enumerable.Empty<object>();
            }

            // The item type defaults to IXmlConvertible. The typed overload then repeats the
            // emptiness test before it calls XmlSerialization.
            return DeserializeEnumerableContent(typeof(IXmlConvertible), input, knownTypes);
        }

        /// <summary>
        /// Used when deserializing an Enumerable of Objects
        /// </summary>
        public static IEnumerable DeserializeEnumerableContent([NotNull] XmlReader input, [CanBeNull] params Type[] knownTypes)
        {
            // - Verify
            if (input == null) { throw new ArgumentNullException("input"); }

            // - Read
            if (input.EOF)
            {
                return Enumerable.Empty<object>();
            }

            // An XmlReader at EOF gives an empty object sequence. Otherwise the items are
            // requested as IXmlConvertible.
            return DeserializeEnumerableContent(typeof(IXmlConvertible), input, knownTypes);
        }

        /// <summary>
        /// Used when deserializing an Enumerable of Objects
        /// </summary>
        public static IEnumerable DeserializeEnumerableContent([NotNull] StringBuilder input, [CanBeNull] params Type[] knownTypes)
        {
            // - Verify
            if (input == null) { throw new ArgumentNullException("input"); }

            // - Read
            if (input.Length <= 0)
            {
                return Enumerable.Empty<object>();
            }

            // A zero-length builder gives an empty object sequence. Otherwise the items are
            // requested as IXmlConvertible.
            return DeserializeEnumerableContent(typeof(IXmlConvertible), input, knownTypes);
        }

        /// <summary>
        /// Used when deserializing an Enumerable of Objects
        /// </summary>
        public static IEnumerable DeserializeEnumerableContent([NotNull] Stream input, [CanBeNull] params Type[] knownTypes)
        {
            // - Verify
            if (input == null) { throw new ArgumentNullException("input"); }

            // - Read
            if (input.CanSeek && input.Position >= input.Length)
            {
                return Enumerable.Empty<object>();
            }

            // The stream is passed on unless it can seek and is already at its end.
            return DeserializeEnumerableContent(typeof(IXmlConvertible), input, knownTypes);
        }

        /// <summary>
        /// Used when deserializing an Enumerable of Objects
        /// </summary>
        public static IEnumerable<T> DeserializeEnumerableContent<T>([NotNull] TextReader input, [CanBeNull] params Type[] knownTypes)
        {
            if (input == null) { throw new ArgumentNullException("input"); }

            // The typed result is cast lazily, item by item, as the caller enumerates it.
            return input.Peek() != -1
                ? DeserializeEnumerableContent(typeof(T), input, knownTypes).Cast<T>()
                : Enumerable.Empty<T>();
        }

        /// <summary>
        /// Used when deserializing an Enumerable of Objects
        /// </summary>
        public static IEnumerable<T> DeserializeEnumerableContent<T>([NotNull] XmlReader input, [CanBeNull] params Type[] knownTypes)
        {
            if (input == null) { throw new ArgumentNullException("input"); }

            // An XmlReader at EOF returns Enumerable.Empty<T> at once.
            return !input.EOF
                ? DeserializeEnumerableContent(typeof(T), input, knownTypes).Cast<T>()
                : Enumerable.Empty<T>();
        }

        /// <summary>
        /// Used when deserializing an Enumerable of Objects
        /// </summary>
        public static IEnumerable<T> DeserializeEnumerableContent<T>([NotNull] StringBuilder input, [CanBeNull] params Type[] knownTypes)
        {
            if (input == null) { throw new ArgumentNullException("input"); }

            // A zero-length builder returns Enumerable.Empty<T> at once.
            return input.Length > 0
                ? DeserializeEnumerableContent(typeof(T), input, knownTypes).Cast<T>()
                : Enumerable.Empty<T>();
        }

        /// <summary>
        /// Used when deserializing an Enumerable of Objects
        /// </summary>
        public static IEnumerable<T> DeserializeEnumerableContent<T>([NotNull] Stream input, [CanBeNull] params Type[] knownTypes)
        {
            if (input == null) { throw new ArgumentNullException("input"); }

            // Same test as DeserializeEnumerable<T>: a stream that cannot seek always goes on to
            // be deserialized.
            if (!input.CanSeek || input.Position < input.Length)
            {
                IEnumerable x = DeserializeEnumerableContent(typeof(T), input, knownTypes);
                return x.Cast<T>();
            }

            return Enumerable.Empty<T>();
        }

        /// <summary>
        /// Get the Exception to throw when an invalid XML Element is encountered
        /// </summary>
        public static Exception GetInvalidXmlElementException([NotNull] XmlReader reader)
        {
            // - Verify
            if (reader == null) { throw new ArgumentNullException("reader"); }

            // - Get the Exception
            return GetInvalidXmlElementException(null, reader.Name);
        }

        /// <summary>
        /// Get the Exception to throw when an invalid XML Element is encountered
        /// </summary>
        public static Exception GetInvalidXmlElementException(string elementName)
        {
            // - Get the Exception
            return GetInvalidXmlElementException(null, elementName);
        }

        /// <summary>
        /// Get the Exception to throw when an invalid XML Element is encountered
        /// </summary>
        public static Exception GetInvalidXmlElementException(string objectName, string elementName)
        {
            // Picks the format from the object name. For example, ("Order", "Line") gives
            // "Order.SetValueFromXml() - Invalid Xml Element 'Line'", and (null, "Line") gives
            // "Invalid Xml Element 'Line'".
            string format = String.IsNullOrEmpty(objectName)
                ? INVALID_XML_ELEMENT_FORMAT
                : INVALID_OBJECT_XML_ELEMENT_FORMAT;

            // InvariantCulture keeps the message the same whatever the current thread culture is.
            string message = String.Format(CultureInfo.InvariantCulture, format, objectName, elementName);
            // The exception is returned, not thrown, so the caller throws it at the point where
            // the bad element was found.
            return new XmlException(message);
        }

        /// <summary>
        /// Indicates whether the value supbmitted contains an exception;
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool IsException([NotNull] Stream value)
        {
            // This overload makes no emptiness check, unlike the StringBuilder overload. The
            // stream goes straight to XmlSerialization.
            if (value == null) { throw new ArgumentNullException("value"); }
            return XmlSerialization.IsException(value);
        }

        /// <summary>
        /// Indicates whether the value supbmitted contains an exception;
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool IsException([NotNull] StringBuilder value)
        {
            if (value == null) { throw new ArgumentNullException("value"); }
            // A zero-length builder reports false and XmlSerialization is not called.
            return value.Length > 0 && XmlSerialization.IsException(value);
        }
        #endregion

        #region Serialize Methods
        /// <summary>
        /// Each two-argument Serialize applies DEFAULT_SUPPRESS_EMPTY (true) and forwards to the
        /// overload for the same output form.
        /// </summary>
        public static void Serialize([NotNull] object value, [NotNull] TextWriter output)
        {
            Serialize(value, DEFAULT_SUPPRESS_EMPTY, output);
        }

        public static void Serialize([NotNull] object value, [NotNull] XmlWriter output)
        {
            Serialize(value, DEFAULT_SUPPRESS_EMPTY, output);
        }

        public static void Serialize([NotNull] object value, [NotNull] StringBuilder output)
        {
            Serialize(value, DEFAULT_SUPPRESS_EMPTY, output);
        }

        public static void Serialize([NotNull] object value, [NotNull] Stream output)
        {
            Serialize(value, DEFAULT_SUPPRESS_EMPTY, output);
        }

        /// <summary>
        /// A supported type must be either IXmlConvertible or Exception. IXmlConvertible is tried
        /// first, so an exception type that also implements IXmlConvertible is written through the
        /// IXmlConvertible path.
        /// </summary>
        public static void Serialize([NotNull] object value, bool suppressEmpty, [NotNull] TextWriter output)
        {
            // - Verify
            if (value == null) { throw new ArgumentNullException("value"); }
            if (output == null) { throw new ArgumentNullException("output"); }

            Type type = value.GetType();
            if (XmlSerialization.Supports(type))
            {
                IXmlConvertible instance = value as IXmlConvertible;
                if (instance != null)
                {
                    XmlSerialization.Serialize(instance, suppressEmpty, output);
                }
                else
                {
                    Exception exception = value as Exception;
                    if (exception != null)
                    {
                        XmlSerialization.Serialize(exception, suppressEmpty, output);
                    }
                    else
                    {
                        // Reached when Supports accepts a type that is neither IXmlConvertible nor
                        // Exception. The exception thrown carries no message.
                        throw new InvalidOperationException();
                    }
                }
            }
            else
            {
                // Unsupported types are written by TypeConverterSerialization. suppressEmpty is
                // not passed on this path.
                TypeConverterSerialization.Serialize(value, output);
            }
        }

        /// <summary>
        /// Same dispatch as the TextWriter overload, writing to the caller's XmlWriter.
        /// </summary>
        public static void Serialize([NotNull] object value, bool suppressEmpty, [NotNull] XmlWriter output)
        {
            // - Verify
            if (value == null) { throw new ArgumentNullException("value"); }
            if (output == null) { throw new ArgumentNullException("output"); }

            Type type = value.GetType();
            if (XmlSerialization.Supports(type))
            {
                IXmlConvertible instance = value as IXmlConvertible;
                if (instance != null)
                {
                    XmlSerialization.Serialize(instance, suppressEmpty, output);
                }
                else
                {
                    Exception exception = value as Exception;
                    if (exception != null)
                    {
                        XmlSerialization.Serialize(exception, suppressEmpty, output);
                    }
                    else
                    {
                        throw new InvalidOperationException();
                    }
                }
            }
            else
            {
                TypeConverterSerialization.Serialize(value, output);
            }
        }

        /// <summary>
        /// Same dispatch as the TextWriter overload, appending to the caller's StringBuilder.
        /// </summary>
        public static void Serialize([NotNull] object value, bool suppressEmpty, [NotNull] StringBuilder output)
        {
            // - Verify
            if (value == null) { throw new ArgumentNullException("value"); }
            if (output == null) { throw new ArgumentNullException("output"); }

            Type type = value.GetType();
            if (XmlSerialization.Supports(type))
            {
                IXmlConvertible instance = value as IXmlConvertible;
                if (instance != null)
                {
                    XmlSerialization.Serialize(instance, suppressEmpty, output);
                }
                else
                {
                    Exception exception = value as Exception;
                    if (exception != null)
                    {
                        XmlSerialization.Serialize(exception, suppressEmpty, output);
                    }
                    else
                    {
                        throw new InvalidOperationException();
                    }
                }
            }
            else
            {
                TypeConverterSerialization.Serialize(value, output);
            }
        }

        public static void Serialize([NotNull] object value, bool suppressEmpty, [NotNull] Stream output)
        {
            // - Verify
            if (value == null) { throw new ArgumentNullException("value"); }
            if (output == null) { throw new ArgumentNullException("output"); }

            // leaveOpen is true, so disposing the writer flushes it but keeps output open for the
            // caller. The text is written in VellalorEncoding.Default.
            using (TextWriter writer = new SafeStreamWriter(output, VellalorEncoding.Default, true)) // Prevent the underlying stream from being closed
            {
                Serialize(value, suppressEmpty, writer);
            }
        }

        /// <summary>
        /// Returns a stream rewound to position 0, which the caller owns and must dispose. The
        /// stream is obtained from TemporaryStreamProvider through ItemProviderExtends.GetItem.
        /// </summary>
        public static Stream Serialize([NotNull] object value)
        {
            // - Verify
            if (value == null) { throw new ArgumentNullException("value"); }

            // - Prepare the output Stream
            Stream output = ItemProviderExtends.GetItem<Stream>(new TemporaryStreamProvider());

            try
            {
                Serialize(value, output);
                // Rewinding matters because the Deserialize(Stream) overloads treat a seekable
                // stream at its end as empty.
                output.Seek(0, SeekOrigin.Begin);
            }
            catch
            {
                // On any failure the stream is disposed before the exception is rethrown, so a
                // partly written stream never reaches the caller.
                output.Dispose();
                throw;
            }

            return output;
        }

        public static StringBuilder SerializeAsText([NotNull] object value)
        {
            // - Verify
            if (value == null) { throw new ArgumentNullException("value"); }

            // The null check is repeated by the two-argument overload.
            return SerializeAsText(value, DEFAULT_SUPPRESS_EMPTY);
        }

        public static StringBuilder SerializeAsText([NotNull] object value, bool suppressEmpty)
        {
            // - Verify
            if (value == null) { throw new ArgumentNullException("value"); }

            // - Serialize
            StringBuilder output = new StringBuilder();
            // Disposing the StringWriter does not discard its text. The StringBuilder keeps what
            // was written and is returned.
            using (TextWriter writer = new StringWriter(output))
            {
                Serialize(value, suppressEmpty, writer);
            }

            return output;
        }
        /// <summary>
        /// Overloads that take rootName forward it unchanged. rootName is not checked here, so a
        /// null or empty value is left to XmlSerialization.
        /// </summary>
        public static void SerializeCollection<T>(string rootName, [NotNull] IEnumerable<T> collection, [NotNull] TextWriter output) where T : IXmlConvertible
        {
            // - Verify
            if (collection == null) { throw new ArgumentNullException("collection"); }
            if (output == null) { throw new ArgumentNullException("output"); }

            // Writes with DEFAULT_SUPPRESS_EMPTY. The overloads with a suppressEmpty argument pass
            // the caller's choice instead.
            XmlSerialization.SerializeCollection(rootName, collection, DEFAULT_SUPPRESS_EMPTY, output);
        }

        public static void SerializeCollection<T>(string rootName, [NotNull] IEnumerable<T> collection, [NotNull] XmlWriter output) where T : IXmlConvertible
        {
            // - Verify
            if (collection == null) { throw new ArgumentNullException("collection"); }
            if (output == null) { throw new ArgumentNullException("output"); }

            XmlSerialization.SerializeCollection(rootName, collection, DEFAULT_SUPPRESS_EMPTY, output);
        }

        public static void SerializeCollection<T>(string rootName, [NotNull] IEnumerable<T> collection, [NotNull] StringBuilder output) where T : IXmlConvertible
        {
            // - Verify
            if (collection == null) { throw new ArgumentNullException("collection"); }
            if (output == null) { throw new ArgumentNullException("output"); }

            XmlSerialization.SerializeCollection(rootName, collection, DEFAULT_SUPPRESS_EMPTY, output);
        }

        public static void SerializeCollection<T>(string rootName, [NotNull] IEnumerable<T> collection, [NotNull] Stream output) where T : IXmlConvertible
        {
            // - Verify
            if (collection == null) { throw new ArgumentNullException("collection"); }
            if (output == null) { throw new ArgumentNullException("output"); }

            XmlSerialization.SerializeCollection(rootName, collection, DEFAULT_SUPPRESS_EMPTY, output);
        }

        public static void SerializeCollection<T>(string rootName, [NotNull] IEnumerable<T> collection, bool suppressEmpty, [NotNull] TextWriter output) where T : IXmlConvertible
        {
            // - Verify
            if (collection == null) { throw new ArgumentNullException("collection"); }
            if (output == null) { throw new ArgumentNullException("output"); }

            XmlSerialization.SerializeCollection(rootName, collection, suppressEmpty, output);
        }

        public static void SerializeCollection<T>(string rootName, [NotNull] IEnumerable<T> collection, bool suppressEmpty, [NotNull] XmlWriter output) where T : IXmlConvertible
        {
            // - Verify
            if (collection == null) { throw new ArgumentNullException("collection"); }
            if (output == null) { throw new ArgumentNullException("output"); }

            XmlSerialization.SerializeCollection(rootName, collection, suppressEmpty, output);
        }

        public static void SerializeCollection<T>(string rootName, [NotNull] IEnumerable<T> collection, bool suppressEmpty, [NotNull] StringBuilder output) where T : IXmlConvertible
        {
            // - Verify
            if (collection == null) { throw new ArgumentNullException("collection"); }
            if (output == null) { throw new ArgumentNullException("output"); }

            XmlSerialization.SerializeCollection(rootName, collection, suppressEmpty, output);
        }

        public static void SerializeCollection<T>(string rootName, [NotNull] IEnumerable<T> collection, bool suppressEmpty, [NotNull] Stream output) where T : IXmlConvertible
        {
            // - Verify
            if (collection == null) { throw new ArgumentNullException("collection"); }
            if (output == null) { throw new ArgumentNullException("output"); }

            XmlSerialization.SerializeCollection(rootName, collection, suppressEmpty, output);
        }

        /// <summary>
        /// Versions without rootName call the XmlSerialization overload that takes no root name.
        /// </summary>
        public static void SerializeCollection<T>([NotNull] IEnumerable<T> collection, [NotNull] TextWriter output) where T : IXmlConvertible
        {
            // - Verify
            if (collection == null) { throw new ArgumentNullException("collection"); }
            if (output == null) { throw new ArgumentNullException("output"); }

            XmlSerialization.SerializeCollection(collection, DEFAULT_SUPPRESS_EMPTY, output);
        }

        public static void SerializeCollection<T>([NotNull] IEnumerable<T> collection, [NotNull] XmlWriter output) where T : IXmlConvertible
        {
            // - Verify
            if (collection == null) { throw new ArgumentNullException("collection"); }
            if (output == null) { throw new ArgumentNullException("output"); }

            XmlSerialization.SerializeCollection(collection, DEFAULT_SUPPRESS_EMPTY, output);
        }

        public static void SerializeCollection<T>([NotNull] IEnumerable<T> collection, [NotNull] StringBuilder output) where T : IXmlConvertible
        {
            // - Verify
            if (collection == null) { throw new ArgumentNullException("collection"); }
            if (output == null) { throw new ArgumentNullException("output"); }

            XmlSerialization.SerializeCollection(collection, DEFAULT_SUPPRESS_EMPTY, output);
        }

        public static void SerializeCollection<T>([NotNull] IEnumerable<T> collection, [NotNull] Stream output) where T : IXmlConvertible
        {
            // - Verify
            if (collection == null) { throw new ArgumentNullException("collection"); }
            if (output == null) { throw new ArgumentNullException("output"); }

            XmlSerialization.SerializeCollection(collection, DEFAULT_SUPPRESS_EMPTY, output);
        }

        public static void SerializeCollection<T>([NotNull] IEnumerable<T> collection, bool suppressEmpty, [NotNull] TextWriter output) where T : IXmlConvertible
        {
            // - Verify
            if (collection == null) { throw new ArgumentNullException("collection"); }
            if (output == null) { throw new ArgumentNullException("output"); }

            XmlSerialization.SerializeCollection(collection, suppressEmpty, output);
        }

        public static void SerializeCollection<T>([NotNull] IEnumerable<T> collection, bool suppressEmpty, [NotNull] XmlWriter output) where T : IXmlConvertible
        {
            // - Verify
            if (collection == null) { throw new ArgumentNullException("collection"); }
            if (output == null) { throw new ArgumentNullException("output"); }

            XmlSerialization.SerializeCollection(collection, suppressEmpty, output);
        }

        public static void SerializeCollection<T>([NotNull] IEnumerable<T> collection, bool suppressEmpty, [NotNull] StringBuilder output) where T : IXmlConvertible
        {
            // - Verify
            if (collection == null) { throw new ArgumentNullException("collection"); }
            if (output == null) { throw new ArgumentNullException("output"); }

            XmlSerialization.SerializeCollection(collection, suppressEmpty, output);
        }

        public static void SerializeCollection<T>([NotNull] IEnumerable<T> collection, bool suppressEmpty, [NotNull] Stream output) where T : IXmlConvertible
        {
            // - Verify
            if (collection == null) { throw new ArgumentNullException("collection"); }
            if (output == null) { throw new ArgumentNullException("output"); }

            XmlSerialization.SerializeCollection(collection, suppressEmpty, output);
        }

        /// <summary>
        /// Checks whether the sequence has any item before writing, unlike SerializeCollection to a
        /// caller's stream. An empty sequence gives a stream with nothing written and no Seek call.
        /// </summary>
        public static Stream SerializeCollection<T>([NotNull] IEnumerable<T> collection) where T : IXmlConvertible
        {
            // - Verify
            if (collection == null) { throw new ArgumentNullException("collection"); }

            // - Prepare the output
            Stream output = ItemProviderExtends.GetItem<Stream>(new TemporaryStreamProvider());

            // - Serialize
            try
            {
                IEnumerable<T> nonEmptyCollection;
                // The sequence that TryGetAny hands back through its out parameter is the one
                // serialized, in place of the original collection.
                if (collection.TryGetAny(out nonEmptyCollection))
                {
                    // The writer is disposed before Seek so that its text has been flushed into
                    // output by the time the stream is rewound.
                    using (TextWriter writer = new SafeStreamWriter(output, VellalorEncoding.Default, true)) // Prevent the underlying stream from being closed
                    {
                        XmlSerialization.SerializeCollection(nonEmptyCollection, DEFAULT_SUPPRESS_EMPTY, writer);
                    }

                    output.Seek(0, SeekOrigin.Begin);
                }
            }
            catch
            {
                output.Dispose();
                throw;
            }

            return output;
        }

        /// <summary>
        /// An empty sequence returns an empty StringBuilder and XmlSerialization is never called.
        /// </summary>
        public static StringBuilder SerializeCollectionAsText<T>([NotNull] IEnumerable<T> collection) where T : IXmlConvertible
        {
            // - Verify
            if (collection == null) { throw new ArgumentNullException("collection"); }

            // - Prepare the output
            StringBuilder output = new StringBuilder();

            IEnumerable<T> nonEmptyCollection;
            if (collection.TryGetAny(out nonEmptyCollection))
            {
                // - Serialize
                using (TextWriter writer = new StringWriter(output))
                {
                    XmlSerialization.SerializeCollection(nonEmptyCollection, DEFAULT_SUPPRESS_EMPTY, writer);
                }
            }

            return output;
        }

        /// <summary>
        /// Same as the overload above, but rootName is passed through to XmlSerialization.
        /// </summary>
        public static StringBuilder SerializeCollectionAsText<T>(string rootName, [NotNull] IEnumerable<T> collection) where T : IXmlConvertible
        {
            // - Verify
            if (collection == null) { throw new ArgumentNullException("collection"); }

            // - Prepare the output
            StringBuilder output = new StringBuilder();

            IEnumerable<T> nonEmptyCollection;
            if (collection.TryGetAny(out nonEmptyCollection))
            {
                // - Serialize
                using (TextWriter writer = new StringWriter(output))
                {
                    XmlSerialization.SerializeCollection(rootName, nonEmptyCollection, DEFAULT_SUPPRESS_EMPTY, writer);
                }
            }

            return output;
        }

        /// <summary>
        /// Used when serializing an Enumerable of IXmlConvertible
        /// </summary>
        public static void SerializeEnumerableItems<T>([NotNull] IEnumerable<T> collection, [NotNull] TextWriter output) where T : IXmlConvertible
        {
            // - Verify
            if (collection == null) { throw new ArgumentNullException("collection"); }
            if (output == null) { throw new ArgumentNullException("output"); }

            // Forwards directly to XmlSerialization. Unlike SerializeCollectionAsText, no test for
            // an empty sequence is made here.
            XmlSerialization.SerializeEnumerableItems(collection, DEFAULT_SUPPRESS_EMPTY, output);
        }

        /// <summary>
        /// Used when serializing an Enumerable of IXmlConvertible
        /// </summary>
        public static void SerializeEnumerableItems<T>([NotNull] IEnumerable<T> collection, [NotNull] XmlWriter output) where T : IXmlConvertible
        {
            // - Verify
            if (collection == null) { throw new ArgumentNullException("collection"); }
            if (output == null) { throw new ArgumentNullException("output"); }

            XmlSerialization.SerializeEnumerableItems(collection, DEFAULT_SUPPRESS_EMPTY, output);
        }

        /// <summary>
        /// Used when serializing an Enumerable of IXmlConvertible
        /// </summary>
        public static void SerializeEnumerableItems<T>([NotNull] IEnumerable<T> collection, [NotNull] StringBuilder output) where T : IXmlConvertible
        {
            // - Verify
            if (collection == null) { throw new ArgumentNullException("collection"); }
            if (output == null) { throw new ArgumentNullException("output"); }

            XmlSerialization.SerializeEnumerableItems(collection, DEFAULT_SUPPRESS_EMPTY, output);
        }

        /// <summary>
        /// Used when serializing an Enumerable of IXmlConvertible
        /// </summary>
        public static void SerializeEnumerableItems<T>([NotNull] IEnumerable<T> collection, [NotNull] Stream output) where T : IXmlConvertible
        {
            // - Verify
            if (collection == null) { throw new ArgumentNullException("collection"); }
            if (output == null) { throw new ArgumentNullException("output"); }

            XmlSerialization.SerializeEnumerableItems(collection, DEFAULT_SUPPRESS_EMPTY, output);
        }

        /// <summary>
        /// Used when serializing an Enumerable of IXmlConvertible
        /// </summary>
        public static void SerializeEnumerableItems<T>([NotNull] IEnumerable<T> collection, bool suppressEmpty, [NotNull] TextWriter output) where T : IXmlConvertible
        {
            // - Verify
            if (collection == null) { throw new ArgumentNullException("collection"); }
            if (output == null) { throw new ArgumentNullException("output"); }

            XmlSerialization.SerializeEnumerableItems(collection, suppressEmpty, output);
        }

        /// <summary>
        /// Used when serializing an Enumerable of IXmlConvertible
        /// </summary>
        public static void SerializeEnumerableItems<T>([NotNull] IEnumerable<T> collection, bool suppressEmpty, [NotNull] XmlWriter output) where T : IXmlConvertible
        {
            // - Verify
            if (collection == null) { throw new ArgumentNullException("collection"); }
            if (output == null) { throw new ArgumentNullException("output"); }

            XmlSerialization.SerializeEnumerableItems(collection, suppressEmpty, output);
        }

        /// <summary>
        /// Used when serializing an Enumerable of IXmlConvertible
        /// </summary>
        public static void SerializeEnumerableItems<T>([NotNull] IEnumerable<T> collection, bool suppressEmpty, [NotNull] StringBuilder output) where T : IXmlConvertible
        {
            // - Verify
            if (collection == null) { throw new ArgumentNullException("collection"); }
            if (output == null) { throw new ArgumentNullException("output"); }

            XmlSerialization.SerializeEnumerableItems(collection, suppressEmpty, output);
        }

        /// <summary>
        /// Used when serializing an Enumerable of IXmlConvertible
        /// </summary>
        public static void SerializeEnumerableItems<T>([NotNull] IEnumerable<T> collection, bool suppressEmpty, [NotNull] Stream output) where T : IXmlConvertible
        {
            // - Verify
            if (collection == null) { throw new ArgumentNullException("collection"); }
            if (output == null) { throw new ArgumentNullException("output"); }

            XmlSerialization.SerializeEnumerableItems(collection, suppressEmpty, output);
        }
        #endregion

        #region Type Serialization
        /// <summary>
        /// Indicates whether a type is a valid IXmlConvertible type
        /// </summary>
        internal static bool IsValidType(Type type)
        {
            // _Sw adds this call's time to its running total. _SwPer, started next, times only
            // this call.
            _Sw.Start();

            _SwPer.Start();
            // A valid type must pass IsInstanceType, must not be an open generic definition, and
            // must implement IXmlConvertible. typeof(Holder<>) fails the second test even when
            // Holder<T> implements the interface.
            bool result = type.IsInstanceType()
                && !type.IsGenericTypeDefinition
                && typeof(IXmlConvertible).IsAssignableFrom(type);
            _Sw.Stop();

            _SwPer.Stop();
            // Calls that take over 50 ms are written to the debug output with the type's full name
            // and the elapsed time.
            if (_SwPer.ElapsedMilliseconds > 50)
            {
                Debug.WriteLine("{0}.IsValidType({1}) - Slow {2}ms", typeof(Serialization).FriendlyName(), type.FullName, _SwPer.ElapsedMilliseconds);
            }

            // Resetting means the next call's 50 ms test measures only that call.
            _SwPer.Reset();
            _Totalcount++;
            return result;
        }

        /// <summary>
        /// Throws InvalidOperationException naming the type when IsValidType rejects it.
        /// CreateObject relies on this check before it instantiates anything.
        /// </summary>
        internal static void VerifyType(Type type)
        {
            if (!IsValidType(type))
            {
                throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, "Type '{0}' is not valid", type.Name));
            }
        }
        #endregion

        #region Initialize

        /// <summary>
        /// Set only by Initialize and never cleared.
        /// </summary>
        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// Only sets IsInitialized. The type registry is not built here; it is created on the first
        /// access to NamedTypes.
        /// </summary>
        public static void Initialize()
        {
            IsInitialized = true;
        }
        #endregion

        #region Object Type Creation

        /// <summary>
        /// Validates the type with VerifyType, then creates it with Activator.CreateInstance, which
        /// needs a public parameterless constructor. Any failure is written to the debug output and
        /// rethrown unchanged.
        /// </summary>
        public static IXmlConvertible CreateObject([NotNull] Type type)
        {
            // - Verify
            if (type == null) { throw new ArgumentNullException("type"); }
            VerifyType(type);

            // - Create Entity
            try
            {
                IXmlConvertible result = CreateInstance(type) as IXmlConvertible;
                // The as-cast is checked even though VerifyType already required IXmlConvertible,
                // so a null result from creation also ends in InvalidOperationException.
                if (result == null)
                {
                    throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, "CreateObject '{0}'", type.Name));
                }

                return result;
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex);
                // A bare throw keeps the original stack trace.
                throw;
            }
        }

        private static object CreateInstance([NotNull] Type type)
        {
            return Activator.CreateInstance(type);
        }
        #endregion

        #region Type Management


        /// <summary>
        /// Creates NamedTypeDictionary on first access. That construction scans
        /// AssemblyTypeCache.Default and names every valid type, so the first registry lookup or
        /// RegisterType call bears that cost.
        /// </summary>
        private static NamedTypeDictionary NamedTypes
        {
            get
            {
                if (_NamedTypes == null)
                {
                    _NamedTypes = new NamedTypeDictionary();
                }

                return _NamedTypes;
            }
        }

        /// <summary>
        /// Throws InvalidOperationException for types that are not IXmlConvertible or fail
        /// IsInstanceType. Otherwise returns the name, computing and caching it on first request.
        /// </summary>
        public static string GetTypeName([NotNull] Type type)
        {
            // - Verify
            if (type == null) { throw new ArgumentNullException("type"); }

            return _NameProvider.GetName(type);
        }

        /// <summary>
        /// Names the runtime type of instance, which may be a subclass of the declared type.
        /// </summary>
        public static string GetTypeName([NotNull] IXmlConvertible instance)
        {
            // - Verify
            if (instance == null) { throw new ArgumentNullException("instance"); }

            return _NameProvider.GetName(instance);
        }

        /// <summary>
        /// Throws when no type matches, whereas TryGetType returns false.
        /// </summary>
        public static Type GetType<T>([NotNull] string typeName, [CanBeNull] params Type[] knownTypes) where T : IXmlConvertible
        {
            return GetType(typeof(T), typeName, knownTypes);
        }

        public static bool TryGetType<T>([CanBeNull] string typeName, [CanBeNull] Type[] knownTypes, out Type result) where T : IXmlConvertible
        {
            return TryGetType(typeof(T), typeName, knownTypes, out result);
        }

        /// <summary>
        /// A null base type, a null or empty name, or a base type outside IXmlConvertible returns
        /// false with result null instead of throwing. TryGetAssignableType can still throw when a
        /// name matches several types.
        /// </summary>
        public static bool TryGetType([CanBeNull] Type type, [CanBeNull] string typeName, [CanBeNull] Type[] knownTypes, out Type result)
        {
            result = null;

            return type != null
                && !string.IsNullOrEmpty(typeName)
                && typeof(IXmlConvertible).IsAssignableFrom(type)
                && NamedTypes.TryGetAssignableType(type, typeName, knownTypes, out result);
        }

        /// <summary>
        /// Fast path: when typeName is the type's own serialization name, the type itself is
        /// returned without touching NamedTypes, so no registry is built. For example, a type Order
        /// with no alias and typeName "Order" returns Order directly.
        /// </summary>
        internal static Type GetType([NotNull] Type type, [NotNull] string typeName, [CanBeNull] Type[] knownTypes)
        {
            // - Verify
            if (type == null) { throw new ArgumentNullException("type"); }
            if (typeName == null) { throw new ArgumentNullException("typeName"); }
            // A null name and an empty name are rejected with different exception types.
            if (typeName == string.Empty) { throw new ArgumentEmptyException("typeName"); }

            // - Get the Type
            string result;
            if (_NameProvider.TryGetName(type, out result)
                && result == typeName)
            {
                return type;
            }

            // Otherwise the registry resolves the name and throws InvalidOperationException when
            // nothing assignable to type matches.
            return NamedTypes.GetAssignableType(type, typeName, knownTypes);
        }

        /// <summary>
        /// Register a Type, basically required for non-public types
        /// otherwise Serialization will try to re-register providing a warning
        /// </summary>
        public static void RegisterType([NotNull] Type type)
        {
            // - Verify
            if (type == null) { throw new ArgumentNullException("type"); }

            // - Register if required
            NamedTypes.Register(type);
            // The type has already been added by this point, so public types are registered too.
            // The message is debug output only and does not stop or undo the registration.
            if (type.IsPublic)
            {
                // - Notify
                Debug.WriteLine("{0}.RegisterType({1}) - no longer needed", typeof(Serialization).FriendlyName(), type.Name);
            }
        }

        /// <summary>
        /// Register a Type, basically required for non-public types
        /// otherwise Serialization will try to re-register providing a warning
        /// </summary>
        public static void RegisterType<T>() where T : IXmlConvertible
        {
            // - Register
            RegisterType(typeof(T));
        }

        /// <summary>
        /// Register multiple types
        /// </summary>
        public static void RegisterType([NotNull] params Type[] types)
        {
            // - Verify
            if (types == null) { throw new ArgumentNullException("types"); }

            // - Register
            foreach (Type type in types)
            {
                // Types are registered in array order. If one throws, for example a null element
                // or a type without a name, the types before it stay registered.
                RegisterType(type);
            }
        }
        #endregion

        /// <summary>
        /// Computes the element name for an IXmlConvertible type and keeps it in a per-type cache
        /// that is locked on every read and write.
        /// </summary>
        private class SerializationNameProvider
        {
            /// <summary>
            /// Maps each type to its computed name. Entries are never removed, so the cache grows
            /// by one entry for each distinct type named.
            /// </summary>
            private IDictionary<Type, string> _CachedTypeNames;

            public SerializationNameProvider()
            {
                _CachedTypeNames = new Dictionary<Type, string>();
            }

            /// <summary>
            /// Names the runtime type of value, not a declared base type.
            /// </summary>
            public string GetName([NotNull] IXmlConvertible value)
            {
                // - Verify
                if (value == null) { throw new ArgumentNullException("value"); }

                // - Get the name
                return GetName(value.GetType());
            }

            /// <summary>
            /// Turns each TryGetName failure into an InvalidOperationException, with its own
            /// message for each of the two type checks.
            /// </summary>
            public string GetName([NotNull] Type type)
            {
                // - Verify
                if (type == null) { throw new ArgumentNullException("type"); }
                if (!typeof(IXmlConvertible).IsAssignableFrom(type)) { throw new InvalidOperationException("Invalid type"); }
                if (!type.IsInstanceType()) { throw new InvalidOperationException("Type is not creatable"); }

                // - Get the Name
                string result;
                if (!TryGetName(type, out result))
                {
                    // Reached when a type passes both checks but its computed name is null.
                    throw new InvalidOperationException();
                }

                return result;
            }

            /// <summary>
            /// Each name is computed once per type. A type that fails the up-front checks is not
            /// cached, so it is checked again on every call.
            /// </summary>
            public bool TryGetName(Type value, out string result)
            {
                result = null;

                if (value == null
                    || !typeof(IXmlConvertible).IsAssignableFrom(value)
                    || !value.IsInstanceType())
                {
                    return false;
                }

                // - Get from cache if possible
                lock (_CachedTypeNames)
                {
                    if (_CachedTypeNames.TryGetValue(value, out result))
                    {
                        // A cached null name counts as a failure, so a null result is remembered
                        // and not recomputed.
                        return result != null;
                    }
                }

                // - Get the default name
                string typeName = value.Name;

                // - Resolve for Generic Constructed Types Name
                if (typeName.Contains(GENERIC_ARGUMENT_COUNT_PREFIX))
                {
                    // Generic constructed types, whose Name contains the backtick, are named by
                    // their simplified assembly-qualified name encoded with
                    // XmlElementNameEncoding. Aliases are not consulted for them.
                    // TryGetAssemblyQualifiedType decodes such names again when resolving them.
                    string simplifiedAssemblyQualifiedName = Reflection.TypeHelper.GetSimplifiedAssemblyQualifiedName(value);
                    result = XmlElementNameEncoding.ElementNameEncoding.Encode(simplifiedAssemblyQualifiedName);
                }
                else if (!TryGetSerializationTypeNameAlias(value, out result)) // - Get the Alias Name if there is one
                {
                    // A non-generic type without an XmlAliasAttribute uses its plain CLR Name with
                    // no namespace. Two classes with the same name in different namespaces
                    // therefore share one name, which is why NamedTypeDictionary keeps a list of
                    // types per name.
                    result = typeName;
                }

                // The cache is shared through the static _NameProvider, so it is read and written
                // under its lock.
                lock (_CachedTypeNames)
                {
                    // The indexer overwrites any entry another thread stored in the meantime,
                    // where Add would throw on the duplicate key.
                    _CachedTypeNames[value] = result;
                }
                return result != null;
            }

            /// <summary>
            /// A name containing the marker "_60_" is decoded and resolved through
            /// TypeHelper.GetType. Any other name returns false at once. Contains is called on the
            /// name, so callers pass only non-empty names.
            /// </summary>
            public static bool TryGetAssemblyQualifiedType(string encodedAssemblyQualifiedName, out Type result)
            {
                result = null;

                if (encodedAssemblyQualifiedName.Contains("_60_"))
                {
                    string assemblyQualifiedName = XmlElementNameEncoding.ElementNameEncoding.Decode(encodedAssemblyQualifiedName);
                    result = Reflection.TypeHelper.GetType(assemblyQualifiedName);
                }

                return result != null;
            }

            private static bool TryGetSerializationTypeNameAlias(Type type, out string result)
            {
                // When the type carries an XmlAliasAttribute, the first name this query yields
                // becomes the result. With none, it returns false and TryGetName falls back to the
                // CLR name.
                return ExtensionMethods.GetCustomAttributes<XmlAliasAttribute>(type).Select(x => x.Name).TryGetFirst(out result);
            }
        }

        /// <summary>
        /// Maps each serialization name to the types that carry it, and caches resolved lookups
        /// keyed by base type, name and known types.
        /// </summary>
        private class NamedTypeDictionary
        {
            private IDictionary<CachedResultKey, Type> _CachedResults;
            /// <summary>
            /// One name can map to several types, for example two classes both named Item in
            /// different namespaces.
            /// </summary>
            private IDictionary<string, IList<Type>> _NameToTypesDictionary;

            public NamedTypeDictionary()
            {
                _NameToTypesDictionary = new Dictionary<string, IList<Type>>();
                _CachedResults = new Dictionary<CachedResultKey, Type>(new CachedResultKeyComparer());
                // Every type that passes IsValidType is added under its name. This scan is also
                // what drives the IsValidType timers reported below.
                foreach (Type type in Reflection.AssemblyTypeCache.Default.AllTypes.Where(IsValidType))
                {
                    Add(type);
                }

                // Logs the IsValidType call count and total time from the shared stopwatch. Both
                // figures include calls made before and outside this scan.
                Debug.WriteLine("{0}.ctor() - x{1}, {2}ms", typeof(Serialization).FriendlyName(), Serialization._Totalcount, Serialization._Sw.ElapsedMilliseconds);
            }

            private void Add(Type type)
            {
                // GetName throws for a type that is not IXmlConvertible or fails IsInstanceType,
                // so registering such a type fails here.
                string name = _NameProvider.GetName(type);
                IList<Type> types;
                if (!_NameToTypesDictionary.TryGetValue(name, out types))
                {
                    types = new List<Type>();
                    _NameToTypesDictionary[name] = types;
                }

                // Duplicates are skipped, so registering a type twice leaves a single entry in its
                // list.
                if (!types.Contains(type))
                {
                    types.Add(type);
                }
            }

            /// <summary>
            /// Wraps TryGetAssignableType and throws when it fails. An empty typeName is reported
            /// here as ArgumentNullException, unlike GetType's ArgumentEmptyException.
            /// </summary>
            public Type GetAssignableType([NotNull] Type type, string typeName, Type[] knownTypes)
            {
                // - Verify
                if (type == null) { throw new ArgumentNullException("type"); }
                if (string.IsNullOrEmpty(typeName)) { throw new ArgumentNullException("typeName"); }

                // - Get the assignable type
                Type result;
                if (!TryGetAssignableType(type, typeName, knownTypes, out result))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Unable to locate type '{0}' which is assignable to '{1}'", typeName, type.Name));
                }

                return result;
            }

            /// <summary>
            /// Adds the type to the name lists only; _CachedResults is not cleared. A lookup that
            /// already succeeded keeps its earlier answer, while one that failed before can now
            /// succeed.
            /// </summary>
            public void Register([NotNull] Type type)
            {
                // - Verify
                if (type == null) { throw new ArgumentNullException("type"); }

                Add(type);
            }

            /// <summary>
            /// Resolution order: an encoded assembly-qualified name, then the base type's own name,
            /// then known types carrying the name, then registered types carrying it, and finally
            /// the base type itself when nothing matches. The result must be assignable to type.
            /// Successes are cached per key.
            /// </summary>
            public bool TryGetAssignableType([CanBeNull] Type type, [CanBeNull] string typeName, [CanBeNull] Type[] knownTypes, out Type result)
            {
                result = null;

                if (type == null || string.IsNullOrEmpty(typeName))
                {
                    return false;
                }

                // The key holds the knownTypes array as passed, so two calls with element-wise
                // equal arrays share one cache entry.
                CachedResultKey key = new CachedResultKey(type, typeName, knownTypes);
                if (!_CachedResults.TryGetValue(key, out result))
                {
                    Type actualType;
                    // Step 1: a name that decodes to an assembly-qualified type wins outright,
                    // without consulting knownTypes or the registry.
                    if (!SerializationNameProvider.TryGetAssemblyQualifiedType(typeName, out actualType))
                    {
                        string name;
                        // Step 2: if the requested base type itself carries this name, the base
                        // type is used.
                        if (_NameProvider.TryGetName(type, out name)
                            && typeName == name)
                        {
                            actualType = type;
                        }
                        else
                        {
                            // If there are known types of the matching type then attempt to get the type from these
                            // NOTE: Getting it from the know types is preferrable as these types can generally be deserialized
                            List<Type> candidates = new List<Type>();
                            if (knownTypes != null && knownTypes.Length > 0)
                            {
                                // Step 3: known types that are assignable to the base and carry
                                // the name come first in the candidate list.
                                candidates.AddRange(knownTypes.Where(x => type.IsAssignableFrom(x) && typeName == _NameProvider.GetName(x)));
                            }

                            // If there is already a matching type then look for it in there
                            IList<Type> sameNamedTypes;
                            // Step 4: registered types with the same name that are assignable to
                            // the base are added after the known types.
                            if (_NameToTypesDictionary.TryGetValue(typeName, out sameNamedTypes))
                            {
                                // A type that appears in both knownTypes and the registry is added
                                // only once, from knownTypes.
                                candidates.AddRange(sameNamedTypes.Where(x => type.IsAssignableFrom(x) && !candidates.Contains(x)));
                            }

                            // Pick the first precedence match, ie 
                            // 1. From know types if there are any
                            // 2. From type cache
                            // 3. Fallback to the default
                            switch (candidates.Count)
                            {
                                // No candidate: fall back to the base type when IsInstanceType
                                // accepts it. Otherwise actualType stays null and the lookup
                                // fails.
                                case 0:
                                    if (type.IsInstanceType())
                                    {
                                        actualType = type;
                                    }

                                    break;

                                // Exactly one candidate is taken even when its CLR Name differs
                                // from typeName, as happens for an aliased type.
                                case 1:
                                    actualType = candidates[0];
                                    break;

                                // Several candidates: choose one whose CLR Name equals typeName,
                                // or throw if there is none. For example, "Widget" matching
                                // Shop.Widget and Legacy.OldWidget (aliased "Widget") resolves to
                                // Shop.Widget.
                                default:
                                    if (!candidates.TryGetFirst(x => x.Name == typeName, out actualType))
                                    {
                                        throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Type name '{0}' resolves to multiple types", typeName));
                                    }

                                    break;
                            }
                        }
                    }

                    // Step 1 can return any type, so assignability is checked again here and a
                    // mismatch fails the lookup.
                    if (actualType != null && !type.IsAssignableFrom(actualType))
                    {
                        actualType = null;
                    }

                    // Only successes are cached. A failed lookup is resolved again in full on the
                    // next call.
                    if (actualType != null)
                    {
                        // The cache is read again before writing, so an entry that is already
                        // present is kept and returned.
                        if (!_CachedResults.TryGetValue(key, out result))
                        {
                            result = actualType;
                            _CachedResults[key] = result;
                        }
                    }
                }

                return result != null;
            }

            /// <summary>
            /// Lookup key for cached resolutions. NamedTypeDictionary compares keys through
            /// CachedResultKeyComparer, which calls Equals.
            /// </summary>
            private class CachedResultKey : IEquatable<CachedResultKey>
            {
                /// <summary>
                /// The array is stored by reference, exactly as the caller passed it.
                /// </summary>
                public readonly Type[] KnownTypes;
                public readonly Type Type;
                public readonly string TypeName;

                public CachedResultKey(Type type, string typeName, Type[] knownTypes)
                {
                    Type = type;
                    TypeName = typeName;
                    KnownTypes = knownTypes;
                }

                public bool Equals(CachedResultKey other)
                {
                    // TypeName uses ordinal string equality, so names that differ only in case
                    // form different keys.
                    return other != null && Type == other.Type && TypeName == other.TypeName && KnownTypesEquals(KnownTypes, other.KnownTypes);
                }

                private static bool KnownTypesEquals(Type[] knownTypes1, Type[] knownTypes2)
                {
                    // Null and empty arrays count as equal: null against new Type[0] is equal, and
                    // either against [A] is not.
                    if (knownTypes1 == null || knownTypes1.Length == 0) { return knownTypes2 == null || knownTypes2.Length == 0; }
                    if (knownTypes2 == null || knownTypes2.Length == 0) { return false; }
                    if (knownTypes1.Length != knownTypes2.Length) { return false; }

                    // Once the lengths match, comparing the elements is left to SequentialEquals.
                    return knownTypes1.SequentialEquals(knownTypes2);
                }
            }

            /// <summary>
            /// Supplied to the _CachedResults dictionary so that keys compare by content instead of
            /// by reference.
            /// </summary>
            private class CachedResultKeyComparer : IEqualityComparer<CachedResultKey>
            {
                public bool Equals(CachedResultKey x, CachedResultKey y)
                {
                    // Two keys count as equal when their type, name and known types are equal.
                    return x == null ? y == null : x.Equals(y);
                }

                /// <summary>
                /// Multiplication binds tighter than XOR, so this computes Type ^ (TypeName * 397)
                /// ^ (known * 397). For hashes 10, 1 and 0 the result is 10 ^ 397 ^ 0 = 391.
                /// </summary>
                public int GetHashCode(CachedResultKey obj)
                {
                    if (obj == null) { throw new ArgumentNullException("obj"); }
                    // The known-type hash XORs each element, so it ignores order: [A, B] and [B,
                    // A] hash alike. A null TypeName throws,
                    // but TryGetAssignableType rejects null or empty names before it builds a key.
                    return obj.Type.GetHashCode() ^ obj.TypeName.GetHashCode() * 397 ^ GetHashCode(obj.KnownTypes) * 397;
                }

                /// <summary>
                /// XORs each element's hash times 397. Repeated elements cancel, so [A, A] hashes
                /// to 0 just like null or an empty array, which also keeps null and empty in step
                /// with KnownTypesEquals.
                /// </summary>
                private static int GetHashCode(Type[] knownTypes)
                {
                    int hash = 0;
                    if (knownTypes != null && knownTypes.Length > 0)
                    {
                        foreach (Type knownType in knownTypes)
                        {
                            // In the default unchecked context a large product wraps around
                            // instead of throwing.
                            hash ^= knownType.GetHashCode() * 397;
                        }
                    }

                    return hash;
                }
            }
        }

        #region Fields
        /// <summary>
        /// Backing field for NamedTypes. It stays null until NamedTypes is first read.
        /// </summary>
        private static NamedTypeDictionary _NamedTypes;
        #endregion
    }
}
