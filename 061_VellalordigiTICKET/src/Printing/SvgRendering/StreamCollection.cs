/*
 * Owns every inner stream and disposes them all with itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Vellalor.digiTICKET.Printing.SvgRendering
{
    /// <summary>
    /// The rendered output of a job: the output of each page's target read one after another.
    /// Targets that keep no output (they write straight to the printer) add nothing.
    /// </summary>
    internal sealed class StreamCollection : Stream
    {
        private readonly Stream[] _Streams;
        private int _Index;

        public StreamCollection(IEnumerable<Stream> streams)
        {
            // Null entries are dropped here, so Read and Length never meet them.
            _Streams = streams.Where(x => x != null).ToArray();
        }

        public override bool CanRead => true;
        public override bool CanSeek => false;
        public override bool CanWrite => false;
        /// <summary>
        /// Sums every stream's full length, however much has already been read.
        /// </summary>
        public override long Length => _Streams.Sum(x => x.Length);

        public override long Position
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Each call reads from one stream only, so it may return fewer than count bytes even
            // when later streams hold more. A stream that returns 0 is passed over for good, and
            // after the last one every call returns 0.
            while (_Index < _Streams.Length)
            {
                var read = _Streams[_Index].Read(buffer, offset, count);
                if (read > 0)
                    return read;
                _Index++;
            }
            return 0;
        }

        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }

        public override void SetLength(long value) { throw new NotSupportedException(); }

        public override void Write(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (var stream in _Streams)
                    stream.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
