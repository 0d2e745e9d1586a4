/*
 * A serializable message carrying a text string plus the message and replied-to IDs held by
 * IpcMessage, with ToString formatting both.
 */
namespace System.Net.Ipc.Messages {
    /// <summary>
    /// Serializable message meant to use as a simple text message.
    /// </summary>
    /// <module name="System.Net" namespace="System.Net.Ipc.Messages">
    [Serializable]
    public class IpcTextMessage : IpcMessage {
        private string _Text;

        public string Text {
            get { return this._Text; }
            set { this._Text = value; }
        }

        public IpcTextMessage() {
        }
        /// <summary>
        /// Chains with a null reply ID, so RepliedMessageId has no value.
        /// </summary>
        public IpcTextMessage(string text) : this(text, null) {
        }
        public IpcTextMessage(string text, Guid? repliedMessageId)
            : base(repliedMessageId) {
            this.Text = text;
        }

        /// <summary>
        /// The b format writes each Guid in braces; the reply ID appears only when present.
        /// </summary>
        public override string ToString() {
            if(this.RepliedMessageId.HasValue) {
                return string.Format("IpcTextMessage [{0:b}] Replied To [{1:b}]: {2}", this.MessageId, this.RepliedMessageId.Value, this.Text);
            }
            return string.Format("IpcTextMessage [{0:b}]: {1}", this.MessageId, this.Text);
        }
    }
}
