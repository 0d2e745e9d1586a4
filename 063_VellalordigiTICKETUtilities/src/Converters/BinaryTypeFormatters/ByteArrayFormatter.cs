/*
 * Serializes byte arrays as a length prefix followed by the raw bytes, with the prefix handled by
 * an Int32 formatter given to the base class (Int32Formatter unless another is passed). The
 * protected Read overrides take the array size as an argument and copy exactly that many bytes,
 * reading no prefix. The public Read overloads decode the prefix themselves and copy the data into
 * a caller's buffer. The Write overloads emit the prefix and then the data to a stream or buffer
 * and return the total byte count.
 */
using System;
using System.IO;

namespace Vellalor.digiTICKET.Utilities.Converters.BinaryTypeFormatters
{
    internal class ByteArrayFormatter : ArrayFormatterBase<byte>
    {
        private static ByteArrayFormatter _Default = new ByteArrayFormatter();


        public static ByteArrayFormatter Default
        {
            get
            {
                return _Default;
            }
        }


        public ByteArrayFormatter()
            : base(new Int32Formatter ())
        {
        }


        public ByteArrayFormatter(IBinaryTypeFormatter<Int32> lengthFormatter)
            : base(lengthFormatter)
        {
        }


        /// <summary>
        /// No prefix is read here: arrayByteSize alone decides how many bytes are taken, and zero
        /// yields an empty array.
        /// </summary>
        protected override byte[] Read(Stream stream, Int32 arrayByteSize)
        {
            #region Parameter Check
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            if (arrayByteSize < 0)
            {
                throw new ArgumentOutOfRangeException("arrayByteSize");
            }
            #endregion

            stream.EnsureCanRead();

            byte[] result = new byte[arrayByteSize];
            // Reads are repeated until the whole array is filled; the stream ending early throws.
            stream.ReadExactly(result, 0, arrayByteSize);

            return result;
        }


        protected override byte[] Read(byte[] buffer, Int32 offset, Int32 count, Int32 arrayByteSize, out Int32 bytesRead)
        {
            #region Parameter Check
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }

            Int32 bufferLength = buffer.Length;

            // offset must point inside the buffer even when arrayByteSize is zero, so a read that
            // starts exactly at the buffer's end is rejected.
            if (offset < 0 || offset >= bufferLength)
            {
                throw new ArgumentOutOfRangeException("offset");
            }

            // Example: with a 10-byte buffer and offset 6, an arrayByteSize of 4 passes and 5
            // throws.
            if (arrayByteSize < 0 || (offset + arrayByteSize) > bufferLength)
            {
                throw new ArgumentOutOfRangeException("arrayByteSize");
            }

            // Besides fitting in the buffer, the array must also fit within the caller's count.
            if (count < arrayByteSize)
            {
                throw new ArgumentException("Buffer not large enough to read value", "arrayByteSize");
            }
            #endregion

            byte[] result = new byte[arrayByteSize];
            Buffer.BlockCopy(buffer, offset, result, 0, arrayByteSize);

            // No prefix is consumed, so the bytes read equal the array size.
            bytesRead = arrayByteSize;

            return result;
        }


        /// <summary>
        /// Decodes a prefixed array from inBuffer into outBuffer without allocating, and returns
        /// the data length without the prefix.
        /// </summary>
        public Int32 Read(byte[] inBuffer, Int32 inOffset, Int32 inCount, byte[] outBuffer, Int32 outOffset, Int32 outCount)
        {
            #region Parameter Check
            if (inBuffer == null)
            {
                throw new ArgumentNullException("inBuffer");
            }

            Int32 inBufferLength = inBuffer.Length;

            if (inOffset < 0 || inOffset >= inBufferLength)
            {
                throw new ArgumentOutOfRangeException("inOffset");
            }

            if (inCount < 0 || (inOffset + inCount) > inBufferLength)
            {
                throw new ArgumentOutOfRangeException("inCount");
            }

            if (outBuffer == null)
            {
                throw new ArgumentNullException ("outBuffer");
            }

            Int32 outBufferLength = outBuffer.Length;

            if (outOffset < 0 || outOffset >= outBufferLength)
            {
                throw new ArgumentOutOfRangeException("outOffset");
            }

            if (outCount < 0 || (outOffset + outCount) > outBufferLength)
            {
                throw new ArgumentOutOfRangeException("outCount");
            }
            #endregion

            Int32 bytesRead;

            // bytesRead receives the prefix size, which is where the data starts relative to
            // inOffset; for example, a 4-byte prefix holding 3 at inOffset 0 copies inBuffer[4..6]
            // to outBuffer.
            Int32 readCount = LengthFormatter.Read(inBuffer, inOffset, inCount, out bytesRead);

            // outCount must hold the data that follows the prefix.
            if (outCount < readCount)
            {
                throw new ArgumentOutOfRangeException("outCount");
            }

            Buffer.BlockCopy(inBuffer, inOffset + bytesRead, outBuffer, outOffset, readCount);

            return readCount;
        }


        /// <summary>
        /// Stream counterpart of the method above: reads the prefix from the stream, then exactly
        /// that many data bytes into buffer at offset, and returns the data length.
        /// </summary>
        public Int32 Read(Stream stream, byte[] buffer, Int32 offset, Int32 count)
        {
            #region Parameter Check
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }

            stream.EnsureCanRead();

            Int32 bufferLength = buffer.Length;

            if (offset < 0 || offset >= bufferLength)
            {
                throw new ArgumentOutOfRangeException("offset");
            }

            if (count < 0 || (offset + count) > bufferLength)
            {
                throw new ArgumentOutOfRangeException("count");
            }
            #endregion

            Int32 readCount = LengthFormatter.Read(stream);

            // If the decoded length exceeds count, this throws before any data bytes are read,
            // leaving the stream just past the prefix.
            if (count < readCount)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            stream.ReadExactly(buffer, offset, readCount);

            return readCount;
        }


        /// <summary>
        /// The data is placed at index 4, so this layout relies on the length formatter writing
        /// four bytes; a 3-byte array gives a 7-byte result.
        /// </summary>
        protected override byte[] ToNonNullOrEmptyBytes(byte[] value)
        {
            #region Parameter Check
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            #endregion

            Int32 valueLength = value.Length;
            byte[] buffer = new byte[valueLength + 4];

            LengthFormatter.Write(valueLength, buffer, 0, buffer.Length);

            Buffer.BlockCopy(value, 0, buffer, 4, valueLength);

            return buffer;
        }


        /// <summary>
        /// Writes the length prefix for count, then count bytes from offset; the result is the
        /// prefix size plus the data size.
        /// </summary>
        public override Int32 Write(byte[] buffer, Int32 offset, Int32 count, Stream stream)
        {
            #region Parameter Check
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }

            Int32 bufferLength = buffer.Length;

            if (offset < 0 || offset >= bufferLength)
            {
                throw new ArgumentOutOfRangeException("offset");
            }

            if (count < 0 || (offset + count) > bufferLength)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }
            #endregion

            stream.EnsureCanWrite();

            Int32 writtenCount = LengthFormatter.Write(count, stream);

            stream.Write(buffer, offset, count);

            return writtenCount + count;
        }


        public override Int32 Write(byte[] value, Int32 valueOffset, Int32 valueCount, byte[] buffer, Int32 offset, Int32 count)
        {
            #region Parameter Check
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }

            Int32 bufferLength = buffer.Length;

            if (offset < 0 || offset >= bufferLength)
            {
                throw new ArgumentOutOfRangeException("offset");
            }

            if (count < 0 || (offset + count) > bufferLength)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            // The space check reserves four prefix bytes: writing 5 value bytes needs a count of
            // at least 9.
            if (count < (4 + valueCount))
            {
                throw new ArgumentException("Buffer not large enough to write value", "count");
            }
            #endregion

            Int32 result = LengthFormatter.Write(valueCount, buffer, offset, count);

            // The data follows the prefix, at offset plus the prefix size the formatter reported.
            Buffer.BlockCopy(value, valueOffset, buffer, offset + result, valueCount);

            return result + valueCount;
        }
    }
}
