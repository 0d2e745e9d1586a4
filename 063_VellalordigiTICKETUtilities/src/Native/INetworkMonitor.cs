using System;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Utilities.Native
{
    /// <summary>
    /// Provides information about the Internet connection status and dispatches informative events.
    /// </summary>
    internal interface INetworkMonitor
    {
        /// <summary>
        /// Occurs when connection status changes.
        /// </summary>
        event EventHandler<ValueChangedEventArgs<NetworkConnectionStates>> ConnectionStateChanged;

        /// <summary>
        /// Gets the current connection state.
        /// </summary>
        NetworkConnectionStates ConnectionState { get; }

        /// <summary>
        /// Requests the connection state to be refreshed.
        /// </summary>
        void RefreshNetworkConnectionState();

        /// <summary>
        /// Gets or sets <see cref="Uri"/> dealing with customer server connections.
        /// </summary>
        Uri CustomerServerUri { get; set; }

        /// <summary>
        /// Gets or sets the gateway <see cref="Uri"/> used for testing internet connections.
        /// </summary>
        Uri InternetUri { get; set; }
    }
}
