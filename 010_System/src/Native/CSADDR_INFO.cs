/*
 * Mirrors a native socket address record that pairs local and remote addresses with a socket type
 * and protocol.
 */
using System.Net.Sockets;
using System.Runtime.InteropServices;
namespace System.Native
{
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    struct CSADDR_INFO
    {
        internal SOCKET_ADDRESS LocalAddr;
        internal SOCKET_ADDRESS RemoteAddr;
        internal SocketType SocketType;
        internal ProtocolType Protocol;
    }

}
