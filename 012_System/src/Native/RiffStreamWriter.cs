using System.IO;
using System.Text;

namespace System.Native
{
    /// <summary>
    /// Writes a RIFF stream
    /// </summary>
    public class RiffStreamWriter : BinaryWriter
    {
        private WAVEFORMATEX _Format;
        private long riffSizePosition;
        private long dataSizePosition;

        /// <summary>
        /// Gets the format of the riff stream.
        /// </summary>
        /// <value>The format.</value>
        public virtual WAVEFORMATEX Format
        {
            get
            {
                return _Format;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RiffStreamWriter"/> class.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="format">The format.</param>
        public RiffStreamWriter(Stream stream, ref WAVEFORMATEX format) 
            : base(stream)
        {
            if (stream == null) { throw new ArgumentNullException("stream"); }

            // The header is always written from offset 0 over any existing content, so the stream
            // must be seekable.
            stream.Seek(0, SeekOrigin.Begin);

            // write the RIFF backbone
            stream.Write(Encoding.ASCII.GetBytes("RIFF"), 0, 4);

            // remember pos to write size later.
            this.riffSizePosition = stream.Position;
            // Leaves a 4-byte hole for the RIFF size, which Flush fills in.
            stream.Seek(4, SeekOrigin.Current);
            stream.Write(Encoding.ASCII.GetBytes("WAVE"), 0, 4);

            // we treat the format sub-chunk here only, for convenience 

            stream.Write(Encoding.ASCII.GetBytes("fmt "), 0, 4);
            byte[] buff = MarshalBinary.StructToBinary((object)format);
            // The fmt size is the byte count of the marshalled format structure.
            stream.Write(BitConverter.GetBytes(buff.Length), 0, 4);
            stream.Write(buff, 0, buff.Length);

            // start the data 
            stream.Write(Encoding.ASCII.GetBytes("data"), 0, 4);
            
            // remember position to write size later.
            this.dataSizePosition = stream.Position;

            // Leaves a 4-byte hole for the data size. Samples are written after it.
            stream.Seek(4, SeekOrigin.Current);

            this._Format = format;
        }

        public override void Flush()
        {
            base.Flush();

            var s = base.OutStream;
            var end = s.Position;
            s.Seek(this.riffSizePosition, SeekOrigin.Begin);
            // The RIFF size covers everything after its own size field. For example, a 1000-byte
            // stream with the field at 4 gives 992.
            s.Write(BitConverter.GetBytes((int)(s.Length - (this.riffSizePosition + 4))), 0, 4);
            s.Seek(this.dataSizePosition, SeekOrigin.Begin);
            // The data size runs to the end of the stream, so nothing may follow the data chunk.
            // For example, a field at 40 in a 1000-byte stream gives 956.
            s.Write(BitConverter.GetBytes((int)(s.Length - (this.dataSizePosition + 4))), 0, 4);
            // Returns to the saved position so later writes continue where they left off.
            s.Seek(end, SeekOrigin.Begin);
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The underlying stream is not closed here, so it stays open for the caller.
                this.OutStream = null;
            }
        }
    }
}
