/*
 * Supplies event data that carries a channel, and an abstract channel base. The base starts with
 * the default protocol from the provider. Its parameterless Connect and Disconnect call the timed
 * abstract versions with a -1 ms timeout.
 */
namespace System.Net.Ipc.Channels
{
	public class IpcChannelEventArgs : EventArgs
	{
		public IIpcChannel Channel
		{
			get;
			private set;
		}

		/// <summary>
		/// Rejects a null channel, so handlers can read Channel without a null check.
		/// </summary>
		internal IpcChannelEventArgs(IIpcChannel channel)
		{
			if (channel == null)
			{
				throw new ArgumentNullException("channel");
			}

			Channel = channel;
		}
	}
}

namespace System.Net.Ipc.Channels
{
	public abstract class IpcChannelBase : Messengers.IpcMessengerBase, IIpcChannel
	{
		private Protocols.IIpcProtocol _Protocol;

		public Protocols.IIpcProtocol Protocol
		{
			get
			{
				return _Protocol;
			}
			set
			{
				_Protocol = value;
			}
		}
		public abstract EndPoint RemoteEndPoint
		{
			get;
		}

		protected IpcChannelBase()
		{
			Protocol = Protocols.IpcProtocolProvider.Default.CreateProtocol();
		}

		public abstract void Disconnect(TimeSpan timeout);
		public abstract void Connect(TimeSpan timeout);

		public void Connect()
		{
			Connect(TimeSpan.FromMilliseconds(-1));
		}
		public void Disconnect()
		{
			Disconnect(TimeSpan.FromMilliseconds(-1));
		}
	}
}
