/*
 * DataChunk reports a length that is set explicitly through SetLength instead of summed from
 * children; it starts at 0. DataStart is the body offset, just past the 8-byte header.
 */
using System.IO;
namespace System.Native
{
    internal class DataChunk : Chunk
    {
        public long DataStart
        {
            get
            {
                return Start + 8;
            }
        }
        long _Length;

        public DataChunk(Stream st)
            : base(FCCTYPE.DATA, st)
        {
            _Length = 0;
        }

        protected override long GetLength()
        {
            return this._Length;
        }

        internal void SetLength(long value)
        {
            this._Length = value;
        }
    }
}
