/*
 * Encodes raw sample bytes to MP3 through LameEncoder and writes the encoded bytes to the wrapped
 * stream. Bytes given to Write collect in a pinned input buffer. Each time that buffer fills, it
 * is encoded into a pinned output buffer, and the output buffer is written to BaseStream straight
 * away. Dispose encodes any partial chunk and collects the encoder's final bytes through
 * DeinitStream. It then writes those bytes, frees both pinned buffers, and either closes or only
 * flushes the output stream, as leaveOpen decides.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Native.Libraries;
using System.Runtime.InteropServices;

namespace System.Native.Audio
{
    internal class Mp3Writer : BinaryWriter
    {
        #region Constants

        /// <summary>
        /// Converts between sample counts and byte counts. InitStream's input size is multiplied by
        /// it, and Encode divides the byte count by it.
        /// </summary>
        private const int BYTES_PER_SAMPLE = 2;

        #endregion

        #region Fields

        /// <summary>
        /// Encoder stream from InitStream. Dispose runs the final encode and flush only while this
        /// is set.
        /// </summary>
        private SafeHandle _StreamHandle = null;

        private InputBuffer _InputBuffer = null;

        private OutputBuffer _OutputBuffer = null;

        private readonly bool _LeaveOpen;

        #endregion

        #region Properties

        /// <summary>
        /// Capacity of the input buffer in bytes, which is twice the input size InitStream
        /// reported.
        /// </summary>
        public int InputSampleSize
        {
            get
            {
                return _InputBuffer.Size;
            }
        }

        #endregion

        #region Constructors

        public Mp3Writer(IO.Stream output, Headers.BE_CONFIG config, bool leaveOpen)
            : base(output)
        {

            if (output == null)
                throw new ArgumentNullException("output");

            _LeaveOpen = leaveOpen;

            try
            {
                int inputBufferSize, outputBufferSize;
                // The input size is counted in samples, so 4096 becomes an 8192-byte buffer. The
                // output size is used as a byte count as it stands.
                _StreamHandle = LameEncoder.InitStream(ref config, out inputBufferSize, out outputBufferSize);
                _InputBuffer = new InputBuffer(inputBufferSize*BYTES_PER_SAMPLE);
                _OutputBuffer = new OutputBuffer(outputBufferSize);
            }
            catch
            {
                // Frees whatever was already created before the exception is passed on.
                Dispose();
                throw;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Fills the input buffer repeatedly and encodes each full buffer. With an 8192-byte buffer
        /// already holding 3000 bytes and count 10000, the first pass copies 5192 bytes and encodes
        /// them. The second pass copies the other 4808 bytes, which wait for a later Write or for
        /// Dispose.
        /// </summary>
        public override void Write(byte[] buffer, int index, int count)
        {
            var totalBytesWritten = 0;
            while ((count-totalBytesWritten) > 0)
            {
                if (!_InputBuffer.IsFull)
                    totalBytesWritten += _InputBuffer.Write(buffer, index+totalBytesWritten, count-totalBytesWritten);


                // Encoding as soon as the buffer fills means the input buffer is never left full
                // between calls.
                if (_InputBuffer.IsFull)
                {
                    _InputBuffer.Encode(_StreamHandle, _OutputBuffer);
                    _OutputBuffer.Write(BaseStream);
                }
            }
        }

        public override void Write(byte[] buffer)
        {
            if (buffer == null)
                throw new ArgumentNullException("buffer");
            
            Write(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// A partial chunk must be encoded before DeinitStream, so the encoder's final output
        /// includes those samples. Exceptions in this step are only logged, so the pinned buffers
        /// are still freed and the stream is still released.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_StreamHandle != null)
            {
                try
                {
                    if (!_InputBuffer.IsEmpty)
                    {
                        _InputBuffer.Encode(_StreamHandle, _OutputBuffer);
                        _OutputBuffer.Write(BaseStream);
                    }

                    _OutputBuffer.DeinitStream(_StreamHandle);
                    _OutputBuffer.Write(BaseStream);
                }
                catch (Exception ex)
                {
                    Debug.WriteLine(ex.Message);
                }
            }


            if (_InputBuffer != null)
            {
                _InputBuffer.Dispose();
                _InputBuffer = null;
            }

            if (_OutputBuffer != null)
            {
                _OutputBuffer.Dispose();
                _OutputBuffer = null;
            }

                       
            // A null OutStream means the stream was already released, so the base Dispose runs at
            // most once.
            if (OutStream == null)
                return;

            if (!_LeaveOpen)
                base.Dispose(disposing);
            else
                OutStream.Flush();

            OutStream = null;
        }

        #endregion

        #region Nested Classes

        /// <summary>
        /// Pinned byte array whose address goes to the native encoder. _Position counts the bytes
        /// filled so far.
        /// </summary>
        private class InputBuffer : Disposable
        {
            public readonly int Size;

            private int _Position = 0;
            private IntPtr _Ptr;
            private GCHandle _Handle;
            private byte[] _Data;

            public bool IsFull
            {
                get
                {
                    return _Position == Size;
                }
            }
            
            public bool IsEmpty
            {
                get
                {
                    return _Position == 0;
                }
            }

            public InputBuffer(int size)
            {
                Size = size;
                _Data = new byte[size];
                _Handle = GCHandle.Alloc(_Data, GCHandleType.Pinned);
                _Ptr = _Handle.AddrOfPinnedObject();
            }

            public int Write(byte[] buffer, int index, int count)
            {
                // Copies only what fits. With Size 8192, 8000 bytes filled and count 500, it
                // copies 192 bytes and returns 192.
                var bytesWritten = Math.Min(count, Size-_Position);

                if (bytesWritten > 0)
                {
                    Buffer.BlockCopy(buffer, index, _Data, _Position, bytesWritten);
                    _Position += bytesWritten;
                }

                return bytesWritten;
            }

            public void Encode(SafeHandle stream, OutputBuffer outputBuffer)
            {

                if (_Position > 0)
                {
                    // Passes the number of whole samples using integer division, so 4001 bytes are
                    // passed as 2000 samples. The fill count is then reset to zero.
                    var bytesEncoded = LameEncoder.EncodeChunk(stream, _Position / BYTES_PER_SAMPLE, _Ptr, outputBuffer.Handle);

                    // EncodeChunk writes at the start of the output buffer, so the output buffer
                    // must be drained before the next Encode. Every caller here writes it out
                    // straight afterwards.
                    outputBuffer.Position += bytesEncoded;
                    _Position = 0;
                }
            }

            protected override void Dispose(bool disposing)
            {

                if (_Handle.IsAllocated)
                    _Handle.Free();
            }
        }

        private class OutputBuffer : Disposable
        {
            private GCHandle _Handle;
            private byte[] _Buffer;

            public int Position
            {
                get;
                set;
            }

            public IntPtr Handle
            {
                get
                {
                    // Always the start of the pinned array, not offset by Position.
                    return _Handle.AddrOfPinnedObject();
                }
            }

            public OutputBuffer(int bufferSize)
            {
                _Buffer = new byte[bufferSize];
                _Handle = GCHandle.Alloc(_Buffer, GCHandleType.Pinned);
            }

            /// <summary>
            /// Sends only the Position valid bytes, then empties the buffer for the next encode.
            /// </summary>
            public void Write(IO.Stream stream)
            {
                if (Position > 0)
                {
                    stream.Write(_Buffer, 0, Position);
                    Position = 0;
                }
            }

            public void DeinitStream(SafeHandle stream)
            {
                // The encoder's final bytes are added to whatever Position already holds. Dispose
                // drains the buffer before calling this.
                Position += LameEncoder.DeinitStream(stream, Handle);
            }

            protected override void Dispose(bool disposing)
            {
                if (_Handle.IsAllocated)
                    _Handle.Free();
            }
        }

        #endregion
    }
}
