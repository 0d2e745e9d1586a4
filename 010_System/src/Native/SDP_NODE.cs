/*
 * Parses one SDP data element from a BinaryReader into a tree node. SetNodeHeader reads the
 * descriptor byte, whose upper five bits give the type and lower three the size index. It also
 * reads any length prefix, rejects type and size pairings it does not allow, and checks that the
 * content fits in the rest of the stream. SetNodeValue then decodes the content into Value, or for
 * sequences and alternatives calls Parse again for each child and collects the children in Link.
 * Parse runs the two steps in that order, because SetNodeValue depends on the SpecificType and
 * ContentSize that the header step sets. Multi-byte values use whatever byte order the supplied
 * reader implements.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
namespace System.Native
{
  public class SDP_NODE
  {
    #region Constants
    const string ERROR_MSG_ELEMENT_OVERRUNS_BUFFER = "Element overruns buffer section, from index {0}.";
    const string ERROR_MSG_SIZE_INDEX_INVALID = "SizeIndex '{1}' is not value for SDP type '{0}'.";
    #endregion

    #region Fields
    /// <summary>
    /// Number of content bytes after the header. For sequences and alternatives it spans all nested
    /// elements, and the parent uses it to count off its children.
    /// </summary>
    int ContentSize;
    /// <summary>
    /// Bytes taken by the descriptor plus any length prefix, so 1, 2, 3 or 5. HeaderSize +
    /// ContentSize is the full encoded length of the element.
    /// </summary>
    int HeaderSize;
    #endregion

    #region Properties
    /// <summary>
    /// Children of a SEQUENCE or ALTERNATIVE node in stream order; it is left null for every other
    /// type.
    /// </summary>
    public IReadOnlyList<SDP_NODE> Link { get; private set; }
    public SDP_SPECIFICTYPE SpecificType { get; private set; }
    public SDP_TYPE Type { get; private set; }
    /// <summary>
    /// Its runtime type follows SpecificType, for example byte for UINT8, ushort for UINT16 and
    /// UUID16, a 16-byte array for 128-bit integers, Guid for UUID128 and string for URL. It is
    /// null for NIL, unknown and container nodes.
    /// </summary>
    public object Value { get; private set; }
    #endregion

    #region Methods
    /// <summary>
    /// unknownIsValid decides whether a type that decodes to UNKNOWN is accepted. On return
    /// ContentSize and HeaderSize are set and the reader sits at the first content byte.
    /// </summary>
    static void SetNodeHeader(SDP_NODE node, bool unknownIsValid, BinaryReader reader)
    {
      // Read returns -1 at end of stream, and that case is turned into an overrun error rather
      // than decoded as a type.
      int header = reader.Read();
      if (header < 0)
        throw new ProtocolViolationException("Element overruns buffer");
      // For example, header 0x35 = 0b00110_101 gives type value 6 and size index 5.
      node.Type = (SDP_TYPE)(header >> 3);
      node.HeaderSize = 1;
      SizeIndex sizeIndex = (SizeIndex)(header & 0x07);
      // dataElementSize
      if (node.Type == SDP_TYPE.UNKNOWN && !unknownIsValid)
        throw new ProtocolViolationException(string.Format(CultureInfo.InvariantCulture, ERROR_MSG_SIZE_INDEX_INVALID, sizeIndex, node.Type));
      // Each size index accepts only certain types, and any other pairing throws. UNKNOWN is
      // accepted with every index and gets SpecificType NONE so that its content can be skipped
      // later.
      switch (sizeIndex)
      {
        case SizeIndex.LengthOneByteOrNil:
          switch (node.Type)
          {
            case SDP_TYPE.NIL:
              // NIL shares the size index that means one content byte for numeric types, but it
              // carries no content.
              node.ContentSize = 0;
              node.SpecificType = SDP_SPECIFICTYPE.NIL;
              break;
            case SDP_TYPE.UINT:
              node.ContentSize = 1;
              node.SpecificType = SDP_SPECIFICTYPE.UINT8;
              break;
            case SDP_TYPE.INT:
              node.ContentSize = 1;
              node.SpecificType = SDP_SPECIFICTYPE.INT8;
              break;
            case SDP_TYPE.BOOLEAN:
              node.ContentSize = 1;
              node.SpecificType = SDP_SPECIFICTYPE.BOOLEAN;
              break;
            case SDP_TYPE.UNKNOWN:
              node.ContentSize = 1;
              node.SpecificType = SDP_SPECIFICTYPE.NONE;
              break;
            default:
              throw new ProtocolViolationException(string.Format(CultureInfo.InvariantCulture, ERROR_MSG_SIZE_INDEX_INVALID, sizeIndex, node.Type));
          }
          break;
        case SizeIndex.LengthTwoBytes:
          switch (node.Type)
          {
            case SDP_TYPE.UINT:
              node.SpecificType = SDP_SPECIFICTYPE.UINT16;
              break;
            case SDP_TYPE.INT:
              node.SpecificType = SDP_SPECIFICTYPE.INT16;
              break;
            case SDP_TYPE.UUID:
              node.SpecificType = SDP_SPECIFICTYPE.UUID16;
              break;
            case SDP_TYPE.UNKNOWN:
              node.SpecificType = SDP_SPECIFICTYPE.NONE;
              break;
            default:
              throw new ProtocolViolationException(string.Format(CultureInfo.InvariantCulture, ERROR_MSG_SIZE_INDEX_INVALID, sizeIndex, node.Type));
          }
          // The content size depends only on the size index, so it is set once after the type
          // check.
          node.ContentSize = 2;
          break;
        case SizeIndex.LengthFourBytes:
          switch (node.Type)
          {
            case SDP_TYPE.UINT:
              node.SpecificType = SDP_SPECIFICTYPE.UINT32;
              break;
            case SDP_TYPE.INT:
              node.SpecificType = SDP_SPECIFICTYPE.INT32;
              break;
            case SDP_TYPE.UUID:
              node.SpecificType = SDP_SPECIFICTYPE.UUID32;
              break;
            case SDP_TYPE.UNKNOWN:
              node.SpecificType = SDP_SPECIFICTYPE.NONE;
              break;
            default:
              throw new ProtocolViolationException(string.Format(CultureInfo.InvariantCulture, ERROR_MSG_SIZE_INDEX_INVALID, sizeIndex, node.Type));
          }
          node.ContentSize = 4;
          break;
        case SizeIndex.LengthEightBytes:
          switch (node.Type)
          {
            case SDP_TYPE.UINT:
              node.SpecificType = SDP_SPECIFICTYPE.UINT64;
              break;
            case SDP_TYPE.INT:
              node.SpecificType = SDP_SPECIFICTYPE.INT64;
              break;
            case SDP_TYPE.UNKNOWN:
              node.SpecificType = SDP_SPECIFICTYPE.NONE;
              break;
            default:
              throw new ProtocolViolationException(string.Format(CultureInfo.InvariantCulture, ERROR_MSG_SIZE_INDEX_INVALID, sizeIndex, node.Type));
          }
          node.ContentSize = 8;
          break;
        case SizeIndex.LengthSixteenBytes:
          switch (node.Type)
          {
            case SDP_TYPE.UINT:
              node.SpecificType = SDP_SPECIFICTYPE.UINT128;
              break;
            case SDP_TYPE.INT:
              node.SpecificType = SDP_SPECIFICTYPE.INT128;
              break;
            case SDP_TYPE.UUID:
              node.SpecificType = SDP_SPECIFICTYPE.UUID128;
              break;
            case SDP_TYPE.UNKNOWN:
              node.SpecificType = SDP_SPECIFICTYPE.NONE;
              break;
            default:
              throw new ProtocolViolationException(string.Format(CultureInfo.InvariantCulture, ERROR_MSG_SIZE_INDEX_INVALID, sizeIndex, node.Type));
          }
          node.ContentSize = 16;
          break;
        case SizeIndex.AdditionalUInt8:
          switch (node.Type)
          {
            case SDP_TYPE.STRING:
              node.SpecificType = SDP_SPECIFICTYPE.STRING;
              break;
            case SDP_TYPE.SEQUENCE:
              node.SpecificType = SDP_SPECIFICTYPE.SEQUENCE;
              break;
            case SDP_TYPE.ALTERNATIVE:
              node.SpecificType = SDP_SPECIFICTYPE.ALTERNATIVE;
              break;
            case SDP_TYPE.URL:
              node.SpecificType = SDP_SPECIFICTYPE.URL;
              break;
            case SDP_TYPE.UNKNOWN:
              node.SpecificType = SDP_SPECIFICTYPE.NONE;
              break;
            default:
              throw new ProtocolViolationException(string.Format(CultureInfo.InvariantCulture, ERROR_MSG_SIZE_INDEX_INVALID, sizeIndex, node.Type));
          }
          // The length prefix follows the descriptor. HeaderSize grows by the prefix width so that
          // a parent can account for the whole element.
          node.ContentSize = reader.ReadByte();
          node.HeaderSize++;
          break;
        case SizeIndex.AdditionalUInt16:
          switch (node.Type)
          {
            case SDP_TYPE.STRING:
              node.SpecificType = SDP_SPECIFICTYPE.STRING;
              break;
            case SDP_TYPE.SEQUENCE:
              node.SpecificType = SDP_SPECIFICTYPE.SEQUENCE;
              break;
            case SDP_TYPE.ALTERNATIVE:
              node.SpecificType = SDP_SPECIFICTYPE.ALTERNATIVE;
              break;
            case SDP_TYPE.URL:
              node.SpecificType = SDP_SPECIFICTYPE.URL;
              break;
            case SDP_TYPE.UNKNOWN:
              node.SpecificType = SDP_SPECIFICTYPE.NONE;
              break;
            default:
              throw new ProtocolViolationException(string.Format(CultureInfo.InvariantCulture, ERROR_MSG_SIZE_INDEX_INVALID, sizeIndex, node.Type));
          }
          // The length is read through the reader's ReadUInt16, so with ServiceRecordReader it is
          // big-endian; for example, bytes 01 00 give 256.
          node.ContentSize = reader.ReadUInt16();
          node.HeaderSize += 2;
          break;
        // Any size index not listed above reads a four-byte length prefix.
        default:
          switch (node.Type)
          {
            case SDP_TYPE.STRING:
              node.SpecificType = SDP_SPECIFICTYPE.STRING;
              break;
            case SDP_TYPE.SEQUENCE:
              node.SpecificType = SDP_SPECIFICTYPE.SEQUENCE;
              break;
            case SDP_TYPE.ALTERNATIVE:
              node.SpecificType = SDP_SPECIFICTYPE.ALTERNATIVE;
              break;
            case SDP_TYPE.URL:
              node.SpecificType = SDP_SPECIFICTYPE.URL;
              break;
            case SDP_TYPE.UNKNOWN:
              node.SpecificType = SDP_SPECIFICTYPE.NONE;
              break;
            default:
              throw new ProtocolViolationException(string.Format(CultureInfo.InvariantCulture, ERROR_MSG_SIZE_INDEX_INVALID, sizeIndex, node.Type));
          }
          // ReadInt32 is signed, so a length with its top bit set becomes negative and is rejected
          // by the check below.
          node.ContentSize = reader.ReadInt32();
          node.HeaderSize += 4;
          break;
      }
      // This rejects content longer than the bytes left after the header. For example, a 10-byte
      // stream whose 2-byte header declares 9 content bytes fails, since only 8 remain. Reading
      // Length requires a seekable stream.
      if (node.ContentSize < 0 || node.ContentSize > (reader.BaseStream.Length - reader.BaseStream.Position))
      {
        {
          throw new ProtocolViolationException(string.Format(CultureInfo.InvariantCulture, ERROR_MSG_ELEMENT_OVERRUNS_BUFFER, node.ContentSize));
        }
      }
    }
    /// <summary>
    /// For each fixed-size type, the bytes read match the ContentSize set by the header, so the
    /// reader ends at the start of the next element.
    /// </summary>
    static void SetNodeValue(SDP_NODE node, BinaryReader reader)
    {
      switch (node.SpecificType)
      {
        case SDP_SPECIFICTYPE.NONE:
          // The content of an unknown element is skipped, so the next element starts after it.
          reader.ReadBytes(node.ContentSize);
          node.Value = null;
          break;
        case SDP_SPECIFICTYPE.UINT8:
          node.Value = reader.ReadByte();
          break;
        case SDP_SPECIFICTYPE.UINT16:
        case SDP_SPECIFICTYPE.UUID16:
          // UUID16 and UUID32 values are kept as plain unsigned integers and are not expanded to a
          // Guid.
          node.Value = reader.ReadUInt16();
          break;
        case SDP_SPECIFICTYPE.UINT32:
        case SDP_SPECIFICTYPE.UUID32:
          node.Value = reader.ReadUInt32();
          break;
        case SDP_SPECIFICTYPE.UINT64:
          node.Value = reader.ReadUInt64();
          break;
        case SDP_SPECIFICTYPE.UINT128: // FALL THROUGH
        case SDP_SPECIFICTYPE.INT128:
          // No built-in type holds 128-bit integers here, so the 16 bytes stay raw in stream
          // order.
          node.Value = reader.ReadBytes(16);
          break;
        case SDP_SPECIFICTYPE.NIL:
          node.Value = null;
          break;
        case SDP_SPECIFICTYPE.INT16:
          node.Value = reader.ReadInt16();
          break;
        case SDP_SPECIFICTYPE.INT32:
          node.Value = reader.ReadInt32();
          break;
        case SDP_SPECIFICTYPE.INT64:
          node.Value = reader.ReadInt64();
          break;
        case SDP_SPECIFICTYPE.UUID128:
          // The fields are read as int, short, short and eight single bytes. With
          // ServiceRecordReader converting from big-endian, the Guid's text form lists the bytes
          // in stream order.
          node.Value = new Guid(reader.ReadInt32(), reader.ReadInt16(), reader.ReadInt16(), reader.ReadByte(), reader.ReadByte(), reader.ReadByte(), reader.ReadByte(), reader.ReadByte(), reader.ReadByte(), reader.ReadByte(), reader.ReadByte());
          break;
        case SDP_SPECIFICTYPE.STRING:
          // Value keeps the raw bytes, undecoded, without a terminating null byte when there is
          // one. For example, content "abc\0" yields 3 bytes, and "abc" yields 3 as well.
          var text = reader.ReadBytes(node.ContentSize);
          node.Value = text.Length > 0 && text[text.Length - 1] == 0 ? text.Take(text.Length - 1).ToArray() : text;
          break;
        case SDP_SPECIFICTYPE.BOOLEAN:
          node.Value = reader.ReadBoolean();
          break;
        case SDP_SPECIFICTYPE.URL:
          // URL content is decoded as ASCII over the full ContentSize, so a terminating null byte
          // stays in the string.
          node.Value = System.Text.Encoding.ASCII.GetString(reader.ReadBytes(node.ContentSize), 0, node.ContentSize);
          break;
        case SDP_SPECIFICTYPE.INT8:
          node.Value = reader.ReadSByte();
          break;
        case SDP_SPECIFICTYPE.SEQUENCE: // FALL THROUGH
        case SDP_SPECIFICTYPE.ALTERNATIVE:
          var nodeList = new List<SDP_NODE>();
          // Counts the full encoded bytes (header plus content) of the children read so far; a
          // ContentSize of 0 skips the loop and yields an empty Link.
          int offset = 0;
          while (offset < node.ContentSize)
          {
            // Recursive call: each child reads its own header and, if it is a container, its own
            // children, so nesting depth follows the data.
            var subNode = Parse(reader);
            offset += (subNode.HeaderSize + subNode.ContentSize);
            // A child that ends past the parent's end throws. For example, ContentSize 5 with two
            // 3-byte children reaches offset 6 and fails.
            if (offset > node.ContentSize)
              throw new ProtocolViolationException("Element overruns buffer");
            nodeList.Add(subNode);
          }
          node.Link = nodeList.AsReadOnlyList();
          break;
        default:
          throw new InvalidOperationException();
      }
    }
    #endregion

    #region Parsing methods
    /// <summary>
    /// Reads one complete element, including all nested children, from the reader's current
    /// position; UNKNOWN types are accepted and their content skipped.
    /// </summary>
    internal static SDP_NODE Parse(BinaryReader reader)
    {
      SDP_NODE node = new SDP_NODE();
      SetNodeHeader(node, true, reader);
      SetNodeValue(node, reader);
      return node;
    }
    #endregion
  }
}
