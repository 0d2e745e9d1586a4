/*
 * Converts between managed byte arrays, arrays of structures and unmanaged memory, and reads and
 * writes integers at offsets inside byte arrays. Conversions to bytes marshal into a temporary
 * native block, copy its bytes out, and release the block in a using statement. Conversions from
 * bytes copy either into a new AllocHGlobal block or into a temporary block that is then
 * marshalled into a structure. Every public entry point rejects a null array first, and most also
 * reject an empty one. The Write methods always lay bytes out low byte first, while the Read
 * methods go through BitConverter and so follow the machine's byte order.
 */
using System;
using System.Runtime.InteropServices;

namespace System.Native
{
	public static class MarshalBinary
	{
		/// <summary>
		/// Converts every element; an empty array throws instead of producing an empty result.
		/// </summary>
		public static byte[] ArrayToBinary(Array source)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			if (source.Length == 0)
				throw new ArgumentOutOfRangeException("source", "Array is empty");

			return ArrayToBinaryImpl(source, 0, source.Length);
		}

		public static byte[] ArrayToBinary(Array source, int sourceOffset, int count)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			if (source.Length == 0)
				throw new ArgumentOutOfRangeException("source", "Array is empty");

			// The offset must name an existing element even when count is zero. Example: with ten
			// elements, offset 8 and count 2 pass, but count 3 fails because 8 + 3 > 10.
			if (sourceOffset < 0 || sourceOffset >= source.Length)
				throw new ArgumentOutOfRangeException("sourceOffset");
			if (count < 0 || (sourceOffset + count) > source.Length)
				throw new ArgumentOutOfRangeException("count");

			return ArrayToBinaryImpl(source, sourceOffset, count);
		}

		private static byte[] ArrayToBinaryImpl(Array source, int sourceOffset, int count)
		{
			// The runtime element type sets the slot size, so the array must hold a type that can
			// be laid out in native memory.
			Type type = source.GetType().GetElementType();
			// Each element occupies the padded slot that ArrayToPtr gives it. For example, four
			// int elements give a size of 16.
			int structSize = MarshalIntPtr.AlignedSizeOf(type);
			// Bytes to read back from the native block: one padded slot per requested element.
			int size = structSize * count;

			// The native block is disposed when the using block ends, after ToBinary has read size
			// bytes from it.
			using (var handle = MarshalSafe.ArrayToPtr(source, sourceOffset, count))
				return MarshalSafe.ToBinary(handle, size);
		}

		/// <summary>
		/// Allocates exactly count bytes with AllocHGlobal and fills them through Copy, which
		/// validates the offset and count. The caller owns the returned raw pointer and must
		/// release it with Marshal.FreeHGlobal unless it is wrapped in a handle that does so.
		/// </summary>
		private static IntPtr BinaryToPtrImpl(this byte[] source, int startIndex, int count)
		{
			IntPtr handle = Marshal.AllocHGlobal(count);
			Copy(source, startIndex, handle, count);
			return handle;
		}

		private static T BinaryToStructImpl<T>(byte[] source, int sourceOffset)
		{
			T t;
			// The temporary native block lives only for the copy and the marshal into T, and T is
			// returned after the block is disposed.
			using (var handle = Win32.Alloc<T>())
			{
				// Exactly Marshal.SizeOf(T) bytes are taken from the array. Example: an 8-byte
				// structure at offset 4 of a 10-byte array makes Copy throw, because 4 + 8 > 10.
				Copy(source, sourceOffset, handle.DangerousGetHandle(), Marshal.SizeOf(typeof(T)));
				t = MarshalSafe.ToStruct<T>(handle);
			}
			return t;
		}

		/// <summary>
		/// Copy from a managed array to an existing unmanaged handle.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="target"></param>
		/// <param name="count"></param>
		public static void Copy(byte[] source, IntPtr target, int count)
		{
			Copy(source, 0, target, count);
		}

		/// <summary>
		/// Copy from a managed array to an existing unmanaged handle.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="sourceSourceOffset"></param>
		/// <param name="target"></param>
		/// <param name="count"></param>
		public static void Copy(byte[] source, int sourceSourceOffset, IntPtr target, int count)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			if (source.Length == 0)
				throw new ArgumentOutOfRangeException("source", "Array is empty");

			// The offset must lie inside the array even when count is zero, so any empty array
			// throws here.
			if (sourceSourceOffset < 0 || sourceSourceOffset >= source.Length)
				throw new ArgumentOutOfRangeException("sourceSourceOffset");
			if (count < 0 || (sourceSourceOffset + count) > source.Length)
				throw new ArgumentOutOfRangeException("count");

			// A zero count passes validation and copies nothing.
			if (count > 0)
			{
				Marshal.Copy(source, sourceSourceOffset, target, count);
			}
		}

		/// <summary>
		/// Copy from a managed array to an existing unmanaged handle.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="target"></param>
		/// <param name="count"></param>
		public static void Copy(byte[] source, SafeHandle target, int count)
		{
			Copy(source, 0, target, count);
		}

		/// <summary>
		/// Copy from a managed array to an existing unmanaged handle.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="sourceSourceOffset"></param>
		/// <param name="target"></param>
		/// <param name="count"></param>
		public static void Copy(byte[] source, int sourceSourceOffset, SafeHandle target, int count)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			if (source.Length == 0)
				throw new ArgumentOutOfRangeException("source", "Array is empty");

			if (sourceSourceOffset < 0 || sourceSourceOffset >= source.Length)
				throw new ArgumentOutOfRangeException("sourceSourceOffset");
			// Both overloads apply the same bounds rules; only the form of the target differs.
			if (count < 0 || (sourceSourceOffset + count) > source.Length)
				throw new ArgumentOutOfRangeException("count");

			if (count > 0)
			{
				// DangerousGetHandle adds no reference, so the SafeHandle must stay open until the
				// copy finishes.
				Marshal.Copy(source, sourceSourceOffset, target.DangerousGetHandle(), count);
			}
		}

		#region Read
		public static byte ReadByte(this byte[] source)
		{
			return ReadByte(source, 0);
		}

		public static byte ReadByte(this byte[] source, int sourceOffset)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			if (source.Length == 0)
				throw new ArgumentException("Value is empty", "source");
			if (sourceOffset < 0)
				throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");

			// Only the lower bound of the offset is checked; an offset at or past the end fails at
			// the array access with IndexOutOfRangeException.
			return source[sourceOffset];
		}

		public static Int16 ReadInt16(this byte[] source)
		{
			return ReadInt16(source, 0);
		}

		public static Int16 ReadInt16(this byte[] source, int sourceOffset)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			if (source.Length == 0)
				throw new ArgumentException("Value is empty", "source");
			if (sourceOffset < 0)
				throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");

			// BitConverter reads two bytes in the machine's byte order and throws when fewer than
			// two bytes remain after the offset.
			return BitConverter.ToInt16(source, sourceOffset);
		}

		public static Int32 ReadInt32(this byte[] source)
		{
			return ReadInt32(source, 0);
		}

		public static Int32 ReadInt32(this byte[] source, int sourceOffset)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			if (source.Length == 0)
				throw new ArgumentException("Value is empty", "source");
			if (sourceOffset < 0)
				throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");

			// Four bytes in machine order; for example, bytes 01 00 00 00 give 1 on a
			// little-endian machine.
			return BitConverter.ToInt32(source, sourceOffset);
		}

		public static Int64 ReadInt64(this byte[] source)
		{
			return ReadInt64(source, 0);
		}

		public static Int64 ReadInt64(this byte[] source, int sourceOffset)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			if (source.Length == 0)
				throw new ArgumentException("Value is empty", "source");
			if (sourceOffset < 0)
				throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");

			// Eight bytes in machine order, with the same bounds behaviour as the shorter reads.
			return BitConverter.ToInt64(source, sourceOffset);
		}

		public static IntPtr ReadIntPtr(this byte[] source)
		{
			return ReadIntPtr(source, 0);
		}

		public static IntPtr ReadIntPtr(this byte[] source, int sourceOffset)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			if (source.Length == 0)
				throw new ArgumentException("Value is empty", "source");
			if (sourceOffset < 0)
				throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");

			// The width follows the running process: four bytes in a 32-bit process and eight in a
			// 64-bit one. The same bytes therefore decode differently depending on the process
			// width.
			return IntPtr.Size == 4 ? new IntPtr(ReadInt32(source, sourceOffset)) : new IntPtr(ReadInt64(source, sourceOffset));
		}

		public static UInt16 ReadUInt16(this byte[] source)
		{
			// The unchecked cast keeps the bit pattern, so a stored Int16 of -1 reads as 65535.
			// All validation happens in ReadInt16.
			return unchecked((UInt16)ReadInt16(source, 0));
		}

		public static UInt16 ReadUInt16(this byte[] source, int sourceOffset)
		{
			return unchecked((UInt16)ReadInt16(source, sourceOffset));
		}

		public static UInt32 ReadUInt32(this byte[] source)
		{
			return unchecked((UInt32)ReadInt32(source, 0));
		}

		public static UInt32 ReadUInt32(this byte[] source, int sourceOffset)
		{
			// As with the 16-bit form, a stored -1 reads as 4294967295.
			return unchecked((UInt32)ReadInt32(source, sourceOffset));
		}

		public static UInt64 ReadUInt64(this byte[] source)
		{
			return unchecked((UInt64)ReadInt64(source, 0));
		}

		public static UInt64 ReadUInt64(this byte[] source, int sourceOffset)
		{
			// The 64-bit form reinterprets the signed value the same way, so -1 becomes
			// UInt64.MaxValue.
			return unchecked((UInt64)ReadInt64(source, sourceOffset));
		}
		#endregion Read

		/// <summary>
		/// Allocate and write from a structure to a <c>new managed byte array</c>.
		/// </summary>
		/// <param name="structure"></param>
		public static byte[] StructToBinary(object structure)
		{
			if (structure == null)
				throw new ArgumentNullException("structure");

			// The size is the marshalled layout of the boxed structure, which can differ from its
			// managed size.
			int size = Marshal.SizeOf(structure);
			// The temporary native copy is disposed only after its size bytes have been read into
			// the new array.
			using (var handle = Win32.Alloc(structure, size, true))
				return MarshalSafe.ToBinary(handle, size);
		}

		/// <summary>
		/// Marshal from a structure to a pre-existing, managed byte array.
		/// </summary>
		/// <param name="source"></param>
		/// <param name="target"></param>
		public static void StructToBinary(object source, byte[] target)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			if (target == null)
				throw new ArgumentNullException("target");
			if (target.Length == 0)
				throw new ArgumentException("Value is empty", "target");

			// The marshalled size, not target.Length, decides how many bytes are written, starting
			// at index 0 of target.
			int size = Marshal.SizeOf(source);
			using (var handle = Win32.Alloc(source, size, true))
				MarshalSafe.Write(handle, target, 0, size);
		}

		/// <summary>
		/// Allocate and copy the complete byte array to native memory.
		/// </summary>
		/// <param name="source"></param>
		/// <returns></returns>
		public static IntPtr ToPtr(this byte[] source)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			if (source.Length == 0)
				throw new ArgumentOutOfRangeException("source", "Array is empty");

			// The whole array is copied, and the returned pointer belongs to the caller.
			return BinaryToPtrImpl(source, 0, source.Length);
		}

		public static IntPtr ToPtr(this byte[] source, int sourceOffset, int count)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			if (source.Length == 0)
				throw new ArgumentOutOfRangeException("source", "Array is empty");

			// Offset and count are not checked here; Copy inside BinaryToPtrImpl checks them.
			return BinaryToPtrImpl(source, sourceOffset, count);
		}

		public static SafeHandle ToSafeHandle(this byte[] source)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			if (source.Length == 0)
				throw new ArgumentOutOfRangeException("source", "Array is empty");

			// This is the same copy as ToPtr, but the pointer is handed to a
			// SafeAllocHGlobalHandle instead of being returned raw.
			return new SafeAllocHGlobalHandle(BinaryToPtrImpl(source, 0, source.Length), true);
		}

		public static SafeHandle ToSafeHandle(this byte[] source, int sourceOffset, int count)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			if (source.Length == 0)
				throw new ArgumentOutOfRangeException("source", "Array is empty");

			return new SafeAllocHGlobalHandle(BinaryToPtrImpl(source, sourceOffset, count), true);
		}

		public static T ToStruct<T>(this byte[] source)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			if (source.Length == 0)
				throw new ArgumentOutOfRangeException("source", "Array is empty");

			// Offset 0 is always in range once the array is non-empty, so only the structure size
			// can make the copy fail.
			return BinaryToStructImpl<T>(source, 0);
		}

		public static T ToStruct<T>(this byte[] source, int sourceOffset)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			if (source.Length == 0)
				throw new ArgumentOutOfRangeException("source", "Array is empty");

			// Copy repeats this offset check and also checks that the whole structure fits after
			// the offset.
			if (sourceOffset < 0 || sourceOffset >= source.Length)
				throw new ArgumentOutOfRangeException("sourceOffset");

			return BinaryToStructImpl<T>(source, sourceOffset);
		}

		#region Write
		public static void WriteByte(this byte[] source, byte value)
		{
			WriteByte(source, 0, value);
		}

		public static void WriteByte(this byte[] source, int sourceOffset, byte value)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			if (source.Length == 0)
				throw new ArgumentException("Value is empty", "source");
			if (sourceOffset < 0)
				throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");

			source[sourceOffset] = value;
		}

		public static void WriteInt16(this byte[] source, Int16 value)
		{
			WriteInt16(source, 0, value);
		}

		public static void WriteInt16(this byte[] source, int sourceOffset, Int16 value)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			if (source.Length == 0)
				throw new ArgumentException("Value is empty", "source");
			if (sourceOffset < 0)
				throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");

			// Low byte first, whatever the machine's order. An offset past the end fails at the
			// array access with IndexOutOfRangeException.
			source[sourceOffset] = unchecked((byte)value);
			source[sourceOffset + 1] = unchecked((byte)(value >> 8));
		}

		public static void WriteInt32(this byte[] source, Int32 value)
		{
			WriteInt32(source, 0, value);
		}

		public static void WriteInt32(this byte[] source, int sourceOffset, Int32 value)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			if (source.Length == 0)
				throw new ArgumentException("Value is empty", "source");
			if (sourceOffset < 0)
				throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");

			// Example: 0x11223344 at offset 0 gives bytes 44 33 22 11. If only the first bytes
			// fit, they are already written when the exception is thrown.
			source[sourceOffset] = unchecked((byte)value);
			source[sourceOffset + 1] = unchecked((byte)(value >> 8));
			source[sourceOffset + 2] = unchecked((byte)(value >> 16));
			source[sourceOffset + 3] = unchecked((byte)(value >> 24));
		}

		public static void WriteInt64(this byte[] source, Int64 value)
		{
			WriteInt64(source, 0, value);
		}

		public static void WriteInt64(this byte[] source, int sourceOffset, Int64 value)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			if (source.Length == 0)
				throw new ArgumentException("Value is empty", "source");
			if (sourceOffset < 0)
				throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");

			// Eight bytes, low byte first. If the array ends partway through, the bytes before the
			// end are already written when the exception is thrown.
			source[sourceOffset] = unchecked((byte)value);
			source[sourceOffset + 1] = unchecked((byte)(value >> 8));
			source[sourceOffset + 2] = unchecked((byte)(value >> 16));
			source[sourceOffset + 3] = unchecked((byte)(value >> 24));
			source[sourceOffset + 4] = unchecked((byte)(value >> 32));
			source[sourceOffset + 5] = unchecked((byte)(value >> 40));
			source[sourceOffset + 6] = unchecked((byte)(value >> 48));
			source[sourceOffset + 7] = unchecked((byte)(value >> 56));
		}

		public static void WriteIntPtr(this byte[] source, IntPtr value)
		{
			WriteIntPtr(source, 0, value);
		}

		public static void WriteIntPtr(this byte[] source, int sourceOffset, IntPtr value)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			if (source.Length == 0)
				throw new ArgumentException("Value is empty", "source");
			if (sourceOffset < 0)
				throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");

			// The pointer width picks the writer. In a 32-bit process ToInt32 fits, because IntPtr
			// holds only 32 bits there.
			if (IntPtr.Size == 4)
				WriteInt32(source, sourceOffset, value.ToInt32());
			else
				WriteInt64(source, sourceOffset, value.ToInt64());
		}

		public static void WriteUInt16(this byte[] source, UInt16 value)
		{
			WriteUInt16(source, 0, value);
		}

		public static void WriteUInt16(this byte[] source, int sourceOffset, UInt16 value)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			if (source.Length == 0)
				throw new ArgumentException("Value is empty", "source");
			if (sourceOffset < 0)
				throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");

			// The unsigned writers lay bytes out exactly like the signed ones; for example, 0xABCD
			// writes CD and then AB.
			source[sourceOffset] = unchecked((byte)value);
			source[sourceOffset + 1] = unchecked((byte)(value >> 8));
		}

		public static void WriteUInt32(this byte[] source, UInt32 value)
		{
			WriteUInt32(source, 0, value);
		}

		public static void WriteUInt32(this byte[] source, int sourceOffset, UInt32 value)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			if (source.Length == 0)
				throw new ArgumentException("Value is empty", "source");
			if (sourceOffset < 0)
				throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");

			// Four bytes, low byte first, matching WriteInt32 for the same bit pattern.
			source[sourceOffset] = unchecked((byte)value);
			source[sourceOffset + 1] = unchecked((byte)(value >> 8));
			source[sourceOffset + 2] = unchecked((byte)(value >> 16));
			source[sourceOffset + 3] = unchecked((byte)(value >> 24));
		}

		public static void WriteUInt64(this byte[] source, UInt64 value)
		{
			WriteUInt64(source, 0, value);
		}

		public static void WriteUInt64(this byte[] source, int sourceOffset, UInt64 value)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			if (source.Length == 0)
				throw new ArgumentException("Value is empty", "source");
			if (sourceOffset < 0)
				throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");

			// Eight bytes, low byte first, matching WriteInt64 for the same bit pattern.
			source[sourceOffset] = unchecked((byte)value);
			source[sourceOffset + 1] = unchecked((byte)(value >> 8));
			source[sourceOffset + 2] = unchecked((byte)(value >> 16));
			source[sourceOffset + 3] = unchecked((byte)(value >> 24));
			source[sourceOffset + 4] = unchecked((byte)(value >> 32));
			source[sourceOffset + 5] = unchecked((byte)(value >> 40));
			source[sourceOffset + 6] = unchecked((byte)(value >> 48));
			source[sourceOffset + 7] = unchecked((byte)(value >> 56));
		}
		#endregion Write
	}
}
