/*
 * Presents a slice of an existing byte array, given by offset and count, as a fixed-length stream
 * that can be read, written and seeked. Read and Write copy between the caller's array and the
 * slice at _Offset + _Position, then advance the position. Read, Write, Seek and the Position
 * setter lock SyncRoot. SetLengthInternal and SetPositionInternal change the state directly, with
 * no lock and no range check.
 */
using System;
using System.Linq;

namespace System.IO
{
    internal class ArrayStream : System.IO.Stream
    {
        #region Fields

        /// <summary>
        /// Internal lock object, so other code in the assembly can serialize with this stream's
        /// position and length updates.
        /// </summary>
        internal readonly object SyncRoot = new object();

        /// <summary>
        /// The caller's array, stored as a reference, so writes change that array.
        /// </summary>
        internal byte[] Buffer = null;

        private bool _CanRead = false;

        private bool _CanSeek = false;

        private bool _CanWrite = false;

        /// <summary>
        /// Number of bytes in the slice. The constructor sets it to count, and only
        /// SetLengthInternal changes it afterwards.
        /// </summary>
        private long _Length;

        /// <summary>
        /// Position relative to the start of the slice. The array index it stands for is _Offset +
        /// _Position.
        /// </summary>
        private long _Position;

        private int _Offset;

        #endregion

        #region Properties

        public override bool CanRead
        {
            get
            {
                return _CanRead;
            }
        }

        public override bool CanSeek
        {
            get
            {
                return _CanSeek;
            }
        }

        public override bool CanWrite
        {
            get
            {
                return _CanWrite;
            }
        }

        public override long Length
        {
            get
            {
                lock (SyncRoot)
                {
                    return _Length;
                }
            }
        }

        public override long Position
        {
            get
            {
                return _Position;
            }
            set
            {
                // Positions 0 through Length are accepted, so the stream can sit at its end but
                // never past it. Any other value throws ArgumentException and leaves the position
                // as it was.
                if (!CanSeek)
                    throw new NotSupportedException();

                lock (SyncRoot)
                {
                    // Length takes SyncRoot again inside this lock. C# locks are re-entrant, so
                    // the same thread does not deadlock.
                    if (value < 0 || value > Length)
                        throw new ArgumentException("value");

                    _Position = value;
                }
            }
        }
        #endregion

        #region Constructors

        public ArrayStream(byte[] buffer, int offset, int count)
        {
            if (buffer == null)
                throw new ArgumentNullException("buffer");

            if (offset < 0)
                throw new ArgumentOutOfRangeException("offset");

            if (count < 0)
                throw new ArgumentOutOfRangeException("count");

            // The slice must fit in the array. For example, a 10-byte array with offset 4 leaves 6
            // bytes, so a count of 7 throws.
            if ((buffer.Length - offset) < count)
                throw new ArgumentException("count");

            _Length = count;

            Buffer = buffer;

            _Offset = offset;

            _Position = 0L;

            _CanRead = true;

            _CanSeek = true;

            _CanWrite = true;
        }

        /// <summary>
        /// Covers the whole of a new zero-filled array. A negative capacity fails when the array is
        /// allocated, before the other constructor runs.
        /// </summary>
        public ArrayStream(int capacity)
            : this(new byte[capacity], 0, capacity)
        { }

        #endregion

        #region Methods

        /// <summary>
        /// Data goes straight into the array, so there is nothing to flush.
        /// </summary>
        public override void Flush()
        {

        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            if (!_CanSeek)
                throw new NotSupportedException();

            long newPosition;
            lock (SyncRoot)
            {
                switch (origin)
                {
                    case SeekOrigin.Begin:
                        newPosition = offset;
                        break;
                    case SeekOrigin.Current:
                        // The result is checked by the Position setter. With Length 10 and
                        // Position 4, Seek(-6, Current) gives -2, which throws and leaves the
                        // position unchanged.
                        newPosition = Position + offset;
                        break;
                    case SeekOrigin.End:
                        newPosition = Length + offset;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("origin");
                }

                Position = newPosition;
            }

            return _Position;
        }

        /// <summary>
        /// The length is set by the array slice, so callers cannot resize it.
        /// </summary>
        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        public override int Read(byte[] buffer, int offset, int count)
        {

            if (!_CanRead)
                throw new NotSupportedException();

            if (buffer == null)
                throw new ArgumentNullException("buffer");

            if (offset < 0)
                throw new ArgumentOutOfRangeException("offset");

            if (count < 0)
                throw new ArgumentOutOfRangeException("count");

            if ((buffer.Length - offset) < count)
                throw new ArgumentException("count");

            int bytesRead;
            lock (SyncRoot)
            {
                // Copies as much as is left in the slice. With Length 10, Position 8 and count 5,
                // it reads 2 bytes; at the end of the slice it returns 0.
                bytesRead = (int)Math.Min(count, (_Length - _Position));
                if (bytesRead > 0)
                {
                    Array.Copy(Buffer, _Position + _Offset, buffer, offset, bytesRead);
                    _Position += bytesRead;
                }
            }

            return bytesRead;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (!_CanWrite)
                throw new NotSupportedException();

            if (buffer == null)
                throw new ArgumentNullException("buffer");

            if (offset < 0)
                throw new ArgumentOutOfRangeException("offset");

            if (count < 0)
                throw new ArgumentOutOfRangeException("count");

            if ((buffer.Length - offset) < count)
                throw new ArgumentException("count");

            // Write never extends the stream. A count larger than the bytes left from the current
            // position throws before anything is copied.
            if (count > _Length - Position)
                throw new ArgumentException("count");

            lock (SyncRoot)
            {
                Array.Copy(buffer, offset, Buffer, _Position + _Offset, count);
                _Position += count;
            }
        }

        /// <summary>
        /// Rewinds to the first byte, so the next Read or Write starts at the beginning of the new
        /// length.
        /// </summary>
        internal void SetLengthInternal(long value)
        {
            _Position = 0L;
            _Length = value;
        }

        /// <summary>
        /// Unlike the Position setter, this does not check CanSeek or the range.
        /// </summary>
        internal void SetPositionInternal(long value)
        {
            _Position = value;
        }

        #endregion
    }
}
