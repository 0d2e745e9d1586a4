/*
 * Wraps one process-wide NetworkConnectionListener, built from AppConfig URIs during type
 * initialization, behind static members. The listener's state changes are re-raised through the
 * static ConnectionStateChanged event with a null sender. ConnectionState reports a forced value
 * when one is set, and the monitor's live value otherwise. The Is* properties each test one flag
 * of that result.
 */
using System;

using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Native;

namespace Vellalor.digiTICKET.Utilities {
    public static class Network {
        /// <summary>
        /// Built during static initialization, so the listener exists and its handler is wired
        /// before any member of Network is used.
        /// </summary>
        static readonly INetworkMonitor _NetworkMonitor = GetNetworkMonitor( AppConfig.InternetUri, AppConfig.BaseUri, OnNetworkConnectionStateChanged );
        
        static INetworkMonitor GetNetworkMonitor( Uri internetUri, Uri customerServerUri, EventHandler<ValueChangedEventArgs<NetworkConnectionStates>> onNetworkConnectionChangedHandler ) {
            var r = new NetworkConnectionListener( internetUri, customerServerUri );
            r.ConnectionStateChanged += onNetworkConnectionChangedHandler;
            return r;
        }

        static event EventHandler<ValueChangedEventArgs<NetworkConnectionStates>> _ConnectionStateChanged;
        public static event EventHandler<ValueChangedEventArgs<NetworkConnectionStates>> ConnectionStateChanged {
            add { _ConnectionStateChanged += value; }
            remove { _ConnectionStateChanged -= value; }
        }

        static NetworkConnectionStates? _ForcedState;
        public static NetworkConnectionStates ConnectionState {
            // A forced value takes precedence over the monitor, so RefreshConnectionState has no
            // visible effect on ConnectionState while one is set.
            get { return _ForcedState ?? _NetworkMonitor.ConnectionState; }
        }
        public static bool IsConnected {
            // Each Is* property masks a single flag, so combined states work: a state holding
            // Network and Internet but not CustomerServer gives IsInternetConnection true and
            // IsConnected false.
            get { return ( ConnectionState & NetworkConnectionStates.CustomerServer ) == NetworkConnectionStates.CustomerServer; }
        }
        public static bool IsInternetConnection {
            get { return ( ConnectionState & NetworkConnectionStates.Internet ) == NetworkConnectionStates.Internet; }
        }
        public static bool IsNetworkConnection {
            get { return ( ConnectionState & NetworkConnectionStates.Network ) == NetworkConnectionStates.Network; }
        }
        public static bool IsForced {
            get { return _ForcedState.HasValue; }
        }

        public static Uri CustomerServerUri {
            get { return _NetworkMonitor.CustomerServerUri; }
            set { _NetworkMonitor.CustomerServerUri = value; }
        }
        public static Uri InternetUri {
            get { return _NetworkMonitor.InternetUri; }
            set { _NetworkMonitor.InternetUri = value; }
        }

        static void OnNetworkConnectionStateChanged( object sender, ValueChangedEventArgs<NetworkConnectionStates> e ) {
            if( _ConnectionStateChanged != null ) {
                _ConnectionStateChanged( null, e );
            }
        }

        public static void RefreshConnectionState() {
            _NetworkMonitor.RefreshNetworkConnectionState();
        }

        /// <summary>
        /// Only stores the override; ConnectionStateChanged is not raised, because that event fires
        /// only from the monitor's handler.
        /// </summary>
        public static void ForceConnectionState( NetworkConnectionStates value ) {
            _ForcedState = value;
        }
    }
}
