/*
 * Reads and copies the raw bytes of a SocketAddress and decodes its IP address. IPv4 and IPv6 are
 * told apart by buffer size alone: 16 bytes means IPv4 and 28 means IPv6. Any other size makes
 * GetIPAddress throw NotSupportedException. The copy helpers move the address one byte at a time
 * and check every bound before copying.
 */
using System;
using System.Net.Sockets;

namespace System.Net
{
	internal static class SocketAddressExtends
	{
		private const int IPV4_SIZE = 16;
		private const int IPV6_SIZE = 28;

		public static byte[] GetAddressBytes(this SocketAddress source)
		{
			if (source == null)
				throw new ArgumentNullException("source");

			var bytes = new byte[source.Size];
			source.CopyTo(0, bytes, 0, source.Size);
			return bytes;
		}

		public static AddressFamily GetAddessFamily(this SocketAddress source)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			// Reads only byte 0 of the address and casts it to the enum.
			return (AddressFamily)source[0];
		}

		public static IPAddress GetIPAddress(this SocketAddress source)
		{
			if (source == null)
				throw new ArgumentNullException("source");

			IPAddress address;
			switch (source.Size)
			{
				case IPV4_SIZE:
					{
						byte[] data = source.GetAddressBytes();
						// The four address bytes sit at offsets 4 to 7. On a little-endian machine
						// ToUInt32 already puts byte 4 in the lowest position, which
						// IPAddress(long) takes as the first octet. On a big-endian machine the
						// bytes are reversed first, so the result is the same.
						if (!BitConverter.IsLittleEndian)
							Array.Reverse(data, 4, 4);

						address = new IPAddress((long)BitConverter.ToUInt32(data, 4));
						break;
					}
				case IPV6_SIZE:
					{
						// The 16-byte address starts at offset 8.
						byte[] bytes = new byte[IPV4_SIZE];
						{
							int i;
							for (i = 0; i < IPV4_SIZE; i++)
							{
								bytes[i] = source[i + 8];
							}
						}
						// The scope id is bytes 24 to 27, least significant first; for example, 03
						// 00 00 00 gives scope 3.
						long scopeid = ((source[27] << 24) + (source[26] << 16) + (source[25] << 8) + (source[24] << 0));
						address = new IPAddress(bytes, scopeid);
						break;
					}
				default:
					throw new NotSupportedException();
			}
			return address;
		}

		public static bool IsIPV6(this SocketAddress source)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			return source.Size == IPV6_SIZE;
		}

		public static bool IsIPV4(this SocketAddress source)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			return source.Size == IPV4_SIZE;
		}

		public static void CopyTo(this SocketAddress source, int sourceIndex, byte[] destination, int destinationIndex, int count)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			// sourceIndex must lie inside the address even for a zero count, so an empty address
			// always throws.
			if (sourceIndex < 0 || sourceIndex >= source.Size)
				throw new ArgumentOutOfRangeException("sourceIndex");
			if (destination == null)
				throw new ArgumentNullException("destination");
			if (destinationIndex < 0 || destinationIndex >= destination.Length)
				throw new ArgumentOutOfRangeException("destinationIndex");
			if (count < 0 || (sourceIndex + count) > source.Size || (destinationIndex + count) > destination.Length)
				throw new ArgumentOutOfRangeException("count");

			for (int i = 0; i < count; i++)
				destination[destinationIndex + i] = source[sourceIndex + i];
		}

		public static void CopyFrom(this SocketAddress source, int sourceIndex, byte[] destination, int destinationIndex, int count)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			// The checks are the same as in CopyTo, but the bytes move from the array into the
			// address.
			if (sourceIndex < 0 || sourceIndex >= source.Size)
				throw new ArgumentOutOfRangeException("sourceIndex");
			if (destination == null)
				throw new ArgumentNullException("destination");
			if (destinationIndex < 0 || destinationIndex >= destination.Length)
				throw new ArgumentOutOfRangeException("destinationIndex");
			if (count < 0 || (sourceIndex + count) > source.Size || (destinationIndex + count) > destination.Length)
				throw new ArgumentOutOfRangeException("count");

			for (int i = 0; i < count; i++)
				source[sourceIndex + i] = destination[destinationIndex + i];
		}
	}
}
