using System.Runtime.InteropServices;

namespace System.Native
{
    public static partial class Win32
    {
        /// <summary>
        /// Closes an ACM driver previously opened with the acmDriverOpen function.
        /// </summary>
        /// <param name="hDriver">Specifies the driver to close.</param>
        /// <returns>Returns <c>true</c> if the function succeeds, otherwise <c>false</c>.</returns>
        internal static bool AcmDriverClose(IntPtr hDriver)
        {
            var err = acmDriverClose(hDriver, 0);

            return err == 0;
        }

        /// <summary>
        /// Queries an ACM driver for detailed information.
        /// </summary>
        internal static ACMDRIVERDETAILS AcmDriverDetails(IntPtr hDriverId)
        {
            var details = new ACMDRIVERDETAILS();
            // The Size field must hold the structure size before the call.
            details.Size = Marshal.SizeOf(typeof(ACMDRIVERDETAILS));

            // A result of 0 means success; any other code is raised as an error.
            MustEqual<int>(acmDriverDetails(hDriverId, ref details, 0), 0);

            return details;
        }

        /// <summary>
        /// Enumerates the installed ACM drivers using a specified ACMDriverEnumCB enumerator callback function.
        /// </summary>
        internal static void AcmDriverEnum(ACMDRIVERENUMCB callback, int instance, ACM_DRIVERENUMF flags)
        {
            // The instance value is passed on to every callback call; a nonzero result is raised
            // as an error.
            MustEqual<int>(acmDriverEnum(callback, instance, flags), 0);
        }
    }
}
