/*
 * Wraps one message for event handlers; the constructor rejects null and is only callable inside
 * this assembly, and handlers cannot reassign it.
 */
namespace System.Net.Ipc.Messages
{
  public class IpcMessageEventArgs : EventArgs
  {
    public IIpcMessage Message
    {
      get;
      private set;
    }

    internal IpcMessageEventArgs(IIpcMessage message)
    {
      if (message == null)
      {
        throw new ArgumentNullException("message");
      }

      this.Message = message;
    }
  }
}
