using System;

namespace System.Net.Ipc.Messages
{
    /// <summary>
    /// Represents a ping request or a ping reply.
    /// </summary>
    [Serializable]
    public sealed class IpcPingMessage : IpcMessage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IpcPingMessage" /> class.
        /// </summary>
        public IpcPingMessage()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IpcPingMessage" /> class.
        /// </summary>
        /// <param name="repliedMessageId">The id of the message that is replied by the current message.</param>
        public IpcPingMessage(Guid? repliedMessageId)
            : base(repliedMessageId)
        {
        }
    }
}
