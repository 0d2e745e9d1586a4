/*
 * Reads and writes float values as their four BitConverter bytes, which follow the machine's byte
 * order. Stream reads borrow one cached four-byte buffer, which is taken and returned with atomic
 * exchanges, so concurrent reads never share it. A read that finds the cache empty uses a fresh
 * array instead. Buffer-based reads and all writes work without the cache.
 */
using System;
using System.Text;
using System.IO;
using System.Threading;
using Vellalor.digiTICKET.Utilities.IO;

namespace Vellalor.digiTICKET.Utilities.Converters.BinaryTypeFormatters
{
    /// <summary>
    /// Provides a binary formatter for <see cref="System.Single"/> values.
    /// </summary>
    internal class SingleFormatter : BinaryTypeFormatterBase<float>
    {
        private const int SIZE = sizeof(Single);

        public SingleFormatter()
        {
            // Starts with one cached buffer. AllocateBuffer empties this field while a read holds
            // the buffer.
            _Buffer = new byte[SIZE]; // Preallocate and initialize cache
        }

        private byte[] _Buffer;

        private byte[] AllocateBuffer(out bool usingCache)
        {
            // Swapping in null hands the buffer to exactly one caller. Any caller running at the
            // same time sees null and allocates its own.
            var buffer = Interlocked.Exchange(ref _Buffer, null);
            // usingCache records whether the buffer came from the cache, so only that buffer is
            // put back.
            if (usingCache = buffer != null)
                return buffer;
            return new byte[SIZE];
        }

        public override float Read(Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");
            stream.EnsureCanRead();

            float value;
            bool usingCache;
            var buffer = AllocateBuffer(out usingCache);
            try
            {
                // Read calls repeat until all four bytes arrive. The end of the stream before that
                // throws.
                stream.ReadExactly(buffer, 0, SIZE);
                value = BitConverter.ToSingle(buffer, 0);
            }
            finally
            {
                // Runs even when the read throws, so the cached buffer is not lost on a short
                // stream.
                ReleaseBuffer(usingCache, buffer);
            }
            return value;
        }

        /// <summary>
        /// Decodes four bytes at offset and sets bytesRead to 4. count must be at least 4.
        /// </summary>
        public override float Read(byte[] buffer, int offset, int count, out int bytesRead)
        {
            int length = buffer.Length;
            if (offset < 0 || offset >= length)
                throw new ArgumentOutOfRangeException("offset");
            if (count < 0 || offset + count > length)
                throw new ArgumentOutOfRangeException("count");
            if (count < SIZE)
                throw new ArgumentException("Buffer not large enough to write value", "count");

            bytesRead = SIZE;
            return BitConverter.ToSingle(buffer, offset);
        }

        /// <summary>
        /// A freshly allocated buffer is dropped rather than stored, which leaves the cache as it
        /// was.
        /// </summary>
        private void ReleaseBuffer(bool usingCache, byte[] buffer)
        {
            if (usingCache)
                Interlocked.Exchange(ref _Buffer, buffer);
        }

        /// <summary>
        /// Returns a new four-byte array on each call.
        /// </summary>
        public override byte[] ToBytes(float value)
        {
            return BitConverter.GetBytes(value);
        }

        public override int Write(float value, byte[] buffer, int offset, int count)
        {
            int length = buffer.Length;
            if (offset < 0 || offset >= length)
                throw new ArgumentOutOfRangeException("offset");
            if (count < 0 || offset + count > length)
                throw new ArgumentOutOfRangeException("count");
            if (count < SIZE)
                throw new ArgumentException("Buffer not large enough to write value", "count");

            // Copies the four bytes into buffer at offset and reports 4 bytes written.
            Buffer.BlockCopy(BitConverter.GetBytes(value), 0, buffer, offset, SIZE);
            return SIZE;
        }

        public override int Write(float value, Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");
            stream.EnsureCanWrite();

            stream.Write(BitConverter.GetBytes(value), 0, SIZE);
            return SIZE;
        }
    }
}
