using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace Vellalor.digiTICKET.Printing.PrintJobs
{
  /// <summary>
  /// A stream that inserts another <see cref="Stream" /> within another
  /// </summary>
  internal class ParameterInsertingStream : Stream
  {
    /// <summary>
    /// The <see cref="_InsertStream"/> payload length
    /// </summary>
    private long _InsertLength;

    /// <summary>
    /// The position where the _InsertStream should appear
    /// </summary>
    private long _InsertPosition;

    /// <summary>
    /// The stream to insert
    /// </summary>
    private Stream _InsertStream;

    /// <summary>
    /// Total length of the insert and underlying streams
    /// </summary>
    private long _Length;

    /// <summary>
    /// The original stream
    /// </summary>
    private Stream _UnderlyingStream;

    /// <summary>
    /// Initializes a new instance of the <see cref="ParameterInsertingStream" /> class.
    /// </summary>
    /// <param name="stream">The stream to insert the InsertString into</param>
    /// <param name="insertStream">The stream to insert</param>
    /// <param name="insertAfterSearch">The unique value to search for; The stream will be inserted after
    /// search locates the last byte of the insertAfterSearch</param>
    /// <exception cref="ArgumentNullException">
    ///   <para><paramref name="stream"/> is null.</para>
    ///   <para>-or-</para>
    ///   <para><paramref name="insertStream"/> is null.</para>
    ///   <para>-or-</para>
    ///   <para><paramref name="insertAfterSearch"/> is null.</para>    
    /// </exception>
    public ParameterInsertingStream(Stream stream, Stream insertStream, byte[] insertAfterSearch)
    {
      if (stream == null)
      {
        throw new ArgumentNullException("stream");
      }
      if (insertStream == null)
      {
        throw new ArgumentNullException("insertStream");
      }
      if (insertAfterSearch == null)
      {
        throw new ArgumentNullException("insertAfterSearch");
      }

      _UnderlyingStream = stream;
      // Both streams must support seeking and Length. A forward-only stream throws
      // NotSupportedException here.
      _UnderlyingStream.Seek(0, SeekOrigin.Begin); // Just to be sure...

      _InsertStream = insertStream;
      insertStream.Seek(0, SeekOrigin.Begin);
      _InsertLength = insertStream.Length;

      // Length of the combined view: the underlying bytes plus the inserted bytes.
      _Length = stream.Length + _InsertLength;

      long length;
      // Scans the underlying stream from the start and rewinds it to 0 when done. A missing marker
      // makes construction fail.
      var located = TryFindInsertPosition(stream, insertAfterSearch, out length);
      if (!located)
      {
        throw new InvalidOperationException("Unable to locate insert position");
      }

      // First logical position after the marker. "abcXYdef" with marker "XY" gives 5, so the
      // inserted bytes follow "abcXY".
      _InsertPosition = length;
    }

    /// <summary>
    /// When overridden in a derived class, gets a value indicating whether the current stream supports reading.
    /// </summary>
    /// <value></value>
    /// <returns>
    /// true if the stream supports reading; otherwise, false.
    /// </returns>
    /// <remarks>Defers to the underlying stream</remarks>
    public override bool CanRead
    {
      get { return _UnderlyingStream.CanRead; }
    }

    /// <summary>
    /// When overridden in a derived class, gets a value indicating whether the current stream supports seeking.
    /// </summary>
    /// <value></value>
    /// <returns>
    /// true if the stream supports seeking; otherwise, false.
    /// </returns>
    /// <remarks>Defers to the underlying stream</remarks>
    public override bool CanSeek
    {
      get { return _UnderlyingStream.CanSeek; }
    }

    /// <summary>
    /// When overridden in a derived class, gets a value indicating whether the current stream supports writing.
    /// </summary>
    /// <value></value>
    /// <returns>
    /// true if the stream supports writing; otherwise, false.
    /// </returns>
    /// <remarks>This stream does not support writing</remarks>
    public override bool CanWrite
    {
      get { return false; }
    }

    /// <summary>
    /// When overridden in a derived class, gets the length in bytes of the stream.
    /// </summary>
    /// <value></value>
    /// <returns>
    /// A long value representing the length of the stream in bytes.
    /// </returns>
    /// <exception cref="T:System.NotSupportedException">
    /// A class derived from Stream does not support seeking.
    /// </exception>
    /// <exception cref="T:System.ObjectDisposedException">
    /// Methods were called after the stream was closed.
    /// </exception>
    public override long Length
    {
      get { return _Length; }
    }

    /// <summary>
    /// When overridden in a derived class, gets or sets the position within the current stream.
    /// </summary>
    /// <value></value>
    /// <returns>
    /// The current position within the stream.
    /// </returns>
    /// <exception cref="T:System.IO.IOException">
    /// An I/O error occurs.
    /// </exception>
    /// <exception cref="T:System.NotSupportedException">
    /// The stream does not support seeking.
    /// </exception>
    /// <exception cref="T:System.ObjectDisposedException">
    /// Methods were called after the stream was closed.
    /// </exception>
    public override long Position
    {
      set { Seek(value, SeekOrigin.Begin); }
      // This sum holds because Seek keeps the idle stream parked. Before the marker the insert
      // stream stays at 0. Past the insert it sits at its end. While inside the insert, the
      // underlying stream waits at _InsertPosition. With insert position 5 and insert length 3,
      // logical position 6 is 5 + 1.
      get { return _UnderlyingStream.Position + _InsertStream.Position; }
    }

    /// <summary>
    /// When overridden in a derived class, begins an asynchronous write operation.
    /// </summary>
    /// <param name="buffer">The buffer to write data from.</param>
    /// <param name="offset">The byte offset in <paramref name="buffer"/> at which to begin writing from.</param>
    /// <param name="count">The maximum number of bytes to write.</param>
    /// <param name="callback">An optional asynchronous callback, to be called when the write is complete.</param>
    /// <param name="state">A user-provided object that distinguishes this particular asynchronous write request from other requests.</param>
    /// <returns>
    /// An <see cref="T:System.IAsyncResult"/> that represents the asynchronous write, which could still be pending.
    /// </returns>
    /// <exception cref="T:System.IO.IOException">
    /// Attempted an asynchronous write past the end of the stream, or a disk error occurs.
    /// </exception>
    /// <exception cref="T:System.ArgumentException">
    /// The stream is closed or an error occurred while trying to determine the state of the stream.
    /// </exception>
    /// <exception cref="T:System.ArgumentNullException">
    /// <paramref name="buffer"/> is null.
    /// </exception>
    /// <exception cref="T:System.NotSupportedException">
    /// The current stream implementation does not support the write operation.
    /// </exception>
    /// <exception cref="T:System.ObjectDisposedException">
    /// Methods were called after the stream was closed.
    /// </exception>
    public override IAsyncResult BeginWrite(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// When overridden in a derived class, clears all buffers for this stream and causes any buffered data to be written to the underlying device.
    /// </summary>
    /// <exception cref="T:System.IO.IOException">
    /// An I/O error occurs.
    /// </exception>
    /// <exception cref="T:System.ObjectDisposedException">
    /// Methods were called after the stream was closed.
    /// </exception>
    public override void Flush()
    {
      _UnderlyingStream.Flush();
    }

    /// <summary>
    /// When overridden in a derived class, reads a sequence of bytes from the current stream and advances the position within the stream by the number of bytes read.
    /// </summary>
    /// <param name="buffer">An array of bytes. When this method returns, the buffer contains the specified byte array with the values between <paramref name="offset"/> and (<paramref name="offset"/> + <paramref name="count"/> - 1) replaced by the bytes read from the current source.</param>
    /// <param name="offset">The zero-based byte offset in <paramref name="buffer"/> at which to begin storing the data read from the current stream.</param>
    /// <param name="count">The maximum number of bytes to be read from the current stream.</param>
    /// <returns>
    /// The total number of bytes read into the buffer. This can be less than the number of bytes requested if that many bytes are not currently available, or zero (0) if the end of the stream has been reached.
    /// </returns>
    /// <exception cref="T:System.ArgumentException">
    /// The sum of <paramref name="offset"/> and <paramref name="count"/> is larger than the buffer length.
    /// </exception>
    /// <exception cref="T:System.ArgumentNullException">
    /// <paramref name="buffer"/> is null.
    /// </exception>
    /// <exception cref="T:System.ArgumentOutOfRangeException">
    /// <paramref name="offset"/> or <paramref name="count"/> is negative.
    /// </exception>
    /// <exception cref="T:System.IO.IOException">
    /// An I/O error occurs.
    /// </exception>
    /// <exception cref="T:System.NotSupportedException">
    /// The stream does not support reading.
    /// </exception>
    /// <exception cref="T:System.ObjectDisposedException">
    /// Methods were called after the stream was closed.
    /// </exception>
    public override int Read(byte[] buffer, int offset, int count)
    {
      var result = 0;
      // Position is taken once up front. Each of the three segments below is bounded against it
      // plus the bytes already read.
      var originalPosition = Position;

      // First segment: underlying bytes up to the marker end, capped so a read never crosses into
      // the insert.
      if (originalPosition < _InsertPosition)
      {
        // Read from the underlyingStream
        result += _UnderlyingStream.Read(buffer, offset, Math.Min(count, (int)(_InsertPosition - originalPosition)));
      }

      // Second segment: the inserted bytes, placed right after what was read so far.
      if (count - result > 0 && originalPosition + result < _InsertPosition + _InsertLength)
      {
        // Read from the insertStream
        result += _InsertStream.Read(buffer, offset + result, Math.Min(count - result, (int)_InsertLength));
      }

      // Third segment: the underlying bytes after the marker, capped by the remaining logical
      // length.
      if (count - result > 0)
      {
        // Read from the underlyingStream
        result += _UnderlyingStream.Read(buffer, offset + result, Math.Min(count - result, (int)(_Length - (originalPosition + result))));
      }

      return result;
    }

    /// <summary>
    /// When overridden in a derived class, sets the position within the current stream.
    /// </summary>
    /// <param name="offset">A byte offset relative to the <paramref name="origin"/> parameter.</param>
    /// <param name="origin">A value of type <see cref="T:System.IO.SeekOrigin"/> indicating the reference point used to obtain the new position.</param>
    /// <returns>
    /// The new position within the current stream.
    /// </returns>
    /// <exception cref="T:System.ArgumentOutOfRangeException">
    /// The <see cref="ParameterInsertingStream"/> is not supported for the <see cref="SeekOrigin.End"/>, meaning the 'insert' will override anything appended to the end of the existing stream.
    /// </exception>
    public override long Seek(long offset, SeekOrigin origin)
    {
      long newPosition;
      var originalPosition = Position;

      switch (origin)
      {
        case SeekOrigin.Begin:
          newPosition = offset;
          break;
        case SeekOrigin.Current:
          newPosition = Position + offset;
          break;
        case SeekOrigin.End:
          // The offset is added to the end, so moving back takes a negative offset: -2 on a
          // 10-byte view gives position 8.
          newPosition = _Length + offset;
          break;
        default:
          throw new ArgumentOutOfRangeException("origin");
      }
      // The branches below move the stream that owns the target region and park the other one, so
      // Position stays the sum of both.
      if (newPosition < _InsertPosition)
      {
        _UnderlyingStream.Seek(newPosition, SeekOrigin.Begin);
        // When coming from at or past the marker, the insert stream has been read, so it is
        // rewound to 0.
        if (!(originalPosition < _InsertPosition))
        {
          _InsertStream.Seek(0, SeekOrigin.Begin);
        }
      }
      else if (newPosition < (_InsertPosition + _InsertLength))
      {
        _InsertStream.Seek(newPosition - _InsertPosition, SeekOrigin.Begin);
        if (originalPosition < _InsertPosition || originalPosition >= (_InsertPosition + _InsertLength))
        {
          // When coming from outside the insert, the underlying stream is moved to the marker end
          // so the sum lands inside the insert.
          _UnderlyingStream.Seek(_InsertPosition, SeekOrigin.Begin);
        }
      }
      else
      {
        // Past the insert, logical positions are larger than underlying ones by _InsertLength.
        _UnderlyingStream.Seek(newPosition - _InsertLength, SeekOrigin.Begin);
        if (originalPosition < (_InsertPosition + _InsertLength))
        {
          // Marks the insert as fully read so its position adds exactly _InsertLength.
          _InsertStream.Seek(0, SeekOrigin.End);
        }
      }

      return newPosition;
    }

    /// <summary>
    /// When overridden in a derived class, sets the length of the current stream.
    /// </summary>
    /// <exception cref="NotSupportedException">
    ///   <para>This method is not supported for <see cref="ParameterInsertingStream" /></para>
    /// </exception>
    public override void SetLength(long value)
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// When overridden in a derived class, writes a sequence of bytes to the current stream and advances the current position within this stream by the number of bytes written.
    /// </summary>
    /// <param name="buffer">An array of bytes. This method copies <paramref name="count"/> bytes from <paramref name="buffer"/> to the current stream.</param>
    /// <param name="offset">The zero-based byte offset in <paramref name="buffer"/> at which to begin copying bytes to the current stream.</param>
    /// <param name="count">The number of bytes to be written to the current stream.</param>
    /// <exception cref="T:System.ArgumentException">
    /// The sum of <paramref name="offset"/> and <paramref name="count"/> is greater than the buffer length.
    /// </exception>
    /// <exception cref="T:System.ArgumentNullException">
    /// <paramref name="buffer"/> is null.
    /// </exception>
    /// <exception cref="T:System.ArgumentOutOfRangeException">
    /// <paramref name="offset"/> or <paramref name="count"/> is negative.
    /// </exception>
    /// <exception cref="T:System.NotSupportedException">
    /// The stream does not support writing.
    /// </exception>
    /// <exception cref="NotSupportedException">
    ///   <para>This method is not supported for <see cref="ParameterInsertingStream" /></para>
    /// </exception>
    public override void Write(byte[] buffer, int offset, int count)
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Writes a byte to the current position in the stream and advances the position within the stream by one byte.
    /// </summary>
    /// <param name="value">The byte to write to the stream.</param>
    /// <exception cref="NotSupportedException">
    ///   <para>This method is not supported for <see cref="ParameterInsertingStream" /></para>
    /// </exception>
    public override void WriteByte(byte value)
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Releases the unmanaged resources used by the <see cref="T:System.IO.Stream" /> and optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
      // Neither stream is disposed here, so the caller that passed them in keeps ownership. After
      // disposal any member that touches them throws NullReferenceException.
      _InsertStream = null;
      _UnderlyingStream = null;
      base.Dispose(disposing);
    }

    /// <summary>
    /// Tries the find insert position.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="insertAfterSearch">The insert after search.</param>
    /// <param name="result">The result.</param>
    /// <returns></returns>
    private static bool TryFindInsertPosition(Stream stream, byte[] insertAfterSearch, out long result)
    {
      result = 0;

      var success = false;

      var insertLength = insertAfterSearch.Length;
      var buf = new byte[insertLength];
      // result counts every byte consumed, so on success it is the offset just past the marker.
      var numRead = stream.Read(buf, 0, insertLength);
      result += numRead;

      if (numRead == insertLength)
      {
        do
        {
          success = true;
          for (var i = insertLength - 1; i > -1; i--)
          {
            if (buf[i] != insertAfterSearch[i])
            {
              success = false;
              break;
            }
          }

          if (!success)
          {
            // shift the buffer and read in the required number of bytes
            var index = Array.IndexOf(buf, insertAfterSearch[0], 1);
            int readLength;
            if (index > 0)
            {
              // This equals index. The bytes from the next occurrence of the marker's first byte
              // slide to the front, and index new bytes refill the tail. With marker length 4 and
              // a match at 2, 2 bytes are kept and 2 are read.
              readLength = insertLength - insertLength + index;
              Array.Copy(buf, index, buf, 0, insertLength - index);
            }
            else
            {
              // No later occurrence of the first byte, so the whole window is discarded and
              // refilled.
              readLength = insertLength;
            }

            numRead = stream.Read(buf, (insertLength - readLength), readLength);
            result += numRead;

            if (numRead != readLength)
            {
              // A short read means the end of the stream was reached without a match, and success
              // stays false.
              break;
            }
          }
        } while (!success);
      }
      else
      {
        // The stream is shorter than the marker.
        result = -1; // Indicate a mismatch
        success = false;
      }

      // Rewinds so reading the combined view starts from byte 0.
      stream.Seek(0, SeekOrigin.Begin);

      return success;
    }
  }
}
