/*
 * Adapts a connected Socket as a forward-only, write-only Stream, so stream-based writers can send
 * bytes straight to the socket. Each Write passes its range to Socket.Send and adds the sent count
 * to a running total that Position reports. Reading, seeking, Length and SetLength throw
 * NotSupportedException, and Flush does nothing because no bytes are buffered here.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Diagnostics;

namespace System.Net.Ipc.Channels
{
    internal class SocketOutputStream : Stream
    {

        #region Fields

        private Socket _Socket;
        /// <summary>
        /// Total bytes handed to the socket since construction; only Write changes it.
        /// </summary>
        private long _Position;

        #endregion Fields


        #region Public Properties

        public override bool CanRead
        {
            get { return false; }
        }

        public override bool CanSeek
        {
            get { return false; }
        }

        public override bool CanWrite
        {
            get { return true; }
        }

        public override long Length
        {
            get { throw new NotSupportedException(); }
        }

        public override long Position
        {
            get { return this._Position; }
            set { throw new NotSupportedException(); }
        }

        #endregion Public Properties


        #region Constructors

        public SocketOutputStream(Socket socket)
        {
            this._Socket = socket;
        }

        #endregion Constructors


        #region Public Methods

        public override void Flush()
        {
            return;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            // Send returns how many bytes it accepted. The assert checks, in debug builds only,
            // that the whole range went out, and Position advances by the returned count rather
            // than by count.
            int bytesSend = this._Socket.Send(buffer, offset, count, SocketFlags.None);
            Debug.Assert(bytesSend == count);
            this._Position += bytesSend;
        }

        #endregion Public Methods

        #region Protected methods

        protected override void Dispose(bool disposing)
        {
            // Drops the socket reference without closing it, so the socket stays with whoever
            // supplied it.
            this._Socket = null;
            base.Dispose(disposing);
        }


        #endregion Protected methods
    }
}
