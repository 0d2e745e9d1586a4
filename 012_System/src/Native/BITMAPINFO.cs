/*
 * Holds a BITMAPINFOHEADER's eleven fields followed by a 256-entry RGBQUAD color table. Equality
 * and hashing cover the header fields and also the table, which goes through the Win32 array
 * helpers. The explicit conversion to BITMAPINFOHEADER keeps the header fields and drops the
 * table. A default instance has a null Colors array.
 */
using Dbg = System.Diagnostics.Debug;

using System.Runtime.InteropServices;
using System.Native;

namespace System.Native
{
    public struct BITMAPINFO
    {
        public int Size;
        public int Width;
        public int Height;
        public ushort Planes;
        public ushort BitCount;
        public BI Compression;
        public uint SizeImage;
        public int XPelsPerMeter;
        public int YPelsPerMeter;
        public uint ClrUsed;
        public uint ClrImportant;
        /// <summary>
        /// The color table is marshaled inline as a fixed block of 256 RGBQUAD entries directly
        /// after the header fields, not as a pointer.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public RGBQUAD[] Colors;

        /// <summary>
        /// The uint products are cast to long, so the whole XOR chain is evaluated in 64 bits and
        /// the outer (int) cast keeps only the low 32 bits. As in the header struct, every field
        /// after Size is multiplied by the same 397, so swapping Width and Height gives the same
        /// hash. The color table adds Win32.GetArrayHashCode(Colors) * 397.
        /// </summary>
        public override int GetHashCode()
        {
            return
                (int)(this.Size ^
                (int)this.Width * 397 ^
                (int)this.Height * 397 ^
                (int)this.Planes * 397 ^
                (int)this.BitCount * 397 ^
                (int)this.Compression * 397 ^
                (long)(this.SizeImage * 397) ^
                (int)this.XPelsPerMeter * 397 ^
                (int)this.YPelsPerMeter * 397 ^
                (long)(this.ClrUsed * 397) ^
                (long)(this.ClrImportant * 397) ^
                Win32.GetArrayHashCode(this.Colors) * 397);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is BITMAPINFO))
            {
                return false;
            }
            return Equals((BITMAPINFO)obj);
        }

        /// <summary>
        /// The color table is compared with Win32.ArrayEquals instead of == on the two array
        /// references.
        /// </summary>
        public bool Equals(BITMAPINFO other)
        {
            return
                this.Size == other.Size &&
                this.Width == other.Width &&
                this.Height == other.Height &&
                this.Planes == other.Planes &&
                this.BitCount == other.BitCount &&
                this.Compression == other.Compression &&
                this.SizeImage == other.SizeImage &&
                this.XPelsPerMeter == other.XPelsPerMeter &&
                this.YPelsPerMeter == other.YPelsPerMeter &&
                this.ClrUsed == other.ClrUsed &&
                this.ClrImportant == other.ClrImportant &&
                Win32.ArrayEquals(this.Colors, other.Colors);
        }

        public static bool operator ==(BITMAPINFO value1, BITMAPINFO value2)
        {
            return value1.Equals(value2);
        }

        public static bool operator !=(BITMAPINFO value1, BITMAPINFO value2)
        {
            return !value1.Equals(value2);
        }

        /// <summary>
        /// Copies the eleven header fields and discards Colors. Size is copied unchanged, so the
        /// result keeps whatever Size the BITMAPINFO held.
        /// </summary>
        public static explicit operator BITMAPINFOHEADER
            (BITMAPINFO value)
        {
            return new BITMAPINFOHEADER()
            {
                Size = value.Size,
                Width = value.Width,
                Height = value.Height,
                Planes = value.Planes,
                BitCount = value.BitCount,
                Compression = value.Compression,
                SizeImage = value.SizeImage,
                XPelsPerMeter = value.XPelsPerMeter,
                YPelsPerMeter = value.YPelsPerMeter,
                ClrUsed = value.ClrUsed,
                ClrImportant = value.ClrImportant
            };
        }
    };
}
