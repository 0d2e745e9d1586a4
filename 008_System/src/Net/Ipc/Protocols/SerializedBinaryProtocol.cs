using System.IO;
using System.Net.Ipc.Messages;

namespace System.Net.Ipc.Protocols
{
	/// <summary>
	/// Defines standard serializable protocol.
	/// </summary>
	public abstract class SerializedBinaryProtocol : IIpcProtocol
	{
		/// <summary>
		/// 128 Megabytes.
		/// </summary>
		private const int MAX_MESSAGE_LENGTH = 1024 * 1024 * 128;

		/// <summary>
		/// Length of message length field in message's header.
		/// </summary>
		private const int MESSAGE_LENGTH_SIZE = 4;

		/// <summary>
		/// Start of message character.
		/// </summary>
		private const int START_OF_MESSAGE = 187;

		/// <summary>
		/// Returns <c>true</c> if stream contains a message; otherwise <c>false</c>.
		/// </summary>
		/// <param name="stream">The stream containing the message.</param>
		/// <param name="message">The decoded message.</param>
		public bool TryRead(Stream stream, out IIpcMessage message)
		{
			message = null;
			// Streams that cannot seek are rejected, because a partial message requires rewinding
			// to its start.
			if (stream != null && stream.CanRead && stream.CanSeek)
			{
				var startPos = stream.Position;
				uint length;
				// The message is decoded only once the whole body is buffered; otherwise the
				// position goes back so the same frame can be retried when more data arrives.
				if (TryReadMessageLength(stream, out length) && (stream.Length - stream.Position) >= length)
				{
					// The sub-stream limits deserialization to exactly the declared length.
					using (var subStream = new SubStream(stream, stream.Position, length))
						message = DeserializeMessage(subStream);
				}
				else
				{
					stream.Seek(startPos, SeekOrigin.Begin);
				}
			}
			return message != null;
		}

		/// <summary>
		/// Writes a message to output stream.
		/// </summary>
		/// <param name="message">The message to write.</param>
		/// <param name="outputStream">The message data destination output stream.</param>
		public void Write(IIpcMessage message, Stream outputStream)
		{
			// Start of message
			outputStream.WriteByte(START_OF_MESSAGE);

			// Prepeare for length
			var lengthStartPosition = outputStream.Position;
			// A four-byte gap is left for the length, which is filled in once the body has been
			// serialized.
			outputStream.Seek(MESSAGE_LENGTH_SIZE, SeekOrigin.Current);

			// Message data
			SerializeMessage(message, outputStream);

			// Get total message length
			var totalLength = (uint)(outputStream.Position - lengthStartPosition);
			// For example, a 100-byte body gives a total length of 104 and a message length of
			// 100.
			var messageLength = totalLength - MESSAGE_LENGTH_SIZE;

			// An oversized message has already been written to the stream when this throws.
			if (messageLength > MAX_MESSAGE_LENGTH)
				throw new IpcException(
					String.Format("Message is too big ({0} bytes). Max allowed length is {1} bytes.", messageLength, MAX_MESSAGE_LENGTH));

			// Output length
			outputStream.Seek(-(long)totalLength, SeekOrigin.Current);
			// The length is written in the platform's byte order, which matches the BitConverter
			// read in TryReadMessageLength only when both ends use the same order.
			var lengthData = BitConverter.GetBytes(messageLength);
			outputStream.Write(lengthData, 0, lengthData.Length);

			// Back to end pos
			outputStream.Seek(messageLength, SeekOrigin.Current);
		}

		/// <summary>
		/// Deserializes a message from the input stream.
		/// </summary>
		/// <param name="stream">The message data source stream.</param>
		/// <returns></returns>
		protected abstract IIpcMessage DeserializeMessage(Stream stream);

		/// <summary>
		/// Serializes a message to output stream.
		/// </summary>
		/// <param name="message">The message to serialize.</param>
		/// <param name="outputStream">The message data destination output stream.</param>
		protected abstract void SerializeMessage(IIpcMessage message, Stream outputStream);

		/// <summary>
		/// Tries to read message length from stream.
		/// </summary>
		/// <param name="stream">The message data source stream.</param>
		/// <param name="length">Length of data to follow (in bytes)</param>
		/// <returns></returns>
		private bool TryReadMessageLength(Stream stream, out uint length)
		{
			bool result = false;
			length = 0;
			int value;
			// The loop skips bytes until it finds a start marker; this is how it resynchronizes
			// after bad data.
			while ((value = stream.ReadByte()) > -1)
			{
				if (value == START_OF_MESSAGE)
				{
					// At least five bytes must follow the marker, the four length bytes and at
					// least one body byte, because a length of zero is rejected.
					if ((stream.Length - stream.Position) <= MESSAGE_LENGTH_SIZE)
						break;

					var bytes = ReadByteArray(stream, MESSAGE_LENGTH_SIZE);
					length = BitConverter.ToUInt32(bytes, 0);
					// An out-of-range length means the marker was a data byte, so the stream
					// rewinds to just after the marker and keeps scanning.
					if (length > 0 && length <= MAX_MESSAGE_LENGTH)
					{
						result = true;
						break;
					}
					else stream.Seek(-MESSAGE_LENGTH_SIZE, SeekOrigin.Current);
				}
			}
			return result;
		}

		/// <summary>
		/// Writes exactly <paramref name="length"/> bytes from the input stream to the specified byte array.
		/// </summary>
		/// <param name="stream">The message data source stream.</param>
		/// <param name="length">Length of data to follow (in bytes)</param>
		/// <returns>
		/// A byte array with <paramref name="length"/> size.
		/// </returns>
		/// <exception cref="System.IO.EndOfStreamException">Can not read from stream! Input stream is closed.</exception>
		private static byte[] ReadByteArray(Stream stream, ulong length)
		{
			var bytes = new byte[length];
			ulong offset = 0;
			while (offset < length)
			{
				// Stream.Read may return fewer bytes than requested, so the loop repeats until the
				// full length has been read.
				var readed = stream.Read(bytes, (int)offset, (int)(length - offset));
				if (readed <= 0)
					throw new EndOfStreamException("Can not read from stream! Input stream is closed.");
				offset += (ulong)readed;
			}
			return bytes;
		}
	}
}
