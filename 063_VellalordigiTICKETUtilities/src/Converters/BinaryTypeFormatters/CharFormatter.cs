/*
 * Serializes a single char as a two-byte code page prefix, produced by the supplied UInt16
 * formatter, followed by the char's bytes in the configured encoding. Reading works the other way.
 * It reads the code page, gets that encoding and feeds it bytes one at a time until the decoder
 * reports a whole char, so the decoding encoding comes from the data rather than from _Encoding. A
 * single cached byte buffer and a single char buffer are lent out through Interlocked.Exchange. A
 * call that finds the slot empty allocates its own buffer instead of sharing one in use.
 */
namespace Vellalor.digiTICKET.Utilities.Converters.BinaryTypeFormatters
{
    using System;
    using System.IO;
    using System.Threading;
    using System.Text;

    internal class CharFormatter : BinaryTypeFormatterBase<char>
    {
        #region Fields

        /// <summary>
        /// The prefix copies assume the code page formatter writes exactly this many bytes.
        /// </summary>
        private const int CODE_PAGE_SIZE = 2;
        /// <summary>
        /// Two prefix bytes plus at least one char byte.
        /// </summary>
        private const int CHAR_CODE_MINIMUM_SIZE = 3;

        private byte[] _Buffer;
        private int _BufferSize;
        private char[] _Chars;

        private byte[] _CodePageBytes;
        private readonly IBinaryTypeFormatter<UInt16> _CodePageFormatter;
        private readonly Encoding _Encoding;

        #endregion

        #region Constructors (1)

        public CharFormatter(Encoding encoding, IBinaryTypeFormatter<UInt16> codePageFormatter)
        {
            if (encoding == null)
                throw new ArgumentNullException("encoding");
            if (codePageFormatter == null)
                throw new ArgumentNullException("codePageFormatter");

            this._Encoding = encoding;
            this._CodePageFormatter = codePageFormatter;
            // The prefix depends only on the encoding, so it is formatted once here and copied on
            // every write.
            this._CodePageBytes = codePageFormatter.ToBytes((UInt16)encoding.CodePage);
            // The largest byte count one char can need in this encoding, so the cached buffer fits
            // any single encoded char.
            this._BufferSize = encoding.GetMaxByteCount(1);
            this._Buffer = new byte[this._BufferSize];
            this._Chars = new char[1];
        }

        #endregion

        #region Methods (8)

        // Private Methods (4) 

        private byte[] AllocateBuffer(out Boolean usingCache)
        {
            // Taking the buffer leaves null in the slot, so a concurrent caller allocates a fresh
            // one rather than writing into the same array.
            var buffer = Interlocked.Exchange(ref this._Buffer, null);
            usingCache = buffer != null;
            if (!usingCache)
                buffer = new byte[this._BufferSize];
            return buffer;
        }

        private char[] AllocateCharBuffer(out Boolean usingCache)
        {
            var buffer = Interlocked.Exchange(ref this._Chars, null);
            usingCache = buffer != null;
            if (!usingCache)
                buffer = new char[1];
            return buffer;
        }

        private void ReleaseBuffer(Boolean usingCache, byte[] buffer)
        {
            // Only a buffer taken from the slot goes back; a freshly allocated one is left for
            // collection.
            if (usingCache)
                Interlocked.Exchange(ref this._Buffer, buffer);
        }

        private void ReleaseCharBuffer(Boolean usingCache, char[] buffer)
        {
            if (usingCache)
                Interlocked.Exchange(ref this._Chars, buffer);
        }
        // Public Methods (4) 

        public override Char Read(Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");
            stream.EnsureCanRead();

            Boolean usingCache;
            var buffer = this.AllocateBuffer(out usingCache);

            Boolean usingCharCache;
            var chars = this.AllocateCharBuffer(out usingCharCache);

            Char result;

            try
            {
                var codePage = this._CodePageFormatter.Read(stream);
                // Encoding.GetEncoding throws if the code page read from the stream is not known
                // to the platform.
                var encoding = Encoding.GetEncoding(codePage);
                var decoder = encoding.GetDecoder();

                Int32 i = 0;
                // For UTF-8 'é' the decoder reports no char after the first byte and one char
                // after the second, so the loop stops with i = 2.
                do
                {
                    // Running out of stream before a char is complete throws.
                    if (stream.Read(buffer, i++, 1) != 1)
                        throw new InvalidOperationException("Stream length invalid");
                }
                while (decoder.GetCharCount(buffer, 0, i) == 0);

                // Decodes exactly the i bytes gathered, so the char lands in chars[0].
                encoding.GetChars(buffer, 0, i, chars, 0);

                result = chars[0];
            }
            finally
            {
                // Returned in finally so the cached buffers are restored even when decoding
                // throws.
                this.ReleaseCharBuffer(usingCharCache, chars);
                this.ReleaseBuffer(usingCache, buffer);
            }

            return result;
        }

        public override Char Read(byte[] buffer, Int32 offset, Int32 count, out Int32 bytesRead)
        {
            if (buffer == null)
                throw new ArgumentNullException("buffer");
            Int32 length = buffer.Length;
            if (offset < 0 || offset >= length)
                throw new ArgumentOutOfRangeException("offset");
            if (count < 0 || offset + count > length)
                throw new ArgumentOutOfRangeException("count");
            // Buffers shorter than a prefix plus one char byte are turned away before any decoding
            // starts.
            if (count < CHAR_CODE_MINIMUM_SIZE)
                throw new ArgumentException("Buffer not large enough to read value", "count");

            Int32 codePageBytesRed;
            var codePage = this._CodePageFormatter.Read(buffer, offset, count, out codePageBytesRed);
            var encoding = Encoding.GetEncoding(codePage);
            var decoder = encoding.GetDecoder();

            Int32 i = 0;
            do
            {
                // Stops before reaching past count: with count 3 the first byte is allowed, and if
                // that byte decodes to nothing the next pass throws because 3 < 2 + 1 + 1.
                if (count < CODE_PAGE_SIZE + i + 1)
                    throw new ArgumentException("Buffer not large enough to read value", "count");
                i++;
            }
            while (decoder.GetCharCount(buffer, offset + codePageBytesRed, i) == 0);

            Char result;
            Boolean usingCharCache;
            var chars = this.AllocateCharBuffer(out usingCharCache);
            try
            {
                encoding.GetChars(buffer, offset + codePageBytesRed, i, chars, 0);
                result = chars[0];
            }
            finally
            {
                this.ReleaseCharBuffer(usingCharCache, chars);
            }

            // Reports prefix bytes plus char bytes, so the caller can advance its offset past this
            // value.
            bytesRead = codePageBytesRed + i;
            return result;
        }

        public override Byte[] ToBytes(Char value)
        {
            Boolean usingCharCache;
            var chars = this.AllocateCharBuffer(out usingCharCache);

            Boolean usingByteCache;
            var buffer = this.AllocateBuffer(out usingByteCache);

            Byte[] result;

            try
            {
                chars[0] = value;
                var count = this._Encoding.GetBytes(chars, 0, 1, buffer, 0);

                // For 'A' in UTF-8 count is 1, so the result is 3 bytes long.
                result = new Byte[CODE_PAGE_SIZE + count];
                Buffer.BlockCopy(this._CodePageBytes, 0, result, 0, CODE_PAGE_SIZE);
                Buffer.BlockCopy(buffer, 0, result, CODE_PAGE_SIZE, count);
            }
            finally
            {
                this.ReleaseCharBuffer(usingCharCache, chars);
                this.ReleaseBuffer(usingByteCache, buffer);
            }

            return result;
        }

        public override Int32 Write(Char value, byte[] buffer, Int32 offset, Int32 count)
        {
            if (buffer == null)
                throw new ArgumentNullException("buffer");
            Int32 length = buffer.Length;
            if (offset < 0 || offset >= length)
                throw new ArgumentOutOfRangeException("offset");
            if (count < 0 || offset + count > length)
                throw new ArgumentOutOfRangeException("count");
            if (count < CHAR_CODE_MINIMUM_SIZE)
                throw new ArgumentException("Buffer not large enough to write value", "count");

            Int32 bytesWritten;
            Boolean usCharCache;
            var chars = this.AllocateCharBuffer(out usCharCache);

            try
            {
                chars[0] = value;
                // The prefix is copied before the size check below, so a throw there leaves these
                // bytes already in the buffer.
                Buffer.BlockCopy(this._CodePageBytes, 0, buffer, offset, CODE_PAGE_SIZE);

                var byteCount = this._Encoding.GetByteCount(chars, 0, 1);
                // Checks the exact encoded size, which the earlier minimum-size test cannot know.
                if (count < CODE_PAGE_SIZE + byteCount)
                    throw new ArgumentException("Buffer not large enough to write value", "count");
                bytesWritten = this._Encoding.GetBytes(chars, 0, 1, buffer, offset + CODE_PAGE_SIZE);
            }
            finally
            {
                this.ReleaseCharBuffer(usCharCache, chars);
            }

            return CODE_PAGE_SIZE + bytesWritten;
        }

        public override Int32 Write(Char value, Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");
            stream.EnsureCanWrite();

            Boolean usingCharCache;
            var chars = this.AllocateCharBuffer(out usingCharCache);

            Boolean usingByteCache;
            var buffer = this.AllocateBuffer(out usingByteCache);

            Int32 count;

            try
            {
                chars[0] = value;
                // Prefix then char bytes, matching the layout Read(Stream) expects.
                stream.Write(this._CodePageBytes, 0, CODE_PAGE_SIZE);
                count = this._Encoding.GetBytes(chars, 0, 1, buffer, 0);
                stream.Write(buffer, 0, count);
            }
            finally
            {
                this.ReleaseCharBuffer(usingCharCache, chars);
                this.ReleaseBuffer(usingByteCache, buffer);
            }

            // Returns the total written, e.g. 3 for 'A' in UTF-8.
            return CODE_PAGE_SIZE + count;
        }

        #endregion
    }
}
