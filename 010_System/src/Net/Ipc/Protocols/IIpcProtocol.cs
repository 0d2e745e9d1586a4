using System.IO;
using System.Net.Ipc.Messages;

namespace System.Net.Ipc.Protocols
{
    /// <summary>
    /// Defines a mechanism for reading and writing messages.
    /// </summary>
    public interface IIpcProtocol
    {
        /// <summary>
        /// Attempts to read a message from a stream.
        /// </summary>
        /// <param name="stream">The stream from which to read.</param>
        /// <param name="message">[Out] The successfully read message, or null if un-needed.</param>
        /// <returns><see langword="true" /> if message was successfully read from the stream; <see langword="false" />, otherwise.</returns>
        Boolean TryRead(Stream stream, out IIpcMessage message);

        /// <summary>
        /// Writes a message into the stream.
        /// </summary>
        /// <param name="message">The message to write.</param>
        /// <param name="outputStream">The stream into which to write.</param>
        void Write(IIpcMessage message, Stream outputStream);
    }
}
