/*
 * Holds the two indices of a GDI GRADIENT_RECT, the upper-left and lower-right vertices, into a
 * TRIVERTEX array.
 */
using Dbg = System.Diagnostics.Debug;

namespace System.Native
{
    internal struct GRADIENT_RECT
    {
        public uint UpperLeft;
        public uint LowerRight;

        public GRADIENT_RECT(uint ul, uint lr)
        {
            UpperLeft = ul;
            LowerRight = lr;
        }
    };
}
