using System.Net.Ipc.Channels;
using System.Net.Ipc.Messengers;

namespace System.Net.Ipc.Clients
{
    /// <summary>
    /// A messenger for a single client that the owner can disconnect.
    /// </summary>
    public interface IIpcClient : IIpcMessenger
    {
        /// <summary>
        /// Disconnects the client.
        /// </summary>
        void Disconnect();
    }
}
