/*
 * Packs a color as 0xAARRGGBB, with blue in the lowest byte. It converts to and from
 * System.Drawing.Color and COLORREF. Public construction always makes alpha 0xFF. Only the
 * internal constructors can store another alpha, and both ToArgb and the conversions ignore the
 * stored alpha.
 */
using Dbg = System.Diagnostics.Debug;

using System.Native;

namespace System.Native
{
    public struct RGBQUAD
    {
        uint Value;

        internal const int
            ARGB_BLUE_SHIFT = 0x00;

        internal const int
            ARGB_GREEN_SHIFT = 0x08;

        internal const int
            ARGB_RED_SHIFT = 0x10;

        internal const int
            ARGB_ALPHA_SHIFT = 0x18;

        internal RGBQUAD(uint argbValue)
        {
            this.Value = argbValue;
        }

        /// <summary>
        /// Alpha is forced to 0xFF. Example: (0x12, 0x34, 0x56) stores 0xFF123456.
        /// </summary>
        public RGBQUAD(
            byte red,
            byte green,
            byte blue)
            : this(0xFF, red, green, blue)
        {
        }

        internal RGBQUAD(
                byte alpha,
                byte red,
                byte green,
                byte blue)
            : this( unchecked(
                    ((uint)red << ARGB_RED_SHIFT) |
                    ((uint)green << ARGB_GREEN_SHIFT) |
                    ((uint)blue << ARGB_BLUE_SHIFT) |
                    ((uint)alpha << ARGB_ALPHA_SHIFT)))
        {
        }

        public byte Blue
        {
            get { return unchecked((byte)((Value >> ARGB_BLUE_SHIFT) & 0xFF)); }
        }

        public byte Green
        {
            get { return unchecked((byte)((Value >> ARGB_GREEN_SHIFT) & 0xFF)); }
        }

        public byte Red
        {
            get { return unchecked((byte)((Value >> ARGB_RED_SHIFT) & 0xFF)); }
        }

        /// <summary>
        /// Private and unused by the conversions below.
        /// </summary>
        byte Alpha
        {
            get { return unchecked((byte)((Value >> ARGB_ALPHA_SHIFT) & 0xFF)); }
        }

        /// <summary>
        /// Rebuilds the value from the three channels, with alpha fixed at 0xFF and not read from
        /// Value. So a value built with alpha 0x00 still returns 0xFF in the top byte.
        /// </summary>
        internal uint ToArgb()
        {
            return unchecked(
                (uint)Red << ARGB_RED_SHIFT |
                (uint)Green << ARGB_GREEN_SHIFT |
                (uint)Blue |
                (uint)0xFF << ARGB_ALPHA_SHIFT
                );
        }

        public static explicit operator System.Drawing.Color
            (RGBQUAD value)
        {
            // Alpha becomes 255 whatever was stored.
            return System.Drawing.Color.FromArgb(
                value.Red, value.Green, value.Blue);
        }

        public static explicit operator RGBQUAD
            (System.Drawing.Color value)
        {
            return new RGBQUAD(value.R, value.G, value.B);
        }

        public static explicit operator COLORREF
            (RGBQUAD value)
        {
            // Reorders the bytes: 0xFF123456 becomes COLORREF 0x00563412, and alpha is lost.
            return new COLORREF(value.Red, value.Green, value.Blue);
        }
    }
}
