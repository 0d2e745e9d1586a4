/*
 * RiffChunk is the root "RIFF" chunk of a WAVE stream, fixed at offset 0. BeginWrite places the
 * "WAVE" form type right after the header. LoadFromStream checks that form type and then reads
 * child chunks one after another until the declared size is reached.
 */
using System.IO;
using System.Text;

namespace System.Native
{
    internal class RiffChunk : Chunk
    {
        private static readonly byte[] _WaveBytes = Encoding.ASCII.GetBytes("WAVE");

        public RiffChunk(Stream stream)
            : base(FCCTYPE.RIFF, stream)
        {
            this.Start = 0; 
            // typically you wouldn't specify a position here and 
            // assume a serializer is managing this object.
        }
        protected override long GetLength()
        {
            // The base sum plus 8, minus 4, so children totalling 100 give 104.
            return base.GetLength() - 4;
        }

        public override Stream BeginWrite()
        {
            var result = base.BeginWrite();
            this.Stream.Write(RiffChunk._WaveBytes, 0, RiffChunk._WaveBytes.Length);
            // Moves Current past "WAVE" so EndWrite returns after it, not to the body start.
            this.Current = Stream.Position;
            return result;
        }

        public override void LoadFromStream(Stream stream)
        {
            this.Start = stream.Position - 4;
            int size = ReadInt(stream);
            var buffer = new byte[4];
            stream.Read(buffer, 0, 4);
            if (Encoding.ASCII.GetString(buffer, 0, 4) != "WAVE")
            {
                // Any form type other than "WAVE" throws InvalidOperationException before any
                // children are read.
                throw new InvalidOperationException("Must have WAVE format");
            }
            // Stops when the position reaches Start + 8 + size, the end of the declared body, or
            // when FromStream returns null.
            while ((stream.Position - this.Start) != size + 8)
            {
                Chunk c = Chunk.FromStream(stream);
                if (c == null) { return; }
                else { this.ChunkList.Add(c); }
            }
        }
    }
}
