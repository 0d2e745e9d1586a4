/*
 * Parses a whole SDP service record byte array into a tree. Parse wraps the bytes in a
 * MemoryStream read by ServiceRecordReader and passes it to SDP_NODE.Parse, then pairs the root
 * node with the original array. ServiceRecordReader overrides the multi-byte integer reads to
 * treat the stream as big-endian, converting with IPAddress.NetworkToHostOrder, and the node
 * decoding relies on this.
 */
using System.IO;
namespace System.Native
{
  public struct SDP_TREE_ROOT_NODE
  {
    public SDP_NODE RootNode;
    public byte[] Source;
    #region Parsing methods
    private SDP_TREE_ROOT_NODE(SDP_NODE root, byte[] source)
    {
      RootNode = root;
      Source = source;
    }

    public static SDP_TREE_ROOT_NODE Parse(byte[] value)
    {
      if (value == null)
        throw new ArgumentNullException("value");
      using (BinaryReader reader = new ServiceRecordReader(new MemoryStream(value)))
      {
        // Only the first element is parsed, and any bytes after it are left unread.
        var tree = SDP_NODE.Parse(reader);
        return new SDP_TREE_ROOT_NODE(tree, value);
      }
    }
    #endregion
  }
  class ServiceRecordReader : BinaryReader
  {
    /// <summary>
    /// Scratch space reused by every overridden read; eight bytes fit the widest read, ReadInt64.
    /// </summary>
    byte[] _Buffer = new byte[8];
    public ServiceRecordReader(Stream stream)
      : base(stream) { }
    public override short ReadInt16()
    {
      BaseStream.Read(_Buffer, 0, 2);
      return System.Net.IPAddress.NetworkToHostOrder(BitConverter.ToInt16(_Buffer, 0));
    }
    public override int ReadInt32()
    {
      BaseStream.Read(_Buffer, 0, 4);
      return System.Net.IPAddress.NetworkToHostOrder(BitConverter.ToInt32(_Buffer, 0));
    }
    public override long ReadInt64()
    {
      BaseStream.Read(_Buffer, 0, 8);
      return System.Net.IPAddress.NetworkToHostOrder(BitConverter.ToInt64(_Buffer, 0));
    }
    public override ushort ReadUInt16()
    {
      BaseStream.Read(_Buffer, 0, 2);
      // This converts as signed and then casts, which keeps the bit pattern; for example, bytes FF
      // FE give 0xFFFE = 65534.
      return (UInt16)System.Net.IPAddress.NetworkToHostOrder(BitConverter.ToInt16(_Buffer, 0));
    }
    public override uint ReadUInt32()
    {
      BaseStream.Read(_Buffer, 0, 4);
      return (UInt32)System.Net.IPAddress.NetworkToHostOrder(BitConverter.ToInt32(_Buffer, 0));
    }
    public override ulong ReadUInt64()
    {
      BaseStream.Read(_Buffer, 0, 8);
      return (UInt64)System.Net.IPAddress.NetworkToHostOrder(BitConverter.ToInt64(_Buffer, 0));
    }
  }

}
