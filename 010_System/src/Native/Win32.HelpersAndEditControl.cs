/*
 * Wraps Win32 calls and macros in managed helpers. Some pack and unpack color, raster-operation
 * and message words. Others guess from touch, rotation, power-role and device data whether the
 * machine has a physical keyboard or is a tablet, and map the reported OS version to an OS_VERSION
 * value. Edit controls are driven either by sending EM messages with SendMessage or by reading and
 * writing window-style bits. The MustEqual family turns a failed native result into a
 * Win32Exception, and GetErrorMessage turns an error code into text. A timed socket connect and
 * WSALookupServiceBegin wrappers, which return an owning handle, complete the set.
 */
using System.ComponentModel;
using System.Diagnostics.Contracts;
using System.Drawing;
using System.Linq;
using System.Net.Sockets;
using System.Native.DeviceManagement;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security.Permissions;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using static System.Native.DeviceManagement.DeviceInfoSet;
using static System.Native.DeviceManagement.SystemSetupClasses;

namespace System.Native
{
    public static partial class Win32
    {
        /// <summary>
        /// CMYK channels come from single bytes of the value: K is the low byte, Y the second byte
        /// and M the third.
        /// </summary>
        public static byte GetKValue(COLORREF cmyk) => (byte)cmyk;
        public static byte GetMValue(COLORREF cmyk) => (byte)((uint)cmyk >> 16);
        public static byte GetRValue(ushort rgb) => LOBYTE(rgb);
        public static byte GetYValue(COLORREF cmyk) => (byte)((uint)cmyk >> 8);
        /// <summary>
        /// The background code moves up 8 bits and only its top byte is kept, then it is ORed over
        /// the foreground. For example, fore 0x00CC0020 and back 0x00AA0029 give 0xAA000000 |
        /// 0x00CC0020 = 0xAACC0020.
        /// </summary>
        public static int MAKEROP4(int fore, int back) => (int)(((uint)back << 8) & 0xFF000000) | fore;
        /// <summary>
        /// A high byte of 0x01 marks the COLORREF as a palette index rather than an RGB value; for
        /// example, i = 5 gives 0x01000005.
        /// </summary>
        public static COLORREF PALETTEINDEX(ushort i) => (COLORREF)(0x01000000 | i);
        /// <summary>
        /// A high byte of 0x02 marks an RGB value to be matched against the palette.
        /// </summary>
        public static uint PALETTERGB(byte r, byte g, byte b) => 0x02000000 | (uint)RGB(r, g, b);
        /// <summary>
        /// Passes a null pointer for the previous origin, so the old origin is not returned.
        /// </summary>
        public static bool SetViewportOrgEx(IntPtr hDC, int x, int y) => SetViewportOrgEx(hDC, x, y, IntPtr.Zero);
        /// <summary>
        /// Keeps the two severity bits and the low 15 code bits of x, puts the filter-manager
        /// facility at bit 16 and sets bit 30. For example, 0x80070005 becomes 0xC0000005 |
        /// (FACILITY_FILTER_MANAGER &lt;&lt; 16).
        /// </summary>
        public static uint FILTER_FLT_NTSTATUS_FROM_HRESULT(uint x) => ((x & 0xC0007FFF) | ((uint)FACILITY_CODE.FACILITY_FILTER_MANAGER << 16) | 0x40000000u);

        /// <summary>
        /// The checks run in a fixed order and the first decisive one wins. If none decides, the
        /// answer is whether a present keyboard-class device has an ACPI or HID\VID device id.
        /// </summary>
        public static bool HasPhysicalKeyboard
        {
            get
            {
                if (!IsWindows8OrGreater)
                    return true; // pre-Windows 8 there was no spec for on-screen keyboard devices

                var digitizerSetup = SystemMetrics.Digitizer;
                // A digitizer without integrated touch is taken to have a keyboard, and the
                // costlier checks below are skipped.
                if ((digitizerSetup & NID.INTEGRATED_TOUCH) != NID.INTEGRATED_TOUCH)
                    return true; // laptop/desktop/commercial-tablet without integrated-touch
                if (IsTabletDevice)
                    return false;
                // If GetAutoRotationState fails, AR_NOT_SUPPORTED is used instead, which makes the
                // slate test below false.
                var rotationState = GetAutoRotationState(out var autoRotationState) ? autoRotationState : AR_STATE.AR_NOT_SUPPORTED;
                // in case of tablet-mode, then consumer-tablets MUST BE without physical keyboard
                if ((rotationState & (AR_STATE.AR_NOSENSOR | AR_STATE.AR_NOT_SUPPORTED)) == 0
                    && PowerDeterminePlatformRoleEx(POWER_PLATFORM_ROLE_VERSION.POWER_PLATFORM_ROLE_V2) == POWER_PLATFORM_ROLE.PlatformRoleSlate
                    && SystemMetrics.IsSlateMode
                    && !SystemMetrics.IsSystemDocked)
                    return false;

                var hasHidKeyboard = false;
                // If the device set cannot be created, hasHidKeyboard stays false and the property
                // reports no keyboard.
                if (DeviceInfoSet.TryCreate(GUID_DEVCLASS_KEYBOARD, DIGCF.Present, out var set))
                {
                    // The using block disposes the device set even when the loop breaks early.
                    using (set)
                        foreach (var infoElement in set)
                        {
                            var deviceId = infoElement.DeviceId;
                            // Devices without an id cannot be matched against a prefix, so they
                            // are skipped.
                            if (string.IsNullOrEmpty(deviceId))
                                continue;

                            // static device-based enumeration detection (ROOT, ACPI, USB, etc)
                            if (deviceId.StartsWith("ACPI", StringComparison.OrdinalIgnoreCase) || deviceId.StartsWith(@"HID\VID", StringComparison.OrdinalIgnoreCase))
                            {
                                // One matching device is enough. Ids with other prefixes, such as
                                // ROOT, do not count as a keyboard.
                                hasHidKeyboard = true;
                                break;
                            }
                        }
                }

                return hasHidKeyboard;
            }
        }

        /// <summary>
        /// Before Windows 8 this is always false. On Windows 8 and 10, a nonzero TabletMode
        /// registry value is decisive. Otherwise, and always on Windows 11, it falls back to the
        /// touch, docking, rotation, power-role and slate-mode heuristic below.
        /// </summary>
        public static bool IsTabletDevice
        {
            get
            {
                var result = false;
                // Registry.GetValue returns null when the key is missing, and
                // Convert.ToBoolean(null) is false, so a missing key or value means the heuristic
                // is used.
                if (IsWindows8OrGreater)
                {
                    // TabletModePath = "HKEY_CURRENT_USER\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\ImmersiveShell"
                    if (!IsWindows11OrGreater && Convert.ToBoolean(Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\Microsoft\Windows\CurrentVersion\ImmersiveShell", "TabletMode", 0)))
                    {
                        result = true;
                    }
                    else
                    {
                        // Requires at least one touch point and an undocked system before rotation
                        // and power role are queried.
                        if (SystemMetrics.MaximumTouches > 0 && !SystemMetrics.IsSystemDocked)
                        {
                            var autoRotationResult = GetAutoRotationState(out var arState);
                            var autoRotationState = autoRotationResult ? arState : AR_STATE.AR_NOT_SUPPORTED;
                            // A missing sensor, unsupported rotation or a laptop rotation state
                            // all rule out tablet mode.
                            if ((autoRotationState & (AR_STATE.AR_NOSENSOR | AR_STATE.AR_NOT_SUPPORTED | AR_STATE.AR_LAPTOP)) == 0)
                            {
                                var role = PowerDeterminePlatformRoleEx(POWER_PLATFORM_ROLE_VERSION.POWER_PLATFORM_ROLE_V2);
                                // Either the mobile or the slate power role qualifies, but only
                                // together with slate mode.
                                POWER_PLATFORM_ROLE[] roles = { POWER_PLATFORM_ROLE.PlatformRoleMobile, POWER_PLATFORM_ROLE.PlatformRoleSlate };
                                if (roles.Contains(role) && SystemMetrics.IsSlateMode)
                                {
                                    result = true;
                                }
                            }
                        }
                    }
                }
                return result;
            }
        }

        public static bool IsVista
        {
            get
            {
                var version = Environment.OSVersion;
                // Requires the NT platform. Version.CompareTo orders by major, minor, build and
                // revision, so any later version also passes.
                return version.Platform == PlatformID.Win32NT && version.Version.CompareTo(VistaOSVersion) >= 0;
            }
        }

        public static IntPtr NullHandleRef => IntPtr.Zero;

        static OS_VERSION OSVERSION { get { return _OSVERSION.Value; } }

        /// <summary>
        /// Compares element by element with object.Equals, so order matters. Two null arrays are
        /// equal, but a null array and an empty one are not.
        /// </summary>
        internal static bool ArrayEquals<T>(T[] value1, T[] value2)
        {
            if (value1 == null)
                return value2 == null;
            if (value2 == null)
                return false;

            if (value1.Length != value2.Length)
                return false;

            for (int i = 0; i < value1.Length; i++)
                if (!Equals(value1[i], value2[i]))
                    return false;

            return true;
        }

        /// <summary>
        /// Elements must be non-null, because GetHashCode is called on each. XOR makes the hash
        /// independent of order. For example, {3} gives 0 ^ (3 * 397) = 1191, and {5, 5} cancels to
        /// 0, the same as null.
        /// </summary>
        internal static int GetArrayHashCode<T>(T[] value)
        {
            if (value == null)
                return 0;

            if (value.Length == 0)
                return 1;

            return value.Aggregate(0, (current, t) => current ^ (t.GetHashCode() * 397));
        }

        /// <summary>
        /// DangerousGetHandle does not add a reference, so the caller must keep the SafeHandle
        /// alive while the raw value is in use.
        /// </summary>
        internal static IntPtr GetHandleOrZero(SafeHandle handle) =>
            handle == null ? IntPtr.Zero : handle.DangerousGetHandle();

        static OS_VERSION GetOS_VERSION()
        {
            var version = Environment.OSVersion.Version;
            OS_VERSION osVersion;
            // Major and minor are cast to byte, and build and revision to ushort, so values
            // outside those ranges wrap.
            var major = (byte)version.Major;
            var minor = (byte)version.Minor;
            // Version.Build holds the build number that the thresholds below compare, and
            // Revision the finer steps within it.
            var revision = (ushort)version.Build;
            // A Revision of -1, which means unset, becomes 65535 through this unchecked cast. For
            // example, 5.1.2600 with revision -1 maps to WIN_XP_SP3.
            var build = (ushort)version.Revision;
            switch (major)
            {
                case 4:
                    switch (minor)
                    {
                        case 0:
                            // For major 4, the minor number picks the family and the build
                            // threshold picks the release. For example, 4.10.2222 is not below
                            // 2222, so it maps to WIN_98_SE.
                            if (revision < 1111)
                                osVersion = OS_VERSION.WIN_95_SR1;
                            else if (revision < 1381)
                                osVersion = OS_VERSION.WIN_95_SR2;
                            else
                                osVersion = OS_VERSION.WIN_NT_4;
                            break;
                        case 3:
                            if (revision < 1214)
                                osVersion = OS_VERSION.WIN_95_SR21;
                            else
                                osVersion = OS_VERSION.WIN_95_SR25;
                            break;
                        case 10:
                            if (revision < 2222)
                                osVersion = OS_VERSION.WIN_98;
                            else
                                osVersion = OS_VERSION.WIN_98_SE;
                            break;
                        case 20:
                            osVersion = OS_VERSION.WIN_MOBILE_2003;
                            break;
                        case 21:
                            osVersion = OS_VERSION.WIN_MOBILE_2003_SE;
                            break;
                        case 90:
                            osVersion = OS_VERSION.WIN_ME;
                            break;
                        default:
                            osVersion = OS_VERSION.UNKNOWN;
                            break;
                    }
                    break;
                case 5:
                    switch (minor)
                    {
                        case 0:
                            osVersion = OS_VERSION.WIN_2000;
                            break;
                        case 1:
                            if (revision < 2600)
                                osVersion = OS_VERSION.WIN_MOBILE_5_0;
                            else if (revision == 2600)
                            {
                                // Only build 2600 is split further, by the Revision value. For
                                // example, 5.1.2600.2180 is not below 2180 but is below 2181, so
                                // it maps to WIN_XP_SP2.
                                if (build < 1106)
                                    osVersion = OS_VERSION.WIN_XP;
                                else if (build < 2180)
                                    osVersion = OS_VERSION.WIN_XP_SP1;
                                else if (build < 2181)
                                    osVersion = OS_VERSION.WIN_XP_SP2;
                                else
                                    osVersion = OS_VERSION.WIN_XP_SP3;
                            }
                            else
                                osVersion = OS_VERSION.UNKNOWN;
                            break;
                        case 2:
                            // Build 3790 is checked first. Any other build falls through to the
                            // ascending thresholds, and the first threshold it is below picks the
                            // value.
                            if (revision == 3790)
                            {
                                if (build < 1180)
                                    osVersion = OS_VERSION.WIN_SERVER_2003;
                                else if (build < 1218)
                                    osVersion = OS_VERSION.WIN_SERVER_2003_SP1;
                                else
                                    osVersion = OS_VERSION.WIN_SERVER_2003_SP2;
                            }
                            else if (revision < 19202)
                                osVersion = OS_VERSION.WIN_MOBILE6;
                            else if (revision < 20757)
                                osVersion = OS_VERSION.WIN_MOBILE61;
                            else if (revision < 21234)
                                osVersion = OS_VERSION.WIN_MOBILE614;
                            else if (revision < 23090)
                                osVersion = OS_VERSION.WIN_MOBILE65;
                            else
                                osVersion = OS_VERSION.WIN_MOBILE653;
                            break;
                        default:
                            osVersion = OS_VERSION.UNKNOWN;
                            break;
                    }
                    break;
                case 6:
                    switch (minor)
                    {
                        // Thresholds are checked in ascending order. For example, 6.0.6001 is
                        // below 6002 but not below 6001, so it maps to WIN_SERVER_2008.
                        case 0:
                            if (revision < 6000)
                                osVersion = OS_VERSION.WIN_VISTA;
                            else if (revision < 6001)
                                osVersion = OS_VERSION.WIN_VISTA_SP1;
                            else if (revision < 6002)
                                osVersion = OS_VERSION.WIN_SERVER_2008;
                            else
                                osVersion = OS_VERSION.WIN_VISTA_SP2;
                            break;
                        case 1:
                            if (IsServerVersion(version))
                                if (revision < 7601)
                                    osVersion = OS_VERSION.WIN_SERVER_2008_R2;
                                else if (revision < 8400)
                                    osVersion = OS_VERSION.WIN_SERVER_2008_R2_SP1;
                                else
                                    osVersion = OS_VERSION.WIN_HOME_SERVER_2011;
                            else if (revision < 7601)
                                osVersion = OS_VERSION.WIN_7;
                            else
                                osVersion = OS_VERSION.WIN_SERVER_2008_R2_SP1;
                            break;
                        case 2:
                            if (revision < 10211)
                                if (IsServerVersion(version))
                                    osVersion = OS_VERSION.WIN_SERVER_2012;
                                else
                                    osVersion = OS_VERSION.WIN_8;
                            else
                                osVersion = OS_VERSION.WIN_PHONE8;
                            break;
                        case 3:
                            if (revision < 9600)
                                if (IsServerVersion(version))
                                    osVersion = OS_VERSION.WIN_SERVER2012_R2;
                                else
                                    osVersion = OS_VERSION.WIN_8_1;
                            else
                                osVersion = OS_VERSION.WIN_8_1_U1;
                            break;
                        default:
                            osVersion = OS_VERSION.UNKNOWN;
                            break;
                    }
                    break;
                // Any major-10 version maps to WIN_10, whatever its minor and build numbers.
                case 10:
                    osVersion = OS_VERSION.WIN_10;
                    break;
                default:
                    osVersion = OS_VERSION.UNKNOWN;
                    break;
            }
            return osVersion;
        }

        /// <summary>
        /// Keeps only the low 32 bits of the pointer; for example, 0x1_0000_0005 gives 5.
        /// </summary>
        public static int IntPtrToInt32(IntPtr intPtr) => (int)intPtr.ToInt64();

        public static uint IntPtrToUInt32(IntPtr intPtr) => (uint)intPtr.ToInt64();

        static bool IsServerVersion(Version version) => false;

        /// <summary>
        /// The low value is masked to 16 bits, so a negative low cannot spill into the high word.
        /// For example, low 4 and high 8 give 0x00080004, and low -1 and high 0 give 0x0000FFFF.
        /// </summary>
        public static IntPtr MAKELPARAM(int low, int high) => (IntPtr)((high << 16) | (low & 0xffff));
        /// <summary>
        /// CompareTo &lt; 1 means equal or less, so an equal value also throws:
        /// 5.MustBeGreaterThan(5) fails. The value is returned so the check can be chained onto a
        /// call.
        /// </summary>
        static T MustBeGreaterThan<T>(this T value, T checkValue) where T : IComparable<T>
        {
            // The parameterless Win32Exception takes its code and message from the last Win32
            // error of the thread.
            if (value.CompareTo(checkValue) < 1)
                throw new Win32Exception();
            return value;
        }
        static T MustEqual<T>(this T value, T checkValue)
        {
            if (!Equals(value, checkValue))
                throw new Win32Exception();
            return value;
        }
        /// <summary>
        /// Passes when the value equals checkValue or any of otherCheckValues. An empty params
        /// array makes this the same as the single-value overload.
        /// </summary>
        static T MustEqual<T>(this T value, T checkValue, params T[] otherCheckValues)
        {
            if (otherCheckValues == null)
                throw new ArgumentNullException(nameof(otherCheckValues));

            if (!Equals(value, checkValue))
            {
                var failed = true;
                foreach (var otherCheckValue in otherCheckValues)
                    if (Equals(value, otherCheckValue))
                    {
                        failed = false;
                        break;
                    }
                if (failed)
                    throw new Win32Exception();
            }
            return value;
        }
        static T MustNotEqual<T>(this T value, T checkValue)
        {
            if (Equals(value, checkValue))
                throw new Win32Exception();
            return value;
        }
        /// <summary>
        /// Throws on a match with any of the given values, checkValue included.
        /// </summary>
        static T MustNotEqual<T>(this T value, T checkValue, params T[] otherCheckValues)
        {
            if (otherCheckValues == null)
                throw new ArgumentNullException(nameof(otherCheckValues));

            if (Equals(value, checkValue))
                throw new Win32Exception();

            foreach (var otherCheckValue in otherCheckValues)
                if (Equals(value, otherCheckValue))
                    throw new Win32Exception();

            return value;
        }
        public static short SignedHIWORD(IntPtr n) => SignedHIWORD((int)(long)n);

        /// <summary>
        /// Casting to short gives back the sign of the high word; for example, 0xFFFE0010 gives -2.
        /// </summary>
        public static short SignedHIWORD(int n) => (short)((n >> 16) & 0xffff);

        public static short SignedLOWORD(IntPtr n) => SignedLOWORD((int)(long)n);

        /// <summary>
        /// For example, 0x0010FFFF gives -1, because the low word 0xFFFF is read as signed.
        /// </summary>
        public static short SignedLOWORD(int n) => (short)(n & 0xFFFF);

        /// <summary>
        /// An HRESULT is a success when its severity bit is clear, which means the value is
        /// non-negative as an int.
        /// </summary>
        public static bool Succeeded(int hr) => hr >= 0;

        #region EDIT
        public static bool Edit_CanUndo(IntPtr hwndCtl) => SendMessage(hwndCtl, EM.CANUNDO, IntPtr.Zero, IntPtr.Zero).From();
        public static void Edit_EmptyUndoBuffer(IntPtr hwndCtl) => SendMessage(hwndCtl, EM.EMPTYUNDOBUFFER, IntPtr.Zero, IntPtr.Zero);
        public static void Edit_Enable(IntPtr hwndCtl, bool fEnable) => EnableWindow(hwndCtl, fEnable);
        /// <summary>
        /// EM.LINEINDEX with -1 asks for the line that holds the caret.
        /// </summary>
        public static int Edit_FirstCharIndexOfCurLine(IntPtr hwndCtl) => Edit_LineIndex(hwndCtl, -1);
        public static bool Edit_FmtLines(IntPtr hwndCtl, bool fAddEOL) => SendMessage(hwndCtl, EM.FMTLINES, fAddEOL.To(), IntPtr.Zero).From();
        /// <summary>
        /// This and the other style getters test one ES bit of the window style.
        /// </summary>
        public static bool Edit_GetAccptDigitsOnly(IntPtr hwndCtl) => (Edit_GetStyle(hwndCtl) & ES.NUMBER) == ES.NUMBER;

        public static bool Edit_GetAutoHScroll(IntPtr hwndCtl) => (Edit_GetStyle(hwndCtl) & ES.AUTOHSCROLL) == ES.AUTOHSCROLL;

        public static bool Edit_GetAutoVScroll(IntPtr hwndCtl) => (Edit_GetStyle(hwndCtl) & ES.AUTOVSCROLL) == ES.AUTOVSCROLL;

        /// <summary>
        /// The upper-case bit is tested first, so it wins if both casing bits are set.
        /// </summary>
        public static CharacterCasing Edit_GetCharacterCasing(IntPtr hwndCtl)
        {
            var style = Edit_GetStyle(hwndCtl);
            return
                (style & ES.UPPERCASE) == ES.UPPERCASE ? CharacterCasing.Upper :
                (style & ES.LOWERCASE) == ES.LOWERCASE ? CharacterCasing.Lower :
                CharacterCasing.Normal;
        }

        public static int Edit_GetCharIndex(IntPtr hwndCtl, Point pt)
        {
            // The point is packed as two 16-bit words. The control answers with the character
            // index in the low word of its reply.
            var result = SendMessage(hwndCtl, EM.CHARFROMPOS, IntPtr.Zero, MAKELPARAM((ushort)pt.X, (ushort)pt.Y));
            int index = LOWORD(result);
            //positions outside the control
            if (index < 0)
                index = 0;
            else
            {
                var text = Edit_GetText(hwndCtl);
                // An index at or past the end is clamped to the last character. For example, text
                // "abc" and index 5 give 2, and empty text gives 0.
                if (!(index < text.Length))
                    index = Math.Max(text.Length - 1, 0);
            }
            return index;
        }

        public static int Edit_GetFirstVisibleLine(IntPtr hwndCtl) => IntPtrToInt32(SendMessage(hwndCtl, EM.GETFIRSTVISIBLELINE, IntPtr.Zero, IntPtr.Zero));

        /// <summary>
        /// Center is tested before Right, and a style with neither bit is read as Left.
        /// </summary>
        public static HorizontalAlignment Edit_GetHorizontalAlignment(IntPtr hwndCtl)
        {
            var style = Edit_GetStyle(hwndCtl);
            return
                (style & ES.CENTER) == ES.CENTER ? HorizontalAlignment.Center :
                (style & ES.RIGHT) == ES.RIGHT ? HorizontalAlignment.Right :
                HorizontalAlignment.Left;
        }

        public static bool Edit_GetIsMultiLine(IntPtr hwndCtl) => (Edit_GetStyle(hwndCtl) & ES.MULTILINE) == ES.MULTILINE;

        public static bool Edit_GetIsPassword(IntPtr hwndCtl) => (Edit_GetStyle(hwndCtl) & ES.PASSWORD) == ES.PASSWORD;

        public static bool Edit_GetIsReadOnly(IntPtr hwndCtl) => (Edit_GetStyle(hwndCtl) & ES.READONLY) == ES.READONLY;

        public static string Edit_GetLine(IntPtr hwndCtl, int line)
        {
            // The buffer is sized to the line length, which is passed in its first word, and the
            // result is cut to the number of characters the message copied.
            int length = Edit_LineLength(hwndCtl, Edit_LineIndex(hwndCtl, line));
            var s = new StringBuilder(length + 1);
            // EM.GETLINE reads the buffer size from the first word of the buffer. For example, a
            // 7-character line gets a buffer of capacity 8 whose first char is (char)7.
            s.Append((char)length);
            int copied = IntPtrToInt32(SendMessage(hwndCtl, EM.GETLINE, line, s));
            // The reply is the number of characters copied, and 0 for an invalid line, which gives
            // an empty string.
            return s.ToString(0, Math.Min(copied, s.Length));
        }

        public static int Edit_GetLineCount(IntPtr hwndCtl) => IntPtrToInt32(SendMessage(hwndCtl, EM.GETLINECOUNT, IntPtr.Zero, IntPtr.Zero));

        /// <summary>
        /// The reply holds the left margin in its low word and the right margin in its high word.
        /// </summary>
        public static int Edit_GetMargins(IntPtr hwndCtl) => IntPtrToInt32(SendMessage(hwndCtl, EM.GETMARGINS, (IntPtr)(int)(EC.LEFTMARGIN | EC.RIGHTMARGIN), IntPtr.Zero));

        public static bool Edit_GetModify(IntPtr hwndCtl) => SendMessage(hwndCtl, EM.GETMODIFY, IntPtr.Zero, IntPtr.Zero).From();

        public static bool Edit_GetNoHideSelection(IntPtr hwndCtl) => (Edit_GetStyle(hwndCtl) & ES.NOHIDESEL) == ES.NOHIDESEL;

        /// <summary>
        /// A reply of 0 means no password character is set.
        /// </summary>
        public static char Edit_GetPasswordChar(IntPtr hwndCtl) => (char)(int)SendMessage(hwndCtl, EM.GETPASSWORDCHAR, IntPtr.Zero, IntPtr.Zero);

        public static Point Edit_GetPosFromCharIndex(IntPtr hwndCtl, int index)
        {
            // For an edit control, the reply holds x in its low word and y in its high word.
            var result = SendMessage(hwndCtl, EM.POSFROMCHAR, index, IntPtr.Zero);
            return new Point(LOWORD(result), HIWORD(result));
        }

        public static Rectangle Edit_GetRect(IntPtr hwndCtl)
        {
            // The RECT is filled by the control in unmanaged memory, copied out before the block
            // is disposed, and then converted to a Rectangle.
            using (var prcSafe = Alloc<RECT>())
            {
                SendMessage(hwndCtl, EM.GETRECT, IntPtr.Zero, prcSafe.DangerousGetHandle());
                return (Rectangle)prcSafe.ToStruct<RECT>();
            }
        }

        /// <summary>
        /// The reply packs the selection start in its low word and the end in its high word;
        /// offsets above 65535 do not fit.
        /// </summary>
        public static int Edit_GetSel(IntPtr hwndCtl) => IntPtrToInt32(SendMessage(hwndCtl, EM.GETSEL, IntPtr.Zero, IntPtr.Zero));

        public static string Edit_GetSelText(Control value) => Edit_GetSelText(value.Handle);

        public static string Edit_GetSelText(IntPtr hwndCtl)
        {
            var sel = Edit_GetSel(hwndCtl);
            // For example, a selection of 0x00050002 gives start 2 and end 5, so three characters
            // are returned.
            var a = LOWORD((uint)sel);
            var b = HIWORD((uint)sel);
            var text = Edit_GetText(hwndCtl);
            return text.Substring(a, b - a);
        }

        /// <summary>
        /// Edit styles sit in the same bits as the window style, so the value is only
        /// reinterpreted. Each setter below reads the style, changes its bits and writes it back.
        /// </summary>
        static ES Edit_GetStyle(IntPtr hwndCtl) => (ES)GetWindowStyle(hwndCtl);

        public static string Edit_GetText(IntPtr hwndCtl) => GetWindowText(hwndCtl);
        /// <summary>
        /// A cchMax of 0 lets the control use its default maximum.
        /// </summary>
        public static void Edit_LimitText(IntPtr hwndCtl, int cchMax) => SendMessage(hwndCtl, EM.LIMITTEXT, cchMax, IntPtr.Zero);

        public static int Edit_LineFromChar(IntPtr hwndCtl, int ich) => IntPtrToInt32(SendMessage(hwndCtl, EM.LINEFROMCHAR, ich, IntPtr.Zero));

        public static int Edit_LineIndex(IntPtr hwndCtl, int line) => IntPtrToInt32(SendMessage(hwndCtl, EM.LINEINDEX, line, IntPtr.Zero));

        public static int Edit_LineLength(IntPtr hwndCtl, int line) => IntPtrToInt32(SendMessage(hwndCtl, EM.LINELENGTH, line, IntPtr.Zero));

        /// <summary>
        /// wParam 0 means the control does not record this replacement for undo.
        /// </summary>
        public static void Edit_ReplaceSel(IntPtr hwndCtl, string lpszReplace) => SendMessage(hwndCtl, EM.REPLACESEL, IntPtr.Zero, lpszReplace);
        /// <summary>
        /// EM.LINESCROLL takes the horizontal character count in wParam and the vertical line count
        /// in lParam, so dv and dh are sent in reverse order.
        /// </summary>
        public static void Edit_Scroll(IntPtr hwndCtl, int dv, int dh) => SendMessage(hwndCtl, EM.LINESCROLL, dh, dv);
        public static bool Edit_ScrollCaret(IntPtr hwndCtl) => SendMessage(hwndCtl, EM.SCROLLCARET, IntPtr.Zero, IntPtr.Zero).From();
        public static void Edit_SetAcceptDigitsOnly(IntPtr hwndCtl, bool value)
        {
            var style = Edit_GetStyle(hwndCtl);
            style = value ? style | ES.NUMBER : style & ~ES.NUMBER;
            Edit_SetStyle(hwndCtl, style);
        }

        public static void Edit_SetAutoHScroll(IntPtr hwndCtl, bool value)
        {
            var style = Edit_GetStyle(hwndCtl);
            style = value ? style | ES.AUTOHSCROLL : style & ~ES.AUTOHSCROLL;
            Edit_SetStyle(hwndCtl, style);
        }

        public static void Edit_SetAutoVScroll(IntPtr hwndCtl, bool value)
        {
            var style = Edit_GetStyle(hwndCtl);
            style = value ? style | ES.AUTOVSCROLL : style & ~ES.AUTOVSCROLL;
            Edit_SetStyle(hwndCtl, style);
        }

        public static void Edit_SetCharacterCasing(IntPtr hwndCtl, CharacterCasing value)
        {
            // Normal maps to no flag. Both casing bits are cleared before one is set, so the two
            // never end up set together.
            var characterCasingStyle = (value == CharacterCasing.Upper) ? ES.UPPERCASE : ((value == CharacterCasing.Lower) ? ES.LOWERCASE : 0);
            var style = (Edit_GetStyle(hwndCtl)
                        & ~ES.UPPERCASE
                        & ~ES.LOWERCASE)
                        | characterCasingStyle;
            Edit_SetStyle(hwndCtl, style);
        }

        public static void Edit_SetHorizontalAlignment(IntPtr hwndCtl, HorizontalAlignment value)
        {
            // Center and Right are cleared before the new flag is ORed in, so alignments do not
            // pile up.
            var horizontalAlignmentStyle = (value == HorizontalAlignment.Center) ? ES.CENTER : ((value == HorizontalAlignment.Right) ? ES.RIGHT : ES.LEFT);
            var style = (Edit_GetStyle(hwndCtl)
                        & ~ES.CENTER
                        & ~ES.RIGHT)
                        | horizontalAlignmentStyle;
            Edit_SetStyle(hwndCtl, style);
        }

        public static void Edit_SetIsMultiLine(IntPtr hwndCtl, bool value)
        {
            var style = Edit_GetStyle(hwndCtl);
            style = value ? style | ES.MULTILINE : style & ~ES.MULTILINE;
            Edit_SetStyle(hwndCtl, style);
        }

        public static void Edit_SetIsPassword(IntPtr hwndCtl, bool value)
        {
            var style = Edit_GetStyle(hwndCtl);
            style = value ? style | ES.PASSWORD : style & ~ES.PASSWORD;
            Edit_SetStyle(hwndCtl, style);
        }

        /// <summary>
        /// Only the style bit is rewritten here, while Edit_SetReadOnly sends EM.SETREADONLY to the
        /// control itself.
        /// </summary>
        public static void Edit_SetIsReadOnly(IntPtr hwndCtl, bool value)
        {
            var style = Edit_GetStyle(hwndCtl);
            style = value ? style | ES.READONLY : style & ~ES.READONLY;
            Edit_SetStyle(hwndCtl, style);
        }

        /// <summary>
        /// When both are null, nothing is sent. Only the sides that have a value get their EC flag.
        /// The other side still goes out as 0 in its word of lParam.
        /// </summary>
        public static void Edit_SetMargins(IntPtr hwndCtl, byte? left, byte? right)
        {
            //at least one must have value
            if (left == null && right == null)
                return;
            // For example, left 4 and right null send LEFTMARGIN alone, with lParam 0x00000004.
            var wParam = (EC)0;
            if (left != null)
                wParam |= EC.LEFTMARGIN;
            if (right != null)
                wParam |= EC.RIGHTMARGIN;
            // MAKELPARAM puts left in the low word and right in the high word.
            SendMessage(hwndCtl, EM.SETMARGINS, (IntPtr)(uint)wParam, MAKELPARAM((left ?? 0), (right ?? 0)));
        }

        public static void Edit_SetModify(IntPtr hwndCtl, bool fModified) => SendMessage(hwndCtl, EM.SETMODIFY, fModified.To(), IntPtr.Zero);

        public static void Edit_SetNoHideSelection(IntPtr hwndCtl, bool value)
        {
            var style = Edit_GetStyle(hwndCtl);
            style = value ? style | ES.NOHIDESEL : style & ~ES.NOHIDESEL;
            Edit_SetStyle(hwndCtl, style);
        }

        public static void Edit_SetPasswordChar(IntPtr hwndCtl, char ch) => SendMessage(hwndCtl, EM.SETPASSWORDCHAR, ch, IntPtr.Zero);

        /// <summary>
        /// Unlike Edit_SetIsReadOnly, the control handles this message itself and replies whether
        /// it succeeded.
        /// </summary>
        public static bool Edit_SetReadOnly(IntPtr hwndCtl, bool fReadOnly) => SendMessage(hwndCtl, EM.SETREADONLY, fReadOnly.To(), IntPtr.Zero).From();
        public static void Edit_SetRect(IntPtr hwndCtl, Rectangle rect)
        {
            using (var prcSafe = Alloc<RECT>(rect))
                SendMessage(hwndCtl, EM.SETRECT, IntPtr.Zero, prcSafe.DangerousGetHandle());
        }
        /// <summary>
        /// Same as Edit_SetRect, but EM.SETRECTNP does not redraw the control.
        /// </summary>
        public static void Edit_SetRectNoPaint(IntPtr hwndCtl, Rectangle rect)
        {
            using (var prcSafe = Alloc<RECT>(rect))
                SendMessage(hwndCtl, EM.SETRECTNP, IntPtr.Zero, prcSafe.DangerousGetHandle());
        }

        /// <summary>
        /// A start of 0 and an end of -1 select all text, and a start of -1 removes the selection.
        /// </summary>
        public static void Edit_SetSel(IntPtr hwndCtl, int ichStart, int ichEnd) => SendMessage(hwndCtl, EM.SETSEL, ichStart, ichEnd);

        static void Edit_SetStyle(IntPtr hwndCtl, ES value) => SetWindowStyle(hwndCtl, (WS)value);

        public static void Edit_SetTabStops(IntPtr hwndCtl, int[] lpTabs)
        {
            // The unmanaged block holds one int per tab stop. A null array throws when its Length
            // is read.
            var size = Marshal.SizeOf(typeof(int)) * lpTabs.Length;
            using (var lpTabsSafe = Alloc(size))
            {
                MarshalSafe.Copy(lpTabs, 0, lpTabsSafe, lpTabs.Length);
                // wParam gives the count of tab stops, so the control reads exactly as many ints
                // as were copied.
                SendMessage(hwndCtl, EM.SETTABSTOPS, lpTabs.Length, lpTabsSafe.DangerousGetHandle());
            }
        }

        public static void Edit_SetText(IntPtr hwndCtl, string lpsz) => SetWindowText(hwndCtl, lpsz);

        public static bool Edit_Undo(IntPtr hwndCtl) => SendMessage(hwndCtl, EM.UNDO, IntPtr.Zero, IntPtr.Zero).From();
        #endregion
        /// <summary>
        /// If the last Win32 error is 0, GetErrorMessage throws, so read this only after a call has
        /// failed.
        /// </summary>
        public static string LastErrorMessage => GetErrorMessage(Marshal.GetLastWin32Error());

        /// <summary>
        /// Resets the thread's last error, so a later check sees only errors set after this point.
        /// </summary>
        internal static void ClearLastError() => SetLastError(0);

        internal static string GetErrorMessage(int error)
        {
            if (error == 0)
                throw new ArgumentException("Zero is not a valid error code", nameof(error));

            var sb = new StringBuilder(256);
            // FormatMessage returns 0 on failure, and the code is then shown in hex; for example,
            // error 5 gives "Unknown error (0x5)".
            if (FormatMessage(
                FORMAT_MESSAGE.ARGUMENT_ARRAY
                | FORMAT_MESSAGE.FROM_SYSTEM
                | FORMAT_MESSAGE.IGNORE_INSERTS,
                IntPtr.Zero, error, 0, sb, sb.Capacity + 1, IntPtr.Zero) == 0)
                return "Unknown error (0x" + Convert.ToString(error, 16) + ")";

            var len = sb.Length;
            // Trims trailing spaces, line breaks, other control characters and periods, so "Access
            // is denied.\r\n" ends as "Access is denied".
            while (len > 0)
            {
                var ch = sb[len - 1];
                if (ch > ' ' && ch != '.')
                    break;

                len--;
            }
            return sb.ToString(0, len);
        }

        /// <summary>
        /// Throws a Win32Exception when MessageBeep_ returns false.
        /// </summary>
        public static void MessageBeep(MB type) => MessageBeep_(type).MustEqual(true);

        internal static void SocketConnect(Socket socket, System.Net.EndPoint remoteEp, TimeSpan timeout)
        {
            var asyncResult = socket.BeginConnect(remoteEp, null, null);
            // The timeout becomes whole milliseconds, so 2.5 s waits 2500 ms. A TimeSpan of -1 ms
            // waits with no limit.
            var isCompleted = asyncResult.AsyncWaitHandle.WaitOne((int)timeout.TotalMilliseconds, false);
            // EndConnect is still needed after the wait, because it finishes the call and throws
            // if the connect failed.
            if (isCompleted)
                socket.EndConnect(asyncResult);
            else
            {
                // Closing the socket stops the connect that is still pending before the timeout is
                // reported as a SocketException.
                socket.Close();
                throw new SocketException((int)SocketError.TimedOut);
            }
        }
        internal static SafeWSALookupHandle WSALookupServiceBegin(SafeHandle querySet, LUP flags)
        {
            // A null query set is rejected before any native call is made.
            if (querySet == null)
                throw new ArgumentNullException(nameof(querySet));

            // Any result other than SUCCESS throws, so no handle is wrapped on failure.
            WSALookupServiceBegin(querySet.DangerousGetHandle(), flags, out var handle).MustEqual(WSA_ERROR.SUCCESS);
            // The SafeWSALookupHandle owns the handle, so disposing it ends the lookup.
            return new SafeWSALookupHandle(handle, true);
        }
        //MSDN: WSALookupServiceEnd function must be called once for each call to WSALookupServiceBegin function, even if WSALookupServiceNext returned an error.
        internal static SafeWSALookupHandle WSALookupServiceBegin(ref WSAQUERYSET querySet, LUP flags)
        {
            // Same as the SafeHandle overload, but the query set is passed by reference and needs
            // no null check.
            WSALookupServiceBegin(ref querySet, flags, out var handle).MustEqual(WSA_ERROR.SUCCESS);
            return new SafeWSALookupHandle(handle, true);
        }
    }
}
