/*
 * Event data carrying the new listen state for ListenStateChanged.
 */
namespace System.Net.Ipc
{
	public class IpcListenStateEventArgs : EventArgs
	{
		public IpcListenState State
		{
			get;
			private set;
		}

		internal IpcListenStateEventArgs(IpcListenState state)
		{
			State = state;
		}
	}
}
