/*
 * FmtChunk holds the WAVEFORMATEX of a "fmt " chunk. Its length is the marshaled size of that
 * struct.
 */
using System.IO;

namespace System.Native
{
    internal class FmtChunk : Chunk
    {
        public WAVEFORMATEX WaveFormat { get; set; }

        public FmtChunk(Stream stream)
            : base(FCCTYPE.FMT, stream)
        {
        }

        public FmtChunk(Stream stream, ref WAVEFORMATEX fmt)
            : this(stream)
        {
            this.WaveFormat = fmt;
        }

        protected override long GetLength()
        {
            return System.Runtime.InteropServices.Marshal.SizeOf(this.WaveFormat);
        }

        public override void LoadFromStream(Stream stream)
        {
            this.Start = stream.Position-4;
            int size = ReadInt(stream);
            this.WaveFormat = WAVEFORMATEX.FromStream(stream);
            // The stream is repositioned from the declared size rather than from what
            // WAVEFORMATEX.FromStream consumed, so any extra bytes in the body are skipped.
            stream.Position = this.Start + 8 + size;
        }
    }
}
