using System.Linq;
using System.Net.NetworkInformation;

namespace DriverLicense
{
    /// <summary>
    /// Fingerprint of the machine a hardware-locked licence is compared with: the physical
    /// addresses of its network adapters, sorted.
    /// </summary>
    internal static class HWBinding
    {
        internal static string CreateFingerprint()
        {
            string[] macs = NetworkInterface.GetAllNetworkInterfaces()
                .Select(n => n.GetPhysicalAddress().ToString())
                .Where(m => m.Length > 0 && m.Trim('0').Length > 0)
                .Distinct().OrderBy(m => m).ToArray();
            if (macs.Length == 0)
                throw new ContextualException("No network adapter address could be read.");
            return string.Join(",", macs);
        }
    }
}
