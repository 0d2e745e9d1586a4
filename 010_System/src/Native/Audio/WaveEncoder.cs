using System.Globalization;
using System.IO;
using System;
using System.Linq;

namespace System.Native.Audio
{
    internal static class WaveEncoder
    {
        /// <summary>
        /// Reads and checks a RIFF/WAVE header from the current stream position. Only PCM with at
        /// most two channels is accepted. On return the stream is positioned past the data chunk
        /// header, at the start of the sample data.
        /// </summary>
        internal static WAVEFORMATEX ReadHeader(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            // Any shorter stream is rejected here, before anything is read.
            if (stream.Length < 44 + 3)
            {
                // Just a sanity check here - no valid file can be
                // less than 47 bytes (but in practice is much
                // larger.
                throw new FormatException("Invalid file format");
            }

            // First check the RIFF header - this is the most common file type
            // but we can extend support later if we wish.

            var headerBytes = new byte[4 + 4 + 4 + 4 + 4 + 2 + 2 + 4 + 4 + 2 + 2]; // 36

            // A short read means the stream ended inside the fixed part of the header.
            if (stream.Read(headerBytes, 0, headerBytes.Length) != headerBytes.Length)
            {
                throw new FormatException("Invalid file format");
            }

            // BitConverter uses the machine's byte order. RIFF fields are little-endian, which
            // matches Windows on x86 and x64.
            var header = BitConverter.ToUInt32(headerBytes, 0);

            if (header != 1179011410u) // "RIFF"
            {
                throw new FormatException("Invalid file format - no RIFF header");
            }

            var size = BitConverter.ToInt32(headerBytes, 4);

            if (size < 0)
            {
                throw new FormatException("Invalid file size");
            }

            var riffType = BitConverter.ToUInt32(headerBytes, 8);

            if (riffType != 1163280727u) // "WAVE"
            {
                throw new FormatException("Invalid file format - no WAVE header");
            }

            // After the WAVE header, the basic PCM header follows. This
            // contains the basic information needed to read the file.

            var formatHeader = BitConverter.ToUInt32(headerBytes, 12);

            if (formatHeader != 544501094u) // "fmt "
            {
                throw new FormatException("Invalid file format - no fmt header");
            }

            var formatLength = BitConverter.ToInt32(headerBytes, 16);

            // The lower bound guarantees the basic 16-byte format block. The upper bound keeps
            // formatLength - 16 within a short, so the cast below cannot overflow. Example: 18
            // gives 2 extra bytes.
            if (formatLength < 16 || formatLength - 16 > short.MaxValue)
            {
                throw new FormatException("Invalid file format - incorrect wave format size");
            }

            var formatTag = (WAVE_FORMAT) BitConverter.ToUInt16(headerBytes, 20);

            // Only uncompressed PCM is read; any other tag fails even when the header is well
            // formed.
            if (formatTag != WAVE_FORMAT.PCM)
            {
                throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture,
                    "Wave format compression '{0}' is not supported", formatTag));
            }

            var channels = (CHANNELS) BitConverter.ToUInt16(headerBytes, 22);

            if ((ushort) channels > 2)
            {
                // Only allow mono/stereo at the moment, even though other
                // formats exist - most are interoperable/compatible wtih this
                // this but we don't need it right now.
                throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture,
                    "Wave format channels '{0}' is not supported", channels));
            }

            var sampleRate = BitConverter.ToInt32(headerBytes, 24);

            if (sampleRate < 0)
            {
                throw new FormatException(string.Format(CultureInfo.InvariantCulture,
                    "Invalid file format - sample rate value of '{0}' is invalid", sampleRate));
            }

            var bytesPerSecond = BitConverter.ToInt32(headerBytes, 28);

            if (bytesPerSecond < 0)
            {
                throw new FormatException(string.Format(CultureInfo.InvariantCulture,
                    "Invalid file format - byte rate value of '{0}' is invalid", bytesPerSecond));
            }

            var blockAlign = BitConverter.ToUInt16(headerBytes, 32);

            var bitsPerSample = BitConverter.ToInt16(headerBytes, 34);

            if (bitsPerSample <= 0)
            {
                throw new FormatException(string.Format(CultureInfo.InvariantCulture,
                    "Invalid file format - bits per sample value of '{0}' is invalid", bitsPerSample));
            }

            // Rounds partial bytes up. Example: 12 bits gives 2 bytes per sample, so blockAlign
            // must be a multiple of 2, such as 4 for stereo.
            var bytesPerSample = (bitsPerSample + 7) / 8;

            // Zero is rejected because the block buffers below are sized by blockAlign, and a zero
            // block could never differ from the first one.
            if (blockAlign == 0 || (blockAlign % bytesPerSample) != 0)
            {
                throw new FormatException(string.Format(CultureInfo.InvariantCulture,
                    "Invalid file format - block align value of '{0}' is invalid", blockAlign));
            }

            var extraSize = (short) (formatLength - 16);

            // A zero-length array when there are no extra bytes, so Extra is never null.
            var extra = new byte[extraSize];

            if (extraSize > 0)
            {
                stream.Read(extra, 0, extraSize);
            }


            // Now we need to move to the data area.

            var dataHeaderBytes = new byte[4 + 4]; // 8

            stream.Read(dataHeaderBytes, 0, dataHeaderBytes.Length);

            var dataHeader = BitConverter.ToUInt32(dataHeaderBytes, 0);

            // Other chunks before the data chunk, such as LIST, are skipped.
            while (dataHeader != 1635017060u) // "data"
            {
                var chunkSize = BitConverter.ToUInt32(dataHeaderBytes, 4);
                var next = stream.Position + chunkSize + (chunkSize & 1);
                if (next + 8 > stream.Length)
                {
                    throw new FormatException("Invalid file format - no DATA header");
                }
                stream.Position = next;
                stream.Read(dataHeaderBytes, 0, dataHeaderBytes.Length);
                dataHeader = BitConverter.ToUInt32(dataHeaderBytes, 0);
            }

            var dataSize = BitConverter.ToInt32(dataHeaderBytes, 4);
            var dataStart = stream.Position;

            // Now the fun part - we need the check the next block of data to
            // see if it is empty. Some apps (even apps that are meant to
            // produce Wave files) insert empty frames.

            var buffer1 = new byte[blockAlign];
            var buffer2 = new byte[blockAlign];

            // The first block after the data header becomes the reference that later blocks are
            // compared against.
            if (stream.Read(buffer1, 0, blockAlign) != blockAlign)
            {
                throw new FormatException("Invalid file format");
            }

            // Keep reading until we find a block that differs from the first one, or the data ends.
            while (true)
            {
                if (stream.Read(buffer2, 0, blockAlign) != blockAlign)
                {
                    break;
                }

                var allZero = true;

                for (var i = 0; i < blockAlign; ++i)
                {
                    if (buffer1[i] != buffer2[i])
                    {
                        allZero = false;
                        break;
                    }
                }

                if (allZero == false)
                {
                    // Found a differing block, that means we 
                    // have reached the end of the possible empty frames
                    break;
                }
            }
            stream.Position = dataStart;

            // Finally build the format and return

            return new WAVEFORMATEX
            {
                FormatTag = formatTag,
                Channels = channels,
                SamplesPerSec = sampleRate,
                AvgBytesPerSec = bytesPerSecond,
                BlockAlign = blockAlign,
                BitsPerSample = bitsPerSample,
                ExtraSize = extraSize,
                Extra = extra
            };
        }

        /// <summary>
        ///     Creates a Wave reader that can read the given format from a source Wave stream.
        /// </summary>
        /// <param name="input"> The stream to read from </param>
        /// <param name="leaveOpen"> True if the stream is to be left open after disposal of the writer </param>
        /// <param name="format"> The format to read the wave stream as </param>
        public static BinaryReader CreateReader(Stream input, bool leaveOpen, out WAVEFORMATEX format)
        {
            return new WaveReader(input, leaveOpen, out format);
        }

        /// <summary>
        ///     Creates a Wave writer that that will utilse the given format when encoding an PCM stream to the given output.
        /// </summary>
        /// <param name="stream"> The stream to write to </param>
        /// <param name="format"> The format to store </param>
        /// <remarks>
        ///     If the format specified is not PCM encoding then the #Format field will be updated with the actual format
        ///     written to the stream.
        /// </remarks>
        public static BinaryWriter CreateWriter(Stream stream, ref WAVEFORMATEX format)
        {
            BinaryWriter writer = null;

            try
            {
                // PCM needs no conversion and is written as given.
                if (format.FormatTag == WAVE_FORMAT.PCM)
                {
                    writer = new RiffStreamWriter(stream, ref format);
                }
                else
                {
                    // Request is compressed format, we need to convert from PCM to the
                    // output format using the ACM stream format converter.

                    var inFormat = format;
                    format = WAVEFORMATEX.CreatePCM(AUDIO_FORMAT.M0811);
                    // Both formats are passed by ref, so the writer may adjust either one.
                    writer = new AcmStreamWriter(stream, ref format, ref inFormat);
                }
            }
            catch
            {
                // writer is only assigned once a constructor returns, so a failing constructor
                // leaves nothing here to dispose.
                if (writer != null)
                {
                    ((IDisposable) writer).Dispose();
                }

                // A bare throw keeps the original stack trace.
                throw;
            }

            return writer;
        }
    }
}
