/*
 * Enumerates operating system versions in two numeric ranges. Mobile entries run from 1 up to
 * WINMO653 = 8. Desktop and server entries follow DESKTOP_START, so every one of them is greater
 * than any mobile entry.
 */
using System.Net.Bluetooth;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;

namespace System.Native
{
    public static partial class Win32
        {
        internal enum OS_VERSION : int
            {
            /// <summary>
            /// Zero is also the enum's default value.
            /// </summary>
            UNKNOWN = 0,
            WINMO03,
            WINMO03_SE,
            WINMO5,
            WINMO6,
            WINMO61,
            WINMO614,
            WINMO65,
            WINMO653,
            /// <summary>
            /// Values are implicit and follow declaration order. NT4 is therefore 0x10000, and
            /// adding an entry in the middle shifts the values of everything after it.
            /// </summary>
            DESKTOP_START = 0xffff,
            NT4,
            WIN95_SR1,
            WIN95_SR2,
            WIN95_SR21,
            WIN95_SR25,
            WIN98,
            WIN98_SE,
            WINME,
            WIN2000,
            XP,
            XP_SP1,
            XP_SP2,
            XP_SP3,
            SVR03,
            SVR03_SP1,
            SVR03_SP2,
            LONGHORN,
            VISTA,
            VISTA_SP2,
            SVR08,
            SVR08_R2,
            SVR08_R2_SP1,
            WIN7_RTM,
            WIN7,
            HSVR11,
            SVR12,
            WIN8,
            PHN8,
            SVR12_R2,
            WIN81,
            WIN81_U1,
            WIN10,
            SVR16
            }

        }
}
