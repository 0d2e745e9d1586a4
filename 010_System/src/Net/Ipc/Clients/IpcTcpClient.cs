/*
 * An IpcClient whose channel is a TCP channel to the given endpoint.
 */
namespace System.Net.Ipc.Clients
{
	public class IpcTcpClient : IpcClient
	{
		public IpcTcpClient(IPEndPoint endpoint)
			: base(new Channels.IpcTcpChannel(endpoint))
		{

		}
	}
}
