/*
 * Exposes Windows system-wide settings to managed code as static properties and Try methods,
 * alongside a few interop helpers and constants of the Win32 class. Each property getter calls its
 * matching TryGet method and throws InvalidOperationException when that returns false. Each setter
 * calls the matching TrySet method with SPIF.NONE and fails the same way. The Try methods below
 * map one SPI action code onto a typed helper such as TryGetBoolean, TryGetInt32, TryGetUInt32 or
 * TryGetInt32Array and their setters, or call Win32.SystemParametersInfo directly for icon
 * spacing. Nothing is cached, so every property access is a fresh call to the system.
 * ProgIDFromCLSID separately turns a COM class identifier into its programmatic identifier through
 * ole32.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Diagnostics.CodeAnalysis;
using System.Security;

using Microsoft.Win32;

namespace System.Native
{
    public static partial class Win32
    {
        /// <summary>
        /// Raw ole32 import. It returns an HRESULT as uint, where 0 means success. The class id
        /// goes by reference because the native function takes a pointer to the GUID. The out
        /// string is marshalled from the native wide-character buffer into a managed string.
        /// </summary>
        [DllImport("ole32.dll", EntryPoint = "ProgIDFromCLSID", SetLastError = true)]
        private static extern uint ProgIDFromCLSID([In] ref Guid classId, [MarshalAs(UnmanagedType.LPWStr)] out string progId);

        /// <summary>
        /// Public wrapper that turns the HRESULT-returning import into a string-returning call.
        /// classId is a by-value parameter, so passing it by ref below hands the native code a
        /// pointer to this local copy, and the caller's Guid is never touched.
        /// </summary>
        public static string ProgIDFromCLSID(Guid classId)
        {
            string progId;
            // Compares the HRESULT against 0u, the success code, before the string is returned.
            // progId is only meaningful once that comparison holds, since on a failed call the
            // native side does not supply an identifier.
            MustEqual<uint>(ProgIDFromCLSID(ref classId, out progId), 0u);
            return progId;
        }

        private static object _HotKeyIdLock = new object();

        /// <summary>
        /// Device setup class identifier held as static readonly rather than const, because Guid is
        /// not a type C# allows in a const declaration. It is parsed once, when the Win32 class is
        /// initialised.
        /// </summary>
        internal static readonly Guid GUID_DEVCLASS_BLUETOOTH = new Guid("{E0CBF06C-CD8B-4647-BB8A-263B43F0F974}");

        /// <summary>
        /// A TimeSpan of -1 millisecond is the conventional "wait forever" value that the .NET wait
        /// and timeout APIs accept when they take a TimeSpan. It is the same value as
        /// System.Threading.Timeout.InfiniteTimeSpan. Passing any other negative span to those APIs
        /// is rejected, so keep exactly -1.
        /// </summary>
        public static readonly TimeSpan INFINITE_TIMESPAN = TimeSpan.FromMilliseconds(-1d);

        /// <summary>
        /// Maps a uint key to a SafeHandle, one map for each thread as each thread has its own
        /// value in a TLS slot. Each map is a plain Dictionary that only its own thread touches;
        /// access still goes through the shared lock.
        /// </summary>
        private static System.Threading.ThreadLocal<IDictionary<uint, SafeHandle>> _TlsSafeHandles = new System.Threading.ThreadLocal<IDictionary<uint, SafeHandle>>(() => new Dictionary<uint, SafeHandle>());

        private static object _SyncRoot = new object();

        /// <summary>
        /// Predefined registry root handles, given as signed 32-bit values: -2147483648 is
        /// 0x80000000, and each following key adds one. new IntPtr(int) sign-extends, so on 64-bit
        /// processes the value becomes 0xFFFFFFFF80000000, which matches how the Windows headers
        /// define these handles. A constructor taking long 2147483648 would give a different, wrong
        /// handle.
        /// </summary>
        internal static readonly IntPtr HKEY_CLASSES_ROOT_PTR = new IntPtr(-2147483648);
        internal static readonly IntPtr HKEY_CURRENT_USER_PTR = new IntPtr(-2147483647);
        internal static readonly IntPtr HKEY_LOCAL_MACHINE_PTR = new IntPtr(-2147483646);
        internal static readonly IntPtr HKEY_USERS_PTR = new IntPtr(-2147483645);
        internal static readonly IntPtr HKEY_PERFORMANCE_DATA_PTR = new IntPtr(-2147483644);
        internal static readonly IntPtr HKEY_CURRENT_CONFIG_PTR = new IntPtr(-2147483643);
        /// <summary>
        /// The last of the seven roots, 0x80000006, one above HKEY_CURRENT_CONFIG_PTR. The sequence
        /// must stay contiguous with the values above, since each constant is the base value plus
        /// its fixed offset.
        /// </summary>
        internal static readonly IntPtr HKEY_DYN_DATA_PTR = new IntPtr(-2147483642);

        public static partial class SystemParameters
        {
            #region Properties

            #region SPI_GETBEEP

            /// <summary>
            /// Reads and writes the system beep flag through TryGetBeep and TrySetBeep. As with
            /// every property in this region, a false result from the Try method becomes an
            /// InvalidOperationException. Code that expects failure should call the Try method
            /// directly and check its return value instead.
            /// </summary>
            public static bool Beep
            {
                get
                {
                    // Needs no initializer: TryGetBeep must assign its out parameter on every
                    // path. The value is returned only after that call has reported success.
                    bool result;
                    if (!TryGetBeep(out result))
                        throw new InvalidOperationException("Unable to get Beep");
                    return result;
                }
                set
                {
                    // Passes SPIF.NONE as the winIni argument. Callers that need other winIni
                    // flags call TrySetBeep with them directly, because this setter has no way to
                    // accept flags.
                    if (!TrySetBeep(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set Beep");
                }
            }

            #endregion

            #region SPI_GETBORDER

            /// <summary>
            /// The window sizing border multiplier, as an int. It goes through TryGetBorder and
            /// TrySetBorder, which pair SPI.GETBORDER and SPI.SETBORDER with the Int32 helpers.
            /// </summary>
            public static int Border
            {
                get
                {
                    int result;
                    if (!TryGetBorder(out result))
                        throw new InvalidOperationException("Unable to get Border");
                    return result;
                }
                set
                {
                    if (!TrySetBorder(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set Border");
                }
            }

            #endregion

            #region SPI_GETKEYBOARDSPEED

            /// <summary>
            /// Typed uint, unlike most numeric properties here, because its Try methods use the
            /// UInt32 helpers. The system keeps keyboard repeat speed as a small index from 0
            /// (slowest) to 31 (fastest), not as characters per second.
            /// </summary>
            public static uint KeyboardSpeed
            {
                get
                {
                    uint result;
                    if (!TryGetKeyboardSpeed(out result))
                        throw new InvalidOperationException("Unable to get KeyboardSpeed");
                    return result;
                }
                set
                {
                    if (!TrySetKeyboardSpeed(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set KeyboardSpeed");
                }
            }

            #endregion

            #region SPI_ICONHORIZONTALSPACING

            /// <summary>
            /// The getter and setter share the single action code SPI.ICONHORIZONTALSPACING. The
            /// direction of the call depends on the arguments the Try method passes; see
            /// TrySetIconHorizontalSpacing for the set path.
            /// </summary>
            public static int IconHorizontalSpacing
            {
                get
                {
                    int result;
                    if (!TryGetIconHorizontalSpacing(out result))
                        throw new InvalidOperationException("Unable to get IconHorizontalSpacing");
                    return result;
                }
                set
                {
                    if (!TrySetIconHorizontalSpacing(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set IconHorizontalSpacing");
                }
            }

            #endregion

            #region SPI_ICONVERTICALSPACING

            /// <summary>
            /// Same shared-code arrangement as IconHorizontalSpacing, using SPI.ICONVERTICALSPACING
            /// for both reading and writing the vertical spacing.
            /// </summary>
            public static int IconVerticalSpacing
            {
                get
                {
                    int result;
                    if (!TryGetIconVerticalSpacing(out result))
                        throw new InvalidOperationException("Unable to get IconVerticalSpacing");
                    return result;
                }
                set
                {
                    if (!TrySetIconVerticalSpacing(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set IconVerticalSpacing");
                }
            }

            #endregion

            #region SPI_GETSCREENSAVEACTIVE

            /// <summary>
            /// Backed by SPI.GETSCREENSAVEACTIVE and SPI.SETSCREENSAVEACTIVE. The property name
            /// differs from the action name, so search by action code when tracing which call is
            /// made.
            /// </summary>
            public static bool ScreenSaverEnabled
            {
                get
                {
                    bool result;
                    if (!TryGetScreenSaverEnabled(out result))
                        throw new InvalidOperationException("Unable to get ScreenSaverEnabled");
                    return result;
                }
                set
                {
                    if (!TrySetScreenSaverEnabled(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set ScreenSaverEnabled");
                }
            }

            #endregion

            #region SPI_GETSCREENSAVERRUNNING

            /// <summary>
            /// Read-only, because only a GET action is wired for this setting and no TrySet method
            /// exists to call. The value describes the moment of the call and can change right
            /// after it returns.
            /// </summary>
            public static bool ScreenSaverRunning
            {
                get
                {
                    bool result;
                    if (!TryGetScreenSaverRunning(out result))
                        throw new InvalidOperationException("Unable to get ScreenSaverRunning");
                    return result;
                }
            }

            #endregion

            #region SPI_GETGRIDGRANULARITY

            /// <summary>
            /// An Int32 round trip through SPI.GETGRIDGRANULARITY and SPI.SETGRIDGRANULARITY. The
            /// setter does no range check of its own.
            /// </summary>
            public static int GridGranularity
            {
                get
                {
                    int result;
                    if (!TryGetGridGranularity(out result))
                        throw new InvalidOperationException("Unable to get GridGranularity");
                    return result;
                }
                set
                {
                    if (!TrySetGridGranularity(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set GridGranularity");
                }
            }

            #endregion

            #region SPI_GETKEYBOARDDELAY

            /// <summary>
            /// The keyboard repeat delay as the system's index, from 0 (shortest) to 3 (longest),
            /// not a count of milliseconds. The setter passes the value on without checking that
            /// range.
            /// </summary>
            public static int KeyboardDelay
            {
                get
                {
                    int result;
                    if (!TryGetKeyboardDelay(out result))
                        throw new InvalidOperationException("Unable to get KeyboardDelay");
                    return result;
                }
                set
                {
                    if (!TrySetKeyboardDelay(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set KeyboardDelay");
                }
            }

            #endregion

            #region SPI_ICONTITLEWRAP

            /// <summary>
            /// The icon-title wrapping flag, read with TryGetIconTitleWrap and written with
            /// TrySetIconTitleWrap. A false result from either becomes an InvalidOperationException
            /// naming IconTitleWrap.
            /// </summary>
            public static bool IconTitleWrap
            {
                get
                {
                    bool result;
                    if (!TryGetIconTitleWrap(out result))
                        throw new InvalidOperationException("Unable to get IconTitleWrap");
                    return result;
                }
                set
                {
                    if (!TrySetIconTitleWrap(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set IconTitleWrap");
                }
            }

            #endregion

            #region SPI_GETMENUDROPALIGNMENT

            /// <summary>
            /// True when pop-up menus are right-aligned to their menu-bar item and false when they
            /// are left-aligned. It is read and written as a bool through its Try methods.
            /// </summary>
            public static bool MenuDropAlignment
            {
                get
                {
                    bool result;
                    if (!TryGetMenuDropAlignment(out result))
                        throw new InvalidOperationException("Unable to get MenuDropAlignment");
                    return result;
                }
                set
                {
                    if (!TrySetMenuDropAlignment(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set MenuDropAlignment");
                }
            }

            #endregion

            #region SPI_GETICONTITLELOGFONT

            /// <summary>
            /// Returns the whole icon-title font description as one value. To change a single
            /// member, read the value, change that copy, then assign the whole value back. Only the
            /// setter reaches the system, so changing the returned object alone changes no setting.
            /// </summary>
            public static LOGFONT IconTitleLogFont
            {
                get
                {
                    LOGFONT result;
                    if (!TryGetIconTitleLogFont(out result))
                        throw new InvalidOperationException("Unable to get IconTitleLogFont");
                    return result;
                }
                set
                {
                    if (!TrySetIconTitleLogFont(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set IconTitleLogFont");
                }
            }

            #endregion

            #region SPI_GETDRAGFULLWINDOWS

            /// <summary>
            /// Controls whether window contents are shown while a window is dragged. It is a plain
            /// bool wrapper; a failing Try call turns into an InvalidOperationException.
            /// </summary>
            public static bool DragFullWindows
            {
                get
                {
                    bool result;
                    if (!TryGetDragFullWindows(out result))
                        throw new InvalidOperationException("Unable to get DragFullWindows");
                    return result;
                }
                set
                {
                    if (!TrySetDragFullWindows(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set DragFullWindows");
                }
            }

            #endregion

            #region SPI_GETNONCLIENTMETRICS

            /// <summary>
            /// The non-client metrics are read and written as one unit, so a write replaces every
            /// metric with whatever the supplied value holds. Start from a freshly read value so
            /// that the members you did not mean to change keep their current settings.
            /// </summary>
            public static NONCLIENTMETRICS NonClientMetrics
            {
                get
                {
                    NONCLIENTMETRICS result;
                    if (!TryGetNonClientMetrics(out result))
                        throw new InvalidOperationException("Unable to get NonClientMetrics");
                    return result;
                }
                set
                {
                    if (!TrySetNonClientMetrics(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set NonClientMetrics");
                }
            }

            #endregion

            #region SPI_GETMINIMIZEDMETRICS

            /// <summary>
            /// Minimized-window metrics, handled as a whole like NonClientMetrics. Read, modify and
            /// assign back, rather than building a value from scratch.
            /// </summary>
            public static MINIMIZEDMETRICS MinimizedMetrics
            {
                get
                {
                    MINIMIZEDMETRICS result;
                    if (!TryGetMinimizedMetrics(out result))
                        throw new InvalidOperationException("Unable to get MinimizedMetrics");
                    return result;
                }
                set
                {
                    if (!TrySetMinimizedMetrics(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set MinimizedMetrics");
                }
            }

            #endregion

            #region SPI_GETICONMETRICS

            /// <summary>
            /// Icon metrics as one unit, including spacing and title font. A write therefore also
            /// touches the settings exposed separately by IconHorizontalSpacing,
            /// IconVerticalSpacing, IconTitleWrap and IconTitleLogFont.
            /// </summary>
            public static ICONMETRICS IconMetrics
            {
                get
                {
                    ICONMETRICS result;
                    if (!TryGetIconMetrics(out result))
                        throw new InvalidOperationException("Unable to get IconMetrics");
                    return result;
                }
                set
                {
                    if (!TrySetIconMetrics(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set IconMetrics");
                }
            }

            #endregion

            #region SPI_GETHIGHCONTRAST

            /// <summary>
            /// The high-contrast accessibility setting as a single value, read and written only
            /// through TryGetHighContrast and TrySetHighContrast with SPIF.NONE.
            /// </summary>
            public static HIGHCONTRAST HighContrast
            {
                get
                {
                    HIGHCONTRAST result;
                    if (!TryGetHighContrast(out result))
                        throw new InvalidOperationException("Unable to get HighContrast");
                    return result;
                }
                set
                {
                    if (!TrySetHighContrast(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set HighContrast");
                }
            }

            #endregion

            #region SPI_GETKEYBOARDPREF

            /// <summary>
            /// Whether the user relies on the keyboard rather than the mouse. It is a bool round
            /// trip that throws when its Try method reports failure.
            /// </summary>
            public static bool KeyboardPreference
            {
                get
                {
                    bool result;
                    if (!TryGetKeyboardPreference(out result))
                        throw new InvalidOperationException("Unable to get KeyboardPreference");
                    return result;
                }
                set
                {
                    if (!TrySetKeyboardPreference(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set KeyboardPreference");
                }
            }

            #endregion

            #region SPI_GETSCREENREADER

            /// <summary>
            /// Whether a screen reader is in use, as a bool. The setter changes the system-wide
            /// flag and affects every application that reads it, not just this process.
            /// </summary>
            public static bool ScreenReader
            {
                get
                {
                    bool result;
                    if (!TryGetScreenReader(out result))
                        throw new InvalidOperationException("Unable to get ScreenReader");
                    return result;
                }
                set
                {
                    if (!TrySetScreenReader(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set ScreenReader");
                }
            }

            #endregion

            #region SPI_GETANIMATION

            /// <summary>
            /// Minimize and restore animation settings as one value. Read it, adjust it, then
            /// assign it back, so that fields you leave alone keep their current values.
            /// </summary>
            public static ANIMATIONINFO Animation
            {
                get
                {
                    ANIMATIONINFO result;
                    if (!TryGetAnimation(out result))
                        throw new InvalidOperationException("Unable to get Animation");
                    return result;
                }
                set
                {
                    if (!TrySetAnimation(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set Animation");
                }
            }

            #endregion

            #region SPI_GETLOWPOWERTIMEOUT

            /// <summary>
            /// The low-power phase timeout of the screen saver, as an int passed to and from its
            /// Try methods without conversion. LowPowerActive decides whether the timeout is used.
            /// </summary>
            public static int LowPowerTimeout
            {
                get
                {
                    int result;
                    if (!TryGetLowPowerTimeout(out result))
                        throw new InvalidOperationException("Unable to get LowPowerTimeout");
                    return result;
                }
                set
                {
                    if (!TrySetLowPowerTimeout(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set LowPowerTimeout");
                }
            }

            #endregion

            #region SPI_GETPOWEROFFTIMEOUT

            /// <summary>
            /// The power-off phase timeout, handled like LowPowerTimeout. It pairs with
            /// PowerOffActive, which switches the phase on or off.
            /// </summary>
            public static int PowerOffTimeout
            {
                get
                {
                    int result;
                    if (!TryGetPowerOffTimeout(out result))
                        throw new InvalidOperationException("Unable to get PowerOffTimeout");
                    return result;
                }
                set
                {
                    if (!TrySetPowerOffTimeout(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set PowerOffTimeout");
                }
            }

            #endregion

            #region SPI_GETPOWEROFFACTIVE

            /// <summary>
            /// The on/off switch for the power-off phase whose timeout PowerOffTimeout holds. It is
            /// read and written as a bool.
            /// </summary>
            public static bool PowerOffActive
            {
                get
                {
                    bool result;
                    if (!TryGetPowerOffActive(out result))
                        throw new InvalidOperationException("Unable to get PowerOffActive");
                    return result;
                }
                set
                {
                    if (!TrySetPowerOffActive(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set PowerOffActive");
                }
            }

            #endregion

            #region SPI_GETLOWPOWERACTIVE

            /// <summary>
            /// The on/off switch for the low-power phase whose timeout LowPowerTimeout holds.
            /// </summary>
            public static bool LowPowerActive
            {
                get
                {
                    bool result;
                    if (!TryGetLowPowerActive(out result))
                        throw new InvalidOperationException("Unable to get LowPowerActive");
                    return result;
                }
                set
                {
                    if (!TrySetLowPowerActive(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set LowPowerActive");
                }
            }

            #endregion

            #region SPI_GETMOUSETRAILS

            /// <summary>
            /// The mouse trails count as an int. Values 0 and 1 mean no trails, and larger values
            /// give the number of cursor images drawn.
            /// </summary>
            public static int MouseTrails
            {
                get
                {
                    int result;
                    if (!TryGetMouseTrails(out result))
                        throw new InvalidOperationException("Unable to get MouseTrails");
                    return result;
                }
                set
                {
                    if (!TrySetMouseTrails(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set MouseTrails");
                }
            }

            #endregion

            #region SPI_GETFILTERKEYS

            /// <summary>
            /// Filter keys accessibility settings as one value. Change them by read-modify-assign,
            /// because the setter sends the whole value.
            /// </summary>
            public static FILTERKEYS FilterKeys
            {
                get
                {
                    FILTERKEYS result;
                    if (!TryGetFilterKeys(out result))
                        throw new InvalidOperationException("Unable to get FilterKeys");
                    return result;
                }
                set
                {
                    if (!TrySetFilterKeys(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set FilterKeys");
                }
            }

            #endregion

            #region SPI_GETTOGGLEKEYS

            /// <summary>
            /// Toggle keys accessibility settings, handled as a whole value in the same way as
            /// FilterKeys.
            /// </summary>
            public static TOGGLEKEYS ToggleKeys
            {
                get
                {
                    TOGGLEKEYS result;
                    if (!TryGetToggleKeys(out result))
                        throw new InvalidOperationException("Unable to get ToggleKeys");
                    return result;
                }
                set
                {
                    if (!TrySetToggleKeys(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set ToggleKeys");
                }
            }

            #endregion

            #region SPI_GETMOUSEKEYS

            /// <summary>
            /// Mouse keys accessibility settings as one value. Partial edits need a fresh read
            /// first.
            /// </summary>
            public static MOUSEKEYS MouseKeys
            {
                get
                {
                    MOUSEKEYS result;
                    if (!TryGetMouseKeys(out result))
                        throw new InvalidOperationException("Unable to get MouseKeys");
                    return result;
                }
                set
                {
                    if (!TrySetMouseKeys(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set MouseKeys");
                }
            }

            #endregion

            #region SPI_GETSTICKYKEYS

            /// <summary>
            /// Sticky keys accessibility settings as one value, replaced as a whole on each write.
            /// </summary>
            public static STICKYKEYS StickyKeys
            {
                get
                {
                    STICKYKEYS result;
                    if (!TryGetStickyKeys(out result))
                        throw new InvalidOperationException("Unable to get StickyKeys");
                    return result;
                }
                set
                {
                    if (!TrySetStickyKeys(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set StickyKeys");
                }
            }

            #endregion

            #region SPI_GETACCESSTIMEOUT

            /// <summary>
            /// The timeout after which accessibility features are switched off, as one value
            /// containing both the flag and the period.
            /// </summary>
            public static ACCESSTIMEOUT AccessTimeout
            {
                get
                {
                    ACCESSTIMEOUT result;
                    if (!TryGetAccessTimeout(out result))
                        throw new InvalidOperationException("Unable to get AccessTimeout");
                    return result;
                }
                set
                {
                    if (!TrySetAccessTimeout(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set AccessTimeout");
                }
            }

            #endregion

            #region SPI_GETSNAPTODEFBUTTON

            /// <summary>
            /// Whether the pointer jumps to the default button of a new dialog. It is a bool
            /// wrapper over TryGetSnapToDefaultButton and TrySetSnapToDefaultButton.
            /// </summary>
            public static bool SnapToDefaultButton
            {
                get
                {
                    bool result;
                    if (!TryGetSnapToDefaultButton(out result))
                        throw new InvalidOperationException("Unable to get SnapToDefaultButton");
                    return result;
                }
                set
                {
                    if (!TrySetSnapToDefaultButton(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set SnapToDefaultButton");
                }
            }

            #endregion

            #region SPI_GETMOUSEHOVERWIDTH

            /// <summary>
            /// The width in pixels of the rectangle the pointer must stay inside for a hover to
            /// register. It pairs with MouseHoverHeight and MouseHoverTime.
            /// </summary>
            public static int MouseHoverWidth
            {
                get
                {
                    int result;
                    if (!TryGetMouseHoverWidth(out result))
                        throw new InvalidOperationException("Unable to get MouseHoverWidth");
                    return result;
                }
                set
                {
                    if (!TrySetMouseHoverWidth(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set MouseHoverWidth");
                }
            }

            #endregion

            #region SPI_GETMOUSEHOVERHEIGHT

            /// <summary>
            /// The height in pixels of the hover rectangle. Width, height and time are separate
            /// settings and are read or written one at a time.
            /// </summary>
            public static int MouseHoverHeight
            {
                get
                {
                    int result;
                    if (!TryGetMouseHoverHeight(out result))
                        throw new InvalidOperationException("Unable to get MouseHoverHeight");
                    return result;
                }
                set
                {
                    if (!TrySetMouseHoverHeight(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set MouseHoverHeight");
                }
            }

            #endregion

            #region SPI_GETMOUSEHOVERTIME

            /// <summary>
            /// The hover time in milliseconds, typed uint because its Try methods use unsigned
            /// values, unlike the int hover width and height.
            /// </summary>
            public static uint MouseHoverTime
            {
                get
                {
                    uint result;
                    if (!TryGetMouseHoverTime(out result))
                        throw new InvalidOperationException("Unable to get MouseHoverTime");
                    return result;
                }
                set
                {
                    if (!TrySetMouseHoverTime(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set MouseHoverTime");
                }
            }

            #endregion

            #region SPI_GETMENUSHOWDELAY

            /// <summary>
            /// The delay in milliseconds before a cascading menu opens, exposed as an int.
            /// </summary>
            public static int MenuShowDelay
            {
                get
                {
                    int result;
                    if (!TryGetMenuShowDelay(out result))
                        throw new InvalidOperationException("Unable to get MenuShowDelay");
                    return result;
                }
                set
                {
                    if (!TrySetMenuShowDelay(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set MenuShowDelay");
                }
            }

            #endregion

            #region SPI_GETSHOWIMEUI

            /// <summary>
            /// Whether input method editor status windows are shown, as a bool round trip.
            /// </summary>
            public static bool ShowImeUi
            {
                get
                {
                    bool result;
                    if (!TryGetShowImeUi(out result))
                        throw new InvalidOperationException("Unable to get ShowImeUi");
                    return result;
                }
                set
                {
                    if (!TrySetShowImeUi(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set ShowImeUi");
                }
            }

            #endregion

            #region SPI_GETMOUSESPEED

            /// <summary>
            /// The pointer speed as an int from 1 (slowest) to 20 (fastest). This is a separate
            /// setting from the acceleration value that TryGetMouse returns as mouseSpeed.
            /// </summary>
            public static int MouseSpeed
            {
                get
                {
                    int result;
                    if (!TryGetMouseSpeed(out result))
                        throw new InvalidOperationException("Unable to get MouseSpeed");
                    return result;
                }
                set
                {
                    if (!TrySetMouseSpeed(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set MouseSpeed");
                }
            }

            #endregion

            #region SPI_GETACTIVEWINDOWTRACKING

            /// <summary>
            /// Whether a window is activated when the pointer moves over it.
            /// ActiveWindowTrackingZOrder and ActiveWindowTrackingTimeout refine this behaviour.
            /// </summary>
            public static bool ActiveWindowTracking
            {
                get
                {
                    bool result;
                    if (!TryGetActiveWindowTracking(out result))
                        throw new InvalidOperationException("Unable to get ActiveWindowTracking");
                    return result;
                }
                set
                {
                    if (!TrySetActiveWindowTracking(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set ActiveWindowTracking");
                }
            }

            #endregion

            #region SPI_GETMENUANIMATION

            /// <summary>
            /// Whether menu animation is on. MenuFade chooses fade versus slide when it is on.
            /// </summary>
            public static bool MenuAnimation
            {
                get
                {
                    bool result;
                    if (!TryGetMenuAnimation(out result))
                        throw new InvalidOperationException("Unable to get MenuAnimation");
                    return result;
                }
                set
                {
                    if (!TrySetMenuAnimation(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set MenuAnimation");
                }
            }

            #endregion

            #region SPI_GETCOMBOBOXANIMATION

            /// <summary>
            /// Whether combo boxes open with a slide animation, as a bool.
            /// </summary>
            public static bool ComboBoxAnimation
            {
                get
                {
                    bool result;
                    if (!TryGetComboBoxAnimation(out result))
                        throw new InvalidOperationException("Unable to get ComboBoxAnimation");
                    return result;
                }
                set
                {
                    if (!TrySetComboBoxAnimation(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set ComboBoxAnimation");
                }
            }

            #endregion

            #region SPI_GETLISTBOXSMOOTHSCROLLING

            /// <summary>
            /// Whether list boxes scroll smoothly, as a bool.
            /// </summary>
            public static bool ListBoxSmoothScrolling
            {
                get
                {
                    bool result;
                    if (!TryGetListBoxSmoothScrolling(out result))
                        throw new InvalidOperationException("Unable to get ListBoxSmoothScrolling");
                    return result;
                }
                set
                {
                    if (!TrySetListBoxSmoothScrolling(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set ListBoxSmoothScrolling");
                }
            }

            #endregion

            #region SPI_GETGRADIENTCAPTIONS

            /// <summary>
            /// Whether window captions use a gradient, as a bool.
            /// </summary>
            public static bool GradientCaptions
            {
                get
                {
                    bool result;
                    if (!TryGetGradientCaptions(out result))
                        throw new InvalidOperationException("Unable to get GradientCaptions");
                    return result;
                }
                set
                {
                    if (!TrySetGradientCaptions(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set GradientCaptions");
                }
            }

            #endregion

            #region SPI_GETMENUUNDERLINES

            /// <summary>
            /// Whether keyboard access-key underlines are always drawn in menus, as a bool.
            /// </summary>
            public static bool MenuUnderlines
            {
                get
                {
                    bool result;
                    if (!TryGetMenuUnderlines(out result))
                        throw new InvalidOperationException("Unable to get MenuUnderlines");
                    return result;
                }
                set
                {
                    if (!TrySetMenuUnderlines(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set MenuUnderlines");
                }
            }

            #endregion

            #region SPI_GETACTIVEWNDTRKZORDER

            /// <summary>
            /// Whether windows activated by active window tracking are also brought to the top of
            /// the z-order. It only matters when ActiveWindowTracking is on.
            /// </summary>
            public static bool ActiveWindowTrackingZOrder
            {
                get
                {
                    bool result;
                    if (!TryGetActiveWindowTrackingZOrder(out result))
                        throw new InvalidOperationException("Unable to get ActiveWindowTrackingZOrder");
                    return result;
                }
                set
                {
                    if (!TrySetActiveWindowTrackingZOrder(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set ActiveWindowTrackingZOrder");
                }
            }

            #endregion

            #region SPI_GETHOTTRACKING

            /// <summary>
            /// Whether UI elements such as menu names are highlighted as the pointer passes over
            /// them, as a bool.
            /// </summary>
            public static bool HotTracking
            {
                get
                {
                    bool result;
                    if (!TryGetHotTracking(out result))
                        throw new InvalidOperationException("Unable to get HotTracking");
                    return result;
                }
                set
                {
                    if (!TrySetHotTracking(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set HotTracking");
                }
            }

            #endregion

            #region SPI_GETMENUFADE

            /// <summary>
            /// Whether menus fade rather than slide. It works together with MenuAnimation.
            /// </summary>
            public static bool MenuFade
            {
                get
                {
                    bool result;
                    if (!TryGetMenuFade(out result))
                        throw new InvalidOperationException("Unable to get MenuFade");
                    return result;
                }
                set
                {
                    if (!TrySetMenuFade(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set MenuFade");
                }
            }

            #endregion

            #region SPI_GETSELECTIONFADE

            /// <summary>
            /// Whether the selection fade effect is on, as a bool.
            /// </summary>
            public static bool SelectionFade
            {
                get
                {
                    bool result;
                    if (!TryGetSelectionFade(out result))
                        throw new InvalidOperationException("Unable to get SelectionFade");
                    return result;
                }
                set
                {
                    if (!TrySetSelectionFade(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set SelectionFade");
                }
            }

            #endregion

            #region SPI_GETTOOLTIPANIMATION

            /// <summary>
            /// Whether tooltip animation is on, as a bool. ToolTipFade is its companion setting.
            /// </summary>
            public static bool ToolTipAnimation
            {
                get
                {
                    bool result;
                    if (!TryGetToolTipAnimation(out result))
                        throw new InvalidOperationException("Unable to get ToolTipAnimation");
                    return result;
                }
                set
                {
                    if (!TrySetToolTipAnimation(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set ToolTipAnimation");
                }
            }

            #endregion

            #region SPI_GETTOOLTIPFADE

            /// <summary>
            /// Exposed as an int, unlike the neighbouring bool animation flags, because its Try
            /// methods use int values.
            /// </summary>
            public static int ToolTipFade
            {
                get
                {
                    int result;
                    if (!TryGetToolTipFade(out result))
                        throw new InvalidOperationException("Unable to get ToolTipFade");
                    return result;
                }
                set
                {
                    if (!TrySetToolTipFade(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set ToolTipFade");
                }
            }

            #endregion

            #region SPI_GETCURSORSHADOW

            /// <summary>
            /// Whether the cursor draws a shadow, as a bool.
            /// </summary>
            public static bool CursorShadow
            {
                get
                {
                    bool result;
                    if (!TryGetCursorShadow(out result))
                        throw new InvalidOperationException("Unable to get CursorShadow");
                    return result;
                }
                set
                {
                    if (!TrySetCursorShadow(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set CursorShadow");
                }
            }

            #endregion

            #region SPI_GETMOUSESONAR

            /// <summary>
            /// Whether pressing Ctrl shows rings around the pointer position, as a bool.
            /// </summary>
            public static bool MouseSonar
            {
                get
                {
                    bool result;
                    if (!TryGetMouseSonar(out result))
                        throw new InvalidOperationException("Unable to get MouseSonar");
                    return result;
                }
                set
                {
                    if (!TrySetMouseSonar(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set MouseSonar");
                }
            }

            #endregion

            #region SPI_GETMOUSECLICKLOCK

            /// <summary>
            /// Whether ClickLock is on. MouseClickLockTimeout sets how long the button must be held
            /// before the lock engages.
            /// </summary>
            public static bool MouseClickLock
            {
                get
                {
                    bool result;
                    if (!TryGetMouseClickLock(out result))
                        throw new InvalidOperationException("Unable to get MouseClickLock");
                    return result;
                }
                set
                {
                    if (!TrySetMouseClickLock(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set MouseClickLock");
                }
            }

            #endregion

            #region SPI_GETMOUSEVANISH

            /// <summary>
            /// Whether the pointer is hidden while typing, as a bool.
            /// </summary>
            public static bool MouseVanish
            {
                get
                {
                    bool result;
                    if (!TryGetMouseVanish(out result))
                        throw new InvalidOperationException("Unable to get MouseVanish");
                    return result;
                }
                set
                {
                    if (!TrySetMouseVanish(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set MouseVanish");
                }
            }

            #endregion

            #region SPI_GETFLATMENU

            /// <summary>
            /// Whether menus use the flat appearance, as a bool.
            /// </summary>
            public static bool FlatMenu
            {
                get
                {
                    bool result;
                    if (!TryGetFlatMenu(out result))
                        throw new InvalidOperationException("Unable to get FlatMenu");
                    return result;
                }
                set
                {
                    if (!TrySetFlatMenu(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set FlatMenu");
                }
            }

            #endregion

            #region SPI_GETDROPSHADOW

            /// <summary>
            /// Whether windows draw a drop shadow, as a bool.
            /// </summary>
            public static bool DropShadow
            {
                get
                {
                    bool result;
                    if (!TryGetDropShadow(out result))
                        throw new InvalidOperationException("Unable to get DropShadow");
                    return result;
                }
                set
                {
                    if (!TrySetDropShadow(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set DropShadow");
                }
            }

            #endregion

            #region SPI_GETBLOCKSENDINPUTRESETS

            /// <summary>
            /// Whether the setting that blocks input resets from SendInput is on, as a bool.
            /// </summary>
            public static bool BlockSendInputResets
            {
                get
                {
                    bool result;
                    if (!TryGetBlockSendInputResets(out result))
                        throw new InvalidOperationException("Unable to get BlockSendInputResets");
                    return result;
                }
                set
                {
                    if (!TrySetBlockSendInputResets(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set BlockSendInputResets");
                }
            }

            #endregion

            #region SPI_GETUIEFFECTS

            /// <summary>
            /// The master switch for UI effects. When it is off, the individual animation and fade
            /// flags above have no visible effect even if they read true.
            /// </summary>
            public static bool UiEffects
            {
                get
                {
                    bool result;
                    if (!TryGetUiEffects(out result))
                        throw new InvalidOperationException("Unable to get UiEffects");
                    return result;
                }
                set
                {
                    if (!TrySetUiEffects(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set UiEffects");
                }
            }

            #endregion

            #region SPI_GETFOREGROUNDLOCKTIMEOUT

            /// <summary>
            /// The time in milliseconds that must pass after user input before another application
            /// may take the foreground, as an int.
            /// </summary>
            public static int ForegroundLockTimeout
            {
                get
                {
                    int result;
                    if (!TryGetForegroundLockTimeout(out result))
                        throw new InvalidOperationException("Unable to get ForegroundLockTimeout");
                    return result;
                }
                set
                {
                    if (!TrySetForegroundLockTimeout(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set ForegroundLockTimeout");
                }
            }

            #endregion

            #region SPI_GETACTIVEWNDTRKTIMEOUT

            /// <summary>
            /// The delay in milliseconds before active window tracking activates the window under
            /// the pointer.
            /// </summary>
            public static int ActiveWindowTrackingTimeout
            {
                get
                {
                    int result;
                    if (!TryGetActiveWindowTrackingTimeout(out result))
                        throw new InvalidOperationException("Unable to get ActiveWindowTrackingTimeout");
                    return result;
                }
                set
                {
                    if (!TrySetActiveWindowTrackingTimeout(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set ActiveWindowTrackingTimeout");
                }
            }

            #endregion

            #region SPI_GETFOREGROUNDFLASHCOUNT

            /// <summary>
            /// How many times the taskbar flashes a button when a window is refused the foreground.
            /// </summary>
            public static int ForegroundFlashCount
            {
                get
                {
                    int result;
                    if (!TryGetForegroundFlashCount(out result))
                        throw new InvalidOperationException("Unable to get ForegroundFlashCount");
                    return result;
                }
                set
                {
                    if (!TrySetForegroundFlashCount(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set ForegroundFlashCount");
                }
            }

            #endregion

            #region SPI_GETCARETWIDTH

            /// <summary>
            /// The caret width in pixels, as an int.
            /// </summary>
            public static int CaretWidth
            {
                get
                {
                    int result;
                    if (!TryGetCaretWidth(out result))
                        throw new InvalidOperationException("Unable to get CaretWidth");
                    return result;
                }
                set
                {
                    if (!TrySetCaretWidth(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set CaretWidth");
                }
            }

            #endregion

            #region SPI_GETMOUSECLICKLOCKTIME

            /// <summary>
            /// The ClickLock hold time in milliseconds. It is used only when MouseClickLock is on.
            /// </summary>
            public static int MouseClickLockTimeout
            {
                get
                {
                    int result;
                    if (!TryGetMouseClickLockTimeout(out result))
                        throw new InvalidOperationException("Unable to get MouseClickLockTimeout");
                    return result;
                }
                set
                {
                    if (!TrySetMouseClickLockTimeout(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set MouseClickLockTimeout");
                }
            }

            #endregion

            #region SPI_GETFONTSMOOTHINGTYPE

            /// <summary>
            /// The font smoothing type as a uint: 1 selects standard smoothing and 2 selects
            /// ClearType. The setter does not check that range itself.
            /// </summary>
            public static uint FontSmoothingType
            {
                get
                {
                    uint result;
                    if (!TryGetFontSmoothingType(out result))
                        throw new InvalidOperationException("Unable to get FontSmoothingType");
                    return result;
                }
                set
                {
                    if (!TrySetFontSmoothingType(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set FontSmoothingType");
                }
            }

            #endregion

            #region SPI_GETFOCUSBORDERWIDTH

            /// <summary>
            /// The width in pixels of the focus rectangle's left and right edges.
            /// </summary>
            public static int FocusBorderWidth
            {
                get
                {
                    int result;
                    if (!TryGetFocusBorderWidth(out result))
                        throw new InvalidOperationException("Unable to get FocusBorderWidth");
                    return result;
                }
                set
                {
                    if (!TrySetFocusBorderWidth(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set FocusBorderWidth");
                }
            }

            #endregion

            #region SPI_GETFOCUSBORDERHEIGHT

            /// <summary>
            /// The height in pixels of the focus rectangle's top and bottom edges.
            /// </summary>
            public static int FocusBorderHeight
            {
                get
                {
                    int result;
                    if (!TryGetFocusBorderHeight(out result))
                        throw new InvalidOperationException("Unable to get FocusBorderHeight");
                    return result;
                }
                set
                {
                    if (!TrySetFocusBorderHeight(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set FocusBorderHeight");
                }
            }

            #endregion

            #region SPI_GETDESKWALLPAPER

            /// <summary>
            /// The desktop wallpaper as a string, in contrast to the numeric and structured
            /// settings above. A write changes the desktop for the whole session.
            /// </summary>
            public static string DesktopWallpaper
            {
                get
                {
                    string result;
                    if (!TryGetDesktopWallpaper(out result))
                        throw new InvalidOperationException("Unable to get DesktopWallpaper");
                    return result;
                }
                set
                {
                    if (!TrySetDesktopWallpaper(SPIF.NONE, value))
                        throw new InvalidOperationException("Unable to set DesktopWallpaper");
                }
            }

            #endregion

            #endregion

            #region Methods

            #region SPI_GETBEEP

            /// <summary>
            /// A thin adapter that forwards SPI.GETBEEP to TryGetBoolean and returns that helper's
            /// success flag unchanged. The result is only useful when the flag is true.
            /// </summary>
            public static bool TryGetBeep(out bool result)
            {
                return TryGetBoolean(SPI.GETBEEP, out result);
            }

            #endregion

            #region SPI_SETBEEP

            /// <summary>
            /// Forwards SPI.SETBEEP, the caller's winIni flags and the new value to TrySetBoolean,
            /// and reports what that helper returns.
            /// </summary>
            public static bool TrySetBeep(SPIF winIni, bool value)
            {
                return TrySetBoolean(SPI.SETBEEP, winIni, value);
            }

            #endregion

            #region SPI_GETMOUSE

            /// <summary>
            /// The GETMOUSE action returns three ints in one array, so this method reads them
            /// together and splits them into named outputs. The two thresholds and the acceleration
            /// value have no separate getters here.
            /// </summary>
            public static bool TryGetMouse(out int button1Threshold, out int button2Threshold, out int mouseSpeed)
            {
                int[] values;
                // Asks for exactly 3 elements. The indexing below relies on values holding at
                // least three entries whenever success is true.
                bool success = TryGetInt32Array(SPI.GETMOUSE, 3, out values);
                if (success)
                {
                    // Splits the array by position. For example, if values comes back as {6, 10,
                    // 1}, then button1Threshold is 6, button2Threshold is 10 and mouseSpeed is 1.
                    button1Threshold = values[0];
                    button2Threshold = values[1];
                    mouseSpeed = values[2];
                }
                else
                {
                    // Out parameters must be assigned on every path, so failure yields zeros.
                    // Check the return value, because 0 is also a valid threshold and cannot
                    // signal failure by itself.
                    button1Threshold = 0;
                    button2Threshold = 0;
                    mouseSpeed = 0;
                }
                return success;
            }

            #endregion

            #region SPI_SETMOUSE

            /// <summary>
            /// The write counterpart of TryGetMouse. All three values are sent in one call, so
            /// change a single one by reading the other two first.
            /// </summary>
            public static bool TrySetMouse(SPIF winIni, int button1Threshold, int button2Threshold, int mouseSpeed)
            {
                // Index order must match TryGetMouse: 0 and 1 are the thresholds and 2 is the
                // speed. For example, TrySetMouse(flags, 6, 10, 1) sends {6, 10, 1}, the same
                // layout a read of those settings returns.
                int[] values = new int[] { button1Threshold, button2Threshold, mouseSpeed };
                return TrySetInt32Array(SPI.SETMOUSE, winIni, values);
            }

            #endregion

            #region SPI_GETBORDER

            /// <summary>
            /// Forwards SPI.GETBORDER to the Int32 helper and returns its success flag.
            /// </summary>
            public static bool TryGetBorder(out int result)
            {
                return TryGetInt32(SPI.GETBORDER, out result);
            }

            #endregion

            #region SPI_SETBORDER

            /// <summary>
            /// Forwards SPI.SETBORDER with the caller's winIni flags to TrySetInt32.
            /// </summary>
            public static bool TrySetBorder(SPIF winIni, int value)
            {
                return TrySetInt32(SPI.SETBORDER, winIni, value);
            }

            #endregion

            #region SPI_GETKEYBOARDSPEED

            /// <summary>
            /// Uses the UInt32 helper, which is why KeyboardSpeed is typed uint rather than int.
            /// </summary>
            public static bool TryGetKeyboardSpeed(out uint result)
            {
                return TryGetUInt32(SPI.GETKEYBOARDSPEED, out result);
            }

            #endregion

            #region SPI_SETKEYBOARDSPEED

            /// <summary>
            /// Sends the uint speed with SPI.SETKEYBOARDSPEED through TrySetUInt32.
            /// </summary>
            public static bool TrySetKeyboardSpeed(SPIF winIni, uint value)
            {
                return TrySetUInt32(SPI.SETKEYBOARDSPEED, winIni, value);
            }

            #endregion

            #region SPI_GETICONHORIZONTALSPACING

            /// <summary>
            /// Reads through TryGetInt32 using the shared ICONHORIZONTALSPACING code, because this
            /// setting has no separate GET code; the setter below uses the same code.
            /// </summary>
            public static bool TryGetIconHorizontalSpacing(out int result)
            {
                return TryGetInt32(SPI.ICONHORIZONTALSPACING, out result);
            }

            #endregion

            #region SPI_SETICONHORIZONTALSPACING

            public static bool TrySetIconHorizontalSpacing(SPIF winIni, int value)
            {
                // Skips TrySetInt32. The new spacing goes in the uiParam slot and pvParam is
                // IntPtr.Zero, which for this action tells the system to set the spacing rather
                // than report it. For example, value 75 requests a spacing of 75 pixels, with
                // winIni passed as the last argument.
                return Win32.SystemParametersInfo(SPI.ICONHORIZONTALSPACING, value, IntPtr.Zero, winIni);
            }

            #endregion

            #region SPI_GETICONVERTICALSPACING

            /// <summary>
            /// Reads through TryGetInt32 using the shared ICONVERTICALSPACING code, the same code
            /// its setter uses.
            /// </summary>
            public static bool TryGetIconVerticalSpacing(out int result)
            {
                return TryGetInt32(SPI.ICONVERTICALSPACING, out result);
            }

            #endregion

            #region SPI_SETICONVERTICALSPACING

            /// <summary>
            /// Set path for the vertical spacing. It uses the same argument layout as
            /// TrySetIconHorizontalSpacing.
            /// </summary>
            public static bool TrySetIconVerticalSpacing(SPIF winIni, int value)
            {
                // The value goes in uiParam with a null pvParam, the combination that makes this
                // shared action code perform a set instead of a read.
                return Win32.SystemParametersInfo(SPI.ICONVERTICALSPACING, value, IntPtr.Zero, winIni);
            }

            #endregion

            #region SPI_GETSCREENSAVEACTIVE

            /// <summary>
            /// Reads the screen-saver-active flag through TryGetBoolean with
            /// SPI.GETSCREENSAVEACTIVE; ScreenSaverEnabled calls this method.
            /// </summary>
            public static bool TryGetScreenSaverEnabled(out bool result)
            {
                return TryGetBoolean(SPI.GETSCREENSAVEACTIVE, out result);
            }

            #endregion

            #region SPI_SETSCREENSAVEACTIVE

            /// <summary>
            /// Writes the flag with SPI.SETSCREENSAVEACTIVE and the caller's winIni flags through
            /// TrySetBoolean.
            /// </summary>
            public static bool TrySetScreenSaverEnabled(SPIF winIni, bool value)
            {
                return TrySetBoolean(SPI.SETSCREENSAVEACTIVE, winIni, value);
            }

            #endregion

            #region SPI_GETSCREENSAVERRUNNING

            /// <summary>
            ///Retrieves the screen saver state.
            ///TRUE - The screen saver is currently running.
            ///FALSE - The screen saver is not currently running.
            ///</summary>
            /// <param name="result">The screen saver state.</param>
            /// <returns>true if the state was retrieved.</returns>
            public static bool TryGetScreenSaverRunning(out bool result)
            {
                // Only a GET action is paired with this state here, which is why the
                // ScreenSaverRunning property has no setter.
                return TryGetBoolean(SPI.GETSCREENSAVERRUNNING, out result);
            }

            #endregion

            #region SPI_GETGRIDGRANULARITY

            /// <summary>
            /// Forwards SPI.GETGRIDGRANULARITY to TryGetInt32 and returns its success flag.
            /// </summary>
            public static bool TryGetGridGranularity(out int result)
            {
                return TryGetInt32(SPI.GETGRIDGRANULARITY, out result);
            }

            #endregion

            #region SPI_SETGRIDGRANULARITY

            /// <summary>
            /// Forwards SPI.SETGRIDGRANULARITY, the winIni flags and the value to TrySetInt32.
            /// </summary>
            public static bool TrySetGridGranularity(SPIF winIni, int value)
            {
                return TrySetInt32(SPI.SETGRIDGRANULARITY, winIni, value);
            }

            #endregion

            #region SPI_GETKEYBOARDDELAY

            /// <summary>
            /// Reads the repeat-delay index through TryGetInt32 with SPI.GETKEYBOARDDELAY.
            /// </summary>
            public static bool TryGetKeyboardDelay(out int result)
            {
                return TryGetInt32(SPI.GETKEYBOARDDELAY, out result);
            }

            #endregion

            #region SPI_SETKEYBOARDDELAY

            /// <summary>
            /// Writes the repeat-delay index with SPI.SETKEYBOARDDELAY. The value is not checked
            /// against the 0 to 3 range here.
            /// </summary>
            public static bool TrySetKeyboardDelay(SPIF winIni, int value)
            {
                return TrySetInt32(SPI.SETKEYBOARDDELAY, winIni, value);
            }

            #endregion

            #endregion
        }
    }
}
