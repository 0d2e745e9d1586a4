/*
 * Packs a GDI color as 0x00BBGGRR, with red in the lowest byte. It converts to and from
 * System.Drawing.Color, raw integers and RGBQUAD by moving bytes. No alpha is stored: the Alpha
 * property is always 0, and the high byte of Value is ignored by every channel getter.
 */
using Dbg = System.Diagnostics.Debug;

using System.Native;

namespace System.Native
{
    public struct COLORREF
    {
        /// <summary>
        /// Example: new COLORREF(0x12, 0x34, 0x56) stores 0x00563412.
        /// </summary>
        uint Value;

        internal const int ABGR_RED_SHIFT = 0x00;
        internal const int ABGR_GREEN_SHIFT = 0x08;
        internal const int ABGR_BLUE_SHIFT = 0x10;

        /// <summary>
        /// All 32 bits are set. The byte constructor always leaves the top byte zero, so it can
        /// never produce this value.
        /// </summary>
        internal static readonly COLORREF Invalid = new COLORREF(unchecked((uint)-1));

        public COLORREF(uint Win32Value)
        {

            this.Value = Win32Value;
        }

        public COLORREF(byte red, byte green, byte blue)
            : this(unchecked(
                ((uint)red |
                ((uint)green << ABGR_GREEN_SHIFT) |
                ((uint)blue << ABGR_BLUE_SHIFT))))
        {
        }

        public byte Red
        {
            get { return unchecked((byte)((Value >> ABGR_RED_SHIFT) & 0xFF)); }
        }

        public byte Green
        {
            get { return unchecked((byte)((Value >> ABGR_GREEN_SHIFT) & 0xFF)); }
        }

        public byte Blue
        {
            get { return unchecked((byte)((Value >> ABGR_BLUE_SHIFT) & 0xFF)); }
        }

        /// <summary>
        /// The result is not read from Value, so even Invalid reports 0.
        /// </summary>
        byte Alpha
        {
            get { return unchecked((byte)0); }
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (!(obj is COLORREF))
            {
                return false;
            }
            return Equals((COLORREF)obj);
        }

        public bool Equals(COLORREF other)
        {
            return Value == other.Value;
        }

        public static bool operator ==(COLORREF value1, COLORREF value2)
        {
            return value1.Equals(value2);
        }

        public static bool operator !=(COLORREF value1, COLORREF value2)
        {
            return !value1.Equals(value2);
        }

        public static explicit operator System.Drawing.Color
            (COLORREF color)
        {
            // FromArgb with three arguments gives alpha 255, and the high byte is dropped, so
            // Invalid converts to opaque white.
            return System.Drawing.Color.FromArgb(
                color.Red, color.Green, color.Blue);
        }

        public static explicit operator COLORREF
            (System.Drawing.Color color)
        {
            // The Color's alpha is discarded.
            return new COLORREF(color.R, color.G, color.B);
        }

        public static explicit operator uint(COLORREF value) { return value.Value; }
        public static explicit operator COLORREF(uint value) { return new COLORREF(value); }
        /// <summary>
        /// The bits are reinterpreted unchanged, so (COLORREF)(-1) equals Invalid.
        /// </summary>
        public static explicit operator COLORREF(int value) { return new COLORREF(unchecked((uint)value)); }

        public static explicit operator RGBQUAD
            (COLORREF value)
        {
            // The three-byte RGBQUAD constructor sets alpha to 0xFF. For example, 0x00563412
            // becomes 0xFF123456.
            return new RGBQUAD(value.Red, value.Green, value.Blue);
        }
    };
}
