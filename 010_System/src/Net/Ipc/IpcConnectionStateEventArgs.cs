/*
 * Event data carrying the connection state that a change reported, read-only to handlers.
 */
namespace System.Net.Ipc
{
	public class IpcConnectionStateEventArgs : EventArgs
	{
		public IpcConnectionState State
		{
			get;
			private set;
		}

		internal IpcConnectionStateEventArgs(IpcConnectionState state)
		{
			State = state;
		}
	}
}
