using System;

namespace System.Net.Ipc.Messages
{
    /// <summary>
    /// Represents an acknowledgement of a received message.
    /// </summary>
    [Serializable]
    public class IpcAcknowledgement : IpcMessage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IpcAcknowledgement" /> class.
        /// </summary>
        public IpcAcknowledgement()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IpcAcknowledgement" /> class.
        /// </summary>
        /// <param name="repliedMessageId">The id of the message that is replied by the current message.</param>
        public IpcAcknowledgement(Guid? repliedMessageId)
            : base(repliedMessageId)
        {
        }
    }
}
