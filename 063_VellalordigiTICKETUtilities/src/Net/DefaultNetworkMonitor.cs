/*
 * Tracks which network resources the machine can reach, kept as a set of flags: a local network,
 * the internet address and the customer server address. Callers either call Refresh or read
 * ConnectionState, and the first read starts a full check on its own. A check marks the state as
 * Refreshing, starts listening to system network-change events, and then probes on a thread-pool
 * thread. Network address or availability changes start a lighter check. Each change of state
 * raises ConnectionStateChanged on the thread pool. An integer flag lets only one check run at a
 * time.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Native;
using System.ServiceModel;
using System.Threading;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Utilities.Net
{
	[ DefaultInterfaceImplementation (typeof(IConfigurableNetworkMonitor))]
	public class DefaultNetworkMonitor : Disposable, IConfigurableNetworkMonitor
	{

		/// <summary>
		/// A private class do that the refresh thread can get aquatinted with how it should operate.
		/// </summary>
		private class RefreshContext
		{
			/// <summary>
			/// When true, both addresses are probed even if no network interface is found.
			/// </summary>
			public bool ForceCheckAll { get; set; }
			public NetworkConnectionStates PreviousState { get; set; }
			public DateTime TimeoutOn { get; set; }
		}

		//These members make sure that we only have one refresh thread running at a time. The IsRefreshing property
		//is required in order for the CompareExchange method to work properly.
		private int _IsRefreshing;

		//Set *only* through the ConnectionState property. Default value is None.
		private NetworkConnectionStates _ConnectionState;

		/// <summary>
		/// Set to 1 while the handlers are attached to the NetworkChange events, so they are added
		/// only once and removed only once.
		/// </summary>
		private int _IsMonitoring;
		/// <summary>
		/// Flips to 1 on the first read of ConnectionState, so that read is the only one that
		/// starts a check on its own.
		/// </summary>
		private int _IsConnectionStateSet;

		public DefaultNetworkMonitor(Uri internetUri, Uri customerServerUri)
		{

			InternetUri = internetUri;
			CustomerServerUri = customerServerUri;

		}



		#region INetworkMonitor Members


		public event EventHandler<ValueChangedEventArgs<NetworkConnectionStates>> ConnectionStateChanged;

		public NetworkConnectionStates ConnectionState
		{
			// On the first read the value returned is usually Refreshing, because the check it
			// starts sets that state before it probes.
			get
			{
				EnsureConnectionStateSet();
				return _ConnectionState;
			}
			private set
			{
				// An event is raised only for a real change. The handler reads the field when it
				// runs, so it reports the value current at that moment.
				if (_ConnectionState != value)
				{
					_ConnectionState = value;
					ThreadPool.QueueUserWorkItem(OnConnectionStateChanged);
				}
			}
		}

		public Uri InternetUri { get; set; }
		public Uri CustomerServerUri { get; set; }


		public void Refresh()
		{
			RefreshAsync(true);
		}

		private void RefreshAsync(bool forceCheckAll)
		{
			// If a check is already running, the call is dropped rather than queued.
			if (Interlocked.CompareExchange(ref _IsRefreshing, 1, 0) == 0)
			{
				ConnectionState = NetworkConnectionStates.Refreshing;
				EnsureEventListeners();
				if (forceCheckAll)
				{
					LogNetworkStats(false);
				}
				var context =
					new RefreshContext
					{
						ForceCheckAll = forceCheckAll,
						TimeoutOn = DateTime.UtcNow.AddSeconds(30),
						PreviousState = _ConnectionState
					};

				// The probes can wait up to 30 seconds for each address, so they run off the
				// caller's thread.
				ThreadPool.QueueUserWorkItem(junk => RefreshThread(context));

			}
		}

		private void OnConnectionStateChanged(object state)
		{
			var evt = ConnectionStateChanged;
			if (evt != null)
			{
				evt(this, new ValueChangedEventArgs<NetworkConnectionStates>(_ConnectionState));
			}
		}

		private void OnNetworkChanged(object sender, EventArgs e)
		{
			RefreshAsync(false);
		}

		private void LogNetworkStats(bool afterRefresh)
		{
		}

		private void EnsureEventListeners()
		{
			// Listening starts with the first refresh, not at construction.
			if (Interlocked.CompareExchange(ref _IsMonitoring, 1, 0) == 0)
			{
				NetworkChange.NetworkAvailabilityChanged += OnNetworkChanged;
				NetworkChange.NetworkAddressChanged += OnNetworkChanged;
			}
		}

		protected override void Dispose(bool disposing)
		{
			RemoveEventListeners();
			base.Dispose(disposing);
		}

		#endregion

		#region Helpers

		private void EnsureConnectionStateSet()
		{
			if (Interlocked.CompareExchange(ref _IsConnectionStateSet, 1, 0) == 0)
			{
				RefreshAsync(true);
			}
		}

		private void RemoveEventListeners()
		{
			// Swaps 1 to 0, so calling Dispose again does not detach the handlers a second time.
			if (Interlocked.CompareExchange(ref _IsMonitoring, 0, 1) == 1)
			{
				NetworkChange.NetworkAvailabilityChanged -= OnNetworkChanged;
				NetworkChange.NetworkAddressChanged -= OnNetworkChanged;
			}
		}

		private static bool IsNetworkConnection
		{
			get
			{
				return NetworkInterface.GetIsNetworkAvailable() &&
					NetworkInterface.GetAllNetworkInterfaces().Any(x => x.IsValid());
			}
		}

		private void RefreshThread(RefreshContext context)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}

			NetworkConnectionStates state;
			try
			{
				state = IsNetworkConnection ? NetworkConnectionStates.Network : NetworkConnectionStates.None;
				// With no network and no forced check, the state stays None and neither address is
				// probed. Example: network up, internet reachable, customer server not gives
				// Network|Internet.
				if (context.ForceCheckAll || (state & NetworkConnectionStates.Network) != 0)
				{
					state |= TryConnect(InternetUri, TimeSpan.FromSeconds(30))
						? NetworkConnectionStates.Internet
						: NetworkConnectionStates.None;

					state |= TryConnect(CustomerServerUri, TimeSpan.FromSeconds(30))
						? NetworkConnectionStates.CustomerServer
						: NetworkConnectionStates.None;
				}

			}
			catch (Exception ex)
			{
				// Any failure during detection is reported as no connectivity at all.
				state = NetworkConnectionStates.None;
				//Can't use the Exception Boudry -- this thing could cause an infinite loop.
				ExceptionHandler.Handle(ex);
			}

			ConnectionState = state;

			if (context.ForceCheckAll)
			{
				LogNetworkStats(true);
			}

			// Clears the guard last, so another check can start only after this result has been
			// published.
			Interlocked.Exchange(ref _IsRefreshing, 0);
		}

		private static bool TryConnect(Uri uri, TimeSpan timeout)
		{
			bool result;

			try
			{
				// A direct attempt that throws counts as unreachable. Only then is the address
				// retried through the proxy that the default web proxy picks for it, when there is
				// one.
				result = Win32.NetInternetCheckConnection(uri, timeout);
			}
			catch
			{
				result = false;
			}

			if (!result)
			{
				try
				{
					//Try again with the proxy
					Uri proxyUri = WebRequest.DefaultWebProxy.GetProxy(uri);
					if (proxyUri != null)
					{
						result = Win32.NetInternetCheckConnection(proxyUri, timeout);
					}
				}
				catch
				{
					result = false;
				}
			}

			return result;
		}

		#endregion
	}
}
