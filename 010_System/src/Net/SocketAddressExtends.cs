/*
 * Extension methods that read a SocketAddress as raw bytes: the whole buffer, the family byte, and
 * an IPAddress built from the fixed IPv4 or IPv6 layout. The two layouts are told apart only by
 * buffer size, 16 or 28 bytes. GetAddressBytes and GetIPAddress rely on the range-checked CopyTo,
 * and CopyFrom writes bytes back the other way. Every method throws ArgumentNullException for a
 * null address.
 */
namespace System.Net
{
    internal static class SocketAddressExtends
    {
        public static byte[] GetAddressBytes(this SocketAddress source)
        {
            if (source == null)
            {
                throw new System.ArgumentNullException("source");
            }

            byte[] buffer = new byte[source.Size];
            source.CopyTo(0, buffer, 0, source.Size);
            return buffer;
        }

        /// <summary>
        /// Returns only the first byte cast to AddressFamily; the byte after it is never read.
        /// </summary>
        public static System.Net.Sockets.AddressFamily GetAddessFamily(this SocketAddress source)
        {
            if (source == null)
            {
                throw new System.ArgumentNullException("source");
            }

            return (System.Net.Sockets.AddressFamily)source[0];
        }

        private const int IPV4_SIZE = 16;
        private const int IPV6_SIZE = 28;

        public static IPAddress GetIPAddress(this SocketAddress source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            switch (source.Size)
            {
                // In the IPv4 layout, bytes 4 to 7 hold the address in network order. Reading them
                // as a little-endian UInt32 gives the value IPAddress(long) expects: bytes
                // 127,0,0,1 become 0x0100007F, which is 127.0.0.1. On a big-endian host the four
                // bytes are reversed first, so the same value results.
                case IPV4_SIZE:
                    {
                        byte[] buffer = source.GetAddressBytes();
                        if(! BitConverter.IsLittleEndian)
                            {
                                Array.Reverse(buffer, 4, 4);
                            }
                        return new IPAddress(BitConverter.ToUInt32(buffer, 4));
                    }
                case IPV6_SIZE:
                    {
                        // The 16 address bytes sit at offsets 8 to 23; the array length reuses
                        // IPV4_SIZE because that constant is also 16.
                        byte[] address = new byte[IPV4_SIZE];
                        for (int i = 0; i < IPV4_SIZE; i++)
                        {
                            address[i] = source[i + 8];
                        }

                        // The scope id is bytes 24 to 27 read as little-endian, and the second
                        // shift is by IPV4_SIZE, that is 16. Bytes 2,0,0,0 give scope 2.
                        long scopeId = ((source[27] << 24) +
                            (source[26] << IPV4_SIZE) +
                            (source[25] << 8) +
                            source[24]);

                        return new IPAddress(address, scopeId);
                    }
                default:
                    throw new NotSupportedException();
            }
        }

        public static bool IsIPV6(this SocketAddress source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            return source.Size == IPV6_SIZE;
        }

        public static bool IsIPV4(this SocketAddress source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            return source.Size == IPV4_SIZE;
        }

        public static void CopyTo(this SocketAddress source, int sourceIndex, byte[] destination, int destinationIndex, int count)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // Even a zero count needs both indexes inside their buffers, so a sourceIndex equal to
            // Size throws.
            if ((sourceIndex < 0) || (sourceIndex >= source.Size))
            {
                throw new ArgumentOutOfRangeException("sourceIndex");
            }

            if (destination == null)
            {
                throw new ArgumentNullException("destination");
            }

            if ((destinationIndex < 0) || (destinationIndex >= destination.Length))
            {
                throw new ArgumentOutOfRangeException("destinationIndex");
            }

            if ((count < 0) || (sourceIndex + count > source.Size) || (destinationIndex + count > destination.Length))
            {
                throw new ArgumentOutOfRangeException("count");
            }

            for (int i = 0; i < count; i++)
            {
                destination[destinationIndex + i] = source[sourceIndex + i];
            }
        }

        /// <summary>
        /// Despite the parameter names, this copies count bytes from the destination array into the
        /// socket address, using the same range checks as CopyTo.
        /// </summary>
        public static void CopyFrom(this SocketAddress source, int sourceIndex, byte[] destination, int destinationIndex, int count)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if ((sourceIndex < 0) || (sourceIndex >= source.Size))
            {
                throw new ArgumentOutOfRangeException("sourceIndex");
            }

            if (destination == null)
            {
                throw new ArgumentNullException("destination");
            }

            if ((destinationIndex < 0) || (destinationIndex >= destination.Length))
            {
                throw new ArgumentOutOfRangeException("destinationIndex");
            }

            if ((count < 0) || (sourceIndex + count > source.Size) || (destinationIndex + count > destination.Length))
            {
                throw new ArgumentOutOfRangeException("count");
            }

            for (int i = 0; i < count; i++)
            {
                source[sourceIndex + i] = destination[destinationIndex + i];
            }
        }
    }
}
