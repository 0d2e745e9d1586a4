using System.Net.Ipc.Channels;
using System.Net.Ipc.Protocols;

namespace System.Net.Ipc
{
    /// <summary>
    /// Defines the different states for an IPC listener.
    /// </summary>
    public interface IIpcListenStateNotifying : IDisposable
    {
        /// <summary>
        /// Raised when the listen state of a listener is changed.
        /// </summary>
        event EventHandler<IpcListenStateEventArgs> ListenStateChanged;

        /// <summary>
        /// Gets the current listen state of the listener.
        /// </summary>
        IpcListenState ListenState { get; }

        /// <summary>
        /// Stop listening for/accepting inbound connections.
        /// </summary>
        void StopListening();

        /// <summary>
        /// Start listening for/accepting inbound connections.
        /// </summary>
        void StartListening();
    }

    /// <summary>
    /// Arguments for '<see cref="IIpcListenStateNotifying.ListenStateChanged" />' events.
    /// </summary>
    public class IpcListenStateEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IpcListenStateEventArgs" /> class.
        /// </summary>
        /// <param name="listenState">The listen state.</param>
        public IpcListenStateEventArgs(IpcListenState listenState)
        {
            // The state is captured once, so handlers see the value that was set at the moment of
            // raising.
            ListenState = listenState;
        }

        /// <summary>
        /// Gets the listen state.
        /// </summary>
        public IpcListenState ListenState { get; }
    }

    /// <summary>
    /// Defines the different states for an IPC listener.
    /// </summary>
    public enum IpcListenState
    {
        /// <summary>
        /// The listener is not listening and is not accepting connections.
        /// </summary>
        None = 0,

        /// <summary>
        /// The listener is stopping and is not accepting connections.
        /// </summary>
        Stopping = 1,

        /// <summary>
        /// The listener is starting but es not yet accepting connections.
        /// </summary>
        Starting = 2,

        /// <summary>
        /// The listener is listening/accepting connections.
        /// </summary>
        Listening = 3,
    }
}
