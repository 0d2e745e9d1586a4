using System;
using System.Collections ;
using System.Collections.Generic ;
using System.ComponentModel ;
using System.Globalization ;
using System.IO ;
using System.Linq ;
using System.Web ;
using System.Xml;
using Vellalor.Activity.belsaTro.Utilities.Annotations ;
using Vellalor.Activity.belsaTro.Utilities.Converters.TypeConverters ;
using Vellalor.Activity.belsaTro.Utilities.Exceptions ;
using Vellalor.Activity.belsaTro.Utilities.IO ;
using Vellalor.Activity.belsaTro.Utilities.Providers ;

namespace Vellalor.Activity.belsaTro.Utilities.Xml ;

/// <summary>
///   Provides extension methods to the <see cref="XmlReader" /> interface.
/// </summary>
public static class XmlReaderExtends
{
   /// <summary>
   ///   Unique identifiers for the .NET <see cref="Type" /> that are supported by
   ///   the <see cref="ReadElementContentAs" /> and <see cref="ReadElementContentAs(XmlReader, TypeConverter)" /> methods.
   /// </summary>
   private const string BOOLEAN_FULLNAME = "System.Boolean" ;

   private const string BYTE_FULLNAME = "System.Byte" ;
   /// <summary>
   /// Bit mask indexed by the numeric value of XmlNodeType. A set bit means the scalar
   /// ReadContentAs helpers accept that node type. Changing a bit changes which node types every
   /// non-raw public reader accepts before it throws.
   /// </summary>
   private const uint CAN_READ_CONTENT_AS_BITMAP = 0x1E1BC ;
   private const string DATETIME_FULLNAME = "System.DateTime" ;
   private const string DECIMAL_FULLNAME = "System.Decimal" ;
   private const string DOUBLE_FULLNAME = "System.Double" ;
   private const string FLOAT_FULLNAME = "System.Single" ;
   private const string GUID_FULLNAME = "System.Guid" ;
   private const string INT16_FULLNAME = "System.Int16" ;
   private const string INT32_FULLNAME = "System.Int32" ;
   private const string INT64_FULLNAME = "System.Int64" ;
   private const string STRING_FULLNAME = "System.String" ;
   private const string TIMESPAN_FULLNAME = "System.TimeSpan" ;
   private const string UINT16_FULLNAME = "System.UInt16" ;
   private const string UINT32_FULLNAME = "System.UInt32" ;
   private const string UINT64_FULLNAME = "System.UInt64" ;

   /// <summary>
   /// Node types that ReadContentAsRawStringImp reads as plain text rather than as markup.
   /// </summary>
   private static readonly XmlNodeType[] _ContentNodeTypes = [ XmlNodeType.Text,
                                                               XmlNodeType.Whitespace,
                                                               XmlNodeType.SignificantWhitespace,
                                                               XmlNodeType.CDATA ] ;

   /// <summary>
   ///   Available <see cref="char">whitespace</see> characters.
   /// </summary>
   internal static readonly char[] WhitespaceChars = [' ', '\t', '\n', '\r'] ;

    /// <summary>
   ///   Adds the <see cref="IXmlLineInfo">line</see> information to the
   ///   <paramref
   ///      name="message" />
   ///   .
   /// </summary>
   /// <param name="message">
   ///   The original message.
   /// </param>
   /// <param name="lineInfo">
   ///   The current xml line information.
   /// </param>
   /// <returns>
   ///   The message extended with the line information.
   /// </returns>
   private static string AddLineInfo(string message, IXmlLineInfo lineInfo) {
      if (lineInfo != null) {
         // Uses the invariant culture so the numbers in the message do not depend on the thread
         // culture. Example: " Line 3, position 7."
         message += string.Format(CultureInfo.InvariantCulture, " Line {0}, position {1}.", lineInfo.LineNumber, lineInfo.LinePosition) ;
      }

      return message ;
   }

   private static bool CanReadContentAs(XmlNodeType nodeType) {
      // Shifts 1 left by the node type's integer value and tests that bit of the mask. The
      // operation stays within 32 bits only while node type values remain below 32.
      return (CAN_READ_CONTENT_AS_BITMAP & (1 << (int) nodeType)) != 0 ;
   }

   /// <summary>
   ///   Gets a value indicating whether the <paramref name="type" />
   ///   argument can be deserialized by the given <paramref name="nodeType" />
   ///   argument.
   /// </summary>
   /// <param name="type">
   ///   The <see cref="Type" /> to check if serialized.
   /// </param>
   /// <param name="nodeType">
   ///   The xml nodeType.
   /// </param>
   /// <returns>
   ///   <c>true</c> if <paramref name="type" /> is serialized, otherwise <c>false</c>.
   /// </returns>
   private static bool CanReadContentAs(Type type, XmlNodeType nodeType) {
      // An element node is accepted only for types the serializer supports. For every other type
      // the node type must pass the bit mask.
      return (XmlSerialization.Supports(type) && (nodeType == XmlNodeType.Element)) || CanReadContentAs(nodeType) ;
   }

    /// <summary>
   ///   Checks if the current node type of the given <paramref name="reader" />
   ///   argument is supported by <see cref="XmlReader.ReadContentAs(Type, IXmlNamespaceResolver)" />.
   /// </summary>
   /// <param name="nodeType">
   ///   The current node type.
   /// </param>
   /// <returns>
   ///   <c>true</c> if XmlReader.Value does not throw
   ///   general purpose <see cref="Exception" /> if ReadContentAs is invoked, otherwise <c>false</c>.
   /// </returns>
   private static bool CanReadContentAsRaw(XmlNodeType nodeType) {
      return (nodeType == XmlNodeType.Element) || CanReadContentAs(nodeType) ;
   }

   /// <summary>
   ///   Creates the <see cref="Exception" /> if ReadContentAs is not supported by current node type.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <param name="methodName">
   ///   The method name.
   /// </param>
   /// <returns>
   ///   The exception.
   /// </returns>
   private static Exception CreateReadContentAsException(XmlReader reader, string methodName) {
      return CreateReadContentAsException(reader, methodName, null) ;
   }

   /// <summary>
   ///   Creates the <see cref="Exception" /> if ReadContentAs is not supported by current node type.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <param name="methodName">
   ///   The method name.
   /// </param>
   /// <param name="error">
   ///   The inner <see cref="Exception" />.
   /// </param>
   /// <returns>
   ///   The exception.
   /// </returns>
   private static Exception CreateReadContentAsException(XmlReader reader, string methodName, Exception error) {
      // The node type in the message is read before anything moves the reader, so it names the
      // node that was rejected.
      return CreateXmlException(reader, string.Format(CultureInfo.InvariantCulture, "The {0} method is not supported on node type {1}", methodName, reader.NodeType), error) ;
   }

   /// <summary>
   ///   Creates the unexpected element <see cref="Exception" />.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <returns>
   ///   The exception.
   /// </returns>
   public static Exception CreateUnexpectedElementException([NotNull] this XmlReader reader) {
      if (reader == null) {
         throw new ArgumentNullException(nameof(reader)) ;
      }

      // The message is built before the reader moves, because Name and NodeType describe a
      // different node once the loops below have read past the element.
      var message = reader.NodeType == XmlNodeType.Element ? string.Format(CultureInfo.InvariantCulture, "Unexpected XML element '{0}'", reader.Name) : "Unexpected XML element" ;
      var path    = new List<string>() ;
      var depth   = reader.Depth ;

      // Skips the unexpected element and its whole subtree. Reading stops at the first node
      // shallower than the element. This consumes the reader, so the caller cannot resume from the
      // element afterwards.
      while (reader.Read() && (reader.Depth >= depth)) { }

      // Walks outward through each enclosing end element and prepends its name, so the path runs
      // from the outermost element to the innermost. Example: an unexpected <c> inside <a><b>
      // yields the path "a/b".
      while (reader.NodeType == XmlNodeType.EndElement) {
         path.Insert(0, reader.Name) ;
         // The depth is reset to the end element just recorded, so the next skip stops at the
         // level of its parent.
         depth = reader.Depth ;

         while (reader.Read() && (reader.Depth >= depth)) { }
      }

      message = message + " " + path.JoinFormat(@"/") ;

      // Line and position in the message refer to where the reader stopped after skipping, not to
      // the unexpected element.
      return CreateXmlException(reader, message) ;
   }

   /// <summary>
   ///   Creates the unexpected element <see cref="Exception" />.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <param name="error">
   ///   The inner <see cref="Exception" />.
   /// </param>
   /// <returns>
   ///   The exception.
   /// </returns>
   public static Exception CreateUnexpectedElementException([NotNull] this XmlReader reader, Exception error) {
      if (reader == null) {
         throw new ArgumentNullException(nameof(reader)) ;
      }

      var message = reader.NodeType == XmlNodeType.Element ? string.Format(CultureInfo.InvariantCulture, "Unexpected XML element '{0}'", reader.Name) : "Unexpected XML element" ;
      var path    = new List<string>() ;
      var depth   = reader.Depth ;

      // Same subtree skip as the overload without an inner error. The reader is consumed here too.
      while (reader.Read() && (reader.Depth >= depth)) { }

      // The path is collected outermost first, as in the other overload, for example "a/b".
      while (reader.NodeType == XmlNodeType.EndElement) {
         path.Insert(0, reader.Name) ;
         depth = reader.Depth ;

         while (reader.Read() && (reader.Depth >= depth)) { }
      }

      message = message + " " + path.JoinFormat(@"/") ;

      return CreateXmlException(reader, message, error) ;
   }

   /// <summary>
   ///   Creates an custom <see cref="Exception" /> based on the given
   ///   <paramref name="reader" />
   ///   argument.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <param name="message">
   ///   The message.
   /// </param>
   /// <returns>
   ///   The new custom exception.
   /// </returns>
   private static Exception CreateXmlException(XmlReader reader, string message) {
      return CreateXmlException(reader, message, null) ;
   }

   /// <summary>
   ///   Creates an custom <see cref="Exception" /> based on the given
   ///   <paramref name="reader" />
   ///   argument.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <param name="message">
   ///   The message.
   /// </param>
   /// <param name="error">
   ///   The inner error.
   /// </param>
   /// <returns>
   ///   The new custom exception.
   /// </returns>
   private static Exception CreateXmlException(XmlReader reader, string message, Exception error) {
      // The line info is appended only when the reader implements IXmlLineInfo. The result is
      // always an InvalidOperationException, not an XmlException, so catch blocks must expect that
      // type.
      return new InvalidOperationException(AddLineInfo(message, reader as IXmlLineInfo), error) ;
   }

   /// <summary>
   ///   Finishes the read element as.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" /> argument.
   /// </param>
   private static void FinishReadElementContentAs(XmlReader reader) {
      if (reader.NodeType != XmlNodeType.EndElement) {
         // Every ReadElementContentAs path ends here. The content reader must have stopped exactly
         // on the element's end tag, and anything left over, such as a trailing child element,
         // fails here.
         throw new XmlException(string.Format(CultureInfo.InvariantCulture, "Invalid node type '{0}'.  Expecting '{1}'", reader.NodeType, XmlNodeType.EndElement)) ;
      }

      // Consumes the end tag, so the caller continues at the node after the element.
      reader.Read() ;
   }

   /// <summary>
   ///   Reads the content of the current node.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <param name="returnType">
   ///   The type of value to return.
   /// </param>
   /// <param name="knownTypes">This is used in conjunction with <see cref="KnownTypeAttribute" />
   ///   classes to determine valid types.</param>
   /// <returns>
   ///   The value of the current node.
   /// </returns>
   /// <exception cref="ArgumentNullException">
   ///   If <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   /// <exception cref="ArgumentNullException">
   ///   If <paramref name="returnType" /> is <c>null</c>.
   /// </exception>
   /// <exception cref="Exception">
   ///   If <paramref name="returnType" /> is not supported on current node type.
   /// </exception>
   public static object ReadContentAs([NotNull] this XmlReader          reader,
                                      [NotNull] Type                    returnType,
                                      params Type[] knownTypes
                                     ) {
      if (reader == null) {
         throw new ArgumentNullException(nameof(reader)) ;
      }

      if (returnType == null) {
         throw new ArgumentNullException(nameof(returnType)) ;
      }

      // Checked before any read, so on this failure the reader has not moved.
      if (!CanReadContentAs(returnType, reader.NodeType)) {
         throw CreateReadContentAsException(reader, string.Format(CultureInfo.InvariantCulture, "ReadContentAs({0})", returnType.Name)) ;
      }

      return ReadContentAsImp(reader, returnType, knownTypes) ;
   }

   /// <summary>
   ///   Reads the content of the current node.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <param name="knownTypes">This is used in conjunction with <see cref="KnownTypeAttribute" />
   ///   classes to determine valid types.</param>
   /// <returns>
   ///   The value of the current node.
   /// </returns>
   /// <typeparam name="T">
   ///   The return <see cref="Type" />.
   /// </typeparam>
   /// <exception cref="ArgumentNullException">
   ///   If <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   /// <exception cref="Exception">
   ///   If <typeparamref name="T" /> is not supported on current node type.
   /// </exception>
   public static T ReadContentAs<T>([NotNull] this XmlReader reader, params Type[] knownTypes) {
      return (T) ReadContentAs(reader, typeof(T), knownTypes) ;
   }

   /// <summary>
   ///   Reads the content of the current node.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <returns>
   ///   The value of the current node.
   /// </returns>
   /// <typeparam name="T">
   ///   The return <see cref="Type" />.
   /// </typeparam>
   /// <exception cref="ArgumentNullException">
   ///   If <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   /// <exception cref="Exception">
   ///   If <typeparamref name="T" /> is not supported on current node type.
   /// </exception>
   public static T ReadContentAs<T>([NotNull] this XmlReader reader) {
      return (T) ReadContentAs(reader, typeof(T), (Type[]) null) ;
   }

   /// <summary>
   ///   Reads the content of the current node.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <param name="converter">
   ///   The <see cref="TypeConverter" />.
   /// </param>
   /// <returns>
   ///   The value of the current node.
   /// </returns>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="converter" /> is <c>null</c>.
   /// </exception>
   public static object ReadContentAs([NotNull] this XmlReader reader, TypeConverter converter) {
      if (reader == null) {
         throw new ArgumentNullException(nameof(reader)) ;
      }

      if (converter == null) {
         throw new ArgumentNullException(nameof(converter)) ;
      }

      // The converter path reads the content as a string, so only mask-approved node types are
      // accepted, never elements.
      if (!CanReadContentAs(reader.NodeType)) {
         throw CreateReadContentAsException(reader, string.Format(CultureInfo.InvariantCulture, "ReadContentAs({0})", converter.GetType().Name)) ;
      }

      return ReadContentAsImp(reader, converter) ;
   }

   /// <summary>
   ///   Reads the content of the current node.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <param name="type">
   ///   The type of value to return.
   /// </param>
   /// <param name="converter">
   ///   The <see cref="TypeConverter" />.
   /// </param>
   /// <returns>
   ///   The value of the current node.
   /// </returns>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="type" /> is <c>null</c>.
   /// </exception>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="converter" /> is <c>null</c>.
   /// </exception>
   /// <exception cref="Exception">
   ///   If <paramref name="type" /> is not supported on current node type by <see cref="TypeConverter" />.
   /// </exception>
   public static object ReadContentAs([NotNull] this XmlReader reader, [NotNull] Type type, TypeConverter converter) {
      if (reader == null) {
         throw new ArgumentNullException(nameof(reader)) ;
      }

      if (type == null) {
         throw new ArgumentNullException(nameof(type)) ;
      }

      if (converter == null) {
         throw new ArgumentNullException(nameof(converter)) ;
      }

      if (!CanReadContentAs(type, reader.NodeType)) {
         // This overload uses the type for the element check but converts with the given
         // converter. A serializer-supported type at an element therefore still goes through the
         // converter's string conversion.
         throw CreateReadContentAsException(reader, string.Format(CultureInfo.InvariantCulture, "ReadContentAs({0}, {1})", type.Name, converter.GetType().Name)) ;
      }

      return ReadContentAsImp(reader, converter) ;
   }

    /// <summary>
   ///   Reads the content of the current node.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <param name="converter">
   ///   The <see cref="TypeConverter" />.
   /// </param>
   /// <returns>
   ///   The value of the current node.
   /// </returns>
   /// <typeparam name="T">
   ///   The return <see cref="Type" />.
   /// </typeparam>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="converter" /> is <c>null</c>.
   /// </exception>
   /// <exception cref="Exception">
   ///   If <typeparamref name="T" /> is not supported on current node type by <see cref="TypeConverter" />.
   /// </exception>
   public static T ReadContentAs<T>([NotNull] this XmlReader reader, [NotNull] TypeConverter converter) {
      return (T) ReadContentAs(reader, typeof(T), converter) ;
   }

   /// <summary>
   ///   Reads the base64 element contents as an array of <see cref="T:byte[]" />.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <returns>
   ///   The value of the current node.
   /// </returns>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   public static byte[] ReadContentAsBase64([NotNull] this XmlReader reader) {
      if (reader == null) {
         throw new ArgumentNullException(nameof(reader)) ;
      }

      if (!CanReadContentAs(reader.NodeType)) {
         throw CreateReadContentAsException(reader, "ReadContentAsBase64") ;
      }

      return ReadContentAsBase64Imp(reader) ;
   }

   /// <summary>
   ///   Reads the content of the current node.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <param name="outputStream">
   ///   The output <see cref="Stream" />.
   /// </param>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="outputStream" /> is <c>null</c>.
   /// </exception>
   public static void ReadContentAsBase64([NotNull] this XmlReader reader, Stream outputStream) {
      if (reader == null) {
         throw new ArgumentNullException(nameof(reader)) ;
      }

      if (outputStream == null) {
         throw new ArgumentNullException(nameof(outputStream)) ;
      }

      // Checked before touching the reader, so a read-only stream fails without consuming any XML.
      outputStream.EnsureCanWrite(nameof(outputStream)) ;

      if (!CanReadContentAs(reader.NodeType)) {
         throw CreateReadContentAsException(reader, "ReadContentAsBase64") ;
      }

      ReadContentAsBase64Imp(reader, outputStream) ;
   }

   /// <summary>
   ///   Reads the base64 element contents as an array of <see cref="T:byte[]" />.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <returns>
   ///   The base64 element contents as an array of <see cref="T:byte[]" />.
   /// </returns>
   [NotNull]
   private static byte[] ReadContentAsBase64Imp(XmlReader reader) {
      var chunks = new List<ArraySegment<byte>>() ;
      var buffer = new byte[4096] ;
      var count  = 0 ;

      // Read data into a list of byte[] chunks
      for (int bytesRead ; (bytesRead = reader.ReadContentAsBase64(buffer, 0, buffer.Length)) > 0 ; buffer = new byte[4096]) {
         // Running total of decoded bytes sizes the final array exactly. For example, reads of
         // 4096, 4096 and 100 bytes give a count of 8292.
         count += bytesRead ;
         chunks.Add(new ArraySegment<byte>(buffer, 0, bytesRead)) ;
      }

      // Combine all chunks into a byte[]
      var index = 0 ;
      // Empty base64 content leaves count at zero, so the result is an empty array, never null.
      var value = new byte[count] ;

      foreach (var chunk in chunks) {
         // Chunks are copied in the order they were read, which keeps the decoded byte order.
         Array.Copy(chunk.Array, 0, value, index, chunk.Count) ;
         index += chunk.Count ;
      }

      return value ;
   }

   /// <summary>
   ///   Reads the base64 element contents into the given <see cref="Stream" />.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <param name="outputStream">
   ///   The output <see cref="Stream" />.
   /// </param>
   private static void ReadContentAsBase64Imp(XmlReader reader, Stream outputStream) {
      var buffer = new byte[4096] ;

      // Here one buffer is reused safely, because each chunk is written to the stream before the
      // next read overwrites it.
      for (int bytesRead ; (bytesRead = reader.ReadContentAsBase64(buffer, 0, buffer.Length)) > 0 ;) {
         outputStream.Write(buffer, 0, bytesRead) ;
      }
   }

   /// <summary>
   ///   Reads the binary hex element contents as an array of <see cref="T:byte[]" />.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <returns>
   ///   The value of the current node.
   /// </returns>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   [NotNull]
   public static byte[] ReadContentAsBinHex([NotNull] this XmlReader reader) {
      if (reader == null) {
         throw new ArgumentNullException(nameof(reader)) ;
      }

      if (!CanReadContentAs(reader.NodeType)) {
         throw CreateReadContentAsException(reader, "ReadContentAsBinHex") ;
      }

      return ReadContentAsBinHexImp(reader) ;
   }

   /// <summary>
   ///   Reads the binary hex element contents as an array of <see cref="T:byte[]" />.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <returns>
   ///   The binary hex element contents as an array of <see cref="T:byte[]" />.
   /// </returns>
   [NotNull]
   private static byte[] ReadContentAsBinHexImp(XmlReader reader) {
      // The whole hex text is read as one string before parsing, so memory use grows with the
      // content length.
      return BinaryHexTypeConverter.Parse(reader.ReadContentAsString()) ;
   }

   /// <summary>
   ///   Reads the content of the current node.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <returns>
   ///   The value of the current node.
   /// </returns>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   public static bool ReadContentAsBool([NotNull] this XmlReader reader) {
      if (reader == null) {
         throw new ArgumentNullException(nameof(reader)) ;
      }

      if (!CanReadContentAs(reader.NodeType)) {
         throw CreateReadContentAsException(reader, "ReadContentAsBool") ;
      }

      return ReadContentAsBoolImp(reader) ;
   }

   /// <summary>
   ///   Reads the boolean element contents as a <see cref="Boolean" />.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <returns>
   ///   The boolean element contents as a <see cref="Boolean" />.
   /// </returns>
   private static bool ReadContentAsBoolImp(XmlReader reader) {
      // The conversion uses the invariant culture, so the accepted boolean text does not depend on
      // the thread culture.
      return SystemTypeConverter<bool>.ConvertFromInvariantString(reader.ReadContentAsString()) ;
   }

   /// <summary>
   ///   Reads the content of the current node.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <returns>
   ///   The value of the current node.
   /// </returns>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   public static DateTime ReadContentAsDateTime([NotNull] this XmlReader reader) {
      if (reader == null) {
         throw new ArgumentNullException(nameof(reader)) ;
      }

      if (!CanReadContentAs(reader.NodeType)) {
         throw CreateReadContentAsException(reader, "ReadContentAsDateTime") ;
      }

      return ReadContentAsDateTimeImp(reader) ;
   }

   /// <summary>
   ///   Reads the date time element contents as a <see cref="DateTime" />.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <returns>
   ///   The date time element contents as a <see cref="DateTime" />.
   /// </returns>
   private static DateTime ReadContentAsDateTimeImp(XmlReader reader) {
      return SystemTypeConverter<DateTime>.ConvertFromInvariantString(reader.ReadContentAsString()) ;
   }

   /// <summary>
   ///   Reads the content of the current node.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <param name="comparer">
   ///   The <see cref="IEqualityComparer{TKey}" />.
   /// </param>
   /// <typeparam name="TKey">
   ///   The key type.
   /// </typeparam>
   /// <typeparam name="TValue">
   ///   The value type.
   /// </typeparam>
   /// <returns>
   ///   The value of the current node.
   /// </returns>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="comparer" /> is <c>null</c>.
   /// </exception>
   public static IDictionary<TKey, TValue> ReadContentAsDictionary<TKey, TValue>([NotNull] this XmlReader reader, IEqualityComparer<TKey> comparer) {
      if (reader == null) {
         throw new ArgumentNullException(nameof(reader)) ;
      }

      if (comparer == null) {
         throw new ArgumentNullException(nameof(comparer)) ;
      }

      if (!CanReadContentAsRaw(reader.NodeType)) {
         throw CreateReadContentAsException(reader, string.Format(CultureInfo.InvariantCulture, "ReadContentAsDictionary<{0}, {1}>({2})", typeof(TKey).Name, typeof(TValue).Name, comparer.GetType().Name)) ;
      }

      // Keys and values use the default converters of their types. Only keys are compared with the
      // given comparer.
      return ReadContentAsDictionaryImp<TKey, TValue>(reader, SystemTypeConverter<TKey>.Default, SystemTypeConverter<TValue>.Default, comparer) ;
   }

   /// <summary>
   ///   Reads the content of the current node.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <typeparam name="TKey">
   ///   The key type.
   /// </typeparam>
   /// <typeparam name="TValue">
   ///   The value type.
   /// </typeparam>
   /// <returns>
   ///   The value of the current node.
   /// </returns>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   public static IDictionary<TKey, TValue> ReadContentAsDictionary<TKey, TValue>([NotNull] this XmlReader reader) {
      // Default equality for TKey. For strings that is an ordinal, case-sensitive comparison.
      return reader.ReadContentAsDictionary<TKey, TValue>(EqualityComparer<TKey>.Default) ;
   }

   /// <summary>
   ///   Reads the content of the current node.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <param name="comparer">
   ///   The <see cref="StringComparer" />.
   /// </param>
   /// <returns>
   ///   The value of the current node.
   /// </returns>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="comparer" /> is <c>null</c>.
   /// </exception>
   public static IDictionary<string, string> ReadContentAsDictionary([NotNull] this XmlReader reader, IEqualityComparer<string> comparer) {
      return reader.ReadContentAsDictionary<string, string>(comparer) ;
   }

   /// <summary>
   ///   Reads the content of the current node.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <returns>
   ///   The value of the current node.
   /// </returns>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   public static IDictionary<string, string> ReadContentAsDictionary([NotNull] this XmlReader reader) {
      // Ordinal comparison, so keys differing only in case are distinct entries.
      return reader.ReadContentAsDictionary<string, string>(StringComparer.Ordinal) ;
   }

   /// <summary>
   ///   Reads the contained text into a <see cref="Dictionary{TKey, TValue}" />.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <param name="keyConverter">
   ///   The <see cref="TypeConverter" />.
   /// </param>
   /// <param name="valueConverter">
   ///   The <see cref="TypeConverter" />.
   /// </param>
   /// <param name="comparer">
   ///   The <see cref="IEqualityComparer{TKey}" />.
   /// </param>
   /// <typeparam name="TKey">
   ///   The key type.
   /// </typeparam>
   /// <typeparam name="TValue">
   ///   The value type.
   /// </typeparam>
   /// <returns>
   ///   A <see cref="Dictionary{TKey, TValue}" /> of the contained text.
   /// </returns>
   [NotNull]
   private static IDictionary<TKey, TValue> ReadContentAsDictionaryImp<TKey, TValue>(XmlReader reader, TypeConverter keyConverter, TypeConverter valueConverter, IEqualityComparer<TKey> comparer) {
      var value = new Dictionary<TKey, TValue>(comparer) ;

      // The loop ends at the first node that is not an element. Whitespace between entries
      // therefore ends it unless the reader is set to skip whitespace.
      while (reader.NodeType == XmlNodeType.Element) {
         // The element name itself becomes the key, converted with the invariant culture. Two
         // entries with the same name, or names that the comparer treats as equal, make Add throw
         // ArgumentException.
         var key = (TKey) keyConverter.ConvertFromInvariantString(reader.Name) ;

         TValue item ;

         // A self-closing entry such as <k/> stores default(TValue): null for reference types,
         // zero for numbers.
         if (reader.IsEmptyElement) {
            item = default ;
         }
         else {
            // Steps from the entry's start tag into its content before reading that content.
            reader.Read() ;
            // A text, whitespace or CDATA node is read as a string. Any other content is taken as
            // its outer XML markup, then converted.
            item = (TValue) valueConverter.ConvertFromInvariantString(ReadContentAsRawStringImp(reader)) ;
         }

         // Moves past the entry's end tag, or past the self-closing entry itself, so the loop test
         // sees the next sibling.
         reader.Read() ;

         value.Add(key, item) ;
      }

      return value ;
   }

   /// <summary>
   ///   Reads the content of the current node.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <param name="enumType">
   ///   The custom <see cref="Enum">enumerated</see> <see cref="Type" />.
   /// </param>
   /// <returns>
   ///   The value of the current node.
   /// </returns>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="enumType" /> is <c>null</c>.
   /// </exception>
   /// <exception cref="ArgumentException">
   ///   If the <paramref name="enumType" /> argument is not an <see cref="Enum" />.
   /// </exception>
   public static object ReadContentAsEnum([NotNull] this XmlReader reader, [NotNull] Type enumType) {
      if (reader == null) {
         throw new ArgumentNullException(nameof(reader)) ;
      }

      if (enumType == null) {
         throw new ArgumentNullException(nameof(enumType)) ;
      }

      if (!CanReadContentAs(reader.NodeType)) {
         throw CreateReadContentAsException(reader, string.Format(CultureInfo.InvariantCulture, "ReadContentAsEnum({0})", enumType.Name)) ;
      }

      return ReadContentAsEnumImp(reader, enumType) ;
   }

   /// <summary>
   ///   Reads the content of the current node.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <returns>
   ///   The value of the current node.
   /// </returns>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   /// <exception cref="ArgumentException">
   ///   If the <typeparamref name="T" /> argument is not an <see cref="Enum" />.
   /// </exception>
   public static T ReadContentAsEnum<T>([NotNull] this XmlReader reader) where T : struct {
      return (T) ReadContentAsEnum(reader, typeof(T)) ;
   }

   /// <summary>
   ///   Reads the content of the current node.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <param name="itemType">
   ///   The value <see cref="Type" />.
   /// </param>
   /// <param name="knownTypes">This is used in conjunction with <see cref="KnownTypeAttribute" />
   ///   classes to determine valid types.</param>
   /// <returns>
   ///   The value of the current node.
   /// </returns>
   /// <exception cref="ArgumentException">
   ///   If <paramref name="itemType" /> does not implement the <see cref="IXmlConvertible" /> interface.
   /// </exception>
   /// <exception cref="ArgumentNullException">
   ///   If <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   /// <exception cref="ArgumentNullException">
   ///   If <paramref name="itemType" /> is <c>null</c>.
   /// </exception>
   public static IEnumerable ReadContentAsEnumerable([NotNull] this XmlReader reader, [NotNull] Type itemType, params Type[] knownTypes) {
      if (reader == null) {
         throw new ArgumentNullException(nameof(reader)) ;
      }

      if (itemType == null) {
         throw new ArgumentNullException(nameof(itemType)) ;
      }

      if (!typeof(IXmlConvertible).IsAssignableFrom(itemType)) {
         throw new ArgumentException("Type must be assignable to IXmlConvertible", nameof(itemType)) ;
      }

      if (!CanReadContentAsRaw(reader.NodeType)) {
         throw CreateReadContentAsException(reader, string.Format(CultureInfo.InvariantCulture, "ReadContentAsEnumerable({0})", itemType.Name)) ;
      }

      return ReadContentAsEnumerableImp(reader, itemType, knownTypes) ;
   }

   /// <summary>
   ///   Reads the content of the current node.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <typeparam name="T">
   ///   The value type of the items.
   /// </typeparam>
   /// <returns>
   ///   The value of the current node.
   /// </returns>
   /// <exception cref="ArgumentException">
   ///   If <typeparamref name="T" /> does not implement the <see cref="IXmlConvertible" /> interface.
   /// </exception>
   /// <exception cref="ArgumentNullException">
   ///   If <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   public static IEnumerable<T> ReadContentAsEnumerable<T>([NotNull] this XmlReader reader) where T : IXmlConvertible, new() {
      // Cast is lazy, so items of the wrong type fail only when the sequence is enumerated.
      return ReadContentAsEnumerable(reader, typeof(T)).Cast<T>() ;
   }

   /// <summary>
   ///   Reads the content of the current node.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <param name="knownTypes">This is used in conjunction with <see cref="KnownTypeAttribute" />
   ///   classes to determine valid types.</param>
   /// <typeparam name="T">
   ///   The value type of the items.
   /// </typeparam>
   /// <returns>
   ///   The value of the current node.
   /// </returns>
   /// <exception cref="ArgumentException">
   ///   If <typeparamref name="T" /> does not implement the <see cref="IXmlConvertible" /> interface.
   /// </exception>
   /// <exception cref="ArgumentNullException">
   ///   If <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   public static IEnumerable<T> ReadContentAsEnumerable<T>([NotNull] this XmlReader reader, params Type[] knownTypes) where T : IXmlConvertible {
      return ReadContentAsEnumerable(reader, typeof(T), knownTypes).Cast<T>() ;
   }

   /// <summary>
   ///   Reads the content of the current node.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <param name="converter">
   ///   The <see cref="TypeConverter" />.
   /// </param>
   /// <typeparam name="T">
   ///   The <see cref="Type" /> of the items.
   /// </typeparam>
   /// <returns>
   ///   The value of the current node.
   /// </returns>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="converter" /> is <c>null</c>.
   /// </exception>
   public static IEnumerable<T> ReadContentAsEnumerable<T>([NotNull] this XmlReader reader, TypeConverter converter) {
      return ReadContentAsEnumerable(reader, converter).Cast<T>() ;
   }

   /// <summary>
   ///   Reads the content of the current node.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <param name="converter">
   ///   The <see cref="TypeConverter" />.
   /// </param>
   /// <returns>
   ///   The value of the current node.
   /// </returns>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="converter" /> is <c>null</c>.
   /// </exception>
   public static IEnumerable ReadContentAsEnumerable([NotNull] this XmlReader reader, TypeConverter converter) {
      if (reader == null) {
         throw new ArgumentNullException(nameof(reader)) ;
      }

      if (converter == null) {
         throw new ArgumentNullException(nameof(converter)) ;
      }

      if (!CanReadContentAsRaw(reader.NodeType)) {
         throw CreateReadContentAsException(reader, string.Format(CultureInfo.InvariantCulture, "ReadContentAsEnumerable({0})", converter.GetType().Name)) ;
      }

      return ReadContentAsEnumerableImp(reader, converter) ;
   }

   /// <summary>
   ///   Reads the content of the current node.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <param name="getTypeConverterMethod">
   ///   The method delegate to get a <see cref="TypeConverter" /> by given index.
   /// </param>
   /// <returns>
   ///   The value of the current node.
   /// </returns>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="getTypeConverterMethod" /> is <c>null</c>.
   /// </exception>
   public static IEnumerable ReadContentAsEnumerable([NotNull] this XmlReader reader, [NotNull] Func<int, TypeConverter> getTypeConverterMethod) {
      if (reader == null) {
         throw new ArgumentNullException(nameof(reader)) ;
      }

      if (getTypeConverterMethod == null) {
         throw new ArgumentNullException(nameof(getTypeConverterMethod)) ;
      }

      if (!CanReadContentAsRaw(reader.NodeType)) {
         throw CreateReadContentAsException(reader, "ReadContentAsEnumerable(Func<int, TypeConverter>)") ;
      }

      return ReadContentAsEnumerableImp(reader, getTypeConverterMethod) ;
   }

   /// <summary>
   ///   Reads the xml contents as an <see cref="IEnumerable" />.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <param name="converter">
   ///   The <see cref="TypeConverter" />.
   /// </param>
   /// <returns>
   ///   The xml contents as an <see cref="IEnumerable" />.
   /// </returns>
   private static IEnumerable ReadContentAsEnumerableImp(XmlReader reader, TypeConverter converter) {
      return TypeConverterSerialization.DeserializeEnumerableContent(reader, converter) ;
   }

   /// <summary>
   ///   Reads the xml contents as an <see cref="IEnumerable" />.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <param name="getTypeConverterMethod">
   ///   The method delegate to get a <see cref="TypeConverter" /> by given index.
   /// </param>
   /// <returns>
   ///   The xml contents as an <see cref="IEnumerable" />.
   /// </returns>
   private static IEnumerable ReadContentAsEnumerableImp(XmlReader reader, Func<int, TypeConverter> getTypeConverterMethod) {
      return TypeConverterSerialization.DeserializeEnumerableContent(reader, getTypeConverterMethod) ;
   }

   /// <summary>
   ///   Reads the xml contents as an <see cref="IEnumerable" />.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <param name="itemType">
   ///   The value <see cref="Type" />.
   /// </param>
   /// <param name="knownTypes">This is used in conjunction with <see cref="KnownTypeAttribute" />
   ///   classes to determine valid types.</param>
   /// <returns>
   ///   The xml contents as an <see cref="IEnumerable" />.
   /// </returns>
   private static IEnumerable ReadContentAsEnumerableImp([NotNull] this XmlReader reader, Type itemType, params Type[] knownTypes) {
      return XmlSerialization.DeserializeEnumerableContent(itemType, reader, knownTypes) ;
   }

   /// <summary>
   ///   Reads the enumeration element contents as an <see cref="Enum">enumeration</see>.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <param name="enumType">
   ///   The custom <see cref="Enum">enumerated</see> <see cref="Type" />.
   /// </param>
   /// <returns>
   ///   The enumeration element contents as an enumeration.
   /// </returns>
   private static object ReadContentAsEnumImp(XmlReader reader, Type enumType) {
      // The default converter for enumType parses the text. Whether the type is an enum is not
      // checked here.
      return SystemTypeConverter.GetDefault(enumType).ConvertFromInvariantString(reader.ReadContentAsString()) ;
   }

   /// <summary>
   ///   Reads the content of the current node.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <returns>
   ///   The value of the current node.
   /// </returns>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   public static Exception ReadContentAsException([NotNull] this XmlReader reader) {
      if (reader == null) {
         throw new ArgumentNullException(nameof(reader)) ;
      }

      if (!CanReadContentAs(reader.NodeType)) {
         throw CreateReadContentAsException(reader, "ReadContentAsException") ;
      }

      return ReadContentAsExceptionImp(reader) ;
   }

   /// <summary>
   ///   Reads the exception element contents as an <see cref="Exception" />.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <returns>
   ///   The exception element contents as an <see cref="Exception" />.
   /// </returns>
   private static Exception ReadContentAsExceptionImp(XmlReader reader) {
      return XmlSerialization.DeserializeException(reader) ;
   }

   /// <summary>
   ///   Reads the content of the current node.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <returns>
   ///   The value of the current node.
   /// </returns>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   public static Guid ReadContentAsGuid([NotNull] this XmlReader reader) {
      if (reader == null) {
         throw new ArgumentNullException(nameof(reader)) ;
      }

      if (!CanReadContentAs(reader.NodeType)) {
         throw CreateReadContentAsException(reader, "ReadContentAsGuid") ;
      }

      return ReadContentAsGuidImp(reader) ;
   }

   /// <summary>
   ///   Reads the guid element contents as a <see cref="Guid" />.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <returns>
   ///   The guid element contents as a <see cref="Guid" />.
   /// </returns>
   private static Guid ReadContentAsGuidImp(XmlReader reader) {
      return SystemTypeConverter<Guid>.ConvertFromInvariantString(reader.ReadContentAsString()) ;
   }

   /// <summary>
   ///   Reads the content of the current node.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <param name="returnType">
   ///   The type of value to return.
   /// </param>
   /// <param name="knownTypes">This is used in conjunction with <see cref="KnownTypeAttribute" />
   ///   classes to determine valid types.</param>
   /// <returns>
   ///   The value of the current node.
   /// </returns>
   private static object ReadContentAsImp(XmlReader reader,
                                          Type      returnType,
                                          params Type[] knownTypes
                                         ) {
      // Dispatch is by FullName string, so Nullable<T> and enum types never match a case and fall
      // to the default branch.
      switch (returnType.FullName) {
         case BOOLEAN_FULLNAME    : return ReadContentAsBoolImp(reader) ;
         case DATETIME_FULLNAME   : return ReadContentAsDateTimeImp(reader) ;
         // Decimal, double, float, int and long use XmlReader's own XSD-style parsing. The other
         // scalar cases go through SystemTypeConverter with the invariant culture, so the accepted
         // text formats differ between these groups.
         case DECIMAL_FULLNAME    : return reader.ReadContentAsDecimal() ;
         case DOUBLE_FULLNAME     : return reader.ReadContentAsDouble() ;
         case FLOAT_FULLNAME      : return reader.ReadContentAsFloat() ;
         case GUID_FULLNAME       : return ReadContentAsGuidImp(reader) ;
         case INT16_FULLNAME      : return ReadContentAsInt16Imp(reader) ;
         case INT32_FULLNAME      : return reader.ReadContentAsInt() ;
         case INT64_FULLNAME      : return reader.ReadContentAsLong() ;
         case STRING_FULLNAME     : return reader.ReadContentAsString() ;
         case TIMESPAN_FULLNAME   : return ReadContentAsTimeSpanImp(reader) ;
         case UINT16_FULLNAME     : return ReadContentAsUInt16Imp(reader) ;
         case UINT32_FULLNAME     : return ReadContentAsUInt32Imp(reader) ;
         case UINT64_FULLNAME     : return ReadContentAsUInt64Imp(reader) ;
         default                  :

            // Types the serializer supports are deserialized from child markup. Every other type
            // is read as text and converted by the type's default converter.
            return XmlSerialization.Supports(returnType)
                      ? XmlSerialization.Deserialize(returnType, reader, knownTypes)
                      : SystemTypeConverter.GetDefault(returnType).ConvertFromInvariantString(reader.ReadContentAsString()) ;
      }
   }

   /// <summary>
   ///   Reads the content of the current node.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <param name="converter">
   ///   The <see cref="TypeConverter" />.
   /// </param>
   /// <returns>
   ///   The value of the current node.
   /// </returns>
   private static object ReadContentAsImp(XmlReader reader, TypeConverter converter) {
      return converter.ConvertFromInvariantString(reader.ReadContentAsString()) ;
   }

   /// <summary>
   ///   Reads the content of the current node.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <returns>
   ///   The value of the current node.
   /// </returns>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   public static short ReadContentAsInt16([NotNull] this XmlReader reader) {
      if (reader == null) {
         throw new ArgumentNullException(nameof(reader)) ;
      }

      if (!CanReadContentAs(reader.NodeType)) {
         throw CreateReadContentAsException(reader, "ReadContentAsInt16") ;
      }

      return ReadContentAsInt16Imp(reader) ;
   }

   /// <summary>
   ///   Reads the short/int16 element contents as a <see cref="short" />.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <returns>
   ///   The short/int16 element contents as a <see cref="short" />.
   /// </returns>
   private static short ReadContentAsInt16Imp(XmlReader reader) {
      return SystemTypeConverter<short>.ConvertFromInvariantString(reader.ReadContentAsString()) ;
   }

   /// <summary>
   ///   Reads the content of the current node.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <returns>
   ///   The value of the current node.
   /// </returns>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   public static int ReadContentAsInt32([NotNull] this XmlReader reader) {
      if (reader == null) {
         throw new ArgumentNullException(nameof(reader)) ;
      }

      if (!CanReadContentAs(reader.NodeType)) {
         throw CreateReadContentAsException(reader, "ReadContentAsInt32") ;
      }

      return ReadContentAsInt32Imp(reader) ;
   }

   /// <summary>
   ///   Reads the int/int32 element contents as a <see cref="int" />.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <returns>
   ///   The int/int32 element contents as a <see cref="int" />.
   /// </returns>
   private static int ReadContentAsInt32Imp(XmlReader reader) {
      return reader.ReadContentAsInt() ;
   }

   /// <summary>
   ///   Reads the content of the current node.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <returns>
   ///   The value of the current node.
   /// </returns>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   public static long ReadContentAsInt64([NotNull] this XmlReader reader) {
      if (reader == null) {
         throw new ArgumentNullException(nameof(reader)) ;
      }

      if (!CanReadContentAs(reader.NodeType)) {
         throw CreateReadContentAsException(reader, "ReadContentAsInt64") ;
      }

      return ReadContentAsInt64Imp(reader) ;
   }

   /// <summary>
   ///   Reads the long/int64 element contents as a <see cref="long" />.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <returns>
   ///   The long/int64 element contents as a <see cref="long" />.
   /// </returns>
   private static long ReadContentAsInt64Imp(XmlReader reader) {
      return reader.ReadContentAsLong() ;
   }

   /// <summary>
   ///   Reads the content as <see cref="String" />, recursive if <see cref="XmlNodeType.Element" />.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <returns>
   ///   The value of the current node.
   /// </returns>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   /// <exception cref="Exception">
   ///   If the current node is <see cref="XmlNodeType.None" />, <see cref="XmlNodeType.EndElement" />
   ///   or <see cref="XmlNodeType.EndEntity" />.
   /// </exception>
   public static string ReadContentAsRawString([NotNull] this XmlReader reader) {
      if (reader == null) {
         throw new ArgumentNullException(nameof(reader)) ;
      }

      // These node types carry no content to read, so they are rejected before any read.
      switch (reader.NodeType) {
         case XmlNodeType.None :
         case XmlNodeType.EndElement :
         case XmlNodeType.EndEntity :
            throw CreateReadContentAsException(reader, "ReadContentAsRawString") ;
      }

      return ReadContentAsRawStringImp(reader) ;
   }

   /// <summary>
   ///   Reads the content of a <see cref="String" />.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <returns>
   ///   The content as a <see cref="String" />.
   /// </returns>
   [NotNull]
   private static string ReadContentAsRawStringImp([NotNull] this XmlReader reader) {
      // Text-like nodes return their text. Any other node, such as an element, is returned as its
      // markup via ReadOuterXml, which also moves the reader past that node.
      return _ContentNodeTypes.Contains(reader.NodeType) ? reader.ReadContentAsString() : reader.ReadOuterXml() ;
   }

   /// <summary>
   ///   Reads the content of the current node.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <returns>
   ///   The value of the current node.
   /// </returns>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   public static Stream ReadContentAsStream([NotNull] this XmlReader reader) {
      if (reader == null) {
         throw new ArgumentNullException(nameof(reader)) ;
      }

      if (!CanReadContentAs(reader.NodeType)) {
         throw CreateReadContentAsException(reader, "ReadContentAsStream") ;
      }

      return ReadContentAsStreamImp(reader) ;
   }

   /// <summary>
   ///   Reads the base64 element contents as a <see cref="Stream" />.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <returns>
   ///   The base64 element contents as a <see cref="Stream" />.
   /// </returns>
   private static Stream ReadContentAsStreamImp(XmlReader reader) {
      // The full decoded content is held in memory once as an array before being copied into the
      // stream.
      var bytes  = ReadContentAsBase64Imp(reader) ;
      var stream = new TemporaryStreamProvider().GetItem<Stream>() ;

      // Under the Stream contract, Write leaves the position after the written bytes, so the
      // stream is moved back to the start before it is returned.
      stream.Write(bytes, 0, bytes.Length) ;
      stream.Position = 0 ;

      return stream ;
   }

   /// <summary>
   ///   Reads the content of the current node.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <returns>
   ///   The value of the current node.
   /// </returns>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   public static TextReader ReadContentAsTextReader([NotNull] this XmlReader reader) {
      if (reader == null) {
         throw new ArgumentNullException(nameof(reader)) ;
      }

      if (!CanReadContentAs(reader.NodeType)) {
         throw CreateReadContentAsException(reader, "ReadContentAsTextReader") ;
      }

      return ReadContentAsTextReaderImp(reader) ;
   }

   /// <summary>
   ///   Reads the text element contents as a <see cref="TextReader" />.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <returns>
   ///   The text element contents as a <see cref="TextReader" />.
   /// </returns>
   private static TextReader ReadContentAsTextReaderImp(XmlReader reader) {
      // Reads the whole content into a string first, so the TextReader does not stream from the
      // XML.
      return new StringReader(ReadContentAsRawStringImp(reader)) ;
   }

   /// <summary>
   ///   Reads the content of the current node.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <returns>
   ///   The value of the current node.
   /// </returns>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   public static TimeSpan ReadContentAsTimeSpan([NotNull] this XmlReader reader) {
      if (reader == null) {
         throw new ArgumentNullException(nameof(reader)) ;
      }

      if (!CanReadContentAs(reader.NodeType)) {
         throw CreateReadContentAsException(reader, "ReadContentAsTimeSpan") ;
      }

      return ReadContentAsTimeSpanImp(reader) ;
   }

   /// <summary>
   ///   Reads the timespan element contents as a <see cref="TimeSpan" />.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <returns>
   ///   The timespan element contents as a <see cref="TimeSpan" />.
   /// </returns>
   private static TimeSpan ReadContentAsTimeSpanImp(XmlReader reader) {
      return SystemTypeConverter<TimeSpan>.ConvertFromInvariantString(reader.ReadContentAsString()) ;
   }

   /// <summary>
   ///   Reads the content of the current node.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <returns>
   ///   The value of the current node.
   /// </returns>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   public static ushort ReadContentAsUInt16([NotNull] this XmlReader reader) {
      if (reader == null) {
         throw new ArgumentNullException(nameof(reader)) ;
      }

      if (!CanReadContentAs(reader.NodeType)) {
         throw CreateReadContentAsException(reader, "ReadContentAsUInt16") ;
      }

      return ReadContentAsUInt16Imp(reader) ;
   }

   /// <summary>
   ///   Reads the unsigned short/uint16 element contents as an <see cref="ushort" />.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <returns>
   ///   The unsigned short/uint16 element contents as an <see cref="ushort" />.
   /// </returns>
   private static ushort ReadContentAsUInt16Imp(XmlReader reader) {
      return SystemTypeConverter<ushort>.ConvertFromInvariantString(reader.ReadContentAsString()) ;
   }

   /// <summary>
   ///   Reads the content of the current node.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <returns>
   ///   The value of the current node.
   /// </returns>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   public static uint ReadContentAsUInt32([NotNull] this XmlReader reader) {
      if (reader == null) {
         throw new ArgumentNullException(nameof(reader)) ;
      }

      if (!CanReadContentAs(reader.NodeType)) {
         throw CreateReadContentAsException(reader, "ReadContentAsUInt32") ;
      }

      return ReadContentAsUInt32Imp(reader) ;
   }

   /// <summary>
   ///   Reads the unsigned int/uint32 element contents as a <see cref="uint" />.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <returns>
   ///   The unsigned int/uint32 element contents as a <see cref="uint" />.
   /// </returns>
   private static uint ReadContentAsUInt32Imp(XmlReader reader) {
      return SystemTypeConverter<uint>.ConvertFromInvariantString(reader.ReadContentAsString()) ;
   }

   /// <summary>
   ///   Reads the content of the current node.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <returns>
   ///   The value of the current node.
   /// </returns>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   public static ulong ReadContentAsUInt64([NotNull] this XmlReader reader) {
      if (reader == null) {
         throw new ArgumentNullException(nameof(reader)) ;
      }

      if (!CanReadContentAs(reader.NodeType)) {
         throw CreateReadContentAsException(reader, "ReadContentAsUInt64") ;
      }

      return ReadContentAsUInt64Imp(reader) ;
   }

   /// <summary>
   ///   Reads the unsigned long/uint64 element contents as a <see cref="ulong" />.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <returns>
   ///   The unsigned long/uint64 element contents as a <see cref="ulong" />.
   /// </returns>
   private static ulong ReadContentAsUInt64Imp(XmlReader reader) {
      return SystemTypeConverter<ulong>.ConvertFromInvariantString(reader.ReadContentAsString()) ;
   }

   /// <summary>
   ///   Reads the content of the current node without moving to the next node.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <param name="type">
   ///   The type of value to return.
   /// </param>
   /// <param name="knownTypes">This is used in conjunction with <see cref="KnownTypeAttribute" />
   ///   classes to determine valid types.</param>
   /// <returns>
   ///   The value of the current node.
   /// </returns>
   /// <exception cref="ArgumentNullException">
   ///   If <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   /// <exception cref="ArgumentNullException">
   ///   If <paramref name="type" /> is <c>null</c>.
   /// </exception>
   public static object ReadElementContentAs([NotNull] this XmlReader reader,
                                             [NotNull] Type type,
                                             params Type[] knownTypes) {
      if (reader == null) {
         throw new ArgumentNullException(nameof(reader)) ;
      }

      if (type == null) {
         throw new ArgumentNullException(nameof(type)) ;
      }

      object value ;

      // A self-closing or empty element returns null without reading content. Otherwise the
      // content is read and the end tag must follow directly.
      if (TrySetupReadElementContentAs(type, reader)) {
         value = ReadContentAsImp(reader, type, knownTypes) ;
         // This runs after the content read, because the check requires the content reader to have
         // stopped on the end tag.
         FinishReadElementContentAs(reader) ;
      }
      else {
         value = null ;
      }

      return value ;
   }

   /// <summary>
   ///   Reads the content of the current node without moving to the next node.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <returns>
   ///   The value of the current node.
   /// </returns>
   /// <exception cref="ArgumentNullException">
   ///   If <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   /// <typeparam name="T">
   ///   The return <see cref="Type" />.
   /// </typeparam>
   /// <param name="knownTypes">This is used in conjunction with <see cref="KnownTypeAttribute" />
   ///   classes to determine valid types.</param>
   public static T ReadElementContentAs<T>([NotNull] this XmlReader reader, params Type[] knownTypes) {
      return (T) ReadElementContentAs(reader, typeof(T), knownTypes) ;
   }

   /// <summary>
   ///   Reads the content of the current node without moving to the next node.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <param name="converter">
   ///   The <see cref="TypeConverter" />.
   /// </param>
   /// <returns>
   ///   The value of the current node.
   /// </returns>
   /// <typeparam name="T">
   ///   The return <see cref="Type" />.
   /// </typeparam>
   public static T ReadElementContentAs<T>([NotNull] this XmlReader reader, TypeConverter converter) {
      return (T) reader.ReadElementContentAs(converter) ;
   }

   /// <summary>
   ///   Reads the content of the current node without moving to the next node.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <param name="converter">
   ///   The <see cref="TypeConverter" />.
   /// </param>
   /// <returns>
   ///   The value of the current node.
   /// </returns>
   public static object ReadElementContentAs(this XmlReader reader, TypeConverter converter) {
      if (reader.NodeType != XmlNodeType.Element) {
         throw new XmlException("Unable to read start of element") ;
      }

      bool   isEmptyElement = reader.IsEmptyElement ;
      object value ;

      if (isEmptyElement) {
         // A self-closing element yields null without calling the converter. An element written as
         // an open and close pair with nothing inside gives the converter an empty string instead.
         reader.Read() ;
         value = null ;
      }
      else {
         var elementName = reader.Name ;
         // ReadInnerXml also moves the reader past the end tag, so no FinishReadElementContentAs
         // call follows here.
         var elementData = reader.ReadInnerXml() ;

         // Inner XML keeps entity escapes, so plain text is HTML-decoded. For example, "a &amp; b"
         // becomes "a & b". Data that starts with '<' and ends with '>' is treated as markup and
         // passed through unchanged.
         if (!string.IsNullOrEmpty(elementData) && ((elementData[0] != '<') || (elementData[elementData.Length - 1] != '>'))) {
            elementData = HttpUtility.HtmlDecode(elementData) ;
         }

         value = converter.ConvertFromInvariantString(elementData) ;
      }

      return value ;
   }

   /// <summary>
   ///   Reads the content of the current element without moving to the next element.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <returns>
   ///   The base64 element contents as an array of <see cref="T:byte[]" />.
   /// </returns>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   public static byte[] ReadElementContentAsBase64([NotNull] this XmlReader reader) {
      if (reader == null) {
         throw new ArgumentNullException(nameof(reader)) ;
      }

      byte[] value ;

      if (TrySetupReadElementContentAs(reader)) {
         value = ReadContentAsBase64Imp(reader) ;
         FinishReadElementContentAs(reader) ;
      }
      else {
         value = null ;
      }

      return value ;
   }

   /// <summary>
   ///   Reads the content of the current element without moving to the next element.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <param name="outputStream">
   ///   The output <see cref="Stream" />.
   /// </param>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="outputStream" /> is <c>null</c>.
   /// </exception>
   public static void ReadElementContentAsBase64([NotNull] this XmlReader reader, Stream outputStream) {
      if (reader == null) {
         throw new ArgumentNullException(nameof(reader)) ;
      }

      if (outputStream == null) {
         throw new ArgumentNullException(nameof(outputStream)) ;
      }

      outputStream.EnsureCanWrite(nameof(outputStream)) ;

      if (TrySetupReadElementContentAs(reader)) {
         ReadContentAsBase64Imp(reader, outputStream) ;
         FinishReadElementContentAs(reader) ;
      }
   }

   /// <summary>
   ///   Reads the content of the current element without moving to the next element.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <returns>
   ///   The value of the current element.
   /// </returns>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   public static byte[] ReadElementContentAsBinHex([NotNull] this XmlReader reader) {
      if (reader == null) {
         throw new ArgumentNullException(nameof(reader)) ;
      }

      byte[] value ;

      if (TrySetupReadElementContentAs(reader)) {
         // This calls the public ReadContentAsBinHex, which repeats the null and node type checks
         // on the content node.
         value = reader.ReadContentAsBinHex() ;
         FinishReadElementContentAs(reader) ;
      }
      else {
         value = null ;
      }

      return value ;
   }

   /// <summary>
   ///   Reads the content of the current element without moving to the next element.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <returns>
   ///   The value of the current element.
   /// </returns>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   public static bool ReadElementContentAsBool([NotNull] this XmlReader reader) {
      if (reader == null) {
         throw new ArgumentNullException(nameof(reader)) ;
      }

      bool value ;

      if (TrySetupReadElementContentAs(reader)) {
         value = ReadContentAsBoolImp(reader) ;
         FinishReadElementContentAs(reader) ;
      }
      else {
         // An empty element gives false, indistinguishable from explicit "false" content.
         value = default ;
      }

      return value ;
   }

   /// <summary>
   ///   Reads the content of the current element without moving to the next element.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <returns>
   ///   The value of the current element.
   /// </returns>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   public static DateTime ReadElementContentAsDateTime([NotNull] this XmlReader reader) {
      if (reader == null) {
         throw new ArgumentNullException(nameof(reader)) ;
      }

      DateTime value ;

      if (TrySetupReadElementContentAs(reader)) {
         value = ReadContentAsDateTimeImp(reader) ;
         FinishReadElementContentAs(reader) ;
      }
      else {
         // An empty element gives DateTime's default value, indistinguishable from that value
         // written out.
         value = default ;
      }

      return value ;
   }

   /// <summary>
   ///   Reads the content of the current element without moving to the next element.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <param name="comparer">
   ///   The <see cref="IEqualityComparer{TKey}" />.
   /// </param>
   /// <typeparam name="TKey">
   ///   The key type.
   /// </typeparam>
   /// <typeparam name="TValue">
   ///   The value type.
   /// </typeparam>
   /// <returns>
   ///   The value of the current element.
   /// </returns>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   public static IDictionary<TKey, TValue> ReadElementContentAsDictionary<TKey, TValue>([NotNull] this XmlReader reader, IEqualityComparer<TKey> comparer) {
      if (reader == null) {
         throw new ArgumentNullException(nameof(reader)) ;
      }

      if (comparer == null) {
         throw new ArgumentNullException(nameof(comparer)) ;
      }

      IDictionary<TKey, TValue> value ;

      // Entries must be child elements. Text directly inside the container throws, and an empty
      // container returns null rather than an empty dictionary.
      if (TrySetupReadElementContentAsEnumerable(reader)) {
         value = ReadContentAsDictionaryImp<TKey, TValue>(reader, SystemTypeConverter<TKey>.Default, SystemTypeConverter<TValue>.Default, comparer) ;
         // Requires the dictionary loop to have stopped on the container's end tag. A stray
         // non-element sibling between entries fails here.
         FinishReadElementContentAs(reader) ;
      }
      else {
         value = null ;
      }

      return value ;
   }

   /// <summary>
   ///   Reads the content of the current element without moving to the next element.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <typeparam name="TKey">
   ///   The key type.
   /// </typeparam>
   /// <typeparam name="TValue">
   ///   The value type.
   /// </typeparam>
   /// <returns>
   ///   The value of the current element.
   /// </returns>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   public static IDictionary<TKey, TValue> ReadElementContentAsDictionary<TKey, TValue>([NotNull] this XmlReader reader) {
      return reader.ReadElementContentAsDictionary<TKey, TValue>(EqualityComparer<TKey>.Default) ;
   }

   /// <summary>
   ///   Reads the content of the current element without moving to the next element.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <param name="comparer">
   ///   The <see cref="StringComparer" />.
   /// </param>
   /// <returns>
   ///   The value of the current element.
   /// </returns>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   public static IDictionary<string, string> ReadElementContentAsDictionary([NotNull] this XmlReader reader, IEqualityComparer<string> comparer) {
      // Forwards to the generic overload, which rejects a null comparer with
      // ArgumentNullException.
      return reader.ReadElementContentAsDictionary<string, string>(comparer) ;
   }

   /// <summary>
   ///   Reads the content of the current element without moving to the next element.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <returns>
   ///   The value of the current element.
   /// </returns>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   public static IDictionary<string, string> ReadElementContentAsDictionary([NotNull] this XmlReader reader) {
      // Ordinal comparison, so keys differing only in case are distinct entries.
      return reader.ReadElementContentAsDictionary<string, string>(StringComparer.Ordinal) ;
   }

   /// <summary>
   ///   Reads the content of the current element without moving to the next element.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <param name="enumType">
   ///   The <see cref="Type" />.
   /// </param>
   /// <returns>
   ///   The value of the current element.
   /// </returns>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="enumType" /> is <c>null</c>.
   /// </exception>
   /// <exception cref="ArgumentException">
   ///   If the <paramref name="enumType" /> argument is not an enumertion type.
   /// </exception>
   public static object ReadElementContentAsEnum([NotNull] this XmlReader reader, [NotNull] Type enumType) {
      if (reader == null) {
         throw new ArgumentNullException(nameof(reader)) ;
      }

      if (enumType == null) {
         throw new ArgumentNullException(nameof(enumType)) ;
      }

      object value ;

      if (TrySetupReadElementContentAs(reader)) {
         value = ReadContentAsEnumImp(reader, enumType) ;
         FinishReadElementContentAs(reader) ;
      }
      else {
         // An empty element yields the enum type's default value rather than null.
         value = enumType.GetDefaultValue() ;
      }

      return value ;
   }

   /// <summary>
   ///   Reads the content of the current element without moving to the next element.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <typeparam name="T">
   ///   The <see cref="Type" /> of the enumeration.
   /// </typeparam>
   /// <returns>
   ///   The value of the current element.
   /// </returns>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   /// <exception cref="ArgumentException">
   ///   If the <typeparamref name="T" /> argument is not an enumertion type.
   /// </exception>
   public static T ReadElementContentAsEnum<T>([NotNull] this XmlReader reader) where T : struct {
      return (T) ReadElementContentAsEnum(reader, typeof(T)) ;
   }

   /// <summary>
   ///   Reads the content of the current element without moving to the next element.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <param name="itemType">
   ///   The value <see cref="Type" />.
   /// </param>
   /// <param name="knownTypes">This is used in conjunction with <see cref="KnownTypeAttribute" />
   ///   classes to determine valid types.</param>
   /// <returns>
   ///   The value of the current element.
   /// </returns>
   /// <exception cref="ArgumentException">
   ///   If <paramref name="itemType" /> does not implement the <see cref="IXmlConvertible" /> interface.
   /// </exception>
   /// <exception cref="ArgumentNullException">
   ///   If <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   public static IEnumerable ReadElementContentAsEnumerable([NotNull] this XmlReader reader, Type itemType, params Type[] knownTypes) {
      if (reader == null) {
         throw new ArgumentNullException(nameof(reader)) ;
      }

      // A null itemType fails this check, because IsAssignableFrom(null) returns false. The caller
      // gets ArgumentException here rather than ArgumentNullException.
      if (!typeof(IXmlConvertible).IsAssignableFrom(itemType)) {
         throw new ArgumentException("Type must be assignable to IXmlConvertible", nameof(itemType)) ;
      }

      IEnumerable value ;

      // Items must be child elements. An empty container yields null, not an empty sequence.
      if (TrySetupReadElementContentAsEnumerable(reader)) {
         value = ReadContentAsEnumerableImp(reader, itemType, knownTypes) ;
         FinishReadElementContentAs(reader) ;
      }
      else {
         value = null ;
      }

      return value ;
   }

   /// <summary>
   ///   Reads the content of the current element without moving to the next element.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <typeparam name="T">
   ///   The value type of the items.
   /// </typeparam>
   /// <returns>
   ///   The value of the current element.
   /// </returns>
   /// <exception cref="ArgumentException">
   ///   If <typeparamref name="T" /> does not implement the <see cref="IXmlConvertible" /> interface.
   /// </exception>
   /// <exception cref="ArgumentNullException">
   ///   If <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   public static IEnumerable<T> ReadElementContentAsEnumerable<T>([NotNull] this XmlReader reader) where T : IXmlConvertible {
      // The null check is needed because an empty element produces null, which Cast cannot take.
      return reader.ReadElementContentAsEnumerable(typeof(T), (Type[]) null)?.Cast<T>() ;
   }

   /// <summary>
   ///   Reads the content of the current element without moving to the next element.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <param name="knownTypes">This is used in conjunction with <see cref="KnownTypeAttribute" />
   ///   classes to determine valid types.</param>
   /// <typeparam name="T">
   ///   The value type of the items.
   /// </typeparam>
   /// <returns>
   ///   The value of the current element.
   /// </returns>
   /// <exception cref="ArgumentException">
   ///   If <typeparamref name="T" /> does not implement the <see cref="IXmlConvertible" /> interface.
   /// </exception>
   /// <exception cref="ArgumentNullException">
   ///   If <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   public static IEnumerable<T> ReadElementContentAsEnumerable<T>([NotNull] this XmlReader reader, params Type[] knownTypes) where T : IXmlConvertible {
      return reader.ReadElementContentAsEnumerable(typeof(T), knownTypes)?.Cast<T>() ;
   }

   /// <summary>
   ///   Reads the content of the current element without moving to the next element.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <param name="converter">
   ///   The <see cref="TypeConverter" />.
   /// </param>
   /// <returns>
   ///   The value of the current element.
   /// </returns>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="converter" /> is <c>null</c>.
   /// </exception>
   public static IEnumerable ReadElementContentAsEnumerable([NotNull] this XmlReader reader, TypeConverter converter) {
      if (reader == null) {
         throw new ArgumentNullException(nameof(reader)) ;
      }

      if (converter == null) {
         throw new ArgumentNullException(nameof(converter)) ;
      }

      IEnumerable value ;

      // Any first content node is accepted here, whether text or element. Only emptiness returns
      // null.
      if (TrySetupReadElementContentAsRaw(reader)) {
         value = ReadContentAsEnumerableImp(reader, converter) ;
         FinishReadElementContentAs(reader) ;
      }
      else {
         value = null ;
      }

      return value ;
   }

   /// <summary>
   ///   Reads the content of the current element without moving to the next element.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <param name="getTypeConverterMethod">
   ///   The method delegate to get a <see cref="TypeConverter" /> by given index.
   /// </param>
   /// <returns>
   ///   The value of the current element.
   /// </returns>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="getTypeConverterMethod" /> is <c>null</c>.
   /// </exception>
   public static IEnumerable ReadElementContentAsEnumerable([NotNull] this XmlReader reader, [NotNull] Func<int, TypeConverter> getTypeConverterMethod) {
      if (reader == null) {
         throw new ArgumentNullException(nameof(reader)) ;
      }

      if (getTypeConverterMethod == null) {
         throw new ArgumentNullException(nameof(getTypeConverterMethod)) ;
      }

      IEnumerable value ;

      if (TrySetupReadElementContentAsRaw(reader)) {
         value = ReadContentAsEnumerableImp(reader, getTypeConverterMethod) ;
         FinishReadElementContentAs(reader) ;
      }
      else {
         value = null ;
      }

      return value ;
   }

   /// <summary>
   ///   Reads the content of the current element without moving to the next element.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <returns>
   ///   The current element value as <see cref="Exception" />.
   /// </returns>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   public static Exception ReadElementContentAsException([NotNull] this XmlReader reader) {
      if (reader == null) {
         throw new ArgumentNullException(nameof(reader)) ;
      }

      Exception value ;

      if (TrySetupReadElementContentAs(reader)) {
         value = ReadContentAsExceptionImp(reader) ;
         FinishReadElementContentAs(reader) ;
      }
      else {
         value = null ;
      }

      return value ;
   }

   /// <summary>
   ///   Reads the content of the current element without moving to the next element.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <returns>
   ///   The value of the current element.
   /// </returns>
   /// <exception cref="ArgumentNullException">
   ///   If <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   public static Guid ReadElementContentAsGuid([NotNull] this XmlReader reader) {
      if (reader == null) {
         throw new ArgumentNullException(nameof(reader)) ;
      }

      Guid value ;

      if (TrySetupReadElementContentAs(reader)) {
         value = ReadContentAsGuidImp(reader) ;
         FinishReadElementContentAs(reader) ;
      }
      else {
         // An empty element gives the all-zero Guid default.
         value = default ;
      }

      return value ;
   }

   /// <summary>
   ///   Reads the content of the current element without moving to the next element.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <returns>
   ///   The value of the current element.
   /// </returns>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   public static short ReadElementContentAsInt16([NotNull] this XmlReader reader) {
      if (reader == null) {
         throw new ArgumentNullException(nameof(reader)) ;
      }

      short value ;

      if (TrySetupReadElementContentAs(reader)) {
         value = ReadContentAsInt16Imp(reader) ;
         FinishReadElementContentAs(reader) ;
      }
      else {
         // An empty element returns 0, so callers cannot tell it apart from an explicit 0.
         value = 0 ;
      }

      return value ;
   }

   /// <summary>
   ///   Reads the content of the current element without moving to the next element.
   /// </summary>
   /// <param name="reader">
   ///   The <see cref="XmlReader" />.
   /// </param>
   /// <returns>
   ///   The value of the current element.
   /// </returns>
   /// <exception cref="ArgumentNullException">
   ///   <paramref name="reader" /> is <c>null</c>.
   /// </exception>
   public static int ReadElementContentAsInt32([NotNull] this XmlReader reader) {
      if (reader == null) {
         throw new ArgumentNullException(nameof(reader)) ;
      }

      int value ;

      if (TrySetupReadElementContentAs(reader)) {
         value = ReadContentAsInt32Imp(reader) ;
         FinishReadElementContentAs(reader) ;
      }
      else {
         value = 0 ;
      }

      return value ;
   }
   public static long ReadElementContentAsInt64([NotNull] this XmlReader reader)
    {
        if (reader == null) { throw new ArgumentNullException(nameof(reader)) ; }

        long value ;

        if (TrySetupReadElementContentAs(reader))
        {
            value = ReadContentAsInt64Imp(reader) ;
            FinishReadElementContentAs(reader) ;
        }

        else { value = 0 ; }

        return value ;
   }
   public static string ReadElementContentAsRawString([NotNull] this XmlReader reader)    {
      if (reader == null) {
         throw new ArgumentNullException(nameof(reader)) ;
      }

      string value ;

      // Raw setup accepts child elements. With a child element the markup of that first child is
      // returned, and the end tag must then follow it.
      if (TrySetupReadElementContentAsRaw(reader)) {
         value = ReadContentAsRawStringImp(reader) ;
         FinishReadElementContentAs(reader) ;
      }
      else {
         value = null ;
      }

      return value ;
   }
   public static Stream ReadElementContentAsStream([NotNull] this XmlReader reader)   {
      if (reader == null) {
         throw new ArgumentNullException(nameof(reader)) ;
      }

      Stream value ;

      // The whole decoded content is buffered into the stream before the end tag check, so
      // malformed trailing content still throws after the buffering.
      if (TrySetupReadElementContentAs(reader)) {
         value = ReadContentAsStreamImp(reader) ;
         FinishReadElementContentAs(reader) ;
      }
      else {
         value = null ;
      }

      return value ;
   }
   public static TextReader ReadElementContentAsTextReader([NotNull] this XmlReader reader) {
      if (reader == null) {
         throw new ArgumentNullException(nameof(reader)) ;
      }

      TextReader value ;

      if (TrySetupReadElementContentAs(reader)) {
         value = ReadContentAsTextReaderImp(reader) ;
         FinishReadElementContentAs(reader) ;
      }
      else {
         value = null ;
      }

      return value ;
   }
   public static TimeSpan ReadElementContentAsTimeSpan([NotNull] this XmlReader reader)  {
      if (reader == null) {
         throw new ArgumentNullException(nameof(reader)) ;
      }

      TimeSpan value ;

      if (TrySetupReadElementContentAs(reader)) {
         value = ReadContentAsTimeSpanImp(reader) ;
         FinishReadElementContentAs(reader) ;
      }
      else {
         value = default ;
      }

      return value ;
   }
   public static ushort ReadElementContentAsUInt16([NotNull] this XmlReader reader) {
      if (reader == null) {
         throw new ArgumentNullException(nameof(reader)) ;
      }

      ushort value ;

      if (TrySetupReadElementContentAs(reader)) {
         value = ReadContentAsUInt16Imp(reader) ;
         FinishReadElementContentAs(reader) ;
      }
      else {
         value = 0 ;
      }

      return value ;
   }
   public static uint ReadElementContentAsUInt32([NotNull] this XmlReader reader)   {
      if (reader == null) {
         throw new ArgumentNullException(nameof(reader)) ;
      }

      uint value ;

      if (TrySetupReadElementContentAs(reader)) {
         value = ReadContentAsUInt32Imp(reader) ;
         FinishReadElementContentAs(reader) ;
      }
      else {
         value = 0 ;
      }

      return value ;
   }
   public static ulong ReadElementContentAsUInt64([NotNull] this XmlReader reader)  {
      if (reader == null) {
         throw new ArgumentNullException(nameof(reader)) ;
      }

      ulong value ;

      if (TrySetupReadElementContentAs(reader)) {
         value = ReadContentAsUInt64Imp(reader) ;
         FinishReadElementContentAs(reader) ;
      }
      else {
         value = 0 ;
      }

      return value ;
   }
   public static void ReadXml([NotNull] this XmlReader reader, Action<XmlReader> setValueFromXmlDelegate) {
      if (reader == null) {
         throw new ArgumentNullException(nameof(reader)) ;
      }

      if (setValueFromXmlDelegate == null) {
         throw new ArgumentNullException(nameof(setValueFromXmlDelegate)) ;
      }

      // The delegate must advance the reader past each child element it handles. If it leaves the
      // reader on the same element, this loop never ends.
      if (!reader.IsEmptyElement) {
         // Call next node.
         reader.Read() ;

         // The loop stops at the first non-element node, such as text, whitespace or the end tag.
         while (reader.NodeType == XmlNodeType.Element) {
            setValueFromXmlDelegate(reader) ;
         }

         // Consumes the container's end tag. This assumes the delegate loop stopped exactly there.
         reader.Read() ;
      }
      else {
         // A self-closing container has no children and no end tag, so a single Read moves past
         // it.
         reader.Read() ;
      }
   }

   /// <summary>
   ///   Trims the white space from the given <paramref name="value" />.
   /// </summary>
   /// <param name="value">
   ///   The <see cref="String" /> to trim the whitespace from.
   /// </param>
   /// <returns>
   ///   The trimmed <paramref name="value" />.
   /// </returns>
   private static string TrimString(string value) {
      // Trims only space, tab, newline and carriage return. Other Unicode whitespace is kept.
      return value.Trim(WhitespaceChars) ;
   }

   /// <summary>
   ///   If current element is empty or the first content element is EndElement, perform a Read() and return <c>false</c>,
   ///   otherwise return <c>true</c>.
   /// </summary>
   /// <param name="reader">
   ///   An <see cref="XmlReader" /> positioned on the start of an element.
   /// </param>
   /// <returns>
   ///   Returns <c>false</c> if element content is empty.
   /// </returns>
   /// <exception cref="XmlException">
   ///   The XmlReader is not retreiving schema information.
   /// </exception>
   /// <exception cref="XmlException">
   ///   Invalid element content.
   /// </exception>
   private static bool TrySetupReadElementContentAs(XmlReader reader) {
      if (reader.NodeType != XmlNodeType.Element) {
         throw new XmlException("Unable to read start of element") ;
      }

      bool returnValue ;
      // IsEmptyElement must be captured before Read, because afterwards it describes the next
      // node.
      var  wasEmpty = reader.IsEmptyElement ;

      // Always advances, so on every return the reader has left the start tag.
      reader.Read() ;

      if (wasEmpty) {
         returnValue = false ;
      }
      else {
         switch (reader.NodeType) {
            case XmlNodeType.EndElement :
               // Consumes the end tag of an element with nothing inside, so on the false path the
               // reader is already past the whole element and no finish step is needed.
               reader.Read() ;
               returnValue = false ;
               break ;
            case XmlNodeType.Element :
               // A scalar value must be text. A child element here means the element holds
               // structure, not a value.
               throw new XmlException("Invalid element content") ;
            default :
               returnValue = true ;
               break ;
         }
      }

      return returnValue ;
   }

   /// <summary>
   ///   If current element is empty or the first content element is EndElement, perform a Read() and return <c>false</c>
   ///   .
   ///   If the first content element return <c>true</c> if the type is not supported by the serializer, and is an XmlElement.
   ///   Any other config is an exception.
   /// </summary>
   /// <param name="type">
   ///   The type of the XmlElement to read.
   /// </param>
   /// <param name="reader">
   ///   An <see cref="XmlReader" /> positioned on the start of an element.
   /// </param>
   /// <returns>
   ///   Returns <c>false</c> if element content is empty.
   /// </returns>
   /// <exception cref="XmlException">
   ///   The XmlReader is not retreiving schema information.
   /// </exception>
   /// <exception cref="XmlException">
   ///   Invalid element content.
   /// </exception>
   private static bool TrySetupReadElementContentAs(Type type, XmlReader reader) {
      if (reader.NodeType != XmlNodeType.Element) {
         throw new XmlException("Unable to read start of element") ;
      }

      bool returnValue ;
      var  wasEmpty = reader.IsEmptyElement ;

      reader.Read() ;

      if (wasEmpty) {
         returnValue = false ;
      }
      else {
         switch (reader.NodeType) {
            case XmlNodeType.EndElement :
               reader.Read() ;
               returnValue = false ;
               break ;
            case XmlNodeType.Element :
               // Types the serializer supports must start with a child element. Any other type
               // must start with non-element content, so each kind rejects the other's shape.
               if (!XmlSerialization.Supports(type)) {
                  throw new XmlException("Invalid element content") ;
               }

               returnValue = true ;
               break ;
            default :
               // Text content is rejected for serializer types, because Deserialize expects an
               // element.
               if (XmlSerialization.Supports(type)) {
                  throw new XmlException("Invalid element content") ;
               }

               returnValue = true ;
               break ;
         }         
      }

      return returnValue ;
   }

   /// <summary>
   ///   If current element is empty or the first content element is EndElement, perform a Read() and return <c>false</c>
   ///   .
   ///   If the first content element is XmlElement (meaning this is an IEnumerable element )return <c>true</c>.
   /// </summary>
   /// <param name="reader">
   ///   An <see cref="XmlReader" /> positioned on the start of an element.
   /// </param>
   /// <returns>
   ///   Returns <c>false</c> if element content is empty.
   /// </returns>
   /// <exception cref="XmlException">
   ///   The XmlReader is not retreiving schema information.
   /// </exception>
   /// <exception cref="XmlException">
   ///   Invalid element content.
   /// </exception>
   private static bool TrySetupReadElementContentAsEnumerable(XmlReader reader) {
      if (reader.NodeType != XmlNodeType.Element) {
         throw new XmlException("Unable to read start of element") ;
      }

      bool returnValue ;
      var  wasEmpty = reader.IsEmptyElement ;

      reader.Read() ;

      if (wasEmpty) {
         returnValue = false ;
      }
      else {
         switch (reader.NodeType) {
            case XmlNodeType.EndElement :
               reader.Read() ;
               returnValue = false ;
               break ;
            case XmlNodeType.Element :
               returnValue = true ;
               break ;
            default :
               // Text, whitespace or comments directly inside a collection element are rejected.
               // Only child elements may start the content.
               throw new XmlException("Invalid element content") ;
         }
      }

      return returnValue ;
   }

   /// <summary>
   ///   If current element is empty or the first content element is EndElement, perform a Read() and return <c>false</c>
   ///   .
   ///   If the first content element is Text or XmlElement (meaning this is an IEnumerable element) return <c>true</c>.
   /// </summary>
   /// <param name="reader">
   ///   An <see cref="XmlReader" /> positioned on the start of an element.
   /// </param>
   /// <returns>
   ///   Returns <c>false</c> if element content is empty.
   /// </returns>
   /// <exception cref="XmlException">
   ///   The XmlReader is not retreiving schema information.
   /// </exception>
   private static bool TrySetupReadElementContentAsRaw(XmlReader reader) {
      if (reader.NodeType != XmlNodeType.Element) {
         throw new XmlException("Unable to read start of element") ;
      }

      bool returnValue ;
      var  wasEmpty = reader.IsEmptyElement ;

      reader.Read() ;

      // A self-closing element was already passed by the Read above.
      if (wasEmpty) {
         returnValue = false ;
      }
      else if (reader.NodeType == XmlNodeType.EndElement) {
         reader.Read() ;
         returnValue = false ;
      }
      else {
         // No shape check here. Callers accept whatever the first content node is.
         returnValue = true ;
      }

      return returnValue ;
   }
}
