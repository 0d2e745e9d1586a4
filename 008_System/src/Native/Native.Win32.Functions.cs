using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;

namespace System.Native
{
    /// <summary>
    /// Represents a class to access Win32 methods.
    /// </summary>
    public static partial class Win32
    {
        #region DrawText

        /// <summary>
        /// The DrawText function draws formatted text in the specified rectangle.
        /// It formats the text according to the specified method
        /// (expanding tabs, justifying characters, breaking lines, and so forth).
        /// </summary>
        /// <param name="hDC">
        /// Handle to the device context for a format specified by the <c>format</c> parameter.
        /// </param>
        /// <param name="text">
        /// Text to draw. If the nCount parameter is -1, the string must be NULL-terminated.
        /// </param>
        /// <returns>Nonzero if the function succeeds, otherwise 0.</returns>
        public static int DrawText(SafeHandle hDC, string text, ref Rectangle bounds, DT format)
        {
            if (hDC == null) { throw new ArgumentNullException("hDC"); }
            if (hDC.IsInvalid) { throw new ArgumentException("Handle is invalid", "hDC"); }
            if (text == null) { throw new ArgumentNullException("text"); }

            // Empty text is rejected up front, so DrawText is never called with a length of zero.
            if (text == string.Empty)
            {
                throw new ArgumentException("Value is empty", "text");
            }

            RECT bounds_ = (RECT)bounds;
            // The rectangle is copied into a RECT for the native call and copied back afterwards,
            // so any change DrawText makes to it (for example with DT.CALCRECT) reaches the
            // caller; a zero return raises an error through MustNotEqual instead of being
            // returned.
            int retVal = MustNotEqual<int>(DrawText(GetHandleOrZero(hDC), text, text.Length, ref bounds_, format), 0);

            bounds = (Rectangle)bounds_;

            return retVal;
        }

        #endregion DrawText

        #region EnumFontFamilies

        /// <summary>
        /// The EnumFontFamilies function enumerates the fonts in a specified family that are available on a specified device. To enumerate all fonts on a device, use the EnumFontFamiliesEx function.
        /// </summary>
        /// <param name="hDC">Handle to the device context. </param>
        /// <param name="family">Pointer to a zero-terminated string that specifies a family name; Specifies that a random font is to be enumerated. </param>
        /// <param name="enumFontFamProc">EnumFontFamProc The function that is called by the operating system once for each font enumerated. The <c>EnumFontFamProc</c> type defines a pointer to this callback function. <c>EnumFontFamProc</c> is a placeholder for the application-defined function name.
        /// <list type="table">
        ///     <item>
        ///         <term>logFont</term>
        ///         <description>LOGFONT (http://msdn.microsoft.com/en-us/library/dd145037%28v=VS.85%29.aspx) structure that describes certain attributes of the enumerated font</description>
        ///     </item>
        ///     <item>
        ///         <term>textMetric</term>
        ///         <description>Pointer to a TEXTMETRIC (http://msdn.microsoft.com/en-us/library/ff280850%28v=VS.85%29.aspx) structure that specifies the physical attributes of a physical font. This parameter is NULL if the enumerated font is not a TrueType font.</description>
        ///     </item>
        ///     <item>
        ///         <term>fontType</term>
        ///         <description>Specifies the type of the font. This parameter can be a combination of DEVICE_FONTTYPE, RASTER_FONTTYPE, and TRUETYPE_FONTTYPE.</description>
        ///     </item>
        ///     <item>
        ///         <term>param</term>
        ///         <description>Specifies application-supplied data. The <c>param</c> parameter is the same value passed to the <c>lParam</c> parameter of the EnumFontFamilies function.</description>
        ///     </item>
        /// </list>
        /// </param>
        /// <param name="param">Specifies an application-defined value to be passed to the callback function.</param>
        /// <returns>
        /// If the function succeeds, the return value is the last value of the callback function.
        /// If the function fails, the return value is zero.
        /// </returns>
        public static bool EnumFontFamilies(SafeHandle hDC, string family, EnumFontFamProc enumFontFamProc, SafeHandle param)
        {
            if (hDC == null) { throw new ArgumentNullException("hDC"); }
            if (hDC.IsInvalid) { throw new ArgumentException("Handle is invalid", "hDC"); }

            // A null param is passed as a zero pointer through GetHandleOrZero, so only hDC has to
            // be non-null.
            return EnumFontFamilies(GetHandleOrZero(hDC), family, enumFontFamProc, GetHandleOrZero(param));
        }

        /// <summary>
        /// The EnumFontFamilies function enumerates the fonts in a specified family that are available on a specified device. To enumerate all fonts on a device, use the EnumFontFamiliesEx function.
        /// </summary>
        /// <param name="hDC">Handle to the device context. </param>
        /// <param name="family">Pointer to a zero-terminated string that specifies a family name; Specifies that a random font is to be enumerated. </param>
        public static LOGFONT_FAMILY_ITEM[] EnumFontFamilies(SafeHandle hDC, string family)
        {
            if (hDC == null) { throw new ArgumentNullException("hDC"); }
            if (hDC.IsInvalid) { throw new ArgumentException("Handle is invalid", "hDC"); }

            var logFonts = new List<LOGFONT_FAMILY_ITEM>();
            // The callback collects every font into the list and returns 1 each time, so
            // enumeration runs to the end; the delegate stays referenced in this method until the
            // native call returns.
            EnumFontFamProc enumFontFamProc =
                (ref LOGFONT lpelfe, IntPtr lpntme, uint FontType, IntPtr lParam) =>
                {
                    // Here the pointer is read as an ENUMTEXTMETRIC, and both the LOGFONT and the
                    // metrics are taken from that block rather than from the lpelfe argument.
                    var textMetric = MarshalSafe.ToStruct<ENUMTEXTMETRIC>(lpntme);
                    logFonts.Add(new LOGFONT_FAMILY_ITEM(textMetric.elfLogFont, textMetric.etmNewTextMetricEx, FontType));
                    return 1;
                };
            // The return value is ignored, so a failed or empty enumeration simply yields an empty
            // array.
            EnumFontFamilies(GetHandleOrZero(hDC), family, enumFontFamProc, IntPtr.Zero);
            return logFonts.ToArray();
        }

        #endregion EnumFontFamilies

        #region EnumFontFamiliesEx

        /// <summary>
        /// The EnumFontFamiliesEx function enumerates all fonts in a specified font family that are available on a specified device.
        /// </summary>
        /// <param name="hDC">Handle to the device context.</param>
        /// <param name="logFont">Pointer to a LOGFONT (http://msdn.microsoft.com/en-us/library/dd145037%28v=VS.85%29.aspx) structure that contains information about the characters for which to enumerate the available fonts. </param>
        /// <param name="enumFontFamExProc">
        /// EnumFontFamExProc The function that is called by the operating system once for each enumerated font. The <c>EnumFontFamExProc</c> type defines a pointer to this callback function. <c>EnumFontFamExProc</c> is a placeholder for the application-defined function name.
        /// <list type="table">
        ///     <item>
        ///         <term>logFont</term>
        ///         <description>LOGFONT (http://msdn.microsoft.com/en-us/library/dd145037%28v=VS.85%29.aspx) structure that describes certain attributes of the enumerated font</description>
        ///     </item>
        ///     <item>
        ///         <term>textMetric</term>
        ///         <description>Pointer to a NEWTEXTMETRICEX (http://msdn.microsoft.com/en-us/library/dd183573%28v=VS.85%29.aspx) structure that specifies the physical attributes of a physical font. This parameter is NULL if the enumerated font is not a TrueType font.</description>
        ///     </item>
        ///     <item>
        ///         <term>fontType</term>
        ///         <description>Specifies the type of the font. This parameter can be a combination of DEVICE_FONTTYPE, RASTER_FONTTYPE, and TRUETYPE_FONTTYPE.</description>
        ///     </item>
        ///     <item>
        ///         <term>param</term>
        ///         <description>Specifies application-supplied data. The <c>param</c> parameter is the same value passed to the <c>lParam</c> parameter of the EnumFontFamilies function.</description>
        ///     </item>
        /// </list>
        /// </param>
        /// <param name="param">Application-defined data to be passed to the callback function.</param>
        /// <returns>
        /// If the function succeeds, the return value is nonzero. If the function fails or the font family is not available, the return value is zero.
        /// </returns>
        /// <remarks>
        /// <para>
        /// For each enumerated font, the enumeration procedure specified by the lpEnumFontFamExProc parameter is repeatedly called until there are no more fonts or the procedure returns zero. The enumeration procedure can store font information and copy it to the application's memory later.
        /// </para>
        /// </remarks>
        public static bool EnumFontFamiliesEx(SafeHandle hDC, ref LOGFONT logFont, EnumFontFamExProc enumFontFamExProc, SafeHandle param)
        {
            if (hDC == null) { throw new ArgumentNullException("hDC"); }
            if (hDC.IsInvalid) { throw new ArgumentException("Handle is invalid", "hDC"); }

            // The trailing 0 fills the native flags argument, which takes no options here.
            return EnumFontFamiliesEx(GetHandleOrZero(hDC), ref logFont, enumFontFamExProc, GetHandleOrZero(param), 0);
        }

        /// <summary>
        /// The EnumFontFamiliesEx function enumerates all fonts in a specified font family that are available on a specified device.
        /// </summary>
        /// <param name="hDC">Handle to the device context.</param>
        /// <param name="logFont">Pointer to a LOGFONT (http://msdn.microsoft.com/en-us/library/dd145037%28v=VS.85%29.aspx) structure that contains information about the characters for which to enumerate the available fonts. </param>
        public static LOGFONT_FAMILY_ITEM[] EnumFontFamiliesEx(SafeHandle hDC, ref LOGFONT logFont)
        {
            if (hDC == null) { throw new ArgumentNullException("hDC"); }
            if (hDC.IsInvalid) { throw new ArgumentException("Handle is invalid", "hDC"); }

            var logFonts = new List<LOGFONT_FAMILY_ITEM>();
            EnumFontFamExProc enumFontFamExProc =
                (ref LOGFONT lpelfe, IntPtr lpntme, uint FontType, IntPtr lParam) =>
                {
                    // Unlike the EnumFontFamilies overload, the LOGFONT comes from lpelfe and only
                    // the metrics are read from the pointer.
                    var textMetric = MarshalSafe.ToStruct<NEWTEXTMETRICEX>(lpntme);
                    logFonts.Add(new LOGFONT_FAMILY_ITEM(lpelfe, textMetric, FontType));
                    return 1;
                };

            EnumFontFamiliesEx(GetHandleOrZero(hDC), ref logFont, enumFontFamExProc, IntPtr.Zero, 0);
            return logFonts.ToArray();
        }

        #endregion EnumFontFamiliesEx

        #region GetCharABCWidths

        internal static ABC[] GetCharABCWidths(SafeHandle hDC, char first, char last)
        {
            if (hDC == null) { throw new ArgumentNullException("hDC"); }
            if (hDC.IsInvalid) { throw new ArgumentException("Handle is invalid", "hDC"); }

            // The range is inclusive, so 'a' to 'c' gives 3 entries; if last comes before first
            // the length is negative and the allocation throws.
            var retVal = new ABC[last - first + 1];
            MustEqual<bool>(GetCharABCWidths(GetHandleOrZero(hDC), first, last, retVal), true);
            return retVal;
        }

        #endregion GetCharABCWidths

        #region GetCharWidth32

        /// <summary>
        /// The GetCharWidth32 function retrieves the fractional widths of a range of characters in a specified physical font in a physical-coordinate space.
        /// </summary>
        /// <param name="hDC">Handle of the device context.</param>
        /// <param name="first">First character in a consecutive run of characters for which the width is requested.</param>
        /// <param name="last">Last character in a consecutive run of characters for which the width is requested.</param>
        /// <returns>
        /// An array containing character widths (http://msdn.microsoft.com/en-us/library/dd162495%28v=VS.85%29.aspx).
        /// </returns>
        public static int[] GetCharWidth32(SafeHandle hDC, char first, char last)
        {
            if (hDC == null) { throw new ArgumentNullException("hDC"); }
            if (hDC.IsInvalid) { throw new ArgumentException("Handle is invalid", "hDC"); }

            // One width per character, both ends included: first 'A' and last 'Z' give 26 entries.
            var retVal = new int[last - first + 1];
            MustEqual<bool>(GetCharWidth32(GetHandleOrZero(hDC), first, last, retVal), true);
            return retVal;
        }

        #endregion GetCharWidth32

        #region GetFontAutoScaleDimensions

        /// <summary>
        /// Gets the dimensions of base characters in the font.
        /// </summary>
        /// <param name="font">The font that is being calculated.</param>
        /// <returns>Dimensions of the base characters.</returns>
        public static SizeF GetFontAutoScaleDimensions(Font font)
        {
            if (font == null) { throw new ArgumentNullException("font"); }

            SizeF retVal = SizeF.Empty;

            // The old font is selected back into the DC before the handles are disposed, so the DC
            // never holds a font that has already been released.
            using (SafeHandle hDC = CreateCompatibleDC(null))
            using (SafeHandle hFont = GetFontHandle(font))
            using (SafeHandle hOldFont = SelectObject(hDC, hFont))
            {
                try
                {
                    TEXTMETRIC textMetric = GetTextMetrics(hDC);
                    retVal.Height = textMetric.Height;

                    // Bit 1 of PitchAndFamily set means a variable-pitch font here, so
                    // AveCharWidth is replaced by the average over the 52 letters; a 520-pixel
                    // measured width gives 10.
                    if ((textMetric.PitchAndFamily & 1) != 0)
                    {
                        const string text = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
                        retVal.Width = (int)System.Math.Round(System.Windows.Forms.TextRenderer.MeasureText(text, font).Width / (float)text.Length);
                    }
                    else
                    {
                        retVal.Width = textMetric.AveCharWidth;
                    }
                }
                finally
                {
                    SelectObject(hDC, hOldFont);
                }
            }

            return retVal;
        }

        #endregion GetFontAutoScaleDimensions

        #region GetFontHandle

        /// <summary>
        /// Gets the handle of a specific font.
        /// </summary>
        /// <param name="font">The font for which you need to get a handle.</param>
        /// <returns>Returns the handle of the specific font.</returns>
        /// <exception cref="System.ArgumentNullException">
        /// <c>font</c> is <c>null</c>
        /// </exception>
        public static SafeHandle GetFontHandle(Font font)
        {
            if (font == null) { throw new ArgumentNullException("font"); }

            // A zero HFONT from ToHfont is turned into an error; the returned handle owns the font
            // and releases it when disposed.
            var hFont = MustNotEqual(font.ToHfont(), IntPtr.Zero);
            return new SafeFontHandle(hFont, true);
        }

        #endregion GetFontHandle

        #region GetLogFont

        /// <summary>
        /// Gets a <see cref="Win32.LOGFONT"/> from a <see cref="System.Drawing.Font"/>
        /// </summary>
        /// <param name="font">A <see cref="Font"/> to get a <see cref="Win32.LOGFONT"/> from.</param>
        /// <param name="graphics"><see cref="Graphics"/> used to measure text.</param>
        /// <returns>Returns a <see cref="Win32.LOGFONT"/> from a <see cref="System.Drawing.Font"/>.</returns>
        public static LOGFONT GetLogFont(Font font, Graphics graphics)
        {
            if (font == null) { throw new ArgumentNullException("font"); }
            if (graphics == null) { throw new ArgumentNullException("graphics"); }

            LOGFONT retVal;
            // Both handles are disposed once the LOGFONT has been copied out, so the result holds
            // no reference to either of them.
            using (var hFont = GetFontHandle(font))
            using (var hDC = GetDC(graphics))
            {
                retVal = GetLogFont(hFont, hDC);
            }

            return retVal;
        }

        /// <summary>
        /// Gets a <see cref="Win32.LOGFONT"/> from a <see cref="System.Drawing.Font"/>
        /// </summary>
        /// <param name="font">A <see cref="Font"/> to get a <see cref="Win32.LOGFONT"/> from.</param>
        /// <param name="hDC"><see cref="SafeHandle"/> to a device context.</param>
        /// <returns>Returns a <see cref="Win32.LOGFONT"/> from a <see cref="System.Drawing.Font"/>.</returns>
        public static LOGFONT GetLogFont(Font font, SafeHandle hDC)
        {
            if (font == null) { throw new ArgumentNullException("font"); }
            if (hDC == null) { throw new ArgumentNullException("hDC"); }

            LOGFONT retVal;
            using (var hFont = GetFontHandle(font))
            {
                retVal = GetLogFont(hFont, hDC);
            }

            return retVal;
        }

        /// <summary>
        /// Gets a <see cref="Win32.LOGFONT"/> from a <see cref="System.Drawing.Font"/>
        /// </summary>
        /// <param name="font">A <see cref="Font"/> to get a <see cref="Win32.LOGFONT"/> from.</param>
        /// <returns>Returns a <see cref="Win32.LOGFONT"/> from a <see cref="System.Drawing.Font"/>.</returns>
        public static LOGFONT GetLogFont(Font font)
        {
            if (font == null) { throw new ArgumentNullException("font"); }

            LOGFONT retVal;
            using (var hFont = GetFontHandle(font))
            {
                retVal = GetLogFont(hFont);
            }

            return retVal;
        }

        /// <summary>
        /// Gets a <see cref="Win32.LOGFONT"/> from a <see cref="SafeHandle"/> to a font.
        /// </summary>
        /// <param name="hFont"><see cref="SafeHandle"/> to a font to get a <see cref="Win32.LOGFONT"/> from.</param>
        /// <returns>Returns a <see cref="Win32.LOGFONT"/> from a <see cref="SafeHandle"/> to a font.</returns>
        public static LOGFONT GetLogFont(SafeHandle hFont)
        {
            if (hFont == null) { throw new ArgumentNullException("hFont"); }
            if (hFont.IsInvalid) { throw new ArgumentException("Handle is invalid", "hFont"); }
            return GetObject<LOGFONT>(hFont);
        }

        /// <summary>
        /// Gets a <see cref="Win32.LOGFONT"/> from a <see cref="SafeHandle"/> to a font.
        /// </summary>
        /// <param name="hFont"><see cref="SafeHandle"/> to a font to get a <see cref="Win32.LOGFONT"/> from.</param>
        /// <param name="hDC"><see cref="SafeHandle"/> to a device context.</param>
        /// <returns>Returns a <see cref="Win32.LOGFONT"/> from a <see cref="SafeHandle"/> to a font.</returns>
        public static LOGFONT GetLogFont(SafeHandle hFont, SafeHandle hDC)
        {
            if (hFont == null) { throw new ArgumentNullException("hFont"); }
            if (hFont.IsInvalid) { throw new ArgumentException("Handle is invalid", "hFont"); }
            LOGFONT retVal = GetObject<LOGFONT>(hFont);
            // Unlike the single-handle overload, the LOGFONT is adjusted against the given device
            // context after it is read.
            AdjustLogFont(ref retVal, hDC);
            return retVal;
        }

        #endregion GetLogFont

        #region GetOutlineTextMetrics

        /// <summary>
        /// The GetOutlineTextMetric function retrieves text metrics for TrueType fonts.
        /// </summary>
        /// <param name="hDC">Handle to the device context.</param>
        /// <returns>
        /// The <c>OUTLINETEXTMETRIC</c> of the font selected into the device context.
        /// </returns>
        public static OUTLINETEXTMETRIC GetOutlineTextMetrics(SafeHandle hDC)
        {
            if (hDC == null) { throw new ArgumentNullException("hDC"); }
            if (hDC.IsInvalid) { throw new ArgumentException("Handle is invalid", "hDC"); }

            // The first call, with a null buffer, returns only the size the metrics need, and the
            // second call fills a buffer of exactly that size.
            uint size = MustNotEqual<uint>(GetOutlineTextMetrics(GetHandleOrZero(hDC), 0, IntPtr.Zero), 0);

            OUTLINETEXTMETRIC retVal;
            using (var hMetrics = Alloc(size))
            {
                MustNotEqual<uint>(GetOutlineTextMetrics(GetHandleOrZero(hDC), size, hMetrics.DangerousGetHandle()), 0);
                _OUTLINETEXTMETRIC _retVal = MarshalSafe.ToStruct<_OUTLINETEXTMETRIC>(hMetrics);
                // The name members hold byte offsets from the start of the buffer, not pointers,
                // so each one is added to the buffer base before the string is read; all four
                // strings must be read before the buffer is freed.
                var familyName = MarshalSafe.ToStringAnsi(hMetrics.Add(_retVal.FamilyName.ToInt32()));
                var faceName = MarshalSafe.ToStringAnsi(hMetrics.Add(_retVal.FaceName.ToInt32()));
                var styleName = MarshalSafe.ToStringAnsi(hMetrics.Add(_retVal.StyleName.ToInt32()));
                var fullName = MarshalSafe.ToStringAnsi(hMetrics.Add(_retVal.FullName.ToInt32()));

                retVal = new OUTLINETEXTMETRIC(ref _retVal, familyName, faceName, styleName, fullName);
            }

            return retVal;
        }

        #endregion GetOutlineTextMetrics

        #region GetRotatedFont

        /// <summary>
        /// Gets a rotated font.
        /// </summary>
        /// <param name="font">The font which you want to be rotated.</param>
        /// <param name="angleInDegrees">The angle in which the font needs to be rotated.</param>
        /// <returns>Returns a rotated font.</returns>
        public static Font GetRotatedFont(Font font, float angleInDegrees)
        {
            if (font == null) { throw new ArgumentNullException("font"); }
            // The font is rotated on top of any escapement it already has, because RotateLogFont
            // adds to lfEscapement.
            var lFt = GetLogFont(font);
            RotateLogFont(ref lFt, angleInDegrees);

            return CreateFont(ref lFt);
        }

        #endregion GetRotatedFont

        #region GetTextAlign

        /// <summary>
        /// The GetTextAlign function retrieves the text-alignment setting.
        /// </summary>
        /// <param name="hDC">Handle to the device context.</param>
        public static TA GetTextAlign(SafeHandle hDC)
        {
            if (hDC == null) { throw new ArgumentNullException("hDC"); }
            if (hDC.IsInvalid) { throw new ArgumentException("Handle is invalid", "hDC"); }

            // TA.InvalidValue is the native failure result and is raised as an error instead of
            // being returned as an alignment.
            return MustNotEqual<TA>(GetTextAlign(GetHandleOrZero(hDC)), TA.InvalidValue);
        }

        #endregion

        #region GetTextCharacterExtra

        /// <summary>
        /// Gets the current intercharacter spacing of the device context.
        /// </summary>
        /// <param name="hDC">The device context.</param>
        /// <returns>
        /// Returns the current intercharacter spacing,
        /// in logical units, if the device context is valid, otherwise returns <c>0x8000000</c>.
        /// </returns>
        public static int GetTextCharacterExtra(SafeHandle hDC)
        {
            if (hDC == null) { throw new ArgumentNullException("hDC"); }
            if (hDC.IsInvalid) { throw new ArgumentException("Handle is invalid", "hDC"); }
            // This checked sentinel is the value the doc comment above gives for an invalid device
            // context.
            return MustNotEqual<int>(GetTextCharacterExtra(GetHandleOrZero(hDC)), 0x8000000);
        }

        #endregion GetTextCharacterExtra

        #region GetTextColor

        /// <summary>
        /// The <c>GetTextColor</c> function retrieves the current text color for the specified device context.
        /// </summary>
        /// <param name="hDC">Specifies a handle to the device context.</param>
        public static Color GetTextColor(SafeHandle hDC)
        {
            if (hDC == null) { throw new ArgumentNullException("hDC"); }
            if (hDC.IsInvalid) { throw new ArgumentException("Handle is invalid", "hDC"); }

            return GetTextColor(GetHandleOrZero(hDC));
        }

        /// <summary>
        /// The <c>GetTextColor</c> function retrieves the current text color for the specified device context.
        /// </summary>
        /// <param name="hDC">Specifies a handle to the device context.</param>
        public static Color GetTextColor(IntPtr hDC)
        {
            // COLORREF.Invalid is the native failure result; any other value is converted to a
            // Color.
            return (Color)MustNotEqual<COLORREF>(GetTextColor_(hDC), COLORREF.Invalid);
        }

        #endregion GetTextColor

        #region GetTextExtentPoint32

        /// <summary>
        /// The GetTextExtentPoint32 function computes the width and height of the specified string of text.
        /// </summary>
        /// <param name="hDC">Handle to the device context.</param>
        /// <param name="text">Pointer to a zero-terminated string.</param>
        /// <returns>
        /// Returns the dimensions of the string of text.
        /// </returns>
        /// <remarks>The GetTextExtentPoint32 function does not include the font's italic overhang in a string's extent.</remarks>
        public static Size GetTextExtentPoint32(SafeHandle hDC, string text)
        {
            if (hDC == null) { throw new ArgumentNullException("hDC"); }
            if (hDC.IsInvalid) { throw new ArgumentException("Handle is invalid", "hDC"); }
            if (text == null) { throw new ArgumentNullException("text"); }

            if (text == string.Empty)
            {
                throw new ArgumentException("Value is empty", "text");
            }

            MustEqual<bool>(GetTextExtentPoint32_(GetHandleOrZero(hDC), text, text.Length, out SIZE value), true);

            return (Size)value;
        }

        #endregion GetTextExtentPoint32

        #region GetTextFace

        /// <summary>
        /// The GetTextFace function retrieves the typeface name of the font that is selected into the specified device context.
        /// </summary>
        /// <param name="hDC">Handles to the device context.</param>
        /// <returns>The string</returns>
        public static string GetTextFace(SafeHandle hDC)
        {
            if (hDC == null) { throw new ArgumentNullException("hDC"); }
            if (hDC.IsInvalid) { throw new ArgumentException("Handle is invalid", "hDC"); }

            // The first call, with a null buffer, returns the required length, which sizes the
            // buffer for the second call.
            int length = MustNotEqual<int>(GetTextFace(GetHandleOrZero(hDC), 0, null), 0);
            var retVal = new StringBuilder(length);

            MustNotEqual<int>(GetTextFace(GetHandleOrZero(hDC), length, retVal), 0);

            return retVal.ToString();
        }

        #endregion GetTextFace

        #region GetTextMetric

        /// <summary>
        /// Gets a structure containing information about the currently selected font for a specified device context.
        /// This function is used internally rather than <c>GetTextMetrics</c>.
        /// </summary>
        /// <param name="font">Font you'd like to be measured.</param>
        /// <returns>A structure containing information about the currently selected font for a specified device context.</returns>
        public static TEXTMETRIC GetTextMetric(Font font)
        {
            if (font == null) { throw new ArgumentNullException("font"); }

            TEXTMETRIC retVal;
            // A memory DC compatible with the screen is created only to select the font for
            // measurement; the previous font goes back in before it is disposed.
            using (SafeHandle hDC = CreateCompatibleDC(null))
            using (SafeHandle hFont = GetFontHandle(font))
            {
                SafeHandle hOldFont = SelectObject(hDC, hFont);
                try
                {
                    retVal = GetTextMetrics(hDC);
                }
                finally
                {
                    SelectObject(hDC, hOldFont);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Gets a structure containing information about the currently selected font for a specified device context.
        /// </summary>
        /// <param name="hDC">The device context.</param>
        /// <param name="hFont">The font you'd like to be measured.</param>
        /// <returns>Returns a structure containing information about the currently selected font for a specified device context.</returns>
        public static TEXTMETRIC GetTextMetric(SafeHandle hDC, SafeHandle hFont)
        {
            if (hDC == null) { throw new ArgumentNullException("hDC"); }
            if (hDC.IsInvalid) { throw new ArgumentException("Handle is invalid", "hDC"); }

            if (hFont == null) { throw new ArgumentNullException("hFont"); }
            if (hFont.IsInvalid) { throw new ArgumentException("Handle is invalid", "hFont"); }

            TEXTMETRIC retVal;

            // The caller's DC is left with the font it held before, even if the metric query
            // throws.
            SafeHandle hOldFont = SelectObject(hDC, hFont);
            try
            {
                retVal = GetTextMetrics(hDC);
            }
            finally
            {
                SelectObject(hDC, hOldFont);
            }

            return retVal;
        }

        /// <summary>
        /// The <c>GetTextMetrics</c> function fills the specified buffer with text metrics for the currently selected font.
        /// </summary>
        /// <param name="hDC">Handle to the device context.</param>
        /// <returns>Returns the text metrics for the currently selected font.</returns>
        public static TEXTMETRIC GetTextMetrics(SafeHandle hDC)
        {
            if (hDC == null) { throw new ArgumentNullException("hDC"); }
            if (hDC.IsInvalid) { throw new ArgumentException("Handle is invalid", "hDC"); }

            MustEqual<bool>(GetTextMetrics(GetHandleOrZero(hDC), out TEXTMETRIC retVal), true);
            return retVal;
        }

        #endregion GetTextMetric

        #region RemoveFontResource

        /// <summary>Removes a <b>FileName</b> from various places within the system.</summary>
        /// <remarks>
        /// <para>
        /// <c>RemoveFontResource</c> removes the <b>FileName</b> from various places within the system. This is not normally needed.
        /// </para>
        /// </remarks>
        /// <param name="fileName">
        /// <para>Type: <b>LPCTSTR</b></para>
        /// <para>the font resource file name.<br />This buffer must contain the path of the file to remove.<br />
        /// Any <b>#defines</b> (http://msdn.microsoft.com/en-us/library/dd182677(v=VS.85).aspx) that map to ANSI versions are interpreted according to the current code-page setting.
        /// </para>
        /// </param>
        /// <exception cref="System.ArgumentNullException"><c>fileName</c> is <c>null</c>.</exception>
        /// <exception cref="System.ArgumentException">
        /// <c>fileName</c> is empty.
        /// -or-
        /// <c>fileName</c> is not a valid file name.
        /// </exception>
        /// <seealso cref="RemoveFontResource_"/>
        public static void RemoveFontResource(string fileName)
        {
            if (fileName == null) { throw new ArgumentNullException("fileName"); }

            if (fileName == string.Empty)
            {
                throw new ArgumentException("Value is empty", "fileName");
            }
            if (!IsValidFileName(fileName))
            {
                throw new ArgumentException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "'{0}' is an invalid file name.", fileName), "fileName");
            }

            MustEqual<bool>(RemoveFontResource_(fileName), true);
        }

        #endregion RemoveFontResource

        #region RotateLogFont

        /// <summary>
        /// <para>Rotates a <see cref="Win32.LOGFONT"/></para>
        /// </summary>
        /// <param name="logFont">The <see cref="Win32.LOGFONT"/> to rotate</param>
        /// <param name="angleInDegrees">The angle, in degrees, of the new orientation.</param>
        public static void RotateLogFont(ref LOGFONT logFont, float angleInDegrees)
        {
            // LOGFONT is passed by ref, so the argument itself can never be null.
            if (object.Equals(logFont, null)) { throw new ArgumentNullException("logFont"); }

            // Rotate the text
            logFont.lfEscapement += (int)(angleInDegrees * 10);

            // Save the new orientation.
            logFont.lfOrientation = logFont.lfEscapement;
        }

        #endregion RotateLogFont

        #region SetTextAlign

        /// <summary>
        /// The SetTextAlign function sets the text-alignment setting for the specified device context.
        /// </summary>
        /// <param name="hDC">Handle to the device context.</param>
        /// <param name="mode">
        /// Text-alignment mode, which specifies the relationship between a reference point and the bounding rectangle
        /// that contains the text.
        /// <para>It can be any combination of the following values, except that you can use only one of the horizontal and one of the vertical flags at the same time. The default value for each attribute is shown in <b>bold</b>.</para>
        /// </param>
        public static void SetTextAlign(SafeHandle hDC, TA mode)
        {
            if (hDC == null) { throw new ArgumentNullException("hDC"); }
            if (hDC.IsInvalid) { throw new ArgumentException("Handle is invalid", "hDC"); }

            MustNotEqual<TA>(SetTextAlign(GetHandleOrZero(hDC), mode), TA.InvalidValue);
        }

        #endregion SetTextAlign

        #region SetTextCharacterExtra

        /// <summary>
        /// The SetTextCharacterExtra function sets the intercharacter spacing.
        /// Intercharacter spacing is added to each character, including break characters, when a line of text is drawn.
        /// </summary>
        /// <param name="hDC">Handle to the device context.</param>
        /// <param name="charExtra">Amount of extra spacing (in logical units, if the device context is valid)</param>
        public static void SetTextCharacterExtra(SafeHandle hDC, int charExtra)
        {
            if (hDC == null) { throw new ArgumentNullException("hDC"); }
            if (hDC.IsInvalid) { throw new ArgumentException("Handle is invalid", "hDC"); }

            MustNotEqual<uint>(SetTextCharacterExtra(GetHandleOrZero(hDC), charExtra), TBIF_BYINDEX);
        }

        #endregion SetTextCharacterExtra

        #region SetTextColor

        /// <summary>
        /// The SetTextColor function sets the text color for the specified device context to the specified color.
        /// </summary>
        /// <param name="hDC">Handle to the device context.</param>
        /// <param name="color">Text color. To specify a value for this parameter, use the <see cref="Win32.RGB"/> macro.</param>
        public static void SetTextColor(SafeHandle hDC, Color color)
        {
            if (hDC == null) { throw new ArgumentNullException("hDC"); }
            if (hDC.IsInvalid) { throw new ArgumentException("Handle is invalid", "hDC"); }

            MustNotEqual<COLORREF>(SetTextColor(GetHandleOrZero(hDC), (COLORREF)color), COLORREF.Invalid);
        }

        #endregion SetTextColor
    }
}
