/*
 * IPC message that carries an arbitrary byte payload and can be marked as a reply to another
 * message through a nullable id handed to the base class. Its ToString gives a one-line summary:
 * the message id, the replied-to id when there is one, and the payload length.
 */
using System;
using System.Net.Sockets;
using System.Net.Ipc.Messages.MessageTypeManagement;

namespace System.Net.Ipc.Messages
{
  [Serializable]
  public class IpcRawDataMessage : IpcMessage
  {
    private byte[] _messageData;

    public byte[] MessageData
    {
      get
      {
        return _messageData;
      }
      set
      {
        _messageData = value;
      }
    }
    public IpcRawDataMessage() : base()
    {
    }
    /// <summary>
    /// Passing null as the replied id makes this a standalone message rather than a reply.
    /// </summary>
    public IpcRawDataMessage(byte[] messageData) : this(messageData, null) { }
    public IpcRawDataMessage(byte[] messageData, Guid? repliedMessageId) : base(repliedMessageId)
    {
      MessageData = messageData;
    }

    public override string ToString()
    {
      // A null payload is reported as 0 bytes, so ToString does not fail on a message whose data
      // was never set.
      var count = MessageData == null ? 0 : MessageData.Length;
      // The reply form of the text is chosen only when RepliedMessageId has a value; otherwise the
      // shorter form omits it.
      return (RepliedMessageId.HasValue ?
        String.Format("IpcRawDataMessage [{0:b}] Replied To [{1:b}]: {2} bytes",
        MessageId,
        RepliedMessageId,
        count)
        :
        String.Format("IpcRawDataMessage [{0:b}]: {1} bytes",
        MessageId,
        count)
        );
    }
  }
}
