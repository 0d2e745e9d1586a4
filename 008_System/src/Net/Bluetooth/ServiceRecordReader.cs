using System;
using System.IO;
using System.Net;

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
    internal class ServiceRecordReader : BinaryReader
    {
        private byte[] _Buffer = new byte[8];

        public ServiceRecordReader(Stream stream)
            : base(stream)
        { }

        public override short ReadInt16()
        {
            BaseStream.Read(_Buffer, 0, 2);
            return IPAddress.NetworkToHostOrder(BitConverter.ToInt16(_Buffer, 0));
        }

        public override ushort ReadUInt16()
        {
            BaseStream.Read(_Buffer, 0, 2);
            return (ushort)IPAddress.NetworkToHostOrder(BitConverter.ToInt16(_Buffer, 0));
        }

        public override int ReadInt32()
        {
            BaseStream.Read(_Buffer, 0, 4);
            return IPAddress.NetworkToHostOrder(BitConverter.ToInt32(_Buffer, 0));
        }

        public override uint ReadUInt32()
        {
            BaseStream.Read(_Buffer, 0, 4);
            return (uint)IPAddress.NetworkToHostOrder(BitConverter.ToInt32(_Buffer, 0));
        }

        public override long ReadInt64()
        {
            BaseStream.Read(_Buffer, 0, 8);
            return IPAddress.NetworkToHostOrder(BitConverter.ToInt64(_Buffer, 0));
        }

        public override ulong ReadUInt64()
        {
            BaseStream.Read(_Buffer, 0, 8);
            return (ulong)IPAddress.NetworkToHostOrder(BitConverter.ToInt64(_Buffer, 0));
        }
    }
}
