using System.Globalization;
using System.Runtime;
using System.Security;
using Calendar = System.Globalization.Calendar;

namespace System.Native
{
    /// <summary>
    /// Date and time functions provided by CoreDll
    /// Documentation on MSDN: http://msdn.microsoft.com/en-us/library/aa926096.aspx
    /// Header files: pkfuncs.h, Windows.h
    /// Library: coredll.lib, coredll.lib
    /// </summary>
    public static partial class Win32
    {
        /// <summary>
        /// Get the elapsed time in milliseconds since the last user input.
        /// </summary>
        /// <returns>
        /// System idle time since user last input.
        /// </returns>
        /// <exception cref="Win32Exception">If GetIdleTime_ returns UInt32.MaxValue</exception>
        public static TimeSpan GetIdleTime()
        {
            // UInt32.MaxValue is the failure marker, so it is turned into an exception and never
            // into a time span.
            uint idleTime = MustNotEqual(GetIdleTime_(), UInt32.MaxValue);
            return TimeSpan.FromMilliseconds(idleTime);
        }

        /// <summary>
        /// On a mismatch, writes the OS local time back once and drops the culture caches, then
        /// throws if the clocks still differ.
        /// </summary>
        public static void VerifyDotNetTimeEqualsSystemTime()
        {
            if (!DotNetTimeEqualsSystemTime())
            {
                // Update the local time.
                SetLocalTime(GetLocalTime());

                // Clear the .NET Framework cache.
                ClearCachedCulture();

                if (!DotNetTimeEqualsSystemTime())
                {
                    throw new InvalidOperationException("System time differs from operating system time");
                }
            }
        }

        static bool DotNetTimeEqualsSystemTime()
        {
            DateTime systemTime = GetLocalTime();
            DateTime dotNetTime = DateTime.Now;
            // Compares only the time of day, so clocks that differ just in the date pass the
            // check, and times on either side of midnight may not.
            return Math.Abs(systemTime.TimeOfDay.TotalSeconds - dotNetTime.TimeOfDay.TotalSeconds) < 3; // [seconds]
        }

        /// <summary>
        /// Clears the culture cache.
        /// </summary>
        private static void ClearCachedCulture()
        {
            // Clear the Framework cache (otherwise the framework won't detect the processor time change).
            CultureInfo.CurrentCulture.ClearCachedData();
            // Both culture caches are cleared so neither keeps stale time zone data.
            CultureInfo.CurrentUICulture.ClearCachedData();
        }
    }
}
