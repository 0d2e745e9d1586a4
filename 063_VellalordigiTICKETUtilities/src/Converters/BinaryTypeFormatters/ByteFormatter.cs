using System;
using System.IO;

namespace Vellalor.digiTICKET.Utilities.Converters.BinaryTypeFormatters
{
	/// <summary>
	/// Binary formatter for <see cref="Byte"/>
	/// </summary>
	internal class ByteFormatter : BinaryTypeFormatterBase<byte>
	{
		private const int SIZE = 1;

		/// <summary>
		/// Read a <see cref="Byte"/> from a <see cref="Stream"/>.
		/// </summary>
		/// <param name="stream">
		/// <see cref="Stream"/> to read the <see cref="Byte"/> from.
		/// </param>
		/// <returns>
		/// The <see cref="Byte"/> read from the <paramref name="stream"/>.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// Thrown when <paramref name="stream"/> is <c>null</c>.
		/// </exception>
		/// <exception cref="NotSupportedException">
		/// Thrown when <paramref name="stream"/> cannot read.
		/// </exception>
		/// <exception cref="InvalidOperationException">
		/// Thrown when there is not enough data to read a <see cref="Byte"/>.
		/// </exception>
		public override byte Read(Stream stream)
		{
			if (stream == null) throw new ArgumentNullException("stream");
			stream.EnsureCanRead();

			// ReadByte returns -1 at the end of the stream, which is reported as an error rather
			// than returned as a byte.
			var b = stream.ReadByte();
			if (b < 0)
				throw new InvalidOperationException("Stream length invalid");

			return (byte) b;
		}

		/// <summary>
		/// Read a <see cref="Byte"/> from a buffer.
		/// </summary>
		/// <param name="buffer">
		/// The buffer containing the data to be read.
		/// </param>
		/// <param name="offset">
		/// The zero-based byte offset in <paramref name="buffer"/> at which to begin reading.
		/// </param>
		/// <param name="count">
		/// The maximum number of bytes to be read from the <paramref name="buffer"/>, i.e. some types can span 
		/// multiple bytes.
		/// </param>
		/// <param name="bytesRead">
		/// The actual number of bytes read.
		/// </param>
		/// <returns>
		/// The <see cref="Byte"/> read from the <paramref name="buffer"/>
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// Thrown when <paramref name="buffer"/> is <c>null</c>.
		/// </exception>
		/// <exception cref="ArgumentOutOfRangeException">
		/// Thrown when <paramref name="offset"/> is less than 0 or greater than or equal to 
		/// <see cref="Array.Length"/> or when <paramref name="count"/> is less than 0 or 
		/// <paramref name="offset"/> + <paramref name="count"/> exceeds <see cref="Array.Length"/>
		/// </exception>
		public override byte Read(byte[] buffer, int offset, int count, out int bytesRead)
		{
			if (buffer == null) throw new ArgumentNullException(nameof(buffer));

			var length = buffer.Length;
			// An offset equal to the length is refused even when count is zero, so an empty buffer
			// can never be read.
			if (offset < 0 || offset >= length)
				throw new ArgumentOutOfRangeException(nameof(offset));
			if (count < 0 || offset + count > length)
				throw new ArgumentOutOfRangeException(nameof(count));

			// make sure there's enough data for the value of 'T'
			if (count < SIZE)
				throw new ArgumentException("Buffer not large enough to read value", nameof(count));

			// Always one byte, whatever larger count was allowed.
			bytesRead = SIZE;
			return buffer[offset];
		}

		/// <summary>
		/// Convert a <see cref="Byte"/> value to it's byte array representation.
		/// </summary>
		/// <param name="value">
		/// The value to be converted.
		/// </param>
		/// <returns>
		/// The byte array representation of a <see cref="Byte"/> value.
		/// </returns>
		public override byte[] ToBytes(byte value)
		{
			// A new one-element array on every call.
			return new[] {value};
		}

		/// <summary>
		/// Writes a <see cref="Byte"/> to a buffer.
		/// </summary>
		/// <param name="value">
		/// The <see cref="Byte"/> to write to the buffer.
		/// </param>
		/// <param name="buffer">
		/// The buffer to copy the <paramref name="value"/> into.
		/// </param>
		/// <param name="offset">
		/// The zero-based byte offset in <paramref name="buffer"/> at which to begin writing.
		/// </param>
		/// <param name="count">
		/// The maximum number of bytes to write.
		/// </param>
		/// <returns>
		/// The actual number of bytes written.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// Thrown when <paramref name="buffer"/> is <c>null</c>.
		/// </exception>
		/// <exception cref="ArgumentOutOfRangeException">
		/// Thrown when <paramref name="offset"/> is less than 0 or greater than or equal to 
		/// <see cref="Array.Length"/> or when <paramref name="count"/> is less than 0 or 
		/// <paramref name="offset"/> + <paramref name="count"/> exceeds <see cref="Array.Length"/>
		/// </exception>
		public override int Write(byte value, byte[] buffer, int offset, int count)
		{
			if (buffer == null) throw new ArgumentNullException(nameof(buffer));

			var length = buffer.Length;
			// The same range rules as reading: the offset must point at an existing byte before
			// count is checked.
			if (offset < 0 || offset >= length)
				throw new ArgumentOutOfRangeException(nameof(offset));
			if (count < 0 || offset + count > length)
				throw new ArgumentOutOfRangeException(nameof(count));

			// make sure there's enough room for the value of 'T'
			if (count < SIZE)
				throw new ArgumentException("Buffer not large enough to write value", nameof(count));

			buffer[offset] = value;
			// Only one byte is written even when count allows more.
			return SIZE;
		}

		/// <summary>
		/// Writes a <see cref="Byte"/> to a <see cref="Stream"/>.
		/// </summary>
		/// <param name="value">
		/// The <see cref="Byte"/> to write to the <see cref="Stream"/>.
		/// </param>
		/// <param name="stream">
		/// The <see cref="Stream"/> to write the <paramref name="value"/> to.
		/// </param>
		/// <returns>
		/// The number of bytes written to the <see cref="Stream"/>.
		/// </returns>
		/// <exception cref="ArgumentNullException"><paramref name="stream"/> is <see langword="null"/>, and is a 
		/// reference type</exception>
		/// <exception cref="InvalidOperationException">Thrown when the <paramref name="stream"/> is not able to
		/// be written to.</exception>
		public override int Write(byte value, Stream stream)
		{
			if (stream == null) throw new ArgumentNullException("stream");
			stream.EnsureCanWrite();

			stream.WriteByte(value);
			return SIZE;
		}
	}
}
