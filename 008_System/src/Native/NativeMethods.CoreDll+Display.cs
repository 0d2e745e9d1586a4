using System.Drawing;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security;

namespace System.Native
{
    /// <summary>
    /// Display/Screen functionality provided by CoreDll.
    /// Documentation on MSDN: http://msdn.microsoft.com/en-us/library/aa930508
    /// Header files: pkfuncs.h, altlibfuncs.h
    /// Library: coredll.lib, coredll.lib
    /// </summary>
    public static partial class Win32
    {
        /// <summary>
        /// Calculates the height of a font for the specified device context.
        /// </summary>
        /// <param name="source">The font.</param>
        /// <param name="dpi">The number of points per inch (screen resolution).</param>
        /// <returns>The font height (em).</returns>
        public static float GetFontHeight(Font source, float dpi)
        {
            // Points are 1/72 inch, e.g. a 9 pt font at 96 dpi gives 9 * 96 / 72 = 12.
            return (source.Size * dpi / 72.0f);
        }

        /// <summary>
        /// Calculates the height of a font for the specified graphics.
        /// </summary>
        /// <param name="source">The font.</param>
        /// <param name="graphics">The device context.</param>
        /// <returns>The font height.</returns>
        public static float GetFontHeight(Font source, Graphics graphics)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (graphics == null) throw new ArgumentNullException("graphics");

            float fontHeight;
            // The device context is released when the handle is disposed, after the DPI has been
            // read.
            using (SafeHandle handle = GetDC(graphics))
            {
                fontHeight = Win32.GetFontHeight(source, handle);
            }
            return fontHeight;
        }

        public static float GetFontHeight(Font source, SafeHandle hDC)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (hDC == null) throw new ArgumentNullException("hDC");

            // Uses the vertical DPI, because height is a vertical measure.
            int dpi = GetDpiY(hDC);
            return GetFontHeight(source, dpi);
        }
    }
}
