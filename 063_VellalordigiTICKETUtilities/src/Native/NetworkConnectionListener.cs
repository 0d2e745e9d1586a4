/*
 * Adapts Net.DefaultNetworkMonitor to INetworkMonitor by forwarding its state, URIs and refresh
 * calls to one wrapped instance.
 */
using System;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Utilities.Native
{
	/// <summary>
	/// The network monitor behind Network: DefaultNetworkMonitor behind this namespace's INetworkMonitor.
	/// </summary>
	internal sealed class NetworkConnectionListener : INetworkMonitor
	{
		private readonly Net.DefaultNetworkMonitor _Monitor;

		public NetworkConnectionListener(Uri internetUri, Uri customerServerUri)
		{
			_Monitor = new Net.DefaultNetworkMonitor(internetUri, customerServerUri);
			// Re-raises the inner event with this object as sender, so subscribers never see the
			// wrapped monitor.
			_Monitor.ConnectionStateChanged += (sender, e) => ConnectionStateChanged?.Invoke(this, e);
		}

		public event EventHandler<ValueChangedEventArgs<NetworkConnectionStates>> ConnectionStateChanged;

		public NetworkConnectionStates ConnectionState { get { return _Monitor.ConnectionState; } }

		public Uri CustomerServerUri { get { return _Monitor.CustomerServerUri; } set { _Monitor.CustomerServerUri = value; } }

		public Uri InternetUri { get { return _Monitor.InternetUri; } set { _Monitor.InternetUri = value; } }

		public void RefreshNetworkConnectionState()
		{
			_Monitor.Refresh();
		}
	}
}
