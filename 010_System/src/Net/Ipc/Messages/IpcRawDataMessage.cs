using System;

namespace System.Net.Ipc.Messages
{
	/// <summary>
	/// Represents an <see cref="IpcMessage"/> subclass that contains a raw <see cref="Byte"/> array of data.
	/// </summary>
	[Serializable]
	public class IpcRawDataMessage : IpcMessage
	{
		#region Properties
		/// <summary>
		/// Gets or sets an array of data that was sent in the message.
		/// </summary>
		public byte[] MessageData { get; set; }
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="IpcRawDataMessage"/> class.
		/// </summary>
		public IpcRawDataMessage() { }
		/// <summary>
		/// Initializes a new instance of the <see cref="IpcRawDataMessage"/> class.
		/// </summary>
		/// <param name="messageData">
		/// The raw <see cref="byte"/> array that makes up the data to be sent in the message.
		/// </param>
		public IpcRawDataMessage(byte[] messageData)
			: this(messageData, null) { }
		/// <summary>
		/// Initializes a new instance of the <see cref="IpcRawDataMessage"/> class.
		/// </summary>
		/// <param name="messageData">
		/// The raw <see cref="byte"/> array that makes up the data to be sent in the message.
		/// </param>
		/// <param name="repliedMessageId">
		/// The unique identifier of the message that this message replies to.
		/// </param>
		public IpcRawDataMessage(byte[] messageData, Guid? repliedMessageId)
			: base(repliedMessageId)
		{
			// The array is stored as given; a null value is allowed.
			MessageData = messageData;
		}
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
			// Null data is reported as 0 bytes so ToString never throws.
			var messageDataLength = MessageData == null ? 0 : MessageData.Length;
			// Nullable Guid formats like its value when it has one, so the "b" braces format still
			// applies.
			return RepliedMessageId.HasValue
				? String.Format("IpcRawDataMessage [{0:b}] Replied To [{1:b}]: {2} bytes",
					MessageId, RepliedMessageId, messageDataLength)
				: String.Format("IpcRawDataMessage [{0:b}]: {1} bytes",
					MessageId, messageDataLength);
		}
		#endregion
	}
}
