/*
 * Holds the fields of the Win32 GDI BITMAP structure, in its order, as a mutable value type with
 * value equality. Two instances are equal only when all seven fields match, and GetHashCode uses
 * those same fields, so equal values hash alike. The read-only bm-prefixed properties return
 * Width, Height and BitsPixel under their SDK names.
 */
using Dbg = System.Diagnostics.Debug;


using System.Native;

namespace System.Native
{
    public struct BITMAP
    {
        public int Type;
        public int Width;
        public int Height;
        public int WidthBytes;
        public short Planes;
        public ushort BitsPixel;
        public IntPtr Bits;

        // The SDK field names the 010 callers use.
        public int bmWidth { get { return Width; } }
        public int bmHeight { get { return Height; } }
        public ushort bmBitsPixel { get { return BitsPixel; } }

        /// <summary>
        /// Multiplication binds tighter than ^, so every field after Type is multiplied by the same
        /// 397 before the XOR. That makes swapped fields collide: Width 2, Height 3 and Width 3,
        /// Height 2 both give 794 ^ 1191. Equals still tells them apart.
        /// </summary>
        public override int GetHashCode()
        {
            return
                (int)this.Type ^
                (int)this.Width * 397 ^
                (int)this.Height * 397 ^
                (int)this.WidthBytes * 397 ^
                (int)this.Planes * 397 ^
                (int)this.BitsPixel * 397 ^
                this.Bits.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (!(obj is BITMAP))
            {
                return false;
            }
            return Equals((BITMAP)obj);
        }

        /// <summary>
        /// Bits is compared as a pointer value, so two descriptions of identical pixels at
        /// different addresses are unequal.
        /// </summary>
        public bool Equals(BITMAP other)
        {
            return
                this.Type == other.Type &&
                this.Width == other.Width &&
                this.Height == other.Height &&
                this.WidthBytes == other.WidthBytes &&
                this.Planes == other.Planes &&
                this.BitsPixel == other.BitsPixel &&
                this.Bits == other.Bits;
        }

        public static bool operator ==(BITMAP value1, BITMAP value2)
        {
            return value1.Equals(value2);
        }

        public static bool operator !=(BITMAP value1, BITMAP value2)
        {
            return !value1.Equals(value2);
        }
    };
}
