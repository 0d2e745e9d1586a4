/*
 * Serializes a decimal as 16 bytes: the four 32-bit parts from decimal.GetBits (low, mid, high,
 * flags) are written in order through an injected Int32 formatter. Reading rebuilds the decimal
 * from those parts, with the sign and scale taken from the flags. The stream overloads borrow one
 * cached 16-byte scratch array, taken and returned atomically with Interlocked.Exchange so
 * concurrent callers never share it. They delegate to the array overloads for the byte layout.
 */
using System;
using System.IO;
using System.Threading;
using Vellalor.digiTICKET.Utilities.Converters.BinaryTypeFormatters;

namespace Vellalor.digiTICKET.Utilities.Converters.BinaryTypeFormatters
{
    internal class DecimalFormatter : BinaryTypeFormatterBase<decimal>
    {
        #region Constants

        // Signs are stored in the uppermost byte of the last Int32
        private const byte DECIMAL_SIGN_BYTE = (1 << 7);

        // We use 16 bytes to store the value
        private const int SIZE = 16;

        #endregion

        #region Fields

        /// <summary>
        /// Single shared scratch array; it is null while a call has it checked out.
        /// </summary>
        private byte[] _Buffer;

        // This is used internally to read/write the low, mid, high, and flags integers
        private readonly IBinaryTypeFormatter<int> _IntegerFormatter;

        #endregion

        #region Constructors: Initialization

        public DecimalFormatter(IBinaryTypeFormatter<int> integerFormatter)
        {
            if (integerFormatter == null)
            {
                throw new ArgumentNullException("integerFormatter");
            }

            _IntegerFormatter = integerFormatter;
            _Buffer = new byte[SIZE];
        }

        /// <summary>
        /// Defaults to Int32Formatter for the four parts, so each part's byte order is whatever
        /// that formatter uses.
        /// </summary>
        public DecimalFormatter() : this(new Int32Formatter())
        {}

        #endregion

        #region Methods: Public

        private byte[] AllocateBuffer(out bool usingCache)
        {
            // Taking the array and leaving null in one atomic step means a concurrent second call
            // sees null and allocates its own array instead of sharing.
            byte[] buffer = Interlocked.Exchange(ref _Buffer, null);

            if (!(usingCache = (buffer != null)))
                buffer = new byte[SIZE];

            return buffer;
        }

        private void ReleaseBuffer(bool usingCache, byte[] buffer)
        {
            // Only a borrowed array is put back; a freshly allocated one is dropped.
            if (usingCache)
                Interlocked.Exchange(ref _Buffer, buffer);
        }

        public override decimal Read(Stream stream)
        {
            byte[] buffer;
            decimal result;
            bool usingCache;

            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            stream.EnsureCanRead();

            buffer = AllocateBuffer(out usingCache);

            try
            {
                // Read in the decimal
                stream.ReadExactly(buffer, 0, SIZE);

                int temp;
                // The array overload does the decoding; temp receives the bytes consumed and is
                // not needed here.
                result = Read(buffer, 0, SIZE, out temp);

            }
            finally
            {
                // Runs even if reading throws, so the cached array is not lost.
                ReleaseBuffer(usingCache, buffer);
            }

            return result;
        }

        public override decimal Read(byte[] buffer, int offset, int count, out int bytesRead)
        {
            // Validate the parameters.
            int len = buffer.Length;

            // offset must index an existing element, so an empty buffer always fails here.
            if (offset < 0 || offset >= len)
            {
                throw new ArgumentOutOfRangeException("offset");
            }

            if (count < 0 || offset + count > len)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            // Even with valid bounds, fewer than 16 available bytes are rejected before any part
            // is read.
            if (count < SIZE)
            {
                throw new ArgumentException("Buffer not large enough to write value", "count");
            }

            // read out the low, mid, high, flags
            int partRead;
            int part1 = _IntegerFormatter.Read(buffer, offset, count, out bytesRead);
            // Each later part starts where the earlier ones ended, using the byte counts the
            // integer formatter reports, and bytesRead accumulates the total.
            int part2 = _IntegerFormatter.Read(buffer, offset + bytesRead, count - bytesRead, out partRead);

            bytesRead = bytesRead + partRead;

            int part3 = _IntegerFormatter.Read(buffer, offset + bytesRead, count - bytesRead, out partRead);

            bytesRead = bytesRead + partRead;

            int flags = _IntegerFormatter.Read(buffer, offset + bytesRead, count - bytesRead, out partRead);

            bytesRead = bytesRead + partRead;

            // Pull out the sign and scale
            var scale = (byte)((flags >> 16) & 0xFF);

            // From decimal.GetBits, bits 16-23 of flags hold the scale and bit 31 the sign. E.g.
            // -1.5m has flags 0x80010000, giving scale 1 and top byte 0x80, so isNegative is true;
            // with parts 15, 0, 0 this rebuilds -1.5.
            bool isNegative = ((byte)(flags >> 24) == DECIMAL_SIGN_BYTE);

            // Create the decimal
            return new decimal(part1, part2, part3, isNegative, scale);
        }

        public override byte[] ToBytes(decimal value)
        {
            var result = new byte[SIZE];

            // Allocates a new array per call, so it never touches the shared cache.
            Write(value, result, 0, SIZE);

            return result;
        }

        public override int Write(decimal value, byte[] buffer, int offset, int count)
        {
            // Validate the parameters.
            int len = buffer.Length;

            if (offset < 0 || offset >= len)
            {
                throw new ArgumentOutOfRangeException("offset");
            }

            if (count < 0 || offset + count > len)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            if (count < SIZE)
            {
                throw new ArgumentException("Buffer not large enough to write value", "count");
            }

            // Get the decimal's bytes into an array
            int[] bits = decimal.GetBits(value);

            // Write the 4 integers 
            _IntegerFormatter.Write(bits[0], buffer, offset, count);
            // Parts go at fixed offsets 4, 8 and 12, so this layout relies on the integer
            // formatter writing 4 bytes per part.
            _IntegerFormatter.Write(bits[1], buffer, offset + 4, count - 4);
            _IntegerFormatter.Write(bits[2], buffer, offset + 8, count - 8);
            _IntegerFormatter.Write(bits[3], buffer, offset + 12, count - 12);

            return SIZE;
        }

        public override int Write(decimal value, Stream stream)
        {
            byte[] buffer;
            bool usingCache;

            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            stream.EnsureCanWrite();

            buffer = AllocateBuffer(out usingCache);

            try
            {
                // Cached and new arrays are both SIZE long, so this count passes the size check.
                Write(value, buffer, 0, buffer.Length);
                stream.Write(buffer, 0, SIZE);
            }
            finally
            {
                ReleaseBuffer(usingCache, buffer);
            }

            return SIZE;
        }

        #endregion
    }
}
