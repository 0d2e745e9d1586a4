/*
 * Parses the RIFF/WAVE header of a stream during construction, checking each field in file order
 * and accepting only PCM data with up to two channels. It then leaves the stream at the first
 * sample byte so the caller can read audio through this BinaryReader. ReadHeader skips any chunks
 * between the format chunk and the data chunk. The parsed header is exposed as Format, and the
 * public constructor and Create also hand it back as an out value. Disposal can leave the
 * underlying stream open.
 */
using System.Globalization;
using System.IO;

namespace System.Native.Audio {
    /// <summary>
    /// A basic wave file reader.
    /// </summary>
    internal class WaveReader : BinaryReader {
        /// <summary>
        /// Set at construction; Dispose checks it to decide whether the base reader may close the
        /// stream.
        /// </summary>
        private readonly Boolean _LeaveOpen;

        public WAVEFORMATEX Format { get; private set; }

        /// <summary>
        /// Used by Create. The header is read here, so a malformed stream makes construction throw.
        /// </summary>
        private WaveReader(Stream input, Boolean leaveOpen)
            : base(input) {
            this._LeaveOpen = leaveOpen;
            this.Format = this.ReadHeader();
        }
        public WaveReader(Stream input, Boolean leaveOpen, out WAVEFORMATEX format)
            : base(input) {
            this._LeaveOpen = leaveOpen;
            format = this.ReadHeader();
            this.Format = format;
        }

        /// <summary>
        /// Reads little-endian fields in the fixed order of the format chunk. It throws
        /// FormatException for malformed values and NotSupportedException for non-PCM data or more
        /// than two channels.
        /// </summary>
        private WAVEFORMATEX ReadHeader() {
            WAVEFORMATEX format;
            if(this.BaseStream.Length < (47)) {
                throw new FormatException("Invalid file format");
            }
            // Verify RIFF header...
            if(this.ReadUInt32() != 0x46464952u) {
                throw new FormatException("Invalid file format - no RIFF header");
            }
            // Verify file size...
            var fileSize = this.ReadInt32();
            if(fileSize < 0) {
                throw new FormatException("Invalid file size");
            }
            // Verify WAV header...
            if(this.ReadUInt32() != 0x45564157u) {
                throw new FormatException("Invalid file format - no WAVE header");
            }
            // Verify fmt header...
            if(this.ReadUInt32() != 0x20746D66u) {
                throw new FormatException("Invalid file format - no fmt header");
            }
            // Verify format size...
            var waveSize = this.ReadInt32();
            if(waveSize < 16) {
                throw new FormatException("Invalid file format - incorrect wave format size");
            }
            // Read compression...
            var compression = (WAVE_FORMAT)this.ReadUInt16();
            if(compression != WAVE_FORMAT.PCM) {
                throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture,
                                                "Wave format compression '{0}' is not supported", compression));
            }
            // Read number of channels...
            var channels = (CHANNELS)this.ReadUInt16();
            if((UInt16)channels > 2) {
                throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture,
                                                "Wave format channels '{0}' is not supported", channels));
            }
            // Verify sample rate...
            var sampleRate = this.ReadInt32();
            if(sampleRate < 0) {
                throw new FormatException(string.Format(CultureInfo.InvariantCulture,
                                                "Invalid file format - sample rate value of '{0}' is invalid", sampleRate));
            }
            // Verify byte rate...
            var bytesPerSec = this.ReadInt32();
            if(bytesPerSec < 0) {
                throw new FormatException(string.Format(CultureInfo.InvariantCulture,
                                                "Invalid file format - byte rate value of '{0}' is invalid", bytesPerSec));
            }
            // Verify block align...
            var blockAlign = this.ReadUInt16();
            // Verify bits per sample...
            var bitsPerSample = this.ReadInt16();
            if(bitsPerSample < 0) {
                throw new FormatException(string.Format(CultureInfo.InvariantCulture,
                                                "Invalid file format - bits per sample value of '{0}' is invalid", bitsPerSample));
            }
            // Rounds bits up to whole bytes: 12 bits gives (12 + 7) / 8 = 2, so a block align of 4
            // passes and 3 is rejected.
            var bytesPerSample = (bitsPerSample + 7) / 8;
            if((blockAlign % bytesPerSample) != 0) {
                throw new FormatException(string.Format(CultureInfo.InvariantCulture,
                                                "Invalid file format - block align value of '{0}' is invalid", blockAlign));
            }
            // Read extra, if any...
            var extra = new Byte[0];
            // Bytes of the format chunk past its 16-byte fixed part are kept as Extra; a chunk
            // size of 18 reads 2 extra bytes.
            Int16 extraLength = (Int16)(waveSize - 16);
            if(extraLength > 0) {
                extra = this.ReadBytes(extraLength);
            }
            // Verify DATA header, skipping other chunks such as LIST...
            var chunkId = this.ReadUInt32();
            while(chunkId != 0x61746164u) {
                var chunkSize = this.ReadUInt32();
                // Chunk bodies are padded to an even length, so an odd size skips one more byte: a
                // size of 25 moves 26 bytes past the size field.
                var next = this.BaseStream.Position + chunkSize + (chunkSize & 1);
                // Eight bytes must remain for the next chunk's ID and size; otherwise the stream
                // ends without a data chunk.
                if(next + 8 > this.BaseStream.Length) {
                    throw new FormatException("Invalid file format - no DATA header");
                }
                this.BaseStream.Position = next;
                chunkId = this.ReadUInt32();
            }
            // Get length of data chunk...
            var dataLength = this.ReadInt32();
            // Taken just after the data chunk's length field, so it is the offset of the first
            // sample byte.
            var dataStart = this.BaseStream.Position;

            // The data must hold at least one whole block; the stream is then returned to the start
            // of the sample data.
            var firstBlock = new Byte[blockAlign];
            if(this.Read(firstBlock, 0, blockAlign) != blockAlign) {
                throw new FormatException("Invalid file format");
            }
            this.BaseStream.Position = dataStart;
            // Create format from data...
            format = new WAVEFORMATEX {
                FormatTag = compression,
                Channels = channels,
                SamplesPerSec = sampleRate,
                AvgBytesPerSec = bytesPerSec,
                BlockAlign = blockAlign,
                BitsPerSample = bitsPerSample,
                ExtraSize = extraLength,
                Extra = extra
            };
            return format;
        }


        /// <summary>
        /// With leaveOpen set, passes false so BinaryReader releases nothing and the stream stays
        /// open for the caller.
        /// </summary>
        protected override void Dispose(Boolean disposing) {
            if(this._LeaveOpen) {
                base.Dispose(false);
            }
            else {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Returns the reader typed as BinaryReader with the stream already at the sample data, and
        /// hands back the parsed header through format.
        /// </summary>
        public static BinaryReader Create(Stream waveStream, Boolean leaveOpen, out WAVEFORMATEX format) {
            var waveReader = new WaveReader(waveStream, leaveOpen);
            format = waveReader.Format;
            return waveReader;
        }
    }
}
