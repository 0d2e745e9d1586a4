using System.Net.Ipc.Messengers;
using System.Net.Ipc.Servers;

namespace System.Net.Ipc.Servers
{
	/// <summary>
	/// Represents a <see cref="IpcServerBase"/> subclass that operates over TCP protocol.
	/// This class is abstract.
	/// </summary>
	public abstract class IpcTcpServer : IpcServerBase
	{
		/// <summary>
		/// Creates a new <see cref="IpcTcpServer"/> instance.
		/// </summary>
		/// <param name="endpoint">
		/// The <see cref="IPEndPoint"/> that the server will listen on. If the
		/// value of this parameter is <see cref="IPAddress.Any"/>, the server
		/// will listen on all available network interfaces.
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// The value of the <paramref name="endpoint"/> parameter is null.
		/// </exception>
		protected IpcTcpServer(IPEndPoint endpoint)
			: base(new IpcTcpListener(endpoint))
		{
		}
	}
}
