using System;
using System.Net.Ipc.Messages;

namespace System.Net.Ipc.Messengers
{
	/// <summary>
	/// Represents an <see cref="EventArgs"/> subclass containing the contents of the message event.
	/// </summary>
	public class MessageEventArgs : EventArgs
	{
		/// <summary>
		/// Gets the message that is raising the event.
		/// </summary>
		public IIpcMessage Message { get; private set; }

		/// <summary>
		/// Creates a new <see cref="MessageEventArgs"/> instance containing the message event information.
		/// </summary>
		/// <param name="message">The message involved in the event.</param>
		public MessageEventArgs(IIpcMessage message)
		{
			// The message is stored as given; a null value is not rejected.
			Message = message;
		}
	}
}
