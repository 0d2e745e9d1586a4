namespace Vellalor.digiTICKET.Utilities.Xml
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Web;
    using System.Xml;
    using Vellalor.digiTICKET.Utilities.Annotations;
    using Vellalor.digiTICKET.Utilities.Converters;
    using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;
    using Vellalor.digiTICKET.Utilities.IO;
    using Vellalor.digiTICKET.Utilities.Localization;
    using Vellalor.digiTICKET.Utilities.Providers;

    /// <summary> Provides extension methods for the <see cref="XmlReader"/> type. </summary>
    public static class XmlReaderExtends
    {
        /// <summary>
        /// The type names below are compared against Type.FullName in ReadContentAsImp, so each
        /// must match the framework's full name exactly or that type falls through to the default
        /// branch.
        /// </summary>
        private const string BOOLEAN_FULLNAME = "System.Boolean";
        private const string BYTE_FULLNAME = "System.Byte";
        private const uint CAN_READ_CONTENT_AS_BITMAP = 123324;
        private const string DATETIME_FULLNAME = "System.DateTime";
        private const string DECIMAL_FULLNAME = "System.Decimal";
        private const string DOUBLE_FULLNAME = "System.Double";
        private const string FLOAT_FULLNAME = "System.Single";
        private const string GUID_FULLNAME = "System.Guid";
        private const string INT16_FULLNAME = "System.Int16";
        private const string INT32_FULLNAME = "System.Int32";
        private const string INT64_FULLNAME = "System.Int64";
        private const string STRING_FULLNAME = "System.String";
        private const string TIMESPAN_FULLNAME = "System.TimeSpan";
        private const string UINT16_FULLNAME = "System.UInt16";
        private const string UINT32_FULLNAME = "System.UInt32";
        private const string UINT64_FULLNAME = "System.UInt64";
        /// <summary>
        /// Only these four characters are trimmed; other Unicode whitespace is kept.
        /// </summary>
        internal static readonly Char[] WhitespaceChars = new[] {' ', '\t', '\n', '\r'};

        /// <summary>
        /// Node types whose value ReadContentAsRawStringImp reads as plain text; any other node
        /// type is returned as its outer XML instead.
        /// </summary>
        private static readonly XmlNodeType[] _ContentNodeTypes = {
                                                                      XmlNodeType.Text,
                                                                      XmlNodeType.SignificantWhitespace,
                                                                      XmlNodeType.Whitespace,
                                                                      XmlNodeType.CDATA,
                                                                  };

        #region Private Methods

        /// <summary>
        /// Appends the reader's line and position when the reader exposes IXmlLineInfo, formatted
        /// invariantly so messages do not vary with the thread culture.
        /// </summary>
        private static String AddLineInfo(String message, IXmlLineInfo lineInfo)
        {
            // A reader that does not implement IXmlLineInfo leaves the message unchanged.
            if (lineInfo != null) { message += String.Format(CultureInfo.InvariantCulture, " Line {0}, position {1}.", lineInfo.LineNumber, lineInfo.LinePosition); }
            return message;
        }

        /// <summary>
        /// Bit n of the bitmap is set when the node type with numeric value n may be read as
        /// content, so the node type's integer value is the shift count.
        /// </summary>
        private static Boolean CanReadContentAs(XmlNodeType nodeType)
            => ((CAN_READ_CONTENT_AS_BITMAP & (1 << (Int32)nodeType)) != 0);

        /// <summary>
        /// Types handled by XmlSerialization may also start on an element, because they are
        /// deserialized from child markup rather than from text.
        /// </summary>
        private static Boolean CanReadContentAs(Type type, XmlNodeType nodeType)
            => (XmlSerialization.Supports(type) && nodeType == XmlNodeType.Element) || CanReadContentAs(nodeType);

        /// <summary>
        /// Dictionary and enumerable reads use this check: the reader may be on the first child
        /// element or on any node that can be read as content, such as the end element.
        /// </summary>
        private static Boolean CanReadContentAsRaw(XmlNodeType nodeType)
            => (nodeType == XmlNodeType.Element) || CanReadContentAs(nodeType);

        /// <summary>
        /// Builds an InvalidOperationException naming the calling method and the current node type,
        /// with line info when available.
        /// </summary>
        private static Exception CreateReadContentAsException(XmlReader reader, String methodName) => CreateReadContentAsException(reader, methodName, null);

        private static Exception CreateReadContentAsException(XmlReader reader, String methodName, Exception error)
            => CreateXmlException(reader, String.Format(CultureInfo.InvariantCulture, "The {0} method is not supported on node type {1}", methodName, reader.NodeType), error);

        /// <summary> Creates an unexpected element exception. </summary>
        /// <param name="reader"> The reader. </param>
        /// <returns> System.Exception. </returns>
        public static Exception CreateUnexpectedElementException([NotNull] this XmlReader reader)
        {
            // Builds the message before reading on, because the loop below moves the reader and
            // changes NodeType and Name.
            if (reader == null) { throw new ArgumentNullException("reader"); }
            var message = reader.NodeType == XmlNodeType.Element
                              ? String.Format(CultureInfo.InvariantCulture, "Unexpected XML element '{0}'", reader.Name)
                              : "Unexpected XML element";
            // The labels collect the names of the enclosing elements so the message shows where
            // the unexpected element sat.
            var labels = new List<string>();
            var depth = reader.Depth;
            while (true)
            {
                // Skips everything at or below the current depth, stopping on the first node
                // shallower than where it started. This consumes the reader: afterwards it is
                // positioned past the elements read, and usually at the end of the document.
                while (reader.Read() && reader.Depth >= depth) { }
                // Stops when the shallower node is not a closing tag, which includes the end of
                // input where Read returns false.
                if (reader.NodeType != XmlNodeType.EndElement) { break; }
                // Inserting at the front keeps outermost-first order. For example, an unexpected
                // element inside <a><b> meets </b>, then </a>, and yields "a/b".
                labels.Insert(0, reader.Name);
                // The next pass skips the rest of the parent's siblings, so each closing ancestor
                // is recorded once.
                depth = reader.Depth;
            }
            // With no enclosing elements the message ends in a space followed by an empty path.
            message += " " + labels.JoinFormat("/");
            return CreateXmlException(reader, message);
        }

        /// <summary> Creates an unexpected element exception. </summary>
        /// <param name="reader"> The reader. </param>
        /// <param name="error"> The error. </param>
        /// <returns> System.Exception. </returns>
        public static Exception CreateUnexpectedElementException([NotNull] this XmlReader reader, Exception error)
        {
            // The message and path are built the same way as the overload without an error.
            if (reader == null) { throw new ArgumentNullException("reader"); }
            var message = reader.NodeType == XmlNodeType.Element
                              ? String.Format(CultureInfo.InvariantCulture, "Unexpected XML element '{0}'", reader.Name)
                              : "Unexpected XML element";
            var labels = new List<string>();
            var depth = reader.Depth;
            while (true)
            {
                // Reads to the closing tag of each ancestor in turn, consuming the reader.
                while (reader.Read() && reader.Depth >= depth) { }
                if (reader.NodeType != XmlNodeType.EndElement) { break; }
                labels.Insert(0, reader.Name);
                depth = reader.Depth;
            }
            message += " " + labels.JoinFormat("/");
            return CreateXmlException(reader, message);
        }

        private static Exception CreateXmlException(XmlReader reader, String message) => CreateXmlException(reader, message, null);

        /// <summary>
        /// Every helper failure surfaces as InvalidOperationException, with the optional inner
        /// error kept as InnerException.
        /// </summary>
        private static Exception CreateXmlException(XmlReader reader, String message, Exception error) => new InvalidOperationException(AddLineInfo(message, reader as IXmlLineInfo), error);

        /// <summary>
        /// Precondition: the content read must have stopped on the element's closing tag. Reading
        /// past it leaves the reader on the node after the element.
        /// </summary>
        private static void FinishReadElementContentAs(XmlReader reader)
        {
            // Any node other than the closing tag, such as trailing mixed content, fails here
            // rather than being silently skipped.
            if (reader.NodeType != XmlNodeType.EndElement) { throw new XmlException(String.Format(CultureInfo.InvariantCulture, "Invalid node type '{0}'.  Expecting '{1}'", reader.NodeType, XmlNodeType.EndElement)); }
            reader.Read();
        }

        /// <summary>
        /// Returns the content of the current node as the specified type.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="returnType">Type of the return.</param>
        /// <param name="knownTypes">The known types.</param>
        /// <returns>System.Object.</returns>
        public static Object ReadContentAs([NotNull] this XmlReader reader, [NotNull] Type returnType, params Type[] knownTypes)
        {
            // The public ReadContentAs methods check arguments and the node type before any read,
            // so a rejected call leaves the reader unmoved.
            if (reader == null) { throw new ArgumentNullException("reader"); }
            if (returnType == null) { throw new ArgumentNullException("returnType"); }
            // The method name in the message includes the requested type name so the failing call
            // can be told apart from the others.
            if (!CanReadContentAs(returnType, reader.NodeType)) { throw CreateReadContentAsException(reader, String.Format(CultureInfo.InvariantCulture, "ReadContentAs({0})", returnType.Name)); }

            // Unlike the element forms, this reads only the current content and does not consume a
            // surrounding start or end tag.
            return ReadContentAsImp(reader, returnType, knownTypes);
        }

        /// <summary>
        /// Returns the content of the current node as the specified type.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="reader">The reader.</param>
        /// <returns>T.</returns>
        public static T ReadContentAs<T>([NotNull] this XmlReader reader) => (T)ReadContentAs(reader, typeof(T), (Type[])null);

        /// <summary>
        /// Returns the content of the current node as the specified type.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="reader">The reader.</param>
        /// <param name="knownTypes">The known types.</param>
        /// <returns>T.</returns>
        public static T ReadContentAs<T>([NotNull] this XmlReader reader, params Type[] knownTypes) => (T)ReadContentAs(reader, typeof(T), knownTypes);

        /// <summary>
        /// Returns the content of the current node as the type defined by converter.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="converter">The converter.</param>
        /// <returns>Returns an object of type defined by converter.</returns>
        public static Object ReadContentAs([NotNull] this XmlReader reader, TypeConverter converter)
        {
            if (reader == null) { throw new ArgumentNullException("reader"); }
            if (converter == null) { throw new ArgumentNullException("converter"); }
            // The converter overload accepts only the node types in the bitmap; it has no element
            // path for serializable types.
            if (!CanReadContentAs(reader.NodeType)) { throw CreateReadContentAsException(reader, String.Format(CultureInfo.InvariantCulture, "ReadContentAs({0})", converter.GetType().Name)); }

            return ReadContentAsImp(reader, converter);
        }

        /// <summary>
        /// Returns the content of the current node as the specified type.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="type">The type.</param>
        /// <param name="converter">The converter.</param>
        /// <returns>System.Object.</returns>
        /// <exception cref="XmlException"></exception>
        public static Object ReadContentAs([NotNull] this XmlReader reader, [NotNull] Type type, TypeConverter converter)
        {
            if (reader == null) { throw new ArgumentNullException("reader"); }
            if (type == null) { throw new ArgumentNullException("type"); }
            if (converter == null) { throw new ArgumentNullException("converter"); }
            // The type argument only decides which node types are accepted; the value itself comes
            // from the converter.
            if (!CanReadContentAs(type, reader.NodeType)) { throw CreateReadContentAsException(reader, String.Format(CultureInfo.InvariantCulture, "ReadContentAs({0}, {1})", type.Name, converter.GetType().Name)); }

            return ReadContentAsImp(reader, converter);
        }

        /// <summary>
        /// Returns the content of the current node as the type defined by converter.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="reader">The reader.</param>
        /// <param name="converter">The converter.</param>
        /// <returns>T.</returns>
        public static T ReadContentAs<T>([NotNull] this XmlReader reader, [NotNull] TypeConverter converter) => (T)ReadContentAs(reader, typeof(T), converter);

        /// <summary>
        /// Returns the content of the current node as a base64 encoded array of bytes
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns>Returns contents of current node as array of base64 encoded bytes.</returns>
        public static Byte[] ReadContentAsBase64([NotNull] this XmlReader reader)
        {
            if (reader == null) { throw new ArgumentNullException("reader"); }
            if (!CanReadContentAs(reader.NodeType)) { throw CreateReadContentAsException(reader, "ReadContentAsBase64"); }

            return ReadContentAsBase64Imp(reader);
        }

        /// <summary>
        /// Returns the content of the current node as a base64 encoded array of bytes
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="outputStream">The output stream.</param>
        public static void ReadContentAsBase64([NotNull] this XmlReader reader, Stream outputStream)
        {
            if (reader == null) { throw new ArgumentNullException("reader"); }
            if (outputStream == null) { throw new ArgumentNullException("outputStream"); }

            // Checks the stream is writable before reading, so a read-only stream fails without
            // consuming any XML.
            outputStream.EnsureCanWrite("outputStream");

            if (!CanReadContentAs(reader.NodeType)) { throw CreateReadContentAsException(reader, "ReadContentAsBase64"); }

            ReadContentAsBase64Imp(reader, outputStream);
        }

        /// <summary>
        /// Collects decoded base64 in pooled buffers and copies them into one exact-size array at
        /// the end.
        /// </summary>
        private static Byte[] ReadContentAsBase64Imp(XmlReader reader)
        {
            // Each chunk keeps a reference to its own pooled buffer, so a fresh buffer has to be
            // taken for the next read.
            IList<ArraySegment<Byte>> chunks = new List<ArraySegment<Byte>>();
            Byte[] buffer = BufferPool.Default.Allocate();
            Int32 count;
            try
            {
                // Running total that sizes the result. For example, chunks of 4096, 4096 and 100
                // bytes give a 8292-byte result.
                var bytesCopied = 0;
                // Pull data from the reader and copy it into a list of buffer chunks
                while ((count = reader.ReadContentAsBase64(buffer, 0, buffer.Length)) > 0)
                {
                    bytesCopied += count;
                    // Buffer until we hit the end of the stream
                    chunks.Add(new ArraySegment<Byte>(buffer, 0, count));

                    // The buffer just added must not be reused, or the next read would overwrite
                    // data the chunk still refers to.
                    buffer = BufferPool.Default.Allocate();
                }

                var offset = 0;
                var result = new Byte[bytesCopied];

                // Merge chunks into a single buffer
                foreach (ArraySegment<Byte> chunk in chunks)
                {
                    // Copies only Count bytes, because pooled buffers may be longer than the data
                    // placed in them.
                    Array.Copy(chunk.Array, 0, result, offset, chunk.Count);
                    offset += chunk.Count;
                }
                return result;
            }
            finally
            {
                // The last buffer allocated in the loop was never added to a chunk, so it is
                // released separately here.
                BufferPool.Default.Release(buffer);
                // The result array is a separate copy, so the chunk buffers can be returned to the
                // pool once merged.
                chunks.ForEach(x => BufferPool.Default.Release(x.Array));
            }
        }

        /// <summary>
        /// Streams decoded bytes straight to the output with one pooled buffer, so no full copy is
        /// held in memory.
        /// </summary>
        private static void ReadContentAsBase64Imp(XmlReader reader, Stream outputStream)
        {
            var buffer = BufferPool.Default.Allocate();

            try
            {
                Int32 count;
                // Writes only the bytes actually decoded in each pass.
                while ((count = reader.ReadContentAsBase64(buffer, 0, buffer.Length)) > 0) { outputStream.Write(buffer, 0, count); }
            }
            finally { BufferPool.Default.Release(buffer); }
        }

        /// <summary>
        /// Returns the content of the current node as an array of bytes.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns>Returns contents of current node as array of bytes.</returns>
        public static Byte[] ReadContentAsBinHex([NotNull] this XmlReader reader)
        {
            if (reader == null) { throw new ArgumentNullException("reader"); }
            if (!CanReadContentAs(reader.NodeType)) { throw CreateReadContentAsException(reader, "ReadContentAsBinHex"); }

            return ReadContentAsBinHexImp(reader);
        }

        /// <summary>
        /// Reads the content as a string and hands it to the bin-hex converter in one piece.
        /// </summary>
        private static Byte[] ReadContentAsBinHexImp(XmlReader reader) => BinaryHexTypeConverter.Parse(reader.ReadContentAsString());

        /// <summary>
        /// Reads the content as bool.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns>System.Boolean.</returns>
        public static Boolean ReadContentAsBool([NotNull] this XmlReader reader)
        {
            if (reader == null) { throw new ArgumentNullException("reader"); }
            if (!CanReadContentAs(reader.NodeType)) { throw CreateReadContentAsException(reader, "ReadContentAsBool"); }

            return ReadContentAsBoolImp(reader);
        }

        /// <summary>
        /// Parses with the invariant culture, so the accepted text does not depend on the thread
        /// culture.
        /// </summary>
        private static Boolean ReadContentAsBoolImp(XmlReader reader) => SystemTypeConverter<Boolean>.ConvertFromInvariantString(reader.ReadContentAsString());

        /// <summary>
        /// Reads the content as date time.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns>System.DateTime.</returns>
        public static DateTime ReadContentAsDateTime([NotNull] this XmlReader reader)
        {
            if (reader == null) { throw new ArgumentNullException("reader"); }
            if (!CanReadContentAs(reader.NodeType)) { throw CreateReadContentAsException(reader, "ReadContentAsDateTime"); }

            return ReadContentAsDateTimeImp(reader);
        }

        /// <summary>
        /// Dates parse invariantly so the same XML gives the same value on every machine.
        /// </summary>
        private static DateTime ReadContentAsDateTimeImp(XmlReader reader) => SystemTypeConverter<DateTime>.ConvertFromInvariantString(reader.ReadContentAsString());

        /// <summary>
        /// Returns the content of the current node as an IDictionary.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="comparer">The comparer.</param>
        /// <returns>IDictionary</returns>
        public static IDictionary<TKey, TValue> ReadContentAsDictionary<TKey, TValue>([NotNull] this XmlReader reader, IEqualityComparer<TKey> comparer)
        {
            if (reader == null) { throw new ArgumentNullException("reader"); }
            if (comparer == null) { throw new ArgumentNullException("comparer"); }
            // Dictionary reads start on the first entry element, or on the end element when empty.
            if (!CanReadContentAsRaw(reader.NodeType)) { throw CreateReadContentAsException(reader, String.Format(CultureInfo.InvariantCulture, "ReadContentAsDictionary<{0}, {1}>({2})", typeof(TKey).Name, typeof(TValue).Name, comparer.GetType().Name)); }

            // Keys and values are converted with the default converters for TKey and TValue.
            return ReadContentAsDictionaryImp<TKey, TValue>(reader, SystemTypeConverter<TKey>.Default, SystemTypeConverter<TValue>.Default, comparer);
        }

        /// <summary>
        /// Returns the content of the current node as an IDictionary.
        /// </summary>
        /// <param name="reader"> The reader. </param>
        /// <returns>IDictionary</returns>
        public static IDictionary<TKey, TValue> ReadContentAsDictionary<TKey, TValue>([NotNull] this XmlReader reader) => ReadContentAsDictionary<TKey, TValue>(reader, EqualityComparer<TKey>.Default);

        /// <summary>
        /// Returns the content of the current node as an IDictionary.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="comparer">The comparer.</param>
        /// <returns>IDictionary</returns>
        public static IDictionary<String, String> ReadContentAsDictionary([NotNull] this XmlReader reader, IEqualityComparer<String> comparer) => ReadContentAsDictionary<String, String>(reader, comparer);

        /// <summary>
        /// Returns the content of the current node as an IDictionary.
        /// </summary>
        /// <param name="reader"> The reader. </param>
        /// <returns>IDictionary</returns>
        public static IDictionary<String, String> ReadContentAsDictionary([NotNull] this XmlReader reader) => ReadContentAsDictionary<String, String>(reader, StringComparer.Ordinal);

        /// <summary>
        /// Each child element is one entry: the element name is the key and its text is the value.
        /// </summary>
        private static IDictionary<TKey, TValue> ReadContentAsDictionaryImp<TKey, TValue>(XmlReader reader, TypeConverter keyConverter, TypeConverter valueConverter, IEqualityComparer<TKey> comparer)
        {
            // The comparer decides key equality; the string overloads use ordinal comparison
            // unless one is given.
            var hash = new Dictionary<TKey, TValue>(comparer);

            // Stops at the first node that is not an element, such as the parent's closing tag.
            while (reader.NodeType == XmlNodeType.Element)
            {
                // Keys come from element names, so they must convert from valid XML names.
                var key = (TKey)keyConverter.ConvertFromInvariantString(reader.Name);

                TValue value;
                // An empty element such as <key/> yields default(TValue), for example null for
                // strings or 0 for integers.
                if (reader.IsEmptyElement) { value = default(TValue); }
                else
                {
                    // Moves onto the element's content before reading it as text or markup.
                    reader.Read();
                    // After this read the reader sits on the entry's closing tag.
                    value = (TValue)valueConverter.ConvertFromInvariantString(reader.ReadContentAsRawStringImp());
                }

                // Steps past the entry's closing tag, or past the empty element, onto the next
                // sibling.
                reader.Read();

                // Add throws on a repeated key, so two child elements with names equal under the
                // comparer fail the whole read.
                hash.Add(key, value);
            }

            return hash;
        }

        /// <summary>
        /// Returns the content of the current node as an Enum.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="enumType">Type of the enum.</param>
        /// <returns>System.Object.</returns>
        public static Object ReadContentAsEnum([NotNull] this XmlReader reader, [NotNull] Type enumType)
        {
            if (reader == null) { throw new ArgumentNullException("reader"); }
            if (enumType == null) { throw new ArgumentNullException("enumType"); }
            if (!CanReadContentAs(reader.NodeType)) { throw CreateReadContentAsException(reader, String.Format(CultureInfo.InvariantCulture, "ReadContentAsEnum({0})", enumType.Name)); }

            return ReadContentAsEnumImp(reader, enumType);
        }

        /// <summary>
        /// Reads the content as enum.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="reader">The reader.</param>
        /// <returns>T.</returns>
        public static T ReadContentAsEnum<T>([NotNull] this XmlReader reader) where T : struct => (T)ReadContentAsEnum(reader, typeof(T));

        /// <summary>
        /// Returns the content of the current node as System.Collections.Generic.IEnumerable.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="itemType">Type of the item.</param>
        /// <param name="knownTypes">The known types.</param>
        /// <returns>System.Collections.Generic.IEnumerable.</returns>
        public static IEnumerable ReadContentAsEnumerable([NotNull] this XmlReader reader, [NotNull] Type itemType, params Type[] knownTypes)
        {
            if (reader == null) { throw new ArgumentNullException("reader"); }
            if (itemType == null) { throw new ArgumentNullException("itemType"); }
            // Item types must implement IXmlConvertible because XmlSerialization deserializes each
            // item.
            if (!typeof(IXmlConvertible).IsAssignableFrom(itemType)) { throw new ArgumentException("Type must be assignable to IXmlConvertible", "itemType"); }

            // Enumerable reads, like dictionary reads, start on the first child element or on content.
            if (!CanReadContentAsRaw(reader.NodeType)) { throw CreateReadContentAsException(reader, String.Format(CultureInfo.InvariantCulture, "ReadContentAsEnumerable({0})", itemType.Name)); }

            return ReadContentAsEnumerableImp(reader, itemType, knownTypes);
        }

        /// <summary>
        /// Returns the content of the current node as System.Collections.Generic.IEnumerable.
        /// </summary>
        /// <typeparam name="T"> Type must be assignable to IXmlConvertible. </typeparam>
        /// <param name="reader"> The reader. </param>
        /// <returns> System.Collections.Generic.IEnumerable. </returns>
        public static IEnumerable<T> ReadContentAsEnumerable<T>([NotNull] this XmlReader reader) where T : IXmlConvertible, new() => ReadContentAsEnumerable(reader, typeof(T), new Type[0]).Cast<T>();

        /// <summary>
        /// Returns the content of the current node as System.Collections.Generic.IEnumerable.
        /// </summary>
        /// <typeparam name="T"> Type must be assignable to IXmlConvertible. </typeparam>
        /// <param name="reader"> The reader. </param>
        /// <param name="knownTypes"> The known types. </param>
        /// <returns> System.Collections.Generic.IEnumerable. </returns>
        public static IEnumerable<T> ReadContentAsEnumerable<T>([NotNull] this XmlReader reader, params Type[] knownTypes) where T : IXmlConvertible => ReadContentAsEnumerable(reader, typeof(T), knownTypes).Cast<T>();

        /// <summary> Reads the content as enumerable. </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="reader">The reader.</param>
        /// <param name="converter">The converter.</param>
        /// <returns>System.Collections.Generic.IEnumerable.</returns>
        public static IEnumerable<T> ReadContentAsEnumerable<T>([NotNull] this XmlReader reader, TypeConverter converter) => ReadContentAsEnumerable(reader, converter).Cast<T>();

        /// <summary>
        /// Returns the content of the current node as System.Collections.Generic.IEnumerable.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="converter">The converter.</param>
        /// <returns>Returns contents of current node as IEnumerable</returns>
        public static IEnumerable ReadContentAsEnumerable([NotNull] this XmlReader reader, TypeConverter converter)
        {
            if (reader == null) { throw new ArgumentNullException("reader"); }
            if (converter == null) { throw new ArgumentNullException("converter"); }

            if (!CanReadContentAsRaw(reader.NodeType)) { throw CreateReadContentAsException(reader, String.Format(CultureInfo.InvariantCulture, "ReadContentAsEnumerable({0})", converter.GetType().Name)); }

            return ReadContentAsEnumerableImp(reader, converter);
        }

        /// <summary>
        /// Returns the content of the current node as System.Collections.Generic.IEnumerable.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="getTypeConverterMethod">The method that supplies the type converter.</param>
        /// <returns>Returns contents of current node as IEnumerable</returns>
        public static IEnumerable ReadContentAsEnumerable([NotNull] this XmlReader reader, [NotNull] Func<Int32, TypeConverter> getTypeConverterMethod)
        {
            if (reader == null) { throw new ArgumentNullException("reader"); }
            if (getTypeConverterMethod == null) { throw new ArgumentNullException("getTypeConverterMethod"); }

            if (!CanReadContentAsRaw(reader.NodeType)) { throw CreateReadContentAsException(reader, "ReadContentAsEnumerable(Func<int, TypeConverter>)"); }

            return ReadContentAsEnumerableImp(reader, getTypeConverterMethod);
        }

        private static IEnumerable ReadContentAsEnumerableImp(XmlReader reader, TypeConverter converter) => TypeConverterSerialization.DeserializeEnumerableContent(reader, converter);

        private static IEnumerable ReadContentAsEnumerableImp(XmlReader reader, Func<Int32, TypeConverter> getTypeConverterMethod) => TypeConverterSerialization.DeserializeEnumerableContent(reader, getTypeConverterMethod);

        /// <summary>
        /// Delegates item reading to XmlSerialization with the given known types.
        /// </summary>
        private static IEnumerable ReadContentAsEnumerableImp([NotNull] this XmlReader reader, Type itemType, params Type[] knownTypes) => XmlSerialization.DeserializeEnumerableContent(itemType, reader, knownTypes);

        /// <summary>
        /// Enum text converts with the type's default converter, using the invariant culture.
        /// </summary>
        private static Object ReadContentAsEnumImp(XmlReader reader, Type enumType) => SystemTypeConverter.GetDefault(enumType).ConvertFromInvariantString(reader.ReadContentAsString());

        /// <summary>
        /// Returns the content of the current node as a System.Exception.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns>Returns contents of current node as exception</returns>
        public static Exception ReadContentAsException([NotNull] this XmlReader reader)
        {
            if (reader == null) { throw new ArgumentNullException("reader"); }
            if (!CanReadContentAs(reader.NodeType)) { throw CreateReadContentAsException(reader, "ReadContentAsException"); }

            return ReadContentAsExceptionImp(reader);
        }

        /// <summary>
        /// Rebuilding the exception is left to XmlSerialization.
        /// </summary>
        private static Exception ReadContentAsExceptionImp(XmlReader reader) => XmlSerialization.DeserializeException(reader);

        /// <summary>
        /// Returns the content of the current node as a System.Guid.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns>System.Guid.</returns>
        public static Guid ReadContentAsGuid([NotNull] this XmlReader reader)
        {
            if (reader == null) { throw new ArgumentNullException("reader"); }
            if (!CanReadContentAs(reader.NodeType)) { throw CreateReadContentAsException(reader, "ReadContentAsGuid"); }

            return ReadContentAsGuidImp(reader);
        }

        private static Guid ReadContentAsGuidImp(XmlReader reader) => SystemTypeConverter<Guid>.ConvertFromInvariantString(reader.ReadContentAsString());

        /// <summary>
        /// Dispatches on the type's full name to the matching reader; other types go to
        /// XmlSerialization or a type converter.
        /// </summary>
        private static Object ReadContentAsImp(XmlReader reader, Type returnType, params Type[] knownTypes)
        {
            Object value;
            switch (returnType.FullName)
            {
                case BOOLEAN_FULLNAME:
                    value = ReadContentAsBoolImp(reader);
                    break;
                case DATETIME_FULLNAME:
                    value = ReadContentAsDateTimeImp(reader);
                    break;
                case DECIMAL_FULLNAME:
                    // Decimal, Double, Single, Int32, Int64 and String use the framework reader's
                    // own typed reads.
                    value = reader.ReadContentAsDecimal();
                    break;
                case DOUBLE_FULLNAME:
                    value = reader.ReadContentAsDouble();
                    break;
                case FLOAT_FULLNAME:
                    value = reader.ReadContentAsFloat();
                    break;
                case GUID_FULLNAME:
                    value = ReadContentAsGuidImp(reader);
                    break;
                case INT16_FULLNAME:
                    value = ReadContentAsInt16Imp(reader);
                    break;
                case INT32_FULLNAME:
                    value = reader.ReadContentAsInt();
                    break;
                case INT64_FULLNAME:
                    value = reader.ReadContentAsLong();
                    break;
                case STRING_FULLNAME:
                    value = reader.ReadContentAsString();
                    break;
                case TIMESPAN_FULLNAME:
                    value = ReadContentAsTimeSpanImp(reader);
                    break;
                case UINT16_FULLNAME:
                    value = ReadContentAsUInt16Imp(reader);
                    break;
                case UINT32_FULLNAME:
                    value = ReadContentAsUInt32Imp(reader);
                    break;
                case UINT64_FULLNAME:
                    value = ReadContentAsUInt64Imp(reader);
                    break;
                // Types supported by XmlSerialization are deserialized from markup; anything else
                // is parsed from the content string by its default converter.
                default:
                    if (XmlSerialization.Supports(returnType))
                    {
                        value = XmlSerialization.Deserialize(returnType, reader, knownTypes);
                        break;
                    }
                    else { value = SystemTypeConverter.GetDefault(returnType).ConvertFromInvariantString(reader.ReadContentAsString()); }
                    break;
            }
            return value;
        }

        /// <summary>
        /// Converts the whole content string with the caller's converter under the invariant
        /// culture.
        /// </summary>
        private static Object ReadContentAsImp(XmlReader reader, TypeConverter converter) => converter.ConvertFromInvariantString(reader.ReadContentAsString());

        /// <summary>
        /// Returns the content of the current node as a Int16.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns>Returns contents of current node as Int16</returns>
        public static Int16 ReadContentAsInt16([NotNull] this XmlReader reader)
        {
            if (reader == null) { throw new ArgumentNullException("reader"); }
            if (!CanReadContentAs(reader.NodeType)) { throw CreateReadContentAsException(reader, "ReadContentAsInt16"); }

            return ReadContentAsInt16Imp(reader);
        }

        /// <summary>
        /// Int16 and the unsigned types go through the invariant converter, since the framework
        /// reader has no typed read for them.
        /// </summary>
        private static Int16 ReadContentAsInt16Imp(XmlReader reader) => SystemTypeConverter<Int16>.ConvertFromInvariantString(reader.ReadContentAsString());

        /// <summary>
        /// Returns the content of the current node as a Int32.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns>Returns contents of current node as Int32</returns>
        public static Int32 ReadContentAsInt32([NotNull] this XmlReader reader)
        {
            if (reader == null) { throw new ArgumentNullException("reader"); }
            if (!CanReadContentAs(reader.NodeType)) { throw CreateReadContentAsException(reader, "ReadContentAsInt32"); }

            return ReadContentAsInt32Imp(reader);
        }

        private static Int32 ReadContentAsInt32Imp(XmlReader reader) => reader.ReadContentAsInt();

        /// <summary>
        /// Returns the content of the current node as a Int64.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns>Returns contents of current node as Int64</returns>
        public static Int64 ReadContentAsInt64([NotNull] this XmlReader reader)
        {
            if (reader == null) { throw new ArgumentNullException("reader"); }
            if (!CanReadContentAs(reader.NodeType)) { throw CreateReadContentAsException(reader, "ReadContentAsInt64"); }

            return ReadContentAsInt64Imp(reader);
        }

        private static Int64 ReadContentAsInt64Imp(XmlReader reader) => reader.ReadContentAsLong();

        /// <summary>
        /// Returns the content of the current node as a String.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns>Returns contents of current node as String</returns>
        public static String ReadContentAsRawString([NotNull] this XmlReader reader)
        {
            if (reader == null) { throw new ArgumentNullException("reader"); }

            // Rejects positions that have no content of their own, before any read.
            switch (reader.NodeType)
            {
                case XmlNodeType.None:
                case XmlNodeType.EndElement:
                case XmlNodeType.EndEntity:
                    throw CreateReadContentAsException(reader, "ReadContentAsRawString");

                default:
                    return ReadContentAsRawStringImp(reader);
            }
        }

        /// <summary>
        /// Text-like nodes return their value; other nodes, such as a child element, return their
        /// outer XML including markup.
        /// </summary>
        private static String ReadContentAsRawStringImp([NotNull] this XmlReader reader) => _ContentNodeTypes.Contains(reader.NodeType) ? reader.ReadContentAsString() : reader.ReadOuterXml();

        /// <summary>
        /// Returns the content of the current node as a System.IO.Stream.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns>System.IO.Stream.</returns>
        public static Stream ReadContentAsStream([NotNull] this XmlReader reader)
        {
            if (reader == null) { throw new ArgumentNullException("reader"); }
            if (!CanReadContentAs(reader.NodeType)) { throw CreateReadContentAsException(reader, "ReadContentAsStream"); }

            return ReadContentAsStreamImp(reader);
        }

        /// <summary>
        /// Decodes the whole base64 content into memory first, then copies it into a temporary
        /// stream.
        /// </summary>
        private static Stream ReadContentAsStreamImp(XmlReader reader)
        {
            var buffer = ReadContentAsBase64Imp(reader);
            var stream = new TemporaryStreamProvider().GetItem();
            stream.Write(buffer, 0, buffer.Length);
            // Moved back to the start so the returned stream is read from its first byte.
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// Returns the content of the current node as a TextReader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns>Returns contents of current node as text reader</returns>
        public static TextReader ReadContentAsTextReader([NotNull] this XmlReader reader)
        {
            if (reader == null) { throw new ArgumentNullException("reader"); }
            if (!CanReadContentAs(reader.NodeType)) { throw CreateReadContentAsException(reader, "ReadContentAsTextReader"); }

            return ReadContentAsTextReaderImp(reader);
        }

        /// <summary>
        /// Wraps the raw string, so element content comes back as markup and text content as text.
        /// </summary>
        private static TextReader ReadContentAsTextReaderImp(XmlReader reader) => new StringReader(reader.ReadContentAsRawStringImp());

        /// <summary>
        /// Returns the content of the current node as a TimeSpan.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns>Returns contents of current node as time span</returns>
        public static TimeSpan ReadContentAsTimeSpan([NotNull] this XmlReader reader)
        {
            if (reader == null) { throw new ArgumentNullException("reader"); }
            if (!CanReadContentAs(reader.NodeType)) { throw CreateReadContentAsException(reader, "ReadContentAsTimeSpan"); }

            return ReadContentAsTimeSpanImp(reader);
        }

        private static TimeSpan ReadContentAsTimeSpanImp(XmlReader reader) => SystemTypeConverter<TimeSpan>.ConvertFromInvariantString(reader.ReadContentAsString());

        /// <summary>
        /// Returns the content of the current node as a UInt16.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns>Returns contents of current node as UInt16</returns>
        public static UInt16 ReadContentAsUInt16([NotNull] this XmlReader reader)
        {
            if (reader == null) { throw new ArgumentNullException("reader"); }
            if (!CanReadContentAs(reader.NodeType)) { throw CreateReadContentAsException(reader, "ReadContentAsUInt16"); }

            return ReadContentAsUInt16Imp(reader);
        }

        private static UInt16 ReadContentAsUInt16Imp(XmlReader reader) => SystemTypeConverter<UInt16>.ConvertFromInvariantString(reader.ReadContentAsString());

        /// <summary>
        /// Returns the content of the current node as a UInt32.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns>Returns contents of current node as UInt32</returns>
        public static UInt32 ReadContentAsUInt32([NotNull] this XmlReader reader)
        {
            if (reader == null) { throw new ArgumentNullException("reader"); }
            if (!CanReadContentAs(reader.NodeType)) { throw CreateReadContentAsException(reader, "ReadContentAsUInt32"); }

            return ReadContentAsUInt32Imp(reader);
        }

        private static UInt32 ReadContentAsUInt32Imp(XmlReader reader) => SystemTypeConverter<UInt32>.ConvertFromInvariantString(reader.ReadContentAsString());

        /// <summary>
        /// Returns the content of the current node as a UInt64.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns>Returns contents of current node as UInt64</returns>
        public static UInt64 ReadContentAsUInt64([NotNull] this XmlReader reader)
        {
            if (reader == null) { throw new ArgumentNullException("reader"); }
            if (!CanReadContentAs(reader.NodeType)) { throw CreateReadContentAsException(reader, "ReadContentAsUInt64"); }

            return ReadContentAsUInt64Imp(reader);
        }

        private static UInt64 ReadContentAsUInt64Imp(XmlReader reader) => SystemTypeConverter<UInt64>.ConvertFromInvariantString(reader.ReadContentAsString());

        /// <summary>
        /// Reads the element content as.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="type">The type.</param>
        /// <param name="knownTypes">The known types.</param>
        /// <returns>System.Object.</returns>
        /// <exception cref="XmlException"></exception>
        public static Object ReadElementContentAs([NotNull] this XmlReader reader, [NotNull] Type type, params Type[] knownTypes)
        {
            if (reader == null) { throw new ArgumentNullException("reader"); }
            if (type == null) { throw new ArgumentNullException("type"); }

            Object result;
            // When the element is empty or has no content, nothing is parsed and null is returned.
            if (TrySetupReadElementContentAs(type, reader))
            {
                result = ReadContentAsImp(reader, type, knownTypes);
                FinishReadElementContentAs(reader);
            }
            else { result = null; }
            return result;
        }

        /// <summary>
        /// Reads the element content as.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="reader">The reader.</param>
        /// <param name="knownTypes">The known types.</param>
        /// <returns>T.</returns>
        public static T ReadElementContentAs<T>([NotNull] this XmlReader reader, params Type[] knownTypes) => (T)reader.ReadElementContentAs(typeof(T), knownTypes);

        /// <summary>
        /// Reads the element content as.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="reader">The reader.</param>
        /// <param name="converter">The converter.</param>
        /// <returns>T.</returns>
        public static T ReadElementContentAs<T>([NotNull] this XmlReader reader, TypeConverter converter) => (T)reader.ReadElementContentAs(converter);

        /// <summary>
        /// Reads the element content as base64.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns>System.Byte[][].</returns>
        public static Byte[] ReadElementContentAsBase64([NotNull] this XmlReader reader)
        {
            if (reader == null) { throw new ArgumentNullException("reader"); }

            Byte[] result;
            // Empty elements give null rather than an empty array.
            if (TrySetupReadElementContentAs(reader))
            {
                result = ReadContentAsBase64Imp(reader);
                FinishReadElementContentAs(reader);
            }
            else { result = null; }

            return result;
        }

        /// <summary>
        /// Returns the content of the current node as a base64 encoded array of bytes
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="outputStream">The output stream.</param>
        public static void ReadElementContentAsBase64([NotNull] this XmlReader reader, Stream outputStream)
        {
            if (reader == null) { throw new ArgumentNullException("reader"); }
            if (outputStream == null) { throw new ArgumentNullException("outputStream"); }

            outputStream.EnsureCanWrite("outputStream");

            // An empty element writes nothing to the stream.
            if (TrySetupReadElementContentAs(reader))
            {
                ReadContentAsBase64Imp(reader, outputStream);
                FinishReadElementContentAs(reader);
            }
        }

        /// <summary>
        /// Reads the element content as a binary the hex.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns>System.Byte[][].</returns>
        public static Byte[] ReadElementContentAsBinHex([NotNull] this XmlReader reader)
        {
            if (reader == null) { throw new ArgumentNullException("reader"); }

            Byte[] result;
            if (TrySetupReadElementContentAs(reader))
            {
                result = reader.ReadContentAsBinHex();
                FinishReadElementContentAs(reader);
            }
            else { result = null; }

            return result;
        }

        /// <summary>
        /// Reads the element content as bool.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns>System.Boolean.</returns>
        public static Boolean ReadElementContentAsBool([NotNull] this XmlReader reader)
        {
            if (reader == null) { throw new ArgumentNullException("reader"); }

            Boolean result;
            // An empty element reads as false rather than failing.
            if (TrySetupReadElementContentAs(reader))
            {
                result = ReadContentAsBoolImp(reader);
                FinishReadElementContentAs(reader);
            }
            else { result = false; }
            return result;
        }

        /// <summary>
        /// Reads the element content as date time.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns>System.DateTime.</returns>
        public static DateTime ReadElementContentAsDateTime([NotNull] this XmlReader reader)
        {
            if (reader == null) { throw new ArgumentNullException("reader"); }

            DateTime result;
            if (TrySetupReadElementContentAs(reader))
            {
                result = ReadContentAsDateTimeImp(reader);
                FinishReadElementContentAs(reader);
            }
            else { result = default(DateTime); }
            return result;
        }

        /// <summary>
        /// Returns the content of the current node as an IDictionary.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="comparer">The comparer.</param>
        /// <returns>IDictionary</returns>
        public static IDictionary<TKey, TValue> ReadElementContentAsDictionary<TKey, TValue>([NotNull] this XmlReader reader, IEqualityComparer<TKey> comparer)
        {
            if (reader == null) { throw new ArgumentNullException("reader"); }
            if (comparer == null) { throw new ArgumentNullException("comparer"); }

            IDictionary<TKey, TValue> result;
            // Dictionary content must start with a child element; text directly inside the element
            // is rejected.
            if (TrySetupReadElementContentAsEnumerable(reader))
            {
                result = ReadContentAsDictionaryImp<TKey, TValue>(reader, SystemTypeConverter<TKey>.Default, SystemTypeConverter<TValue>.Default, comparer);
                FinishReadElementContentAs(reader);
            }
            else { result = null; }
            return result;
        }

        /// <summary>
        /// Returns the content of the current node as an IDictionary.
        /// </summary>
        /// <param name="reader"> The reader. </param>
        /// <returns>IDictionary</returns>
        public static IDictionary<TKey, TValue> ReadElementContentAsDictionary<TKey, TValue>([NotNull] this XmlReader reader) => ReadElementContentAsDictionary<TKey, TValue>(reader, EqualityComparer<TKey>.Default);

        /// <summary>
        /// Returns the content of the current node as an IDictionary.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="comparer">The comparer.</param>
        /// <returns>IDictionary</returns>
        public static IDictionary<String, String> ReadElementContentAsDictionary([NotNull] this XmlReader reader, IEqualityComparer<String> comparer) => ReadElementContentAsDictionary<String, String>(reader, comparer);

        /// <summary>
        /// Returns the content of the current node as an IDictionary.
        /// </summary>
        /// <param name="reader"> The reader. </param>
        /// <returns>IDictionary</returns>
        public static IDictionary<String, String> ReadElementContentAsDictionary([NotNull] this XmlReader reader) => ReadElementContentAsDictionary<String, String>(reader, StringComparer.Ordinal);

        /// <summary>
        /// Reads the element content as enum.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="enumType">Type of the enum.</param>
        /// <returns>System.Object.</returns>
        /// <exception cref="XmlException"></exception>
        public static Object ReadElementContentAsEnum([NotNull] this XmlReader reader, [NotNull] Type enumType)
        {
            if (reader == null) { throw new ArgumentNullException("reader"); }
            if (enumType == null) { throw new ArgumentNullException("enumType"); }

            Object result;
            if (TrySetupReadElementContentAs(reader))
            {
                result = ReadContentAsEnumImp(reader, enumType);
                FinishReadElementContentAs(reader);
            }
            else { result = enumType.GetDefaultValue(); }

            return result;
        }

        /// <summary>
        /// Reads the element content as enum.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="reader">The reader.</param>
        /// <returns>T.</returns>
        public static T ReadElementContentAsEnum<T>([NotNull] this XmlReader reader) where T : struct => (T)ReadElementContentAsEnum(reader, typeof(T));

        /// <summary>
        /// Returns the content of the current node as an enumerable generic.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="itemType">Type of the item.</param>
        /// <param name="knownTypes">The known types.</param>
        /// <returns>System.Collections.IEnumerable.</returns>
        /// <exception cref="ArgumentException">Type must be assignable to IXmlConvertible;itemType</exception>
        /// <exception cref="XmlException"></exception>
        public static IEnumerable ReadElementContentAsEnumerable([NotNull] this XmlReader reader, Type itemType, params Type[] knownTypes)
        {
            if (reader == null) { throw new ArgumentNullException("reader"); }
            if (!typeof(IXmlConvertible).IsAssignableFrom(itemType)) { throw new ArgumentException("Type must be assignable to IXmlConvertible", "itemType"); }

            IEnumerable result;
            // Item content must start with a child element, not text.
            if (TrySetupReadElementContentAsEnumerable(reader))
            {
                result = ReadContentAsEnumerableImp(reader, itemType, knownTypes);
                FinishReadElementContentAs(reader);
            }
            else { result = null; }

            return result;
        }

        /// <summary>
        /// Returns the content of the current node as a enumerable generic.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="reader">The reader.</param>
        /// <returns>System.Collections.Generic.IEnumerable.</returns>
        public static IEnumerable<T> ReadElementContentAsEnumerable<T>([NotNull] this XmlReader reader) where T : IXmlConvertible => reader.ReadElementContentAsEnumerable(typeof(T), (Type[])null)?.Cast<T>();

        /// <summary>
        /// Returns the content of the current node as a enumerable generic.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="reader">The reader.</param>
        /// <param name="knownTypes">The known types.</param>
        /// <returns>System.Collections.Generic.IEnumerable.</returns>
        public static IEnumerable<T> ReadElementContentAsEnumerable<T>([NotNull] this XmlReader reader, params Type[] knownTypes) where T : IXmlConvertible => reader.ReadElementContentAsEnumerable(typeof(T), knownTypes)?.Cast<T>();

        /// <summary>
        /// Returns the content of the current node as a enumerable generic.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="converter">The converter.</param>
        /// <returns>Returns contents of current node as a enumerable generic</returns>
        public static IEnumerable ReadElementContentAsEnumerable([NotNull] this XmlReader reader, TypeConverter converter)
        {
            if (reader == null) { throw new ArgumentNullException("reader"); }
            if (converter == null) { throw new ArgumentNullException("converter"); }

            IEnumerable result;
            // Raw setup accepts any first child node, text or element.
            if (TrySetupReadElementContentAsRaw(reader))
            {
                result = ReadContentAsEnumerableImp(reader, converter);
                FinishReadElementContentAs(reader);
            }
            else { result = null; }

            return result;
        }

        /// <summary>
        /// Returns the content of the current node as a enumerable generic.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="getTypeConverterMethod">The method that supplies the type converter.</param>
        /// <returns>Returns contents of current node as a enumerable generic</returns>
        public static IEnumerable ReadElementContentAsEnumerable([NotNull] this XmlReader reader, [NotNull] Func<Int32, TypeConverter> getTypeConverterMethod)
        {
            if (reader == null) { throw new ArgumentNullException("reader"); }
            if (getTypeConverterMethod == null) { throw new ArgumentNullException("getTypeConverterMethod"); }

            IEnumerable result;
            if (TrySetupReadElementContentAsRaw(reader))
            {
                result = ReadContentAsEnumerableImp(reader, getTypeConverterMethod);
                FinishReadElementContentAs(reader);
            }
            else { result = null; }
            return result;
        }

        /// <summary>
        /// Reads the element content as exception.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns>System.Exception.</returns>
        public static Exception ReadElementContentAsException([NotNull] this XmlReader reader)
        {
            if (reader == null) { throw new ArgumentNullException("reader"); }

            Exception result;
            if (TrySetupReadElementContentAs(reader))
            {
                result = ReadContentAsExceptionImp(reader);
                FinishReadElementContentAs(reader);
            }
            else { result = null; }

            return result;
        }

        /// <summary>
        /// Reads the element content as guid.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns>System.Guid.</returns>
        public static Guid ReadElementContentAsGuid([NotNull] this XmlReader reader)
        {
            if (reader == null) { throw new ArgumentNullException("reader"); }

            Guid result;
            if (TrySetupReadElementContentAs(reader))
            {
                result = ReadContentAsGuidImp(reader);
                FinishReadElementContentAs(reader);
            }
            else { result = default(Guid); }

            return result;
        }

        /// <summary>
        /// Reads the element content as int16.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns>System.Int16.</returns>
        public static Int16 ReadElementContentAsInt16([NotNull] this XmlReader reader)
        {
            if (reader == null) { throw new ArgumentNullException("reader"); }

            Int16 result;
            if (TrySetupReadElementContentAs(reader))
            {
                result = ReadContentAsInt16Imp(reader);
                FinishReadElementContentAs(reader);
            }
            else { result = 0; }

            return result;
        }

        /// <summary>
        /// Reads the element content as int32.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns>System.Int32.</returns>
        public static Int32 ReadElementContentAsInt32([NotNull] this XmlReader reader)
        {
            if (reader == null) { throw new ArgumentNullException("reader"); }

            Int32 result;
            if (TrySetupReadElementContentAs(reader))
            {
                result = ReadContentAsInt32Imp(reader);
                FinishReadElementContentAs(reader);
            }
            else { result = 0; }

            return result;
        }

        /// <summary>
        /// Reads the element content as int64.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns>System.Int64.</returns>
        public static Int64 ReadElementContentAsInt64([NotNull] this XmlReader reader)
        {
            if (reader == null) { throw new ArgumentNullException("reader"); }

            Int64 result;
            if (TrySetupReadElementContentAs(reader))
            {
                result = ReadContentAsInt64Imp(reader);
                FinishReadElementContentAs(reader);
            }
            else { result = 0; }

            return result;
        }

        /// <summary>
        /// Reads the element content as a string.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns>System.String.</returns>
        public static String ReadElementContentAsRawString([NotNull] this XmlReader reader)
        {
            if (reader == null) { throw new ArgumentNullException("reader"); }

            String result;
            // An empty element gives null, distinct from an element holding empty text.
            if (TrySetupReadElementContentAsRaw(reader))
            {
                result = reader.ReadContentAsRawStringImp();
                FinishReadElementContentAs(reader);
            }
            else { result = null; }

            return result;
        }

        /// <summary>
        /// Returns the content of the current node as a stream.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns>Returns contents of current node as stream</returns>
        public static Stream ReadElementContentAsStream([NotNull] this XmlReader reader)
        {
            if (reader == null) { throw new ArgumentNullException("reader"); }

            Stream result;
            if (TrySetupReadElementContentAs(reader))
            {
                result = ReadContentAsStreamImp(reader);
                FinishReadElementContentAs(reader);
            }
            else { result = null; }
            return result;
        }

        /// <summary>
        /// Returns the content of the current node as a TextReader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns>Returns contents of current node as text reader</returns>
        public static TextReader ReadElementContentAsTextReader([NotNull] this XmlReader reader)
        {
            if (reader == null) { throw new ArgumentNullException("reader"); }

            TextReader result;
            if (TrySetupReadElementContentAs(reader))
            {
                result = ReadContentAsTextReaderImp(reader);
                FinishReadElementContentAs(reader);
            }
            else { result = null; }
            return result;
        }

        /// <summary>
        /// Reads the element content as time span.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns>System.TimeSpan.</returns>
        public static TimeSpan ReadElementContentAsTimeSpan([NotNull] this XmlReader reader)
        {
            if (reader == null) { throw new ArgumentNullException("reader"); }

            TimeSpan result;
            if (TrySetupReadElementContentAs(reader))
            {
                result = ReadContentAsTimeSpanImp(reader);
                FinishReadElementContentAs(reader);
            }
            else { result = default(TimeSpan); }

            return result;
        }

        /// <summary>
        /// Reads the element content as u int16.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns>System.UInt16.</returns>
        public static UInt16 ReadElementContentAsUInt16([NotNull] this XmlReader reader)
        {
            if (reader == null) { throw new ArgumentNullException("reader"); }

            UInt16 result;
            if (TrySetupReadElementContentAs(reader))
            {
                result = ReadContentAsUInt16Imp(reader);
                FinishReadElementContentAs(reader);
            }
            else { result = 0; }

            return result;
        }

        /// <summary>
        /// Reads the element content as u int32.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns>System.UInt32.</returns>
        public static UInt32 ReadElementContentAsUInt32([NotNull] this XmlReader reader)
        {
            if (reader == null) { throw new ArgumentNullException("reader"); }

            UInt32 result;
            if (TrySetupReadElementContentAs(reader))
            {
                result = ReadContentAsUInt32Imp(reader);
                FinishReadElementContentAs(reader);
            }
            else { result = 0; }

            return result;
        }

        /// <summary>
        /// Reads the element content as u int64.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns>System.UInt64.</returns>
        public static UInt64 ReadElementContentAsUInt64([NotNull] this XmlReader reader)
        {
            if (reader == null) { throw new ArgumentNullException("reader"); }

            UInt64 result;
            if (TrySetupReadElementContentAs(reader))
            {
                result = ReadContentAsUInt64Imp(reader);
                FinishReadElementContentAs(reader);
            }
            else { result = 0; }

            return result;
        }

        /// <summary>
        /// Reads the value in 1024-character chunks and joins them at the end.
        /// </summary>
        private static Char[] ReadValueChunksImp([NotNull] this XmlReader reader)
        {
            var chunks = new List<ArraySegment<Char>>();
            var buffer = new Char[1024];
            Int32 length;
            while ((length = reader.ReadValueChunk(buffer, 0, buffer.Length)) > 0)
            {
                chunks.Add(new ArraySegment<Char>(buffer, 0, length));

                // A new array for every chunk, because each segment keeps a reference to the array
                // it was read into.
                buffer = new Char[1024];
            }

            return chunks.Combine();
        }

        /// <summary>
        /// Invokes the specified setValueFromXmlDelegate with the reader of type XmlReader, and with the option to consume the current element. 
        /// </summary>
        public static void ReadXml([NotNull] this XmlReader reader, Action<XmlReader> setValueFromXmlDelegate)
        {
            if (reader == null) { throw new ArgumentNullException("reader"); }
            if (setValueFromXmlDelegate == null) { throw new ArgumentNullException("setValueFromXmlDelegate"); }

            // An empty element has no children and no closing tag, so a single Read steps past it.
            if (!reader.IsEmptyElement)
            {
                reader.Read();
                // The delegate must move the reader past the element it handles; if it does not,
                // the loop repeats forever on the same node.
                while (reader.NodeType == XmlNodeType.Element) { setValueFromXmlDelegate.Invoke(reader); }
                // Steps past the parent's closing tag once the children are done.
                reader.Read();
            }
            else { reader.Read(); }
        }

        private static String TrimString(String value) => value.Trim(WhitespaceChars);

        /// <summary> Tries to get culture from named element of reader. </summary>
        /// <param name="reader"> The reader. </param>
        /// <param name="rootName"> The root name. </param>
        /// <param name="result"> The result. </param>
        /// <returns> Returns true if the named element was found, and false otherwise. </returns>
        private static Boolean TryGetCultureFromReader([NotNull] this XmlReader reader, String rootName, out CultureInfo result)
        {
            if (reader == null) { throw new ArgumentNullException("reader"); }
            if (rootName == null) { throw new ArgumentNullException("rootName"); }
            result = null;
            var name = reader.Name;
            // The length check allows exactly two characters after the underscore. For example,
            // with rootName "Title", "Title_de" has length 5 + 3 = 8 and matches, while
            // "Title_de-AT" does not.
            if (name.Length == rootName.Length + 3 && name.StartsWith(rootName + "_", StringComparison.Ordinal))
            {
                // Takes the two characters after the underscore, "de" in the example above.
                var cultureName = name.Substring(rootName.Length + 1);
                result = Locale.Parse(cultureName);
            }
            // False when the name does not match or when Locale.Parse yields null; in both cases
            // nothing is read from the reader.
            return (result != null);
        }

        /// <summary> Tries to read element content as localized string. </summary>
        /// <param name="reader"> The reader. </param>
        /// <param name="rootName"> The root name. </param>
        /// <param name="value"> The value. </param>
        /// <returns> Returns true if the value was correctly read, and false otherwise. </returns>
        public static Boolean TryReadElementContentAsLocalized([NotNull] this XmlReader reader, String rootName, ref ILocalized<String> value)
        {
            if (reader == null) { throw new ArgumentNullException("reader"); }
            // The ref value must already exist, because the value for the culture is stored into
            // it and not replaced.
            if (value == null) { throw new ArgumentNullException("value"); }
            var result = false;
            CultureInfo culture;
            if (reader.TryGetCultureFromReader(rootName, out culture))
            {
                // Reads and consumes the whole element only when the name matched; otherwise the
                // reader is left where it was.
                value[culture] = reader.ReadElementContentAsString();
                result = true;
            }
            return result;
        }

        /// <summary> Tries to read element content as localized nullable integer. </summary>
        /// <param name="reader"> The reader. </param>
        /// <param name="rootName"> The root name. </param>
        /// <param name="value"> The value. </param>
        /// <returns> Returns true if the value was correctly read, and false otherwise. </returns>
        public static Boolean TryReadElementContentAsLocalized([NotNull] this XmlReader reader, String rootName, ref ILocalized<Int32?> value)
        {
            if (reader == null) { throw new ArgumentNullException("reader"); }
            if (value == null) { throw new ArgumentNullException("value"); }
            var result = false;
            CultureInfo culture;
            if (reader.TryGetCultureFromReader(rootName, out culture))
            {
                // Non-numeric content makes the framework's integer read throw; an empty element
                // is never stored as null.
                value[culture] = reader.ReadElementContentAsInt();
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Shared setup for the element reads. It consumes the start tag and returns true only when
        /// there is text content to parse.
        /// </summary>
        private static Boolean TrySetupReadElementContentAs(XmlReader reader)
        {
            // Must start on the element itself so the empty-element check and the start-tag read
            // below refer to it.
            if (reader.NodeType != XmlNodeType.Element) { throw new XmlException("Unable to read start of element"); }
            Boolean result;
            // IsEmptyElement has to be captured before Read, which moves off the element.
            var isEmpty = reader.IsEmptyElement;

            reader.Read();

            // For <x/> the single Read has already stepped past the whole element.
            if (isEmpty) { result = false; }
            else
            {
                switch (reader.NodeType)
                {
                    // For <x></x> this steps past the closing tag, so the caller skips
                    // FinishReadElementContentAs.
                    case XmlNodeType.EndElement:
                        reader.Read();
                        result = false;
                        break;
                    // Scalar element reads reject child markup.
                    case XmlNodeType.Element:
                        throw new XmlException("Invalid element content");
                    default:
                        // The reader is left on the first content node, and the caller's parse
                        // must end on the closing tag.
                        result = true;
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Reads the whole element's inner XML and converts it; an empty element gives null.
        /// </summary>
        public static Object ReadElementContentAs(this XmlReader reader, TypeConverter converter)
        {
            // Must start on the element; ReadInnerXml below consumes through its closing tag.
            if (reader.NodeType != XmlNodeType.Element) { throw new XmlException("Unable to read start of element"); }
            Object value;
            if (reader.IsEmptyElement)
            {
                reader.Read();
                value = null;
            }
            else
            {
                // ReadInnerXml returns content with entities still escaped and leaves the reader
                // after the element.
                var buffer = reader.ReadInnerXml();
                // Content that begins with '<' and ends with '>' is treated as markup and left as
                // is. Other text is HTML-decoded, so "a &amp; b" becomes "a & b".
                if (!String.IsNullOrEmpty(buffer) && (buffer[0] != '<' || buffer[buffer.Length - 1] != '>')) {
                    buffer = HttpUtility.HtmlDecode(buffer);
                }
                // Empty inner content is passed to the converter as an empty string.
                value = converter.ConvertFromInvariantString(buffer);
            }
            return value;
        }

        /// <summary>
        /// Typed variant: serializable types must contain a child element, and all other types must
        /// contain text.
        /// </summary>
        private static Boolean TrySetupReadElementContentAs(Type type, XmlReader reader)
        {
            if (reader.NodeType != XmlNodeType.Element) { throw new XmlException("Unable to read start of element"); }
            Boolean result;
            var isEmpty = reader.IsEmptyElement;

            reader.Read();

            if (isEmpty) { result = false; }
            else
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.EndElement:
                        reader.Read();
                        result = false;
                        break;
                    case XmlNodeType.Element:
                        // For types read by XmlSerialization, the child element is where
                        // deserialization starts.
                        if (!XmlSerialization.Supports(type)) { throw new XmlException("Invalid element content"); }
                        result = true;
                        break;
                    default:
                        // Text under a serializable type is rejected, because XmlSerialization
                        // expects element content.
                        if (XmlSerialization.Supports(type)) { throw new XmlException("Invalid element content"); }
                        result = true;
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Setup for dictionary and list content, which must begin with a child element.
        /// </summary>
        private static Boolean TrySetupReadElementContentAsEnumerable(XmlReader reader)
        {
            if (reader.NodeType != XmlNodeType.Element) { throw new XmlException("Unable to read start of element"); }
            Boolean result;
            var isEmpty = reader.IsEmptyElement;

            reader.Read();

            if (isEmpty) { result = false; }
            else
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.EndElement:
                        reader.Read();
                        result = false;
                        break;
                    case XmlNodeType.Element:
                        result = true;
                        break;
                    default:
                        // Text, whitespace or other non-element content directly inside the
                        // element is rejected.
                        throw new XmlException("Invalid element content");
                }
            }
            return result;
        }

        /// <summary>
        /// Setup that accepts any first child node, used where the content may be either text or
        /// markup.
        /// </summary>
        private static Boolean TrySetupReadElementContentAsRaw(XmlReader reader)
        {
            if (reader.NodeType != XmlNodeType.Element) { throw new XmlException("Unable to read start of element"); }
            Boolean result;
            var isEmpty = reader.IsEmptyElement;

            reader.Read();

            if (isEmpty) { result = false; }
            else
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.EndElement:
                        reader.Read();
                        result = false;
                        break;
                    default:
                        result = true;
                        break;
                }
            }
            return result;
        }

        #endregion //Private Methods
    }
}
