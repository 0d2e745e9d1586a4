using System;

namespace System.Net.Ipc.Messages
{
    /// <summary>
    /// Represents a simple Ipc Message
    /// </summary>
    [Serializable]
    public class IpcMessage : IIpcMessage
    {
        #region Fields

        private Guid _MessageId;
        /// <summary>
        /// Null means this message is not a reply.
        /// </summary>
        private Guid? _RepliedMessageId;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the message ID for this message
        /// </summary>
        public Guid MessageId
        {
            get { return this._MessageId; }
            set { this._MessageId = value; }
        }

        /// <summary>
        /// Gets or sets the message ID of the message this instance replies to.
        /// </summary>
        public Guid? RepliedMessageId
        {
            get { return this._RepliedMessageId; }
            set { this._RepliedMessageId = value; }
        }

        #endregion 

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="IpcMessage"/> class.
        /// Also generates a new MessageID.
        /// </summary>
        public IpcMessage()
        {
            this.MessageId = Guid.NewGuid();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IpcMessage"/> class.
        /// Also generates a new MessageID.
        /// </summary>
        /// <param name="repliedMessageId">The message ID of the reply message.</param>
        public IpcMessage(Guid? repliedMessageId)
            : this()
        {
            this.RepliedMessageId = repliedMessageId;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this message.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            if (this.RepliedMessageId.HasValue)
            {
                // The "b" format writes each Guid in braces, which keeps the log lines easy to
                // match by eye.
                return String.Format("{0} [{1:b}] Replied To [{2:b}]", this.GetType().Name, this.MessageId, this.RepliedMessageId.Value);
            }

            return String.Format("{0} [{1:b}]", this.GetType().Name, this.MessageId);
        }

        #endregion

    }
}
