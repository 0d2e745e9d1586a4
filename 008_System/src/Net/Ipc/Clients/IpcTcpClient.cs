/*
 * Provides an IPC client whose channel is a TCP channel to the given endpoint.
 */
using System.Net.Ipc.Channels;

namespace System.Net.Ipc.Clients
{
	public class IpcTcpClient : IpcClient
	{
		public IpcTcpClient(IPEndPoint endpoint)
			: base(new IpcTcpChannel(endpoint))
		{
		}
	}
}
