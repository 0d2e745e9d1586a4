/*
 * Adds Stream extension methods that read and write 16- and 32-bit integers through BitConverter,
 * and characters through a given Encoding. The integer helpers use a fixed-size byte buffer and
 * the machine's byte order, so values round-trip only between readers and writers of the same
 * order. The character reader decodes one byte at a time, so it stops exactly after the requested
 * number of characters without consuming bytes beyond them.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native
{
    using System;
    using System.IO;
    using System.Text;

    internal static class StreamExtends
    {
        public static ushort ReadUInt16(this Stream source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            byte[] buffer = new byte[2];
            // The byte count returned by Read is not checked; if fewer than 2 bytes arrive, the
            // remaining buffer bytes stay zero and still feed the conversion.
            source.Read(buffer, 0, 2);
            return BitConverter.ToUInt16(buffer, 0);
        }

        public static uint ReadUInt32(this Stream source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            byte[] buffer = new byte[4];
            source.Read(buffer, 0, 4);
            return BitConverter.ToUInt32(buffer, 0);
        }

        public static int ReadInt32(this Stream source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            byte[] buffer = new byte[4];
            source.Read(buffer, 0, 4);
            return BitConverter.ToInt32(buffer, 0);
        }

        public static string ReadString(this Stream source, int length, Encoding encoding)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            if (encoding == null)
            {
                throw new ArgumentNullException("encoding");
            }
            if (length < 0)
            {
                throw new ArgumentOutOfRangeException("length");
            }
            char[] buffer = new char[length];
            // The string is cut to the number of characters actually decoded, so a stream that
            // ends early gives a shorter string.
            return new string(buffer, 0, source.Read(buffer, 0, buffer.Length, encoding));
        }

        public static int Read(this Stream source, char[] buffer, int startIndex, int count, Encoding encoding)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }
            if ((buffer.Length == 0) && (count > 0))
            {
                throw new ArgumentOutOfRangeException("buffer", "Array is empty");
            }
            // startIndex must point at an existing element of buffer, and startIndex plus count
            // must not run past its end.
            if ((startIndex < 0) || (startIndex >= buffer.Length))
            {
                throw new ArgumentOutOfRangeException("startIndex");
            }
            if ((count < 0) || ((startIndex + count) > buffer.Length))
            {
                throw new ArgumentOutOfRangeException("count");
            }
            if (encoding == null)
            {
                throw new ArgumentNullException("encoding");
            }
            // One decoder is kept for the whole loop so a multi-byte character is assembled across
            // calls; e.g. a two-byte UTF-8 character returns 0 chars for its first byte and 1 for
            // the second.
            Decoder decoder = encoding.GetDecoder();
            byte[] bytes = new byte[1];
            int read = 0;
            // Stops when count characters have been decoded or when the stream returns no more
            // bytes, whichever comes first.
            while ((read < count) && (source.Read(bytes, 0, 1) == 1))
            {
                read += decoder.GetChars(bytes, 0, 1, buffer, startIndex + read, false);
            }
            return read;
        }

        public static void Write(this Stream source, ushort value)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            // GetBytes of a 16-bit value yields exactly 2 bytes in machine order, matching
            // ReadUInt16.
            source.Write(BitConverter.GetBytes(value), 0, 2);
        }

        public static void Write(this Stream source, short value)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            source.Write(BitConverter.GetBytes(value), 0, 2);
        }

        public static void Write(this Stream source, uint value)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            source.Write(BitConverter.GetBytes(value), 0, 4);
        }

        public static void Write(this Stream source, int value)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            source.Write(BitConverter.GetBytes(value), 0, 4);
        }

        public static void Write(this Stream source, string value, Encoding encoding)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            if (encoding == null)
            {
                throw new ArgumentNullException("encoding");
            }
            // A null or empty string writes nothing, so no bytes reach the stream.
            if (!string.IsNullOrEmpty(value))
            {
                source.Write(value.ToCharArray(), 0, value.Length, encoding);
            }
        }

        public static void Write(this Stream source, char[] value, int startIndex, int count, Encoding encoding)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            if ((value.Length == 0) && (count > 0))
            {
                throw new ArgumentOutOfRangeException("value", "Array is empty");
            }
            if ((startIndex < 0) || (startIndex >= value.Length))
            {
                throw new ArgumentOutOfRangeException("startIndex");
            }
            if ((count < 0) || ((startIndex + count) > value.Length))
            {
                throw new ArgumentOutOfRangeException("count");
            }
            if (encoding == null)
            {
                throw new ArgumentNullException("encoding");
            }
            Encoder encoder = encoding.GetEncoder();
            // The byte count is computed with flush set to true so the array matches exactly what
            // the following GetBytes call writes, and the whole result goes out in one Write.
            byte[] bytes = new byte[encoder.GetByteCount(value, startIndex, count, true)];
            encoder.GetBytes(value, startIndex, count, bytes, 0, true);
            source.Write(bytes, 0, bytes.Length);
        }
    }
}
