using System.Linq;
using System.Runtime.InteropServices;

namespace System.Native.DeviceManagement
{
    /// <summary>
    /// Represents the abstract base class that all device stream
    /// implementations must implement.
    /// </summary>
    public abstract class InterfaceStream : IO.Stream
    {
        #region Fields

        readonly IO.FileAccess _FileAccess;

        readonly SafeHandle _Handle;

        /// <summary>
        /// Guards a single operation at a time: None to a Pending state when the call is accepted,
        /// then to the active state while the device I/O runs, then back to None.
        /// </summary>
        private IoState _State;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the size of read buffer.
        /// </summary>
        /// <value>The size of the read buffer.</value>
        protected abstract int ReadBufferSize { get; }

        /// <summary>
        /// Gets the size of write buffer.
        /// </summary>
        /// <value>The size of the write buffer.</value>
        protected abstract int WriteBufferSize { get; }

        /// <summary>
        /// When overridden in a derived class, gets a
        /// value indicating whether the current stream supports reading.
        /// </summary>
        /// <value><see langword="true"/> if stream supports reading; otherwise, <see langword="false"/>.</value>
        public override bool CanRead
        {
            get { return (this._FileAccess & IO.FileAccess.Read) != 0; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance can seek.
        /// </summary>
        /// <value><c>true</c> if this instance can seek; otherwise, <c>false</c>.</value>
        public override bool CanSeek
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance can timeout.
        /// </summary>
        /// <value><c>true</c> if this instance can timeout; otherwise, <c>false</c>.</value>
        public override bool CanTimeout
        {
            get { return true; }
        }

        /// <summary>
        /// When overridden in a derived class, gets a
        /// value indicating whether the current stream supports writing.
        /// </summary>
        /// <value><see langword="true"/> if stream supports writing; otherwise, <see langword="false"/>.</value>
        public override bool CanWrite
        {
            get { return (this._FileAccess & IO.FileAccess.Write) != 0; }
        }

        /// <summary>
        /// When overridden in a derived class, gets a
        /// value indicating whether the stream has been disposed.
        /// </summary>
        /// <value><see langword="true"/> if the stream has been disposed; otherwise, <see langword="false"/>.</value>
        protected bool IsDisposed { get; private set; }

        /// <summary>
        /// When overridden in a derived class, gets the
        /// length in bytes of the stream.
        /// </summary>
        /// <value>A long value representing the length of the stream in bytes.</value>
        public override long Length
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// When overridden in a derived class, gets or
        /// sets the position within the current stream.
        /// </summary>
        /// <value>The current position within the stream.</value>
        public override long Position
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Gets or sets the read time-out.
        /// </summary>
        public sealed override int ReadTimeout { get; set; }

        /// <summary>
        /// Gets or sets the write time-out.
        /// </summary>
        public sealed override int WriteTimeout { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InterfaceStream"/> class.
        /// </summary>
        /// <param name="handle">The file handle.</param>
        /// <param name="fileAccess">The kind of file access.</param>
        internal InterfaceStream(SafeHandle handle, IO.FileAccess fileAccess)
        {
            this._Handle = handle;
            this._FileAccess = fileAccess;
            // Time-outs are in milliseconds, so both directions default to three seconds per
            // chunk.
            this.ReadTimeout = 3000;
            this.WriteTimeout = 3000;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Asynchronously reads data from a device stream.
        /// </summary>
        /// <param name="buffer">The array to write the data into.</param>
        /// <param name="offset">The offset in buffer at which to begin writing data from the stream.</param>
        /// <param name="count">The maximum number of bytes to read.</param>
        /// <param name="callback">An optional asynchronous callback, to be called when the read is complete.</param>
        /// <param name="state">A user-provided object that distinguishes this particular asynchronous read request from other requests.</param>
        /// <returns>An <see cref="IAsyncResult"/> representing the read.</returns>
        public override IAsyncResult BeginRead(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
        {
            // Validate the arguments.
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }

            if (offset < 0)
            {
                throw new ArgumentOutOfRangeException("offset");
            }

            if (count < 0)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            // Written as a subtraction so that offset plus count cannot overflow; for example a
            // buffer of 10 with offset 4 allows a count of at most 6.
            if (buffer.Length - offset < count)
            {
                throw new ArgumentException("count");
            }

            EnsureCanRead();

            // The state is claimed before the operation is queued, so a second Begin call made
            // before the first one starts still fails with InvalidOperationException.
            lock (this._SyncRoot)
            {
                // Ensure that the state is permitted.
                if (this._State != IoState.None)
                {
                    throw new InvalidOperationException();
                }

                // Set the state of the stream accordingly.
                this._State = IoState.ReadPending;
            }

            // The segment is built here on the calling thread, so it captures the buffer, offset
            // and count at the moment of the call.
            var target = new ArraySegment<byte>(buffer, offset, count);

            return AsyncResult<Int32>.BeginOperation(() => InvokeRead(target), callback, state);
        }

        /// <summary>
        /// Asynchronously writes data to a device stream.
        /// </summary>
        /// <param name="buffer">The array to write data from.</param>
        /// <param name="offset">The offset in buffer at which to begin copying bytes.</param>
        /// <param name="count">The maximum number of bytes to write.</param>
        /// <param name="callback">An optional asynchronous callback, to be called when the write is complete.</param>
        /// <param name="state">A user-provided object that distinguishes this particular asynchronous write request from other requests.</param>
        /// <returns>An IAsyncResult representing the write.</returns>
        public override IAsyncResult BeginWrite(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
        {
            // Validate the arguments.
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }

            if (offset < 0)
            {
                throw new ArgumentOutOfRangeException("offset");
            }

            if (count < 0)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            if (buffer.Length - offset < count)
            {
                throw new ArgumentException("count");
            }

            EnsureCanWrite();

            lock (this._SyncRoot)
            {
                // Ensure that the state is permitted.
                if (this._State != IoState.None)
                {
                    throw new InvalidOperationException();
                }

                // Set the state of the stream accordingly.
                this._State = IoState.WritePending;
            }

            return AsyncResult<Int32>.BeginOperation(() => this.InvokeWrite(new ArraySegment<byte>(buffer, offset, count)), callback, state);
        }

        /// <summary>
        /// Cancels every pending I/O on the handle, from any thread, which makes a blocked
        /// overlapped read or write fail instead of waiting for its time-out.
        /// </summary>
        internal void Cancel()
        {
            EnsureNotDisposed();

            if ((this._Handle != null) && !this._Handle.IsInvalid)
            {
                Win32.CancelIoEx(this._Handle, null);
            }
        }

        /// <summary>
        /// Ends an asynchronous read.
        /// </summary>
        /// <param name="asyncResult">The reference to the pending asynchronous request to finish.</param>
        /// <returns>The number of bytes read.</returns>
        public override int EndRead(IAsyncResult asyncResult)
        {
            // Validate the arguments.
            if (asyncResult == null)
            {
                throw new ArgumentNullException("asyncResult");
            }

            // Only results returned by this stream's Begin methods are accepted; any other
            // IAsyncResult throws InvalidCastException.
            var result = (AsyncResult<int>)asyncResult;

            return result.EndOperation();
        }

        /// <summary>
        /// Ends an asynchronous write.
        /// </summary>
        /// <param name="asyncResult">The reference to the pending asynchronous request to finish.</param>
        public override void EndWrite(IAsyncResult asyncResult)
        {
            // Validate the arguments.
            if (asyncResult == null)
            {
                throw new ArgumentNullException("asyncResult");
            }

            var result = (AsyncResult<int>)asyncResult;
            result.EndOperation();
        }

        void EnsureCanRead()
        {
            EnsureNotDisposed();

            if (!this.CanRead)
            {
                throw new IO.IOException("Unable to read from device stream");
            }
        }

        /// <summary>
        /// Unlike EnsureCanRead this does not check for disposal first.
        /// </summary>
        void EnsureCanWrite()
        {
            if (!this.CanWrite)
            {
                throw new IO.IOException("Unable to write to device stream");
            }
        }

        /// <summary>
        /// When overridden in a derived class, clears
        /// all buffers for this stream and causes any buffered data to be
        /// written to the underlying device.
        /// </summary>
        public override void Flush()
        {
            EnsureNotDisposed();
        }

        /// <summary>
        /// Expects the caller to have moved the state to ReadPending already; it is shared by the
        /// synchronous and the asynchronous read paths.
        /// </summary>
        private int InvokeRead(ArraySegment<byte> target)
        {
            lock (this._SyncRoot)
            {
                // Ensure that the state is permitted.
                if (this._State != IoState.ReadPending)
                {
                    throw new InvalidOperationException();
                }

                // Set the state of the stream accordingly.
                this._State = IoState.Reading;
            }

            int bytesRead;

            try
            {
                bytesRead = this.Read(target);
            }
            finally
            {
                // The state is reset only if it is still Reading, so a state that was changed
                // meanwhile is not overwritten. This also happens when the read throws.
                lock (this._SyncRoot)
                {
                    if (this._State == IoState.Reading)
                    {
                        this._State = IoState.None;
                    }
                }
            }

            return bytesRead;
        }

        private int InvokeWrite(ArraySegment<byte> source)
        {
            lock (this._SyncRoot)
            {
                // Ensure that the state is permitted.
                if (this._State != IoState.WritePending)
                {
                    throw new InvalidOperationException();
                }

                // Set the state of the stream accordingly.
                this._State = IoState.Writing;
            }

            int bytesWritten;

            try
            {
                bytesWritten = this.Write(source);
            }
            finally
            {
                lock (this._SyncRoot)
                {
                    if (this._State == IoState.Writing)
                    {
                        this._State = IoState.None;
                    }
                }
            }

            return bytesWritten;
        }

        /// <summary>
        /// Reads a sequence of bytes from the current device and advances the position
        /// within the stream by the number of bytes read.
        /// </summary>
        /// <param name="buffer">An array of bytes. When this method returns, the buffer contains the specified byte array with the values between offset and (offset + count - 1) replaced by the bytes read from the current device.</param>
        /// <param name="offset">The zero-based byte offset in buffer at which to begin storing the data read from the current device.</param>
        /// <param name="count">The maximum number of bytes to be read from the current device.</param>
        /// <returns>The total number of bytes read into the buffer. This might be less than the number of bytes requested if that number of bytes are not currently available.</returns>
        public override int Read(byte[] buffer, int offset, int count)
        {
            // Validate the arguments.
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }

            if (offset < 0)
            {
                throw new ArgumentOutOfRangeException("offset");
            }

            if (count < 0)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            if (buffer.Length - offset < count)
            {
                throw new ArgumentException("count");
            }

            EnsureCanRead();
            lock (this._SyncRoot)
            {
                // Ensure that the state is permitted.
                if (this._State != IoState.None)
                {
                    throw new InvalidOperationException();
                }

                // Set the state of the stream accordingly.
                this._State = IoState.ReadPending;
            }

            int bytesRead;

            try
            {
                bytesRead = this.InvokeRead(new ArraySegment<byte>(buffer, offset, count));
            }
            finally
            {
                // Whether the read succeeds or throws, the stream returns to None, so a failed
                // read does not leave it blocked for later calls.
                lock (this._SyncRoot)
                {
                    if ((this._State == IoState.ReadPending) || (this._State == IoState.Reading))
                    {
                        this._State = IoState.None;
                    }
                }
            }

            return bytesRead;
        }

        /// <summary>
        /// Reads a sequence of bytes from the current device in chunks of the read buffer size.
        /// </summary>
        /// <param name="target">The array segment where to store the data read from the current device.</param>
        /// <returns>The total number of bytes read into the buffer before any failed read.</returns>
        protected virtual int Read(ArraySegment<byte> target)
        {
            // Counts bytes delivered into the target, which may differ from the raw bytes read
            // when ReadFrom adapts the chunk.
            var result = 0;

            var readBuffer = new ArraySegment<byte>(new byte[this.ReadBufferSize], 0, this.ReadBufferSize);

            var continueOperation = true;

            // Stops once the target is full or ReadFrom asks to stop. A zero-byte read that keeps
            // continuing loops until the time-out fails.
            while ((result < target.Count) && continueOperation)
            {
                var chunk = new ArraySegment<byte>(target.Array, target.Offset + result, target.Count - result);

                // Read a chunk from the device.
                int read;
                Exception ex;
                // Each device read is capped at ReadBufferSize. For example, a 150-byte target
                // with a 64-byte buffer asks for 64, 64 and then 22 bytes.
                if (!Win32.TryReadFileOverlapped(this._Handle, null, readBuffer.Array, Math.Min(this.ReadBufferSize, chunk.Count), TimeSpan.FromMilliseconds(this.ReadTimeout), out read, out ex))
                {
                    // A failed chunk, e.g. a time-out, ends the read with the bytes already
                    // received, so a time-out before any data still returns 0.
                    break;
                }

                System.Diagnostics.Debug.WriteLine("Read len: {0}, {1}", read, string.Join(" ", readBuffer.Array.Skip(readBuffer.Offset).Take(read).Select(x => x.ToString("X2"))));

                // Adapt the received chunk to the desired number of bytes.
                result += this.ReadFrom(chunk, new ArraySegment<byte>(readBuffer.Array, 0, read), out continueOperation);
            }

            return result;
        }

        /// <summary>
        /// Reads data from given <paramref name="source"/>.
        /// </summary>
        /// <param name="target">The desired results target.</param>
        /// <param name="source">The source from which to get the actual results.</param>
        /// <param name="continueOperation">
        /// <see langword="true"/> to tell the outside to continue its operation;
        /// otherwise, <see langword="false"/>.
        /// </param>
        /// <returns>The number of bytes that has been read and can be used as result.</returns>
        protected virtual int ReadFrom(ArraySegment<byte> target, ArraySegment<byte> source, out bool continueOperation)
        {
            // By default the source is copied unchanged, which assumes the source is no longer
            // than the remaining target.
            Array.Copy(source.Array, source.Offset, target.Array, target.Offset, source.Count);
            continueOperation = true;

            return source.Count;
        }

        /// <summary>
        /// Seeking is not supported.
        /// </summary>
        /// <param name="offset">Ignored.</param>
        /// <param name="origin">Ignored.</param>
        /// <returns>Never returns; always throws <see cref="NotSupportedException"/>.</returns>
        public override long Seek(long offset, IO.SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Setting the length is not supported.
        /// </summary>
        /// <param name="value">Ignored.</param>
        public override void SetLength(long value)
        {
            EnsureNotDisposed();

            throw new NotSupportedException();
        }

        /// <summary>
        /// Writes a sequence of bytes to the current device and advances the position
        /// within the stream by the number of bytes written.
        /// </summary>
        /// <param name="buffer">An array of bytes. This method copies count bytes from buffer to the current device.</param>
        /// <param name="offset">The zero-based byte offset in buffer at which to begin copying bytes to the current device.</param>
        /// <param name="count">The number of bytes to be written to the current device.</param>
        public sealed override void Write(byte[] buffer, int offset, int count)
        {
            // Sealed so that every synchronous write goes through the same state check; subclasses
            // adapt the data through WriteTo instead.
            lock (this._SyncRoot)
            {
                // Ensure that the state is permitted.
                if (this._State != IoState.None)
                {
                    throw new InvalidOperationException();
                }

                // Set the state of the stream accordingly.
                this._State = IoState.WritePending;
            }

            try
            {
                this.InvokeWrite(new ArraySegment<byte>(buffer, offset, count));
            }
            finally
            {
                lock (this._SyncRoot)
                {
                    if ((this._State == IoState.WritePending) || (this._State == IoState.Writing))
                    {
                        this._State = IoState.None;
                    }
                }
            }
        }

        /// <summary>
        /// Writes a sequence of bytes to the current device in chunks of the write buffer size.
        /// </summary>
        /// <param name="source">The array segment to write the data from.</param>
        /// <returns>The total number of bytes written.</returns>
        protected virtual int Write(ArraySegment<byte> source)
        {
            var result = 0;
            var written = 0;

            // One scratch buffer is reused for every chunk, so WriteTo must fit its output into
            // WriteBufferSize bytes.
            var writeBuffer = new ArraySegment<byte>(new byte[this.WriteBufferSize], 0, this.WriteBufferSize);

            var continueOperation = true;

            while ((written < source.Count) && continueOperation)
            {
                // The source position and the loop test advance by the bytes that WriteTo
                // consumed, while the result counts the bytes the device reports as written, so an
                // overridden WriteTo that pads or frames data changes both counts.
                var chunk = new ArraySegment<byte>(source.Array, source.Offset + written, source.Count - written);

                // Adapt the given chunk to the actual amount of bytes to write.
                var numberOfBytesToWrite = this.WriteTo(chunk, writeBuffer, out continueOperation);
                written += numberOfBytesToWrite;

                // Write the adapted chunk.
                int write;
                Exception ex;
                if (!Win32.TryWriteFileOverlapped(this._Handle, null, writeBuffer.Array, 0, numberOfBytesToWrite, TimeSpan.FromMilliseconds(this.WriteTimeout), out write, out ex))
                {
                    // A failed chunk is reported to the caller as an I/O error.
                    throw new IO.IOException("Unable to write to device stream", ex);
                }

                result += write;
            }

            return result;
        }

        /// <summary>
        /// Writes data to given <paramref name="target"/>.
        /// </summary>
        /// <param name="source">The source from wich to read the data.</param>
        /// <param name="target">The target to which to write the data.</param>
        /// <param name="continueOperation">
        /// <see langword="true"/> to tell the outside to continue its operation;
        /// otherwise, <see langword="false"/>.
        /// </param>
        /// <returns>The number of bytes that have been copied to the target.</returns>
        protected virtual int WriteTo(ArraySegment<byte> source, ArraySegment<byte> target, out bool continueOperation)
        {
            // The default copies the whole remaining source, so a chunk larger than the write
            // buffer throws; subclasses that send more than one buffer's worth must limit the
            // copy.
            Array.Copy(source.Array, source.Offset, target.Array, target.Offset, source.Count);
            continueOperation = true;
            return source.Count;
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.IO.Stream"/> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (!this.IsDisposed)
            {
                // Outstanding I/O is cancelled before the handle is disposed so that no overlapped
                // operation is left pointing at a closed handle.
                this.Cancel();
                base.Dispose(disposing);

                this._Handle.Dispose();

                this.IsDisposed = true;
            }
        }

        private void EnsureNotDisposed()
        {
            if (this.IsDisposed)
            {
                throw new IO.IOException("Device stream is not open");
            }
        }

        #endregion

        private enum IoState
        {
            None,

            ReadPending,

            Reading,

            WritePending,

            Writing,
        }

        private object _SyncRoot = new object();
    }
}
