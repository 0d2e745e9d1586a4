using System;

namespace System.Net.Ipc.Messages
{
	/// <summary>
	/// Represents a message that is sent over an IPC channel.
	/// </summary>
	[Serializable]
	public class IpcMessage : IIpcMessage
	{
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="IpcMessage"/> class.
		/// </summary>
		public IpcMessage()
		{
			// Every message gets a fresh Guid; the public setter lets a received message keep its
			// sender's id.
			MessageId = Guid.NewGuid();
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="IpcMessage"/> class.
		/// </summary>
		/// <param name="repliedMessageId">
		/// The unique identifier of the message that this message replies to.
		/// </param>
		public IpcMessage(Guid? repliedMessageId)
			: this()
		{
			// Null marks a new message; a value links this message as a reply.
			RepliedMessageId = repliedMessageId;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets a value indicating the unique identifier of the message.
		/// </summary>
		public Guid MessageId { get; set; }

		/// <summary>
		/// Gets the unique identifier of the message that this message is a reply to,
		/// or null if this message is a new message and not a reply to another.
		/// </summary>
		public Guid? RepliedMessageId { get; set; }
		#endregion

		#region Overrides
		/// <summary>
		/// Returns a <see cref="String"/> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="String"/> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			// The "b" format prints each Guid in braces.
			return RepliedMessageId.HasValue
				? String.Format("{0} [{1:b}] Replied To [{2:b}]",
					GetType().Name, MessageId, RepliedMessageId.Value)
				: String.Format("{0} [{1:b}]",
					GetType().Name, MessageId);
		}
		#endregion
	}
}
