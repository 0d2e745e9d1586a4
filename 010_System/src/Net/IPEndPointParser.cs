namespace System.Net
{
    using System.Linq;

    /// <summary>
    /// Utility class for parsing IP end points.
    /// </summary>
    public static class IPEndPointParser
    {
        /// <summary>
        /// Tries to parse an IPv4/IPv6 endpoint with port. e.g. 192.168.1.1:80 or [::1]:80
        /// </summary>
        /// <param name="endpointstring">The string containing the endpoint.</param>
        /// <param name="result">The resulting endpoint.</param>
        /// <returns>True if the endpoint can be parsed, otherwise false.</returns>
        public static bool TryParse(string endpointstring, out IPEndPoint result)
        {
            result = null;
            // A null endpointstring throws here rather than returning false.
            var colovals = endpointstring.Split(':');
            if (colovals.Length < 2)
            {
                return false;
            }

            IPAddress ipaddress;

            // Take the part before the last colon as the ip address.
            var addr = string.Join(":", colovals.Take(colovals.Length - 1).ToArray());

            if (IPAddress.TryParse(addr, out ipaddress))
            {
                int port;
                // Port 0 is accepted; the range matches what IPEndPoint allows.
                if (int.TryParse(colovals.Last(), out port) && port >= 0 && port <= 65535)
                {
                    result = new IPEndPoint(ipaddress, port);
                }
            }

            return result != null;
        }
    }
}
