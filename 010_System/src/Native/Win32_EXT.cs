/*
 * Wraps Win32 drawing, window, system-information, OS-version and print-spooler calls in managed
 * overloads of the same partial Win32 class. Many public wrappers first reject a null or invalid
 * SafeHandle. They then unwrap it with GetHandleOrZero or DangerousGetHandle, convert Rectangle or
 * Point values to RECT or POINT, and call the native overload. The native result goes to
 * MustEqual, MustNotEqual or MustBeGreaterThan together with the value that marks success. The
 * version properties fill an OSVERSIONINFOEX or RTL_OSVERSIONINFOEX with a type mask and condition
 * mask and let the system compare them with the running OS. The printer routines open a printer,
 * read its DEVMODE and PRINTER_INFO_9 into co-task buffers, patch one field, write them back with
 * SetPrinter and then broadcast WM.WININICHANGE.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32;

namespace System.Native
{
    using System.Drawing.Printing;

    public static partial class Win32
    {
        /// <summary>
        /// Validates the device-context handle before unwrapping it, because the native call only
        /// sees a raw handle, then converts the rectangle and requires the native BOOL result to be
        /// true.
        /// </summary>
        public static void DrawEdge(SafeHandle hDC, Rectangle bounds, EDGE edge, BF flags)
        {
            // A null handle and a closed or invalid one are rejected separately, so callers get
            // ArgumentNullException in one case and ArgumentException in the other.
            if (hDC == null)
            {
                throw new ArgumentNullException(nameof(hDC));
            }
            if (hDC.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", nameof(hDC));
            }

            // The native function takes a RECT pointer, so the converted rectangle is held in a
            // local that can be passed by ref; any change the native side makes to that local is
            // not copied back to bounds.
            var rectangle = (RECT)bounds;
            MustEqual(DrawEdge(GetHandleOrZero(hDC), ref rectangle, edge, flags), true);
        }
        /// <summary>
        /// Follows the same validate, convert, call and check-for-true sequence as DrawEdge, with
        /// no extra drawing parameters.
        /// </summary>
        public static void DrawFocusRect(SafeHandle hDC, Rectangle bounds)
        {
            if (hDC == null)
            {
                throw new ArgumentNullException(nameof(hDC));
            }
            if (hDC.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", nameof(hDC));
            }
            var rectangle = (RECT)bounds;
            MustEqual(DrawFocusRect(GetHandleOrZero(hDC), ref rectangle), true);
        }

        /// <summary>
        /// Draws a frame control of the given DFC type in the DFCS state, using the same validation
        /// and RECT conversion as DrawEdge.
        /// </summary>
        public static void DrawFrameControl(SafeHandle hDC, Rectangle bounds, DFC type, DFCS state)
        {
            if (hDC == null)
            {
                throw new ArgumentNullException(nameof(hDC));
            }
            if (hDC.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", nameof(hDC));
            }
            var rectangle = (RECT)bounds;
            MustEqual(DrawFrameControl(GetHandleOrZero(hDC), ref rectangle, type, state), true);
        }


        /// <summary>
        /// Supplies the character count from lpszString.Length, so callers need not pass it.
        /// lpszString must therefore be non-null, and lpRect and lpDTParams reach the native
        /// overload unchanged.
        /// </summary>
        internal static int DrawTextEx(IntPtr hDC, string lpszString, ref RECT lpRect, int nFormat,
            [In, Out] DRAWTEXTPARAMS lpDTParams)
        {
            return DrawTextEx(hDC, lpszString, lpszString.Length, ref lpRect, nFormat, lpDTParams);
        }

        /// <summary>
        /// The native FillRect reports failure with zero, so its result is checked with
        /// MustNotEqual against 0 rather than compared with true. The brush handle is passed as
        /// given and is not validated in this overload.
        /// </summary>
        public static void FillRect(SafeHandle hDC, Rectangle rectangle, IntPtr hBrush)
        {
            if (hDC == null)
            {
                throw new ArgumentNullException(nameof(hDC));
            }
            if (hDC.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", nameof(hDC));
            }

            var rect = (RECT)rectangle;
            MustNotEqual(FillRect(GetHandleOrZero(hDC), ref rect, hBrush), 0);
        }
        /// <summary>
        /// Validates the brush SafeHandle and forwards its raw handle to the IntPtr-brush overload,
        /// which then performs the hDC checks.
        /// </summary>
        public static void FillRect(SafeHandle hDC, Rectangle rectangle, SafeHandle hBrush)
        {
            if (hBrush == null)
            {
                throw new ArgumentNullException(nameof(hBrush));
            }
            if (hBrush.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", nameof(hBrush));
            }
            FillRect(hDC, rectangle, hBrush.DangerousGetHandle());
        }

        /// <summary>
        /// No null or validity check is made here; the handle is unwrapped by GetHandleOrZero and
        /// the IntPtr overload does the work.
        /// </summary>
        public static Color GetBkColor(SafeHandle hDC)
        {
            return GetBkColor(GetHandleOrZero(hDC));
        }
        public static Color GetBkColor(IntPtr hDC)
        {
            // The raw COLORREF is compared with COLORREF.Invalid, the failure value of the native
            // call. MustNotEqual hands the value back so it can be converted to a Color.
            var value = GetBkColor_(hDC);
            return (Color)MustNotEqual(value, COLORREF.Invalid);
        }

        public static BkMode GetBkMode(SafeHandle hDC)
        {
            if (hDC == null)
            {
                throw new ArgumentNullException(nameof(hDC));
            }
            if (hDC.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", nameof(hDC));
            }
            // BkMode.Error is the failure value; any other mode is returned as MustNotEqual passes
            // it back.
            return MustNotEqual(GetBkMode(GetHandleOrZero(hDC)), BkMode.Error);
        }

        /// <summary>
        /// Obtains a DC for the whole window, reads its background color and disposes the
        /// SafeDcHandle when the using block ends, so the DC does not outlive the call.
        /// </summary>
        public static Color GetWindowBkColor(IntPtr hWnd)
        {
            using (var hDC = GetWindowDC(hWnd))
            {
                // The cast selects the SafeHandle overload of GetBkColor rather than the IntPtr
                // one.
                return GetBkColor((SafeHandle)hDC);
            }
        }
        /// <summary>
        /// A zero handle from GetWindowDC_ means failure and is rejected before wrapping. The
        /// SafeDcHandle is built with the window handle as well, and its third argument is passed
        /// as true.
        /// </summary>
        public static SafeDcHandle GetWindowDC(IntPtr hWnd)
        {
            var hDC = GetWindowDC_(hWnd);
            MustNotEqual(hDC, IntPtr.Zero);
            return new SafeDcHandle(hDC, hWnd, true);
        }

        /// <summary>
        /// The rectangle is converted to a RECT and passed by reference, and the native BOOL must
        /// be true.
        /// </summary>
        public static void InvalidateRect(IntPtr hWnd, Rectangle bounds, bool eraseBackground)
        {
            var value = (RECT)bounds;
            MustEqual(InvalidateRect(hWnd, ref value, eraseBackground), true);
        }
        /// <summary>
        /// Passing IntPtr.Zero as the rectangle pointer selects the native overload that takes a
        /// pointer; there, a null rectangle means the whole client area.
        /// </summary>
        public static void InvalidateRect(IntPtr hWnd, bool eraseBackground)
        {
            MustEqual(InvalidateRect(hWnd, IntPtr.Zero, eraseBackground), true);
        }

        /// <summary>
        /// Copies each Point into a new POINT array of the same length, in order. An empty input
        /// gives an empty array, and a null input throws when Length is read.
        /// </summary>
        private static POINT[] PointsToPOINTs(Point[] value)
        {
            var array = new POINT[value.Length];

            for (var i = 0; i < value.Length; i++)
            {
                array[i] = (POINT)value[i];
            }

            return array;
        }

        /// <summary>
        /// Converts the Color to COLORREF for the native call and returns the previous background
        /// color, after checking the result against COLORREF.Invalid.
        /// </summary>
        public static Color SetBkColor(IntPtr hDC, Color color)
        {
            var value = SetBkColor(hDC, (COLORREF)color);
            return (Color)MustNotEqual(value, COLORREF.Invalid);
        }

        /// <summary>
        /// Validates the handle, then delegates to the IntPtr overload, which converts the color
        /// and checks the result.
        /// </summary>
        public static Color SetBkColor(SafeHandle hDC, Color color)
        {
            if (hDC == null)
            {
                throw new ArgumentNullException(nameof(hDC));
            }
            if (hDC.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", nameof(hDC));
            }
            return SetBkColor(GetHandleOrZero(hDC), color);
        }

        /// <summary>
        /// Returns the mode that was in effect before the change; BkMode.Error marks failure.
        /// </summary>
        public static BkMode SetBkMode(SafeHandle hDC, BkMode mode)
        {
            if (hDC == null)
            {
                throw new ArgumentNullException(nameof(hDC));
            }
            if (hDC.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", nameof(hDC));
            }
            return MustNotEqual(SetBkMode(GetHandleOrZero(hDC), mode), BkMode.Error);
        }

        /// <summary>
        /// Sets the background color on a freshly obtained window DC, which is disposed as soon as
        /// the using block ends.
        /// </summary>
        public static void SetWindowBkColor(IntPtr hWnd, Color value)
        {
            using (var hDc = GetWindowDC(hWnd))
            {
                SetBkColor((SafeHandle)hDc, value);
            }
        }

        /// <summary>
        /// The native BOOL is returned without a Must check, so failure shows up to the caller only
        /// as false.
        /// </summary>
        public static bool ValidateRect(IntPtr hWnd, Rectangle lpRect)
        {
            var value = (RECT)lpRect;
            var result = ValidateRect(hWnd, ref value);
            lpRect.X = value.left;
            lpRect.Y = value.top;
            lpRect.Width = value.right - value.left;
            lpRect.Height = value.bottom - value.top;
            return result;
        }

        /// <summary>
        /// Major and minor version are split from one packed version word by HIBYTE and LOBYTE.
        /// Each must be at least the given value, as must the build number. All three conditions go
        /// into a single VerifyVersionInfo call, which compares the build number here where the
        /// other properties compare the service-pack major.
        /// </summary>
        public static bool IsWindows11OrGreater
        {
            get
            {
                return VerifyVersionInfo(
                    new Tuple<VER, VER_CONDITION, uint>(VER.MAJORVERSION, VER_CONDITION.GREATER_EQUAL, (uint)HIBYTE(0x0A00)),
                    new Tuple<VER, VER_CONDITION, uint>(VER.MINORVERSION, VER_CONDITION.GREATER_EQUAL, (uint)LOBYTE((short)0x0A00)),
                    new Tuple<VER, VER_CONDITION, uint>(VER.BUILDNUMBER, VER_CONDITION.GREATER_EQUAL, 22000)
                );
            }
        }
        /// <summary>
        /// Passes the major and minor bytes of the packed word and a minimum service-pack major of
        /// 0 to IsWindowsVersionOrGreater.
        /// </summary>
        public static bool IsWindows10OrGreater
        {
            get
            {
                return IsWindowsVersionOrGreater(HIBYTE(0x0A00), LOBYTE((short)0x0A00), 0);
            }
        }

        /// <summary>
        /// Splits the _WIN32_WINNT_WIN7 constant into its major and minor bytes and requires a
        /// service-pack major of 0 or higher.
        /// </summary>
        public static bool IsWindows7OrGreater
        {
            get
            {
                return IsWindowsVersionOrGreater(HIBYTE(_WIN32_WINNT_WIN7), LOBYTE((short)_WIN32_WINNT_WIN7), 0);
            }
        }
        /// <summary>
        /// Uses the same version bytes as IsWindows7OrGreater but requires a service-pack major of
        /// at least 1.
        /// </summary>
        public static bool IsWindows7SP1OrGreater
        {
            get
            {
                return IsWindowsVersionOrGreater(HIBYTE(_WIN32_WINNT_WIN7), LOBYTE((short)_WIN32_WINNT_WIN7), 1);
            }
        }
        /// <summary>
        /// Splits _WIN32_WINNT_WIN8 into major and minor bytes, with service-pack major 0.
        /// </summary>
        public static bool IsWindows8OrGreater
        {
            get
            {
                return IsWindowsVersionOrGreater(HIBYTE(_WIN32_WINNT_WIN8), LOBYTE((short)_WIN32_WINNT_WIN8), 0);
            }
        }

        /// <summary>
        /// Splits _WIN32_WINNT_WINBLUE into major and minor bytes, with service-pack major 0.
        /// </summary>
        public static bool IsWindows8Point1OrGreater
        {
            get
            {
                return IsWindowsVersionOrGreater(HIBYTE(_WIN32_WINNT_WINBLUE), LOBYTE((short)_WIN32_WINNT_WINBLUE), 0);
            }
        }

        /// <summary>
        /// Asks RtlVerifyVersionInfo whether the product type equals WORKSTATION and negates the
        /// answer, so any other product type the system reports yields true.
        /// </summary>
        public static bool IsWindowsServer
        {
            get
            {
                var osvi = new RTL_OSVERSIONINFOEX
                {
                    dwOSVersionInfoSize = Marshal.SizeOf(typeof(RTL_OSVERSIONINFOEX)),
                    wProductType = VER_NT.WORKSTATION
                };
                // Only the product-type field is compared; the condition mask is built from zero,
                // so no other field takes part.
                var dwlConditionMask = VerSetConditionMask(0, VER.PRODUCT_TYPE, VER_CONDITION.EQUAL);
                return !RtlVerifyVersionInfo(ref osvi, VER.PRODUCT_TYPE, dwlConditionMask);
            }
        }

        /// <summary>
        /// Passes the same arguments as IsWindows10OrGreater, so the two properties give the same
        /// answer.
        /// </summary>
        public static bool IsWindowsThresholdOrGreater
        {
            get
            {
                return IsWindowsVersionOrGreater(HIBYTE(0x0A00), LOBYTE((short)0x0A00), 0);
            }
        }

        /// <summary>
        /// Splits the packed word 0x0600 into major and minor bytes and requires service-pack major
        /// 0.
        /// </summary>
        public static bool IsWindowsVistaOrGreater
        {
            get
            {
                return IsWindowsVersionOrGreater(HIBYTE(0x0600), LOBYTE((short)0x0600), 0);
            }
        }

        /// <summary>
        /// Same version bytes as IsWindowsVistaOrGreater, with a service-pack major of at least 1.
        /// </summary>
        public static bool IsWindowsVistaSP1OrGreater
        {
            get
            {
                return IsWindowsVersionOrGreater(HIBYTE(0x0600), LOBYTE((short)0x0600), 1);
            }
        }

        /// <summary>
        /// Same version bytes as IsWindowsVistaOrGreater, with a service-pack major of at least 2.
        /// </summary>
        public static bool IsWindowsVistaSP2OrGreater
        {
            get
            {
                return IsWindowsVersionOrGreater(HIBYTE(0x0600), LOBYTE((short)0x0600), 2);
            }
        }

        /// <summary>
        /// Splits _WIN32_WINNT_WINXP into major and minor bytes, with service-pack major 0; the
        /// three properties that follow differ only in the service-pack minimum.
        /// </summary>
        public static bool IsWindowsXPOrGreater
        {
            get
            {
                return IsWindowsVersionOrGreater(HIBYTE(_WIN32_WINNT_WINXP), LOBYTE((short)_WIN32_WINNT_WINXP), 0);
            }
        }

        public static bool IsWindowsXPSP1OrGreater
        {
            get
            {
                return IsWindowsVersionOrGreater(HIBYTE(_WIN32_WINNT_WINXP), LOBYTE((short)_WIN32_WINNT_WINXP), 1);
            }
        }

        public static bool IsWindowsXPSP2OrGreater
        {
            get
            {
                return IsWindowsVersionOrGreater(HIBYTE(_WIN32_WINNT_WINXP), LOBYTE((short)_WIN32_WINNT_WINXP), 2);
            }
        }

        public static bool IsWindowsXPSP3OrGreater
        {
            get
            {
                return IsWindowsVersionOrGreater(HIBYTE(_WIN32_WINNT_WINXP), LOBYTE((short)_WIN32_WINNT_WINXP), 3);
            }
        }


        /// <summary>
        /// Keeps the top two bits and the low 15 bits of the HRESULT (mask 0xC0007FFF), then ORs in
        /// 0x001C0000 and 0x40000000. For example, x = unchecked((int)0x80070005) gives 0x80000005
        /// after the mask, 0x801C0005 after the first OR and 0xC01C0005 at the end. The int is
        /// widened to long by the mask and then truncated to uint.
        /// </summary>
        public static NTSTATUS FILTER_FLT_NTSTATUS_FROM_HRESULT(int x)
        {
            return (NTSTATUS)(uint)(x & 0xC0007FFFL | 0x001C0000L | 0x40000000L);
        }
        /// <summary>
        /// Uses a 256-character buffer, whose capacity nSize carries in by reference. The returned
        /// string is taken from the StringBuilder, not from nSize.
        /// </summary>
        public static string GetComputerName()
        {
            var value = new StringBuilder(256);
            var nSize = 256;
            MustEqual(GetComputerName(value, ref nSize), true);
            return value.ToString();
        }

        /// <summary>
        /// The buffer holds MAX_PATH characters, and the native character count must be above zero
        /// before the string is read back.
        /// </summary>
        public static string GetSystemDirectory()
        {
            var value = new StringBuilder(MAX_PATH);
            MustBeGreaterThan(GetSystemDirectory(value, MAX_PATH), 0u);
            return value.ToString();
        }
        /// <summary>
        /// Returns the structure filled through the native out parameter; the native call has no
        /// result to check.
        /// </summary>
        public static SYSTEM_INFO GetSystemInfo()
        {
            GetSystemInfo(out var value);
            return value;
        }



        /// <summary>
        /// Reads the registry value named by REG_ENTRY_SYSTEM_PRODUCT_NAME and casts it to string.
        /// The value kind reported in regType is not used.
        /// </summary>
        public static string GetSystemModel()
        {
            RegistryValueKind regType;
            return (string)RegQueryValueEx(REG_ENTRY_SYSTEM_PRODUCT_NAME, out regType);
        }

        /// <summary>
        /// Gives each of major, minor and service-pack major a GREATER_EQUAL condition.
        /// VerifyVersionInfo merges them into one type mask and one condition mask for a single
        /// system call.
        /// </summary>
        static bool IsWindowsVersionOrGreater(uint wMajorVersion, uint wMinorVersion, ushort wServicePackMajor)
        {
            return VerifyVersionInfo(
                new Tuple<VER, VER_CONDITION, uint>(VER.MAJORVERSION, VER_CONDITION.GREATER_EQUAL, wMajorVersion),
                new Tuple<VER, VER_CONDITION, uint>(VER.MINORVERSION, VER_CONDITION.GREATER_EQUAL, wMinorVersion),
                new Tuple<VER, VER_CONDITION, uint>(VER.SERVICEPACKMAJOR, VER_CONDITION.GREATER_EQUAL, wServicePackMajor)
            );
        }
        /// <summary>
        /// The first condition is a separate parameter, so at least one is always supplied. It is
        /// placed at index 0 ahead of the params array, and a null or empty params array leaves it
        /// as the only entry.
        /// </summary>
        static bool VerifyVersionInfo(Tuple<VER, VER_CONDITION, uint> condition, params Tuple<VER, VER_CONDITION, uint>[] conditions)
        {
            if (condition == null)
            {
                throw new ArgumentNullException(nameof(condition));
            }

            Tuple<VER, VER_CONDITION, uint>[] conditionsArray;
            if (conditions == null || conditions.Length == 0)
            {
                conditionsArray = new[] { condition };
            }
            else
            {
                conditionsArray = new Tuple<VER, VER_CONDITION, uint>[conditions.Length + 1];
                conditionsArray[0] = condition;
                Array.Copy(conditions, 0, conditionsArray, 1, conditions.Length);
            }


            var osvi = new OSVERSIONINFOEX
            {
                dwOSVersionInfoSize = Marshal.SizeOf(typeof(OSVERSIONINFOEX))
            };
            // dwTypeMask collects every field named by a condition, and VerSetConditionMask folds
            // each field's comparison operator into dwlConditionMask. The value to compare goes
            // into the matching OSVERSIONINFOEX field; if a field appears twice, the later value
            // overwrites the earlier one.
            ulong dwlConditionMask = 0;
            VER dwTypeMask = 0;
            foreach (var curCondition in conditionsArray)
            {
                dwTypeMask |= curCondition.Item1;
                dwlConditionMask = VerSetConditionMask(dwlConditionMask, curCondition.Item1, curCondition.Item2);
                switch (curCondition.Item1)
                {
                    case VER.MINORVERSION:
                        osvi.dwMinorVersion = curCondition.Item3;
                        break;
                    case VER.MAJORVERSION:
                        osvi.dwMajorVersion = curCondition.Item3;
                        break;
                    case VER.BUILDNUMBER:
                        osvi.dwBuildNumber = curCondition.Item3;
                        break;
                    case VER.PLATFORMID:
                        osvi.dwPlatformId = (VER_PLATFORM)curCondition.Item3;
                        break;
                    case VER.SERVICEPACKMINOR:
                        osvi.wServicePackMinor = (ushort)curCondition.Item3;
                        break;
                    case VER.SERVICEPACKMAJOR:
                        osvi.wServicePackMajor = (ushort)curCondition.Item3;
                        break;
                    // Suite names are rejected with NotSupportedException, and any VER value not
                    // listed, including a combination of flags, throws
                    // ArgumentOutOfRangeException.
                    case VER.SUITENAME:
                        throw new NotSupportedException();
                    case VER.PRODUCT_TYPE:
                        osvi.wProductType = (VER_NT)curCondition.Item3;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            // The native result is returned as is, with no Must check applied.
            return VerifyVersionInfo(ref osvi, dwTypeMask, dwlConditionMask);
        }

        /// <summary>
        /// Values of zero or below pass through unchanged. A positive Win32 error code keeps its
        /// low 16 bits and gets facility 7 and the severity bits 0xC0000000, so x = 5 becomes
        /// 0xC0070005.
        /// </summary>
        internal static NTSTATUS NTSTATUS_FROM_WIN32(int x)
        {
            return (NTSTATUS)(x <= 0 ? (uint)x : (uint)(x & 0x0000FFFF | 0x00070000 | 0xC0000000L));
        }
        /// <summary>
        /// Performs the same test as IsWindowsVersionOrGreater, but fills RTL_OSVERSIONINFOEX and
        /// goes through RtlVerifyVersionInfo. The condition mask is built by nesting three
        /// VerSetConditionMask calls starting from zero, and the type mask names exactly those
        /// three fields.
        /// </summary>
        static bool RtlIsWindowsVersionOrGreater(uint wMajorVersion, uint wMinorVersion, ushort wServicePackMajor)
        {
            var osvi = new RTL_OSVERSIONINFOEX
            {
                dwOSVersionInfoSize = Marshal.SizeOf(typeof(RTL_OSVERSIONINFOEX)),
                dwMajorVersion = wMajorVersion,
                dwMinorVersion = wMinorVersion,
                wServicePackMajor = wServicePackMajor
            };

            var dwlConditionMask = VerSetConditionMask(
                VerSetConditionMask(
                    VerSetConditionMask(
                        0,
                        VER.MAJORVERSION,
                        VER_CONDITION.GREATER_EQUAL),
                    VER.MINORVERSION,
                    VER_CONDITION.GREATER_EQUAL),
                VER.SERVICEPACKMAJOR,
                VER_CONDITION.GREATER_EQUAL);

            return RtlVerifyVersionInfo(ref osvi, VER.MINORVERSION | VER.MAJORVERSION | VER.SERVICEPACKMAJOR, dwlConditionMask);
        }

        /// <summary>
        /// MustEqual accepts both SUCCESS and REVISION_MISMATCH, so a mismatch is treated as a
        /// normal "not met" answer rather than a failure; only SUCCESS returns true.
        /// </summary>
        private static bool RtlVerifyVersionInfo(ref RTL_OSVERSIONINFOEX VersionInfo, VER TypeMask, ulong ConditionMask)
        {
            var result = MustEqual(
                RtlVerifyVersionInfo_(ref VersionInfo, TypeMask, ConditionMask),
                NTSTATUS.SUCCESS, NTSTATUS.REVISION_MISMATCH);
            return result == NTSTATUS.SUCCESS;
        }

        /// <summary>
        /// Returns true only when the native status is zero.
        /// </summary>
        public static bool TryGetRtlVersion(out RTL_OSVERSIONINFOEX result)
        {
            return RtlGetVersion_(out result) == 0;
        }

        /// <summary>
        /// Validates the printer handle, then requires the native BOOL to be true.
        /// </summary>
        public static void AbortPriner(SafeHandle hPrinter)
        {
            if (hPrinter == null)
            {
                throw new ArgumentNullException(nameof(hPrinter));
            }
            if (hPrinter.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", nameof(hPrinter));
            }

            MustEqual(AbortPrinter(hPrinter.DangerousGetHandle()), true);
        }

        /// <summary>
        /// Adds a user form for the paper to the named printer, then stores a DEVMODE naming that
        /// form through PRINTER_INFO_9. The opened printer handle is owned by a SafePrinterHandle
        /// for the rest of the method, and every buffer lives inside that using block.
        /// </summary>
        public static void AddCustomPaperSize(string printerName, string paperName, SizeF size, GraphicsUnit unit)
        {
            if (printerName == null)
            {
                throw new ArgumentNullException(nameof(printerName));
            }
            if (printerName == string.Empty)
            {
                throw new ArgumentException("Value is empty", nameof(printerName));
            }

            if (paperName == null)
            {
                throw new ArgumentNullException(nameof(paperName));
            }
            if (paperName == string.Empty)
            {
                throw new ArgumentException("Value is empty", nameof(paperName));
            }

            // Only the access mask is set; the data type and DEVMODE are left empty.
            var del = new PRINTER_DEFAULTS
            {
                DataType = null,
                DevMode = IntPtr.Zero,
                DesiredAccess = PRINTER_ACCESS.ADMINISTER | PRINTER_ACCESS.USE
            };
            // OpenPrinter must return true, and the raw handle is wrapped right after so that it
            // is disposed when the using block ends.
            MustEqual(OpenPrinter(printerName, out var ptrPrinter, ref del), true);

            using (SafeHandle hPrinter = new SafePrinterHandle(ptrPrinter, true))
            {
                // Any existing form with the same name is deleted first, so AddForm does not meet
                // a duplicate. The result is ignored, because the form may not exist yet.
                DeleteForm(hPrinter.DangerousGetHandle(), paperName);
                // The form is created with the FORM.USER flag from the requested size and unit.
                var printForm = CreatePrintForm(paperName, size, unit, FORM.USER);
                AddForm(hPrinter, ref printForm);


                // The DEVMODE size reported for the printer is padded by 100 bytes before the
                // co-task buffer is allocated; the buffer is freed when its using block ends.
                var size_ = GetDocumentPropertiesSize(IntPtr.Zero, hPrinter, printerName);
                using (var dev = AllocImpl(size_ + 100, MemoryAllocationType.CoMemTask))
                {
                    // DocumentProperties with OUT_BUFFER fills dev with the printer's current
                    // DEVMODE; a result of -1 or below is treated as failure.
                    MustBeGreaterThan(DocumentProperties(IntPtr.Zero, hPrinter, printerName, dev, null, DM_MODE.OUT_BUFFER), -1);
                    var devMode = MarshalSafe.ToStruct<DEVMODE>(dev);
                    // Fields is replaced, not OR-ed, so the modified DEVMODE marks only the form
                    // name as set.
                    devMode.Fields = DM_Fields.FORMNAME;
                    devMode.FormName = paperName;
                    // The edited structure is written back into the same buffer, so the pointer
                    // later stored in PRINTER_INFO_9 refers to the updated DEVMODE.
                    MarshalSafe.StructToPtr(devMode, dev, true);

                    MustBeGreaterThan(DocumentProperties(IntPtr.Zero, hPrinter, printerName, null, null, DM_MODE.OUT_BUFFER | DM_MODE.IN_BUFFER), -1);

                    int bytesNeeded;
                    // The first GetPrinter call is passed a size of zero so that it reports the
                    // size it needs in bytesNeeded. Its result is ignored because it is expected
                    // to fail.
                    using (var printerInfo = AllocImpl(5600, MemoryAllocationType.CoMemTask))
                    {
                        GetPrinter(hPrinter, PRINTER_INFO_LEVEL.PRINTER_INFO_9, printerInfo, 0, out bytesNeeded);
                    }

                    // The second buffer is sized from the reported bytesNeeded plus 100 bytes, and
                    // this time GetPrinter must succeed.
                    using (var printerInfo = AllocImpl(bytesNeeded + 100, MemoryAllocationType.CoMemTask))
                    {
                        MustEqual(GetPrinter(hPrinter, PRINTER_INFO_LEVEL.PRINTER_INFO_9, printerInfo, bytesNeeded, out bytesNeeded), true);
                        var printerInfo_ = MarshalSafe.ToStruct<PRINTER_INFO_9>(printerInfo);
                        // PRINTER_INFO_9 stores only a pointer, so dev must still be allocated
                        // when SetPrinter runs; that is why this block sits inside dev's using
                        // block.
                        printerInfo_.DevMode = dev.DangerousGetHandle();
                        MarshalSafe.StructToPtr(printerInfo_, printerInfo, true);
                        SetPrinter(hPrinter, PRINTER_INFO_LEVEL.PRINTER_INFO_9, printerInfo, PRINTER_CONTROL.NA);
                    }

                }
                
                // WM.WININICHANGE is broadcast with a one-second timeout after the buffers are
                // released, so other windows can pick up the changed settings.
                SendBroadcastMessageTimeout(WM.WININICHANGE, SMTO.NORMAL, TimeSpan.FromSeconds(1d));
            }
        }
        /// <summary>
        /// Sets the orientation in the printer's DEVMODE the same way AddCustomPaperSize sets the
        /// form name. The DEVMODE buffer is managed with AllocCoTaskMem and a finally block instead
        /// of a using block.
        /// </summary>
        public static void SetOrientation(string printerName, DMORIENT orientation)
        {
            if (printerName == null)
            {
                throw new ArgumentNullException(nameof(printerName));
            }
            if (printerName == string.Empty)
            {
                throw new ArgumentException("Value is empty", nameof(printerName));
            }

            var del = new PRINTER_DEFAULTS
            {
                DataType = null,
                DevMode = IntPtr.Zero,
                DesiredAccess = PRINTER_ACCESS.ADMINISTER | PRINTER_ACCESS.USE
            };
            MustEqual(OpenPrinter(printerName, out var ptrPrinter, ref del), true);

            using (SafeHandle hPrinter = new SafePrinterHandle(ptrPrinter, true))
            {
                var size_ = GetDocumentPropertiesSize(IntPtr.Zero, hPrinter, printerName);
                var dev = Marshal.AllocCoTaskMem(size_ + 100);
                try
                {
                    var devMode = MarshalIntPtr.ToStruct<DEVMODE>(dev);
                    // This call passes the raw ptrPrinter and uses dev as both the output and the
                    // input buffer, in OUT_BUFFER mode; the DEVMODE is read again from dev
                    // afterwards.
                    MustBeGreaterThan(DocumentProperties(IntPtr.Zero, ptrPrinter, printerName, dev, dev,
                        DM_MODE.OUT_BUFFER), -1);
                    devMode = MarshalIntPtr.ToStruct<DEVMODE>(dev);

                    // Only ORIENTATION is marked in Fields, so the written DEVMODE names just that
                    // setting.
                    devMode.Fields = DM_Fields.ORIENTATION;
                    devMode.Orientation = orientation;
                    // StructureToPtr is called with fDeleteOld set to false, so nothing referenced
                    // by the previous contents of dev is freed before the copy.
                    Marshal.StructureToPtr(devMode, dev, false);
                    var bytesNeeded = 0;
                    // The probing GetPrinter call is given a size of zero, so it only reports
                    // bytesNeeded; its result is ignored.
                    using (var printerInfo = AllocImpl(bytesNeeded + 100, MemoryAllocationType.CoMemTask))
                    {
                        GetPrinter(hPrinter, PRINTER_INFO_LEVEL.PRINTER_INFO_9, printerInfo, 0, out bytesNeeded);
                    }
                    using (var printerInfo = AllocImpl(bytesNeeded + 100, MemoryAllocationType.CoMemTask))
                    {
                        MustEqual(GetPrinter(hPrinter, PRINTER_INFO_LEVEL.PRINTER_INFO_9, printerInfo, bytesNeeded, out bytesNeeded), true);
                        var printerInfo_ = MarshalSafe.ToStruct<PRINTER_INFO_9>(printerInfo);
                        // The PRINTER_INFO_9 now points at dev, so SetPrinter must run before the
                        // finally block frees it.
                        printerInfo_.DevMode = dev;
                        MarshalSafe.StructToPtr(printerInfo_, printerInfo, true);
                        SetPrinter(hPrinter, PRINTER_INFO_LEVEL.PRINTER_INFO_9, printerInfo, PRINTER_CONTROL.NA);
                    }
                }
                finally
                {
                    // dev is freed on every path out of the try, including when a call inside
                    // throws.
                    Marshal.FreeCoTaskMem(dev);
                }
                SendBroadcastMessageTimeout(WM.WININICHANGE, SMTO.NORMAL, TimeSpan.FromSeconds(1d));
            }
        }

        /// <summary>
        /// A new PrintDocument supplies the default printer's name through
        /// PrinterSettings.PrinterName, and the document is disposed once the form has been added.
        /// </summary>
        public static void AddCustomPaperSizeToDefaultPrinter(string paperName, SizeF size, GraphicsUnit unit)
        {
            if (paperName == null)
            {
                throw new ArgumentNullException(nameof(paperName));
            }
            if (paperName == string.Empty)
            {
                throw new ArgumentException("Value is empty", nameof(paperName));
            }

            using (var doc = new PrintDocument())
            {
                AddCustomPaperSize(doc.PrinterSettings.PrinterName, paperName, size, unit);
            }
        }

        /// <summary>
        /// Uses FORM_INFO_1 as the level to match the structure passed by reference; the native
        /// BOOL must be true.
        /// </summary>
        public static void AddForm(SafeHandle hPrinter, ref FORM_INFO_1 form)
        {
            if (hPrinter == null)
            {
                throw new ArgumentNullException(nameof(hPrinter));
            }

            if (hPrinter.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", nameof(hPrinter));
            }

            MustEqual(AddForm(hPrinter, FORM_INFO_LEVEL.FORM_INFO_1, ref form), true);
        }

        /// <summary>
        /// Uses FORM_INFO_2 as the level to match the structure passed by reference; the native
        /// BOOL must be true.
        /// </summary>
        public static void AddForm(SafeHandle hPrinter, ref FORM_INFO_2 form)
        {
            if (hPrinter == null)
            {
                throw new ArgumentNullException(nameof(hPrinter));
            }

            if (hPrinter.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", nameof(hPrinter));
            }

            MustEqual(AddForm(hPrinter, FORM_INFO_LEVEL.FORM_INFO_2, ref form), true);
        }

        /// <summary>
        /// Validates both handles before unwrapping them. sizeNeeded receives the size the native
        /// call reports, and the BOOL result must be true.
        /// </summary>
        public static void AddJob(SafeHandle hPrinter, JOB_INFO_LEVEL level, SafeHandle hBuffer,
            int bufferSize, out int sizeNeeded)
        {
            if (hPrinter == null)
            {
                throw new ArgumentNullException(nameof(hPrinter));
            }
            if (hPrinter.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", nameof(hPrinter));
            }
            if (hBuffer == null)
            {
                throw new ArgumentNullException(nameof(hBuffer));
            }
            if (hBuffer.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", nameof(hBuffer));
            }

            MustEqual(
                AddJob(hPrinter.DangerousGetHandle(), level, GetHandleOrZero(hBuffer), bufferSize, out sizeNeeded), true);
        }

        /// <summary>
        /// The spool file handle is passed as a raw IntPtr and is not validated here; only the
        /// printer handle is checked.
        /// </summary>
        public static void CloseSpoolFileHandle(SafeHandle hPrinter, IntPtr hSpoolFile)
        {
            if (hPrinter == null)
            {
                throw new ArgumentNullException(nameof(hPrinter));
            }

            if (hPrinter.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", nameof(hPrinter));
            }

            MustEqual(CloseSpoolFileHandle(hPrinter.DangerousGetHandle(), hSpoolFile), true);
        }

        /// <summary>
        /// The native call returns a new spool file handle, which is compared with InvalidHandle
        /// and only then written to hSpoolFile. If the check throws, the caller's handle is left as
        /// it was.
        /// </summary>
        public static void CommitSpoolData(SafeHandle hPrinter, ref IntPtr hSpoolFile, uint commit)
        {
            if (hPrinter == null)
            {
                throw new ArgumentNullException(nameof(hPrinter));
            }

            if (hPrinter.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", nameof(hPrinter));
            }

            var value = CommitSpoolData(hPrinter.DangerousGetHandle(), hSpoolFile, commit);
            MustNotEqual(value, InvalidHandle);
            hSpoolFile = value;
        }

        /// <summary>
        /// Converts the size with GraphicsUnitConverter to millimetres and multiplies by 1000,
        /// giving the thousandths of a millimetre that FORM_INFO_1 uses; the int casts cut off any
        /// fraction. For example, a converted size of 210 x 297 gives 210000 x 297000, and the
        /// imageable area is the whole sheet from (0, 0).
        /// </summary>
        public static FORM_INFO_1 CreatePrintForm(string formName, SizeF size, GraphicsUnit unit, FORM flags)
        {
            if (formName == null)
            {
                throw new ArgumentNullException(nameof(formName));
            }
            if (formName == string.Empty)
            {
                throw new ArgumentException("Value is empty", nameof(formName));
            }
            var value_0 = GraphicsUnitConverter.Convert(size, unit, GraphicsUnit.Millimeter);
            var value_1 = new SizeF(value_0.Width * 1000f, value_0.Height * 1000f);

            return new FORM_INFO_1
            {
                Name = formName,
                Flags = flags,
                Size = new SIZE((int)value_1.Width, (int)value_1.Height),
                ImageableArea =
                    new RECT(0, 0, (int)value_1.Width, (int)value_1.Height)
            };
        }

        /// <summary>
        /// Validates the handle and a non-empty name, then requires the native BOOL to be true.
        /// </summary>
        public static void DeleteForm(SafeHandle hPrinter, string name)
        {
            if (hPrinter == null)
            {
                throw new ArgumentNullException(nameof(hPrinter));
            }
            if (hPrinter.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", nameof(hPrinter));
            }
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }
            if (name == string.Empty)
            {
                throw new ArgumentException("Value is empty", nameof(name));
            }

            MustEqual(DeleteForm(hPrinter.DangerousGetHandle(), name), true);
        }

        /// <summary>
        /// Validates the printer handle and requires the native BOOL to be true.
        /// </summary>
        public static void DeletePrinter(SafeHandle hPrinter)
        {
            if (hPrinter == null)
            {
                throw new ArgumentNullException(nameof(hPrinter));
            }
            if (hPrinter.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", nameof(hPrinter));
            }

            MustEqual(DeletePrinter(hPrinter.DangerousGetHandle()), true);
        }

        /// <summary>
        /// Only a null handle is rejected, not an invalid one, and valueName is passed unchecked.
        /// Success here is ERROR.SUCCESS rather than a BOOL.
        /// </summary>
        public static void DeletePrinterData(SafeHandle hPrinter, string valueName)
        {
            if (hPrinter == null)
            {
                throw new ArgumentNullException(nameof(hPrinter));
            }
            MustEqual(DeletePrinterData(hPrinter.DangerousGetHandle(), valueName), ERROR.SUCCESS);
        }

        /// <summary>
        /// Same checks as DeletePrinterData; keyName and valueName are passed unchecked and success
        /// is ERROR.SUCCESS.
        /// </summary>
        public static void DeletePrinterDataEx(SafeHandle hPrinter, string keyName, string valueName)
        {
            if (hPrinter == null)
            {
                throw new ArgumentNullException(nameof(hPrinter));
            }
            MustEqual(DeletePrinterDataEx(hPrinter.DangerousGetHandle(), keyName, valueName), ERROR.SUCCESS);
        }

        /// <summary>
        /// Only a null handle is rejected, and success is ERROR.SUCCESS.
        /// </summary>
        public static void DeletePrinterKey(SafeHandle hPrinter, string keyName)
        {
            if (hPrinter == null)
            {
                throw new ArgumentNullException(nameof(hPrinter));
            }
            MustEqual(DeletePrinterKey(hPrinter.DangerousGetHandle(), keyName), ERROR.SUCCESS);
        }

        /// <summary>
        /// Sets the status to OFFLINE through SetPrinterStatus, which receives the handle without
        /// any check in this method.
        /// </summary>
        public static void DisablePrinter(SafeHandle hPrinter)
        {
            SetPrinterStatus(hPrinter, PRINTER_STATUS.OFFLINE);
        }

        /// <summary>
        /// Both handles are validated, but the native int result is returned unchecked, so the
        /// caller must interpret it.
        /// </summary>
        public static int DocumentEvent(SafeHandle hPrinter, SafeHandle hDC, DOCUMENTEVENT eventType, uint inputBufferSize,
            IntPtr hInputBuffer, uint outputBufferSize, [Out] IntPtr hOutputBuffer)
        {
            if (hPrinter == null)
            {
                throw new ArgumentNullException(nameof(hPrinter));
            }
            if (hPrinter.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", nameof(hPrinter));
            }
            if (hDC == null)
            {
                throw new ArgumentNullException(nameof(hDC));
            }
            if (hDC.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", nameof(hDC));
            }

            return DocumentEvent(hPrinter.DangerousGetHandle(), hDC.DangerousGetHandle(), eventType, inputBufferSize,
                hInputBuffer, outputBufferSize, hOutputBuffer);
        }

        /// <summary>
        /// Validates the printer handle and requires a non-empty device name. Either DEVMODE
        /// SafeHandle may be null, as AddCustomPaperSize passes it, and each is unwrapped by
        /// GetHandleOrZero. The raw int is returned, and AddCustomPaperSize and SetOrientation
        /// treat -1 or below as failure.
        /// </summary>
        public static int DocumentProperties(IntPtr hWnd, SafeHandle hPrinter, string deviceName, SafeHandle devModeOutput, SafeHandle devModeInput, DM_MODE mode)
        {
            if (hPrinter == null)
            {
                throw new ArgumentNullException(nameof(hPrinter));
            }
            if (hPrinter.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", nameof(hPrinter));
            }
            if (deviceName == null)
            {
                throw new ArgumentNullException(nameof(deviceName));
            }
            if (deviceName == string.Empty)
            {
                throw new ArgumentException("Value is empty", nameof(deviceName));
            }

            return DocumentProperties(hWnd, hPrinter.DangerousGetHandle(), deviceName, GetHandleOrZero(devModeOutput), GetHandleOrZero(devModeInput), mode);
        }

        /// <summary>
        /// Sets the status to PRINTER_STATUS.None through SetPrinterStatus.
        /// </summary>
        public static void EnablePrinter(SafeHandle hPrinter)
        {
            SetPrinterStatus(hPrinter, PRINTER_STATUS.None);
        }

        /// <summary>
        /// Ends the print document on the printer; the native BOOL must be true.
        /// </summary>
        public static void EndDocPrinter(SafeHandle hPrinter)
        {
            if (hPrinter == null)
            {
                throw new ArgumentNullException(nameof(hPrinter));
            }
            if (hPrinter.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", nameof(hPrinter));
            }

            MustEqual(EndDocPrinter(hPrinter.DangerousGetHandle()), true);
        }
        /// <summary>
        /// Ends the current page on the printer; the native BOOL must be true.
        /// </summary>
        public static void EndPagePrinter(SafeHandle hPrinter)
        {
            if (hPrinter == null)
            {
                throw new ArgumentNullException(nameof(hPrinter));
            }
            if (hPrinter.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", nameof(hPrinter));
            }

            MustEqual(EndPagePrinter(hPrinter.DangerousGetHandle()), true);
        }


    }
}
