/*
 * Holds the fields of a Win32 BITMAPINFOHEADER as a mutable value type with field-by-field
 * equality. The six bi-prefixed properties are readable and writable aliases for Size through
 * Compression. SizeImage, the resolution fields and the two color counts have no alias. Hash and
 * equality cover all eleven fields. The struct holds no color table.
 */
using Dbg = System.Diagnostics.Debug;

using System.Native;

namespace System.Native
{
    public struct BITMAPINFOHEADER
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

        // The SDK field names the 010 callers use.
        public int biSize { get { return Size; } set { Size = value; } }
        /// <summary>
        /// Each alias reads and writes its backing field directly, so setting biWidth changes
        /// Width.
        /// </summary>
        public int biWidth { get { return Width; } set { Width = value; } }
        public int biHeight { get { return Height; } set { Height = value; } }
        public ushort biPlanes { get { return Planes; } set { Planes = value; } }
        public ushort biBitCount { get { return BitCount; } set { BitCount = value; } }
        public BI biCompression { get { return Compression; } set { Compression = value; } }

        /// <summary>
        /// The uint fields are multiplied as uint and widened to long, so the XOR chain runs in 64
        /// bits and the (int) cast keeps the low 32 bits. Every field after Size has the same 397
        /// weight, so a 640 by 480 header and a 480 by 640 header with otherwise equal fields share
        /// a hash.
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
                (long)(this.ClrImportant * 397));
        }

        public override bool Equals(object obj)
        {
            if (!(obj is BITMAPINFOHEADER))
            {
                return false;
            }
            return Equals((BITMAPINFOHEADER)obj);
        }

        /// <summary>
        /// Compares all eleven fields. Unlike BITMAPINFO, there is no color table to compare.
        /// </summary>
        public bool Equals(BITMAPINFOHEADER other)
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
                this.ClrImportant == other.ClrImportant;
        }

        public static bool operator ==(BITMAPINFOHEADER value1, BITMAPINFOHEADER value2)
        {
            return value1.Equals(value2);
        }

        public static bool operator !=(BITMAPINFOHEADER value1, BITMAPINFOHEADER value2)
        {
            return !value1.Equals(value2);
        }
    };
}
