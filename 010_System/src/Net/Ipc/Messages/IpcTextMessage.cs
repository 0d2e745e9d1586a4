/*
 * A serializable message carrying text, optionally marked as a reply to another message's id.
 */
namespace System.Net.Ipc.Messages
{
	[Serializable]
	public class IpcTextMessage : IpcMessage
	{
		public IpcTextMessage() { }
		public IpcTextMessage(string text)
			: this(text, default(Guid?))
		{

		}
		public IpcTextMessage(string text, Guid? repliedMessageId)
			: base(repliedMessageId)
		{
			Text = text;
		}

		public string Text
		{
			get;
			set;
		}

		/// <summary>
		/// The "b" format writes each Guid in braces, and the reply part appears only when
		/// RepliedMessageId has a value.
		/// </summary>
		public override string ToString()
		{
			return RepliedMessageId.HasValue
				? string.Format("IpcTextMessage [{0:b}] Replied To [{1:b}]: {2}", MessageId, RepliedMessageId.Value, Text)
				: string.Format("IpcTextMessage [{0:b}]: {1}", MessageId, Text);
		}
	}
}
