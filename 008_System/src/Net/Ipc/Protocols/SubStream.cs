/*
 * Exposes a fixed window of another stream as a stream whose positions are relative to the
 * window's start. The window keeps no position of its own: it is always derived as the inner
 * stream's Position minus the start, so the inner stream and this view share one cursor. Reads are
 * trimmed to the bytes left in the window, and writes that would run past its end throw. Seeks are
 * clamped into 0..Length and then translated back to absolute inner positions.
 */
using System;
using System.IO;

namespace System.Net.Ipc.Protocols
{
    /// <summary>
    /// Represents a substream of an other stream
    /// </summary>
    internal class SubStream : Stream
    {
        #region Fields

        /// <summary>
        /// Fixed at construction and not checked against the inner stream's own length.
        /// </summary>
        private readonly long _Length;
        private readonly long _StartPosition;

        private Stream _Stream;

        #endregion

        #region Properties

        public override bool CanRead
        {
            get
            {
                return this._Stream.CanRead;
            }
        }

        public override bool CanSeek
        {
            get
            {
                return this._Stream.CanSeek;
            }
        }

        public override bool CanWrite
        {
            get
            {
                return this._Stream.CanWrite;
            }
        }

        public override long Length
        {
            get
            {
                return this._Length;
            }
        }

        public override long Position
        {
            get
            {
                return this._Stream.Position - this._StartPosition;
            }
            set
            {
                this.Seek(value, SeekOrigin.Begin);
            }
        }

        #endregion

        #region Constructors

        public SubStream(Stream stream, long startPosition, long length)
        {
            this._Stream = stream;
            this._StartPosition = startPosition;
            this._Length = length;

            // Moves the shared cursor to the window's start, so relative position 0 is where
            // reading begins. Unless the inner stream is already there, it must support seeking.
            if (stream.Position != this._StartPosition)
            {
                stream.Seek(this._StartPosition, SeekOrigin.Begin);
            }
        }

        #endregion

        #region Methods

        public override void Flush()
        {
            return;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }

            if (offset < 0 || offset >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("offset");
            }

            if (count < 0 || (offset + count) > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            // Caps the read at what remains in the window. Example: start 100, length 50, inner
            // position 130 and count 40 give min(40, 50 - 30) = 20 bytes.
            int bytesToRead = (int)Math.Min((long)count, this._Length - (this._Stream.Position - this._StartPosition));

            return this._Stream.Read(buffer, offset, bytesToRead);
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            long currentPosition = this._Stream.Position - this._StartPosition;
            long absoluoteOffset;

            switch (origin)
            {
                case SeekOrigin.Begin:
                    absoluoteOffset = offset;
                    break;

                case SeekOrigin.Current:
                    absoluoteOffset = currentPosition + offset;
                    break;

                case SeekOrigin.End:
                    absoluoteOffset = this._Length + offset;
                    break;

                default:
                    throw new ArgumentOutOfRangeException("origin");
            }

            // Out-of-range targets are clamped rather than rejected. With length 50, Seek(-10,
            // End) lands at 40, Seek(10, End) at 50 and Seek(-5, Begin) at 0.
            if (absoluoteOffset < 0)
            {
                absoluoteOffset = 0;
            }
            else if (absoluoteOffset > this._Length)
            {
                absoluoteOffset = this._Length;
            }

            // Adds the start back to get an absolute inner position, then re-bases the inner
            // stream's result to the window.
            return (this._Stream.Seek(absoluoteOffset + this._StartPosition, SeekOrigin.Begin) - this._StartPosition);
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }

            if (offset < 0 || offset >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("offset");
            }

            // Unlike Read, an oversized write is refused outright rather than trimmed, so nothing
            // is written past the window's end.
            if (count < 0 || (offset + count) > buffer.Length || (long)count > (this._Length - (this._Stream.Position - this._StartPosition)))
            {
                throw new ArgumentOutOfRangeException("count");
            }

            this._Stream.Write(buffer, offset, count);
        }

        protected override void Dispose(bool disposing)
        {
            // Releases only the reference; the inner stream is left open for its owner.
            this._Stream = null;
            base.Dispose(disposing);
        }
        #endregion
    }


}
