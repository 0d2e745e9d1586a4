//http://stackoverflow.com/questions/540681/5#540681
//http://stackoverflow.com/questions/577003/18#577003
//http://www.vbforums.com/showthread.php?170578-RESOLVED-May-be-VERY-SILLY-but-is-there-a-way-to-distinguish-SERVER-from-DESKTOP

using System;
using System.Linq;

namespace System.Native
{
    // ReSharper disable InconsistentNaming

    public static partial class Win32
    {
        /// <summary>
        /// Exposes the OS_VERSION held in _OSVERSION through its Value property; GetOS_VERSION
        /// below derives an OS_VERSION from Environment.OSVersion.
        /// </summary>
        private static OS_VERSION OSVERSION
        {
            get { return _OSVERSION.Value; }
        }

        private static bool IsServerVersion(Version version)
        {
            return false;
        }

        /// <summary>
        /// Classifies the running system by switching on Major, then Minor, then comparing the
        /// Build and Revision numbers with fixed thresholds. Every combination that no case matches
        /// yields OS_VERSION.UNKNOWN, so each path assigns result and it needs no initial value.
        /// </summary>
        private static OS_VERSION GetOS_VERSION()
        {
            Version version = Environment.OSVersion.Version;
            OS_VERSION result;
            // These narrowing casts truncate silently in an unchecked context, so an unset
            // Revision of -1 becomes 65535 and compares above every threshold below.
            byte major = (byte)version.Major;
            byte minor = (byte)version.Minor;
            // Version.Build is used for the comparisons that look like build numbers, and Revision
            // for the finer steps within them.
            ushort revision = (ushort)version.Build;
            ushort build = (ushort)version.Revision;
            switch (major)
            {
                case 4:
                    switch (minor)
                    {
                        case 0:
                            // The thresholds are tried from lowest upward, and the first bound the
                            // value falls under wins: Build 1200 gives WIN95_SR2, and Build 1381
                            // or more gives NT4.
                            if (revision < 1111)
                                result = OS_VERSION.WIN95_SR1;
                            else if (revision < 1381)
                                result = OS_VERSION.WIN95_SR2;
                            else
                                result = OS_VERSION.NT4;
                            break;
                        // Minor 3 splits only at 1214, so Build 1213 gives WIN95_SR21 and Build
                        // 1214 gives WIN95_SR25.
                        case 3:
                            if (revision < 1214)
                                result = OS_VERSION.WIN95_SR21;
                            else
                                result = OS_VERSION.WIN95_SR25;
                            break;
                        // Minor 10 gives WIN98_SE for Build 2222 and above, and WIN98 below that.
                        case 10:
                            if (revision < 2222)
                                result = OS_VERSION.WIN98;
                            else
                                result = OS_VERSION.WIN98_SE;
                            break;
                        // Minor 20, 21 and 90 each map to a single value, with no Build check.
                        case 20:
                            result = OS_VERSION.WINMO03;
                            break;
                        case 21:
                            result = OS_VERSION.WINMO03_SE;
                            break;
                        case 90:
                            result = OS_VERSION.WINME;
                            break;
                        default:
                            result = OS_VERSION.UNKNOWN;
                            break;
                    }
                    break;
                case 5:
                    switch (minor)
                    {
                        case 0:
                            result = OS_VERSION.WIN2000;
                            break;
                        case 1:
                            // Below 2600 gives WINMO5, above 2600 falls to UNKNOWN, and only
                            // exactly 2600 is split further by Revision.
                            if (revision < 2600)
                                result = OS_VERSION.WINMO5;
                            else if (revision == 2600)
                            {
                                // For 5.1.2600, Revision 2180 gives XP_SP2 because it is not below
                                // 2180 but is below 2181, and an unset Revision (65535 after the
                                // cast) gives XP_SP3.
                                if (build < 1106)
                                    result = OS_VERSION.XP;
                                else if (build < 2180)
                                    result = OS_VERSION.XP_SP1;
                                else if (build < 2181)
                                    result = OS_VERSION.XP_SP2;
                                else
                                    result = OS_VERSION.XP_SP3;
                            }
                            else
                                result = OS_VERSION.UNKNOWN;
                            break;
                        case 2:
                            // The equality test on 3790 has to come before the less-than chain,
                            // because 3790 is also below 19202 and would otherwise be read as
                            // WINMO6.
                            if (revision == 3790)
                            {
                                // For example, Revision 1200 gives SVR03_SP1.
                                if (build < 1180)
                                    result = OS_VERSION.SVR03;
                                else if (build < 1218)
                                    result = OS_VERSION.SVR03_SP1;
                                else
                                    result = OS_VERSION.SVR03_SP2;
                            }
                            else if (revision < 19202)
                                result = OS_VERSION.WINMO6;
                            else if (revision < 20757)
                                result = OS_VERSION.WINMO61;
                            else if (revision < 21234)
                                result = OS_VERSION.WINMO614;
                            else if (revision < 23090)
                                result = OS_VERSION.WINMO65;
                            else
                                result = OS_VERSION.WINMO653;
                            break;
                        default:
                            result = OS_VERSION.UNKNOWN;
                            break;
                    }
                    break;
                case 6:
                    switch (minor)
                    {
                        case 0:
                            // Builds 6000, 6001 and 6002 each land in their own branch: 6000 gives
                            // VISTA, 6001 gives SVR08, and 6002 or more gives VISTA_SP2.
                            if (revision < 6000)
                                result = OS_VERSION.LONGHORN;
                            else if (revision < 6001)
                                result = OS_VERSION.VISTA;
                            else if (revision < 6002)
                                result = OS_VERSION.SVR08;
                            else
                                result = OS_VERSION.VISTA_SP2;
                            break;
                        case 1:
                            if (IsServerVersion(version))
                            {
                                if (revision < 7601)
                                    result = OS_VERSION.SVR08_R2;
                                else if (revision < 8400)
                                    result = OS_VERSION.SVR08_R2_SP1;
                                else
                                    result = OS_VERSION.HSVR11;
                            }
                            else
                            {
                                if (revision < 7601)
                                    result = OS_VERSION.WIN7_RTM;
                                else
                                    result = OS_VERSION.SVR08_R2_SP1;
                            }
                            break;
                        case 2:
                            // Only builds below 10211 consult IsServerVersion, and higher builds
                            // give PHN8 whatever that test returns.
                            if (revision < 10211)
                            {
                                if (IsServerVersion(version))
                                    result = OS_VERSION.SVR12;
                                else
                                    result = OS_VERSION.WIN8;
                            }
                            else
                                result = OS_VERSION.PHN8;
                            break;
                        case 3:
                            // Build 9600 itself is not below 9600, so it yields WIN81_U1 rather
                            // than WIN81 or SVR12_R2.
                            if (revision < 9600)
                            {
                                if (IsServerVersion(version))
                                    result = OS_VERSION.SVR12_R2;
                                else
                                    result = OS_VERSION.WIN81;
                            }
                            else
                                result = OS_VERSION.WIN81_U1;
                            break;
                        default:
                            result = OS_VERSION.UNKNOWN;
                            break;
                    }
                    break;
                case 10:
                    // Any Minor under major 10 gives WIN10, and Build and Revision are not
                    // examined.
                    result = OS_VERSION.WIN10;
                    break;
                default:
                    // Majors other than 4, 5, 6 and 10 yield UNKNOWN.
                    result = OS_VERSION.UNKNOWN;
                    break;
            }

            // The result is worked out afresh from Environment.OSVersion each time this method is
            // called.
            return result;
        }
    }

    // ReSharper restore InconsistentNaming
}
