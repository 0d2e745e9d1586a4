/*
 * Exposes Windows system-wide user-interface, input, power and accessibility settings as typed
 * static members, each of which reads or writes one setting through a single SystemParametersInfo
 * call. Each setting has a TryGet method that reports failure as false and, where a write is
 * offered, a TrySet method that takes an SPIF value. Many settings also get a property that calls
 * the matching pair and turns a false result into InvalidOperationException. The per-setting
 * methods only choose an SPI action and a data shape, then delegate to a few shared helpers. For
 * reads, the helpers use a fixed-size unmanaged buffer for integer, Boolean, byte, array and
 * string values, or a marshaled structure whose byte size goes in uiParam. For writes, the value
 * travels in uiParam, in pvParam itself, or in a marshaled buffer; unmanaged buffers from
 * AllocHGlobal are released in finally blocks, and no state is kept between calls.
 */
using System.Runtime.InteropServices;

namespace System.Native
{
    /// <summary>
    /// Holds no fields, so concurrent callers share no managed state here. Every member goes
    /// straight to the system, which means two reads of the same property can differ if something
    /// else changes the setting between them.
    /// </summary>
    public static class SystemParameters
    {
        /// <summary>
        /// Gets or sets the ACCESSTIMEOUT structure through TryGetAccessTimeout and
        /// TrySetAccessTimeout. Like the StickyKeys, ToggleKeys and Animation properties, it is
        /// internal, so code outside the assembly has to use the public structure properties or the
        /// Try methods instead.
        /// </summary>
        internal static ACCESSTIMEOUT AccessTimeout
        {
            get
            {
                // No initial value is needed because every TryGet method assigns its out parameter
                // on both paths. On failure it holds default(T), but that value is never returned
                // here.
                ACCESSTIMEOUT result;
                if (!TryGetAccessTimeout(out result))
                {
                    // The exception carries only the setting name. The Boolean returned by
                    // SystemParametersInfo is the only failure signal this class looks at, so no
                    // system error code is attached.
                    throw new InvalidOperationException("Unable to get AccessTimeout");
                }
                return result;
            }
            set
            {
                // Every property setter in this class passes SPIF.NONE, so no extra SPIF flags go
                // with the change. Code that needs other flags must call the TrySet method
                // directly and pass them as winIni.
                if (!TrySetAccessTimeout(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set AccessTimeout");
                }
            }
        }

        /// <summary>
        /// Read through TryGetBoolean, so any nonzero 32-bit value in the result buffer counts as
        /// true. Written through the Boolean TrySetPvParam overload, which puts 1 or 0 into the
        /// pointer argument and leaves uiParam at 0.
        /// </summary>
        public static bool ActiveWindowTracking
        {
            get
            {
                bool result;
                if (!TryGetActiveWindowTracking(out result))
                {
                    throw new InvalidOperationException("Unable to get ActiveWindowTracking");
                }
                return result;
            }
            set
            {
                if (!TrySetActiveWindowTracking(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set ActiveWindowTracking");
                }
            }
        }

        /// <summary>
        /// Read as a signed 32-bit integer from a 4-byte buffer with uiParam 0. Written by
        /// TrySetInt32, which places the number in uiParam and passes IntPtr.Zero as pvParam, so no
        /// buffer is allocated on the write path.
        /// </summary>
        public static int ActiveWindowTrackingTimeout
        {
            get
            {
                int result;
                if (!TryGetActiveWindowTrackingTimeout(out result))
                {
                    throw new InvalidOperationException("Unable to get ActiveWindowTrackingTimeout");
                }
                return result;
            }
            set
            {
                if (!TrySetActiveWindowTrackingTimeout(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set ActiveWindowTrackingTimeout");
                }
            }
        }

        /// <summary>
        /// Uses the same two shapes as ActiveWindowTracking: a nonzero test on a 4-byte buffer for
        /// reads, and the flag carried in pvParam as 1 or 0 for writes.
        /// </summary>
        public static bool ActiveWindowTrackingZOrder
        {
            get
            {
                bool result;
                if (!TryGetActiveWindowTrackingZOrder(out result))
                {
                    throw new InvalidOperationException("Unable to get ActiveWindowTrackingZOrder");
                }
                return result;
            }
            set
            {
                if (!TrySetActiveWindowTrackingZOrder(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set ActiveWindowTrackingZOrder");
                }
            }
        }

        /// <summary>
        /// The getter fills cbSize with Marshal.SizeOf(ANIMATIONINFO) before the query. The setter
        /// sends the caller's structure exactly as given and does not touch cbSize, so a value
        /// first obtained from this getter already carries the size that TryGetAnimation put there.
        /// </summary>
        internal static ANIMATIONINFO Animation
        {
            get
            {
                ANIMATIONINFO result;
                if (!TryGetAnimation(out result))
                {
                    throw new InvalidOperationException("Unable to get Animation");
                }
                return result;
            }
            set
            {
                if (!TrySetAnimation(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set Animation");
                }
            }
        }

        /// <summary>
        /// Writes go through TrySetBoolean, which sends 1 or 0 in uiParam with IntPtr.Zero as
        /// pvParam. This differs from the pvParam-based Boolean setters such as
        /// ActiveWindowTracking, even though the read side is the same shared nonzero test.
        /// </summary>
        public static bool AudioDescription
        {
            get
            {
                bool result;
                if (!TryGetAudioDescription(out result))
                {
                    throw new InvalidOperationException("Unable to get AudioDescription");
                }
                return result;
            }
            set
            {
                if (!TrySetAudioDescription(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set AudioDescription");
                }
            }
        }

        /// <summary>
        /// The flag is written in uiParam as 1 or 0 and read back as a nonzero test on a 4-byte
        /// buffer.
        /// </summary>
        public static bool Beep
        {
            get
            {
                bool result;
                if (!TryGetBeep(out result))
                {
                    throw new InvalidOperationException("Unable to get Beep");
                }
                return result;
            }
            set
            {
                if (!TrySetBeep(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set Beep");
                }
            }
        }

        /// <summary>
        /// Same uiParam Boolean write and 4-byte nonzero read as Beep. A failure in either
        /// direction becomes InvalidOperationException.
        /// </summary>
        public static bool BlockSendInputResets
        {
            get
            {
                bool result;
                if (!TryGetBlockSendInputResets(out result))
                {
                    throw new InvalidOperationException("Unable to get BlockSendInputResets");
                }
                return result;
            }
            set
            {
                if (!TrySetBlockSendInputResets(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set BlockSendInputResets");
                }
            }
        }

        /// <summary>
        /// Integer read from a 4-byte buffer; integer write in uiParam with no buffer. A negative
        /// value is passed through unchanged, because neither helper checks ranges.
        /// </summary>
        public static int Border
        {
            get
            {
                int result;
                if (!TryGetBorder(out result))
                {
                    throw new InvalidOperationException("Unable to get Border");
                }
                return result;
            }
            set
            {
                if (!TrySetBorder(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set Border");
                }
            }
        }

        /// <summary>
        /// Same integer shapes as Border. The value is a signed int and is not range-checked before
        /// the system call.
        /// </summary>
        public static int CaretWidth
        {
            get
            {
                int result;
                if (!TryGetCaretWidth(out result))
                {
                    throw new InvalidOperationException("Unable to get CaretWidth");
                }
                return result;
            }
            set
            {
                if (!TrySetCaretWidth(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set CaretWidth");
                }
            }
        }

        /// <summary>
        /// Uses TrySetBoolean, so the flag goes in uiParam rather than pvParam. The getter applies
        /// the shared nonzero test to the 4-byte result.
        /// </summary>
        public static bool ClearType
        {
            get
            {
                bool result;
                if (!TryGetClearType(out result))
                {
                    throw new InvalidOperationException("Unable to get ClearType");
                }
                return result;
            }
            set
            {
                if (!TrySetClearType(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set ClearType");
                }
            }
        }

        /// <summary>
        /// Boolean carried in uiParam on write and read back as a 4-byte nonzero test, like
        /// ClearType.
        /// </summary>
        public static bool ClientAreaAnimation
        {
            get
            {
                bool result;
                if (!TryGetClientAreaAnimation(out result))
                {
                    throw new InvalidOperationException("Unable to get ClientAreaAnimation");
                }
                return result;
            }
            set
            {
                if (!TrySetClientAreaAnimation(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set ClientAreaAnimation");
                }
            }
        }

        /// <summary>
        /// Unlike ClientAreaAnimation, the write uses TrySetPvParam, so true is sent as the pointer
        /// value 1 and false as 0, with uiParam 0.
        /// </summary>
        public static bool ComboBoxAnimation
        {
            get
            {
                bool result;
                if (!TryGetComboBoxAnimation(out result))
                {
                    throw new InvalidOperationException("Unable to get ComboBoxAnimation");
                }
                return result;
            }
            set
            {
                if (!TrySetComboBoxAnimation(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set ComboBoxAnimation");
                }
            }
        }

        /// <summary>
        /// The read takes a 32-bit integer and unboxes it into CONTACTVISUALIZATION through
        /// TryGetEnum, so a number with no named member comes back as an unnamed enum value rather
        /// than failing. The write sends the enum's Int32 value in uiParam through TrySetEnum.
        /// </summary>
        public static CONTACTVISUALIZATION ContactVisualization
        {
            get
            {
                CONTACTVISUALIZATION result;
                if (!TryGetContactVisualization(out result))
                {
                    throw new InvalidOperationException("Unable to get ContactVisualization");
                }
                return result;
            }
            set
            {
                if (!TrySetContactVisualization(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set ContactVisualization");
                }
            }
        }

        /// <summary>
        /// Read through the shared Boolean helper. Written with the flag in pvParam, so no
        /// unmanaged buffer is allocated for the write.
        /// </summary>
        public static bool CursorShadow
        {
            get
            {
                bool result;
                if (!TryGetCursorShadow(out result))
                {
                    throw new InvalidOperationException("Unable to get CursorShadow");
                }
                return result;
            }
            set
            {
                if (!TrySetCursorShadow(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set CursorShadow");
                }
            }
        }

        /// <summary>
        /// Read as the first byte of a pointer-sized buffer. Written through TrySetByte, which
        /// boxes the byte so that TrySet takes its buffer branch. The byte type of the property
        /// bounds what can travel in either direction.
        /// </summary>
        public static byte DefaultInputLanguage
        {
            get
            {
                byte result;
                if (!TryGetDefaultInputLanguage(out result))
                {
                    throw new InvalidOperationException("Unable to get DefaultInputLanguage");
                }
                return result;
            }
            set
            {
                if (!TrySetDefaultInputLanguage(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set DefaultInputLanguage");
                }
            }
        }

        /// <summary>
        /// Both directions use UTF-16 through Encoding.Unicode. A read returns the decoded buffer
        /// cut at its first NUL character. Assigning null throws ArgumentNullException from the
        /// encoder before any system call, and that exception escapes unchanged instead of becoming
        /// InvalidOperationException.
        /// </summary>
        public static string DesktopWallpaper
        {
            get
            {
                string result;
                if (!TryGetDesktopWallpaper(out result))
                {
                    throw new InvalidOperationException("Unable to get DesktopWallpaper");
                }
                return result;
            }
            set
            {
                if (!TrySetDesktopWallpaper(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set DesktopWallpaper");
                }
            }
        }

        /// <summary>
        /// Boolean written in uiParam by TrySetBoolean and read back through the 4-byte nonzero
        /// test.
        /// </summary>
        public static bool DisableOverlappedContent
        {
            get
            {
                bool result;
                if (!TryGetDisableOverlappedContent(out result))
                {
                    throw new InvalidOperationException("Unable to get DisableOverlappedContent");
                }
                return result;
            }
            set
            {
                if (!TrySetDisableOverlappedContent(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set DisableOverlappedContent");
                }
            }
        }

        /// <summary>
        /// Same Boolean shapes as DisableOverlappedContent: 1 or 0 in uiParam for writes, and a
        /// nonzero test for reads.
        /// </summary>
        public static bool DockMoving
        {
            get
            {
                bool result;
                if (!TryGetDockMoving(out result))
                {
                    throw new InvalidOperationException("Unable to get DockMoving");
                }
                return result;
            }
            set
            {
                if (!TrySetDockMoving(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set DockMoving");
                }
            }
        }

        /// <summary>
        /// Flag sent in uiParam, with no buffer allocated for the write.
        /// </summary>
        public static bool DragFromMaximize
        {
            get
            {
                bool result;
                if (!TryGetDragFromMaximize(out result))
                {
                    throw new InvalidOperationException("Unable to get DragFromMaximize");
                }
                return result;
            }
            set
            {
                if (!TrySetDragFromMaximize(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set DragFromMaximize");
                }
            }
        }

        /// <summary>
        /// Flag sent in uiParam. As with every Boolean getter here, any nonzero 32-bit result reads
        /// as true.
        /// </summary>
        public static bool DragFullWindows
        {
            get
            {
                bool result;
                if (!TryGetDragFullWindows(out result))
                {
                    throw new InvalidOperationException("Unable to get DragFullWindows");
                }
                return result;
            }
            set
            {
                if (!TrySetDragFullWindows(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set DragFullWindows");
                }
            }
        }

        /// <summary>
        /// The write uses the pvParam form, unlike DragFullWindows, so the 1 or 0 travels as the
        /// pointer argument itself.
        /// </summary>
        public static bool DropShadow
        {
            get
            {
                bool result;
                if (!TryGetDropShadow(out result))
                {
                    throw new InvalidOperationException("Unable to get DropShadow");
                }
                return result;
            }
            set
            {
                if (!TrySetDropShadow(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set DropShadow");
                }
            }
        }

        /// <summary>
        /// The getter seeds cbSize with Marshal.SizeOf(FILTERKEYS) before querying. The setter
        /// passes the caller's structure unchanged with that same size in uiParam, so cbSize on a
        /// written value is whatever the caller left in it.
        /// </summary>
        public static FILTERKEYS FilterKeys
        {
            get
            {
                FILTERKEYS result;
                if (!TryGetFilterKeys(out result))
                {
                    throw new InvalidOperationException("Unable to get FilterKeys");
                }
                return result;
            }
            set
            {
                if (!TrySetFilterKeys(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set FilterKeys");
                }
            }
        }

        /// <summary>
        /// Flag written as the pointer argument through TrySetPvParam and read through the shared
        /// nonzero test.
        /// </summary>
        public static bool FlatMenu
        {
            get
            {
                bool result;
                if (!TryGetFlatMenu(out result))
                {
                    throw new InvalidOperationException("Unable to get FlatMenu");
                }
                return result;
            }
            set
            {
                if (!TrySetFlatMenu(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set FlatMenu");
                }
            }
        }

        /// <summary>
        /// Signed integer in both directions: a 4-byte buffer on read, and uiParam with IntPtr.Zero
        /// as pvParam on write.
        /// </summary>
        public static int FocusBorderHeight
        {
            get
            {
                int result;
                if (!TryGetFocusBorderHeight(out result))
                {
                    throw new InvalidOperationException("Unable to get FocusBorderHeight");
                }
                return result;
            }
            set
            {
                if (!TrySetFocusBorderHeight(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set FocusBorderHeight");
                }
            }
        }

        /// <summary>
        /// Same integer shapes as FocusBorderHeight. The width and height are separate settings
        /// with separate SPI actions.
        /// </summary>
        public static int FocusBorderWidth
        {
            get
            {
                int result;
                if (!TryGetFocusBorderWidth(out result))
                {
                    throw new InvalidOperationException("Unable to get FocusBorderWidth");
                }
                return result;
            }
            set
            {
                if (!TrySetFocusBorderWidth(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set FocusBorderWidth");
                }
            }
        }

        /// <summary>
        /// Uses the uiParam Boolean form for writes, matching ClearType rather than the pvParam
        /// setters.
        /// </summary>
        public static bool FontSmoothing
        {
            get
            {
                bool result;
                if (!TryGetFontSmoothing(out result))
                {
                    throw new InvalidOperationException("Unable to get FontSmoothing");
                }
                return result;
            }
            set
            {
                if (!TrySetFontSmoothing(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set FontSmoothing");
                }
            }
        }

        /// <summary>
        /// Signed 32-bit read and uiParam write. The property does no range check, so out-of-range
        /// numbers are rejected only if the system call itself returns false.
        /// </summary>
        public static int FontSmoothingContrast
        {
            get
            {
                int result;
                if (!TryGetFontSmoothingContrast(out result))
                {
                    throw new InvalidOperationException("Unable to get FontSmoothingContrast");
                }
                return result;
            }
            set
            {
                if (!TrySetFontSmoothingContrast(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set FontSmoothingContrast");
                }
            }
        }

        /// <summary>
        /// Read with ReadUInt32. The setter goes through TrySetUInt32, whose (int) cast keeps the
        /// same 32 bits, so a large unsigned value reaches uiParam as a negative int carrying
        /// identical bits.
        /// </summary>
        public static uint FontSmoothingType
        {
            get
            {
                uint result;
                if (!TryGetFontSmoothingType(out result))
                {
                    throw new InvalidOperationException("Unable to get FontSmoothingType");
                }
                return result;
            }
            set
            {
                if (!TrySetFontSmoothingType(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set FontSmoothingType");
                }
            }
        }

        /// <summary>
        /// Integer setting that uses the TryGetInt32 and TrySetInt32 shapes.
        /// </summary>
        public static int ForegroundFlashCount
        {
            get
            {
                int result;
                if (!TryGetForegroundFlashCount(out result))
                {
                    throw new InvalidOperationException("Unable to get ForegroundFlashCount");
                }
                return result;
            }
            set
            {
                if (!TrySetForegroundFlashCount(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set ForegroundFlashCount");
                }
            }
        }

        /// <summary>
        /// Read from a 4-byte buffer, but written through the IntPtr overload of TrySetPvParam. new
        /// IntPtr(int) turns the number itself into the pointer argument, and uiParam stays 0.
        /// </summary>
        public static int ForegroundLockTimeout
        {
            get
            {
                int result;
                if (!TryGetForegroundLockTimeout(out result))
                {
                    throw new InvalidOperationException("Unable to get ForegroundLockTimeout");
                }
                return result;
            }
            set
            {
                if (!TrySetForegroundLockTimeout(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set ForegroundLockTimeout");
                }
            }
        }

        /// <summary>
        /// Enum setting that uses the same TryGetEnum and TrySetEnum path as ContactVisualization,
        /// so undefined numbers read back as unnamed GESTUREVISUALIZATION values.
        /// </summary>
        public static GESTUREVISUALIZATION GestureVisualization
        {
            get
            {
                GESTUREVISUALIZATION result;
                if (!TryGetGestureVisualization(out result))
                {
                    throw new InvalidOperationException("Unable to get GestureVisualization");
                }
                return result;
            }
            set
            {
                if (!TrySetGestureVisualization(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set GestureVisualization");
                }
            }
        }

        /// <summary>
        /// Flag sent as the pointer argument (1 or 0) with uiParam 0, and read back through the
        /// nonzero test.
        /// </summary>
        public static bool GradientCaptions
        {
            get
            {
                bool result;
                if (!TryGetGradientCaptions(out result))
                {
                    throw new InvalidOperationException("Unable to get GradientCaptions");
                }
                return result;
            }
            set
            {
                if (!TrySetGradientCaptions(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set GradientCaptions");
                }
            }
        }

        /// <summary>
        /// Integer read from a 4-byte buffer and written through uiParam.
        /// </summary>
        public static int GridGranularity
        {
            get
            {
                int result;
                if (!TryGetGridGranularity(out result))
                {
                    throw new InvalidOperationException("Unable to get GridGranularity");
                }
                return result;
            }
            set
            {
                if (!TrySetGridGranularity(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set GridGranularity");
                }
            }
        }

        /// <summary>
        /// On a 64-bit process, both TryGetHighContrast and TrySetHighContrast throw
        /// NotSupportedException before any system call. This property therefore surfaces that
        /// exception there, not InvalidOperationException.
        /// </summary>
        public static HIGHCONTRAST HighContrast
        {
            get
            {
                HIGHCONTRAST result;
                if (!TryGetHighContrast(out result))
                {
                    throw new InvalidOperationException("Unable to get HighContrast");
                }
                return result;
            }
            set
            {
                if (!TrySetHighContrast(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set HighContrast");
                }
            }
        }

        /// <summary>
        /// Flag written through TrySetPvParam and read through TryGetBoolean.
        /// </summary>
        public static bool HotTracking
        {
            get
            {
                bool result;
                if (!TryGetHotTracking(out result))
                {
                    throw new InvalidOperationException("Unable to get HotTracking");
                }
                return result;
            }
            set
            {
                if (!TrySetHotTracking(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set HotTracking");
                }
            }
        }

        /// <summary>
        /// Integer setting that uses the TryGetInt32 and TrySetInt32 shapes.
        /// </summary>
        public static int HungAppTimeout
        {
            get
            {
                int result;
                if (!TryGetHungAppTimeout(out result))
                {
                    throw new InvalidOperationException("Unable to get HungAppTimeout");
                }
                return result;
            }
            set
            {
                if (!TrySetHungAppTimeout(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set HungAppTimeout");
                }
            }
        }

        /// <summary>
        /// The same ICONHORIZONTALSPACING action serves both directions. The read supplies a 4-byte
        /// buffer with uiParam 0. The write passes the new spacing in uiParam with IntPtr.Zero as
        /// pvParam, so the pointer argument is what separates the two.
        /// </summary>
        public static int IconHorizontalSpacing
        {
            get
            {
                int result;
                if (!TryGetIconHorizontalSpacing(out result))
                {
                    throw new InvalidOperationException("Unable to get IconHorizontalSpacing");
                }
                return result;
            }
            set
            {
                if (!TrySetIconHorizontalSpacing(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set IconHorizontalSpacing");
                }
            }
        }

        /// <summary>
        /// The getter seeds cbSize with Marshal.SizeOf(ICONMETRICS) and lets TryGetStruct marshal
        /// it in before the query.
        /// </summary>
        public static ICONMETRICS IconMetrics
        {
            get
            {
                ICONMETRICS result;
                if (!TryGetIconMetrics(out result))
                {
                    throw new InvalidOperationException("Unable to get IconMetrics");
                }
                return result;
            }
            set
            {
                if (!TrySetIconMetrics(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set IconMetrics");
                }
            }
        }

        /// <summary>
        /// LOGFONT carries no size field here, so the getter starts from a default structure.
        /// Marshal.SizeOf(LOGFONT) is sent as uiParam in both directions by TryGetStruct and
        /// TrySetStruct.
        /// </summary>
        public static LOGFONT IconTitleLogFont
        {
            get
            {
                LOGFONT result;
                if (!TryGetIconTitleLogFont(out result))
                {
                    throw new InvalidOperationException("Unable to get IconTitleLogFont");
                }
                return result;
            }
            set
            {
                if (!TrySetIconTitleLogFont(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set IconTitleLogFont");
                }
            }
        }

        /// <summary>
        /// Flag written in uiParam through TrySetBoolean and read through the nonzero test.
        /// </summary>
        public static bool IconTitleWrap
        {
            get
            {
                bool result;
                if (!TryGetIconTitleWrap(out result))
                {
                    throw new InvalidOperationException("Unable to get IconTitleWrap");
                }
                return result;
            }
            set
            {
                if (!TrySetIconTitleWrap(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set IconTitleWrap");
                }
            }
        }

        /// <summary>
        /// Mirrors IconHorizontalSpacing: ICONVERTICALSPACING with a buffer for reads, and with the
        /// value in uiParam and no buffer for writes.
        /// </summary>
        public static int IconVerticalSpacing
        {
            get
            {
                int result;
                if (!TryGetIconVerticalSpacing(out result))
                {
                    throw new InvalidOperationException("Unable to get IconVerticalSpacing");
                }
                return result;
            }
            set
            {
                if (!TrySetIconVerticalSpacing(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set IconVerticalSpacing");
                }
            }
        }

        /// <summary>
        /// Signed integer in both directions. Reads use a 4-byte buffer and writes use uiParam.
        /// </summary>
        public static int KeyboardDelay
        {
            get
            {
                int result;
                if (!TryGetKeyboardDelay(out result))
                {
                    throw new InvalidOperationException("Unable to get KeyboardDelay");
                }
                return result;
            }
            set
            {
                if (!TrySetKeyboardDelay(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set KeyboardDelay");
                }
            }
        }

        /// <summary>
        /// Flag written in uiParam by TrySetBoolean.
        /// </summary>
        public static bool KeyboardPreference
        {
            get
            {
                bool result;
                if (!TryGetKeyboardPreference(out result))
                {
                    throw new InvalidOperationException("Unable to get KeyboardPreference");
                }
                return result;
            }
            set
            {
                if (!TrySetKeyboardPreference(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set KeyboardPreference");
                }
            }
        }

        /// <summary>
        /// Unsigned value read with ReadUInt32 and written through TrySetUInt32's bit-preserving
        /// cast to int.
        /// </summary>
        public static uint KeyboardSpeed
        {
            get
            {
                uint result;
                if (!TryGetKeyboardSpeed(out result))
                {
                    throw new InvalidOperationException("Unable to get KeyboardSpeed");
                }
                return result;
            }
            set
            {
                if (!TrySetKeyboardSpeed(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set KeyboardSpeed");
                }
            }
        }

        /// <summary>
        /// Flag sent through the pvParam form on write.
        /// </summary>
        public static bool ListBoxSmoothScrolling
        {
            get
            {
                bool result;
                if (!TryGetListBoxSmoothScrolling(out result))
                {
                    throw new InvalidOperationException("Unable to get ListBoxSmoothScrolling");
                }
                return result;
            }
            set
            {
                if (!TrySetListBoxSmoothScrolling(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set ListBoxSmoothScrolling");
                }
            }
        }

        /// <summary>
        /// Flag sent through the uiParam form on write. It pairs with LowPowerTimeout, but the two
        /// are read and written independently.
        /// </summary>
        public static bool LowPowerActive
        {
            get
            {
                bool result;
                if (!TryGetLowPowerActive(out result))
                {
                    throw new InvalidOperationException("Unable to get LowPowerActive");
                }
                return result;
            }
            set
            {
                if (!TrySetLowPowerActive(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set LowPowerActive");
                }
            }
        }

        /// <summary>
        /// Integer read from a 4-byte buffer and written in uiParam. No ordering with
        /// LowPowerActive is enforced here.
        /// </summary>
        public static int LowPowerTimeout
        {
            get
            {
                int result;
                if (!TryGetLowPowerTimeout(out result))
                {
                    throw new InvalidOperationException("Unable to get LowPowerTimeout");
                }
                return result;
            }
            set
            {
                if (!TrySetLowPowerTimeout(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set LowPowerTimeout");
                }
            }
        }

        /// <summary>
        /// Flag written as the pointer value 1 or 0 with uiParam 0.
        /// </summary>
        public static bool MenuAnimation
        {
            get
            {
                bool result;
                if (!TryGetMenuAnimation(out result))
                {
                    throw new InvalidOperationException("Unable to get MenuAnimation");
                }
                return result;
            }
            set
            {
                if (!TrySetMenuAnimation(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set MenuAnimation");
                }
            }
        }

        /// <summary>
        /// Flag written in uiParam as 1 or 0, in contrast to the neighbouring menu flags, which use
        /// pvParam.
        /// </summary>
        public static bool MenuDropAlignment
        {
            get
            {
                bool result;
                if (!TryGetMenuDropAlignment(out result))
                {
                    throw new InvalidOperationException("Unable to get MenuDropAlignment");
                }
                return result;
            }
            set
            {
                if (!TrySetMenuDropAlignment(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set MenuDropAlignment");
                }
            }
        }

        /// <summary>
        /// Flag written through TrySetPvParam and read through the shared nonzero test.
        /// </summary>
        public static bool MenuFade
        {
            get
            {
                bool result;
                if (!TryGetMenuFade(out result))
                {
                    throw new InvalidOperationException("Unable to get MenuFade");
                }
                return result;
            }
            set
            {
                if (!TrySetMenuFade(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set MenuFade");
                }
            }
        }

        /// <summary>
        /// Signed integer in both directions through the Int32 helpers.
        /// </summary>
        public static int MenuShowDelay
        {
            get
            {
                int result;
                if (!TryGetMenuShowDelay(out result))
                {
                    throw new InvalidOperationException("Unable to get MenuShowDelay");
                }
                return result;
            }
            set
            {
                if (!TrySetMenuShowDelay(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set MenuShowDelay");
                }
            }
        }

        /// <summary>
        /// Backed by the GETKEYBOARDCUES and SETKEYBOARDCUES actions rather than actions named
        /// after the property. The write sends the flag in pvParam.
        /// </summary>
        public static bool MenuUnderlines
        {
            get
            {
                bool result;
                if (!TryGetMenuUnderlines(out result))
                {
                    throw new InvalidOperationException("Unable to get MenuUnderlines");
                }
                return result;
            }
            set
            {
                if (!TrySetMenuUnderlines(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set MenuUnderlines");
                }
            }
        }

        /// <summary>
        /// Integer read from a 4-byte buffer and written in uiParam.
        /// </summary>
        public static int MessageDuration
        {
            get
            {
                int result;
                if (!TryGetMessageDuration(out result))
                {
                    throw new InvalidOperationException("Unable to get MessageDuration");
                }
                return result;
            }
            set
            {
                if (!TrySetMessageDuration(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set MessageDuration");
                }
            }
        }

        /// <summary>
        /// The getter seeds cbSize with Marshal.SizeOf(MINIMIZEDMETRICS). The setter sends the
        /// caller's structure as is, with that size in uiParam.
        /// </summary>
        public static MINIMIZEDMETRICS MinimizedMetrics
        {
            get
            {
                MINIMIZEDMETRICS result;
                if (!TryGetMinimizedMetrics(out result))
                {
                    throw new InvalidOperationException("Unable to get MinimizedMetrics");
                }
                return result;
            }
            set
            {
                if (!TrySetMinimizedMetrics(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set MinimizedMetrics");
                }
            }
        }

        /// <summary>
        /// Integer setting that uses the TryGetInt32 and TrySetInt32 helpers.
        /// </summary>
        public static int MinimumHitRadius
        {
            get
            {
                int result;
                if (!TryGetMinimumHitRadius(out result))
                {
                    throw new InvalidOperationException("Unable to get MinimumHitRadius");
                }
                return result;
            }
            set
            {
                if (!TrySetMinimumHitRadius(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set MinimumHitRadius");
                }
            }
        }

        /// <summary>
        /// Flag written in uiParam through TrySetBoolean.
        /// </summary>
        public static bool MouseClickLock
        {
            get
            {
                bool result;
                if (!TryGetMouseClickLock(out result))
                {
                    throw new InvalidOperationException("Unable to get MouseClickLock");
                }
                return result;
            }
            set
            {
                if (!TrySetMouseClickLock(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set MouseClickLock");
                }
            }
        }

        /// <summary>
        /// Uses the GETMOUSECLICKLOCKTIME and SETMOUSECLICKLOCKTIME actions, with an integer read
        /// from a 4-byte buffer and an integer write in uiParam.
        /// </summary>
        public static int MouseClickLockTimeout
        {
            get
            {
                int result;
                if (!TryGetMouseClickLockTimeout(out result))
                {
                    throw new InvalidOperationException("Unable to get MouseClickLockTimeout");
                }
                return result;
            }
            set
            {
                if (!TrySetMouseClickLockTimeout(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set MouseClickLockTimeout");
                }
            }
        }

        /// <summary>
        /// Integer in both directions. This mouse threshold and the pen thresholds below use
        /// separate SPI actions.
        /// </summary>
        public static int MouseDockThreshold
        {
            get
            {
                int result;
                if (!TryGetMouseDockThreshold(out result))
                {
                    throw new InvalidOperationException("Unable to get MouseDockThreshold");
                }
                return result;
            }
            set
            {
                if (!TrySetMouseDockThreshold(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set MouseDockThreshold");
                }
            }
        }

        /// <summary>
        /// Integer in both directions through the Int32 helpers.
        /// </summary>
        public static int MouseDragOutThreshold
        {
            get
            {
                int result;
                if (!TryGetMouseDragOutThreshold(out result))
                {
                    throw new InvalidOperationException("Unable to get MouseDragOutThreshold");
                }
                return result;
            }
            set
            {
                if (!TrySetMouseDragOutThreshold(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set MouseDragOutThreshold");
                }
            }
        }

        /// <summary>
        /// Integer in both directions. Width and height are separate settings.
        /// </summary>
        public static int MouseHoverHeight
        {
            get
            {
                int result;
                if (!TryGetMouseHoverHeight(out result))
                {
                    throw new InvalidOperationException("Unable to get MouseHoverHeight");
                }
                return result;
            }
            set
            {
                if (!TrySetMouseHoverHeight(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set MouseHoverHeight");
                }
            }
        }

        /// <summary>
        /// Unsigned value read with ReadUInt32 and written through TrySetUInt32, so values above
        /// int.MaxValue reach uiParam with their bits intact.
        /// </summary>
        public static uint MouseHoverTime
        {
            get
            {
                uint result;
                if (!TryGetMouseHoverTime(out result))
                {
                    throw new InvalidOperationException("Unable to get MouseHoverTime");
                }
                return result;
            }
            set
            {
                if (!TrySetMouseHoverTime(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set MouseHoverTime");
                }
            }
        }

        /// <summary>
        /// Integer setting that uses the TryGetInt32 and TrySetInt32 helpers.
        /// </summary>
        public static int MouseHoverWidth
        {
            get
            {
                int result;
                if (!TryGetMouseHoverWidth(out result))
                {
                    throw new InvalidOperationException("Unable to get MouseHoverWidth");
                }
                return result;
            }
            set
            {
                if (!TrySetMouseHoverWidth(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set MouseHoverWidth");
                }
            }
        }

        /// <summary>
        /// The getter seeds the Size field (not cbSize) with Marshal.SizeOf(MOUSEKEYS). The setter
        /// marshals the caller's structure unchanged.
        /// </summary>
        public static MOUSEKEYS MouseKeys
        {
            get
            {
                MOUSEKEYS result;
                if (!TryGetMouseKeys(out result))
                {
                    throw new InvalidOperationException("Unable to get MouseKeys");
                }
                return result;
            }
            set
            {
                if (!TrySetMouseKeys(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set MouseKeys");
                }
            }
        }

        /// <summary>
        /// Integer in both directions through the Int32 helpers.
        /// </summary>
        public static int MouseSideMoveThreshold
        {
            get
            {
                int result;
                if (!TryGetMouseSideMoveThreshold(out result))
                {
                    throw new InvalidOperationException("Unable to get MouseSideMoveThreshold");
                }
                return result;
            }
            set
            {
                if (!TrySetMouseSideMoveThreshold(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set MouseSideMoveThreshold");
                }
            }
        }

        /// <summary>
        /// Flag written as the pointer argument with uiParam 0.
        /// </summary>
        public static bool MouseSonar
        {
            get
            {
                bool result;
                if (!TryGetMouseSonar(out result))
                {
                    throw new InvalidOperationException("Unable to get MouseSonar");
                }
                return result;
            }
            set
            {
                if (!TrySetMouseSonar(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set MouseSonar");
                }
            }
        }

        /// <summary>
        /// Read from a 4-byte buffer, but written through the IntPtr TrySetPvParam overload, so the
        /// speed number itself becomes the pointer argument.
        /// </summary>
        public static int MouseSpeed
        {
            get
            {
                int result;
                if (!TryGetMouseSpeed(out result))
                {
                    throw new InvalidOperationException("Unable to get MouseSpeed");
                }
                return result;
            }
            set
            {
                if (!TrySetMouseSpeed(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set MouseSpeed");
                }
            }
        }

        /// <summary>
        /// Integer read from a 4-byte buffer and written in uiParam.
        /// </summary>
        public static int MouseTrails
        {
            get
            {
                int result;
                if (!TryGetMouseTrails(out result))
                {
                    throw new InvalidOperationException("Unable to get MouseTrails");
                }
                return result;
            }
            set
            {
                if (!TrySetMouseTrails(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set MouseTrails");
                }
            }
        }

        /// <summary>
        /// Flag written through TrySetPvParam and read through the nonzero test.
        /// </summary>
        public static bool MouseVanish
        {
            get
            {
                bool result;
                if (!TryGetMouseVanish(out result))
                {
                    throw new InvalidOperationException("Unable to get MouseVanish");
                }
                return result;
            }
            set
            {
                if (!TrySetMouseVanish(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set MouseVanish");
                }
            }
        }

        /// <summary>
        /// The getter seeds cbSize with Marshal.SizeOf(NONCLIENTMETRICS), so the marshaled size
        /// decides how large a structure the query is told about. The setter sends the caller's
        /// structure as given.
        /// </summary>
        public static NONCLIENTMETRICS NonClientMetrics
        {
            get
            {
                NONCLIENTMETRICS result;
                if (!TryGetNonClientMetrics(out result))
                {
                    throw new InvalidOperationException("Unable to get NonClientMetrics");
                }
                return result;
            }
            set
            {
                if (!TrySetNonClientMetrics(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set NonClientMetrics");
                }
            }
        }

        /// <summary>
        /// Integer setting for the pen, with separate SPI actions from the mouse thresholds.
        /// </summary>
        public static int PenDockThreshold
        {
            get
            {
                int result;
                if (!TryGetPenDockThreshold(out result))
                {
                    throw new InvalidOperationException("Unable to get PenDockThreshold");
                }
                return result;
            }
            set
            {
                if (!TrySetPenDockThreshold(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set PenDockThreshold");
                }
            }
        }

        /// <summary>
        /// Integer in both directions through the Int32 helpers.
        /// </summary>
        public static int PenDragOutThreshold
        {
            get
            {
                int result;
                if (!TryGetPenDragOutThreshold(out result))
                {
                    throw new InvalidOperationException("Unable to get PenDragOutThreshold");
                }
                return result;
            }
            set
            {
                if (!TrySetPenDragOutThreshold(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set PenDragOutThreshold");
                }
            }
        }

        /// <summary>
        /// Integer in both directions through the Int32 helpers.
        /// </summary>
        public static int PenSideMoveThreshold
        {
            get
            {
                int result;
                if (!TryGetPenSideMoveThreshold(out result))
                {
                    throw new InvalidOperationException("Unable to get PenSideMoveThreshold");
                }
                return result;
            }
            set
            {
                if (!TrySetPenSideMoveThreshold(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set PenSideMoveThreshold");
                }
            }
        }

        /// <summary>
        /// Enum read and write through TryGetEnum and TrySetEnum, which convert between
        /// PENVISUALIZATION and a 32-bit integer.
        /// </summary>
        public static PENVISUALIZATION PenVisualization
        {
            get
            {
                PENVISUALIZATION result;
                if (!TryGetPenVisualization(out result))
                {
                    throw new InvalidOperationException("Unable to get PenVisualization");
                }
                return result;
            }
            set
            {
                if (!TrySetPenVisualization(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set PenVisualization");
                }
            }
        }

        /// <summary>
        /// Flag written in uiParam through TrySetBoolean.
        /// </summary>
        public static bool PowerOffActive
        {
            get
            {
                bool result;
                if (!TryGetPowerOffActive(out result))
                {
                    throw new InvalidOperationException("Unable to get PowerOffActive");
                }
                return result;
            }
            set
            {
                if (!TrySetPowerOffActive(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set PowerOffActive");
                }
            }
        }

        /// <summary>
        /// Integer read from a 4-byte buffer and written in uiParam.
        /// </summary>
        public static int PowerOffTimeout
        {
            get
            {
                int result;
                if (!TryGetPowerOffTimeout(out result))
                {
                    throw new InvalidOperationException("Unable to get PowerOffTimeout");
                }
                return result;
            }
            set
            {
                if (!TrySetPowerOffTimeout(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set PowerOffTimeout");
                }
            }
        }

        /// <summary>
        /// Flag written in uiParam and read through the shared nonzero test.
        /// </summary>
        public static bool ScreenReader
        {
            get
            {
                bool result;
                if (!TryGetScreenReader(out result))
                {
                    throw new InvalidOperationException("Unable to get ScreenReader");
                }
                return result;
            }
            set
            {
                if (!TrySetScreenReader(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set ScreenReader");
                }
            }
        }

        /// <summary>
        /// Backed by the GETSCREENSAVEACTIVE and SETSCREENSAVEACTIVE actions, with the flag written
        /// in uiParam.
        /// </summary>
        public static bool ScreenSaverEnabled
        {
            get
            {
                bool result;
                if (!TryGetScreenSaverEnabled(out result))
                {
                    throw new InvalidOperationException("Unable to get ScreenSaverEnabled");
                }
                return result;
            }
            set
            {
                if (!TrySetScreenSaverEnabled(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set ScreenSaverEnabled");
                }
            }
        }

        /// <summary>
        /// Read-only: this class has no TrySet method for the running state, so the property has
        /// only a getter.
        /// </summary>
        public static bool ScreenSaverRunning
        {
            get
            {
                bool result;
                if (!TryGetScreenSaverRunning(out result))
                {
                    throw new InvalidOperationException("Unable to get ScreenSaverRunning");
                }
                return result;
            }
        }

        /// <summary>
        /// Integer in both directions through the Int32 helpers.
        /// </summary>
        public static int ScreenSaverTimeout
        {
            get
            {
                int result;
                if (!TryGetScreenSaverTimeout(out result))
                {
                    throw new InvalidOperationException("Unable to get ScreenSaverTimeout");
                }
                return result;
            }
            set
            {
                if (!TrySetScreenSaverTimeout(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set ScreenSaverTimeout");
                }
            }
        }

        /// <summary>
        /// Flag written in uiParam through TrySetBoolean.
        /// </summary>
        public static bool ScreenSaveSecure
        {
            get
            {
                bool result;
                if (!TryGetScreenSaveSecure(out result))
                {
                    throw new InvalidOperationException("Unable to get ScreenSaveSecure");
                }
                return result;
            }
            set
            {
                if (!TrySetScreenSaveSecure(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set ScreenSaveSecure");
                }
            }
        }

        /// <summary>
        /// Flag written through the pvParam form.
        /// </summary>
        public static bool SelectionFade
        {
            get
            {
                bool result;
                if (!TryGetSelectionFade(out result))
                {
                    throw new InvalidOperationException("Unable to get SelectionFade");
                }
                return result;
            }
            set
            {
                if (!TrySetSelectionFade(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set SelectionFade");
                }
            }
        }

        /// <summary>
        /// Flag written in uiParam through TrySetBoolean.
        /// </summary>
        public static bool ShowImeUi
        {
            get
            {
                bool result;
                if (!TryGetShowImeUi(out result))
                {
                    throw new InvalidOperationException("Unable to get ShowImeUi");
                }
                return result;
            }
            set
            {
                if (!TrySetShowImeUi(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set ShowImeUi");
                }
            }
        }

        /// <summary>
        /// Flag written in uiParam and read through the nonzero test.
        /// </summary>
        public static bool ShowSounds
        {
            get
            {
                bool result;
                if (!TryGetShowSounds(out result))
                {
                    throw new InvalidOperationException("Unable to get ShowSounds");
                }
                return result;
            }
            set
            {
                if (!TrySetShowSounds(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set ShowSounds");
                }
            }
        }

        /// <summary>
        /// Flag written in uiParam through TrySetBoolean.
        /// </summary>
        public static bool SnapSizing
        {
            get
            {
                bool result;
                if (!TryGetSnapSizing(out result))
                {
                    throw new InvalidOperationException("Unable to get SnapSizing");
                }
                return result;
            }
            set
            {
                if (!TrySetSnapSizing(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set SnapSizing");
                }
            }
        }

        /// <summary>
        /// Backed by the GETSNAPTODEFBUTTON and SETSNAPTODEFBUTTON actions, with the flag written
        /// in uiParam.
        /// </summary>
        public static bool SnapToDefaultButton
        {
            get
            {
                bool result;
                if (!TryGetSnapToDefaultButton(out result))
                {
                    throw new InvalidOperationException("Unable to get SnapToDefaultButton");
                }
                return result;
            }
            set
            {
                if (!TrySetSnapToDefaultButton(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set SnapToDefaultButton");
                }
            }
        }

        /// <summary>
        /// Flag written in uiParam through TrySetBoolean.
        /// </summary>
        public static bool SpeechRecognition
        {
            get
            {
                bool result;
                if (!TryGetSpeechRecognition(out result))
                {
                    throw new InvalidOperationException("Unable to get SpeechRecognition");
                }
                return result;
            }
            set
            {
                if (!TrySetSpeechRecognition(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set SpeechRecognition");
                }
            }
        }

        /// <summary>
        /// Internal structure property. The getter seeds the Size field with
        /// Marshal.SizeOf(STICKYKEYS), and the setter marshals the caller's structure unchanged.
        /// </summary>
        internal static STICKYKEYS StickyKeys
        {
            get
            {
                STICKYKEYS result;
                if (!TryGetStickyKeys(out result))
                {
                    throw new InvalidOperationException("Unable to get StickyKeys");
                }
                return result;
            }
            set
            {
                if (!TrySetStickyKeys(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set StickyKeys");
                }
            }
        }

        /// <summary>
        /// Internal structure property. The getter seeds cbSize with Marshal.SizeOf(TOGGLEKEYS),
        /// and the setter sends the structure as given.
        /// </summary>
        internal static TOGGLEKEYS ToggleKeys
        {
            get
            {
                TOGGLEKEYS result;
                if (!TryGetToggleKeys(out result))
                {
                    throw new InvalidOperationException("Unable to get ToggleKeys");
                }
                return result;
            }
            set
            {
                if (!TrySetToggleKeys(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set ToggleKeys");
                }
            }
        }

        /// <summary>
        /// Flag written as the pointer argument through TrySetPvParam.
        /// </summary>
        public static bool ToolTipAnimation
        {
            get
            {
                bool result;
                if (!TryGetToolTipAnimation(out result))
                {
                    throw new InvalidOperationException("Unable to get ToolTipAnimation");
                }
                return result;
            }
            set
            {
                if (!TrySetToolTipAnimation(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set ToolTipAnimation");
                }
            }
        }

        /// <summary>
        /// Typed as int, not bool, so it uses the Int32 helpers: a 4-byte buffer on read and
        /// uiParam on write.
        /// </summary>
        public static int ToolTipFade
        {
            get
            {
                int result;
                if (!TryGetToolTipFade(out result))
                {
                    throw new InvalidOperationException("Unable to get ToolTipFade");
                }
                return result;
            }
            set
            {
                if (!TrySetToolTipFade(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set ToolTipFade");
                }
            }
        }

        /// <summary>
        /// Flag written through the pvParam form and read through the nonzero test.
        /// </summary>
        public static bool UiEffects
        {
            get
            {
                bool result;
                if (!TryGetUiEffects(out result))
                {
                    throw new InvalidOperationException("Unable to get UiEffects");
                }
                return result;
            }
            set
            {
                if (!TrySetUiEffects(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set UiEffects");
                }
            }
        }

        /// <summary>
        /// Integer in both directions through the Int32 helpers.
        /// </summary>
        public static int WaitToKillServiceTimeout
        {
            get
            {
                int result;
                if (!TryGetWaitToKillServiceTimeout(out result))
                {
                    throw new InvalidOperationException("Unable to get WaitToKillServiceTimeout");
                }
                return result;
            }
            set
            {
                if (!TrySetWaitToKillServiceTimeout(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set WaitToKillServiceTimeout");
                }
            }
        }

        /// <summary>
        /// Integer in both directions. The service and non-service timeouts use different SPI
        /// actions.
        /// </summary>
        public static int WaitToKillTimeout
        {
            get
            {
                int result;
                if (!TryGetWaitToKillTimeout(out result))
                {
                    throw new InvalidOperationException("Unable to get WaitToKillTimeout");
                }
                return result;
            }
            set
            {
                if (!TrySetWaitToKillTimeout(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set WaitToKillTimeout");
                }
            }
        }

        /// <summary>
        /// Integer read from a 4-byte buffer and written in uiParam.
        /// </summary>
        public static int WheelScrollChars
        {
            get
            {
                int result;
                if (!TryGetWheelScrollChars(out result))
                {
                    throw new InvalidOperationException("Unable to get WheelScrollLines");
                }
                return result;
            }
            set
            {
                if (!TrySetWheelScrollChars(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set WheelScrollLines");
                }
            }
        }

        /// <summary>
        /// Integer read from a 4-byte buffer and written in uiParam.
        /// </summary>
        public static int WheelScrollLines
        {
            get
            {
                int result;
                if (!TryGetWheelScrollLines(out result))
                {
                    throw new InvalidOperationException("Unable to get WheelScrollLines");
                }
                return result;
            }
            set
            {
                if (!TrySetWheelScrollLines(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set WheelScrollLines");
                }
            }
        }

        /// <summary>
        /// Flag written in uiParam through TrySetBoolean.
        /// </summary>
        public static bool WinArranging
        {
            get
            {
                bool result;
                if (!TryGetWinArranging(out result))
                {
                    throw new InvalidOperationException("Unable to get WinArranging");
                }
                return result;
            }
            set
            {
                if (!TrySetWinArranging(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set WinArranging");
                }
            }
        }

        /// <summary>
        /// RECT has no size field, so the getter starts from default(RECT). Marshal.SizeOf(RECT) is
        /// sent as uiParam in both directions.
        /// </summary>
        public static RECT WorkArea
        {
            get
            {
                RECT result;
                if (!TryGetWorkArea(out result))
                {
                    throw new InvalidOperationException("Unable to get WorkArea");
                }
                return result;
            }
            set
            {
                if (!TrySetWorkArea(SPIF.NONE, value))
                {
                    throw new InvalidOperationException("Unable to set WorkArea");
                }
            }
        }

        /// <summary>
        /// Turns a fixed-length byte buffer filled by the system into a managed string that ends at
        /// the first NUL character. Null arguments are rejected before any decoding.
        /// </summary>
        private static string DecodeString(System.Text.Encoding encoding, byte[] value)
        {
            if (encoding == null)
            {
                throw new ArgumentNullException("encoding");
            }
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            // The whole buffer is decoded, including any bytes after the terminator. The trimming
            // below is what drops them.
            string result = encoding.GetString(value, 0, value.Length);
            // Convert.ToChar(0) is the NUL character. Its first position marks the end of the real
            // text.
            int terminatorIndex = result.IndexOf(Convert.ToChar(0));
            // For example, with a decoded text of "ab", a NUL, then leftover characters,
            // terminatorIndex is 2 and Remove(2) returns "ab". With no NUL at all, the full
            // decoded length is returned.
            return terminatorIndex > -1 ? result.Remove(terminatorIndex) : result;
        }

        /// <summary>
        /// Runs one SystemParametersInfo read into a freshly allocated buffer of size bytes,
        /// passing param as uiParam. If the call succeeds, the delegate converts the buffer into T;
        /// otherwise default(T) is returned. Every scalar, array and string getter funnels through
        /// here.
        /// </summary>
        private static bool TryGet<T>(SPI action, int param, int size, Func<IntPtr, T> getValueDelegate, out T result)
        {
            bool value;
            // AllocHGlobal memory is not zeroed. Whatever the system leaves unwritten is
            // undefined, which is why the delegate runs only after a successful call.
            IntPtr lpvParam = Marshal.AllocHGlobal(size);
            try
            {
                // Reads always pass SPIF.NONE. The winIni flags matter only to the TrySet methods.
                value = System.Native.Win32.SystemParametersInfo(action, param, lpvParam, SPIF.NONE);
                // The delegate must finish reading before the finally block frees lpvParam. A
                // delegate that kept the pointer would be left holding freed memory.
                result = value ? getValueDelegate(lpvParam) : default(T);
            }
            finally
            {
                // Runs even if the delegate throws, so each allocation is released exactly once.
                Marshal.FreeHGlobal(lpvParam);
            }
            return value;
        }

        internal static bool TryGetAccessTimeout(out ACCESSTIMEOUT result)
        {
            // The Size field is filled before the query because TryGetStruct marshals this initial
            // value into the buffer, so the system sees the structure's own byte length.
            var initialValue = new ACCESSTIMEOUT
            {
                Size = Marshal.SizeOf(typeof(ACCESSTIMEOUT))
            };
            return TryGetStruct(SPI.GETACCESSTIMEOUT, ref initialValue, out result);
        }

        public static bool TryGetActiveWindowTracking(out bool result)
        {
            return TryGetBoolean(SPI.GETACTIVEWINDOWTRACKING, out result);
        }

        public static bool TryGetActiveWindowTrackingTimeout(out int result)
        {
            return TryGetInt32(SPI.GETACTIVEWNDTRKTIMEOUT, out result);
        }

        public static bool TryGetActiveWindowTrackingZOrder(out bool result)
        {
            return TryGetBoolean(SPI.GETACTIVEWNDTRKZORDER, out result);
        }

        internal static bool TryGetAnimation(out ANIMATIONINFO result)
        {
            var initialValue = new ANIMATIONINFO
            {
                cbSize = Marshal.SizeOf(typeof(ANIMATIONINFO))
            };
            return TryGetStruct(SPI.GETANIMATION, ref initialValue, out result);
        }

        public static bool TryGetAudioDescription(out bool result)
        {
            return TryGetBoolean(SPI.GETAUDIODESCRIPTION, out result);
        }

        public static bool TryGetBeep(out bool result)
        {
            return TryGetBoolean(SPI.GETBEEP, out result);
        }

        public static bool TryGetBlockSendInputResets(out bool result)
        {
            return TryGetBoolean(SPI.GETBLOCKSENDINPUTRESETS, out result);
        }

        /// <summary>
        /// Shared by every Boolean getter. It reads a 4-byte integer with uiParam 0 and treats any
        /// nonzero value as true.
        /// </summary>
        private static bool TryGetBoolean(SPI action, out bool result)
        {
            // For example, a buffer holding 1 gives true, 0 gives false, and all bits set (read as
            // -1) also gives true.
            return TryGet(action, 0, 4, x => MarshalIntPtr.ReadInt32(x) != 0, out result);
        }

        public static bool TryGetBorder(out int result)
        {
            return TryGetInt32(SPI.GETBORDER, out result);
        }

        /// <summary>
        /// A handle-sized buffer is allocated, as the system writes a handle-sized value, and only
        /// its first byte is read. The value is limited to 0–255.
        /// </summary>
        private static bool TryGetByte(SPI action, out byte result)
        {
            return TryGet(action, 0, IntPtr.Size, x => MarshalIntPtr.ReadByte(x), out result);
        }

        public static bool TryGetCaretWidth(out int result)
        {
            return TryGetInt32(SPI.GETCARETWIDTH, out result);
        }

        public static bool TryGetClearType(out bool result)
        {
            return TryGetBoolean(SPI.GETCLEARTYPE, out result);
        }

        public static bool TryGetClientAreaAnimation(out bool result)
        {
            return TryGetBoolean(SPI.GETCLIENTAREAANIMATION, out result);
        }

        public static bool TryGetComboBoxAnimation(out bool result)
        {
            return TryGetBoolean(SPI.GETCOMBOBOXANIMATION, out result);
        }

        public static bool TryGetContactVisualization(out CONTACTVISUALIZATION result)
        {
            return TryGetEnum(SPI.GETCONTACTVISUALIZATION, out result);
        }

        public static bool TryGetCursorShadow(out bool result)
        {
            return TryGetBoolean(SPI.GETCURSORSHADOW, out result);
        }

        public static bool TryGetDefaultInputLanguage(out byte result)
        {
            return TryGetByte(SPI.GETDEFAULTINPUTLANG, out result);
        }

        public static bool TryGetDesktopWallpaper(out string result)
        {
            return TryGetString(SPI.GETDESKWALLPAPER, System.Text.Encoding.Unicode, out result);
        }

        public static bool TryGetDisableOverlappedContent(out bool result)
        {
            return TryGetBoolean(SPI.GETDISABLEOVERLAPPEDCONTENT, out result);
        }

        public static bool TryGetDockMoving(out bool result)
        {
            return TryGetBoolean(SPI.GETDOCKMOVING, out result);
        }

        public static bool TryGetDragFromMaximize(out bool result)
        {
            return TryGetBoolean(SPI.GETDRAGFROMMAXIMIZE, out result);
        }

        public static bool TryGetDragFullWindows(out bool result)
        {
            return TryGetBoolean(SPI.GETDRAGFULLWINDOWS, out result);
        }

        public static bool TryGetDropShadow(out bool result)
        {
            return TryGetBoolean(SPI.GETDROPSHADOW, out result);
        }

        /// <summary>
        /// Reads a 32-bit integer and reinterprets it as the enum T. Values are not checked against
        /// the enum's defined members.
        /// </summary>
        public static bool TryGetEnum<T>(SPI action, out T result)
            where T : struct, IConvertible
        {
            int tmpVal;
            bool value = TryGetInt32(action, out tmpVal);
            // Unboxing a boxed int succeeds only when T is int or an enum whose underlying type is
            // int. Any other T throws InvalidCastException here at run time, even though the
            // constraint lets it compile.
            result = value ? (T)(object)tmpVal : default(T);
            return value;
        }

        public static bool TryGetFilterKeys(out FILTERKEYS result)
        {
            var initialValue = new FILTERKEYS
            {
                cbSize = Marshal.SizeOf(typeof(FILTERKEYS))
            };
            return TryGetStruct(SPI.GETFILTERKEYS, ref initialValue, out result);
        }

        public static bool TryGetFlatMenu(out bool result)
        {
            return TryGetBoolean(SPI.GETFLATMENU, out result);
        }

        public static bool TryGetFocusBorderHeight(out int result)
        {
            return TryGetInt32(SPI.GETFOCUSBORDERHEIGHT, out result);
        }

        public static bool TryGetFocusBorderWidth(out int result)
        {
            return TryGetInt32(SPI.GETFOCUSBORDERWIDTH, out result);
        }

        public static bool TryGetFontSmoothing(out bool result)
        {
            return TryGetBoolean(SPI.GETFONTSMOOTHING, out result);
        }

        public static bool TryGetFontSmoothingContrast(out int result)
        {
            return TryGetInt32(SPI.GETFONTSMOOTHINGCONTRAST, out result);
        }

        public static bool TryGetFontSmoothingType(out uint result)
        {
            return TryGetUInt32(SPI.GETFONTSMOOTHINGTYPE, out result);
        }

        public static bool TryGetForegroundFlashCount(out int result)
        {
            return TryGetInt32(SPI.GETFOREGROUNDFLASHCOUNT, out result);
        }

        public static bool TryGetForegroundLockTimeout(out int result)
        {
            return TryGetInt32(SPI.GETFOREGROUNDLOCKTIMEOUT, out result);
        }

        public static bool TryGetGestureVisualization(out GESTUREVISUALIZATION result)
        {
            return TryGetEnum(SPI.GETGESTUREVISUALIZATION, out result);
        }

        public static bool TryGetGradientCaptions(out bool result)
        {
            return TryGetBoolean(SPI.GETGRADIENTCAPTIONS, out result);
        }

        public static bool TryGetGridGranularity(out int result)
        {
            return TryGetInt32(SPI.GETGRIDGRANULARITY, out result);
        }

        public static bool TryGetHighContrast(out HIGHCONTRAST result)
        {
            // WIN32 API CALL NOT SUPPORT ON 64bit
            if (IntPtr.Size == 8)
            {
                throw new NotSupportedException();
            }
            // cbSize is seeded with the marshaled HIGHCONTRAST size so that the value TryGetStruct
            // marshals into the buffer already carries it.
            var initialValue = new HIGHCONTRAST
            {
                cbSize = Marshal.SizeOf(typeof(HIGHCONTRAST))
            };
            return TryGetStruct(SPI.GETHIGHCONTRAST, ref initialValue, out result);
        }

        public static bool TryGetHotTracking(out bool result)
        {
            return TryGetBoolean(SPI.GETHOTTRACKING, out result);
        }

        public static bool TryGetHungAppTimeout(out int result)
        {
            return TryGetInt32(SPI.GETHUNGAPPTIMEOUT, out result);
        }

        /// <summary>
        /// Uses the same ICONHORIZONTALSPACING action as the setter. Passing a 4-byte buffer with
        /// uiParam 0 is what makes this call a read.
        /// </summary>
        public static bool TryGetIconHorizontalSpacing(out int result)
        {
            return TryGetInt32(SPI.ICONHORIZONTALSPACING, out result);
        }

        public static bool TryGetIconMetrics(out ICONMETRICS result)
        {
            var initialValue = new ICONMETRICS
            {
                cbSize = Marshal.SizeOf(typeof(ICONMETRICS))
            };
            return TryGetStruct(SPI.GETICONMETRICS, ref initialValue, out result);
        }

        public static bool TryGetIconTitleLogFont(out LOGFONT result)
        {
            // Starts from a default LOGFONT because this structure has no size field to fill. The
            // marshaled size still goes to the system as uiParam.
            var initialValue = new LOGFONT();
            return TryGetStruct(SPI.GETICONTITLELOGFONT, ref initialValue, out result);
        }

        public static bool TryGetIconTitleWrap(out bool result)
        {
            return TryGetBoolean(SPI.GETICONTITLEWRAP, out result);
        }

        public static bool TryGetIconVerticalSpacing(out int result)
        {
            return TryGetInt32(SPI.ICONVERTICALSPACING, out result);
        }

        /// <summary>
        /// Shared by every signed integer getter. It allocates 4 bytes, passes uiParam 0, and reads
        /// the result as a signed value, so 4294967295 written by the system comes back as -1.
        /// </summary>
        private static bool TryGetInt32(SPI action, out int result)
        {
            return TryGet(action, 0, 4, x => MarshalIntPtr.ReadInt32(x), out result);
        }

        /// <summary>
        /// Allocates 4 bytes per requested element and passes the buffer and element count to
        /// MarshalIntPtr.ToArray. uiParam stays 0. For size 3, as used by TryGetMouse, the buffer
        /// is 12 bytes.
        /// </summary>
        private static bool TryGetInt32Array(SPI action, int size, out int[] result)
        {
            int tmpSize = size;
            return TryGet(action, 0, 4 * tmpSize, x => MarshalIntPtr.ToArray<int>(x, tmpSize), out result);
        }

        public static bool TryGetKeyboardDelay(out int result)
        {
            return TryGetInt32(SPI.GETKEYBOARDDELAY, out result);
        }

        public static bool TryGetKeyboardPreference(out bool result)
        {
            return TryGetBoolean(SPI.GETKEYBOARDPREF, out result);
        }

        public static bool TryGetKeyboardSpeed(out uint result)
        {
            return TryGetUInt32(SPI.GETKEYBOARDSPEED, out result);
        }

        public static bool TryGetListBoxSmoothScrolling(out bool result)
        {
            return TryGetBoolean(SPI.GETLISTBOXSMOOTHSCROLLING, out result);
        }

        public static bool TryGetLowPowerActive(out bool result)
        {
            return TryGetBoolean(SPI.GETLOWPOWERACTIVE, out result);
        }

        public static bool TryGetLowPowerTimeout(out int result)
        {
            return TryGetInt32(SPI.GETLOWPOWERTIMEOUT, out result);
        }

        public static bool TryGetMenuAnimation(out bool result)
        {
            return TryGetBoolean(SPI.GETMENUANIMATION, out result);
        }

        public static bool TryGetMenuDropAlignment(out bool result)
        {
            return TryGetBoolean(SPI.GETMENUDROPALIGNMENT, out result);
        }

        public static bool TryGetMenuFade(out bool result)
        {
            return TryGetBoolean(SPI.GETMENUFADE, out result);
        }

        public static bool TryGetMenuShowDelay(out int result)
        {
            return TryGetInt32(SPI.GETMENUSHOWDELAY, out result);
        }

        public static bool TryGetMenuUnderlines(out bool result)
        {
            // Reads the GETKEYBOARDCUES action even though the method is named after menu
            // underlines.
            return TryGetBoolean(SPI.GETKEYBOARDCUES, out result);
        }

        public static bool TryGetMessageDuration(out int result)
        {
            return TryGetInt32(SPI.GETMESSAGEDURATION, out result);
        }

        public static bool TryGetMinimizedMetrics(out MINIMIZEDMETRICS result)
        {
            var initialValue = new MINIMIZEDMETRICS
            {
                cbSize = Marshal.SizeOf(typeof(MINIMIZEDMETRICS))
            };
            return TryGetStruct(SPI.GETMINIMIZEDMETRICS, ref initialValue, out result);
        }

        public static bool TryGetMinimumHitRadius(out int result)
        {
            return TryGetInt32(SPI.GETMINIMUMHITRADIUS, out result);
        }

        /// <summary>
        /// Reads three integers in one call and splits them into named outputs, in the order the
        /// array holds them.
        /// </summary>
        public static bool TryGetMouse(out int button1Threshold, out int button2Threshold, out int mouseSpeed)
        {
            int[] settings;
            // Requests exactly three elements, so the indices 0 to 2 below are always within the
            // returned array when the call succeeds.
            var value = TryGetInt32Array(SPI.GETMOUSE, 3, out settings);
            if (value)
            {
                // Index 0 is the first threshold, index 1 the second threshold, and index 2 the
                // speed. TrySetMouse builds its array in the same order.
                button1Threshold = settings[0];
                button2Threshold = settings[1];
                mouseSpeed = settings[2];
            }
            else
            {
                // On failure, all three outputs are zero, so a caller that ignores the return
                // value cannot tell a failure from real zeros.
                button1Threshold = default(Int32);
                button2Threshold = default(Int32);
                mouseSpeed = default(Int32);
            }
            return value;
        }

        public static bool TryGetMouseClickLock(out bool result)
        {
            return TryGetBoolean(SPI.GETMOUSECLICKLOCK, out result);
        }

        public static bool TryGetMouseClickLockTimeout(out int result)
        {
            return TryGetInt32(SPI.GETMOUSECLICKLOCKTIME, out result);
        }

        public static bool TryGetMouseDockThreshold(out int result)
        {
            return TryGetInt32(SPI.GETMOUSEDOCKTHRESHOLD, out result);
        }

        public static bool TryGetMouseDragOutThreshold(out int result)
        {
            return TryGetInt32(SPI.GETMOUSEDRAGOUTTHRESHOLD, out result);
        }

        public static bool TryGetMouseHoverHeight(out int result)
        {
            return TryGetInt32(SPI.GETMOUSEHOVERHEIGHT, out result);
        }

        public static bool TryGetMouseHoverTime(out uint result)
        {
            return TryGetUInt32(SPI.GETMOUSEHOVERTIME, out result);
        }

        public static bool TryGetMouseHoverWidth(out int result)
        {
            return TryGetInt32(SPI.GETMOUSEHOVERWIDTH, out result);
        }

        public static bool TryGetMouseKeys(out MOUSEKEYS result)
        {
            var initialValue = new MOUSEKEYS
            {
                Size = Marshal.SizeOf(typeof(MOUSEKEYS))
            };
            return TryGetStruct(SPI.GETMOUSEKEYS, ref initialValue, out result);
        }

        public static bool TryGetMouseSideMoveThreshold(out int result)
        {
            return TryGetInt32(SPI.GETMOUSESIDEMOVETHRESHOLD, out result);
        }

        public static bool TryGetMouseSonar(out bool result)
        {
            return TryGetBoolean(SPI.GETMOUSESONAR, out result);
        }

        public static bool TryGetMouseSpeed(out int result)
        {
            return TryGetInt32(SPI.GETMOUSESPEED, out result);
        }

        public static bool TryGetMouseTrails(out int result)
        {
            return TryGetInt32(SPI.GETMOUSETRAILS, out result);
        }

        public static bool TryGetMouseVanish(out bool result)
        {
            return TryGetBoolean(SPI.GETMOUSEVANISH, out result);
        }

        public static bool TryGetNonClientMetrics(out NONCLIENTMETRICS result)
        {
            var initialValue = new NONCLIENTMETRICS
            {
                cbSize = Marshal.SizeOf(typeof(NONCLIENTMETRICS))
            };
            return TryGetStruct(SPI.GETNONCLIENTMETRICS, ref initialValue, out result);
        }

        public static bool TryGetPenDockThreshold(out int result)
        {
            return TryGetInt32(SPI.GETPENDOCKTHRESHOLD, out result);
        }

        public static bool TryGetPenDragOutThreshold(out int result)
        {
            return TryGetInt32(SPI.GETPENDRAGOUTTHRESHOLD, out result);
        }

        public static bool TryGetPenSideMoveThreshold(out int result)
        {
            return TryGetInt32(SPI.GETPENSIDEMOVETHRESHOLD, out result);
        }

        public static bool TryGetPenVisualization(out PENVISUALIZATION result)
        {
            return TryGetEnum(SPI.GETPENVISUALIZATION, out result);
        }

        public static bool TryGetPowerOffActive(out bool result)
        {
            return TryGetBoolean(SPI.GETPOWEROFFACTIVE, out result);
        }

        public static bool TryGetPowerOffTimeout(out int result)
        {
            return TryGetInt32(SPI.GETPOWEROFFTIMEOUT, out result);
        }

        public static bool TryGetScreenReader(out bool result)
        {
            return TryGetBoolean(SPI.GETSCREENREADER, out result);
        }

        public static bool TryGetScreenSaverEnabled(out bool result)
        {
            return TryGetBoolean(SPI.GETSCREENSAVEACTIVE, out result);
        }

        public static bool TryGetScreenSaverRunning(out bool result)
        {
            return TryGetBoolean(SPI.GETSCREENSAVERRUNNING, out result);
        }

        public static bool TryGetScreenSaverTimeout(out int result)
        {
            return TryGetInt32(SPI.GETSCREENSAVETIMEOUT, out result);
        }

        public static bool TryGetScreenSaveSecure(out bool result)
        {
            return TryGetBoolean(SPI.GETSCREENSAVESECURE, out result);
        }

        public static bool TryGetSelectionFade(out bool result)
        {
            return TryGetBoolean(SPI.GETSELECTIONFADE, out result);
        }

        public static bool TryGetShowImeUi(out bool result)
        {
            return TryGetBoolean(SPI.GETSHOWIMEUI, out result);
        }

        public static bool TryGetShowSounds(out bool result)
        {
            return TryGetBoolean(SPI.GETSHOWSOUNDS, out result);
        }

        public static bool TryGetSnapSizing(out bool result)
        {
            return TryGetBoolean(SPI.GETSNAPSIZING, out result);
        }

        public static bool TryGetSnapToDefaultButton(out bool result)
        {
            return TryGetBoolean(SPI.GETSNAPTODEFBUTTON, out result);
        }

        public static bool TryGetSpeechRecognition(out bool result)
        {
            return TryGetBoolean(SPI.GETSPEECHRECOGNITION, out result);
        }

        internal static bool TryGetStickyKeys(out STICKYKEYS result)
        {
            var initialValue = new STICKYKEYS
            {
                Size = Marshal.SizeOf(typeof(STICKYKEYS))
            };
            return TryGetStruct(SPI.GETSTICKYKEYS, ref initialValue, out result);
        }

        /// <summary>
        /// The buffer holds the byte count needed for 260 characters. With ASCII this is 261 bytes
        /// (260 plus one), and the same value is passed as uiParam as the buffer length. Longer
        /// values come back cut off at that length.
        /// </summary>
        private static bool TryGetString(SPI action, System.Text.Encoding encoding, out string result)
        {
            // The only caller passes Encoding.Unicode, for which GetMaxByteCount(260) is (260 + 1)
            // × 2 = 522, so 522 is both the buffer length and uiParam for the wallpaper read.
            int maxSize = encoding.GetMaxByteCount(260);

            // MarshalIntPtr.ToBinary copies out all maxSize bytes, and DecodeString then cuts the
            // text at the first NUL character. Any bytes the system did not write are dropped,
            // provided a terminator comes before them.
            return TryGet(action, maxSize, maxSize, x => DecodeString(encoding, MarshalIntPtr.ToBinary(x, maxSize)), out result);
        }

        /// <summary>
        /// Reads a structure setting. It marshals initialValue into an unmanaged buffer of
        /// Marshal.SizeOf(T) bytes, passes that byte count as uiParam, and on success converts the
        /// buffer back into T. Callers seed any size field in initialValue first, because that
        /// value is what the system receives.
        /// </summary>
        private static bool TryGetStruct<T>(SPI action, ref T initialValue, out T result)
        {
            // valueType holds Marshal.SizeOf(T). It serves both as the allocation size and as the
            // uiParam passed to the system.
            var valueType = Marshal.SizeOf(typeof(T));
            bool value;

            IntPtr objPtr = Marshal.AllocHGlobal(valueType);
            try
            {
                // Marshaling the initial value before the call is what gets the size field set by
                // callers into the buffer.
                Marshal.StructureToPtr(initialValue, objPtr, true);
                value = System.Native.Win32.SystemParametersInfo(action, valueType, objPtr, SPIF.NONE);
                // On failure, result is default(T) and the buffer contents are not read.
                result = value ? MarshalIntPtr.ToStruct<T>(objPtr) : default(T);
            }
            finally
            {
                // Freed in finally, so a marshaling exception still releases the buffer.
                Marshal.FreeHGlobal(objPtr);
            }

            return value;
        }

        internal static bool TryGetToggleKeys(out TOGGLEKEYS result)
        {
            var initialValue = new TOGGLEKEYS
            {
                cbSize = Marshal.SizeOf(typeof(TOGGLEKEYS))
            };
            return TryGetStruct(SPI.GETTOGGLEKEYS, ref initialValue, out result);
        }

        public static bool TryGetToolTipAnimation(out bool result)
        {
            return TryGetBoolean(SPI.GETTOOLTIPANIMATION, out result);
        }

        public static bool TryGetToolTipFade(out int result)
        {
            return TryGetInt32(SPI.GETTOOLTIPFADE, out result);
        }

        public static bool TryGetUiEffects(out bool result)
        {
            return TryGetBoolean(SPI.GETUIEFFECTS, out result);
        }

        private static bool TryGetUInt32(SPI action, out uint result)
        {
            // Reads 4 bytes as an unsigned value. A buffer with all bits set reads as 4294967295
            // here, where TryGetInt32 would give -1.
            return TryGet(action, 0, 4, x => MarshalIntPtr.ReadUInt32(x), out result);
        }

        public static bool TryGetWaitToKillServiceTimeout(out int result)
        {
            return TryGetInt32(SPI.GETWAITTOKILLSERVICETIMEOUT, out result);
        }

        public static bool TryGetWaitToKillTimeout(out int result)
        {
            return TryGetInt32(SPI.GETWAITTOKILLTIMEOUT, out result);
        }

        public static bool TryGetWheelScrollChars(out int result)
        {
            return TryGetInt32(SPI.GETWHEELSCROLLCHARS, out result);
        }

        public static bool TryGetWheelScrollLines(out int result)
        {
            return TryGetInt32(SPI.GETWHEELSCROLLLINES, out result);
        }

        public static bool TryGetWinArranging(out bool result)
        {
            return TryGetBoolean(SPI.GETWINARRANGING, out result);
        }

        public static bool TryGetWorkArea(out RECT result)
        {
            // RECT has no size field, so the default rectangle is marshaled in and only its size,
            // in uiParam, carries information.
            RECT initialValue = default(RECT);

            return TryGetStruct(SPI.GETWORKAREA, ref initialValue, out result);
        }

        /// <summary>
        /// The common write path. With a null value, the system call gets param in uiParam and
        /// IntPtr.Zero as pvParam. With a non-null value, the value is marshaled into a temporary
        /// buffer and passed by pointer. Boolean, integer and unsigned setters use the null branch;
        /// structure and byte setters use the buffer branch.
        /// </summary>
        private static bool TrySet(SPI action, SPIF winIni, int param, object result)
        {
            bool value;
            if (result != null)
            {
                // Marshal.SizeOf of the boxed value sets the buffer size, so a structure's
                // marshaled layout decides how many bytes are allocated.
                IntPtr pvParam = Marshal.AllocHGlobal(Marshal.SizeOf(result));
                try
                {
                    // fDeleteOld is false because the memory was just allocated and holds no
                    // earlier structure whose contents would need releasing.
                    Marshal.StructureToPtr(result, pvParam, false);
                    value = System.Native.Win32.SystemParametersInfo(action, param, pvParam, winIni);
                }
                finally
                {
                    // The buffer is released even if marshaling or the system call throws.
                    Marshal.FreeHGlobal(pvParam);
                }
            }
            else
            {
                // No buffer is allocated in this branch. The whole value must fit in the int
                // uiParam.
                value = System.Native.Win32.SystemParametersInfo(action, param, IntPtr.Zero, winIni);
            }
            return value;
        }

        /// <summary>
        /// Array write path. uiParam is fixed at 0, so the system must learn the length from the
        /// action or from the data itself, as with the terminating zero that TrySetString appends.
        /// </summary>
        private static bool TrySet<T>(SPI action, SPIF winIni, T[] result)
            where T : struct
        {
            bool value;
            // The SafeHandle is disposed when the using block ends, after the system call returns.
            // The raw pointer from DangerousGetHandle is used only inside the block.
            using (SafeHandle pvParam = MarshalSafe.ArrayToPtr((Array)result))
            {
                value = System.Native.Win32.SystemParametersInfo(action, 0, pvParam.DangerousGetHandle(), winIni);
            }
            return value;
        }

        internal static bool TrySetAccessTimeout(SPIF winIni, ACCESSTIMEOUT value)
        {
            return TrySetStruct(SPI.SETACCESSTIMEOUT, winIni, value);
        }

        public static bool TrySetActiveWindowTracking(SPIF winIni, bool value)
        {
            return TrySetPvParam(SPI.SETACTIVEWINDOWTRACKING, winIni, value);
        }

        public static bool TrySetActiveWindowTrackingTimeout(SPIF winIni, int value)
        {
            return TrySetInt32(SPI.SETACTIVEWNDTRKTIMEOUT, winIni, value);
        }

        public static bool TrySetActiveWindowTrackingZOrder(SPIF winIni, bool value)
        {
            return TrySetPvParam(SPI.SETACTIVEWNDTRKZORDER, winIni, value);
        }

        internal static bool TrySetAnimation(SPIF winIni, ANIMATIONINFO value)
        {
            return TrySetStruct(SPI.SETANIMATION, winIni, value);
        }

        public static bool TrySetAudioDescription(SPIF winIni, bool value)
        {
            return TrySetBoolean(SPI.SETAUDIODESCRIPTION, winIni, value);
        }

        public static bool TrySetBeep(SPIF winIni, bool value)
        {
            return TrySetBoolean(SPI.SETBEEP, winIni, value);
        }

        public static bool TrySetBlockSendInputResets(SPIF winIni, bool value)
        {
            return TrySetBoolean(SPI.SETBLOCKSENDINPUTRESETS, winIni, value);
        }

        /// <summary>
        /// Shared by the uiParam-style Boolean setters. true becomes uiParam 1, false becomes 0,
        /// and no buffer is allocated because the object argument is null.
        /// </summary>
        private static bool TrySetBoolean(SPI action, SPIF winIni, bool value)
        {
            return TrySet(action, winIni, value ? 1 : 0, null);
        }

        public static bool TrySetBorder(SPIF winIni, int value)
        {
            return TrySetInt32(SPI.SETBORDER, winIni, value);
        }

        /// <summary>
        /// The byte is boxed into TrySet's object parameter, so it is never null and the buffer
        /// branch runs. The system receives a pointer to the marshaled byte, with uiParam 0.
        /// </summary>
        private static bool TrySetByte(SPI action, SPIF winIni, byte value)
        {
            return TrySet(action, winIni, 0, value);
        }

        public static bool TrySetCaretWidth(SPIF winIni, int value)
        {
            return TrySetInt32(SPI.SETCARETWIDTH, winIni, value);
        }

        public static bool TrySetClearType(SPIF winIni, bool value)
        {
            return TrySetBoolean(SPI.SETCLEARTYPE, winIni, value);
        }

        public static bool TrySetClientAreaAnimation(SPIF winIni, bool value)
        {
            return TrySetBoolean(SPI.SETCLIENTAREAANIMATION, winIni, value);
        }

        public static bool TrySetComboBoxAnimation(SPIF winIni, bool value)
        {
            return TrySetPvParam(SPI.SETCOMBOBOXANIMATION, winIni, value);
        }

        public static bool TrySetContactVisualization(SPIF winIni, CONTACTVISUALIZATION value)
        {
            return TrySetEnum(SPI.SETCONTACTVISUALIZATION, winIni, value);
        }

        /// <summary>
        /// Sends no value: uiParam 0 and a null pointer. Only the action and the winIni flags carry
        /// meaning.
        /// </summary>
        public static bool TrySetCursors(SPIF winIni)
        {
            return TrySetNull(SPI.SETCURSORS, winIni);
        }

        public static bool TrySetCursorShadow(SPIF winIni, bool value)
        {
            return TrySetPvParam(SPI.SETCURSORSHADOW, winIni, value);
        }

        public static bool TrySetDefaultInputLanguage(SPIF winIni, byte value)
        {
            return TrySetByte(SPI.SETDEFAULTINPUTLANG, winIni, value);
        }

        /// <summary>
        /// Write-only here: there is no matching getter or property. The number goes in uiParam
        /// with no buffer.
        /// </summary>
        public static bool TrySetDesktopPattern(SPIF winIni, int value)
        {
            return TrySetInt32(SPI.SETDESKPATTERN, winIni, value);
        }

        public static bool TrySetDesktopWallpaper(SPIF winIni, string value)
        {
            return TrySetString(SPI.SETDESKWALLPAPER, winIni, System.Text.Encoding.Unicode, value);
        }

        public static bool TrySetDisableOverlappedContent(SPIF winIni, bool value)
        {
            return TrySetBoolean(SPI.SETDISABLEOVERLAPPEDCONTENT, winIni, value);
        }

        public static bool TrySetDockMoving(SPIF winIni, bool value)
        {
            return TrySetBoolean(SPI.SETDOCKMOVING, winIni, value);
        }

        /// <summary>
        /// Write-only integer setting, with the value in uiParam.
        /// </summary>
        public static bool TrySetDoubleClickHeight(SPIF winIni, int value)
        {
            return TrySetInt32(SPI.SETDOUBLECLKHEIGHT, winIni, value);
        }

        /// <summary>
        /// Write-only integer setting, with the value in uiParam and no buffer.
        /// </summary>
        public static bool TrySetDoubleClickTime(SPIF winIni, int value)
        {
            return TrySetInt32(SPI.SETDOUBLECLICKTIME, winIni, value);
        }

        /// <summary>
        /// Write-only integer setting, with the value in uiParam. It pairs with
        /// TrySetDoubleClickHeight but is a separate call.
        /// </summary>
        public static bool TrySetDoubleClickWidth(SPIF winIni, int value)
        {
            return TrySetInt32(SPI.SETDOUBLECLKWIDTH, winIni, value);
        }

        public static bool TrySetDragFromMaximize(SPIF winIni, bool value)
        {
            return TrySetBoolean(SPI.SETDRAGFROMMAXIMIZE, winIni, value);
        }

        public static bool TrySetDragFullWindows(SPIF winIni, bool value)
        {
            return TrySetBoolean(SPI.SETDRAGFULLWINDOWS, winIni, value);
        }

        /// <summary>
        /// Write-only integer setting, with the value in uiParam.
        /// </summary>
        public static bool TrySetDragHeight(SPIF winIni, int value)
        {
            return TrySetInt32(SPI.SETDRAGHEIGHT, winIni, value);
        }

        /// <summary>
        /// Write-only integer setting, with the value in uiParam. Height and width are set by
        /// separate calls.
        /// </summary>
        public static bool TrySetDragWidth(SPIF winIni, int value)
        {
            return TrySetInt32(SPI.SETDRAGWIDTH, winIni, value);
        }

        public static bool TrySetDropShadow(SPIF winIni, bool value)
        {
            return TrySetPvParam(SPI.SETDROPSHADOW, winIni, value);
        }

        /// <summary>
        /// Converts the enum to its Int32 value through IConvertible, with no format provider, then
        /// uses the uiParam integer path. For example, a member whose value is 2 sends uiParam 2.
        /// </summary>
        private static bool TrySetEnum<T>(SPI action, SPIF winIni, T value)
            where T : struct, IConvertible
        {
            return TrySetInt32(action, winIni, value.ToInt32(null));
        }

        public static bool TrySetFilterKeys(SPIF winIni, FILTERKEYS value)
        {
            return TrySetStruct(SPI.SETFILTERKEYS, winIni, value);
        }

        public static bool TrySetFlatMenu(SPIF winIni, bool value)
        {
            return TrySetPvParam(SPI.SETFLATMENU, winIni, value);
        }

        public static bool TrySetFocusBorderHeight(SPIF winIni, int value)
        {
            return TrySetInt32(SPI.SETFOCUSBORDERHEIGHT, winIni, value);
        }

        public static bool TrySetFocusBorderWidth(SPIF winIni, int value)
        {
            return TrySetInt32(SPI.SETFOCUSBORDERWIDTH, winIni, value);
        }

        public static bool TrySetFontSmoothing(SPIF winIni, bool value)
        {
            return TrySetBoolean(SPI.SETFONTSMOOTHING, winIni, value);
        }

        public static bool TrySetFontSmoothingContrast(SPIF winIni, int value)
        {
            return TrySetInt32(SPI.SETFONTSMOOTHINGCONTRAST, winIni, value);
        }

        public static bool TrySetFontSmoothingType(SPIF winIni, uint value)
        {
            return TrySetUInt32(SPI.SETFONTSMOOTHINGTYPE, winIni, value);
        }

        public static bool TrySetForegroundFlashCount(SPIF winIni, int value)
        {
            return TrySetInt32(SPI.SETFOREGROUNDFLASHCOUNT, winIni, value);
        }

        public static bool TrySetForegroundLockTimeout(SPIF winIni, int value)
        {
            // The timeout number becomes the pointer argument itself, so no memory is allocated.
            // On a 64-bit process new IntPtr(int) sign-extends, so negative numbers keep their
            // value.
            return TrySetPvParam(SPI.SETFOREGROUNDLOCKTIMEOUT, winIni, new IntPtr(value));
        }

        public static bool TrySetGestureVisualization(SPIF winIni, GESTUREVISUALIZATION value)
        {
            return TrySetEnum(SPI.SETGESTUREVISUALIZATION, winIni, value);
        }

        public static bool TrySetGradientCaptions(SPIF winIni, bool value)
        {
            return TrySetPvParam(SPI.SETGRADIENTCAPTIONS, winIni, value);
        }

        public static bool TrySetGridGranularity(SPIF winIni, int value)
        {
            return TrySetInt32(SPI.SETGRIDGRANULARITY, winIni, value);
        }

        public static bool TrySetHighContrast(SPIF winIni, HIGHCONTRAST value)
        {
            // WIN32 API CALL NOT SUPPORT ON 64bit
            if (IntPtr.Size == 8)
            {
                throw new NotSupportedException();
            }
            return TrySetStruct(SPI.SETHIGHCONTRAST, winIni, value);
        }

        public static bool TrySetHotTracking(SPIF winIni, bool value)
        {
            return TrySetPvParam(SPI.SETHOTTRACKING, winIni, value);
        }

        public static bool TrySetHungAppTimeout(SPIF winIni, int value)
        {
            return TrySetInt32(SPI.SETHUNGAPPTIMEOUT, winIni, value);
        }

        public static bool TrySetIconHorizontalSpacing(SPIF winIni, int value)
        {
            // The same action as the getter, but with the spacing in uiParam and no buffer, which
            // is what makes this call a write rather than a read.
            return System.Native.Win32.SystemParametersInfo(SPI.ICONHORIZONTALSPACING, value, IntPtr.Zero, winIni);
        }

        public static bool TrySetIconMetrics(SPIF winIni, ICONMETRICS value)
        {
            throw new NotImplementedException("This has not been fully implemented");
        }

        public static bool TrySetIcons(SPIF winIni)
        {
            // Sends no value: uiParam 0 and a null pointer, like TrySetCursors.
            return TrySetNull(SPI.SETICONS, winIni);
        }

        public static bool TrySetIconTitleLogFont(SPIF winIni, LOGFONT value)
        {
            // LOGFONT is marshaled into a temporary buffer, with Marshal.SizeOf(LOGFONT) as
            // uiParam.
            return TrySetStruct(SPI.SETICONTITLELOGFONT, winIni, value);
        }

        public static bool TrySetIconTitleWrap(SPIF winIni, bool value)
        {
            return TrySetBoolean(SPI.SETICONTITLEWRAP, winIni, value);
        }

        public static bool TrySetIconVerticalSpacing(SPIF winIni, int value)
        {
            // The vertical counterpart of TrySetIconHorizontalSpacing: the value goes in uiParam
            // and pvParam is null.
            return System.Native.Win32.SystemParametersInfo(SPI.ICONVERTICALSPACING, value, IntPtr.Zero, winIni);
        }

        /// <summary>
        /// Shared by the integer setters. The null object argument makes TrySet skip allocation and
        /// send the value in uiParam.
        /// </summary>
        private static bool TrySetInt32(SPI action, SPIF winIni, int value)
        {
            return TrySet(action, winIni, value, null);
        }

        private static bool TrySetInt32Array(SPI action, SPIF winIni, int[] value)
        {
            // Only three arguments are given, so this resolves to the generic array overload
            // TrySet<int> rather than the object overload, and uiParam is 0.
            return TrySet(action, winIni, value);
        }

        /// <summary>
        /// The value itself is sent as the pointer parameter, with uiParam 0, for the actions
        /// that read their value from pvParam.
        /// </summary>
        private static bool TrySetPvParam(SPI action, SPIF winIni, IntPtr value)
        {
            return System.Native.Win32.SystemParametersInfo(action, 0, value, winIni);
        }

        /// <summary>
        /// A Boolean is sent as 1 or 0 in the pointer parameter, with uiParam 0.
        /// </summary>
        private static bool TrySetPvParam(SPI action, SPIF winIni, bool value)
        {
            return TrySetPvParam(action, winIni, new IntPtr(value ? 1 : 0));
        }

        public static bool TrySetKeyboardDelay(SPIF winIni, int value)
        {
            return TrySetInt32(SPI.SETKEYBOARDDELAY, winIni, value);
        }

        public static bool TrySetKeyboardPreference(SPIF winIni, bool value)
        {
            return TrySetBoolean(SPI.SETKEYBOARDPREF, winIni, value);
        }

        public static bool TrySetKeyboardSpeed(SPIF winIni, uint value)
        {
            return TrySetUInt32(SPI.SETKEYBOARDSPEED, winIni, value);
        }

        public static bool TrySetLanguageToggle(SPIF winIni, bool value)
        {
            return TrySetBoolean(SPI.SETLANGTOGGLE, winIni, value);
        }

        public static bool TrySetListBoxSmoothScrolling(SPIF winIni, bool value)
        {
            return TrySetPvParam(SPI.SETLISTBOXSMOOTHSCROLLING, winIni, value);
        }

        public static bool TrySetLowPowerActive(SPIF winIni, bool value)
        {
            return TrySetBoolean(SPI.SETLOWPOWERACTIVE, winIni, value);
        }

        public static bool TrySetLowPowerTimeout(SPIF winIni, int value)
        {
            return TrySetInt32(SPI.SETLOWPOWERTIMEOUT, winIni, value);
        }

        public static bool TrySetMenuAnimation(SPIF winIni, bool value)
        {
            return TrySetPvParam(SPI.SETMENUANIMATION, winIni, value);
        }

        public static bool TrySetMenuDropAlignment(SPIF winIni, bool value)
        {
            return TrySetBoolean(SPI.SETMENUDROPALIGNMENT, winIni, value);
        }

        public static bool TrySetMenuFade(SPIF winIni, bool value)
        {
            return TrySetPvParam(SPI.SETMENUFADE, winIni, value);
        }

        public static bool TrySetMenuShowDelay(SPIF winIni, int value)
        {
            return TrySetInt32(SPI.SETMENUSHOWDELAY, winIni, value);
        }

        public static bool TrySetMenuUnderlines(SPIF winIni, bool value)
        {
            return TrySetPvParam(SPI.SETKEYBOARDCUES, winIni, value);
        }

        public static bool TrySetMessageDuration(SPIF winIni, int value)
        {
            return TrySetInt32(SPI.SETMESSAGEDURATION, winIni, value);
        }

        public static bool TrySetMinimizedMetrics(SPIF winIni, MINIMIZEDMETRICS value)
        {
            return TrySetStruct(SPI.SETMINIMIZEDMETRICS, winIni, value);
        }

        public static bool TrySetMinimumHitRadius(SPIF winIni, int value)
        {
            return TrySetInt32(SPI.SETMINIMUMHITRADIUS, winIni, value);
        }

        public static bool TrySetMouse(SPIF winIni, int button1Threshold, int button2Threshold, int mouseSpeed)
        {
            // The element order matches what TryGetMouse reads back: first threshold, second
            // threshold, then speed.
            int[] settings = {
                button1Threshold,
                button2Threshold,
                mouseSpeed
            };
            // Goes through the array path, so the three integers reach the system by pointer with
            // uiParam 0.
            return TrySetInt32Array(SPI.SETMOUSE, winIni, settings);
        }

        public static bool TrySetMouseButtonSwap(SPIF winIni, bool value)
        {
            // Write-only Boolean with no matching getter. The flag goes in uiParam.
            return TrySetBoolean(SPI.SETMOUSEBUTTONSWAP, winIni, value);
        }

        public static bool TrySetMouseClickLock(SPIF winIni, bool value)
        {
            return TrySetBoolean(SPI.SETMOUSECLICKLOCK, winIni, value);
        }

        public static bool TrySetMouseClickLockTimeout(SPIF winIni, int value)
        {
            return TrySetInt32(SPI.SETMOUSECLICKLOCKTIME, winIni, value);
        }

        public static bool TrySetMouseDockThreshold(SPIF winIni, int value)
        {
            return TrySetInt32(SPI.SETMOUSEDOCKTHRESHOLD, winIni, value);
        }

        public static bool TrySetMouseDragOutThreshold(SPIF winIni, int value)
        {
            return TrySetInt32(SPI.SETMOUSEDRAGOUTTHRESHOLD, winIni, value);
        }

        public static bool TrySetMouseHoverHeight(SPIF winIni, int value)
        {
            return TrySetInt32(SPI.SETMOUSEHOVERHEIGHT, winIni, value);
        }

        public static bool TrySetMouseHoverTime(SPIF winIni, uint value)
        {
            return TrySetUInt32(SPI.SETMOUSEHOVERTIME, winIni, value);
        }

        public static bool TrySetMouseHoverWidth(SPIF winIni, int value)
        {
            return TrySetInt32(SPI.SETMOUSEHOVERWIDTH, winIni, value);
        }

        public static bool TrySetMouseKeys(SPIF winIni, MOUSEKEYS value)
        {
            return TrySetStruct(SPI.SETMOUSEKEYS, winIni, value);
        }

        public static bool TrySetMouseSideMoveThreshold(SPIF winIni, int value)
        {
            return TrySetInt32(SPI.SETMOUSESIDEMOVETHRESHOLD, winIni, value);
        }

        public static bool TrySetMouseSonar(SPIF winIni, bool value)
        {
            return TrySetPvParam(SPI.SETMOUSESONAR, winIni, value);
        }

        public static bool TrySetMouseSpeed(SPIF winIni, int value)
        {
            // Like TrySetForegroundLockTimeout, the speed number becomes the pointer argument
            // rather than being written into a buffer.
            return TrySetPvParam(SPI.SETMOUSESPEED, winIni, new IntPtr(value));
        }

        public static bool TrySetMouseTrails(SPIF winIni, int value)
        {
            return TrySetInt32(SPI.SETMOUSETRAILS, winIni, value);
        }

        public static bool TrySetMouseVanish(SPIF winIni, bool value)
        {
            return TrySetPvParam(SPI.SETMOUSEVANISH, winIni, value);
        }

        public static bool TrySetNonClientMetrics(SPIF winIni, NONCLIENTMETRICS value)
        {
            return TrySetStruct(SPI.SETNONCLIENTMETRICS, winIni, value);
        }

        /// <summary>
        /// Used by the reload-style setters that carry no value. Both uiParam and pvParam are zero.
        /// </summary>
        private static bool TrySetNull(SPI action, SPIF winIni)
        {
            return System.Native.Win32.SystemParametersInfo(action, 0, IntPtr.Zero, winIni);
        }

        public static bool TrySetPenDockThreshold(SPIF winIni, int value)
        {
            return TrySetInt32(SPI.SETPENDOCKTHRESHOLD, winIni, value);
        }

        public static bool TrySetPenDragOutThreshold(SPIF winIni, int value)
        {
            return TrySetInt32(SPI.SETPENDRAGOUTTHRESHOLD, winIni, value);
        }

        public static bool TrySetPenSideMoveThreshold(SPIF winIni, int value)
        {
            return TrySetInt32(SPI.SETPENSIDEMOVETHRESHOLD, winIni, value);
        }

        public static bool TrySetPenVisualization(SPIF winIni, PENVISUALIZATION value)
        {
            return TrySetEnum(SPI.SETPENVISUALIZATION, winIni, value);
        }

        public static bool TrySetPenWindows(SPIF winIni, bool value)
        {
            // Write-only Boolean, with the flag in uiParam. This class has no getter for it.
            return TrySetBoolean(SPI.SETPENWINDOWS, winIni, value);
        }

        public static bool TrySetPowerOffActive(SPIF winIni, bool value)
        {
            return TrySetBoolean(SPI.SETPOWEROFFACTIVE, winIni, value);
        }

        public static bool TrySetPowerOffTimeout(SPIF winIni, int value)
        {
            return TrySetInt32(SPI.SETPOWEROFFTIMEOUT, winIni, value);
        }

        public static bool TrySetScreenReader(SPIF winIni, bool value)
        {
            return TrySetBoolean(SPI.SETSCREENREADER, winIni, value);
        }

        public static bool TrySetScreenSaverEnabled(SPIF winIni, bool value)
        {
            return TrySetBoolean(SPI.SETSCREENSAVEACTIVE, winIni, value);
        }

        public static bool TrySetScreenSaverTimeout(SPIF winIni, int value)
        {
            return TrySetInt32(SPI.SETSCREENSAVETIMEOUT, winIni, value);
        }

        public static bool TrySetScreenSaveSecure(SPIF winIni, bool value)
        {
            return TrySetBoolean(SPI.SETSCREENSAVESECURE, winIni, value);
        }

        public static bool TrySetSelectionFade(SPIF winIni, bool value)
        {
            return TrySetPvParam(SPI.SETSELECTIONFADE, winIni, value);
        }

        public static bool TrySetShowImeUi(SPIF winIni, bool value)
        {
            return TrySetBoolean(SPI.SETSHOWIMEUI, winIni, value);
        }

        public static bool TrySetShowSounds(SPIF winIni, bool value)
        {
            return TrySetBoolean(SPI.SETSHOWSOUNDS, winIni, value);
        }

        public static bool TrySetSnapSizing(SPIF winIni, bool value)
        {
            return TrySetBoolean(SPI.SETSNAPSIZING, winIni, value);
        }

        public static bool TrySetSnapToDefaultButton(SPIF winIni, bool value)
        {
            return TrySetBoolean(SPI.SETSNAPTODEFBUTTON, winIni, value);
        }

        public static bool TrySetSpeechRecognition(SPIF winIni, bool value)
        {
            return TrySetBoolean(SPI.SETSPEECHRECOGNITION, winIni, value);
        }

        internal static bool TrySetStickyKeys(SPIF winIni, STICKYKEYS value)
        {
            return TrySetStruct(SPI.SETSTICKYKEYS, winIni, value);
        }

        /// <summary>
        /// The encoded bytes are passed by pointer with uiParam 0. A terminating zero is appended,
        /// so the length is known from the buffer contents. A null string makes
        /// GetBytes throw ArgumentNullException. Characters the encoding cannot hold are replaced
        /// during encoding.
        /// </summary>
        private static bool TrySetString(SPI action, SPIF winIni, System.Text.Encoding encoding, string value)
        {
            // With Encoding.Unicode, each UTF-16 code unit becomes 2 bytes, so "abc" becomes 6
            // bytes.
            byte[] bytes = encoding.GetBytes(value);
            // GetByteCount("\0") is the encoding's width of one NUL character. Array.Resize fills
            // the added slots with zeros, so "abc" grows from 6 to 8 bytes, ending in a 2-byte
            // zero terminator.
            Array.Resize(ref bytes, bytes.Length + encoding.GetByteCount("\0"));
            // byte[] with three arguments binds to the generic TrySet<byte>, so the buffer is
            // passed by pointer and its length is not sent.
            return TrySet(action, winIni, bytes);
        }

        private static bool TrySetStruct<T>(SPI action, SPIF winIni, T value)
        {
            // The value is boxed into the object parameter, so for the structure types used here
            // the buffer branch of TrySet always runs, with the structure's marshaled size as
            // uiParam.
            return TrySet(action, winIni, Marshal.SizeOf(typeof(T)), value);
        }

        internal static bool TrySetToggleKeys(SPIF winIni, TOGGLEKEYS value)
        {
            return TrySetStruct(SPI.SETTOGGLEKEYS, winIni, value);
        }

        public static bool TrySetToolTipAnimation(SPIF winIni, bool value)
        {
            return TrySetPvParam(SPI.SETTOOLTIPANIMATION, winIni, value);
        }

        public static bool TrySetToolTipFade(SPIF winIni, int value)
        {
            return TrySetInt32(SPI.SETTOOLTIPFADE, winIni, value);
        }

        public static bool TrySetUiEffects(SPIF winIni, bool value)
        {
            return TrySetPvParam(SPI.SETUIEFFECTS, winIni, value);
        }

        private static bool TrySetUInt32(SPI action, SPIF winIni, uint value)
        {
            // The explicit cast keeps the low 32 bits in the default unchecked context. For
            // example, 3000000000 is passed as -1294967296, and the bit pattern is unchanged.
            return TrySet(action, winIni, (int)value, null);
        }

        public static bool TrySetWaitToKillServiceTimeout(SPIF winIni, int value)
        {
            return TrySetInt32(SPI.SETWAITTOKILLSERVICETIMEOUT, winIni, value);
        }

        public static bool TrySetWaitToKillTimeout(SPIF winIni, int value)
        {
            return TrySetInt32(SPI.SETWAITTOKILLTIMEOUT, winIni, value);
        }

        public static bool TrySetWheelScrollChars(SPIF winIni, int value)
        {
            return TrySetInt32(SPI.SETWHEELSCROLLCHARS, winIni, value);
        }

        public static bool TrySetWheelScrollLines(SPIF winIni, int value)
        {
            return TrySetInt32(SPI.SETWHEELSCROLLLINES, winIni, value);
        }

        public static bool TrySetWinArranging(SPIF winIni, bool value)
        {
            return TrySetBoolean(SPI.SETWINARRANGING, winIni, value);
        }

        public static bool TrySetWorkArea(SPIF winIni, RECT value)
        {
            // RECT is marshaled into a temporary buffer, with Marshal.SizeOf(RECT) as uiParam.
            return TrySetStruct(SPI.SETWORKAREA, winIni, value);
        }
    }
}
