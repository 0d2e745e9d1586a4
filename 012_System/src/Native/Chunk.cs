/*
 * Models RIFF chunks laid over one shared stream. Each chunk has an 8-byte header at Start (4-byte
 * FourCC, then a 4-byte int size), and its body begins at Start + 8. FromStream reads a FourCC,
 * picks the subclass, and lets LoadFromStream record Start and consume the body. Writing goes
 * BeginWrite, then Write calls, then EndWrite. BeginWrite saves the position in Current, Write
 * advances Current, and EndWrite stamps the header and returns to Current.
 */
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace System.Native
{
    internal class Chunk
    {
        private bool _IsDirty;
        private readonly FCCTYPE FourCC;

        protected Stream Stream { get; private set; }

        protected IList<Chunk> ChunkList { get; private set; }

        /// <summary>
        /// Saved stream position that EndRead and EndWrite return to.
        /// </summary>
        protected long Current { get; set; }

        /// <summary>
        /// Stream offset of this chunk's FourCC, not of its body.
        /// </summary>
        public long Start { get; set; }

        public long Length
        {
            get
            {
                return GetLength();
            }
        }

        protected Chunk(FCCTYPE fourCc, Stream stream)
        {
            this.FourCC = fourCc;
            this._IsDirty = false;
            this.Stream = stream;
            this.Current = stream.Position;
            this.ChunkList = new List<Chunk>();
            this.Start = stream.Position;
        }

        public Stream BeginRead()
        {
            Current = Stream.Position;
            // Skips the 8-byte header so the caller lands on the body.
            Stream.Position = Start + 8;
            return Stream;
        }

        public virtual Stream BeginWrite()
        {
            Current = Stream.Position;
            Stream.Position = Start + 8;
            return Stream;
        }

        protected virtual long GetLength()
        {
            // For example, children of length 24 and 100 give 132.
            return this.ChunkList.Sum(x => x.Length) + 8; //  + 8 for fourCc and chunkSize
        }

        public void EndRead()
        {
            Stream.Position = Current;
        }


        public void EndWrite()
        {
            Stream.Seek(Start, SeekOrigin.Begin);
            Stream.Write(BitConverter.GetBytes((uint)this.FourCC), 0, 4);
            // Length is cast to int, so values past int range do not survive.
            Stream.Write(BitConverter.GetBytes((int)this.Length), 0, 4);
            // Goes back to Current, which Write kept at the end of the last data written, so
            // appending continues there.
            Stream.Position = Current;
        }

        public void Write(byte[] value)
        {
            Stream.Write(value, 0, value.Length);
            Current = Stream.Position;
        }

        public virtual void LoadFromStream(Stream stream)
        {
            // Called after the FourCC has already been read, so the header began 4 bytes earlier.
            Start = stream.Position - 4;
            int size = ReadInt(stream);
            // Skips the body by its declared size, which leaves the stream at the next chunk
            // header.
            stream.Seek(size, SeekOrigin.Current);
        }

        /// <summary>
        /// Patches only the size field at Start + 4, then puts the position back where it was.
        /// </summary>
        public void WriteLength()
        {
            long length = GetLength();
            long curp = this.Stream.Position;
            Stream.Seek(this.Start + 4, SeekOrigin.Begin);
            Stream.Write(BitConverter.GetBytes((int)length), 0, 4);
            Stream.Position = curp;
        }

        public void AppendChunk(Chunk value)
        {
            // Writes only the child's FourCC at the current position; the child's size is not
            // written here.
            Stream.Write(BitConverter.GetBytes((int)(uint)value.FourCC), 0, 4);
            ChunkList.Add(value);
        }

        /// <summary>
        /// Uses the same FourCC-to-type mapping as FromStream, but an unknown code yields false and
        /// null. Chunks it creates are added to ChunkList but not loaded from the stream.
        /// </summary>
        protected bool TryCreateChunk(FCCTYPE fourCc, Stream stream, out Chunk result)
        {
            switch (fourCc)
            {
                case FCCTYPE.RIFF:
                    result = new RiffChunk(stream);
                    break;
                case FCCTYPE.FMT:
                    result = new FmtChunk(stream);
                    break;
                case FCCTYPE.DATA:
                    result = new DataChunk(stream);
                    break;
                default:
                    result = null;
                    break;
            }
            if (result != null) { this.ChunkList.Add(result); }

            return result != null;
        }

        public Chunk FindChunk(FCCTYPE fcc)
        {
            // Returns the first matching child, or null when none matches.
            return (from x in ChunkList where x.FourCC == fcc select x).FirstOrDefault();
        }

        public virtual void Flush()
        {
            if (IsDirty() == false) { return; }
        }

        public virtual bool IsDirty()
        {
            return this._IsDirty;
        }

        protected static int ReadInt(Stream stream)
        {
            byte[] data = new byte[4];
            stream.Read(data, 0, 4);
            return BitConverter.ToInt32(data, 0);
        }

        public static Chunk FromStream(Stream stream)
        {
            if (stream.CanRead == false) { return null; }
            // Fewer than 5 remaining bytes returns null, which is how RiffChunk's read loop stops
            // early.
            if ((stream.Length - stream.Position) < 5) { return null; }
            Chunk c;
            FCCTYPE fourCc = (FCCTYPE)(uint)ReadInt(stream);
            switch (fourCc)
            {
                case FCCTYPE.RIFF:
                    c = new RiffChunk(stream);
                    break;
                case FCCTYPE.FMT:
                    c = new FmtChunk(stream);
                    break;
                case FCCTYPE.DATA:
                    c = new DataChunk(stream);
                    break;
                default:
                    // An unrecognised FourCC becomes a plain Chunk, whose LoadFromStream just
                    // skips the body.
                    c = new Chunk(fourCc, stream);
                    break;
            }
            c.LoadFromStream(stream);
            return c;
        }
    }
}
