namespace System.Net.Ipc.Protocols
{
  using System.IO;

  using Net.Ipc.Messages;

  /// <summary>
  /// A frame is one START_OF_MESSAGE byte, a 4-byte length in BitConverter byte order, then the
  /// serialized body. The length counts only the body.
  /// </summary>
  public abstract class SerializedBinaryProtocol : IIpcProtocol
  {
    private const int MAX_MESSAGE_LENGTH = 134217728; // 128 MB
    private const int MESSAGE_LENGTH_SIZE = sizeof(uint);
    private const int START_OF_MESSAGE = 0xBB;

    public bool TryRead(Stream stream, out IIpcMessage message)
    {
      message = null;

      // A null, unreadable or non-seekable stream returns false and is left untouched.
      if (stream != null && stream.CanRead && stream.CanSeek)
      {
        long streamPosition = stream.Position;

        uint messageLength;
        // The whole body must already be in the stream. Otherwise the position goes back to where
        // this call began, so a later call can retry once more bytes have arrived.
        if (this.TryReadMessageLength(stream, out messageLength) && ((stream.Length - stream.Position) >= messageLength))
        {
          using (var subStream = new SubStream(stream, stream.Position, messageLength))
          {
            message = this.DeserializeMessage(subStream);
          }
        }
        else
        {
          // reset to original position
          stream.Seek(streamPosition, SeekOrigin.Begin);
        }
      }

      return (message != null);
    }

    protected abstract IIpcMessage DeserializeMessage(Stream stream);

    public void Write(IIpcMessage message, Stream outputStream)
    {
      // write 1 byte to indicate the start of a message
      outputStream.WriteByte(START_OF_MESSAGE);

      // the position where we will write the message length
      long messageLengthPosition = outputStream.Position;

      // The output stream must be seekable, because these 4 bytes are a placeholder that is filled
      // in once the body size is known.
      outputStream.Seek(MESSAGE_LENGTH_SIZE, SeekOrigin.Current);

      this.SerializeMessage(message, outputStream);
      // the position where the message ends
      long messageEndPosition = outputStream.Position;

      // calculate length
      uint length = (uint)(messageEndPosition - messageLengthPosition);
      // The measured length includes the placeholder, so a 100-byte body gives 104 here and 100 as
      // messageLength.
      uint messageLength = length - 4;

      // verify message length
      if (messageLength > MAX_MESSAGE_LENGTH)
      {
        throw new IpcException(string.Format("Message is too big ({0} bytes). Max allowed length is {1} bytes.", messageLength, SerializedBinaryProtocol.MAX_MESSAGE_LENGTH));
      }

      // go back to the position where we should write the length
      outputStream.Seek(-length, SeekOrigin.Current);

      // write length, this is an overwrite of the length that was skipped previously
      byte[] lengthBytes = BitConverter.GetBytes(messageLength);

      outputStream.Write(lengthBytes, 0, lengthBytes.Length);

      // go back to the position where we finished writing the message
      outputStream.Seek(messageLength, SeekOrigin.Current);
    }

    protected abstract void SerializeMessage(IIpcMessage message, Stream outputStream);

    private bool TryReadMessageLength(Stream stream, out uint length)
    {
      bool success = false;
      length = 0;

      // read to the message begining
      int bite;
      while ((bite = stream.ReadByte()) > -1)
      {
        if (bite == START_OF_MESSAGE)
        {
          // read message length
          if (stream.Length - stream.Position <= MESSAGE_LENGTH_SIZE)
          {
            // check feasibility
            break;
          }

          byte[] lengthBytes = SerializedBinaryProtocol.ReadByteArray(stream, MESSAGE_LENGTH_SIZE);
          length = BitConverter.ToUInt32(lengthBytes, 0);
          // A zero or oversized length means this byte was not a real start marker.
          if (length > 0 && length <= MAX_MESSAGE_LENGTH)
          {
            success = true;
            break;
          }

          // Step back over the 4 length bytes so a real marker among them is still found.
          stream.Seek(-MESSAGE_LENGTH_SIZE, SeekOrigin.Current);
        }
      }

      return success;
    }

    private static byte[] ReadByteArray(Stream stream, ulong length)
    {
      byte[] bytes = new byte[length];

      ulong alreadyRead = 0;
      while (alreadyRead < length)
      {
        // Read may return fewer bytes than requested, so keep reading until all are in.
        int received = stream.Read(bytes, (int)alreadyRead, (int)(length - alreadyRead));

        // if 0 bytes at read something went wrong
        if (received <= 0)
        {
          throw new EndOfStreamException("Can not read from stream! Input stream is closed.");
        }

        alreadyRead += (uint)received;
      }

      return bytes;
    }
  }
}
