using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;

#if PocketPC
namespace System.Net.Bluetooth
#elif Smartphone
namespace System.Net.Bluetooth
#elif WindowsCE
namespace System.Net.Bluetooth
#else
namespace System.Native
#endif
{
#if WindowsCE
	[CLSCompliant(false)]
#endif

    public class SDP_NODE
    {
        private const string ERROR_MSG_SIZE_INDEX_INVALID = "SizeIndex '{1}' is not value for SDP type '{0}'.";
        private const string ERROR_MSG_ELEMENT_OVERRUNS_BUFFER = "Element overruns buffer section, from index {0}.";

        private int HeaderSize;
        private int ContentSize;


        public IReadOnlyList<SDP_NODE> Link { get; private set; }
        public SDP_TYPE Type { get; private set; }
        public SDP_SPECIFICTYPE SpecificType { get; private set; }
        public object Value { get; private set; }

        internal static SDP_NODE Parse(BinaryReader reader)
        {
            SDP_NODE node = new SDP_NODE();
            SetNodeHeader(node, true, reader);
            SetNodeValue(node, reader);
            return node;
        }

        private static void SetNodeHeader(SDP_NODE node, bool unknownIsValid, BinaryReader reader)
        {
            int typeValueDescriptor = reader.Read();
            if (typeValueDescriptor < 0)
            {
                throw new ProtocolViolationException("Element overruns buffer");
            }
            node.Type = (SDP_TYPE)(typeValueDescriptor >> 3);
            node.HeaderSize = 1;
            SizeIndex sizeIndex = (SizeIndex)(typeValueDescriptor & 0x07);
            if (node.Type == SDP_TYPE.UNKNOWN && !unknownIsValid)
            {
                throw new ProtocolViolationException(
					string.Format(CultureInfo.InvariantCulture, ERROR_MSG_SIZE_INDEX_INVALID, sizeIndex, node.Type));
            }
            switch (sizeIndex)
            {
                case SizeIndex.LengthOneByteOrNil:
                    switch (node.Type)
                    {
                        case SDP_TYPE.NIL:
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
                            throw new ProtocolViolationException(
								string.Format(CultureInfo.InvariantCulture, ERROR_MSG_SIZE_INDEX_INVALID, sizeIndex, node.Type));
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
                            throw new ProtocolViolationException(
								string.Format(CultureInfo.InvariantCulture, ERROR_MSG_SIZE_INDEX_INVALID, sizeIndex, node.Type));
                    }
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
                            throw new ProtocolViolationException(
								string.Format(CultureInfo.InvariantCulture, ERROR_MSG_SIZE_INDEX_INVALID, sizeIndex, node.Type));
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
                            throw new ProtocolViolationException(
								string.Format(CultureInfo.InvariantCulture, ERROR_MSG_SIZE_INDEX_INVALID, sizeIndex, node.Type));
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
                            throw new ProtocolViolationException(
								string.Format(CultureInfo.InvariantCulture, ERROR_MSG_SIZE_INDEX_INVALID, sizeIndex, node.Type));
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
                            throw new ProtocolViolationException(
								string.Format(CultureInfo.InvariantCulture, ERROR_MSG_SIZE_INDEX_INVALID, sizeIndex, node.Type));
					}
                    node.ContentSize = reader.ReadByte();
                    node.HeaderSize += 1;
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
                            throw new ProtocolViolationException(
								string.Format(CultureInfo.InvariantCulture, ERROR_MSG_SIZE_INDEX_INVALID, sizeIndex, node.Type));
                    }
                    node.ContentSize = reader.ReadUInt16();
                    node.HeaderSize += 2;
                    break;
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
                            throw new ProtocolViolationException(
								string.Format(CultureInfo.InvariantCulture, ERROR_MSG_SIZE_INDEX_INVALID, sizeIndex, node.Type));
                    }
                    node.ContentSize = reader.ReadInt32();
                    node.HeaderSize += 4;
                    break;
            }
            if (node.ContentSize < 0 || node.ContentSize > reader.BaseStream.Length - reader.BaseStream.Position)
            {
                throw new ProtocolViolationException(
					string.Format(CultureInfo.InvariantCulture, ERROR_MSG_ELEMENT_OVERRUNS_BUFFER, node.ContentSize));
            }
        }

        private static void SetNodeValue(SDP_NODE node, BinaryReader reader)
        {
            switch (node.SpecificType)
            {
                case SDP_SPECIFICTYPE.NONE:
                    reader.ReadBytes(node.ContentSize);
                    node.Value = null;
                    break;
                case SDP_SPECIFICTYPE.UINT8:
                    node.Value = reader.ReadByte();
                    break;
                case SDP_SPECIFICTYPE.UINT16:
                    node.Value = reader.ReadUInt16();
                    break;
                case SDP_SPECIFICTYPE.UINT32:
                    node.Value = reader.ReadUInt32();
                    break;
                case SDP_SPECIFICTYPE.UINT64:
                    node.Value = reader.ReadUInt64();
                    break;
                case SDP_SPECIFICTYPE.UINT128:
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
                case SDP_SPECIFICTYPE.INT128:
                    node.Value = reader.ReadBytes(16);
                    break;
                case SDP_SPECIFICTYPE.UUID16:
                    node.Value = (UInt16)reader.ReadUInt16();
                    break;
                case SDP_SPECIFICTYPE.UUID32:
                    node.Value = reader.ReadUInt32();
                    break;
                case SDP_SPECIFICTYPE.UUID128:
                    node.Value = new Guid(
                                    reader.ReadInt32(),
                                    reader.ReadInt16(),
                                    reader.ReadInt16(),
                                    reader.ReadByte(),
                                    reader.ReadByte(),
                                    reader.ReadByte(),
                                    reader.ReadByte(),
                                    reader.ReadByte(),
                                    reader.ReadByte(),
                                    reader.ReadByte(),
                                    reader.ReadByte());
                    break;
                case SDP_SPECIFICTYPE.STRING:
                    byte[] text = reader.ReadBytes(node.ContentSize);
                    // drop the null terminating byte, when present
                    node.Value = text.Length > 0 && text[text.Length - 1] == 0 ? text.Take(text.Length - 1).ToArray() : text;
                    break;
                case SDP_SPECIFICTYPE.BOOLEAN:
                    node.Value = reader.ReadBoolean();
                    break;
                case SDP_SPECIFICTYPE.URL:
                    node.Value = Encoding.ASCII.GetString(reader.ReadBytes(node.ContentSize), 0, node.ContentSize);
                    break;
                case SDP_SPECIFICTYPE.INT8:
                    node.Value = reader.ReadSByte();
                    break;
                case SDP_SPECIFICTYPE.SEQUENCE:
                case SDP_SPECIFICTYPE.ALTERNATIVE:
                    var subNodes = new List<SDP_NODE>();
                    var length = 0;
                    while (length < node.ContentSize)
                    {
                        var subNode = SDP_NODE.Parse(reader);
                        length += subNode.HeaderSize + subNode.ContentSize;
                        if (length > node.ContentSize)
                        {
                            throw new ProtocolViolationException(
                                string.Format(CultureInfo.InvariantCulture, ERROR_MSG_ELEMENT_OVERRUNS_BUFFER, subNode.ContentSize));
                        }
                        subNodes.Add(subNode);
                    }
                    node.Link = subNodes.AsReadOnlyList();
                    break;
                default:
                    throw new InvalidOperationException();
            }
        }
    }
}
