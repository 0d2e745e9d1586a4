/*
 * Exposes a connection state and an event for its changes.
 */
namespace System.Net.Ipc
{
    public interface IIpcConnectionStateNotifying
    {
        event EventHandler<IpcConnectionStateEventArgs> ConnectionStateChanged;

        IpcConnectionState ConnectionState { get; }
    }
}
