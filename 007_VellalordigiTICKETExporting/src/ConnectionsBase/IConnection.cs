using System;

namespace Vellalor.digiTICKET.Exporting.ConnectionsBase
{
  /// <summary>
  /// A duplex byte connection with a stream-like surface that must be opened before use and
  /// disposed when finished.
  /// </summary>
  public interface IConnection : IDisposable
  {
    #region CanRead

    bool CanRead { get; }

    #endregion
    #region DataAvailable

    /// <summary>
    /// Reports whether bytes can be read right now; a true CanRead does not imply this.
    /// </summary>
    bool DataAvailable { get; }

    #endregion
    #region CanWrite

    bool CanWrite { get; }

    #endregion
    #region IsOpen

    /// <summary>
    /// Reads and writes assume an open connection, so Open must be called first and Close ends it.
    /// </summary>
    bool IsOpen { get; }

    #endregion
    #region BeginRead

    IAsyncResult BeginRead(byte[] buffer, int offset, int count, AsyncCallback callback, object state);

    #endregion
    #region EndRead

    /// <summary>
    /// Must be given the IAsyncResult returned by BeginRead and gives the number of bytes read.
    /// </summary>
    int EndRead(IAsyncResult asyncResult);

    #endregion
    #region ReadByte

    /// <summary>
    /// Returns a byte value from 0 to 255, or -1 at the end of the data, in the manner of
    /// Stream.ReadByte.
    /// </summary>
    int ReadByte();

    #endregion
    #region Read

    /// <summary>
    ///   When overridden in a derived class, reads a sequence of bytes from the current stream and advances the position within the stream by the number of bytes read.
    /// </summary>
    /// <param name="buffer">An array of bytes. When this method returns, the array contains the specified byte array with the values between offset and (offset + count - 1) replaced by the characters read from the current source.</param>
    /// <param name="offset">The index of the first byte in buffer at which to begin writing.</param>
    /// <param name="count">The maximum number of bytes to read.</param>
    /// <returns>
    ///   The total number of bytes read into the buffer. This can be less than the number of bytes requested if that many bytes are not available, or zero if the end of the stream is reached.
    /// </returns>
    /// <exception cref="T:System.ArgumentNullException">buffer is null.</exception>
    /// <exception cref="T:System.ArgumentOutOfRangeException">offset is negative. -or-count is negative.</exception>
    /// <exception cref="T:System.ArgumentException">The sum of offset and count is greater than the buffer length.</exception>
    /// <exception cref="T:System.NotSupportedException">The base stream does not support reading.</exception>
    /// <exception cref="T:System.ObjectDisposedException">Methods were called after the stream was closed.</exception>
    int Read(byte[] buffer, int offset, int count);

    #endregion

    #region BeginWrite

    IAsyncResult BeginWrite(byte[] buffer, int offset, int count, AsyncCallback callback, object state);

    #endregion
    #region EndWrite

    /// <summary>
    /// Completes a write begun by BeginWrite and must receive its IAsyncResult.
    /// </summary>
    void EndWrite(IAsyncResult asyncResult);

    #endregion
    #region WriteByte

    void WriteByte(byte value);

    #endregion
    #region Write
    
    /// <summary>
    ///   When overridden in a derived class, writes a sequence of bytes to the current stream and advances the current position within this stream by the number of bytes written.
    /// </summary>
    /// <param name="buffer">An array of bytes. This method copies count bytes from buffer to the current stream.</param>
    /// <param name="offset">The zero-based byte offset in buffer at which to begin copying bytes to the current stream.</param>
    /// <param name="count">The number of bytes to be written to the current stream.</param>
    /// <exception cref="T:System.ArgumentNullException">buffer is null.</exception>
    /// <exception cref="T:System.ArgumentOutOfRangeException">offset or count is negative.</exception>
    /// <exception cref="T:System.ArgumentException">The sum of offset and count is greater than the buffer length.</exception>
    /// <exception cref="T:System.NotSupportedException">The stream does not support writing.</exception>
    /// <exception cref="T:System.ObjectDisposedException">Write(System.Byte[],System.Int32,System.Int32) was called after the stream was closed.</exception>
    void Write(byte[] buffer, int offset, int count);

    /// <summary>
    /// Writes the whole buffer.
    /// </summary>
    void Write(byte[] buffer);

    #endregion

    #region Flush

    /// <summary>
    /// Pushes any buffered bytes out to the underlying connection.
    /// </summary>
    void Flush();

    #endregion

    #region Open

    void Open();

    #endregion
    #region Close

    void Close();

    #endregion
  }
}
