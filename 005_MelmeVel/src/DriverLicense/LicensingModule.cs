/*
 * Shares one license object, and the invariant culture that culture-neutral parsing and formatting
 * uses.
 */
using System.Globalization;

namespace DriverLicense
{
    internal static partial class LicensingModule
    {
        internal static MelmeVel.DLIDLib.Licensing.LicenseInfo License = new MelmeVel.DLIDLib.Licensing.LicenseInfo();
        internal static CultureInfo Culture = CultureInfo.InvariantCulture;
    }
}
