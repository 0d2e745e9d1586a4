using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace System.Native
{
    // ReSharper disable InconsistentNaming

    public static partial class Win32
    {
        /// <summary>
        /// Gets the ip address of the specified uri host name.
        /// </summary>
        /// <param name="uri">The uri to look up the host name for.</param>
        /// <returns></returns>
        public static IPAddress NetGetIpAddress(Uri uri)
        {
            if (uri == null)
                throw new ArgumentNullException("uri");
            IPAddress result;
            // A host given as a dotted number is parsed directly, so no DNS lookup is made for it.
            if (!TryParseIpv4(uri.Host, out result))
                result = Dns.GetHostEntry(uri.Host).AddressList.FirstOrDefault();
            if (result == null)
                throw new InvalidOperationException("Unable to determine IP address");
            return result;
        }

        /// <summary>
        /// Gets the ip address of the specified uri host name.
        /// </summary>
        /// <param name="uri">The uri to look up the host name for.</param>
        /// <param name="timeout">The timeout length.</param>
        /// <returns></returns>
        public static IPAddress NetGetIpAddress(Uri uri, TimeSpan timeout)
        {
            // This overload does not check uri for null, so a null uri fails with a
            // NullReferenceException.
            IAsyncResult at = Dns.BeginGetHostEntry(uri.Host, null, null);
            // The wait is limited but the lookup itself is not cancelled; a timeout only stops
            // this method from waiting.
            bool signalled = at.AsyncWaitHandle.WaitOne((int)timeout.TotalMilliseconds, false);
            if (!signalled)
                throw new TimeoutException("Timeout getting host entry");
            IPAddress result;
            try
            {
                IPHostEntry entry = Dns.EndGetHostEntry(at);
                if (entry == null || entry.AddressList == null || (entry.AddressList.Length == 0))
                    throw new InvalidOperationException("Invalid host");
                result = entry.AddressList[0];
            }
            catch (Exception exception)
            {
                // Any lookup failure, including the empty-address case thrown just above, is
                // wrapped in one exception type.
                throw new InvalidOperationException("Invalid host", exception);
            }
            return result;
        }

        /// <summary>
        /// Checks to determine if the remote host defined by <paramref name="uri" /> can be reached or otherwise is available.
        /// </summary>
        /// <param name="uri">The uri to check.</param>
        /// <returns><c>true</c> if remote host defined by <paramref name="uri" /> can be established and reached; otherwise <c>false</c>.</returns>
        public static bool NetInternetCheckConnection(Uri uri)
        {
            // Uses a 60-second limit for both the DNS lookup and the connect.
            return NetInternetCheckConnection(uri, TimeSpan.FromSeconds(60));
        }

        /// <summary>
        /// Checks to determine if the remote host defined by <paramref name="uri" /> can be reached or otherwise is available.
        /// </summary>
        /// <param name="uri">The uri to check.</param>
        /// <param name="timeout">The timeout length.</param>
        /// <returns><c>true</c> if remote host defined by <paramref name="uri" /> can be established and reached; otherwise <c>false</c>.</returns>
        public static bool NetInternetCheckConnection(Uri uri, TimeSpan timeout)
        {
            if (uri == null)
                throw new ArgumentNullException("uri");
            bool result;
            try
            {
                IPAddress ip = NetGetIpAddress(uri, timeout);
                using (Socket socket = new Socket(ip.AddressFamily, SocketType.Stream, ProtocolType.Tcp))
                {
                    IPEndPoint remoteEndPoint = new IPEndPoint(ip, uri.Port);
                    // The same timeout is applied again to the connect, so the total wait can be
                    // up to twice the timeout.
                    SocketConnect(socket, remoteEndPoint, timeout);
                    result = socket.Connected;
                }
            }
            catch
            {
                // Every failure, including timeouts and bad hosts, is reported as not reachable
                // rather than thrown.
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Accepts the short inet_aton forms such as 10.1 or 0x7f.1 as well as a.b.c.d, with octal
        /// and hex parts.
        /// </summary>
        private static bool TryParseIpv4(string ip, out IPAddress value)
        {
            bool success = false;
            value = null;
            if (!string.IsNullOrEmpty(ip))
            {
                try
                {
                    success = true;
                    // Anything after the first space is ignored.
                    int i = ip.IndexOf(' ');
                    if (i != -1)
                        ip = ip.Substring(0, i);
                    // A trailing dot is rejected, which leaves value null, so the parse reports
                    // failure.
                    if (ip.Length > 0 && ip[ip.Length - 1] != '.')
                    {
                        string[] subnets = ip.Split('.');
                        if (subnets.Length < 5)
                        {
                            long v = 0;
                            for (int j = 0; j < subnets.Length; j++)
                            {
                                long subnetValue;
                                if (!TryParseSubnet(subnets[j], out subnetValue))
                                {
                                    success = false;
                                    break;
                                }
                                if (j == subnets.Length - 1)
                                {
                                    // The last part fills all the remaining bytes: with two parts
                                    // it may go up to 2^24-1, with three up to 2^16-1.
                                    if (j != 0 && subnetValue >= (256 << (3 - j) * 8))
                                    {
                                        success = false;
                                        break;
                                    }
                                    if (subnetValue > 0x3FFFFFFFE)
                                    {
                                        success = false;
                                        break;
                                    }
                                    // Moves j to the last byte slot so that a short last part is
                                    // written right-aligned into the low bytes.
                                    j = 3;
                                }
                                else if (subnetValue >= 256L)
                                {
                                    success = false;
                                    break;
                                }
                                int n = 0;
                                while (subnetValue > 0L)
                                {
                                    // Bytes are placed into the IPAddress long as little-endian,
                                    // so the first octet ends up in the lowest byte.
                                    v |= (subnetValue & 0xFF) << (j - n << 3);
                                    n++;
                                    subnetValue /= 256L;
                                }
                            }
                            if (success)
                                value = new IPAddress(v);
                        }
                    }
                }
                catch (Exception)
                {
                    success = false;
                }
            }
            return success && value != null;
        }

        private static bool TryParseSubnet(string subnet, out long value)
        {
            bool success = false;
            value = 0L;
            if (!string.IsNullOrEmpty(subnet) && char.IsDigit(subnet[0]))
            {
                // A leading 0 marks hex (0x…) or octal; a lone "0" gives zero.
                if (subnet[0] == '0')
                {
                    if ((subnet.Length == 3 || subnet.Length == 4) &&
                        char.ToUpper(subnet[1], CultureInfo.InvariantCulture) == 'X')
                    {
                        // Hex parts may have one or two digits only, for example "0x1f" gives 31.
                        value = subnet.Length == 3 ? (byte)Uri.FromHex(subnet[2]) : (byte)(Uri.FromHex(subnet[2]) << 4 | Uri.FromHex(subnet[3]));
                        success = true;
                    }
                    else
                    {
                        success = true;
                        value = 0L;
                        for (int i = 1; i < subnet.Length; i++)
                        {
                            // In octal every digit after the leading 0 must be 0–7, so "08" is
                            // rejected.
                            if (subnet[i] < '0' || subnet[i] > '7')
                            {
                                success = false;
                                break;
                            }
                            value = (value << 3) + subnet[i] - 48L;
                        }
                    }
                }
                else
                {
                    // NumberStyles.None rejects signs, spaces and separators in decimal parts.
                    success = Int64CF.TryParse(subnet, NumberStyles.None, null, out value);
                }
            }
            return success;
        }
    }

    // ReSharper restore InconsistentNaming
}
