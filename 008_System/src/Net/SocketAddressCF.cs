using System.Net;
using System.Native;

namespace System.Net
{
	/// <summary>
	/// Provides a replacement for the internal SocketAddress class in the full .NET framework.
	/// </summary>
	/// <remarks>
	/// There are a couple of constants that indicate the sizes of the IPv4 and IPv6 sockaddr structures.
	/// </remarks>
	internal class SocketAddressCF
	{
		#region Constants
		// Size of an IPv6 sockaddr structure
		internal const int IPv6AddressSize = 28;
		// Size of an IPv4 sockaddr structure
		internal const int IPv4AddressSize = 16;

		#endregion

	}
}
