/*
 * Describes a GDI gradient vertex: a position plus four 16-bit channels, each built from an 8-bit
 * value placed in the high byte.
 */
using Dbg = System.Diagnostics.Debug;

namespace System.Native
{
    public struct TRIVERTEX
    {
        public int X;
        public int Y;
        public ushort Red;
        public ushort Green;
        public ushort Blue;
        public ushort Alpha;

        public TRIVERTEX(int x, int y,
            System.Drawing.Color color)
            : this(x, y,
                (ushort)color.R, (ushort)color.G,
                (ushort)color.B, (ushort)color.A)
        {
        }

        public TRIVERTEX(int x, int y,
            ushort red, ushort green, ushort blue, ushort alpha)
        {
            X = x;
            Y = y;
            // Shifting by 8 turns 0xFF into 0xFF00 and 0x12 into 0x1200. Any input above 0xFF
            // loses bits in the unchecked cast, so 0x1234 becomes 0x3400.
            Red = unchecked((ushort)(red << 8));
            Green = unchecked((ushort)(green << 8));
            Blue = unchecked((ushort)(blue << 8));
            Alpha = unchecked((ushort)(alpha << 8));
        }

    };
}
