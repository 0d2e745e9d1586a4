/*
 * Buffers written bytes in a seekable read/write stream and calls the base StartTimer after each
 * write. When the base calls OnSave, the stream is rewound, passed to File.Write, then emptied, so
 * the next save holds only newer bytes. If no stream is given, a MemoryStream is created and
 * disposed with this object; a caller's stream is left open.
 */
using System;
using System.IO;

namespace Vellalor.digiTICKET.Utilities.IO
{
    public abstract class DelayedStreamSaveBase : DelayedObjectSave<Stream>
    {
        private static readonly TimeSpan _DefaultDelay = TimeSpan.FromSeconds(5);

        private bool _OwnsStream;
        protected abstract FileInfo File { get; }

        protected DelayedStreamSaveBase()
            : this(null, _DefaultDelay, null)
        {
        }

        protected DelayedStreamSaveBase(TimeSpan saveDelay)
            : this(null, saveDelay, null)
        {
        }

        protected DelayedStreamSaveBase(TimeSpan saveDelay, object syncRoot)
            : this(null, saveDelay, syncRoot)
        {
        }

        protected DelayedStreamSaveBase(Stream stream)
            : this(stream, _DefaultDelay, null)
        {
        }

        protected DelayedStreamSaveBase(Stream stream, TimeSpan saveDelay)
            : this(stream, saveDelay, null)
        {
        }

        protected DelayedStreamSaveBase(Stream stream, TimeSpan saveDelay, object syncRoot)
            : base(saveDelay, syncRoot)
        {
            // A stream lacking write, read or seek support is refused here; OnSave's Seek and
            // SetLength need seeking and writing.
            if (stream != null && !stream.CanWrite)
            {
                throw new InvalidOperationException("Unable to write to stream");
            }

            if (stream != null && !stream.CanRead)
            {
                throw new InvalidOperationException("Unable to read from stream");
            }

            if (stream != null && !stream.CanSeek)
            {
                throw new InvalidOperationException("Unable to perform seek on stream");
            }

            // If a null reference was specified for the stream we will create one and assume
            // responsibility for the target stream's lifecycle.
            _OwnsStream = (stream == null);
            Value = stream ?? new MemoryStream();
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }

            // Must prevent save while manipulating the buffer to avoid invalid save data.
            lock (SyncRoot)
            {
                Value.Write(buffer, offset, count);
            }

            // Runs after the lock is released, once the bytes are already in the stream.
            StartTimer();
        }

        public void Write(byte[] buffer)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }

            // The null check above must come before buffer.Length is read.
            Write(buffer, 0, buffer.Length);
        }

        protected override void OnSave(Stream value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // Last ditch effort to ensure we have correct buffer offset.
            value.Seek(0, SeekOrigin.Begin);

            File.Write(value);

            // Reset our buffer.
            value.Seek(0, SeekOrigin.Begin);
            // Truncating to zero drops the bytes just saved: writing 10 bytes, saving, then
            // writing 4 makes the next save carry only those 4.
            value.SetLength(0);
        }

        protected override void Dispose(bool disposing)
        {
            // Clean up our resources appropriately.
            if (_OwnsStream)
            {
                // A stream supplied by the caller is not disposed; Value is cleared either way.
                Value.Dispose();
            }

            Value = null;

            base.Dispose(disposing);
        }
    }
}
