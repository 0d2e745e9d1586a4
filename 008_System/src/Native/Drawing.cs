/*
 * Defines Win32 GDI color, bitmap and gradient structures for native calls, with conversions
 * between the two color layouts and System.Drawing.Color. RGBQUAD packs alpha, red, green and blue
 * into one 32-bit value with blue in the low byte. COLORREF puts red in the low byte and blue in
 * the third byte, leaving the top byte zero when built from components. The bitmap structures
 * compare field by field, and the full info block converts to its header. SafeBitmapHandle deletes
 * a GDI object when it owns the handle.
 */
using System.Drawing;
using System.Runtime.InteropServices;

namespace System.Native
{
    [StructLayout(LayoutKind.Sequential)]
    public struct RGBQUAD
    {
        /// <summary>
        /// Bit offsets of each channel in the packed value: blue is the low byte and alpha the high
        /// byte.
        /// </summary>
        internal const int ARGB_BLUE_SHIFT = 0;
        internal const int ARGB_GREEN_SHIFT = 8;
        internal const int ARGB_RED_SHIFT = 16;
        internal const int ARGB_ALPHA_SHIFT = 24;

        private uint _Argb;

        internal RGBQUAD(uint argbValue)
        {
            _Argb = argbValue;
        }

        /// <summary>
        /// Component construction through this public overload always sets alpha to 0xFF.
        /// </summary>
        public RGBQUAD(byte red, byte green, byte blue)
            : this(0xFF, red, green, blue)
        {
        }

        /// <summary>
        /// Bytes promote to int, so alpha 0xFF shifted by 24 is negative; masking with a long gives
        /// the non-negative 32-bit pattern before the uint cast, even in a checked context.
        /// Example: alpha 0xFF, red 0x12, green 0x34, blue 0x56 gives 0xFF123456.
        /// </summary>
        internal RGBQUAD(byte alpha, byte red, byte green, byte blue)
            : this((uint)(((red << ARGB_RED_SHIFT) | (green << ARGB_GREEN_SHIFT) | (blue << ARGB_BLUE_SHIFT) | (alpha << ARGB_ALPHA_SHIFT)) & 0xffffffffL))
        {
        }

        public byte Blue
        {
            get { return (byte)((_Argb >> ARGB_BLUE_SHIFT) & 0xFF); }
        }

        public byte Green
        {
            get { return (byte)((_Argb >> ARGB_GREEN_SHIFT) & 0xFF); }
        }

        public byte Red
        {
            get { return (byte)((_Argb >> ARGB_RED_SHIFT) & 0xFF); }
        }

        public byte Alpha
        {
            get { return (byte)((_Argb >> ARGB_ALPHA_SHIFT) & 0xFF); }
        }

        internal uint ToArgb()
        {
            return _Argb;
        }

        #region Operators

        /// <summary>
        /// Uses the three-component FromArgb, so the resulting Color is opaque whatever Alpha held.
        /// </summary>
        public static explicit operator Color(RGBQUAD value)
        {
            return Color.FromArgb(value.Red, value.Green, value.Blue);
        }

        /// <summary>
        /// The Color's alpha is dropped and replaced by 0xFF.
        /// </summary>
        public static explicit operator RGBQUAD(Color value)
        {
            return new RGBQUAD(value.R, value.G, value.B);
        }

        /// <summary>
        /// Reorders the channels and loses alpha: 0xFF123456 becomes 0x00563412.
        /// </summary>
        public static explicit operator COLORREF(RGBQUAD value)
        {
            return new COLORREF(value.Red, value.Green, value.Blue);
        }

        #endregion
    }

    public struct COLORREF
    {
        /// <summary>
        /// Red sits in the low byte, the reverse of RGBQUAD's order.
        /// </summary>
        internal const int ABGR_RED_SHIFT = 0;
        internal const int ABGR_GREEN_SHIFT = 8;
        internal const int ABGR_BLUE_SHIFT = 16;

        /// <summary>
        /// All bits set; a value built from three bytes always leaves the top byte zero, so it can
        /// never equal this one.
        /// </summary>
        internal static readonly COLORREF Invalid = new COLORREF(0xFFFFFFFF);
        private readonly uint _Value;

        public COLORREF(uint win32Value)
        {
            _Value = win32Value;
        }

        /// <summary>
        /// Example: red 0x12, green 0x34, blue 0x56 gives 0x00563412.
        /// </summary>
        public COLORREF(byte red, byte green, byte blue)
            : this((uint)((red | (green << ABGR_GREEN_SHIFT) | (blue << ABGR_BLUE_SHIFT)) & 0xFFFFFFFFL))
        {
        }

        public byte Red
        {
            get { return (byte)((_Value >> ABGR_RED_SHIFT) & 0xff); }
        }

        public byte Green
        {
            get { return (byte)((_Value >> ABGR_GREEN_SHIFT) & 0xff); }
        }

        public byte Blue
        {
            get { return (byte)((_Value >> ABGR_BLUE_SHIFT) & 0xff); }
        }

        /// <summary>
        /// Always zero; the top byte of the stored value is never read.
        /// </summary>
        internal byte Alpha
        {
            get { return 0; }
        }

        public override int GetHashCode()
        {
            return _Value.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // A boxed COLORREF unboxes into the nullable; null or any other type yields null and
            // so false.
            var objColorRef = obj as COLORREF?;
            if (objColorRef == null)
            {
                return false;
            }

            return Equals(objColorRef.Value);
        }

        public bool Equals(COLORREF other)
        {
            return _Value == other._Value;
        }

        public static bool operator ==(COLORREF value1, COLORREF value2)
        {
            return value1.Equals(value2);
        }

        public static bool operator !=(COLORREF value1, COLORREF value2)
        {
            return !value1.Equals(value2);
        }

        /// <summary>
        /// The three-component FromArgb yields an opaque color.
        /// </summary>
        public static explicit operator Color(COLORREF color)
        {
            return Color.FromArgb(color.Red, color.Green, color.Blue);
        }

        public static explicit operator COLORREF(Color color)
        {
            return new COLORREF(color.R, color.G, color.B);
        }

        public static explicit operator uint(COLORREF color)
        {
            return color._Value;
        }

        public static explicit operator COLORREF(uint color)
        {
            return new COLORREF(color);
        }

        /// <summary>
        /// Produces alpha 0xFF through the public RGBQUAD constructor.
        /// </summary>
        public static explicit operator RGBQUAD(COLORREF value)
        {
            return new RGBQUAD(value.Red, value.Green, value.Blue);
        }
    }

    public struct BITMAP
    {
        public int Type;
        public int Width;
        public int Height;
        public int WidthBytes;
        public short Planes;
        public ushort BitsPixel;
        /// <summary>
        /// Compared and hashed by pointer value, not by the pixel data it points to.
        /// </summary>
        public IntPtr Bits;

        public override int GetHashCode()
        {
            // Multiplication binds tighter than XOR, so every field but Type is multiplied by 397
            // before combining. The hash uses exactly the fields Equals compares, so equal values
            // hash alike.
            return Type ^ Width * 397 ^ Height * 397 ^ WidthBytes * 397 ^ Planes * 397 ^ BitsPixel * 397 ^ Bits.GetHashCode() * 397;
        }

        public override bool Equals(object obj)
        {
            return obj is BITMAP && Equals((BITMAP)obj);
        }

        public bool Equals(BITMAP other)
        {
            return
                Type == other.Type &&
                Width == other.Width &&
                Height == other.Height &&
                WidthBytes == other.WidthBytes &&
                Planes == other.Planes &&
                BitsPixel == other.BitsPixel &&
                Bits == other.Bits;
        }

        public static bool operator ==(BITMAP value1, BITMAP value2)
        {
            return value1.Equals(value2);
        }

        public static bool operator !=(BITMAP value1, BITMAP value2)
        {
            return !value1.Equals(value2);
        }
    }

    [StructLayout(LayoutKind.Sequential)]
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
        /// Marshalled as an inline array of 256 entries following the header fields.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public RGBQUAD[] Colors;

        public override int GetHashCode()
        {
            // Same scheme as BITMAP, with the color table reduced to one number by
            // Win32.GetArrayHashCode.
            return Size ^ Width * 397 ^ Height * 397 ^ Planes * 397 ^ BitCount * 397 ^ (int)Compression * 397 ^ (int)SizeImage * 397 ^ XPelsPerMeter * 397 ^ YPelsPerMeter * 397 ^ (int)ClrUsed * 397 ^ (int)ClrImportant * 397 ^ Win32.GetArrayHashCode(Colors) * 397;
        }

        public override bool Equals(object obj)
        {
            return obj is BITMAPINFO && Equals((BITMAPINFO)obj);
        }

        public bool Equals(BITMAPINFO other)
        {
            // All header fields are checked before the color table, which Win32.ArrayEquals
            // compares.
            return
                Size == other.Size &&
                Width == other.Width &&
                Height == other.Height &&
                Planes == other.Planes &&
                BitCount == other.BitCount &&
                Compression == other.Compression &&
                SizeImage == other.SizeImage &&
                XPelsPerMeter == other.XPelsPerMeter &&
                YPelsPerMeter == other.YPelsPerMeter &&
                ClrUsed == other.ClrUsed &&
                ClrImportant == other.ClrImportant &&
                Win32.ArrayEquals(Colors, other.Colors);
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
        /// Copies every header field, Size included unchanged, and drops the color table.
        /// </summary>
        public static explicit operator BITMAPINFOHEADER(BITMAPINFO value)
        {
            return new BITMAPINFOHEADER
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
                ClrImportant = value.ClrImportant,
            };
        }
    }

    /// <summary>
    /// Same fields in the same order as the start of BITMAPINFO, without the color table.
    /// </summary>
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

        public override int GetHashCode()
        {
            return Size ^ Width * 397 ^ Height * 397 ^ Planes * 397 ^ BitCount * 397 ^ (int)Compression * 397 ^ (int)SizeImage * 397 ^ XPelsPerMeter * 397 ^ YPelsPerMeter * 397 ^ (int)ClrUsed * 397 ^ (int)ClrImportant * 397;
        }

        public override bool Equals(object obj)
        {
            return obj is BITMAPINFOHEADER && Equals((BITMAPINFOHEADER)obj);
        }

        public bool Equals(BITMAPINFOHEADER other)
        {
            return
                Size == other.Size &&
                Width == other.Width &&
                Height == other.Height &&
                Planes == other.Planes &&
                BitCount == other.BitCount &&
                Compression == other.Compression &&
                SizeImage == other.SizeImage &&
                XPelsPerMeter == other.XPelsPerMeter &&
                YPelsPerMeter == other.YPelsPerMeter &&
                ClrUsed == other.ClrUsed &&
                ClrImportant == other.ClrImportant;
        }

        public static bool operator ==(BITMAPINFOHEADER value1, BITMAPINFOHEADER value2)
        {
            return value1.Equals(value2);
        }

        public static bool operator !=(BITMAPINFOHEADER value1, BITMAPINFOHEADER value2)
        {
            return !value1.Equals(value2);
        }
    }

    /// <summary>
    /// Layout of the Win32 GRADIENT_RECT used with gradient fills; the two fields hold vertex
    /// indices, not coordinates.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct GRADIENT_RECT
    {
        public GRADIENT_RECT(uint ul, uint lr)
        {
            UpperLeft = ul;
            LowerRight = lr;
        }

        public uint UpperLeft;
        public uint LowerRight;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct TRIVERTEX
    {
        /// <summary>
        /// Takes all four channels from the Color, alpha included, unlike the RGBQUAD and COLORREF
        /// conversions.
        /// </summary>
        public TRIVERTEX(int x, int y, Color color)
            : this(x, y, color.R, color.G, color.B, color.A)
        {
        }

        /// <summary>
        /// TRIVERTEX channels are 16-bit, and shifting by 8 moves an 8-bit value into the high
        /// byte: 0xFF becomes 0xFF00 and 0x80 becomes 0x8000. Inputs above 0xFF lose their upper
        /// bits in the ushort cast.
        /// </summary>
        public TRIVERTEX(int x, int y, ushort red, ushort green, ushort blue, ushort alpha)
        {
            X = x;
            Y = y;
            // shift one byte
            Red = (ushort)(red << 8);
            Green = (ushort)(green << 8);
            Blue = (ushort)(blue << 8);
            Alpha = (ushort)(alpha << 8);
        }

        public int X;
        public int Y;
        public ushort Red;
        public ushort Green;
        public ushort Blue;
        public ushort Alpha;
    }

    /// <summary>
    /// Treats 0 and -1 as invalid handles; ReleaseHandle runs only for an owned, valid handle and
    /// returns the result of DeleteObject.
    /// </summary>
    internal class SafeBitmapHandle : Microsoft.Win32.SafeHandles.SafeHandleZeroOrMinusOneIsInvalid
    {
        internal SafeBitmapHandle(IntPtr handle, bool ownsHandle)
            : base(ownsHandle)
        {
            SetHandle(handle);
        }

        protected override bool ReleaseHandle()
        {
            return Win32.DeleteObject(handle);
        }
    }
}
