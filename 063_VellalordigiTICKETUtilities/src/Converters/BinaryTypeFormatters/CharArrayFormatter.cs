/*
 * Converts char arrays to and from a byte layout made of three parts: a length prefix that holds
 * the encoded byte count, then a two-byte code page, then the text bytes. Writing always uses the
 * encoding given to the constructor. Reading instead rebuilds the encoding from the code page
 * stored in the data, so text reads back under the encoding it was written with, even when this
 * formatter's own encoding differs. The code page bytes are computed once and reused by every
 * write.
 */
using System;
using System.Text;
using System.IO;
using Vellalor.digiTICKET.Utilities.IO;

namespace Vellalor.digiTICKET.Utilities.Converters.BinaryTypeFormatters
{
    /// <summary>
    /// Provides a binary formatter for <see cref="System.Char"/> arrays.
    /// </summary>
    internal class CharArrayFormatter : ArrayFormatterBase<char>
    {
        /// <summary>
        /// Width of the code-page field that sits between the length prefix and the text bytes.
        /// </summary>
        private const int CODE_PAGE_SIZE = sizeof(UInt16);

        public CharArrayFormatter(Encoding encoding, IBinaryTypeFormatter<UInt16> codePageFormatter, IBinaryTypeFormatter<Int32> lengthFormatter)
            : base(lengthFormatter)
        {
            _Encoding = encoding;
            _CodePageFormatter = codePageFormatter;
            // The code page is cast to 16 bits to fit that field and serialized once here, so each
            // write only copies these bytes.
            _CodePageBytes = codePageFormatter.ToBytes((ushort)encoding.CodePage);
        }

        // Cached array stuff
        private byte[] _CodePageBytes;
        private readonly IBinaryTypeFormatter<UInt16> _CodePageFormatter;
        private readonly Encoding _Encoding;

        /// <summary>
        /// arrayByteSize is the number of encoded text bytes. The code page is read first because
        /// it comes before the text.
        /// </summary>
        protected override char[] Read(Stream stream, int arrayByteSize)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");
            stream.EnsureCanRead();
            if (arrayByteSize < 0)
                throw new ArgumentOutOfRangeException("arrayByteSize");

            var codePage = _CodePageFormatter.Read(stream);
            var encoding = Encoding.GetEncoding((int)codePage);
            return stream.ReadChars(arrayByteSize, encoding);
        }

        /// <summary>
        /// Returns the decoded chars. bytesRead is set to the code-page bytes plus arrayByteSize,
        /// so callers can move past the value.
        /// </summary>
        protected override char[] Read(byte[] buffer, int offset, int count, int arrayByteSize, out int bytesRead)
        {
            if (buffer == null)
                throw new ArgumentNullException("buffer");
            int bufferLength = buffer.Length;
            if (offset < 0 || offset >= bufferLength)
                throw new ArgumentOutOfRangeException("offset");
            if (count < 0 || offset + count > bufferLength)
                throw new ArgumentOutOfRangeException("arrayByteSize");
            // Requires room for both the two-byte code page and the whole text. For example, 10
            // text bytes need a count of at least 12.
            if (count < arrayByteSize + CODE_PAGE_SIZE)
                throw new ArgumentException("Buffer not large enough to read value", "arrayByteSize");

            int encodingBytesRead;
            var codePage = (int)_CodePageFormatter.Read(buffer, offset, count, out encodingBytesRead);
            var encoding = Encoding.GetEncoding(codePage);
            bytesRead = encodingBytesRead + arrayByteSize;

            return encoding.GetChars(buffer, offset + encodingBytesRead, arrayByteSize);
        }

        /// <summary>
        /// Builds the whole record in one array and assumes the length prefix takes four bytes. For
        /// two chars that encode to two bytes the array is 8 bytes long: the length at 0-3, the
        /// code page at 4-5 and the text at 6-7.
        /// </summary>
        protected override byte[] ToNonNullOrEmptyBytes(char[] value)
        {
            if (value == null)
                throw new ArgumentNullException("value");
            // Counting first lets the array be sized exactly before any bytes are encoded.
            var byteCount = _Encoding.GetByteCount(value, 0, value.Length);
            
            // 6 = Int32 Size (4) + Code page size (2)
            var bytes = new byte[6 + byteCount];

            LengthFormatter.Write(byteCount, bytes, 0, bytes.Length);
            Buffer.BlockCopy(_CodePageBytes, 0, bytes, 4, CODE_PAGE_SIZE);
            _Encoding.GetBytes(value, 0, value.Length, bytes, 6);

            return bytes;
        }

        /// <summary>
        /// Encodes value from offset for count chars, then writes the prefix, the code page and the
        /// text to the stream in that order. Returns the total number of bytes written.
        /// </summary>
        public override int Write(char[] value, int offset, int count, Stream stream)
        {
            if (value == null)
                throw new ArgumentNullException("value");
            int length = value.Length;
            if (offset < 0 || offset >= length)
                throw new ArgumentOutOfRangeException("offset");
            if (count < 0 || offset + count > length)
                throw new ArgumentOutOfRangeException("count");
            if (stream == null)
                throw new ArgumentNullException("stream");
            stream.EnsureCanWrite();

            // Encoding before writing lets the length prefix carry the exact byte count.
            var bytes = _Encoding.GetBytes(value, offset, count);
            int lengthBytesWritten = LengthFormatter.Write(bytes.Length, stream);
            stream.Write(_CodePageBytes, 0, CODE_PAGE_SIZE);
            stream.Write(bytes, 0, bytes.Length);

            return lengthBytesWritten + CODE_PAGE_SIZE + bytes.Length;
        }

        /// <summary>
        /// Writes the same layout into buffer at offset and returns 6 plus the encoded byte count.
        /// </summary>
        public override int Write(char[] value, int valueOffset, int valueCount, byte[] buffer, int offset, int count)
        {
            if (value == null)
                throw new ArgumentNullException("value");
            int valueLength = value.Length;
            if (valueOffset < 0 || valueOffset >= valueLength)
                throw new ArgumentOutOfRangeException("valueOffset");
            if (valueCount < 0 || valueOffset + valueCount > valueLength)
                throw new ArgumentOutOfRangeException("valueCount");
            if (buffer == null)
                throw new ArgumentNullException("buffer");
            int length = buffer.Length;
            if (offset < 0 || offset >= length)
                throw new ArgumentOutOfRangeException("offset");
            if (count < 0 || offset + count > length)
                throw new ArgumentOutOfRangeException("count");
 
            var byteCount = _Encoding.GetByteCount(value, valueOffset, valueCount);
            // Checks that the whole record fits before anything is written, so a buffer that is
            // too short is left untouched.
            if (count < 6 + byteCount)
                throw new ArgumentException("Buffer not large enough to write value", "count");
            
            // The code page and text are placed after however many bytes the length formatter
            // reports writing.
            int getLengthBytesWritten = LengthFormatter.Write(byteCount, buffer, offset, count);
            Buffer.BlockCopy(_CodePageBytes, 0, buffer, offset + getLengthBytesWritten, CODE_PAGE_SIZE);
            _Encoding.GetBytes(value, valueOffset, valueCount, buffer, offset + getLengthBytesWritten + CODE_PAGE_SIZE);

            return 6 + byteCount;
        }
    }
}
