using System;
using System.Net.Ipc.Channels;

namespace System.Net.Ipc.Messengers
{
    /// <summary>
    /// Defines a physical IPC end point that can send messages to and receive messages from another physical IPC end point.
    /// </summary>
    public interface IIpcMessenger : IIpcConnectionStateNotifying, IIpcListenStateNotifying
    {
        /// <summary>
        /// Gets the time of the last time a message was received via the current messenger.
        /// </summary>
        DateTime LastReceivedMessageTime { get; }

        /// <summary>
        /// Gets the time of the last time a message was sent via the current messenger.
        /// </summary>
        DateTime LastSentMessageTime { get; }

        /// <summary>
        /// Raised when a message is received via the current messenger.
        /// </summary>
        event EventHandler<Messages.IpcMessageEventArgs> MessageReceived;

        /// <summary>
        /// Writes a message into the messenger.
        /// </summary>
        /// <param name="message">The message object to send.</param>
        void SendMessage(Messages.IIpcMessage message);
    }
}
