using System;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Utilities.Native
{
	/// <summary>
	/// The network monitor behind Network: DefaultNetworkMonitor, with its states given in this
	/// namespace's NetworkConnectionStates flags.
	/// </summary>
	internal sealed class NetworkConnectionListener : INetworkMonitor
	{
		private readonly Net.DefaultNetworkMonitor _Monitor;

		public NetworkConnectionListener(Uri internetUri, Uri customerServerUri)
		{
			_Monitor = new Net.DefaultNetworkMonitor(internetUri, customerServerUri);
			_Monitor.ConnectionStateChanged += (sender, e) => ConnectionStateChanged?.Invoke(this, new ValueChangedEventArgs<NetworkConnectionStates>(Convert(e.Value)));
		}

		public event EventHandler<ValueChangedEventArgs<NetworkConnectionStates>> ConnectionStateChanged;

		public NetworkConnectionStates ConnectionState { get { return Convert(_Monitor.ConnectionState); } }

		public Uri CustomerServerUri { get { return _Monitor.CustomerServerUri; } set { _Monitor.CustomerServerUri = value; } }

		public Uri InternetUri { get { return _Monitor.InternetUri; } set { _Monitor.InternetUri = value; } }

		public void RefreshNetworkConnectionState()
		{
			_Monitor.Refresh();
		}

		private static NetworkConnectionStates Convert(Net.NetworkConnectionStates value)
		{
			var result = (NetworkConnectionStates)0;
			if ((value & Net.NetworkConnectionStates.Network) != 0) result |= NetworkConnectionStates.Network;
			if ((value & Net.NetworkConnectionStates.Internet) != 0) result |= NetworkConnectionStates.Internet;
			if ((value & Net.NetworkConnectionStates.CustomerServer) != 0) result |= NetworkConnectionStates.CustomerServer;
			if ((value & Net.NetworkConnectionStates.Forced) != 0) result |= NetworkConnectionStates.Forced;
			return result == 0 ? NetworkConnectionStates.None : result;
		}
	}
}
