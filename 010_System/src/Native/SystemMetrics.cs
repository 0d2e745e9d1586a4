/*
 * Exposes Windows system metrics and a few accessibility settings as static properties and
 * methods. Most getters read one value from Win32.GetSystemMetrics and then return it, cast it to
 * an enum, compare it with zero, or pair a private width getter with a private height getter into
 * a Size. Writable metrics go through SystemParametersInfo in one of two ways. Some setters fetch
 * the whole NONCLIENTMETRICS or MINIMIZEDMETRICS struct through the matching property, change one
 * field and assign the struct back; others hand the value to SystemParameters. Structs reach
 * native code either as a pinned boxed copy or as a marshalled copy in an HGlobal buffer, and each
 * is released in a finally block.
 */
namespace System.Native {
    using System.Drawing;

    using System.Runtime.InteropServices;

    /// <summary>
    /// Holds no state of its own, so every read asks the system at the time of the call. A width
    /// and a height are read by two separate calls, so a setting changed between them can yield a
    /// mixed Size.
    /// </summary>
    public static class SystemMetrics {
        /// <summary>
        /// The getter reads SM.ARRANGE, while the setter writes iArrange inside MINIMIZEDMETRICS.
        /// </summary>
        public static ARW Arrange {
            get {
                return (ARW)Win32.GetSystemMetrics(SM.ARRANGE);
            }
            set {
                // Fetching the whole struct first lets the gaps, the width and cbSize go back
                // unchanged. Filling in only iArrange on a new struct would send zeros for every
                // other field.
                MINIMIZEDMETRICS minimizedMetrics = MinimizedMetrics;
                minimizedMetrics.iArrange = value;
                MinimizedMetrics = minimizedMetrics;
            }
        } 

        /// <summary>
        /// The raw CLEANBOOT result is cast without a range check, so a value with no named
        /// BootType member still comes through as a number.
        /// </summary>
        public static BootType BootType {
            get {
                return (BootType)Win32.GetSystemMetrics(SM.CLEANBOOT);
            }
        }

        static int BorderHeight {
            get {
                return Win32.GetSystemMetrics(SM.CYBORDER);
            }
        }

        /// <summary>
        /// The width is read inline and the height through BorderHeight, which takes two
        /// GetSystemMetrics calls.
        /// </summary>
        public static Size BorderSize {
            get {
                return new Size(Win32.GetSystemMetrics(SM.CXBORDER), BorderHeight);
            }
        }

        /// <summary>
        /// The getter and the setter both use iBorderWidth, so a read after a write sees the same
        /// field. Each read costs a full SystemParametersInfo round trip.
        /// </summary>
        public static int BorderWidth {
            get {
                NONCLIENTMETRICS nonClientMetrics = NonClientMetrics;
                return nonClientMetrics.iBorderWidth;
            }
            set {
                NONCLIENTMETRICS nonClientMetrics = NonClientMetrics;
                nonClientMetrics.iBorderWidth = value;
                NonClientMetrics = nonClientMetrics;
            }
        }

        /// <summary>
        /// Width and height are changed on one fetched struct, so both reach the system in a single
        /// SystemParametersInfo call. The other Size setters in this class make one call per
        /// dimension.
        /// </summary>
        public static Size CaptionButtonSize {
            get {
                NONCLIENTMETRICS nonClientMetrics = NonClientMetrics;
                return new Size(nonClientMetrics.iCaptionWidth, nonClientMetrics.iCaptionHeight);
            }
            set {
                NONCLIENTMETRICS nonClientMetrics = NonClientMetrics;
                nonClientMetrics.iCaptionWidth = value.Width;
                nonClientMetrics.iCaptionHeight = value.Height;
                NonClientMetrics = nonClientMetrics;
            }
        }

        /// <summary>
        /// The getter reads GetSystemMetrics while the setter writes iCaptionHeight, so reading
        /// back does not go through the field that was just written. CaptionButtonSize also writes
        /// iCaptionHeight.
        /// </summary>
        public static int CaptionHeight {
            get {
                return Win32.GetSystemMetrics(SM.CYCAPTION);
            }
            set {
                NONCLIENTMETRICS nonClientMetrics = NonClientMetrics;
                nonClientMetrics.iCaptionHeight = value;
                NonClientMetrics = nonClientMetrics;
            }
        }

        static int CursorHeight {
            get {
                return Win32.GetSystemMetrics(SM.CYCURSOR);
            }
        }

        public static Size CursorSize {
            get {
                return new Size(CursorWidth, CursorHeight);
            }
        }

        static int CursorWidth {
            get {
                return Win32.GetSystemMetrics(SM.CXCURSOR);
            }
        }

        /// <summary>
        /// The raw DIGITIZER value is cast to NID without masking or checking.
        /// </summary>
        public static NID Digitizer {
            get {
                return (NID)Win32.GetSystemMetrics(SM.DIGITIZER);
            }
        }

        /// <summary>
        /// Writes go to SystemParameters rather than to a struct in this class, so no
        /// NONCLIENTMETRICS round trip happens here.
        /// </summary>
        public static int DoubleClickHeight {
            get {
                return Win32.GetSystemMetrics(SM.CYDOUBLECLK);
            }
            set {
                SystemParameters.DoubleClickHeight = value;
            }
        }

        public static Size DoubleClickSize {
            get {
                return new Size(DoubleClickWidth, DoubleClickHeight);
            }
            // Width and height are set by two independent writes. If anything stops the process
            // between them, only the width has changed.
            set {
                DoubleClickWidth = value.Width;
                DoubleClickHeight = value.Height;
            }
        }

        public static int DoubleClickWidth {
            get {
                return Win32.GetSystemMetrics(SM.CXDOUBLECLK);
            }
            set {
                SystemParameters.DoubleClickWidth = value;
            }
        }

        static int DragHeight {
            get {
                return Win32.GetSystemMetrics(SM.CYDRAG);
            }
        }

        public static Size DragSize {
            get {
                return new Size(DragWidth, DragHeight);
            }
        }

        static int DragWidth {
            get {
                return Win32.GetSystemMetrics(SM.CXDRAG);
            }
        }

        static int EdgeHeight {
            get {
                return Win32.GetSystemMetrics(SM.CYEDGE);
            }
        }

        public static Size EdgeSize {
            get {
                return new Size(EdgeWidth, EdgeHeight);
            }
        }

        static int EdgeWidth {
            get {
                return Win32.GetSystemMetrics(SM.CXEDGE);
            }
        }

        static int FixedFrameHeight {
            get {
                return Win32.GetSystemMetrics(SM.CYDLGFRAME);
            }
        }

        public static Size FixedFrameSize {
            get {
                return new Size(FixedFrameWidth, FixedFrameHeight);
            }
        }

        static int FixedFrameWidth {
            get {
                return Win32.GetSystemMetrics(SM.CXDLGFRAME);
            }
        }

        /// <summary>
        /// Like DoubleClickHeight, reads use GetSystemMetrics and writes use SystemParameters.
        /// </summary>
        public static int FocusBorderHeight {
            get {
                return Win32.GetSystemMetrics(SM.CYFOCUSBORDER);
            }
            set {
                SystemParameters.FocusBorderHeight = value;
            }
        }

        public static Size FocusBorderSize {
            get {
                return new Size(FocusBorderWidth, FocusBorderHeight);
            }
            // Two separate writes, width first and then height, the same as DoubleClickSize.
            set {
                FocusBorderWidth = value.Width;
                FocusBorderHeight = value.Height;
            }
        }

        public static int FocusBorderWidth {
            get {
                return Win32.GetSystemMetrics(SM.CXFOCUSBORDER);
            }
            set {
                SystemParameters.FocusBorderWidth = value;
            }
        }

        static int FullScreenHeight {
            get {
                return Win32.GetSystemMetrics(SM.CYFULLSCREEN);
            }
        }

        public static Size FullScreenSize {
            get {
                return new Size(FullScreenWidth, FullScreenHeight);
            }
        }

        static int FullScreenWidth {
            get {
                return Win32.GetSystemMetrics(SM.CXFULLSCREEN);
            }
        }

        public static int HorizontalScrollBarArrowWidth {
            get {
                return Win32.GetSystemMetrics(SM.CXHSCROLL);
            }
        }

        /// <summary>
        /// The getter reads CYHSCROLL, while the setter writes iScrollHeight of NONCLIENTMETRICS.
        /// </summary>
        public static int HorizontalScrollBarHeight {
            get {
                return Win32.GetSystemMetrics(SM.CYHSCROLL);
            }
            set {
                NONCLIENTMETRICS nonClientMetrics = NonClientMetrics;
                nonClientMetrics.iScrollHeight = value;
                NonClientMetrics = nonClientMetrics;
            }
        }

        public static int HorizontalThumbWidth {
            get {
                return Win32.GetSystemMetrics(SM.CXHTHUMB);
            }
        }

        static int IconHeight {
            get {
                return Win32.GetSystemMetrics(SM.CYICON);
            }
        }

        /// <summary>
        /// GCHandle.Alloc boxes the struct. The native call fills that box, and the cast from
        /// Target unboxes the filled copy back into value. Without the reassignment, the method
        /// would return the copy made before the call.
        /// </summary>
        public static ICONMETRICS IconMetrics {
            get {
                ICONMETRICS value = new ICONMETRICS();
                // cbSize must be set before the call, because it is passed as the size argument
                // and is also part of the struct the system reads.
                value.cbSize = Marshal.SizeOf(typeof(ICONMETRICS));
                // Pinning stops the box from moving while native code writes through the address
                // from AddrOfPinnedObject.
                var valueHandle = GCHandle.Alloc(value, GCHandleType.Pinned);
                try {
                    Win32.SystemParametersInfo(SPI.GETICONMETRICS, value.cbSize, valueHandle.AddrOfPinnedObject(), SPIF.NONE);
                    value = (ICONMETRICS)valueHandle.Target;
                } finally {
                    // Freeing in finally releases the pin even if the call throws.
                    valueHandle.Free();
                }
                return value;
            }
            // The setter sends value.cbSize unchanged, so the caller must supply it. The usual way
            // is to get IconMetrics, change fields and assign the struct back.
            set {
                var valueHandle = GCHandle.Alloc(value, GCHandleType.Pinned);
                try {
                    Win32.SystemParametersInfo(SPI.SETICONMETRICS, value.cbSize, valueHandle.AddrOfPinnedObject(), SPIF.SENDCHANGE);
                } finally {
                    valueHandle.Free();
                }
            }
        }

        public static Size IconSize {
            get {
                return new Size(IconWidth, IconHeight);
            }
        }

        public static int IconSpacingHeight {
            get {
                return Win32.GetSystemMetrics(SM.CYICONSPACING);
            }
            // Vertical spacing is written through SystemParameters.IconVerticalSpacing, and
            // horizontal spacing through IconSpacingWidth.
            set {
                SystemParameters.IconVerticalSpacing = value;
            }
        }

        public static Size IconSpacingSize {
            get {
                return new Size(IconSpacingWidth, IconSpacingHeight);
            }
            // Two writes, horizontal then vertical, each passed to SystemParameters on its own.
            set {
                IconSpacingWidth = value.Width;
                IconSpacingHeight = value.Height;
            }
        }

        static int IconSpacingWidth {
            get {
                return Win32.GetSystemMetrics(SM.CXICONSPACING);
            }
            set {
                SystemParameters.IconHorizontalSpacing = value;
            }
        }

        static int IconWidth {
            get {
                return Win32.GetSystemMetrics(SM.CXICON);
            }
        }

        /// <summary>
        /// Any non-zero result counts as true. This holds for each of the Is* flags that follow,
        /// except IsNetwork and IsSlateMode.
        /// </summary>
        public static bool IsDbcsEnabled {
            get {
                return Win32.GetSystemMetrics(SM.DBCSENABLED) != 0;
            }
        }

        public static bool IsDebug {
            get {
                return Win32.GetSystemMetrics(SM.DEBUG) != 0;
            }
        }

        public static bool IsDropDownMenuIsRightAligned {
            get {
                return Win32.GetSystemMetrics(SM.MENUDROPALIGNMENT) != 0;
            }
        }

        public static bool IsImmEnabled {
            get {
                return Win32.GetSystemMetrics(SM.IMMENABLED) != 0;
            }
        }

        public static bool IsMediaCenter {
            get {
                return Win32.GetSystemMetrics(SM.MEDIACENTER) != 0;
            }
        }

        public static bool IsMidEastEnabled {
            get {
                return Win32.GetSystemMetrics(SM.MIDEASTENABLED) != 0;
            }
        }

        public static bool IsMouseHorizontalWheelpresent {
            get {
                return Win32.GetSystemMetrics(SM.MOUSEHORIZONTALWHEELPRESENT) != 0;
            }
        }

        public static bool IsMousePresent {
            get {
                return Win32.GetSystemMetrics(SM.MOUSEPRESENT) != 0;
            }
        }

        public static bool IsMouseWheelPresent {
            get {
                return Win32.GetSystemMetrics(SM.MOUSEWHEELPRESENT) != 0;
            }
        }

        public static bool IsNetwork {
            get {
                // Only bit 0 of the NETWORK result is tested. For example, a raw 3 gives true and
                // a raw 2 gives false.
                return (Win32.GetSystemMetrics(SM.NETWORK) & 1) != 0;
            }
        }

        public static bool IsRemoteControl {
            get {
                return Win32.GetSystemMetrics(SM.REMOTECONTROL) != 0;
            }
        }

        public static bool IsRemoteSession {
            get {
                return Win32.GetSystemMetrics(SM.REMOTESESSION) != 0;
            }
        }

        public static bool IsShowSounds {
            get {
                return Win32.GetSystemMetrics(SM.SHOWSOUNDS) != 0;
            }
        }

        public static bool IsShuttingDown {
            get {
                return Win32.GetSystemMetrics(SM.SHUTTINGDOWN) != 0;
            }
        }

        public static bool IsSlateMode {
            get {
                // The test is the reverse of the other flags. A raw 0 gives true, and any non-zero
                // result gives false.
                return Win32.GetSystemMetrics(SM.CONVERTIBLESLATEMODE) == 0;
            }
        }

        public static bool IsSlowMachine {
            get {
                return Win32.GetSystemMetrics(SM.SLOWMACHINE) != 0;
            }
        }

        public static bool IsStarterEdition {
            get {
                return Win32.GetSystemMetrics(SM.STARTER) != 0;
            }
        }

        public static bool IsSystemDocked {
            get {
                return Win32.GetSystemMetrics(SM.SYSTEMDOCKED) != 0;
            }
        }

        public static bool IsWindowsForPen {
            get {
                return Win32.GetSystemMetrics(SM.PENWINDOWS) != 0;
            }
        }

        public static bool IsWindowsServer2003R2 {
            get {
                return Win32.GetSystemMetrics(SM.SERVERR) != 0;
            }
        }

        public static int KanjiWindowHeight {
            get {
                return Win32.GetSystemMetrics(SM.CYKANJIWINDOW);
            }
        }

        static int MaximizedWindowHeight {
            get {
                return Win32.GetSystemMetrics(SM.CYMAXIMIZED);
            }
        }

        public static Size MaximizedWindowSize {
            get {
                return new Size(MaximizedWindowWidth, MaximizedWindowHeight);
            }
        }

        static int MaximizedWindowWidth {
            get {
                return Win32.GetSystemMetrics(SM.CXMAXIMIZED);
            }
        }

        public static int MaximumTouches {
            get {
                return Win32.GetSystemMetrics(SM.MAXIMUMTOUCHES);
            }
        }

        static int MaximumTrackingHeight {
            get {
                return Win32.GetSystemMetrics(SM.CYMAXTRACK);
            }
        }

        public static Size MaximumTrackingSize {
            get {
                return new Size(MaximumTrackingWidth, MaximumTrackingHeight);
            }
        }

        static int MaximumTrackingWidth {
            get {
                return Win32.GetSystemMetrics(SM.CXMAXTRACK);
            }
        }

        static int MenuBarButtonHeight {
            get {
                return Win32.GetSystemMetrics(SM.CYMENUSIZE);
            }
        }

        public static Size MenuBarButtonSize {
            get {
                return new Size(MenuBarButtonWidth, MenuBarButtonHeight);
            }
        }

        static int MenuBarButtonWidth {
            get {
                return Win32.GetSystemMetrics(SM.CXMENUSIZE);
            }
        }

        /// <summary>
        /// Like BorderWidth, both directions use iMenuWidth, so each read fetches the whole
        /// NONCLIENTMETRICS.
        /// </summary>
        public static int MenuButtonWidth {
            get {
                NONCLIENTMETRICS nonClientMetrics = NonClientMetrics;
                return nonClientMetrics.iMenuWidth;
            }
            set {
                NONCLIENTMETRICS nonClientMetrics = NonClientMetrics;
                nonClientMetrics.iMenuWidth = value;
                NonClientMetrics = nonClientMetrics;
            }
        }

        static int MenuCheckMarkHeight {
            get {
                return Win32.GetSystemMetrics(SM.CYMENUCHECK);
            }
        }

        public static Size MenuCheckMarkSize {
            get {
                return new Size(MenuCheckMarkWidth, MenuCheckMarkHeight);
            }
        }

        static int MenuCheckMarkWidth {
            get {
                return Win32.GetSystemMetrics(SM.CXMENUCHECK);
            }
        }

        /// <summary>
        /// The getter reads CYMENU, while the setter writes iMenuHeight.
        /// </summary>
        public static int MenuHeight {
            get {
                return Win32.GetSystemMetrics(SM.CYMENU);
            }
            set {
                NONCLIENTMETRICS nonClientMetrics = NonClientMetrics;
                nonClientMetrics.iMenuHeight = value;
                NonClientMetrics = nonClientMetrics;
            }
        }

        /// <summary>
        /// Works the same way as IconMetrics, by pinning a boxed copy and unboxing the filled
        /// result. It is also the backing store for the Arrange, MinimizedSpacingHeight,
        /// MinimizedSpacingWidth and MinimizedWindowWidth setters, so each of those costs one get
        /// and one set call.
        /// </summary>
        public static MINIMIZEDMETRICS MinimizedMetrics {
            get {
                MINIMIZEDMETRICS value = new MINIMIZEDMETRICS();
                value.cbSize = Marshal.SizeOf(typeof(MINIMIZEDMETRICS));
                var valueHandle = GCHandle.Alloc(value, GCHandleType.Pinned);
                try {
                    Win32.SystemParametersInfo(SPI.GETMINIMIZEDMETRICS, value.cbSize, valueHandle.AddrOfPinnedObject(), SPIF.NONE);
                    value = (MINIMIZEDMETRICS)valueHandle.Target;
                } finally {
                    valueHandle.Free();
                }
                return value;
            }
            // The value passed here must carry a valid cbSize. Every setter in this class gets one
            // by reading MinimizedMetrics first.
            set {
                var valueHandle = GCHandle.Alloc(value, GCHandleType.Pinned);
                try {
                    Win32.SystemParametersInfo(SPI.SETMINIMIZEDMETRICS, value.cbSize, valueHandle.AddrOfPinnedObject(), SPIF.SENDCHANGE);
                } finally {
                    valueHandle.Free();
                }
            }
        }

        public static int MinimizedSpacingHeight {
            get {
                return Win32.GetSystemMetrics(SM.CYMINSPACING);
            }
            // The getter reads CYMINSPACING, while the setter writes iVertGap.
            set {
                MINIMIZEDMETRICS minimizedMetrics = MinimizedMetrics;
                minimizedMetrics.iVertGap = value;
                MinimizedMetrics = minimizedMetrics;
            }
        }

        static int MinimizedSpacingWidth {
            get {
                return Win32.GetSystemMetrics(SM.CXMINSPACING);
            }
            // This setter is private but writable, so MininimizedSpacingSize can set the
            // horizontal gap through iHorzGap.
            set {
                MINIMIZEDMETRICS minimizedMetrics = MinimizedMetrics;
                minimizedMetrics.iHorzGap = value;
                MinimizedMetrics = minimizedMetrics;
            }
        }

        static int MinimizedWindowHeight {
            get {
                return Win32.GetSystemMetrics(SM.CYMINIMIZED);
            }
        }

        public static Size MinimizedWindowSize {
            get {
                return new Size(MinimizedWindowWidth, MinimizedWindowHeight);
            }
        }

        /// <summary>
        /// The width is public and writable through iWidth, while MinimizedWindowHeight is private
        /// and read-only.
        /// </summary>
        public static int MinimizedWindowWidth {
            get {
                return Win32.GetSystemMetrics(SM.CXMINIMIZED);
            }
            set {
                MINIMIZEDMETRICS minimizedMetrics = MinimizedMetrics;
                minimizedMetrics.iWidth = value;
                MinimizedMetrics = minimizedMetrics;
            }
        }

        static int MinimumTrackingHeight {
            get {
                return Win32.GetSystemMetrics(SM.CYMINTRACK);
            }
        }

        public static Size MinimumTrackingSize {
            get {
                return new Size(MinimumTrackingWidth, MinimumTrackingHeight);
            }
        }

        static int MinimumTrackingWidth {
            get {
                return Win32.GetSystemMetrics(SM.CXMINTRACK);
            }
        }

        static int MinimumWindowHeight {
            get {
                return Win32.GetSystemMetrics(SM.CYMIN);
            }
        }

        public static Size MinimumWindowSize {
            get {
                return new Size(MinimumWindowWidth, MinimumWindowHeight);
            }
        }

        static int MinimumWindowWidth {
            get {
                return Win32.GetSystemMetrics(SM.CXMIN);
            }
        }

        public static Size MininimizedSpacingSize {
            get {
                return new Size(MinimizedSpacingWidth, MinimizedSpacingHeight);
            }
            // Each of the two setters fetches MINIMIZEDMETRICS again, so the vertical write starts
            // from a struct that already holds the new horizontal gap. Reusing one stale copy for
            // both writes would undo the first write.
            set {
                MinimizedSpacingWidth = value.Width;
                MinimizedSpacingHeight = value.Height;
            }
        }

        public static int MonitorCount {
            get {
                return Win32.GetSystemMetrics(SM.CMONITORS);
            }
        }

        public static int MouseButtonsCount {
            get {
                return Win32.GetSystemMetrics(SM.CMOUSEBUTTONS);
            }
        }

        /// <summary>
        /// Uses an HGlobal buffer and marshal copying rather than pinning. PtrToStructure then
        /// builds a new managed struct from the buffer after the call.
        /// </summary>
        public static NONCLIENTMETRICS NonClientMetrics {
            get {
                NONCLIENTMETRICS result;
                // The buffer is sized to the marshalled layout, and the same number is given to
                // the call as the struct size.
                int cbSize = Marshal.SizeOf(typeof(NONCLIENTMETRICS));
                var valueHandle = Marshal.AllocHGlobal(cbSize);
                try {
                    // cbSize is handed to MarshalIntPtr.WriteInt32 with the fresh buffer. No other
                    // field is set before the call, so the rest of the struct comes from
                    // SystemParametersInfo.
                    MarshalIntPtr.WriteInt32(valueHandle, cbSize);
                    Win32.SystemParametersInfo(SPI.GETNONCLIENTMETRICS, cbSize, valueHandle, SPIF.NONE);
                    result = (NONCLIENTMETRICS)Marshal.PtrToStructure(valueHandle, typeof(NONCLIENTMETRICS));
                } finally {
                    // The buffer is freed whether or not the call or the copy throws. result is
                    // returned only if the try block completed.
                    Marshal.FreeHGlobal(valueHandle);
                }
                return result;
            }
            // value.cbSize sizes the buffer, so the struct must carry the cbSize the getter
            // stored. Every setter in this class gets the struct that way.
            set {
                var valueHandle = Marshal.AllocHGlobal(value.cbSize);
                try {
                    // fDeleteOld is false because the buffer was just allocated and holds nothing
                    // to free.
                    Marshal.StructureToPtr(value, valueHandle, false);
                    Win32.SystemParametersInfo(SPI.SETNONCLIENTMETRICS, value.cbSize, valueHandle, SPIF.SENDCHANGE);
                } finally {
                    Marshal.FreeHGlobal(valueHandle);
                }
            }
        }

        public static int PaddedBorderWidth {
            get {
                return Win32.GetSystemMetrics(SM.CXPADDEDBORDER);
            }
            // The getter reads CXPADDEDBORDER, while the setter writes iPaddedBorderWidth.
            set {
                NONCLIENTMETRICS nonClientMetrics = NonClientMetrics;
                nonClientMetrics.iPaddedBorderWidth = value;
                NonClientMetrics = nonClientMetrics;
            }
        }

        public static bool SameDisplayFormat {
            get {
                return Win32.GetSystemMetrics(SM.SAMEDISPLAYFORMAT) != 0;
            }
        }

        static int ScreenHeight {
            get {
                return Win32.GetSystemMetrics(SM.CYSCREEN);
            }
        }

        public static Size ScreenSize {
            get {
                return new Size(ScreenWidth, ScreenHeight);
            }
        }

        static int ScreenWidth {
            get {
                return Win32.GetSystemMetrics(SM.CXSCREEN);
            }
        }

        static int SizingBorderHeight {
            get {
                return Win32.GetSystemMetrics(SM.CYFRAME);
            }
        }

        public static Size SizingBorderSize {
            get {
                return new Size(SizingBorderWidth, SizingBorderHeight);
            }
        }

        static int SizingBorderWidth {
            get {
                return Win32.GetSystemMetrics(SM.CXFRAME);
            }
        }

        /// <summary>
        /// The getter reads CYSMSIZE, while the setter writes iSmCaptionHeight. SmallCaptionHeight
        /// reads a different metric and has no setter.
        /// </summary>
        public static int SmallCaptionButtonHeight {
            get {
                return Win32.GetSystemMetrics(SM.CYSMSIZE);
            }
            set {
                NONCLIENTMETRICS nonClientMetrics = NonClientMetrics;
                nonClientMetrics.iSmCaptionHeight = value;
                NonClientMetrics = nonClientMetrics;
            }
        }

        public static Size SmallCaptionButtonSize {
            get {
                return new Size(SmallCaptionButtonWidth, SmallCaptionButtonHeight);
            }
            // This takes two NONCLIENTMETRICS round trips, one per dimension, whereas
            // CaptionButtonSize sets both fields in one.
            set {
                SmallCaptionButtonWidth = value.Width;
                SmallCaptionButtonHeight = value.Height;
            }
        }

        /// <summary>
        /// The getter reads CXSMSIZE, while the setter writes iSmCaptionWidth.
        /// </summary>
        public static int SmallCaptionButtonWidth {
            get {
                return Win32.GetSystemMetrics(SM.CXSMSIZE);
            }
            set {
                NONCLIENTMETRICS nonClientMetrics = NonClientMetrics;
                nonClientMetrics.iSmCaptionWidth = value;
                NonClientMetrics = nonClientMetrics;
            }
        }

        public static int SmallCaptionHeight {
            get {
                return Win32.GetSystemMetrics(SM.CYSMCAPTION);
            }
        }

        static int SmallIconHeight {
            get {
                return Win32.GetSystemMetrics(SM.CYSMICON);
            }
        }

        public static Size SmallIconSize {
            get {
                return new Size(SmallIconWidth, SmallIconHeight);
            }
        }

        static int SmallIconWidth {
            get {
                return Win32.GetSystemMetrics(SM.CXSMICON);
            }
        }

        public static bool SupportsTabletMode {
            get {
                return Win32.GetSystemMetrics(SM.TABLETPC) != 0;
            }
        }

        /// <summary>
        /// The raw int is returned instead of a bool, so callers compare it with zero themselves.
        /// </summary>
        public static int SwapButton {
            get {
                return Win32.GetSystemMetrics(SM.SWAPBUTTON);
            }
        }

        static int TitleBarButtonHeight {
            get {
                return Win32.GetSystemMetrics(SM.CYSIZE);
            }
        }

        public static Size TitleBarButtonSize {
            get {
                return new Size(TitleBarButtonWidth, TitleBarButtonHeight);
            }
        }

        static int TitleBarButtonWidth {
            get {
                return Win32.GetSystemMetrics(SM.CXSIZE);
            }
        }

        public static int VerticalScrollBarArrowHeight {
            get {
                return Win32.GetSystemMetrics(SM.CYVSCROLL);
            }
        }

        public static int VerticalScrollBarWidth {
            get {
                return Win32.GetSystemMetrics(SM.CXVSCROLL);
            }
            // The getter reads CXVSCROLL, while the setter writes iScrollWidth.
            set {
                NONCLIENTMETRICS nonClientMetrics = NonClientMetrics;
                nonClientMetrics.iScrollWidth = value;
                NonClientMetrics = nonClientMetrics;
            }
        }

        public static int VerticalThumbHeight {
            get {
                return Win32.GetSystemMetrics(SM.CYVTHUMB);
            }
        }

        /// <summary>
        /// Four separate calls build the rectangle. The origin can be negative. For example, with a
        /// 1920-pixel monitor left of a 1920×1080 primary, X is -1920 and Width is 3840.
        /// </summary>
        public static Rectangle VirtualScreenBounds {
            get {
                return new Rectangle(VirtualScreenX, VirtualScreenY, VirtualScreenWidth, VirtualScreenHeight);
            }
        }

        static int VirtualScreenHeight {
            get {
                return Win32.GetSystemMetrics(SM.CYVIRTUALSCREEN);
            }
        }

        /// <summary>
        /// Gives the same extent as VirtualScreenBounds but drops the origin.
        /// </summary>
        public static Size VirtualScreenSize {
            get {
                return new Size(VirtualScreenWidth, VirtualScreenHeight);
            }
        }

        static int VirtualScreenWidth {
            get {
                return Win32.GetSystemMetrics(SM.CXVIRTUALSCREEN);
            }
        }

        static int VirtualScreenX {
            get {
                return Win32.GetSystemMetrics(SM.XVIRTUALSCREEN);
            }
        }

        static int VirtualScreenY {
            get {
                return Win32.GetSystemMetrics(SM.YVIRTUALSCREEN);
            }
        }

        /// <summary>
        /// flags go into dwFlags before the call. Only iTimeOutMSec is returned, so any flags the
        /// system fills in are dropped; for example, 300000 becomes a five-minute TimeSpan.
        /// </summary>
        public static TimeSpan GetAccessTimeout(ATF flags) {
            ACCESSTIMEOUT value = new ACCESSTIMEOUT();
            value.cbSize = Marshal.SizeOf(typeof(ACCESSTIMEOUT));
            value.dwFlags = flags;
            var valueHandle = GCHandle.Alloc(value, GCHandleType.Pinned);
            try {
                Win32.SystemParametersInfo(SPI.GETACCESSTIMEOUT, value.cbSize, valueHandle.AddrOfPinnedObject(), SPIF.NONE);
                // Unboxes the filled struct from the pinned box, as IconMetrics does.
                value = (ACCESSTIMEOUT)valueHandle.Target;
            } finally {
                valueHandle.Free();
            }
            return TimeSpan.FromMilliseconds(value.iTimeOutMSec);
        }

        /// <summary>
        /// Unlike GetAccessTimeout, the whole struct comes back, including the dwFlags the system
        /// filled in.
        /// </summary>
        public static FILTERKEYS GetFilterKeys(FKF flags) {
            FILTERKEYS value = new FILTERKEYS();
            value.cbSize = Marshal.SizeOf(typeof(FILTERKEYS));
            value.dwFlags = flags;
            var valueHandle = GCHandle.Alloc(value, GCHandleType.Pinned);
            try {
                Win32.SystemParametersInfo(SPI.GETFILTERKEYS, value.cbSize, valueHandle.AddrOfPinnedObject(), SPIF.NONE);
                value = (FILTERKEYS)valueHandle.Target;
            } finally {
                valueHandle.Free();
            }
            return value;
        }

        /// <summary>
        /// Because the struct holds a string, it is marshalled into an HGlobal buffer instead of
        /// pinned. lpszDefaultScheme starts as null, and after the call PtrToStructure reads the
        /// system's scheme name into a new managed string. Only that name is returned.
        /// </summary>
        public static string GetHighContrast(HCF flags) {
            HIGHCONTRAST value = new HIGHCONTRAST();
            value.cbSize = Marshal.SizeOf(typeof(HIGHCONTRAST));
            value.dwFlags = flags;
            var valueHandle = Marshal.AllocHGlobal(value.cbSize);
            try {
                Marshal.StructureToPtr(value, valueHandle, false);
                Win32.SystemParametersInfo(SPI.GETHIGHCONTRAST, value.cbSize, valueHandle, SPIF.NONE);
                value = (HIGHCONTRAST)Marshal.PtrToStructure(valueHandle, typeof(HIGHCONTRAST));
            } finally {
                Marshal.FreeHGlobal(valueHandle);
            }
            return value.lpszDefaultScheme;
        }

        /// <summary>
        /// Works like GetFilterKeys: dwFlags is preset, a boxed copy is pinned, and the filled
        /// struct is returned whole.
        /// </summary>
        public static MOUSEKEYS GetMouseKeys(MKF flags) {
            MOUSEKEYS value = new MOUSEKEYS();
            value.cbSize = Marshal.SizeOf(typeof(MOUSEKEYS));
            value.dwFlags = flags;
            var valueHandle = GCHandle.Alloc(value, GCHandleType.Pinned);
            try {
                Win32.SystemParametersInfo(SPI.GETMOUSEKEYS, value.cbSize, valueHandle.AddrOfPinnedObject(), SPIF.NONE);
                value = (MOUSEKEYS)valueHandle.Target;
            } finally {
                valueHandle.Free();
            }
            return value;
        }

        /// <summary>
        /// The TimeSpan is truncated to whole milliseconds. For example, 1.9 ms becomes 1, and 90
        /// seconds becomes 90000. Spans above int.MaxValue milliseconds, about 24.8 days, do not
        /// fit in iTimeOutMSec.
        /// </summary>
        public static void SetAccessTimeout(ATF flags, TimeSpan timeout) {
            ACCESSTIMEOUT value = new ACCESSTIMEOUT();
            value.cbSize = Marshal.SizeOf(typeof(ACCESSTIMEOUT));
            value.dwFlags = flags;
            value.iTimeOutMSec = (int)timeout.TotalMilliseconds;
            var valueHandle = GCHandle.Alloc(value, GCHandleType.Pinned);
            try {
                Win32.SystemParametersInfo(SPI.SETACCESSTIMEOUT, value.cbSize, valueHandle.AddrOfPinnedObject(), SPIF.SENDCHANGE);
            } finally {
                valueHandle.Free();
            }
        }

        /// <summary>
        /// The struct is passed by ref, but GCHandle.Alloc pins a boxed copy, so the caller's
        /// variable is not written back. The caller must set cbSize, for example by starting from
        /// GetFilterKeys.
        /// </summary>
        public static void SetFilterKeys(ref FILTERKEYS value) {
            var valueHandle = GCHandle.Alloc(value, GCHandleType.Pinned);
            try {
                Win32.SystemParametersInfo(SPI.SETFILTERKEYS, value.cbSize, valueHandle.AddrOfPinnedObject(), SPIF.SENDCHANGE);
            } finally {
                valueHandle.Free();
            }
        }

        /// <summary>
        /// StructureToPtr allocates a native copy of colorScheme. DestroyStructure frees that copy,
        /// and it must run before FreeHGlobal because it reads the string pointer from the buffer.
        /// </summary>
        public static void SetHighContrast(HCF flags, string colorScheme) {
            HIGHCONTRAST value = new HIGHCONTRAST();
            value.cbSize = Marshal.SizeOf(typeof(HIGHCONTRAST));
            value.dwFlags = flags;
            value.lpszDefaultScheme = colorScheme;
            var valueHandle = Marshal.AllocHGlobal(value.cbSize);
            try {
                Marshal.StructureToPtr(value, valueHandle, false);
                // The inner try makes the string release happen even if SystemParametersInfo
                // throws, and the outer try then frees the buffer.
                try {
                    Win32.SystemParametersInfo(SPI.SETHIGHCONTRAST, value.cbSize, valueHandle, SPIF.SENDCHANGE);
                } finally {
                    Marshal.DestroyStructure(valueHandle, typeof(HIGHCONTRAST));
                }
            } finally {
                Marshal.FreeHGlobal(valueHandle);
            }
        }

        /// <summary>
        /// Like SetFilterKeys, this pins a boxed copy, so the ref argument is not updated. cbSize
        /// must come from the caller, for example from GetMouseKeys.
        /// </summary>
        public static void SetMouseKeys(ref MOUSEKEYS value) {
            var valueHandle = GCHandle.Alloc(value, GCHandleType.Pinned);
            try {
                Win32.SystemParametersInfo(SPI.SETMOUSEKEYS, value.cbSize, valueHandle.AddrOfPinnedObject(), SPIF.SENDCHANGE);
            } finally {
                valueHandle.Free();
            }
        }
    }
}
