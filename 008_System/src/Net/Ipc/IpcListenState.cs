using System.Net.Ipc.Channels;

namespace System.Net.Ipc {
	/// <summary>
	/// Defines the current state of the listener.
	/// </summary>
	/// <module name="System.Net.Ipc" />
	public enum IpcListenState {
		/// <summary>
		/// Listener is not listening.
		/// </summary>
		None,
		/// <summary>
		/// Listener is starting to listen.
		/// </summary>
		Starting,
		/// <summary>
		/// Listener is listening for connections.
		/// </summary>
		Listening,
		/// <summary>
		/// Listener is stopping listening.
		/// </summary>
		Stopping
	}
}
