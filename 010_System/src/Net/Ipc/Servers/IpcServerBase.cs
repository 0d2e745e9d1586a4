using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Net.Ipc.Channels;
using System.Net.Ipc.Clients;
using System.Net.Ipc.Messages;
using System.Net.Ipc.Protocols;

namespace System.Net.Ipc.Servers
{
	/// <summary>
	/// Implements a basic Ipc server and manages its client connections.
	/// </summary>
	public abstract class IpcServerBase : IIpcServer
	{
		/// <summary>
		/// Created lazily as an ObservableCollection; its CollectionChanged handler wires and
		/// unwires client events, so every add and remove must go through this list.
		/// </summary>
		private IList<IIpcClient> _Clients;
		private IIpcProtocolProvider _ProtocolProvider;
		private IReadOnlyCollection<IIpcClient> _ReadOnlyClients;

		/// <summary>
		/// Raised when a message is recieved from a client.
		/// </summary>
		protected abstract void OnClientMessageReceived(IIpcClient client, IIpcMessage message);

		/// <summary>
		/// Gets a writable collection of the clients that are connected to the server.
		/// </summary>
		protected IList<IIpcClient> Clients
		{
			// Going through EnsureClients guarantees the change handler is attached before the
			// first client is added.
			get { EnsureClients(); return _Clients; }
		}

		/// <summary>
		/// Gets or sets the <see cref="IIpcListener"/> instance that listens for clients.
		/// </summary>
		internal IIpcListener Listener { get; private set; }

		/// <summary>
		/// Gets a <see cref="IIpcProtocolProvider"/> instance to use to assign clients' protocols.
		/// </summary>
		protected virtual IIpcProtocolProvider ProtocolProvider
		{
			// Falls back to IpcProtocolProvider.Default when nothing was assigned; subclasses may
			// override to supply their own provider.
			get { EnsureProtocolProvider(); return _ProtocolProvider; }
		}

		/// <summary>
		/// Creates a new <see cref="IpcServerBase"/> instance based on the specified listener.
		/// </summary>
		/// <param name="listener">The listener to use to listen for clients.</param>
		internal IpcServerBase(IIpcListener listener)
		{
			// Set reference
			Listener = listener;

			// Wireup events
			listener.ChannelConnected += OnChannelConnected;
			listener.ListenStateChanged += OnListenStateChanged;
		}
		public void Dispose()
		{
			// Clean-up
			Dispose(true);
			GC.SuppressFinalize(this);
		}


		/// <summary>
		/// Occurs when the <see cref="ListenState"/> property
		/// of the <see cref="IIpcListenStateNotifying"/> instance has changed.
		/// </summary>
		public event EventHandler<IpcListenStateEventArgs> ListenStateChanged;

		/// <summary>
		/// Gets the current listen state of the <see cref="IIpcListenStateNotifying"/> object.
		/// </summary>
		public IpcListenState ListenState
		{
			get { return Listener.ListenState; }
		}


		/// <summary>
		/// Starts listening for client connections.
		/// </summary>
		/// <exception cref="InvalidOperationException">
		/// An invalid <see cref="ListenState"/> transition has occurred.
		/// </exception>
		public void StartListening()
		{
			// Delegate call
			Listener.StartListening();
		}

		/// <summary>
		/// Stops listening for elient connections.
		/// </summary>
		/// <exception cref="InvalidOperationException">
		/// An invalid <see cref="ListenState"/> transition has occurred.
		/// </exception>
		public void StopListening()
		{
			// Delegate call
			Listener.StopListening();
		}

		/// <summary>
		/// Gets an observable collection of the clients connected to the server.
		/// </summary>
		IReadOnlyCollection<IIpcClient> IIpcServer.Clients
		{
			// The read-only view wraps the same underlying collection, so callers see adds and
			// removes live but cannot change the list.
			get { EnsureReadOnlyClients(); return _ReadOnlyClients; }
		}

		/// <summary>
		/// Gets the <see cref="System.Net.EndPoint"/> this server is listening for connections on.
		/// </summary>
		public EndPoint LocalEndpoint
		{
			get { return Listener.LocalEndpoint; }
		}
		#region Private
		private void EnsureClients()
		{
			if (_Clients != null) { return; }
			var local = new ObservableCollection<IIpcClient>();
			local.CollectionChanged += OnCollectionChanged;
			_Clients = local;
		}
		private void EnsureProtocolProvider()
		{
			if (_ProtocolProvider != null) { return; }
			_ProtocolProvider = IpcProtocolProvider.Default;
		}
		private void EnsureReadOnlyClients()
		{
			if (_ReadOnlyClients != null) { return; }
			// The cast holds only because EnsureClients always stores an ObservableCollection;
			// replacing that type would break this wrapper.
			_ReadOnlyClients = new ReadOnlyObservableCollection<IIpcClient>((ObservableCollection<IIpcClient>)Clients);
		}
		private void OnChannelConnected(object sender, IpcChannelEventArgs e)
		{
			// Snag a reference
			var channel = e.Channel;

			// Set the protocol
			channel.Protocol = ProtocolProvider.CreateProtocol();

			// Create the client
			var client = new IpcClient(channel);

			// Add the client to our listeners list
			Clients.Add(client);
		}
		/// <summary>
		/// Runs for each client added to Clients: opens a closed channel with a 10 second limit,
		/// hooks events, then starts listening if idle.
		/// </summary>
		private void OnClientAdded(IIpcClient client)
		{
			// Verify channel is connected.
			if (client.ConnectionState == IpcConnectionState.Closed)
			{
				// Connect it if its not already connected
				((IIpcChannel)client).Connect(TimeSpan.FromSeconds(10));
			}

			// Wireup state and message event handlers.
			client.ConnectionStateChanged += OnClientConnectionStateChanged;
			// Handlers are attached before StartListening so no early message or state change is
			// missed.
			client.MessageReceived += OnClientMessageReceived;

			// Verify client is also listening for messages.
			if (client.ListenState == IpcListenState.None)
			{
				// Start it if its not already listening
				client.StartListening();
			}
		}
		/// <summary>
		/// Raised when a clients <see cref="System.Net.Ipc.Messengers.IpcMessengerBase.ConnectionState"/>
		/// property has changed.
		/// </summary>
		protected virtual void OnClientConnectionStateChanged(object sender, IpcConnectionStateEventArgs e)
		{
			// The sender is always a client wired in OnClientAdded, so the cast holds for events
			// this server subscribed to.
			var client = (IIpcClient)sender;
			switch (e.State)
			{
			// A client already in the list is not added again, so its handlers are subscribed
			// only once.
			case IpcConnectionState.Open:
				// Add the connected client
				if (!Clients.Contains(client)) { Clients.Add(client); }
				break;
			case IpcConnectionState.Closed:
				// Remove the disconnected client
				Clients.Remove(client);
				break;
			case IpcConnectionState.Disconnecting:
				// Ignore state
				break;
			case IpcConnectionState.Connecting:
				// Ignore state
				break;
			default:
				// Any state outside the four known values is treated as a programming error.
				throw new ArgumentOutOfRangeException();
			}
		}
		private void OnClientMessageReceived(object sender, IpcMessageEventArgs e)
		{
			// Bubble-up event
			OnClientMessageReceived((IIpcClient)sender, e.Message);
		}
		private void OnClientRemoved(IIpcClient client)
		{
			// Unsubscribe events
			client.MessageReceived -= OnClientMessageReceived;
			client.ConnectionStateChanged -= OnClientConnectionStateChanged;
		}
		/// <summary>
		/// Reset carries no item lists, so clients dropped by a Clear would keep their event
		/// handlers.
		/// </summary>
		private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Verify not a reset call
			if (e.Action == NotifyCollectionChangedAction.Reset) { return; }

			// Remove old clients first
			if (e.OldItems != null)
			{
				// Removals are handled before additions so a Replace unwires the old client before
				// wiring the new one.
				foreach (IIpcClient client in e.OldItems)
				{
					OnClientRemoved(client);
				}
			}

			// Setup new clients second
			if (e.NewItems != null)
			{
				foreach (IIpcClient client in e.NewItems)
				{
					OnClientAdded(client);
				}
			}
		}
		private void OnListenStateChanged(object sender, IpcListenStateEventArgs e)
		{
			// Bubble-up event
			OnListenStateChanged(e);
		}
		/// <summary>
		/// Raised when the value of the <see cref="ListenState"/> property has changed.
		/// </summary>
		/// <param name="e">Information about the event.</param>
		protected virtual void OnListenStateChanged(IpcListenStateEventArgs e)
		{
			switch (e.ListenState)
			{
			case IpcListenState.None:
				// Stop and remove all clients
				IIpcClient client;
				// FirstOrDefault is re-read each pass because Remove changes the list; iterating
				// with foreach would throw on modification.
				while ((client = Clients.FirstOrDefault()) != null)
				{
					client.Disconnect();
					Clients.Remove(client);
				}
				break;
			case IpcListenState.Stopping:
				// Ignore state
				break;
			case IpcListenState.Starting:
				// Ignore state
				break;
			case IpcListenState.Listening:
				// Ignore state
				break;
			default:
				// Unknown listen states throw before subscribers are notified.
				throw new ArgumentOutOfRangeException("e");
			}

			// Bubble-up event
			var handler = ListenStateChanged;
			if (handler != null)
			{
				handler(this, e);
			}
		}
		#endregion

		#region Dispose
		/// <summary>
		/// Clean-up.
		/// </summary>
		~IpcServerBase()
		{
			// Clean-up
			Dispose(false);
		}
		/// <summary>
		/// Performs clean-up.
		/// </summary>
		/// <param name="disposing">A value indicating that Dispose was explicitly called.</param>
		protected virtual void Dispose(bool disposing)
		{
			// The null check makes a second Dispose, or the finalizer after Dispose, a no-op.
			if (Listener != null)
			{
				Listener.ChannelConnected -= OnChannelConnected;
				Listener.Dispose();
				Listener.ListenStateChanged -= OnListenStateChanged;
				// Cleared so later calls to ListenState, LocalEndpoint or StartListening fail with
				// a null reference instead of using a disposed listener.
				Listener = null;
			}
		}
		#endregion
	}
}
