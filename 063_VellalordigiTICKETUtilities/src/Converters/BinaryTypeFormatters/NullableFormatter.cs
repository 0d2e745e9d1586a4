using System;
using System.IO;
using System.Linq;

namespace Vellalor.digiTICKET.Utilities.Converters.BinaryTypeFormatters
{
    /// <summary>
    /// Writes a one-byte marker, 0 for null or 1 for a value, then the value's own bytes only when
    /// it is present.
    /// </summary>
    internal class NullableFormatter<T> : BinaryTypeFormatterBase<T?>
        where T : struct
    {
        protected const Byte NOT_NULL_VALUE = 1;

        protected const Byte NULL_VALUE = 0;

        /// <summary>
        /// One shared byte array is handed back for every null value. It holds zero, the same as
        /// NULL_VALUE.
        /// </summary>
        protected static readonly Byte[] NullBytes = new Byte[1];

        private IBinaryTypeFormatter<T> _NonNullFormatter;

        public NullableFormatter(IBinaryTypeFormatter<T> nonNullFormatter)
        {
            _NonNullFormatter = nonNullFormatter;
        }

        /// <summary>
        /// Reads a <see cref="T:T?"/> value from a stream.
        /// </summary>
        /// <param name="stream">The stream to read from.</param>
        /// <returns>A <see cref="T:T?"/> value read from a stream.</returns>
        /// <exception cref="T:System.ArgumentNullException"><paramref name="stream"/> is a null reference.</exception>
        public override T? Read(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            stream.EnsureCanRead();

            // ReadByte returns -1 at end of stream, which becomes an IOException.
            Int32 data = stream.ReadByte();

            if (data < 0)
            {
                throw new IOException("End of stream");
            }

            // The marker is checked before the inner read, so a byte other than 0 or 1 throws
            // FormatException and nothing more is read.
            T? result = (IsNull((Byte) data)
                             ? (T?) null
                             : (T?) _NonNullFormatter.Read(stream));

            return result;
        }

        /// <summary>
        /// Reads a <see cref="T:T?"/> from a buffer.
        /// </summary>
        /// <param name="buffer">The buffer to read from.</param>
        /// <param name="offset">The index of the first byte to read.</param>
        /// <param name="count">The number of bytes available to read.</param>
        /// <param name="bytesRead">The number of bytes read from <paramref name="buffer"/>.</param>
        /// <returns>A <see cref="T:T?"/> read from <paramref name="buffer"/>.</returns>
        /// <exception cref="T:System.ArgumentOutOfRangeException"><paramref name="offset"/> is not a valid index into <paramref name="buffer"/>.  Or <paramref name="count"/> is less than zero, or <paramref name="offset"/> + <paramref name="count"/> is not a valid index into <paramref name="buffer"/>.</exception>
        public override T? Read(Byte[] buffer, Int32 offset, Int32 count, out Int32 bytesRead)
        {
            Int32 length = buffer.Length;

            if (offset < 0 || offset >= length)
            {
                throw new ArgumentOutOfRangeException("offset");
            }

            // offset + count is plain Int32 addition; very large inputs can wrap to a negative
            // number.
            if (count < 0 || (offset + count) > length)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            // At least the marker byte must fit. The inner formatter checks whether the rest is
            // big enough.
            if (count < 1)
            {
                throw new ArgumentException("Buffer not large enough to read value", "count");
            }

            T? result;

            if (IsNull(buffer[offset]))
            {
                result = null;
                bytesRead = 1;
            }
            else
            {
                // The inner read starts after the marker and has one byte less; bytesRead then
                // adds the marker back.
                result = (T?) _NonNullFormatter.Read(buffer, (offset + 1), (count - 1), out bytesRead);
                bytesRead += 1;
            }

            return result;
        }

        /// <summary>
        /// Returns a Byte[] that represents a <see cref="T:T?"/> value.
        /// </summary>
        /// <param name="value">The value to to represent.</param>
        /// <returns>A Byte[] that represents the specified <see cref="T:T?"/> value.</returns>
        public override Byte[] ToBytes(T? value)
        {
            Byte[] result;

            if (!value.HasValue)
            {
                // The shared array is returned as it is, so callers must not change it.
                result = NullBytes;
            }
            else
            {
                Byte[] valueBytes = _NonNullFormatter.ToBytes(value.Value);

                // Marker followed by the inner bytes. A 4-byte value gives 5 bytes with result[0]
                // = 1.
                result = new Byte[valueBytes.Length + 1];

                result[0] = (Byte) NOT_NULL_VALUE;

                Buffer.BlockCopy(valueBytes,
                                 0,
                                 result,
                                 1,
                                 valueBytes.Length);
            }

            return result;
        }

        /// <summary>
        /// Writes a <see cref="T:T?"/> value to a specified <paramref name="stream"/>.
        /// </summary>
        /// <param name="value">The <see cref="T:T?"/> value to write to <paramref name="stream"/>.</param>
        /// <param name="stream">The <see cref="T:System.IO.Stream"/> to write <paramref name="value"/> to.</param>
        /// <returns>The number of bytes written to <paramref name="stream"/>.</returns>
        /// <exception cref="T:System.ArgumentNullException"><paramref name="stream"/> is a null reference.</exception>
        public override Int32 Write(T? value, Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            stream.EnsureCanWrite();

            // Starts at 1 to count the marker byte that is always written.
            Int32 result = 1;

            if (!value.HasValue)
            {
                stream.WriteByte(NULL_VALUE);
            }
            else
            {
                stream.WriteByte(NOT_NULL_VALUE);
                // The inner formatter writes directly after the marker.
                result += _NonNullFormatter.Write(value.Value, stream);
            }

            return result;
        }

        /// <summary>
        /// Writes a <see cref="T:T?"/> value to a buffer, starting at a given
        /// offset in the buffer.
        /// </summary>
        /// <param name="value">The <see cref="T:T?"/> value to write to <paramref name="buffer"/>.</param>
        /// <param name="buffer">The destination buffer.</param>
        /// <param name="offset">The index to begin writing to.</param>
        /// <param name="count">The number of bytes available to write <paramref name="value"/> to.</param>
        /// <returns>The number of bytes required to write <paramref name="value"/> to <paramref name="buffer"/>.</returns>
        /// <exception cref="T:System.ArgumentOutOfRangeException"><paramref name="offset"/> is not a valid index into <paramref name="buffer"/>.  Or <paramref name="count"/> is less than zero, or <paramref name="offset"/> + <paramref name="count"/> is not a valid index into <paramref name="buffer"/>.</exception>
        public override Int32 Write(T? value, Byte[] buffer, Int32 offset, Int32 count)
        {
            Int32 length = buffer.Length;

            if (offset < 0 || offset >= length)
            {
                throw new ArgumentOutOfRangeException("offset");
            }

            if (count < 0 || (offset + count) > length)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            // Only the marker is checked for room here; the inner formatter checks the space for
            // the value.
            if (count < 1)
            {
                throw new ArgumentException("Buffer not large enough to write value", "count");
            }

            Int32 result = 1;

            if (!value.HasValue)
            {
                buffer[offset] = (Byte) NULL_VALUE;
            }
            else
            {
                buffer[offset] = (Byte) NOT_NULL_VALUE;
                result += _NonNullFormatter.Write(value.Value, buffer, (offset + 1), (count - 1));
            }

            return result;
        }

        /// <summary>
        /// Any byte other than 0 or 1 is treated as corrupt data, not as a non-null value.
        /// </summary>
        protected static Boolean IsNull(Byte value)
        {
            Boolean result;

            switch (value)
            {
                case NULL_VALUE:
                    result = true;
                    break;
                case NOT_NULL_VALUE:
                    result = false;
                    break;
                default:
                    throw new FormatException("Invalid nullable value");
            }

            return result;
        }

        /// <summary>
        /// Reads a <see cref="T:T?"/> from a buffer.
        /// </summary>
        /// <param name="buffer">The buffer to read from.</param>
        /// <param name="offset">The index of the first byte to read.</param>
        /// <param name="count">The number of bytes available to read.</param>
        /// <param name="nonNullFormatter">The <see cref="IBinaryTypeFormatter{T}"/> to use to format non-empty values.</param>
        /// <param name="bytesRead">The number of bytes read from <paramref name="buffer"/>.</param>
        /// <returns>A <see cref="T:T?"/> read from <paramref name="buffer"/>.</returns>
        /// <exception cref="T:System.ArgumentOutOfRangeException"><paramref name="offset"/> is not a valid index into <paramref name="buffer"/>.  Or <paramref name="count"/> is less than zero, or <paramref name="offset"/> + <paramref name="count"/> is not a valid index into <paramref name="buffer"/>.</exception>
        internal static T? ReadFrom(Byte[] buffer, Int32 offset, Int32 count, IBinaryTypeFormatter<T> nonNullFormatter, out Int32 bytesRead)
        {
            Int32 length = buffer.Length;

            if (offset < 0 || offset >= length)
            {
                throw new ArgumentOutOfRangeException("offset");
            }

            if (count < 0 || (offset + count) > length)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            if (count < 1)
            {
                throw new ArgumentException("Buffer not large enough to read value", "count");
            }

            T? result;

            if (IsNull(buffer[offset]))
            {
                result = null;
                bytesRead = 1;
            }
            else
            {
                result = (T?) nonNullFormatter.Read(buffer, (offset + 1), (count - 1), out bytesRead);
                bytesRead += 1;
            }

            return result;
        }

        /// <summary>
        /// Reads a <see cref="T:T?"/> from a buffer.
        /// </summary>
        /// <param name="stream">The <see cref="T:System.IO.Stream"/> to read from.</param>
        /// <param name="nonNullFormatter">The <see cref="IBinaryTypeFormatter{T}"/> to use to format non-empty values.</param>
        /// <returns>A <see cref="T:T?"/> read from <paramref name="stream"/>.</returns>
        /// <exception cref="T:System.ArgumentNullException"><paramref name="stream"/> is a null reference.</exception>
        /// <exception cref="T:System.IO.IOException">The end of <paramref name="stream"/> was encountered.</exception>
        internal static T? ReadFrom(Stream stream, IBinaryTypeFormatter<T> nonNullFormatter)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            // Unlike the instance Read, this does not call EnsureCanRead.
            if (nonNullFormatter == null)
            {
                throw new ArgumentNullException("nonNullFormatter");
            }

            Int32 data = stream.ReadByte();

            if (data < 0)
            {
                throw new IOException("End of stream");
            }

            T? result = (IsNull((Byte) data)
                             ? (T?) null
                             : (T?) nonNullFormatter.Read(stream));

            return result;
        }

        /// <summary>
        /// Static form of the buffer Write, with the inner formatter passed in rather than taken
        /// from the instance.
        /// </summary>
        protected static Int32 WriteTo(T? value, Byte[] buffer, Int32 offset, Int32 count, IBinaryTypeFormatter<T> nonNullFormatter)
        {
            Int32 length = buffer.Length;

            if (offset < 0 || offset >= length)
            {
                throw new ArgumentOutOfRangeException("offset");
            }

            if (count < 0 || (offset + count) > length)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            if (count < 1)
            {
                throw new ArgumentException("Buffer not large enough to write value", "count");
            }

            Int32 result;

            if (!value.HasValue)
            {
                buffer[offset] = (Byte) NULL_VALUE;
                result = 1;
            }
            else
            {
                buffer[offset] = (Byte) NOT_NULL_VALUE;
                Int32 byteCount = nonNullFormatter.Write(value.Value, buffer, (offset + 1), (count - 1));
                result = 1 + byteCount;
            }

            return result;
        }

        /// <summary>
        /// Static form of the stream Write; it does not call EnsureCanWrite.
        /// </summary>
        protected static Int32 WriteTo(T? value, Stream stream, IBinaryTypeFormatter<T> nonNullFormatter)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            if (nonNullFormatter == null)
            {
                throw new ArgumentNullException("nonNullFormatter");
            }

            Int32 result;

            if (!value.HasValue)
            {
                stream.WriteByte(NULL_VALUE);
                result = 1;
            }
            else
            {
                stream.WriteByte(NOT_NULL_VALUE);
                Int32 bytesRead = nonNullFormatter.Write(value.Value, stream);
                result = 1 + bytesRead;
            }

            return result;
        }
    }
}
