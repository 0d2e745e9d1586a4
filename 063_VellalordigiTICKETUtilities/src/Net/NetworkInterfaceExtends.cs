/*
 * Decides whether a network interface looks usable for real traffic by chaining four checks
 * through the public IsValid extension. The status must be Up, the type must not be loopback or
 * tunnel, at least one DNS server must be configured, and the IPv4 counters must show bytes both
 * sent and received. The status check is the only one that logs. An exception while querying
 * properties or statistics counts as invalid and is not propagated.
 */
using System;
using System.Net.NetworkInformation;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Utilities.Net
{
    internal static class NetworkInterfaceExtends
    {
        /// <summary>
        /// Both counters must be above zero, so an interface with 1200 bytes received but 0 sent is
        /// rejected.
        /// </summary>
        private static bool HasActivity(NetworkInterface source)
        {
            bool result;
            try
            {
                IPv4InterfaceStatistics statistics = source.GetIPv4Statistics();
                result = (statistics.BytesReceived > 0
                       && statistics.BytesSent > 0);
            }
            catch
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// An exception while reading IP properties is treated the same as having no DNS servers.
        /// </summary>
        private static bool HasDnsAddress(NetworkInterface source)
        {
            bool result;
            try
            {
                result = source.GetIPProperties().DnsAddresses.Count > 0;
            }
            catch
            {
                result = false;
            }
            return result;
        }

        public static bool IsValid([NotNull] this NetworkInterface source)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            // && stops at the first failing check, so a Down interface is logged once and its DNS
            // and statistics are never queried.
            return (   IsValid(source.OperationalStatus)
                    && IsValid(source.NetworkInterfaceType)
                    && HasDnsAddress(source)
                    && HasActivity(source)
                   );
        }

        /// <summary>
        /// Only Up is valid; each other status leaves valid false and logs a line naming it.
        /// </summary>
        private static bool IsValid(OperationalStatus source)
        {
            bool valid = false;
            switch (source)
            {
                case OperationalStatus.Up:
                    valid = true;
                    break;
                case OperationalStatus.Down:
                    Log.Add("Network interface is down", LogMessageType.Normal);
                    break;
                case OperationalStatus.Testing:
                    Log.Add("Network interface is testing", LogMessageType.Normal);
                    break;
                case OperationalStatus.Unknown:
                    Log.Add("Network interface is unknown", LogMessageType.Normal);
                    break;
                case OperationalStatus.Dormant:
                    Log.Add("Network interface is dormant", LogMessageType.Normal);
                    break;
                case OperationalStatus.NotPresent:
                    Log.Add("Network interface not present", LogMessageType.Normal);
                    break;
                case OperationalStatus.LowerLayerDown:
                    Log.Add("Network interface is down because of lower level interface", LogMessageType.Normal);
                    break;
            }
            return valid;
        }

        /// <summary>
        /// Every type other than loopback and tunnel passes, including unknown ones.
        /// </summary>
        private static bool IsValid(NetworkInterfaceType source)
        {
            bool valid;
            switch (source)
            {
                case NetworkInterfaceType.Loopback:
                case NetworkInterfaceType.Tunnel:
                    valid = false;
                    break;
                default:
                    valid = true;
                    break;
            }
            return valid;
        }
    }
}
