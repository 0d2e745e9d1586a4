/*
 * Binary formatter that packs a DateTime into one 64-bit value, ticks in the low 62 bits and
 * DateTimeKind in the top two, and leaves the byte layout of that value to an injected ulong
 * formatter, a UInt64Formatter by default. Each Read and Write overload checks its stream or
 * buffer arguments and then converts through GetDateData or GetDateTime.
 */
using System;
using System.IO;

namespace Vellalor.digiTICKET.Utilities.Converters.BinaryTypeFormatters
{
    internal class DateTimeFormatter
        : BinaryTypeFormatterBase<DateTime>
    {
        /// <summary>
        /// The top two bits, which hold the kind; TICKS_MASK covers the 62 bits below them.
        /// </summary>
        private const ulong FLAGS_MASK = 13835058055282163712UL;
        private const int KIND_SHIFT = 62;
        private const ulong KIND_UNSPECIFIED = 0UL;
        private const ulong KIND_UTC = 4611686018427387904UL;
        private const int SIZE = sizeof (ulong);
        private const ulong TICKS_MASK = 4611686018427387903UL;
        private readonly IBinaryTypeFormatter<ulong> _DateDataFormatter;

        public DateTimeFormatter()
            : this(new UInt64Formatter())
        { }

        public DateTimeFormatter(IBinaryTypeFormatter<ulong> dateDataFormatter)
        {
            _DateDataFormatter = dateDataFormatter;
        }

        public override DateTime Read(Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");
            stream.EnsureCanRead();

            ulong dateData = _DateDataFormatter.Read(stream);

            return GetDateTime(dateData);
        }

        public override DateTime Read(byte[] buffer, int offset, int count, out int bytesRead)
        {
            if (buffer == null)
                throw new ArgumentNullException("buffer");
            int bufferLength = buffer.Length;
            // An empty buffer always fails here, as no offset is below a length of 0; count must
            // then fit between offset and the buffer end.
            if (offset < 0 || offset >= bufferLength)
                throw new ArgumentOutOfRangeException("offset");
            if (count < 0 || offset + count > bufferLength)
                throw new ArgumentOutOfRangeException("count");
            // A range shorter than one ulong (8 bytes) is rejected before the inner formatter is
            // called.
            if (count < SIZE)
                throw new ArgumentException("Buffer not large enough to read value", "count");

            ulong dateData = _DateDataFormatter.Read(buffer, offset, count, out bytesRead);

            return GetDateTime(dateData);
        }

        public override byte[] ToBytes(DateTime value)
        {
            // Exactly one ulong long; the byte count returned by the inner formatter is not
            // checked.
            var result = new byte[SIZE];
            ulong dateData = GetDateData(value);
            _DateDataFormatter.Write(dateData, result, 0, result.Length);
            return result;
        }

        public override int Write(DateTime value, byte[] buffer, int offset, int count)
        {
            if (buffer == null)
                throw new ArgumentNullException("buffer");
            int bufferLength = buffer.Length;
            if (offset < 0 || offset >= bufferLength)
                throw new ArgumentOutOfRangeException("offset");
            if (count < 0 || offset + count > bufferLength)
                throw new ArgumentOutOfRangeException("count");
            if (count < SIZE)
                throw new ArgumentException("Buffer not large enough to write value", "count");

            ulong dateData = GetDateData(value);

            return _DateDataFormatter.Write(dateData, buffer, offset, count);
        }

        public override int Write(DateTime value, Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");
            stream.EnsureCanWrite();

            ulong dateData = GetDateData(value);

            return _DateDataFormatter.Write(dateData, stream);
        }

        public static ulong GetDateData(DateTime value)
        {
            // Ticks stay below 2^62 for every valid DateTime, so the shifted kind does not overlap
            // them; Utc (1) << 62 equals KIND_UTC and Local (2) << 62 sets only the top bit.
            return unchecked((ulong)value.Ticks | unchecked((ulong)(int)value.Kind << KIND_SHIFT));
        }

        private static DateTime GetDateTime(ulong dateData)
        {
            var ticks = unchecked((long)(dateData & TICKS_MASK));
            DateTimeKind kind;
            // Only the kind bits are compared: 0 maps to Unspecified, KIND_UTC to Utc, and every
            // other pattern, including Local's top bit, to Local.
            switch (dateData & FLAGS_MASK)
            {
                case KIND_UNSPECIFIED:
                    kind = DateTimeKind.Unspecified;
                    break;
                case KIND_UTC:
                    kind = DateTimeKind.Utc;
                    break;
                default:
                    kind = DateTimeKind.Local;
                    break;
            }
            return new DateTime(ticks, kind);
        }
    }
}
