/*
 * Reads and writes operating-system user-interface, input and accessibility settings by calling
 * Win32.SystemParametersInfo with an SPI action code, a uiParam integer and a pvParam pointer.
 * Each setting has a Try...Get and/or Try...Set method that returns the native call's success
 * flag, and many settings also have a static property that calls those methods, throws
 * InvalidOperationException when they return false, and always writes with SPIF.NONE. The Try
 * methods funnel into private shape helpers for Booleans, Int32, UInt32, bytes, enums, strings,
 * int arrays, structures, empty calls and pvParam-by-value writes, and each helper decides whether
 * a value travels in uiParam or in pvParam. The read helpers allocate an unmanaged buffer, let the
 * OS fill it, convert it back only on success and free it in a finally block. The class holds no
 * fields, so calls may come in any order and every property access makes a fresh native call.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace System.Native
{
    /// <summary>
    /// Contains methods for getting and setting OS level configuration parameters.
    /// </summary>
    public static class SystemParameters
    {
        #region P/Invoke helpers

        /// <summary>
        /// Turns a fixed-size buffer the OS filled into a managed string: the whole buffer is
        /// decoded, then everything from the first NUL character on is dropped. Its only caller is
        /// TryStringGet, whose buffer is longer than most values, so the bytes after the terminator
        /// are whatever the unzeroed buffer held and must not reach the result.
        /// </summary>
        private static string DecodeString(Encoding encoding, byte[] value)
        {
            // Both arguments are checked first so a null surfaces as ArgumentNullException naming
            // the parameter, rather than as a failure inside GetString.
            if (encoding == null)
            {
                throw new ArgumentNullException("encoding");
            }

            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // Decodes all value.Length bytes; with Encoding.Unicode the 522-byte wallpaper buffer
            // yields 261 characters, of which only those before the terminator carry meaning.
            var convert = encoding.GetString(value, 0, value.Length);
            // Finds the first NUL; a buffer with no NUL at all gives -1 and is returned whole.
            var index = convert.IndexOf('\0');
            // Remove(index) keeps characters 0 to index - 1; for decoded text "abc.bmp" followed
            // by NULs the first NUL is at index 7 and the result is the seven characters before
            // it.
            return (index > -1) ? convert.Remove(index) : convert;
        }
        #endregion

        #region Public API

        /// <summary>
        /// Internal like its Try methods. The getter marshals an ACCESSTIMEOUT whose cbSize is
        /// preset and passes its size as uiParam; the setter sends the caller's structure as given,
        /// so a structure first obtained from the getter keeps the cbSize set there.
        /// </summary>
        internal static ACCESSTIMEOUT AccessTimeout
        {
            get
            {
                // The out value is only used when the Try method reports success; a false return
                // from the native call becomes an InvalidOperationException naming the setting,
                // and the default-valued out value is discarded.
                if (TryAccessTimeoutGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get AccessTimeout");
                }

                return result;
            }
            set
            {
                // Properties always write with SPIF.NONE; callers that need other SPIF flags for
                // this or any other setting call the matching Try...Set method directly.
                if (TryAccessTimeoutSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set AccessTimeout");
                }
            }
        }

        /// <summary>
        /// Read as a 4-byte Boolean in which any nonzero value is true; written through pvParam as
        /// 1 or 0 with uiParam 0, unlike the settings that carry their Boolean in uiParam.
        /// </summary>
        public static bool ActiveWindowTracking
        {
            get
            {
                if (TryActiveWindowTrackingGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get ActiveWindowTracking");
                }

                return result;
            }
            set
            {
                if (TryActiveWindowTrackingSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set ActiveWindowTracking");
                }
            }
        }

        /// <summary>
        /// Read from a 4-byte buffer as a signed Int32; written as uiParam with a null pvParam
        /// through TryInt32Set.
        /// </summary>
        public static int ActiveWindowTrackingTimeout
        {
            get
            {
                if (TryActiveWindowTrackingTimeoutGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get ActiveWindowTrackingTimeout");
                }

                return result;
            }
            set
            {
                if (TryActiveWindowTrackingTimeoutSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set ActiveWindowTrackingTimeout");
                }
            }
        }

        /// <summary>
        /// Same shapes as ActiveWindowTracking: a 4-byte Boolean on read, 1 or 0 in pvParam on
        /// write.
        /// </summary>
        public static bool ActiveWindowTrackingZOrder
        {
            get
            {
                if (TryActiveWindowTrackingZOrderGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get ActiveWindowTrackingZOrder");
                }

                return result;
            }
            set
            {
                if (TryActiveWindowTrackingZOrderSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set ActiveWindowTrackingZOrder");
                }
            }
        }

        /// <summary>
        /// Internal. Read by marshalling an ANIMATIONINFO whose cbSize comes from Marshal.SizeOf;
        /// written by passing that same size as uiParam and a marshalled copy of the value as
        /// pvParam.
        /// </summary>
        internal static ANIMATIONINFO Animation
        {
            get
            {
                if (TryAnimationGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get Animation");
                }

                return result;
            }
            set
            {
                if (TryAnimationSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set Animation");
                }
            }
        }

        /// <summary>
        /// Read as a 4-byte Boolean; written through TryBooleanSet, which puts 1 or 0 in uiParam
        /// and passes a null pvParam.
        /// </summary>
        public static bool AudioDescription
        {
            get
            {
                if (TryAudioDescriptionGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get AudioDescription");
                }

                return result;
            }
            set
            {
                if (TryAudioDescriptionSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set AudioDescription");
                }
            }
        }

        /// <summary>
        /// Boolean read from a 4-byte buffer; the setter passes 1 or 0 in uiParam, as
        /// AudioDescription does.
        /// </summary>
        public static bool Beep
        {
            get
            {
                if (TryBeepGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get Beep");
                }

                return result;
            }
            set
            {
                if (TryBeepSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set Beep");
                }
            }
        }

        /// <summary>
        /// Same Boolean shapes as Beep: nonzero reads as true, and the write carries 1 or 0 in
        /// uiParam.
        /// </summary>
        public static bool BlockSendInputResets
        {
            get
            {
                if (TryBlockSendInputResetsGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get BlockSendInputResets");
                }

                return result;
            }
            set
            {
                if (TryBlockSendInputResetsSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set BlockSendInputResets");
                }
            }
        }

        /// <summary>
        /// Int32 setting: the read fills a 4-byte buffer, the write sends the number itself as
        /// uiParam with no buffer at all.
        /// </summary>
        public static int Border
        {
            get
            {
                if (TryBorderGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get Border");
                }

                return result;
            }
            set
            {
                if (TryBorderSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set Border");
                }
            }
        }

        /// <summary>
        /// Int32 setting handled like Border, through TryInt32Get and TryInt32Set.
        /// </summary>
        public static int CaretWidth
        {
            get
            {
                if (TryCaretWidthGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get CaretWidth");
                }

                return result;
            }
            set
            {
                if (TryCaretWidthSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set CaretWidth");
                }
            }
        }

        /// <summary>
        /// Boolean carried in uiParam on write and found by a nonzero test on a 4-byte buffer on
        /// read.
        /// </summary>
        public static bool ClearType
        {
            get
            {
                if (TryClearTypeGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get ClearType");
                }

                return result;
            }
            set
            {
                if (TryClearTypeSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set ClearType");
                }
            }
        }

        /// <summary>
        /// Boolean carried in uiParam on write, read back as nonzero from a 4-byte buffer.
        /// </summary>
        public static bool ClientAreaAnimation
        {
            get
            {
                if (TryClientAreaAnimationGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get ClientAreaAnimation");
                }

                return result;
            }
            set
            {
                if (TryClientAreaAnimationSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set ClientAreaAnimation");
                }
            }
        }

        /// <summary>
        /// Boolean written through pvParam as 1 or 0, not through uiParam; read as a 4-byte
        /// Boolean.
        /// </summary>
        public static bool ComboBoxAnimation
        {
            get
            {
                if (TryComboBoxAnimationGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get ComboBoxAnimation");
                }

                return result;
            }
            set
            {
                if (TryComboBoxAnimationSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set ComboBoxAnimation");
                }
            }
        }

        /// <summary>
        /// Enum setting read and written as an Int32; TryEnumGet unboxes the number back into
        /// CONTACTVISUALIZATION and TryEnumSet converts it out through IConvertible.
        /// </summary>
        public static CONTACTVISUALIZATION ContactVisualization
        {
            get
            {
                if (TryContactVisualizationGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get ContactVisualization");
                }

                return result;
            }
            set
            {
                if (TryContactVisualizationSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set ContactVisualization");
                }
            }
        }

        /// <summary>
        /// Boolean read from a 4-byte buffer; written through pvParam as 1 or 0, like
        /// ComboBoxAnimation.
        /// </summary>
        public static bool CursorShadow
        {
            get
            {
                if (TryCursorShadowGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get CursorShadow");
                }

                return result;
            }
            set
            {
                if (TryCursorShadowSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set CursorShadow");
                }
            }
        }

        /// <summary>
        /// Byte setting read through TryByteGet; the setter sends the address of an unmanaged copy
        /// of the byte as pvParam with uiParam 0.
        /// </summary>
        public static byte DefaultInputLanguage
        {
            get
            {
                if (TryDefaultInputLanguageGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get DefaultInputLanguage");
                }

                return result;
            }
            set
            {
                if (TryDefaultInputLanguageSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set DefaultInputLanguage");
                }
            }
        }

        /// <summary>
        /// Path string read as UTF-16 into a fixed 522-byte buffer and cut at the first NUL;
        /// written as UTF-16 bytes with a two-byte terminator appended.
        /// </summary>
        public static string DesktopWallpaper
        {
            get
            {
                if (TryDesktopWallpaperGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get DesktopWallpaper");
                }

                return result;
            }
            set
            {
                if (TryDesktopWallpaperSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set DesktopWallpaper");
                }
            }
        }

        /// <summary>
        /// Boolean carried in uiParam on write; any nonzero Int32 in the 4-byte read buffer reads
        /// as true.
        /// </summary>
        public static bool DisableOverlappedContent
        {
            get
            {
                if (TryDisableOverlappedContentGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get DisableOverlappedContent");
                }

                return result;
            }
            set
            {
                if (TryDisableOverlappedContentSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set DisableOverlappedContent");
                }
            }
        }

        /// <summary>
        /// Same Boolean shapes as DisableOverlappedContent: uiParam on write, nonzero test on read.
        /// </summary>
        public static bool DockMoving
        {
            get
            {
                if (TryDockMovingGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get DockMoving");
                }

                return result;
            }
            set
            {
                if (TryDockMovingSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set DockMoving");
                }
            }
        }

        /// <summary>
        /// Write-only: there is no getter, and the value travels as uiParam through TryInt32Set.
        /// </summary>
        public static int DoubleClickWidth
        {
            set
            {
                if (TryDoubleClickWidthSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set DoubleClickWidth");
                }
            }
        }

        /// <summary>
        /// Write-only, like DoubleClickWidth; the value is sent as uiParam with a null pvParam.
        /// </summary>
        public static int DoubleClickHeight
        {
            set
            {
                if (TryDoubleClickHeightSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set DoubleClickHeight");
                }
            }
        }

        /// <summary>
        /// Boolean written as 1 or 0 in uiParam; read by testing the 4-byte buffer for nonzero.
        /// </summary>
        public static bool DragFromMaximize
        {
            get
            {
                if (TryDragFromMaximizeGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get DragFromMaximize");
                }

                return result;
            }
            set
            {
                if (TryDragFromMaximizeSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set DragFromMaximize");
                }
            }
        }

        /// <summary>
        /// Boolean with the uiParam write shape, the same as DragFromMaximize.
        /// </summary>
        public static bool DragFullWindows
        {
            get
            {
                if (TryDragFullWindowsGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get DragFullWindows");
                }

                return result;
            }
            set
            {
                if (TryDragFullWindowsSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set DragFullWindows");
                }
            }
        }

        /// <summary>
        /// Boolean written through pvParam, not uiParam; read as a 4-byte Boolean.
        /// </summary>
        public static bool DropShadow
        {
            get
            {
                if (TryDropShadowGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get DropShadow");
                }

                return result;
            }
            set
            {
                if (TryDropShadowSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set DropShadow");
                }
            }
        }

        /// <summary>
        /// Public struct setting: the getter presets cbSize and lets the OS fill a marshalled
        /// FILTERKEYS; the setter sends the caller's structure as given with its marshalled size in
        /// uiParam.
        /// </summary>
        public static FILTERKEYS FilterKeys
        {
            get
            {
                if (TryFilterKeysGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get FilterKeys");
                }

                return result;
            }
            set
            {
                if (TryFilterKeysSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set FilterKeys");
                }
            }
        }

        /// <summary>
        /// Boolean that goes out through pvParam as 1 or 0 and comes back as any nonzero Int32.
        /// </summary>
        public static bool FlatMenu
        {
            get
            {
                if (TryFlatMenuGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get FlatMenu");
                }

                return result;
            }
            set
            {
                if (TryFlatMenuSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set FlatMenu");
                }
            }
        }

        /// <summary>
        /// Int32 read from a 4-byte buffer and written as uiParam.
        /// </summary>
        public static int FocusBorderHeight
        {
            get
            {
                if (TryFocusBorderHeightGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get FocusBorderHeight");
                }

                return result;
            }
            set
            {
                if (TryFocusBorderHeightSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set FocusBorderHeight");
                }
            }
        }

        /// <summary>
        /// Int32 setting handled exactly like FocusBorderHeight.
        /// </summary>
        public static int FocusBorderWidth
        {
            get
            {
                if (TryFocusBorderWidthGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get FocusBorderWidth");
                }

                return result;
            }
            set
            {
                if (TryFocusBorderWidthSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set FocusBorderWidth");
                }
            }
        }

        /// <summary>
        /// Boolean written as 1 or 0 in uiParam and read with a nonzero test.
        /// </summary>
        public static bool FontSmoothing
        {
            get
            {
                if (TryFontSmoothingGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get FontSmoothing");
                }

                return result;
            }
            set
            {
                if (TryFontSmoothingSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set FontSmoothing");
                }
            }
        }

        /// <summary>
        /// Int32 contrast value read from a 4-byte buffer and written as uiParam.
        /// </summary>
        public static int FontSmoothingContrast
        {
            get
            {
                if (TryFontSmoothingContrastGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get FontSmoothingContrast");
                }

                return result;
            }
            set
            {
                if (TryFontSmoothingContrastSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set FontSmoothingContrast");
                }
            }
        }

        /// <summary>
        /// Unsigned setting read with ReadUInt32 and written through TryUInt32Set, which casts it
        /// to int for uiParam.
        /// </summary>
        public static uint FontSmoothingType
        {
            get
            {
                if (TryFontSmoothingTypeGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get FontSmoothingType");
                }

                return result;
            }
            set
            {
                if (TryFontSmoothingTypeSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set FontSmoothingType");
                }
            }
        }

        /// <summary>
        /// Int32 count read from a 4-byte buffer and written as uiParam.
        /// </summary>
        public static int ForegroundFlashCount
        {
            get
            {
                if (TryForegroundFlashCountGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get ForegroundFlashCount");
                }

                return result;
            }
            set
            {
                if (TryForegroundFlashCountSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set ForegroundFlashCount");
                }
            }
        }

        /// <summary>
        /// Read as an Int32 like the other timeouts, but written by wrapping the number in an
        /// IntPtr and passing it as pvParam with uiParam 0.
        /// </summary>
        public static int ForegroundLockTimeout
        {
            get
            {
                if (TryForegroundLockTimeoutGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get ForegroundLockTimeout");
                }

                return result;
            }
            set
            {
                if (TryForegroundLockTimeoutSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set ForegroundLockTimeout");
                }
            }
        }

        /// <summary>
        /// Enum read and written as an Int32, as ContactVisualization is.
        /// </summary>
        public static GESTUREVISUALIZATION GestureVisualization
        {
            get
            {
                if (TryGestureVisualizationGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get GestureVisualization");
                }

                return result;
            }
            set
            {
                if (TryGestureVisualizationSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set GestureVisualization");
                }
            }
        }

        /// <summary>
        /// Boolean written through pvParam as 1 or 0; read as a 4-byte Boolean.
        /// </summary>
        public static bool GradientCaptions
        {
            get
            {
                if (TryGradientCaptionsGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get GradientCaptions");
                }

                return result;
            }
            set
            {
                if (TryGradientCaptionsSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set GradientCaptions");
                }
            }
        }

        /// <summary>
        /// Int32 read from a 4-byte buffer and written as uiParam.
        /// </summary>
        public static int GridGranularity
        {
            get
            {
                if (TryGridGranularityGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get GridGranularity");
                }

                return result;
            }
            set
            {
                if (TryGridGranularitySet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set GridGranularity");
                }
            }
        }

        /// <summary>
        /// Struct setting whose Try methods throw NotSupportedException before any native call when
        /// IntPtr.Size is 8, so in a 64-bit process both accessors throw that exception instead of
        /// InvalidOperationException.
        /// </summary>
        public static HIGHCONTRAST HighContrast
        {
            get
            {
                if (TryHighContrastGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get HighContrast");
                }

                return result;
            }
            set
            {
                if (TryHighContrastSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set HighContrast");
                }
            }
        }

        /// <summary>
        /// Boolean written through pvParam, read with a nonzero test on a 4-byte buffer.
        /// </summary>
        public static bool HotTracking
        {
            get
            {
                if (TryHotTrackingGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get HotTracking");
                }

                return result;
            }
            set
            {
                if (TryHotTrackingSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set HotTracking");
                }
            }
        }

        /// <summary>
        /// Int32 timeout read from a 4-byte buffer and written as uiParam.
        /// </summary>
        public static int HungAppTimeout
        {
            get
            {
                if (TryHungAppTimeoutGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get HungAppTimeout");
                }

                return result;
            }
            set
            {
                if (TryHungAppTimeoutSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set HungAppTimeout");
                }
            }
        }

        /// <summary>
        /// Uses one SPI action for both directions: the read passes a 4-byte buffer as pvParam,
        /// while the write passes the value in uiParam and IntPtr.Zero as pvParam.
        /// </summary>
        public static int IconHorizontalSpacing
        {
            get
            {
                if (TryIconHorizontalSpacingGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get IconHorizontalSpacing");
                }

                return result;
            }
            set
            {
                if (TryIconHorizontalSpacingSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set IconHorizontalSpacing");
                }
            }
        }

        /// <summary>
        /// The getter marshals an ICONMETRICS with cbSize preset and passes the structure size as
        /// uiParam, as the other size-prefixed struct settings do.
        /// </summary>
        public static ICONMETRICS IconMetrics
        {
            get
            {
                if (TryIconMetricsGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get IconMetrics");
                }

                return result;
            }
            set
            {
                if (TryIconMetricsSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set IconMetrics");
                }
            }
        }

        /// <summary>
        /// LOGFONT is read from a default-initialised structure, having no cbSize to fill, and its
        /// marshalled size still goes in uiParam; the write sends a marshalled copy with that same
        /// size.
        /// </summary>
        public static LOGFONT IconTitleLogFont
        {
            get
            {
                if (TryIconTitleLogFontGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get IconTitleLogFont");
                }

                return result;
            }
            set
            {
                if (TryIconTitleLogFontSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set IconTitleLogFont");
                }
            }
        }

        /// <summary>
        /// Boolean written as 1 or 0 in uiParam and read with a nonzero test.
        /// </summary>
        public static bool IconTitleWrap
        {
            get
            {
                if (TryIconTitleWrapGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get IconTitleWrap");
                }

                return result;
            }
            set
            {
                if (TryIconTitleWrapSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set IconTitleWrap");
                }
            }
        }

        /// <summary>
        /// Shares one action code between read and write, like IconHorizontalSpacing; only the
        /// write passes IntPtr.Zero as pvParam.
        /// </summary>
        public static int IconVerticalSpacing
        {
            get
            {
                if (TryIconVerticalSpacingGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get IconVerticalSpacing");
                }

                return result;
            }
            set
            {
                if (TryIconVerticalSpacingSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set IconVerticalSpacing");
                }
            }
        }

        /// <summary>
        /// Int32 read from a 4-byte buffer and written as uiParam.
        /// </summary>
        public static int KeyboardDelay
        {
            get
            {
                if (TryKeyboardDelayGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get KeyboardDelay");
                }

                return result;
            }
            set
            {
                if (TryKeyboardDelaySet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set KeyboardDelay");
                }
            }
        }

        /// <summary>
        /// Boolean with the uiParam write shape and a nonzero test on read.
        /// </summary>
        public static bool KeyboardPreference
        {
            get
            {
                if (TryKeyboardPreferenceGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get KeyboardPreference");
                }

                return result;
            }
            set
            {
                if (TryKeyboardPreferenceSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set KeyboardPreference");
                }
            }
        }

        /// <summary>
        /// Unsigned value read with ReadUInt32 and written through the int cast in TryUInt32Set.
        /// </summary>
        public static uint KeyboardSpeed
        {
            get
            {
                if (TryKeyboardSpeedGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get KeyboardSpeed");
                }

                return result;
            }
            set
            {
                if (TryKeyboardSpeedSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set KeyboardSpeed");
                }
            }
        }

        /// <summary>
        /// Boolean written through pvParam as 1 or 0; read as a 4-byte Boolean.
        /// </summary>
        public static bool ListBoxSmoothScrolling
        {
            get
            {
                if (TryListBoxSmoothScrollingGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get ListBoxSmoothScrolling");
                }

                return result;
            }
            set
            {
                if (TryListBoxSmoothScrollingSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set ListBoxSmoothScrolling");
                }
            }
        }

        /// <summary>
        /// Boolean written as 1 or 0 in uiParam; read with a nonzero test.
        /// </summary>
        public static bool LowPowerActive
        {
            get
            {
                if (TryLowPowerActiveGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get LowPowerActive");
                }

                return result;
            }
            set
            {
                if (TryLowPowerActiveSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set LowPowerActive");
                }
            }
        }

        /// <summary>
        /// Int32 timeout read from a 4-byte buffer and written as uiParam.
        /// </summary>
        public static int LowPowerTimeout
        {
            get
            {
                if (TryLowPowerTimeoutGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get LowPowerTimeout");
                }

                return result;
            }
            set
            {
                if (TryLowPowerTimeoutSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set LowPowerTimeout");
                }
            }
        }

        /// <summary>
        /// Boolean written through pvParam; read as any nonzero Int32.
        /// </summary>
        public static bool MenuAnimation
        {
            get
            {
                if (TryMenuAnimationGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get MenuAnimation");
                }

                return result;
            }
            set
            {
                if (TryMenuAnimationSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set MenuAnimation");
                }
            }
        }

        /// <summary>
        /// Boolean written through uiParam; read as any nonzero Int32.
        /// </summary>
        public static bool MenuDropAlignment
        {
            get
            {
                if (TryMenuDropAlignmentGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get MenuDropAlignment");
                }

                return result;
            }
            set
            {
                if (TryMenuDropAlignmentSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set MenuDropAlignment");
                }
            }
        }

        /// <summary>
        /// Boolean written through pvParam as 1 or 0, like MenuAnimation.
        /// </summary>
        public static bool MenuFade
        {
            get
            {
                if (TryMenuFadeGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get MenuFade");
                }

                return result;
            }
            set
            {
                if (TryMenuFadeSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set MenuFade");
                }
            }
        }

        /// <summary>
        /// Int32 delay read from a 4-byte buffer and written as uiParam.
        /// </summary>
        public static int MenuShowDelay
        {
            get
            {
                if (TryMenuShowDelayGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get MenuShowDelay");
                }

                return result;
            }
            set
            {
                if (TryMenuShowDelaySet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set MenuShowDelay");
                }
            }
        }

        /// <summary>
        /// Backed by the KEYBOARDCUES actions: the read is a 4-byte Boolean and the write carries 1
        /// or 0 in pvParam.
        /// </summary>
        public static bool MenuUnderlines
        {
            get
            {
                if (TryMenuUnderlinesGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get MenuUnderlines");
                }

                return result;
            }
            set
            {
                if (TryMenuUnderlinesSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set MenuUnderlines");
                }
            }
        }

        /// <summary>
        /// Int32 read from a 4-byte buffer and written as uiParam.
        /// </summary>
        public static int MessageDuration
        {
            get
            {
                if (TryMessageDurationGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get MessageDuration");
                }

                return result;
            }
            set
            {
                if (TryMessageDurationSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set MessageDuration");
                }
            }
        }

        /// <summary>
        /// Struct setting: cbSize is preset from Marshal.SizeOf before the read, and the write
        /// sends the caller's MINIMIZEDMETRICS unchanged with its size in uiParam.
        /// </summary>
        public static MINIMIZEDMETRICS MinimizedMetrics
        {
            get
            {
                if (TryMinimizedMetricsGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get MinimizedMetrics");
                }

                return result;
            }
            set
            {
                if (TryMinimizedMetricsSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set MinimizedMetrics");
                }
            }
        }

        /// <summary>
        /// Int32 radius read from a 4-byte buffer and written as uiParam.
        /// </summary>
        public static int MinimumHitRadius
        {
            get
            {
                if (TryMinimumHitRadiusGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get MinimumHitRadius");
                }

                return result;
            }
            set
            {
                if (TryMinimumHitRadiusSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set MinimumHitRadius");
                }
            }
        }

        /// <summary>
        /// Boolean written through uiParam and read with a nonzero test.
        /// </summary>
        public static bool MouseClickLock
        {
            get
            {
                if (TryMouseClickLockGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get MouseClickLock");
                }

                return result;
            }
            set
            {
                if (TryMouseClickLockSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set MouseClickLock");
                }
            }
        }

        /// <summary>
        /// Int32 backed by the MOUSECLICKLOCKTIME actions, read from a 4-byte buffer and written as
        /// uiParam.
        /// </summary>
        public static int MouseClickLockTimeout
        {
            get
            {
                if (TryMouseClickLockTimeoutGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get MouseClickLockTimeout");
                }

                return result;
            }
            set
            {
                if (TryMouseClickLockTimeoutSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set MouseClickLockTimeout");
                }
            }
        }

        /// <summary>
        /// Int32 threshold; the read fills a 4-byte buffer and the write sends the number as
        /// uiParam.
        /// </summary>
        public static int MouseDockThreshold
        {
            get
            {
                if (TryMouseDockThresholdGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get MouseDockThreshold");
                }

                return result;
            }
            set
            {
                if (TryMouseDockThresholdSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set MouseDockThreshold");
                }
            }
        }

        /// <summary>
        /// Int32 threshold handled like MouseDockThreshold.
        /// </summary>
        public static int MouseDragOutThreshold
        {
            get
            {
                if (TryMouseDragOutThresholdGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get MouseDragOutThreshold");
                }

                return result;
            }
            set
            {
                if (TryMouseDragOutThresholdSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set MouseDragOutThreshold");
                }
            }
        }

        /// <summary>
        /// Int32 read from a 4-byte buffer and written as uiParam.
        /// </summary>
        public static int MouseHoverHeight
        {
            get
            {
                if (TryMouseHoverHeightGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get MouseHoverHeight");
                }

                return result;
            }
            set
            {
                if (TryMouseHoverHeightSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set MouseHoverHeight");
                }
            }
        }

        /// <summary>
        /// Unsigned time read with ReadUInt32 and written as uiParam after the int cast in
        /// TryUInt32Set.
        /// </summary>
        public static uint MouseHoverTime
        {
            get
            {
                if (TryMouseHoverTimeGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get MouseHoverTime");
                }

                return result;
            }
            set
            {
                if (TryMouseHoverTimeSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set MouseHoverTime");
                }
            }
        }

        /// <summary>
        /// Int32 handled like MouseHoverHeight.
        /// </summary>
        public static int MouseHoverWidth
        {
            get
            {
                if (TryMouseHoverWidthGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get MouseHoverWidth");
                }

                return result;
            }
            set
            {
                if (TryMouseHoverWidthSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set MouseHoverWidth");
                }
            }
        }

        /// <summary>
        /// Struct setting: the read presets cbSize on a MOUSEKEYS, and the write marshals the
        /// caller's copy with its size in uiParam.
        /// </summary>
        public static MOUSEKEYS MouseKeys
        {
            get
            {
                if (TryMouseKeysGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get MouseKeys");
                }

                return result;
            }
            set
            {
                if (TryMouseKeysSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set MouseKeys");
                }
            }
        }

        /// <summary>
        /// Int32 threshold read from a 4-byte buffer and written as uiParam.
        /// </summary>
        public static int MouseSideMoveThreshold
        {
            get
            {
                if (TryMouseSideMoveThresholdGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get MouseSideMoveThreshold");
                }

                return result;
            }
            set
            {
                if (TryMouseSideMoveThresholdSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set MouseSideMoveThreshold");
                }
            }
        }

        /// <summary>
        /// Boolean written through pvParam; read with a nonzero test.
        /// </summary>
        public static bool MouseSonar
        {
            get
            {
                if (TryMouseSonarGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get MouseSonar");
                }

                return result;
            }
            set
            {
                if (TryMouseSonarSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set MouseSonar");
                }
            }
        }

        /// <summary>
        /// Read as an Int32 from a 4-byte buffer, but written as the value itself inside an IntPtr
        /// in pvParam with uiParam 0, as ForegroundLockTimeout is.
        /// </summary>
        public static int MouseSpeed
        {
            get
            {
                if (TryMouseSpeedGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get MouseSpeed");
                }

                return result;
            }
            set
            {
                if (TryMouseSpeedSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set MouseSpeed");
                }
            }
        }

        /// <summary>
        /// Int32 read from a 4-byte buffer and written as uiParam.
        /// </summary>
        public static int MouseTrails
        {
            get
            {
                if (TryMouseTrailsGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get MouseTrails");
                }

                return result;
            }
            set
            {
                if (TryMouseTrailsSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set MouseTrails");
                }
            }
        }

        /// <summary>
        /// Boolean written through pvParam as 1 or 0 and read as any nonzero Int32.
        /// </summary>
        public static bool MouseVanish
        {
            get
            {
                if (TryMouseVanishGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get MouseVanish");
                }

                return result;
            }
            set
            {
                if (TryMouseVanishSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set MouseVanish");
                }
            }
        }

        /// <summary>
        /// Struct setting: the read presets cbSize on a NONCLIENTMETRICS and passes its marshalled
        /// size as uiParam; the write sends the caller's structure with that same size.
        /// </summary>
        public static NONCLIENTMETRICS NonClientMetrics
        {
            get
            {
                if (TryNonClientMetricsGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get NonClientMetrics");
                }

                return result;
            }
            set
            {
                if (TryNonClientMetricsSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set NonClientMetrics");
                }
            }
        }

        /// <summary>
        /// Int32 pen threshold read from a 4-byte buffer and written as uiParam.
        /// </summary>
        public static int PenDockThreshold
        {
            get
            {
                if (TryPenDockThresholdGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get PenDockThreshold");
                }

                return result;
            }
            set
            {
                if (TryPenDockThresholdSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set PenDockThreshold");
                }
            }
        }

        /// <summary>
        /// Int32 pen threshold handled like PenDockThreshold.
        /// </summary>
        public static int PenDragOutThreshold
        {
            get
            {
                if (TryPenDragOutThresholdGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get PenDragOutThreshold");
                }

                return result;
            }
            set
            {
                if (TryPenDragOutThresholdSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set PenDragOutThreshold");
                }
            }
        }

        /// <summary>
        /// Int32 pen threshold handled like PenDockThreshold.
        /// </summary>
        public static int PenSideMoveThreshold
        {
            get
            {
                if (TryPenSideMoveThresholdGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get PenSideMoveThreshold");
                }

                return result;
            }
            set
            {
                if (TryPenSideMoveThresholdSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set PenSideMoveThreshold");
                }
            }
        }

        /// <summary>
        /// Enum read and written as an Int32 through TryEnumGet and TryEnumSet.
        /// </summary>
        public static PENVISUALIZATION PenVisualization
        {
            get
            {
                if (TryPenVisualizationGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get PenVisualization");
                }

                return result;
            }
            set
            {
                if (TryPenVisualizationSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set PenVisualization");
                }
            }
        }

        /// <summary>
        /// Boolean written through uiParam; read with a nonzero test.
        /// </summary>
        public static bool PowerOffActive
        {
            get
            {
                if (TryPowerOffActiveGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get PowerOffActive");
                }

                return result;
            }
            set
            {
                if (TryPowerOffActiveSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set PowerOffActive");
                }
            }
        }

        /// <summary>
        /// Int32 timeout read from a 4-byte buffer and written as uiParam.
        /// </summary>
        public static int PowerOffTimeout
        {
            get
            {
                if (TryPowerOffTimeoutGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get PowerOffTimeout");
                }

                return result;
            }
            set
            {
                if (TryPowerOffTimeoutSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set PowerOffTimeout");
                }
            }
        }

        /// <summary>
        /// Boolean written through uiParam; read with a nonzero test.
        /// </summary>
        public static bool ScreenReader
        {
            get
            {
                if (TryScreenReaderGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get ScreenReader");
                }

                return result;
            }
            set
            {
                if (TryScreenReaderSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set ScreenReader");
                }
            }
        }

        /// <summary>
        /// Backed by the SCREENSAVEACTIVE actions; Boolean in uiParam on write and a nonzero test
        /// on read.
        /// </summary>
        public static bool ScreenSaverEnabled
        {
            get
            {
                if (TryScreenSaverEnabledGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get ScreenSaverEnabled");
                }

                return result;
            }
            set
            {
                if (TryScreenSaverEnabledSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set ScreenSaverEnabled");
                }
            }
        }

        /// <summary>
        /// Read-only: only a Try...Get exists for this action, so there is no setter to call.
        /// </summary>
        public static bool ScreenSaverRunning
        {
            get
            {
                if (TryScreenSaverRunningGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get ScreenSaverRunning");
                }

                return result;
            }
        }

        /// <summary>
        /// Int32 read from a 4-byte buffer and written as uiParam.
        /// </summary>
        public static int ScreenSaverTimeout
        {
            get
            {
                if (TryScreenSaverTimeoutGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get ScreenSaverTimeout");
                }

                return result;
            }
            set
            {
                if (TryScreenSaverTimeoutSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set ScreenSaverTimeout");
                }
            }
        }

        /// <summary>
        /// Boolean in uiParam on write, nonzero test on read.
        /// </summary>
        public static bool ScreenSaveSecure
        {
            get
            {
                if (TryScreenSaveSecureGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get ScreenSaveSecure");
                }

                return result;
            }
            set
            {
                if (TryScreenSaveSecureSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set ScreenSaveSecure");
                }
            }
        }

        /// <summary>
        /// Boolean written through pvParam; read with a nonzero test.
        /// </summary>
        public static bool SelectionFade
        {
            get
            {
                if (TrySelectionFadeGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get SelectionFade");
                }

                return result;
            }
            set
            {
                if (TrySelectionFadeSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set SelectionFade");
                }
            }
        }

        /// <summary>
        /// Boolean in uiParam on write, nonzero test on read.
        /// </summary>
        public static bool ShowImeUi
        {
            get
            {
                if (TryShowImeUiGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get ShowImeUi");
                }

                return result;
            }
            set
            {
                if (TryShowImeUiSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set ShowImeUi");
                }
            }
        }

        /// <summary>
        /// Same Boolean shapes as ShowImeUi.
        /// </summary>
        public static bool ShowSounds
        {
            get
            {
                if (TryShowSoundsGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get ShowSounds");
                }

                return result;
            }
            set
            {
                if (TryShowSoundsSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set ShowSounds");
                }
            }
        }

        /// <summary>
        /// Boolean in uiParam on write; any nonzero Int32 reads as true.
        /// </summary>
        public static bool SnapSizing
        {
            get
            {
                if (TrySnapSizingGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get SnapSizing");
                }

                return result;
            }
            set
            {
                if (TrySnapSizingSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set SnapSizing");
                }
            }
        }

        /// <summary>
        /// Boolean in uiParam on write; any nonzero Int32 reads as true.
        /// </summary>
        public static bool SnapToDefaultButton
        {
            get
            {
                if (TrySnapToDefaultButtonGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get SnapToDefaultButton");
                }

                return result;
            }
            set
            {
                if (TrySnapToDefaultButtonSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set SnapToDefaultButton");
                }
            }
        }

        /// <summary>
        /// Boolean in uiParam on write, nonzero test on read.
        /// </summary>
        public static bool SpeechRecognition
        {
            get
            {
                if (TrySpeechRecognitionGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get SpeechRecognition");
                }

                return result;
            }
            set
            {
                if (TrySpeechRecognitionSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set SpeechRecognition");
                }
            }
        }

        /// <summary>
        /// Internal struct setting: cbSize is preset on a STICKYKEYS before the read, and the write
        /// sends the caller's copy with its size in uiParam.
        /// </summary>
        internal static STICKYKEYS StickyKeys
        {
            get
            {
                if (TryStickyKeysGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get StickyKeys");
                }

                return result;
            }
            set
            {
                if (TryStickyKeysSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set StickyKeys");
                }
            }
        }

        /// <summary>
        /// Internal, shaped like StickyKeys but for TOGGLEKEYS.
        /// </summary>
        internal static TOGGLEKEYS ToggleKeys
        {
            get
            {
                if (TryToggleKeysGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get ToggleKeys");
                }

                return result;
            }
            set
            {
                if (TryToggleKeysSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set ToggleKeys");
                }
            }
        }

        /// <summary>
        /// Boolean written through pvParam; read with a nonzero test.
        /// </summary>
        public static bool ToolTipAnimation
        {
            get
            {
                if (TryToolTipAnimationGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get ToolTipAnimation");
                }

                return result;
            }
            set
            {
                if (TryToolTipAnimationSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set ToolTipAnimation");
                }
            }
        }

        /// <summary>
        /// An Int32, not a Boolean: read from a 4-byte buffer and written as uiParam.
        /// </summary>
        public static int ToolTipFade
        {
            get
            {
                if (TryToolTipFadeGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get ToolTipFade");
                }

                return result;
            }
            set
            {
                if (TryToolTipFadeSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set ToolTipFade");
                }
            }
        }

        /// <summary>
        /// Boolean written through pvParam; read with a nonzero test.
        /// </summary>
        public static bool UiEffects
        {
            get
            {
                if (TryUiEffectsGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get UiEffects");
                }

                return result;
            }
            set
            {
                if (TryUiEffectsSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set UiEffects");
                }
            }
        }

        /// <summary>
        /// Int32 timeout read from a 4-byte buffer and written as uiParam.
        /// </summary>
        public static int WaitToKillServiceTimeout
        {
            get
            {
                if (TryWaitToKillServiceTimeoutGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get WaitToKillServiceTimeout");
                }

                return result;
            }
            set
            {
                if (TryWaitToKillServiceTimeoutSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set WaitToKillServiceTimeout");
                }
            }
        }

        /// <summary>
        /// Int32 timeout handled like WaitToKillServiceTimeout.
        /// </summary>
        public static int WaitToKillTimeout
        {
            get
            {
                if (TryWaitToKillTimeoutGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get WaitToKillTimeout");
                }

                return result;
            }
            set
            {
                if (TryWaitToKillTimeoutSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set WaitToKillTimeout");
                }
            }
        }

        /// <summary>
        /// Int32 read from a 4-byte buffer and written as uiParam.
        /// </summary>
        public static int WheelScrollChars
        {
            get
            {
                if (TryWheelScrollCharsGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get WheelScrollLines");
                }

                return result;
            }
            set
            {
                if (TryWheelScrollCharsSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set WheelScrollLines");
                }
            }
        }

        /// <summary>
        /// Int32 read from a 4-byte buffer and written as uiParam.
        /// </summary>
        public static int WheelScrollLines
        {
            get
            {
                if (TryWheelScrollLinesGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get WheelScrollLines");
                }

                return result;
            }
            set
            {
                if (TryWheelScrollLinesSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set WheelScrollLines");
                }
            }
        }

        /// <summary>
        /// Boolean in uiParam on write, nonzero test on read.
        /// </summary>
        public static bool WinArranging
        {
            get
            {
                if (TryWinArrangingGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get WinArranging");
                }

                return result;
            }
            set
            {
                if (TryWinArrangingSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set WinArranging");
                }
            }
        }

        /// <summary>
        /// RECT read from a default-initialised structure with its marshalled size in uiParam; the
        /// write sends a marshalled copy of the caller's rectangle with that size.
        /// </summary>
        public static RECT WorkArea
        {
            get
            {
                if (TryWorkAreaGet(out var result) == false)
                {
                    throw new InvalidOperationException("Unable to get WorkArea");
                }

                return result;
            }
            set
            {
                if (TryWorkAreaSet(SPIF.NONE, value) == false)
                {
                    throw new InvalidOperationException("Unable to set WorkArea");
                }
            }
        }

        /// <summary>
        /// Attempts to get the AccessTimeout at the current time, translated
        /// into an ACCESSTIMEOUT structure
        /// </summary>
        /// <param name="result">Receives the value is the get is successful, undefined otherwise</param>
        /// <remarks>
        /// <para>
        /// Retrieves the time-out value, in milliseconds, that indicates
        /// how soon a time-out prompt appears after a keyboard or mouse action to
        /// notify the user that accessibility features are about to time-out.
        /// A warning sound also is played if the SoundSentryEvent sound event
        /// is associated with a sound.
        /// </para>
        /// <para>
        /// The ACCESSTIMEOUT structure contains time-out information.
        /// </para>
        /// <para>
        /// Constants used for the dwFlags field of the ACCESSTIMEOUT structure
        /// also are defined.
        /// </para>
        /// <para>
        /// Win9x/NT4.0 and higher: To enable or disable an accessibility feature,
        /// set the appropriate bits in the dwFlags member of the structure
        /// that the accessibility feature uses.
        /// In addition, use SPI_SETACCESSTIMEOUT to specify the time to display
        /// the time-out dialog as well as specify exactly what would be done
        /// to timeout the dialog.
        /// For example, you can require the confirmation (ATF_TIMEOUTON)
        /// which would play a warning sound and display a message box.
        /// If the user does not respond in time, accessibility flag bits would
        /// be turned off in the accessibility structure.
        /// </para>
        /// <para>
        /// An application's or user's notification requirements may be different
        /// from the time-out resets for a feature.
        /// For example, the user could set the time-out resets for StickyKeys to
        /// expire after 30 seconds.
        /// However, an application might set the time-out for the time-out dialog
        /// to six seconds.
        /// In this case, the six seconds are first counted down.
        /// If the user does not respond, the standard sound is played, and
        /// the message box is shown.
        /// If the user does not respond within the remaining 24 seconds,
        /// the StickyKeys feature is turned off.
        /// </para>
        /// </remarks>
        internal static bool TryAccessTimeoutGet(out ACCESSTIMEOUT result)
        {
            // cbSize is filled from Marshal.SizeOf before TryStructGet copies this structure into
            // the unmanaged buffer, so the buffer the OS receives already states its own length;
            // the OS-filled copy then comes back in result.
            var initial = new ACCESSTIMEOUT
            {
                cbSize = Marshal.SizeOf(typeof(ACCESSTIMEOUT))
            };
            return TryStructGet(SPI.GETACCESSTIMEOUT, ref initial, out result);
        }

        /// <summary>
        /// Sends the caller's structure unchanged; cbSize is not recomputed here, so a structure
        /// built by hand needs it filled first.
        /// </summary>
        internal static bool TryAccessTimeoutSet(SPIF winIni, ACCESSTIMEOUT value)
        {
            return TryStructSet(SPI.SETACCESSTIMEOUT, winIni, value);
        }

        /// <summary>
        /// Attempts to get the active window tracking value at the
        /// current time
        /// </summary>
        /// <param name="result">Receives the active window tracking value
        /// if the get method is successful, undefined otherwise</param>
        public static bool TryActiveWindowTrackingGet(out bool result)
        {
            return TryBooleanGet(SPI.GETACTIVEWINDOWTRACKING, out result);
        }

        /// <summary>
        /// Routes to the pvParam overload rather than TryBooleanSet, so the flag is the pointer
        /// value itself and uiParam is 0.
        /// </summary>
        public static bool TryActiveWindowTrackingSet(SPIF winIni, bool value)
        {
            return TryPvParamSet(SPI.SETACTIVEWINDOWTRACKING, winIni, value);
        }

        public static bool TryActiveWindowTrackingTimeoutGet(out int result)
        {
            return TryInt32Get(SPI.GETACTIVEWNDTRKTIMEOUT, out result);
        }

        public static bool TryActiveWindowTrackingTimeoutSet(SPIF winIni, int value)
        {
            return TryInt32Set(SPI.SETACTIVEWNDTRKTIMEOUT, winIni, value);
        }

        public static bool TryActiveWindowTrackingZOrderGet(out bool result)
        {
            // Reads the Z-order behavior of active window tracking.
            return TryBooleanGet(SPI.GETACTIVEWNDTRKZORDER, out result);
        }

        public static bool TryActiveWindowTrackingZOrderSet(SPIF winIni, bool value)
        {
            // Writes the Z-order behavior of active window tracking.
            return TryPvParamSet(SPI.SETACTIVEWNDTRKZORDER, winIni, value);
        }

        internal static bool TryAnimationGet(out ANIMATIONINFO result)
        {
            var initial = new ANIMATIONINFO
            {
                cbSize = Marshal.SizeOf(typeof(ANIMATIONINFO))
            };
            return TryStructGet(SPI.GETANIMATION, ref initial, out result);
        }

        internal static bool TryAnimationSet(SPIF winIni, ANIMATIONINFO value)
        {
            return TryStructSet(SPI.SETANIMATION, winIni, value);
        }

        public static bool TryAudioDescriptionGet(out bool result)
        {
            return TryBooleanGet(SPI.GETAUDIODESCRIPTION, out result);
        }

        public static bool TryAudioDescriptionSet(SPIF winIni, bool value)
        {
            return TryBooleanSet(SPI.SETAUDIODESCRIPTION, winIni, value);
        }

        public static bool TryBeepGet(out bool result)
        {
            return TryBooleanGet(SPI.GETBEEP, out result);
        }

        public static bool TryBeepSet(SPIF winIni, bool value)
        {
            return TryBooleanSet(SPI.SETBEEP, winIni, value);
        }

        public static bool TryBlockSendInputResetsGet(out bool result)
        {
            return TryBooleanGet(SPI.GETBLOCKSENDINPUTRESETS, out result);
        }

        public static bool TryBlockSendInputResetsSet(SPIF winIni, bool value)
        {
            return TryBooleanSet(SPI.SETBLOCKSENDINPUTRESETS, winIni, value);
        }

        /// <summary>
        /// Reads through TryGet with uiParam 0 and a 4-byte buffer, then treats the Int32 as a
        /// flag: 0 gives false and any other value, such as 1 or 2, gives true. On failure result
        /// is false, the default for bool.
        /// </summary>
        private static bool TryBooleanGet(SPI action, out bool result)
        {
            return TryGet(action, 0, 4, x => MarshalIntPtr.ReadInt32(x) != 0, out result);
        }

        /// <summary>
        /// Sends 1 or 0 as uiParam and passes a null object, so TrySet takes its no-buffer branch
        /// and pvParam is IntPtr.Zero. Actions that read their flag from pvParam use TryPvParamSet
        /// instead.
        /// </summary>
        private static bool TryBooleanSet(SPI action, SPIF winIni, bool value)
        {
            return TrySet(action, winIni, value ? 1 : 0, null);
        }

        public static bool TryBorderGet(out int result)
        {
            return TryInt32Get(SPI.GETBORDER, out result);
        }

        public static bool TryBorderSet(SPIF winIni, int value)
        {
            return TryInt32Set(SPI.SETBORDER, winIni, value);
        }

        /// <summary>
        /// A handle-sized buffer is allocated, as the system writes a handle-sized value, and only
        /// its first byte is read, so higher bytes of a wider OS value are never seen.
        /// </summary>
        private static bool TryByteGet(SPI action, out byte result)
        {
            return TryGet(action, 0, IntPtr.Size, x => MarshalIntPtr.ReadByte(x), out result);
        }

        /// <summary>
        /// Boxes the byte into the object overload of TrySet with uiParam 0; since that object is
        /// not null, it is copied into an unmanaged block sized by Marshal.SizeOf and the block's
        /// address goes in pvParam for the call.
        /// </summary>
        private static bool TryByteSet(SPI action, SPIF winIni, byte value)
        {
            return TrySet(action, winIni, 0, value);
        }

        public static bool TryCaretWidthGet(out int result)
        {
            return TryInt32Get(SPI.GETCARETWIDTH, out result);
        }

        public static bool TryCaretWidthSet(SPIF winIni, int value)
        {
            return TryInt32Set(SPI.SETCARETWIDTH, winIni, value);
        }

        public static bool TryClearTypeGet(out bool result)
        {
            return TryBooleanGet(SPI.GETCLEARTYPE, out result);
        }

        public static bool TryClearTypeSet(SPIF winIni, bool value)
        {
            return TryBooleanSet(SPI.SETCLEARTYPE, winIni, value);
        }

        public static bool TryClientAreaAnimationGet(out bool result)
        {
            return TryBooleanGet(SPI.GETCLIENTAREAANIMATION, out result);
        }

        public static bool TryClientAreaAnimationSet(SPIF winIni, bool value)
        {
            return TryBooleanSet(SPI.SETCLIENTAREAANIMATION, winIni, value);
        }

        public static bool TryComboBoxAnimationGet(out bool result)
        {
            return TryBooleanGet(SPI.GETCOMBOBOXANIMATION, out result);
        }

        public static bool TryComboBoxAnimationSet(SPIF winIni, bool value)
        {
            return TryPvParamSet(SPI.SETCOMBOBOXANIMATION, winIni, value);
        }

        public static bool TryContactVisualizationGet(out CONTACTVISUALIZATION result)
        {
            return TryEnumGet(SPI.GETCONTACTVISUALIZATION, out result);
        }

        public static bool TryContactVisualizationSet(SPIF winIni, CONTACTVISUALIZATION value)
        {
            return TryEnumSet(SPI.SETCONTACTVISUALIZATION, winIni, value);
        }

        public static bool TryCursorShadowGet(out bool result)
        {
            return TryBooleanGet(SPI.GETCURSORSHADOW, out result);
        }

        public static bool TryCursorShadowSet(SPIF winIni, bool value)
        {
            return TryPvParamSet(SPI.SETCURSORSHADOW, winIni, value);
        }

        /// <summary>
        /// Carries no value: uiParam is 0 and pvParam is null, so only the action code and the
        /// winIni flags reach the OS.
        /// </summary>
        public static bool TryCursorsSet(SPIF winIni)
        {
            return TryNullSet(SPI.SETCURSORS, winIni);
        }

        public static bool TryDefaultInputLanguageGet(out byte result)
        {
            return TryByteGet(SPI.GETDEFAULTINPUTLANG, out result);
        }

        public static bool TryDefaultInputLanguageSet(SPIF winIni, byte value)
        {
            return TryByteSet(SPI.SETDEFAULTINPUTLANG, winIni, value);
        }

        /// <summary>
        /// Set-only with no property; the Int32 goes in uiParam with a null pvParam.
        /// </summary>
        public static bool TryDesktopPatternSet(SPIF winIni, int value)
        {
            return TryInt32Set(SPI.SETDESKPATTERN, winIni, value);
        }

        public static bool TryDesktopWallpaperGet(out string result)
        {
            // The path is read as UTF-16, as SystemParametersInfoW writes it, into a 522-byte
            // buffer and cut at the first NUL.
            return TryStringGet(SPI.GETDESKWALLPAPER, Encoding.Unicode, out result);
        }

        public static bool TryDesktopWallpaperSet(SPIF winIni, string value)
        {
            // The path is encoded as UTF-16, as SystemParametersInfoW reads it, and passed through
            // pvParam.
            return TryStringSet(SPI.SETDESKWALLPAPER, winIni, Encoding.Unicode, value);
        }

        public static bool TryDisableOverlappedContentGet(out bool result)
        {
            return TryBooleanGet(SPI.GETDISABLEOVERLAPPEDCONTENT, out result);
        }

        public static bool TryDisableOverlappedContentSet(SPIF winIni, bool value)
        {
            return TryBooleanSet(SPI.SETDISABLEOVERLAPPEDCONTENT, winIni, value);
        }

        public static bool TryDockMovingGet(out bool result)
        {
            return TryBooleanGet(SPI.GETDOCKMOVING, out result);
        }

        public static bool TryDockMovingSet(SPIF winIni, bool value)
        {
            return TryBooleanSet(SPI.SETDOCKMOVING, winIni, value);
        }

        public static bool TryDoubleClickHeightSet(SPIF winIni, int value)
        {
            return TryInt32Set(SPI.SETDOUBLECLKHEIGHT, winIni, value);
        }

        /// <summary>
        /// Set-only; no getter or property exists here for the double-click time, and the value
        /// goes in uiParam.
        /// </summary>
        public static bool TryDoubleClickTimeSet(SPIF winIni, int value)
        {
            return TryInt32Set(SPI.SETDOUBLECLICKTIME, winIni, value);
        }

        public static bool TryDoubleClickWidthSet(SPIF winIni, int value)
        {
            return TryInt32Set(SPI.SETDOUBLECLKWIDTH, winIni, value);
        }

        public static bool TryDragFromMaximizeGet(out bool result)
        {
            return TryBooleanGet(SPI.GETDRAGFROMMAXIMIZE, out result);
        }

        public static bool TryDragFromMaximizeSet(SPIF winIni, bool value)
        {
            return TryBooleanSet(SPI.SETDRAGFROMMAXIMIZE, winIni, value);
        }

        public static bool TryDragFullWindowsGet(out bool result)
        {
            return TryBooleanGet(SPI.GETDRAGFULLWINDOWS, out result);
        }

        public static bool TryDragFullWindowsSet(SPIF winIni, bool value)
        {
            return TryBooleanSet(SPI.SETDRAGFULLWINDOWS, winIni, value);
        }

        /// <summary>
        /// Set-only drag size, sent as uiParam with a null pvParam.
        /// </summary>
        public static bool TryDragHeightSet(SPIF winIni, int value)
        {
            return TryInt32Set(SPI.SETDRAGHEIGHT, winIni, value);
        }

        /// <summary>
        /// Set-only drag size, sent the same way as TryDragHeightSet.
        /// </summary>
        public static bool TryDragWidthSet(SPIF winIni, int value)
        {
            return TryInt32Set(SPI.SETDRAGWIDTH, winIni, value);
        }

        public static bool TryDropShadowGet(out bool result)
        {
            return TryBooleanGet(SPI.GETDROPSHADOW, out result);
        }

        public static bool TryDropShadowSet(SPIF winIni, bool value)
        {
            return TryPvParamSet(SPI.SETDROPSHADOW, winIni, value);
        }

        /// <summary>
        /// Reads the setting as an Int32 and converts it to T; on failure result is default(T),
        /// which for an enum is its zero value. Public, unlike the matching TryEnumSet.
        /// </summary>
        public static bool TryEnumGet<T>(SPI action, out T result) where T : struct, IConvertible
        {
            var status = TryInt32Get(action, out var value);
            // The box-then-unbox cast succeeds when T is int or an enum whose underlying type is
            // int; any other T makes the unboxing throw InvalidCastException after a successful
            // native call.
            result = status ? (T)(object)value : default(T);
            return status;
        }

        /// <summary>
        /// Converts through IConvertible.ToInt32 with a null format provider and sends the number
        /// as uiParam; an enum value whose underlying number is 2 is sent as uiParam 2.
        /// </summary>
        private static bool TryEnumSet<T>(SPI action, SPIF winIni, T value) where T : struct, IConvertible
        {
            return TryInt32Set(action, winIni, value.ToInt32(null));
        }

        public static bool TryFilterKeysGet(out FILTERKEYS result)
        {
            // cbSize is preset from Marshal.SizeOf, as for the other size-prefixed structures,
            // before TryStructGet copies it out.
            var initial = new FILTERKEYS
            {
                cbSize = Marshal.SizeOf(typeof(FILTERKEYS))
            };
            return TryStructGet(SPI.GETFILTERKEYS, ref initial, out result);
        }

        public static bool TryFilterKeysSet(SPIF winIni, FILTERKEYS value)
        {
            return TryStructSet(SPI.SETFILTERKEYS, winIni, value);
        }

        public static bool TryFlatMenuGet(out bool result)
        {
            return TryBooleanGet(SPI.GETFLATMENU, out result);
        }

        public static bool TryFlatMenuSet(SPIF winIni, bool value)
        {
            return TryPvParamSet(SPI.SETFLATMENU, winIni, value);
        }

        public static bool TryFocusBorderHeightGet(out int result)
        {
            return TryInt32Get(SPI.GETFOCUSBORDERHEIGHT, out result);
        }

        public static bool TryFocusBorderHeightSet(SPIF winIni, int value)
        {
            return TryInt32Set(SPI.SETFOCUSBORDERHEIGHT, winIni, value);
        }

        public static bool TryFocusBorderWidthGet(out int result)
        {
            return TryInt32Get(SPI.GETFOCUSBORDERWIDTH, out result);
        }

        public static bool TryFocusBorderWidthSet(SPIF winIni, int value)
        {
            return TryInt32Set(SPI.SETFOCUSBORDERWIDTH, winIni, value);
        }

        public static bool TryFontSmoothingContrastGet(out int result)
        {
            return TryInt32Get(SPI.GETFONTSMOOTHINGCONTRAST, out result);
        }

        public static bool TryFontSmoothingContrastSet(SPIF winIni, int value)
        {
            return TryInt32Set(SPI.SETFONTSMOOTHINGCONTRAST, winIni, value);
        }

        public static bool TryFontSmoothingGet(out bool result)
        {
            return TryBooleanGet(SPI.GETFONTSMOOTHING, out result);
        }

        public static bool TryFontSmoothingSet(SPIF winIni, bool value)
        {
            return TryBooleanSet(SPI.SETFONTSMOOTHING, winIni, value);
        }

        public static bool TryFontSmoothingTypeGet(out uint result)
        {
            return TryUInt32Get(SPI.GETFONTSMOOTHINGTYPE, out result);
        }

        public static bool TryFontSmoothingTypeSet(SPIF winIni, uint value)
        {
            return TryUInt32Set(SPI.SETFONTSMOOTHINGTYPE, winIni, value);
        }

        public static bool TryForegroundFlashCountGet(out int result)
        {
            return TryInt32Get(SPI.GETFOREGROUNDFLASHCOUNT, out result);
        }

        public static bool TryForegroundFlashCountSet(SPIF winIni, int value)
        {
            return TryInt32Set(SPI.SETFOREGROUNDFLASHCOUNT, winIni, value);
        }

        public static bool TryForegroundLockTimeoutGet(out int result)
        {
            return TryInt32Get(SPI.GETFOREGROUNDLOCKTIMEOUT, out result);
        }

        /// <summary>
        /// Wraps the number in an IntPtr for pvParam with uiParam 0, not in uiParam as TryInt32Set
        /// would; in a 64-bit process a negative value is sign-extended to 64 bits.
        /// </summary>
        public static bool TryForegroundLockTimeoutSet(SPIF winIni, int value)
        {
            return TryPvParamSet(SPI.SETFOREGROUNDLOCKTIMEOUT, winIni, new IntPtr(value));
        }

        public static bool TryGestureVisualizationGet(out GESTUREVISUALIZATION result)
        {
            return TryEnumGet(SPI.GETGESTUREVISUALIZATION, out result);
        }

        public static bool TryGestureVisualizationSet(SPIF winIni, GESTUREVISUALIZATION value)
        {
            return TryEnumSet(SPI.SETGESTUREVISUALIZATION, winIni, value);
        }

        /// <summary>
        /// Shared read path for the Boolean, byte, Int32, UInt32, string and array getters:
        /// allocates size bytes of unmanaged memory, hands its address to the OS as pvParam with
        /// param as uiParam, and converts the buffer only when the call returns true. The delegate
        /// decides how many bytes are read, so size must cover them; TryBooleanGet allocates 4 and
        /// reads 4.
        /// </summary>
        private static bool TryGet<T>(SPI action, int param, int size, Func<IntPtr, T> getValueDelegate, out T result)
        {
            bool status;
            var ptr = Marshal.AllocHGlobal(size);
            try
            {
                // Reads never take winIni flags from callers, so SPIF.NONE is fixed here.
                status = Win32.SystemParametersInfo(action, param, ptr, SPIF.NONE);
                // AllocHGlobal does not zero the block, so it is only converted when the OS
                // reported success; a failed call yields default(T) instead of reading unfilled
                // memory.
                result = status ? getValueDelegate(ptr) : default(T);
            }
            finally
            {
                // Freed in finally so the block is released even when the delegate throws, for
                // example while decoding a string.
                Marshal.FreeHGlobal(ptr);
            }

            return status;
        }

        public static bool TryGradientCaptionsGet(out bool result)
        {
            return TryBooleanGet(SPI.GETGRADIENTCAPTIONS, out result);
        }

        public static bool TryGradientCaptionsSet(SPIF winIni, bool value)
        {
            return TryPvParamSet(SPI.SETGRADIENTCAPTIONS, winIni, value);
        }

        public static bool TryGridGranularityGet(out int result)
        {
            return TryInt32Get(SPI.GETGRIDGRANULARITY, out result);
        }

        public static bool TryGridGranularitySet(SPIF winIni, int value)
        {
            return TryInt32Set(SPI.SETGRIDGRANULARITY, winIni, value);
        }

        /// <summary>
        /// Attempts to retrieve information about the HighContrast accessibility
        /// feature.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Retrieves information about the HighContrast accessibility feature.
        /// </para>
        /// <para>
        /// The HIGHCONTRAST structure contains information about the HighContrast
        /// accessibility feature.
        /// </para>
        /// <para>
        /// Win9x/NT4.0 and higher:
        /// While SystemParametersInfo returns TRUE when you attempt
        /// to Get/SetHighContrast under NT, it does not put the requested
        /// information into your structure.
        /// High contrast support was added to the Microsoft® Windows® 2000
        /// User32.dll. However, the new features cannot be set on
        /// Windows NT® version 4.0 or Microsoft® Windows® 95/98/Me.
        /// If the operating system does not support a flag, the
        /// corresponding value will be ignored.
        /// </para>
        /// <para>
        /// Therefore, scenarios where your program might Get
        /// and Set all the SPI_X values handled by the system,
        /// retaining those numbers and reinserting them later,
        /// will cause the high contrast information to NOT be retained
        /// because they do not appear in the structure. Instead,
        /// when the system Sets the structure under NT, the information
        /// will end up empty. As you might imagine, the empty
        /// structure will not fit with the reset of the information
        /// you are trying to restore, and will be rejected....
        /// you will get a failure for one or more of the settings.
        /// </para>
        /// </remarks>
        public static bool TryHighContrastGet(out HIGHCONTRAST result)
        {
            // Checked before any allocation, so in a 64-bit process no native call is made and
            // NotSupportedException reaches the caller, including through the HighContrast
            // property.
            if (IntPtr.Size == 8)
            {
                throw new NotSupportedException();
            }

            // cbSize preset from Marshal.SizeOf, as for the other size-prefixed structures.
            var initial = new HIGHCONTRAST
            {
                cbSize = Marshal.SizeOf(typeof(HIGHCONTRAST))
            };
            return TryStructGet(SPI.GETHIGHCONTRAST, ref initial, out result);
        }

        public static bool TryHighContrastSet(SPIF winIni, HIGHCONTRAST value)
        {

            // The same pointer-size check as the getter, done before the value is marshalled.
            if (IntPtr.Size == 8)
            {
                throw new NotSupportedException();
            }

            return TryStructSet(SPI.SETHIGHCONTRAST, winIni, value);
        }

        public static bool TryHotTrackingGet(out bool result)
        {
            return TryBooleanGet(SPI.GETHOTTRACKING, out result);
        }

        public static bool TryHotTrackingSet(SPIF winIni, bool value)
        {
            return TryPvParamSet(SPI.SETHOTTRACKING, winIni, value);
        }

        public static bool TryHungAppTimeoutGet(out int result)
        {
            return TryInt32Get(SPI.GETHUNGAPPTIMEOUT, out result);
        }

        public static bool TryHungAppTimeoutSet(SPIF winIni, int value)
        {
            return TryInt32Set(SPI.SETHUNGAPPTIMEOUT, winIni, value);
        }

        /// <summary>
        /// Passes a 4-byte buffer as pvParam; that non-null pvParam is what separates this read
        /// from the write below, which uses the same action code.
        /// </summary>
        public static bool TryIconHorizontalSpacingGet(out int result)
        {
            return TryInt32Get(SPI.ICONHORIZONTALSPACING, out result);
        }

        /// <summary>
        /// Calls SystemParametersInfo directly with the value as uiParam and IntPtr.Zero as
        /// pvParam, the same shape TryInt32Set would produce.
        /// </summary>
        public static bool TryIconHorizontalSpacingSet(SPIF winIni, int value)
        {
            return Win32.SystemParametersInfo(SPI.ICONHORIZONTALSPACING, value, IntPtr.Zero, winIni);
        }

        /// <summary>
        /// Attempts to get the icon metric values.
        /// </summary>
        /// <remarks>
        /// Retrieves or sets the metrics associated with icons.
        /// The uiParam value must be the size of the ICONMETRICS structure,
        /// and the pvParam parameter must point to the ICONMETRICS structure.
        /// </remarks>
        /// <seealso cref="ICONMETRICS"/>
        public static bool TryIconMetricsGet(out ICONMETRICS result)
        {
            // cbSize preset from Marshal.SizeOf; the same size goes in uiParam inside
            // TryStructGet.
            var initial = new ICONMETRICS
            {
                cbSize = Marshal.SizeOf(typeof(ICONMETRICS))
            };
            return TryStructGet(SPI.GETICONMETRICS, ref initial, out result);
        }

        public static bool TryIconMetricsSet(SPIF winIni, ICONMETRICS value)
        {
            throw new NotImplementedException("This has not been fully implemented");
        }

        /// <summary>
        /// Like TryCursorsSet: uiParam 0 and a null pvParam, so only the action and winIni flags
        /// are sent.
        /// </summary>
        public static bool TryIconsSet(SPIF winIni)
        {
            return TryNullSet(SPI.SETICONS, winIni);
        }

        public static bool TryIconTitleLogFontGet(out LOGFONT result)
        {
            // LOGFONT gets no cbSize; TryStructGet still passes its marshalled size as uiParam.
            var initial = new LOGFONT();
            return TryStructGet(SPI.GETICONTITLELOGFONT, ref initial, out result);
        }

        public static bool TryIconTitleLogFontSet(SPIF winIni, LOGFONT value)
        {
            return TryStructSet(SPI.SETICONTITLELOGFONT, winIni, value);
        }

        public static bool TryIconTitleWrapGet(out bool result)
        {
            return TryBooleanGet(SPI.GETICONTITLEWRAP, out result);
        }

        public static bool TryIconTitleWrapSet(SPIF winIni, bool value)
        {
            return TryBooleanSet(SPI.SETICONTITLEWRAP, winIni, value);
        }

        public static bool TryIconVerticalSpacingGet(out int result)
        {
            return TryInt32Get(SPI.ICONVERTICALSPACING, out result);
        }

        /// <summary>
        /// Same direct call shape as TryIconHorizontalSpacingSet: value in uiParam, IntPtr.Zero in
        /// pvParam.
        /// </summary>
        public static bool TryIconVerticalSpacingSet(SPIF winIni, int value)
        {
            return Win32.SystemParametersInfo(SPI.ICONVERTICALSPACING, value, IntPtr.Zero, winIni);
        }

        /// <summary>
        /// Allocates 4 bytes per element and, after a successful call, copies size Int32 values
        /// out; for size 3 the buffer is 12 bytes. uiParam is 0, and a failed call leaves result
        /// null.
        /// </summary>
        private static bool TryInt32ArrayGet(SPI action, int size, out int[] result)
        {
            return TryGet(action, 0, 4 * size, x => MarshalIntPtr.ToArray<int>(x, size), out result);
        }

        /// <summary>
        /// The int[] argument selects the generic TrySet overload, which passes an unmanaged copy
        /// of the array as pvParam with uiParam 0.
        /// </summary>
        private static bool TryInt32ArraySet(SPI action, SPIF winIni, int[] value)
        {
            return TrySet(action, winIni, value);
        }


        /// <summary>
        /// Reads a signed 32-bit value from a 4-byte buffer with uiParam 0; a failed call leaves
        /// result at 0.
        /// </summary>
        private static bool TryInt32Get(SPI action, out int result)
        {
            return TryGet(action, 0, 4, x => MarshalIntPtr.ReadInt32(x), out result);
        }

        /// <summary>
        /// Sends the value as uiParam; the null object makes TrySet pass IntPtr.Zero as pvParam and
        /// allocate nothing.
        /// </summary>
        private static bool TryInt32Set(SPI action, SPIF winIni, int value)
        {
            return TrySet(action, winIni, value, null);
        }

        /// <summary>
        /// Writes the value itself as pvParam, with uiParam 0, for the actions that read their
        /// value from pvParam.
        /// </summary>
        private static bool TryPvParamSet(SPI action, SPIF winIni, IntPtr value)
        {
            return Win32.SystemParametersInfo(action, 0, value, winIni);
        }

        /// <summary>
        /// Writes a Boolean as 1 or 0 in pvParam, with uiParam 0.
        /// </summary>
        private static bool TryPvParamSet(SPI action, SPIF winIni, bool value)
        {
            return TryPvParamSet(action, winIni, new IntPtr(value ? 1 : 0));
        }

        public static bool TryKeyboardDelayGet(out int result)
        {
            return TryInt32Get(SPI.GETKEYBOARDDELAY, out result);
        }

        public static bool TryKeyboardDelaySet(SPIF winIni, int value)
        {
            return TryInt32Set(SPI.SETKEYBOARDDELAY, winIni, value);
        }

        public static bool TryKeyboardPreferenceGet(out bool result)
        {
            return TryBooleanGet(SPI.GETKEYBOARDPREF, out result);
        }

        public static bool TryKeyboardPreferenceSet(SPIF winIni, bool value)
        {
            return TryBooleanSet(SPI.SETKEYBOARDPREF, winIni, value);
        }

        public static bool TryKeyboardSpeedGet(out uint result)
        {
            return TryUInt32Get(SPI.GETKEYBOARDSPEED, out result);
        }

        public static bool TryKeyboardSpeedSet(SPIF winIni, uint value)
        {
            return TryUInt32Set(SPI.SETKEYBOARDSPEED, winIni, value);
        }

        /// <summary>
        /// Set-only Boolean, sent as 1 or 0 in uiParam.
        /// </summary>
        public static bool TryLanguageToggleSet(SPIF winIni, bool value)
        {
            return TryBooleanSet(SPI.SETLANGTOGGLE, winIni, value);
        }

        public static bool TryListBoxSmoothScrollingGet(out bool result)
        {
            return TryBooleanGet(SPI.GETLISTBOXSMOOTHSCROLLING, out result);
        }

        public static bool TryListBoxSmoothScrollingSet(SPIF winIni, bool value)
        {
            return TryPvParamSet(SPI.SETLISTBOXSMOOTHSCROLLING, winIni, value);
        }

        public static bool TryLowPowerActiveGet(out bool result)
        {
            return TryBooleanGet(SPI.GETLOWPOWERACTIVE, out result);
        }

        public static bool TryLowPowerActiveSet(SPIF winIni, bool value)
        {
            return TryBooleanSet(SPI.SETLOWPOWERACTIVE, winIni, value);
        }

        public static bool TryLowPowerTimeoutGet(out int result)
        {
            return TryInt32Get(SPI.GETLOWPOWERTIMEOUT, out result);
        }

        public static bool TryLowPowerTimeoutSet(SPIF winIni, int value)
        {
            return TryInt32Set(SPI.SETLOWPOWERTIMEOUT, winIni, value);
        }

        public static bool TryMenuAnimationGet(out bool result)
        {
            return TryBooleanGet(SPI.GETMENUANIMATION, out result);
        }

        public static bool TryMenuAnimationSet(SPIF winIni, bool value)
        {
            return TryPvParamSet(SPI.SETMENUANIMATION, winIni, value);
        }

        public static bool TryMenuDropAlignmentGet(out bool result)
        {
            return TryBooleanGet(SPI.GETMENUDROPALIGNMENT, out result);
        }

        public static bool TryMenuDropAlignmentSet(SPIF winIni, bool value)
        {
            return TryBooleanSet(SPI.SETMENUDROPALIGNMENT, winIni, value);
        }

        public static bool TryMenuFadeGet(out bool result)
        {
            return TryBooleanGet(SPI.GETMENUFADE, out result);
        }

        public static bool TryMenuFadeSet(SPIF winIni, bool value)
        {
            return TryPvParamSet(SPI.SETMENUFADE, winIni, value);
        }

        public static bool TryMenuShowDelayGet(out int result)
        {
            return TryInt32Get(SPI.GETMENUSHOWDELAY, out result);
        }

        public static bool TryMenuShowDelaySet(SPIF winIni, int value)
        {
            return TryInt32Set(SPI.SETMENUSHOWDELAY, winIni, value);
        }

        /// <summary>
        /// Reads the KEYBOARDCUES action, which the MenuUnderlines name stands for in this class.
        /// </summary>
        public static bool TryMenuUnderlinesGet(out bool result)
        {
            return TryBooleanGet(SPI.GETKEYBOARDCUES, out result);
        }

        public static bool TryMenuUnderlinesSet(SPIF winIni, bool value)
        {
            // Writes the keyboard-cues action as 1 or 0 in pvParam.
            return TryPvParamSet(SPI.SETKEYBOARDCUES, winIni, value);
        }

        public static bool TryMessageDurationGet(out int result)
        {
            return TryInt32Get(SPI.GETMESSAGEDURATION, out result);
        }

        public static bool TryMessageDurationSet(SPIF winIni, int value)
        {
            return TryInt32Set(SPI.SETMESSAGEDURATION, winIni, value);
        }

        public static bool TryMinimizedMetricsGet(out MINIMIZEDMETRICS result)
        {
            // cbSize preset from Marshal.SizeOf before the structure is copied to unmanaged
            // memory.
            var initial = new MINIMIZEDMETRICS
            {
                cbSize = Marshal.SizeOf(typeof(MINIMIZEDMETRICS))
            };
            return TryStructGet(SPI.GETMINIMIZEDMETRICS, ref initial, out result);
        }

        public static bool TryMinimizedMetricsSet(SPIF winIni, MINIMIZEDMETRICS value)
        {
            return TryStructSet(SPI.SETMINIMIZEDMETRICS, winIni, value);
        }

        public static bool TryMinimumHitRadiusGet(out int result)
        {
            return TryInt32Get(SPI.GETMINIMUMHITRADIUS, out result);
        }

        public static bool TryMinimumHitRadiusSet(SPIF winIni, int value)
        {
            return TryInt32Set(SPI.SETMINIMUMHITRADIUS, winIni, value);
        }

        /// <summary>
        /// Set-only Boolean, sent as 1 or 0 in uiParam with a null pvParam.
        /// </summary>
        public static bool TryMouseButtonSwapSet(SPIF winIni, bool value)
        {
            return TryBooleanSet(SPI.SETMOUSEBUTTONSWAP, winIni, value);
        }

        public static bool TryMouseClickLockGet(out bool result)
        {
            return TryBooleanGet(SPI.GETMOUSECLICKLOCK, out result);
        }

        public static bool TryMouseClickLockSet(SPIF winIni, bool value)
        {
            return TryBooleanSet(SPI.SETMOUSECLICKLOCK, winIni, value);
        }

        public static bool TryMouseClickLockTimeoutGet(out int result)
        {
            return TryInt32Get(SPI.GETMOUSECLICKLOCKTIME, out result);
        }

        public static bool TryMouseClickLockTimeoutSet(SPIF winIni, int value)
        {
            return TryInt32Set(SPI.SETMOUSECLICKLOCKTIME, winIni, value);
        }

        /// <summary>
        /// Attempts to get the mouse docking threshold
        /// </summary>
        public static bool TryMouseDockThresholdGet(out int result)
        {
            return TryInt32Get(SPI.GETMOUSEDOCKTHRESHOLD, out result);
        }

        public static bool TryMouseDockThresholdSet(SPIF winIni, int value)
        {
            return TryInt32Set(SPI.SETMOUSEDOCKTHRESHOLD, winIni, value);
        }

        public static bool TryMouseDragOutThresholdGet(out int result)
        {
            return TryInt32Get(SPI.GETMOUSEDRAGOUTTHRESHOLD, out result);
        }

        public static bool TryMouseDragOutThresholdSet(SPIF winIni, int value)
        {
            return TryInt32Set(SPI.SETMOUSEDRAGOUTTHRESHOLD, winIni, value);
        }

        /// <summary>
        /// Reads three Int32 values in one call through a 12-byte buffer and spreads them over the
        /// out parameters in buffer order: index 0 to button1Threshold, 1 to button2Threshold, 2 to
        /// mouseSpeed.
        /// </summary>
        public static bool TryMouseGet(out int button1Threshold, out int button2Threshold, out int mouseSpeed)
        {
            bool result = TryInt32ArrayGet(SPI.GETMOUSE, 3, out var values);
            if (result)
            {
                button1Threshold = values[0];
                button2Threshold = values[1];
                mouseSpeed = values[2];
            }
            else
            {
                // Every out parameter must be assigned on every path, so a failed read sets all
                // three to 0.
                button1Threshold = 0;
                button2Threshold = 0;
                mouseSpeed = 0;
            }
            return result;
        }

        public static bool TryMouseHoverHeightGet(out int result)
        {
            return TryInt32Get(SPI.GETMOUSEHOVERHEIGHT, out result);
        }

        public static bool TryMouseHoverHeightSet(SPIF winIni, int value)
        {
            return TryInt32Set(SPI.SETMOUSEHOVERHEIGHT, winIni, value);
        }

        public static bool TryMouseHoverTimeGet(out uint result)
        {
            return TryUInt32Get(SPI.GETMOUSEHOVERTIME, out result);
        }

        public static bool TryMouseHoverTimeSet(SPIF winIni, uint value)
        {
            return TryUInt32Set(SPI.SETMOUSEHOVERTIME, winIni, value);
        }

        public static bool TryMouseHoverWidthGet(out int result)
        {
            return TryInt32Get(SPI.GETMOUSEHOVERWIDTH, out result);
        }

        public static bool TryMouseHoverWidthSet(SPIF winIni, int value)
        {
            return TryInt32Set(SPI.SETMOUSEHOVERWIDTH, winIni, value);
        }

        /// <summary>
        /// Attempts to get the mouse key settings.
        /// </summary>
        /// <param name="result">Receives the mouse key settings if the get action is successful,
        /// undefined otherwise.
        /// </param>
        /// <returns>True if the get action is succesful, false otherwise.</returns>
        public static bool TryMouseKeysGet(out MOUSEKEYS result)
        {
            // cbSize preset from Marshal.SizeOf, as for the other size-prefixed structures.
            var initial = new MOUSEKEYS
            {
                cbSize = Marshal.SizeOf(typeof(MOUSEKEYS))
            };
            return TryStructGet(SPI.GETMOUSEKEYS, ref initial, out result);
        }

        public static bool TryMouseKeysSet(SPIF winIni, MOUSEKEYS value)
        {
            return TryStructSet(SPI.SETMOUSEKEYS, winIni, value);
        }

        /// <summary>
        /// Packs the three values in the same order TryMouseGet unpacks them, so values read can be
        /// written back unchanged; the array travels as pvParam with uiParam 0.
        /// </summary>
        public static bool TryMouseSet(SPIF winIni, int button1Threshold, int button2Threshold, int mouseSpeed)
        {
            int[] values = new[]
            {
                button1Threshold,
                button2Threshold,
                mouseSpeed
            };
            return TryInt32ArraySet(SPI.SETMOUSE, winIni, values);
        }

        public static bool TryMouseSideMoveThresholdGet(out int result)
        {
            return TryInt32Get(SPI.GETMOUSESIDEMOVETHRESHOLD, out result);
        }

        public static bool TryMouseSideMoveThresholdSet(SPIF winIni, int value)
        {
            return TryInt32Set(SPI.SETMOUSESIDEMOVETHRESHOLD, winIni, value);
        }

        public static bool TryMouseSonarGet(out bool result)
        {
            return TryBooleanGet(SPI.GETMOUSESONAR, out result);
        }

        public static bool TryMouseSonarSet(SPIF winIni, bool value)
        {
            return TryPvParamSet(SPI.SETMOUSESONAR, winIni, value);
        }

        public static bool TryMouseSpeedGet(out int result)
        {
            return TryInt32Get(SPI.GETMOUSESPEED, out result);
        }

        /// <summary>
        /// Like TryForegroundLockTimeoutSet: the number itself travels in pvParam inside an IntPtr,
        /// with uiParam 0, while the read uses a 4-byte buffer.
        /// </summary>
        public static bool TryMouseSpeedSet(SPIF winIni, int value)
        {
            return TryPvParamSet(SPI.SETMOUSESPEED, winIni, new IntPtr(value));
        }

        public static bool TryMouseTrailsGet(out int result)
        {
            return TryInt32Get(SPI.GETMOUSETRAILS, out result);
        }

        public static bool TryMouseTrailsSet(SPIF winIni, int value)
        {
            return TryInt32Set(SPI.SETMOUSETRAILS, winIni, value);
        }

        public static bool TryMouseVanishGet(out bool result)
        {
            return TryBooleanGet(SPI.GETMOUSEVANISH, out result);
        }

        public static bool TryMouseVanishSet(SPIF winIni, bool value)
        {
            return TryPvParamSet(SPI.SETMOUSEVANISH, winIni, value);
        }

        public static bool TryNonClientMetricsGet(out NONCLIENTMETRICS result)
        {
            // cbSize preset from Marshal.SizeOf; the structure is large, and the same size goes in
            // uiParam.
            var initial = new NONCLIENTMETRICS
            {
                cbSize = Marshal.SizeOf(typeof(NONCLIENTMETRICS))
            };

            return TryStructGet(SPI.GETNONCLIENTMETRICS, ref initial, out result);
        }

        public static bool TryNonClientMetricsSet(SPIF winIni, NONCLIENTMETRICS value)
        {
            return TryStructSet(SPI.SETNONCLIENTMETRICS, winIni, value);
        }

        /// <summary>
        /// Calls with uiParam 0 and IntPtr.Zero, for actions that take only the action code and
        /// winIni flags; TryCursorsSet and TryIconsSet use it.
        /// </summary>
        private static bool TryNullSet(SPI action, SPIF winIni)
        {
            return Win32.SystemParametersInfo(action, 0, IntPtr.Zero, winIni);
        }

        public static bool TryPenDockThresholdGet(out int result)
        {
            return TryInt32Get(SPI.GETPENDOCKTHRESHOLD, out result);
        }

        public static bool TryPenDockThresholdSet(SPIF winIni, int value)
        {
            return TryInt32Set(SPI.SETPENDOCKTHRESHOLD, winIni, value);
        }

        public static bool TryPenDragOutThresholdGet(out int result)
        {
            return TryInt32Get(SPI.GETPENDRAGOUTTHRESHOLD, out result);
        }

        public static bool TryPenDragOutThresholdSet(SPIF winIni, int value)
        {
            return TryInt32Set(SPI.SETPENDRAGOUTTHRESHOLD, winIni, value);
        }

        public static bool TryPenSideMoveThresholdGet(out int result)
        {
            return TryInt32Get(SPI.GETPENSIDEMOVETHRESHOLD, out result);
        }

        public static bool TryPenSideMoveThresholdSet(SPIF winIni, int value)
        {
            return TryInt32Set(SPI.SETPENSIDEMOVETHRESHOLD, winIni, value);
        }

        public static bool TryPenVisualizationGet(out PENVISUALIZATION result)
        {
            return TryEnumGet(SPI.GETPENVISUALIZATION, out result);
        }

        public static bool TryPenVisualizationSet(SPIF winIni, PENVISUALIZATION value)
        {
            return TryEnumSet(SPI.SETPENVISUALIZATION, winIni, value);
        }

        /// <summary>
        /// Set-only Boolean, sent as 1 or 0 in uiParam.
        /// </summary>
        public static bool TryPenWindowsSet(SPIF winIni, bool value)
        {
            return TryBooleanSet(SPI.SETPENWINDOWS, winIni, value);
        }

        public static bool TryPowerOffActiveGet(out bool result)
        {
            return TryBooleanGet(SPI.GETPOWEROFFACTIVE, out result);
        }

        public static bool TryPowerOffActiveSet(SPIF winIni, bool value)
        {
            return TryBooleanSet(SPI.SETPOWEROFFACTIVE, winIni, value);
        }

        public static bool TryPowerOffTimeoutGet(out int result)
        {
            return TryInt32Get(SPI.GETPOWEROFFTIMEOUT, out result);
        }

        public static bool TryPowerOffTimeoutSet(SPIF winIni, int value)
        {
            return TryInt32Set(SPI.SETPOWEROFFTIMEOUT, winIni, value);
        }

        public static bool TryScreenReaderGet(out bool result)
        {
            return TryBooleanGet(SPI.GETSCREENREADER, out result);
        }

        public static bool TryScreenReaderSet(SPIF winIni, bool value)
        {
            return TryBooleanSet(SPI.SETSCREENREADER, winIni, value);
        }

        public static bool TryScreenSaverEnabledGet(out bool result)
        {
            return TryBooleanGet(SPI.GETSCREENSAVEACTIVE, out result);
        }

        public static bool TryScreenSaverEnabledSet(SPIF winIni, bool value)
        {
            return TryBooleanSet(SPI.SETSCREENSAVEACTIVE, winIni, value);
        }

        /// <summary>
        /// Has no Set counterpart, which is why the ScreenSaverRunning property has only a getter.
        /// </summary>
        public static bool TryScreenSaverRunningGet(out bool result)
        {
            return TryBooleanGet(SPI.GETSCREENSAVERRUNNING, out result);
        }

        public static bool TryScreenSaverTimeoutGet(out int result)
        {
            return TryInt32Get(SPI.GETSCREENSAVETIMEOUT, out result);
        }

        public static bool TryScreenSaverTimeoutSet(SPIF winIni, int value)
        {
            return TryInt32Set(SPI.SETSCREENSAVETIMEOUT, winIni, value);
        }

        public static bool TryScreenSaveSecureGet(out bool result)
        {
            return TryBooleanGet(SPI.GETSCREENSAVESECURE, out result);
        }

        public static bool TryScreenSaveSecureSet(SPIF winIni, bool value)
        {
            return TryBooleanSet(SPI.SETSCREENSAVESECURE, winIni, value);
        }

        public static bool TrySelectionFadeGet(out bool result)
        {
            return TryBooleanGet(SPI.GETSELECTIONFADE, out result);
        }

        public static bool TrySelectionFadeSet(SPIF winIni, bool value)
        {
            return TryPvParamSet(SPI.SETSELECTIONFADE, winIni, value);
        }

        /// <summary>
        /// Write path shared by the scalar and struct setters; param becomes uiParam in both
        /// branches. A null result sends IntPtr.Zero as pvParam; otherwise result is marshalled
        /// into a fresh unmanaged block sized by Marshal.SizeOf and that block's address is pvParam
        /// for the duration of the call.
        /// </summary>
        private static bool TrySet(SPI action, SPIF winIni, int param, object result)
        {
            bool status;
            if (result != null)
            {
                var ptr = Marshal.AllocHGlobal(Marshal.SizeOf(result));
                try
                {
                    // fDeleteOld is false because the block was just allocated and holds no
                    // earlier structure whose contents would need releasing.
                    Marshal.StructureToPtr(result, ptr, false);
                    status = Win32.SystemParametersInfo(action, param, ptr, winIni);
                }
                finally
                {
                    // Freed in finally, so the block does not outlive the call even if the native
                    // call throws.
                    Marshal.FreeHGlobal(ptr);
                }
            }
            else
            {
                // Null-result callers such as TryInt32Set and TryBooleanSet carry their whole
                // value in uiParam.
                status = Win32.SystemParametersInfo(action, param, IntPtr.Zero, winIni);
            }

            return status;
        }

        /// <summary>
        /// Array write path used by TryInt32ArraySet and TryStringSet: the array is copied to
        /// unmanaged memory by MarshalSafe.ArrayToPtr and its address becomes pvParam, with uiParam
        /// 0.
        /// </summary>
        private static bool TrySet<T>(SPI action, SPIF winIni, T[] result) where T : struct
        {
            bool status;
            using (var handle = MarshalSafe.ArrayToPtr(result))
            {
                // The handle is disposed when the using block ends, right after the native call,
                // so the address is only meant for the call itself.
                status = Win32.SystemParametersInfo(action, 0, handle.DangerousGetHandle(), winIni);
            }
            return status;
        }

        public static bool TryShowImeUiGet(out bool result)
        {
            return TryBooleanGet(SPI.GETSHOWIMEUI, out result);
        }

        public static bool TryShowImeUiSet(SPIF winIni, bool value)
        {
            return TryBooleanSet(SPI.SETSHOWIMEUI, winIni, value);
        }

        public static bool TryShowSoundsGet(out bool result)
        {
            return TryBooleanGet(SPI.GETSHOWSOUNDS, out result);
        }

        public static bool TryShowSoundsSet(SPIF winIni, bool value)
        {
            return TryBooleanSet(SPI.SETSHOWSOUNDS, winIni, value);
        }

        public static bool TrySnapSizingGet(out bool result)
        {
            return TryBooleanGet(SPI.GETSNAPSIZING, out result);
        }

        public static bool TrySnapSizingSet(SPIF winIni, bool value)
        {
            return TryBooleanSet(SPI.SETSNAPSIZING, winIni, value);
        }

        public static bool TrySnapToDefaultButtonGet(out bool result)
        {
            return TryBooleanGet(SPI.GETSNAPTODEFBUTTON, out result);
        }

        public static bool TrySnapToDefaultButtonSet(SPIF winIni, bool value)
        {
            return TryBooleanSet(SPI.SETSNAPTODEFBUTTON, winIni, value);
        }

        public static bool TrySpeechRecognitionGet(out bool result)
        {
            return TryBooleanGet(SPI.GETSPEECHRECOGNITION, out result);
        }

        public static bool TrySpeechRecognitionSet(SPIF winIni, bool value)
        {
            return TryBooleanSet(SPI.SETSPEECHRECOGNITION, winIni, value);
        }

        /// <summary>
        /// Attempts to get the state of the StickyKeys feature
        /// </summary>
        /// <param name="result">If the call succeeds, contains a structure
        /// describing the state of the StickyKeys feature</param>
        /// <returns>True if the get succeeded, false otherwise</returns>
        /// <seealso cref="TryStickyKeysSet"/>
        internal static bool TryStickyKeysGet(out STICKYKEYS result)
        {
            // cbSize preset from Marshal.SizeOf before TryStructGet copies the structure out.
            var initial = new STICKYKEYS
            {
                cbSize = Marshal.SizeOf(typeof(STICKYKEYS))
            };
            return TryStructGet(SPI.GETSTICKYKEYS, ref initial, out result);
        }

        internal static bool TryStickyKeysSet(SPIF winIni, STICKYKEYS value)
        {
            return TryStructSet(SPI.SETSTICKYKEYS, winIni, value);
        }

        /// <summary>
        /// value is the size, in bytes, of pvParam. This value must be greater
        /// than or equal to (MAX_PATH * sizeof(CHAR)).
        /// </summary>
        private static bool TryStringGet(SPI action, Encoding encoding, out string result)
        {
            // With Encoding.Unicode, GetMaxByteCount(260) is (260 + 1) * 2 = 522 bytes; the same
            // number sizes the buffer and goes in uiParam.
            var size = encoding.GetMaxByteCount(260);
            // On success the whole buffer is copied out and decoded, then cut at the first NUL by
            // DecodeString; on failure result is null.
            return TryGet(action, size, size, x => DecodeString(encoding, MarshalIntPtr.ToBinary(x, size)), out result);
        }

        /// <summary>
        /// Converts the string with the given encoding, then widens the byte array; Array.Resize
        /// fills the new tail with zeros. A null value makes GetBytes throw ArgumentNullException
        /// before any native call.
        /// </summary>
        private static bool TryStringSet(SPI action, SPIF winIni, Encoding encoding, string value)
        {
            var result = encoding.GetBytes(value);
            // A terminating zero in the encoding's width is appended, so the OS finds the end.
            Array.Resize(ref result, result.Length + encoding.GetByteCount("\0"));
            // For "abc.bmp", 7 UTF-16 characters give 14 bytes plus 2 zero bytes, 16 in all; the
            // byte[] selects the generic TrySet, so the bytes go in pvParam with uiParam 0.
            return TrySet(action, winIni, result);
        }

        /// <summary>
        /// Read path for size-prefixed and plain structures: copies initialValue into an unmanaged
        /// block of Marshal.SizeOf(T) bytes, passes that size as uiParam and the block as pvParam,
        /// and marshals the block back into a new T only when the call succeeds. initialValue is
        /// taken by ref but never changed; the OS-filled copy arrives in result.
        /// </summary>
        private static bool TryStructGet<T>(SPI action, ref T initialValue, out T result)
        {
            var size = Marshal.SizeOf(typeof(T));
            var ptr = Marshal.AllocHGlobal(size);
            bool status;

            try
            {
                Marshal.StructureToPtr(initialValue, ptr, true);
                // Reads always pass SPIF.NONE; the size in uiParam is the marshalled size, not the
                // managed one.
                status = Win32.SystemParametersInfo(action, size, ptr, SPIF.NONE);
                // On failure result is default(T), a zeroed structure, not the initialValue that
                // was sent.
                result = status ? MarshalIntPtr.ToStruct<T>(ptr) : default(T);
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }

            return status;
        }

        /// <summary>
        /// Passes Marshal.SizeOf(T) as uiParam and the boxed value as the object to marshal, so
        /// TrySet copies it into unmanaged memory for pvParam; any cbSize inside value is sent as
        /// the caller left it.
        /// </summary>
        private static bool TryStructSet<T>(SPI action, SPIF winIni, T value)
        {
            return TrySet(action, winIni, Marshal.SizeOf(typeof(T)), value);
        }

        /// <summary>
        /// Attempts to get the state of the ToggleKeys feature
        /// </summary>
        /// <param name="result">If the get is successful, receives the state of the
        /// ToggleKeys feature</param>
        /// <returns>True if the get is successful, false otherwise</returns>
        /// <see cref="TryToggleKeysSet"/>
        internal static bool TryToggleKeysGet(out TOGGLEKEYS result)
        {
            // cbSize preset from Marshal.SizeOf, as in TryStickyKeysGet.
            var initial = new TOGGLEKEYS
            {
                cbSize = Marshal.SizeOf(typeof(TOGGLEKEYS))
            };
            return TryStructGet(SPI.GETTOGGLEKEYS, ref initial, out result);
        }

        internal static bool TryToggleKeysSet(SPIF winIni, TOGGLEKEYS value)
        {
            return TryStructSet(SPI.SETTOGGLEKEYS, winIni, value);
        }

        public static bool TryToolTipAnimationGet(out bool result)
        {
            return TryBooleanGet(SPI.GETTOOLTIPANIMATION, out result);
        }

        public static bool TryToolTipAnimationSet(SPIF winIni, bool value)
        {
            return TryPvParamSet(SPI.SETTOOLTIPANIMATION, winIni, value);
        }

        public static bool TryToolTipFadeGet(out int result)
        {
            return TryInt32Get(SPI.GETTOOLTIPFADE, out result);
        }

        public static bool TryToolTipFadeSet(SPIF winIni, int value)
        {
            return TryInt32Set(SPI.SETTOOLTIPFADE, winIni, value);
        }

        /// <summary>
        /// Attempts to get the uiEffects state
        /// </summary>
        public static bool TryUiEffectsGet(out bool result)
        {
            return TryBooleanGet(SPI.GETUIEFFECTS, out result);
        }

        public static bool TryUiEffectsSet(SPIF winIni, bool value)
        {
            return TryPvParamSet(SPI.SETUIEFFECTS, winIni, value);
        }

        /// <summary>
        /// Reads the 4-byte buffer as unsigned, so a value with the top bit set, such as
        /// 0x80000000, comes back as 2147483648 rather than as a negative number.
        /// </summary>
        private static bool TryUInt32Get(SPI action, out uint result)
        {
            return TryGet(action, 0, 4, x => MarshalIntPtr.ReadUInt32(x), out result);
        }

        /// <summary>
        /// Casts to int for uiParam; in an unchecked context the bits are kept, so 4294967295 is
        /// sent as -1, which has the same 32-bit pattern.
        /// </summary>
        private static bool TryUInt32Set(SPI action, SPIF winIni, uint value)
        {
            return TrySet(action, winIni, (int)value, null);
        }

        public static bool TryWaitToKillServiceTimeoutGet(out int result)
        {
            return TryInt32Get(SPI.GETWAITTOKILLSERVICETIMEOUT, out result);
        }

        public static bool TryWaitToKillServiceTimeoutSet(SPIF winIni, int value)
        {
            return TryInt32Set(SPI.SETWAITTOKILLSERVICETIMEOUT, winIni, value);
        }

        public static bool TryWaitToKillTimeoutGet(out int result)
        {
            return TryInt32Get(SPI.GETWAITTOKILLTIMEOUT, out result);
        }

        public static bool TryWaitToKillTimeoutSet(SPIF winIni, int value)
        {
            return TryInt32Set(SPI.SETWAITTOKILLTIMEOUT, winIni, value);
        }

        public static bool TryWheelScrollCharsGet(out int result)
        {
            return TryInt32Get(SPI.GETWHEELSCROLLCHARS, out result);
        }

        public static bool TryWheelScrollCharsSet(SPIF winIni, int value)
        {
            return TryInt32Set(SPI.SETWHEELSCROLLCHARS, winIni, value);
        }

        public static bool TryWheelScrollLinesGet(out int result)
        {
            return TryInt32Get(SPI.GETWHEELSCROLLLINES, out result);
        }

        public static bool TryWheelScrollLinesSet(SPIF winIni, int value)
        {
            return TryInt32Set(SPI.SETWHEELSCROLLLINES, winIni, value);
        }

        public static bool TryWinArrangingGet(out bool result)
        {
            return TryBooleanGet(SPI.GETWINARRANGING, out result);
        }

        public static bool TryWinArrangingSet(SPIF winIni, bool value)
        {
            return TryBooleanSet(SPI.SETWINARRANGING, winIni, value);
        }

        public static bool TryWorkAreaGet(out RECT result)
        {
            // RECT has no cbSize; TryStructGet still passes its marshalled size as uiParam.
            var initial = new RECT();
            return TryStructGet(SPI.GETWORKAREA, ref initial, out result);
        }

        public static bool TryWorkAreaSet(SPIF winIni, RECT value)
        {
            // Sends the rectangle with its marshalled size as uiParam and a copy of it as pvParam.
            return TryStructSet(SPI.SETWORKAREA, winIni, value);
        }

        #endregion
    }
}
