/*
 * Process-wide license info and the invariant culture used for formatting and parsing.
 */
using MelmeVel.DLIDLib.Licensing;

namespace App
{
    internal static class SharedState
    {
        internal static LicenseInfo License = new LicenseInfo();
        internal static System.Globalization.CultureInfo Culture = System.Globalization.CultureInfo.InvariantCulture;
    }
}
