using System;
using System.Linq;

namespace System.Net.Ipc.Messages
{
    /// <summary>
    /// Represents a message to or from an IPC end point.
    /// </summary>
    public interface IIpcMessage
    {
        /// <summary>
        /// Gets the unique message id.
        /// </summary>
        Guid MessageId { get; }

        /// <summary>
        /// Gets the id of the message replied by this message, or null if this is not a reply.
        /// </summary>
        Guid? RepliedMessageId { get; }
    }
}
