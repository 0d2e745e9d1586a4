/*
 * Splits an "address:port" string at its last colon and passes the left part to
 * IPAddressCF.TryParse and the right part to Int32CF.TryParse; it returns true with an IPEndPoint
 * only when both succeed and the port lies in 0..65535.
 */
using System.Linq;

namespace System.Net
{
	public static class IPEndPointParser
	{
		public static bool TryParse(string endpointstring, out IPEndPoint result)
		{
			result = null;

			var separators = endpointstring.Split(':');

			if (separators.Length >= 2)
			{
				// Rejoining every piece except the last keeps the colons inside IPv6 text; for
				// example, "::1:80" splits into "", "", "1", "80", which gives the address "::1"
				// and the port "80".
				var address = string.Join(":", separators.Take(separators.Length - 1).ToArray());

				if (IPAddressCF.TryParse(address, out IPAddress ipaddress))
				{
					if (Int32CF.TryParse(separators[separators.Length - 1], out var port))
					{
						if (port < 0 || port > ushort.MaxValue)
							return false;

						result = new IPEndPoint(ipaddress, port);
						return true;
					}
				}
			}

			return false;
		}
	}
}
