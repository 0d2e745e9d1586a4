/*
 * Builds SocketExceptions for serial-port client return codes and state codes, each carrying the
 * same socket error number together with the code and the place it arose.
 */
using System.Net.Bluetooth.Errors;
using System.Net.Sockets;

namespace System.Net.Bluetooth.Stacks.Widcomm
{
	internal static class WidcommSerialPortSocketExceptions
	{
		internal const int SOCKET_ERROR_MISC = 10014;

		internal static SocketException Create(SPP_CLIENT_RETURN_CODE result, string location)
		{
			return new SerialPortClientReturnCodeSocketException(SOCKET_ERROR_MISC, result, location);
		}

		internal static SocketException Create(SPP_STATE_CODE result, string location)
		{
			return new SerialPortStateCodeSocketException(SOCKET_ERROR_MISC, result, location);
		}
	}
}
