namespace System.Net.Ipc {
    /// <summary>
    /// Indicates a change of state for a connection.
    /// </summary>
    public class IpcConnectionStateEventArgs : EventArgs {
        private IpcConnectionState _State;

        /// <summary>
        /// Current state of the connection.
        /// </summary>
        public IpcConnectionState State {
            get { return this._State; }
            private set { this._State = value; }
        }

        /// <summary>
        /// Internal, so only this library raises connection state changes.
        /// </summary>
        internal IpcConnectionStateEventArgs(IpcConnectionState state) {
            this.State = state;
        }
    }
}
