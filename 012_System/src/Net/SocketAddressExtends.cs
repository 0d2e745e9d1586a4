/*
 * Extension methods that copy a run of bytes between a SocketAddress and a byte array, one method
 * for each direction, after checking both ranges.
 */
namespace System.Net
{
	internal static class SocketAddressExtends
	{
		public static void CopyTo(this SocketAddress source, int sourceIndex, byte[] destination, int destinationIndex, int count)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			// Both start indexes must point inside their buffers, so a zero count at index Size or
			// Length still throws.
			if (sourceIndex < 0 || sourceIndex >= source.Size)
				throw new ArgumentOutOfRangeException("sourceIndex");
			if (destination == null)
				throw new ArgumentNullException("destination");
			if (destinationIndex < 0 || destinationIndex >= destination.Length)
				throw new ArgumentOutOfRangeException("destinationIndex");
			// Example: with Size 16 and sourceIndex 4, count can be at most 12; count 13 makes 4 +
			// 13 exceed 16 and throws before any byte is copied.
			if (count < 0 || sourceIndex + count > source.Size || destinationIndex + count > destination.Length)
				throw new ArgumentOutOfRangeException("count");

			for (int i = 0; i < count; i++)
				destination[destinationIndex + i] = source[sourceIndex + i];
		}

		public static void CopyFrom(this SocketAddress source, int sourceIndex, byte[] destination, int destinationIndex, int count)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			if (sourceIndex < 0 || sourceIndex >= source.Size)
				throw new ArgumentOutOfRangeException("sourceIndex");
			if (destination == null)
				throw new ArgumentNullException("destination");
			if (destinationIndex < 0 || destinationIndex >= destination.Length)
				throw new ArgumentOutOfRangeException("destinationIndex");
			if (count < 0 || sourceIndex + count > source.Size || destinationIndex + count > destination.Length)
				throw new ArgumentOutOfRangeException("count");

			// Bytes move from the array argument into the SocketAddress, the reverse of CopyTo,
			// under the same range checks.
			for (int i = 0; i < count; i++)
				source[sourceIndex + i] = destination[destinationIndex + i];
		}
	}
}
