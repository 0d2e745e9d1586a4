/*
 * Wraps one FileStream behind IConnection. Open creates the stream from FileName, FileMode and
 * FileAccess. Each read and write goes through OpenStream, which throws while closed. Close and
 * Dispose release the stream and leave the connection ready to be opened again.
 */
using System;
using System.IO;
using Vellalor.digiTICKET.Exporting.ConnectionsBase;

namespace Vellalor.digiTICKET.Exporting.Connections
{
    /// <summary>
    /// A connection to one file: Open opens FileName with FileMode and FileAccess, and reads and
    /// writes go to that file until Close or Dispose.
    /// </summary>
    public class FileSystemConnection : IConnection
    {
        /// <summary>
        /// Null whenever the connection is closed; IsOpen tests only this field.
        /// </summary>
        private FileStream _Stream;

        public string FileName { get; set; }
        public FileAccess FileAccess { get; set; }
        public FileMode FileMode { get; set; }

        /// <summary>
        /// Reports false while closed instead of throwing.
        /// </summary>
        public bool CanRead
        {
            get { return IsOpen && _Stream.CanRead; }
        }

        /// <summary>
        /// True while the file has bytes left past the current position.
        /// </summary>
        public bool DataAvailable
        {
            // Example: a 10-byte file read up to position 10 gives false.
            get { return CanRead && _Stream.Position < _Stream.Length; }
        }

        public bool CanWrite
        {
            get { return IsOpen && _Stream.CanWrite; }
        }

        public bool IsOpen
        {
            get { return _Stream != null; }
        }

        /// <summary>
        /// If the FileStream constructor throws, _Stream stays null and the connection remains
        /// closed.
        /// </summary>
        public void Open()
        {
            if (IsOpen)
                throw new InvalidOperationException("Connection is already open");
            _Stream = new FileStream(FileName, FileMode, FileAccess);
        }

        public void Close()
        {
            // The field is cleared before disposing, so the connection counts as closed even if
            // Dispose throws. Closing twice does nothing the second time.
            var stream = _Stream;
            _Stream = null;
            if (stream != null)
                stream.Dispose();
        }

        public void Dispose()
        {
            Close();
        }

        public IAsyncResult BeginRead(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
        {
            // All I/O goes through OpenStream, so a closed connection throws
            // InvalidOperationException rather than a null reference error.
            return OpenStream.BeginRead(buffer, offset, count, callback, state);
        }

        public int EndRead(IAsyncResult asyncResult)
        {
            return OpenStream.EndRead(asyncResult);
        }

        public int ReadByte()
        {
            return OpenStream.ReadByte();
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            return OpenStream.Read(buffer, offset, count);
        }

        public IAsyncResult BeginWrite(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
        {
            return OpenStream.BeginWrite(buffer, offset, count, callback, state);
        }

        public void EndWrite(IAsyncResult asyncResult)
        {
            OpenStream.EndWrite(asyncResult);
        }

        public void WriteByte(byte value)
        {
            OpenStream.WriteByte(value);
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            OpenStream.Write(buffer, offset, count);
        }

        public void Write(byte[] buffer)
        {
            if (buffer == null)
                throw new ArgumentNullException("buffer");
            // Writes the whole array from offset 0.
            Write(buffer, 0, buffer.Length);
        }

        public void Flush()
        {
            OpenStream.Flush();
        }

        /// <summary>
        /// The only guard shared by all read, write and flush calls.
        /// </summary>
        private FileStream OpenStream
        {
            get
            {
                if (!IsOpen)
                    throw new InvalidOperationException("Connection is not open");
                return _Stream;
            }
        }
    }
}
