/*
 * Wraps GDI bitmap calls, locale lookup, the Windows CE device manager and the Bluetooth stack so
 * that failures surface through the MustEqual/MustNotEqual/MustBeGreaterThan checks instead of raw
 * return codes. The bitmap helpers share one stride rule: rows are padded to 32 bits.
 * GetBitmapInfoHeader and GetStride feed CreateDIBSection, GetDIBits, SetDIBits and
 * WriteBitmapFile. Most public overloads taking a SafeHandle reject null or invalid handles, then
 * unwrap them and call the native function. Device and Bluetooth enumerations are mostly lazy
 * iterators, so searches, registry keys and unmanaged buffers stay open until the caller finishes
 * or disposes the enumeration.
 */
namespace System.Native
{
    #region Using Directives

    using Microsoft.Win32;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    #endregion Using Directives

  public static partial class Win32
  {
    #region Bitmap Functions

    /// <summary>
    /// Creates a palette-based DIB section whose color table always has 256 slots, filled from
    /// colors and left zero past colors.Length. The bit depth is log2 of the palette size, rounded:
    /// 256 colors give 8 bpp, 16 give 4, and 100 give round(6.64) = 7. The DC is released once the
    /// section exists, and bits receives the pixel memory of the returned bitmap.
    /// </summary>
    public static SafeHandle GetBitmapHandle(Size size, RGBQUAD[] colors, out IntPtr bits)
    {
      if (colors == null)
      {
        throw new ArgumentNullException("colors");
      }

      if (colors == null)
      {
        throw new ArgumentException("Array is empty", "colors");
      }

      // A fixed 256-entry array is used so that BITMAPINFO.Colors can be marshaled at one size,
      // whatever the palette length.
      RGBQUAD[] colorArray = new RGBQUAD[256];
      int i, copyLength = Math.Min(colors.Length, colorArray.Length);

      for (i = 0; i < copyLength; i++)
      {
        colorArray[i] = colors[i];
      }

      ushort bitDepth = (ushort)Math.Round(Math.Log(colors.Length, 2));
      int stride = GetStride(bitDepth, size.Width);
      BITMAPINFO info = new BITMAPINFO();

      info.Size         = Marshal.SizeOf(typeof(BITMAPINFOHEADER));
      info.SizeImage    = (uint) (stride*size.Height);
      info.Width        = size.Width;
      info.Height       = size.Height;
      info.Planes       = 1;
      info.BitCount     = bitDepth; // = 8 for 256 color
      info.Compression  = BI.RGB;
      info.XPelsPerMeter= 2834;
      info.YPelsPerMeter= 2834;
      // ClrUsed and ClrImportant tell GDI how many of the 256 marshaled entries are meaningful.
      info.ClrUsed      = (uint) colors.Length;
      info.ClrImportant = (uint) colors.Length;
      info.Colors       = colorArray;

      using (SafeHandle hDC = GetDC())
      {
        return CreateDIBSection(hDC, ref info, DIB_COLORS.RGB, out bits, null, 0);
      }
    }

    /// <summary>
    /// Same as the palette overload but without a color table: the header comes from the pixel
    /// format's bit count, and ClrUsed is 0.
    /// </summary>
    public static SafeHandle GetBitmapHandle(Size size, PixelFormat format, out IntPtr bits)
    {
      BITMAPINFOHEADER info = GetBitmapInfoHeader(size.Width,
                                                  size.Height, format);

      using (SafeHandle hDC = GetDC())
      {
        return CreateDIBSection(hDC, ref info, DIB_COLORS.RGB,
                                out bits, null, 0);
      }
    }

    /// <summary>
    /// GetHbitmap makes a new GDI bitmap, separate from the managed Bitmap; the wrapper is created
    /// as its owner, so disposing the result is what deletes it.
    /// </summary>
    public static SafeHandle GetBitmapHandle(Bitmap bitmap)
    {
      if (bitmap == null)
      {
        throw new ArgumentNullException("bitmap");
      }

      IntPtr hBitmap = bitmap.GetHbitmap();

      return new SafeBitmapHandle(hBitmap, true);
    }

    public static BITMAPINFOHEADER GetBitmapInfoHeader(Size size, PixelFormat pixelFormat)
    {
      return GetBitmapInfoHeader(size.Width, 
                                 size.Height,
                                 (ushort) GetPixelFormatSize(pixelFormat));
    }

    public static BITMAPINFOHEADER GetBitmapInfoHeader(int width, int height, PixelFormat pixelFormat)
    {
      return GetBitmapInfoHeader(width,
                                 height,
                                 (ushort)GetPixelFormatSize(pixelFormat));
    }

    /// <summary>
    /// Only the depths accepted by IsPixelSizeValid pass. SizeImage uses the absolute height
    /// because a negative height marks a top-down DIB with the same number of rows. For example,
    /// width 10, height -4, 24 bpp gives stride 32 and SizeImage 128.
    /// </summary>
    public static BITMAPINFOHEADER GetBitmapInfoHeader(int width, int height, ushort bitsPerPixel)
    {
      if (!IsPixelSizeValid(bitsPerPixel))
      {
        throw new ArgumentException("Invalid pixel size", "bitsPerPixel");
      }

      int stride = GetStride(bitsPerPixel, width);

      BITMAPINFOHEADER result    = new BITMAPINFOHEADER();
      result.Size            = Marshal.SizeOf(typeof(BITMAPINFOHEADER));
      result.SizeImage       = (uint)(stride * Math.Abs(height));
      result.BitCount        = bitsPerPixel;
      result.ClrUsed         = 0;
      result.ClrImportant    = 0;
      result.Compression     = BI.RGB;
      result.Height          = height;
      result.Width           = width;
      result.Planes          = 1;
      result.XPelsPerMeter   = 2834;
      result.YPelsPerMeter   = 2834;

      return result;
    }

    /// <summary>
    /// Reads the BITMAP description of the GDI object and keeps only its pixel dimensions.
    /// </summary>
    public static Size GetBitmapSize(SafeHandle hBmp)
    {
      BITMAP bmapinfo = GetObject<BITMAP>(hBmp);

      return new Size(bmapinfo.Width, bmapinfo.Height);
    }

    /// <summary>
    /// Reads bits 11 to 14 of the PixelFormat value, which is the bit-size field (bits 8 to 15)
    /// divided by 8. Format24bppRgb has size 24 and yields 3; Format64bppArgb yields 8.
    /// </summary>
    public static int GetBytesPerPixel(this PixelFormat pixelFormat)
    {
      return (int)((((uint)pixelFormat) >> 11) & 0xF);
    }

    public static int GetBytesPerRow(PixelFormat pixelFormat, int width)
    {
      return GetStride(pixelFormat, width);
    }

    /// <summary>
    /// Returns up to count palette entries of the DIB selected into hDC, starting at startIndex,
    /// converted from RGBQUAD to Color.
    /// </summary>
    public static Color[] GetDIBColorTable(SafeHandle hDC, uint startIndex, uint count)
    {
      if (hDC == null)
      {
        throw new ArgumentNullException("hDC");
      }

      if (hDC.IsInvalid)
      {
        throw new ArgumentException("Handle is invalid", "hDC");
      }

      if (count == 0)
      {
        throw new ArgumentOutOfRangeException("count", "Value must be greater than 0");
      }

      RGBQUAD[] colors = GetDIBColorTableInternal(hDC, startIndex, count);
      Color[] result = new Color[colors.Length];

      for (int i = 0; i < colors.Length; i++)
      {
        result[i] = (Color)colors[i];
      }

      return result;
    }

    /// <summary>
    /// Shared by GetDIBColorTable and WriteBitmapFile. A native return of 0 entries is rejected
    /// through MustNotEqual, so an empty palette never comes back silently. The array length is
    /// always count, even if GDI fills fewer entries.
    /// </summary>
    private static RGBQUAD[] GetDIBColorTableInternal(SafeHandle hDC, uint startIndex, uint count)
    {
      if (hDC == null)
      {
        throw new ArgumentNullException("hDC");
      }

      if (hDC.IsInvalid)
      {
        throw new ArgumentException("Handle is invalid", "hDC");
      }

      if (count == 0)
      {
        throw new ArgumentOutOfRangeException("count", "Value must be greater than 0");
      }

      RGBQUAD[] colors = new RGBQUAD[count];

      MustNotEqual(GetDIBColorTable(GetHandleOrZero(hDC),
                                    startIndex,
                                    count,
                                    colors),
                   0);

      return colors;
    }

    /// <summary>
    /// Reads cScanLines rows into a new managed buffer. lpbmi is passed by reference so GDI can
    /// update it. Fewer than one copied line is rejected.
    /// </summary>
    public static byte[] GetDIBits(IntPtr hDC, IntPtr hBmp, int uStartScan, int cScanLines, ref BITMAPINFOHEADER lpbmi, DIB_COLORS uUsage)
    {
      // The buffer holds whole 32-bit-aligned rows for cScanLines scan lines starting at
      // uStartScan. Example: width 10 at 24 bpp gives 32 bytes per row, and 4 lines give 128 bytes.
      ulong cbBufferSize = (ulong)((lpbmi.Width * lpbmi.BitCount + 31) / 32 * 4 * cScanLines);

      byte[] buffer = new byte[cbBufferSize];

      MustBeGreaterThan(GetDIBits_(hDC, hBmp, uStartScan, cScanLines, buffer, ref lpbmi, uUsage), 0);

      return buffer;
    }

    /// <summary>
    /// Validates both handles, then unwraps them for the IntPtr overload.
    /// </summary>
    public static byte[] GetDIBits(SafeHandle hDC, SafeHandle hBmp, int uStartScan, int cScanLines, ref BITMAPINFOHEADER lpbmi, DIB_COLORS uUsage)
    {
      if (hDC == null)
      {
        throw new ArgumentNullException("hDC");
      }

      if (hDC.IsInvalid)
      {
        throw new ArgumentException("Handle is invalid", "hDC");
      }

      if (hBmp == null)
      {
        throw new ArgumentNullException("hBmp");
      }

      if (hBmp.IsInvalid)
      {
        throw new ArgumentException("Handle is invalid", "hBmp");
      }

      return GetDIBits(hDC.DangerousGetHandle(), hBmp.DangerousGetHandle(), uStartScan, cScanLines, ref lpbmi, uUsage);
    }

    /// <summary>
    /// Reads every row. The absolute height covers top-down bitmaps, whose header height is
    /// negative.
    /// </summary>
    public static byte[] GetDIBits(IntPtr hDC, IntPtr hBmp, ref BITMAPINFOHEADER lpbmi, DIB_COLORS uUsage)
    {
      int cScanLines = Math.Abs(lpbmi.Height);

      return GetDIBits(hDC, hBmp, 0, cScanLines, ref lpbmi, uUsage);
    }

    /// <summary>
    /// Validates both handles before reading the whole bitmap through the IntPtr overload.
    /// </summary>
    public static byte[] GetDIBits(SafeHandle hDC, SafeHandle hBmp, ref BITMAPINFOHEADER lpbmi, DIB_COLORS uUsage)
    {
      if (hDC == null)
      {
        throw new ArgumentNullException("hDC");
      }

      if (hDC.IsInvalid)
      {
        throw new ArgumentException("Handle is invalid", "hDC");
      }

      if (hBmp == null)
      {
        throw new ArgumentNullException("hBmp");
      }

      if (hBmp.IsInvalid)
      {
        throw new ArgumentException("Handle is invalid", "hBmp");
      }

      return GetDIBits(hDC.DangerousGetHandle(), hBmp.DangerousGetHandle(), ref lpbmi, uUsage);
    }

    /// <summary>
    /// Gives the color-table length a header implies: 2, 16 or 256 palette entries for 1, 4 or 8
    /// bpp. It gives none for 24 bpp, and for 16 and 32 bpp it gives three mask entries only when
    /// compression is BITFIELDS. Any other depth, such as 48, throws.
    /// </summary>
    private static int GetNumColorEntries(int nBitsPerPixel, BI nCompression)
    {
      int nNumColorEntries;

      switch (nBitsPerPixel)
      {
        case 1:
          nNumColorEntries = 2;
          break;

        case 4:
          nNumColorEntries = 16;
          break;

        case 8:
          nNumColorEntries = 256;
          break;

        case 24:
          nNumColorEntries = 0;
          break;

        case 16:
        case 32:
          if (nCompression == BI.BITFIELDS)
          {
            nNumColorEntries = 3;
          }
          else
          {
            nNumColorEntries = 0;
          }
          break;

        default:
          throw new ArgumentOutOfRangeException("nBitsPerPixel");
      }

      return nNumColorEntries;
    }

    /// <summary>
    /// Reads one pixel from the device context and converts the native color value to a Color.
    /// </summary>
    public static Color GetPixel(SafeHandle hDC, int x, int y)
    {
      if (hDC == null)
      {
        throw new ArgumentNullException("hDC");
      }

      if (hDC.IsInvalid)
      {
        throw new ArgumentException("Handle is invalid", "hDC");
      }

      return (Color)GetPixel(GetHandleOrZero(hDC), x, y);
    }

    /// <summary>
    /// Inspects a GDI copy of the image made by GetBitmapHandle, so the result follows that copy's
    /// BitsPixel rather than image.PixelFormat. The copy is deleted before mapping.
    /// </summary>
    public static PixelFormat GetPixelFormat(Bitmap image)
    {
      if (image == null)
      {
        throw new ArgumentNullException("image");
      }

      BITMAP bmp;

      using (SafeHandle hBmp = GetBitmapHandle(image))
      {
        bmp = GetBITMAP(hBmp);
      }

      return GetPixelFormat(bmp.BitsPixel);
    }

    /// <summary>
    /// Reads the BITMAP of a raw GDI bitmap handle and maps its bits per pixel.
    /// </summary>
    public static PixelFormat GetPixelFormat(IntPtr hBitmap)
    {
      BITMAP bmp = GetObject<BITMAP>(hBitmap);

      return GetPixelFormat(bmp.BitsPixel);
    }

    /// <summary>
    /// Maps each depth to one fixed format: 16 always becomes RGB555 and 32 always becomes ARGB.
    /// Depths outside the eight listed throw InvalidOperationException.
    /// </summary>
    public static PixelFormat GetPixelFormat(ushort bitsPerPixel)
    {
      switch (bitsPerPixel)
      {
        case 1: return PixelFormat.Format1bppIndexed;
        case 4: return PixelFormat.Format4bppIndexed;
        case 8: return PixelFormat.Format8bppIndexed;
        case 16: return PixelFormat.Format16bppRgb555;
        case 24: return PixelFormat.Format24bppRgb;
        case 32: return PixelFormat.Format32bppArgb;
        case 48: return PixelFormat.Format48bppRgb;
        case 64: return PixelFormat.Format64bppArgb;
        default:
          throw new InvalidOperationException("Unable to determine PixelFormat");
      }
    }

    /// <summary>
    /// Extracts bits 8 to 15 of the PixelFormat value, which hold bits per pixel; Format32bppArgb
    /// gives 32.
    /// </summary>
    public static int GetPixelFormatSize(PixelFormat pixelFormat)
    {
      return (int)(((uint)pixelFormat) >> 8) & 0xFF;
    }

    /// <summary>
    /// Addition binds tighter than &amp;, so this rounds the row's bit count up to a multiple of 32
    /// and then converts it to bytes. For 8 bpp at width 3: 24 + 31 = 55, masked to 32 bits, 4
    /// bytes.
    /// </summary>
    public static int GetStride(PixelFormat pixelFormat, int width)
    {
      return (GetPixelFormatSize(pixelFormat) * width + 31 & ~31) >> 3;
    }

    public static int GetStride(int bitsPerPixel, int width)
    {
      return (bitsPerPixel * width + 31 & ~31) >> 3;
    }

    /// <summary>
    /// Fills rc with a two-color gradient. The two vertices are the top-left and bottom-right
    /// corners, and the single GRADIENT_RECT joins vertex 0 to vertex 1. Orientation.Horizontal (0)
    /// and Vertical (1) pass directly as the rectangle gradient mode values.
    /// </summary>
    public static void GradientFill(SafeHandle hDC, Rectangle rc, Color startColor, Color endColor, Orientation fillDir)
    {
      if (hDC == null)
      {
        throw new ArgumentNullException("hDC");
      }

      if (hDC.IsInvalid)
      {
        throw new ArgumentException("Handle is invalid", "hDC");
      }

      TRIVERTEX[] vertex = new TRIVERTEX[2];

      vertex[0] = new TRIVERTEX(rc.X, rc.Y, startColor);
      vertex[1] = new TRIVERTEX(rc.Right, rc.Bottom, endColor);

      GRADIENT_RECT[] gRect = new GRADIENT_RECT[1];

      gRect[0] = new GRADIENT_RECT(0, 1);

      MustEqual(GradientFill(GetHandleOrZero(hDC), vertex, (uint) vertex.Length, gRect, (uint) gRect.Length, (uint) fillDir),
                true);
    }

    /// <summary>
    /// Obtains a device context from the Graphics, fills through it, and disposes it before
    /// returning, even if the fill throws.
    /// </summary>
    public static void GradientFill(Graphics graphics, Rectangle rect, Color startColor, Color endColor, Orientation fillDir)
    {
      if (graphics == null)
      {
        throw new ArgumentNullException("graphics");
      }

      using (SafeHandle hDC = GetDC(graphics))
      {
        GradientFill(hDC, rect, startColor, endColor, fillDir);
      }
    }

    /// <summary>
    /// Each Is*PixelFormat test checks one flag bit of the PixelFormat value; a format can carry
    /// several at once.
    /// </summary>
    public static bool IsAlphaPixelFormat(PixelFormat pixelFormat)
    {
      return ((uint) pixelFormat & (uint) PixelFormat.Alpha) != 0;
    }

    public static bool IsCanonicalPixelFormat(PixelFormat pixelFormat)
    {
      return ((uint) pixelFormat & (uint) PixelFormat.Canonical) != 0;
    }

    public static bool IsExtendedPixelFormat(PixelFormat pixelFormat)
    {
      return ((uint) pixelFormat & (uint) PixelFormat.Extended) != 0;
    }

    public static bool IsGdiPixelFormat(PixelFormat pixelFormat)
    {
      return ((uint) pixelFormat & (uint) PixelFormat.Gdi) != 0;
    }

    public static bool IsIndexedPixelFormat(PixelFormat pixelFormat)
    {
      return ((uint) pixelFormat & (uint) PixelFormat.Indexed) != 0;
    }

    public static bool IsPAlphaPixelFormat(PixelFormat pixelFormat)
    {
      return ((uint) pixelFormat & (uint) PixelFormat.PAlpha) != 0;
    }

    /// <summary>
    /// The same eight depths that GetPixelFormat(ushort) maps.
    /// </summary>
    private static bool IsPixelSizeValid(uint bitsPerPixel)
    {
      return
        bitsPerPixel == 1 ||
        bitsPerPixel == 4 ||
        bitsPerPixel == 8 ||
        bitsPerPixel == 16 ||
        bitsPerPixel == 24 ||
        bitsPerPixel == 32 ||
        bitsPerPixel == 48 ||
        bitsPerPixel == 64;
    }

    public static COLORREF RGB(Color color)
    {
      return RGB(color.R, color.G, color.B);
    }

    public static COLORREF RGB(uint color)
    {
      return new COLORREF(color);
    }

    /// <summary>
    /// The byte casts keep only the low 8 bits in an unchecked context, so 300 becomes 44 and -1
    /// becomes 255.
    /// </summary>
    public static COLORREF RGB(int r, int g, int b)
    {
      return RGB((byte)r, (byte)g, (byte)b);
    }

    public static COLORREF RGB(byte r, byte g, byte b)
    {
      return new COLORREF(r, g, b);
    }

    /// <summary>
    /// Writes cScanLines rows from lpvBits into the bitmap. Zero lines written counts as failure.
    /// </summary>
    public static void SetDIBits(IntPtr hDC, IntPtr hBmp, int uStartScan, int cScanLines, byte[] lpvBits, ref BITMAPINFOHEADER lpbmi, DIB_COLORS uUsage)
    {
      if (lpvBits == null)
      {
        throw new ArgumentNullException("lpvBits");
      }

      MustBeGreaterThan(SetDIBits_(hDC, hBmp, uStartScan, cScanLines, lpvBits, ref lpbmi, uUsage), 0);
    }

    /// <summary>
    /// Validates both handles, then unwraps them for the IntPtr overload.
    /// </summary>
    public static void SetDIBits(SafeHandle hDC, SafeHandle hBmp, int uStartScan, int cScanLines, byte[] lpvBits, ref BITMAPINFOHEADER lpbmi, DIB_COLORS uUsage)
    {
      if (hDC == null)
      {
        throw new ArgumentNullException("hDC");
      }

      if (hDC.IsInvalid)
      {
        throw new ArgumentException("Handle is invalid", "hDC");
      }

      if (hBmp == null)
      {
        throw new ArgumentNullException("hBmp");
      }

      if (hBmp.IsInvalid)
      {
        throw new ArgumentException("Handle is invalid", "hBmp");
      }

      SetDIBits(hDC.DangerousGetHandle(), hBmp.DangerousGetHandle(), uStartScan, cScanLines, lpvBits, ref lpbmi, uUsage);
    }

    /// <summary>
    /// Writes all rows; the absolute height handles top-down headers.
    /// </summary>
    public static void SetDIBits(IntPtr hDC, IntPtr hBmp, byte[] lpvBits, ref BITMAPINFOHEADER lpbmi, DIB_COLORS uUsage)
    {
      SetDIBits(hDC, hBmp, 0, Math.Abs(lpbmi.Height), lpvBits, ref lpbmi, uUsage);
    }

    /// <summary>
    /// Validates both handles, then writes the whole bitmap through the IntPtr overload.
    /// </summary>
    public static void SetDIBits(SafeHandle hDC, SafeHandle hBmp, byte[] lpvBits, ref BITMAPINFOHEADER lpbmi, DIB_COLORS uUsage)
    {
      if (hDC == null)
      {
        throw new ArgumentNullException("hDC");
      }

      if (hDC.IsInvalid)
      {
        throw new ArgumentException("Handle is invalid", "hDC");
      }

      if (hBmp == null)
      {
        throw new ArgumentNullException("hBmp");
      }

      if (hBmp.IsInvalid)
      {
        throw new ArgumentException("Handle is invalid", "hBmp");
      }

      SetDIBits(hDC.DangerousGetHandle(), hBmp.DangerousGetHandle(), lpvBits, ref lpbmi, uUsage);
    }

    /// <summary>
    /// Converts the Color to COLORREF before setting a single pixel.
    /// </summary>
    public static void SetPixel(SafeHandle hDC, int x, int y, Color color)
    {
      if (hDC == null)
      {
        throw new ArgumentNullException("hDC");
      }

      if (hDC.IsInvalid)
      {
        throw new ArgumentException("Handle is invalid", "hDC");
      }

      SetPixel(GetHandleOrZero(hDC), x, y, (COLORREF)color);
    }

    /// <summary>
    /// The native call returns the previous mode, and 0 signals failure.
    /// </summary>
    public static void SetStretchBltMode(SafeHandle hDC, SBLT_MODE stretchMode)
    {
      if (hDC == null)
      {
        throw new ArgumentNullException("hDC");
      }

      if (hDC.IsInvalid)
      {
        throw new ArgumentException("Handle is invalid", "hDC");
      }

      MustNotEqual<SBLT_MODE>(SetStretchBltMode(GetHandleOrZero(hDC), stretchMode),
                              0);
    }

    /// <summary>
    /// Both device contexts are checked before the copy, and a false result from the native call is
    /// rejected.
    /// </summary>
    public static void StretchBlt(SafeHandle hDestDC, int xDest, int yDest, int widthDest, int heightDest, SafeHandle hSrcDC, int xSrc, int ySrc, int widthSrc, int heightSrc, ROP rop)
    {
      if (hDestDC == null)
      {
        throw new ArgumentNullException("hDestDC");
      }

      if (hDestDC.IsInvalid)
      {
        throw new ArgumentException("Handle is invalid", "hDestDC");
      }

      if (hSrcDC == null)
      {
        throw new ArgumentNullException("hSrcDC");
      }

      if (hSrcDC.IsInvalid)
      {
        throw new ArgumentException("Handle is invalid", "hSrcDC");
      }

      MustEqual(StretchBlt(GetHandleOrZero(hDestDC),
                           xDest,
                           yDest,
                           widthDest,
                           heightDest,
                           GetHandleOrZero(hSrcDC),
                           xSrc,
                           ySrc,
                           widthSrc,
                           heightSrc,
                           rop),
                true);
    }

    /// <summary>
    /// The native call returns the number of scan lines copied. The inner check rejects 0 and
    /// passes the value on, and the outer check rejects uint.MaxValue, the GDI_ERROR value.
    /// </summary>
    public static void StretchDIBits(SafeHandle hDC, int xDest, int yDest, int widthDest, int heightDest, int xSrc, int ySrc, int widthSrc, int heightSrc, IntPtr bits, ref BITMAPINFO bitsInfo, DIB_COLORS usage, ROP rop)
    {
      if (hDC == null)
      {
        throw new ArgumentNullException("hDC");
      }

      if (hDC.IsInvalid)
      {
        throw new ArgumentException("Handle is invalid", "hDC");
      }

      MustNotEqual(
                   MustNotEqual(StretchDIBits(GetHandleOrZero(hDC),
                                              xDest,
                                              yDest,
                                              widthDest,
                                              heightDest,
                                              xSrc,
                                              ySrc,
                                              widthSrc,
                                              heightSrc,
                                              bits,
                                              ref bitsInfo,
                                              usage,
                                              rop),
                     0u),
                   uint.MaxValue);
    }

    /// <summary>
    /// Writes a .bmp stream in order: file header, info header, a color table for depths of 8 bits
    /// or less, then SizeImage bytes read from hDIBPixels. For 8 bpp the table is 2^8 = 256 entries
    /// of 4 bytes, so OffBits is both header sizes plus 1024. hDIBPixels must point to at least
    /// SizeImage bytes laid out as bitmapInfo describes.
    /// </summary>
    public static void WriteBitmapFile(Stream writer, BITMAPINFOHEADER bitmapInfo, SafeHandle hBmp, IntPtr hDIBPixels)
    {
      if (writer == null)
      {
        throw new ArgumentNullException("writer");
      }

      if (bitmapInfo.SizeImage < 1)
      {
        throw new ArgumentOutOfRangeException("bitmapInfo");
      }

      if (hBmp == null)
      {
        throw new ArgumentNullException("hBmp");
      }

      if (hBmp.IsInvalid)
      {
        throw new ArgumentException("Handle is invalid", "hBmp");
      }

      int headerSize = Marshal.SizeOf(typeof(BITMAPFILEHEADER)) + Marshal.SizeOf(typeof(BITMAPINFOHEADER));

      // BitCount below 9 means 1, 4 or 8 bpp, the palette-based depths.
      bool hasColorTable = bitmapInfo.BitCount < 9;
      RGBQUAD[] colorTable = null;
      int colorTableEntries = (int)Math.Pow(2, bitmapInfo.BitCount);

      if (hasColorTable)
      {
        // Each table entry is sized with RGBQUAD and then marshaled as a block, which relies on it
        // being 4 bytes like a uint.
        System.Diagnostics.Debug.Assert(Marshal.SizeOf(typeof(RGBQUAD)) == Marshal.SizeOf(typeof(uint)));

        headerSize += colorTableEntries*Marshal.SizeOf(typeof(RGBQUAD));
        // The table is read from a memory DC that holds the bitmap, as GetDIBColorTable takes a
        // device context and not a bitmap handle.
        using (var hDC = GetDC())
        using (var hMemDC = CreateCompatibleDC(hDC))
        using (var hOld = SelectObject(hMemDC, hBmp))
        {
          colorTable = GetDIBColorTableInternal(hMemDC, 0, (uint) colorTableEntries);
          // Restores the previous object before the using blocks dispose the memory DC, so the
          // bitmap is no longer selected into it when it is deleted.
          SelectObject(hMemDC, hOld);
        }
      }

      BITMAPFILEHEADER bitmapFile = new BITMAPFILEHEADER();

      bitmapFile.Type = 0x4D42; //BM
      // Size covers the whole file: headers, optional table and pixel data.
      bitmapFile.Size = (int)(headerSize + bitmapInfo.SizeImage);
      bitmapFile.OffBits = (uint)headerSize;

      // Header, info header and table are assembled in one unmanaged block at consecutive offsets,
      // so one write emits them in file order.
      using (SafeHandle buffer = Alloc(headerSize))
      {
        MarshalSafe.StructToPtr(bitmapFile, buffer, true);

        SafeHandle bufferInfo = SafeHandleExtends.Add(buffer, Marshal.SizeOf(typeof(BITMAPFILEHEADER)));
        MarshalSafe.StructToPtr(bitmapInfo, bufferInfo, true);

        if (hasColorTable)
        {
          SafeHandle colorTableBuffer = SafeHandleExtends.Add(bufferInfo, Marshal.SizeOf(typeof (BITMAPINFOHEADER)));
          MarshalSafe.StructToPtr(colorTable, colorTableBuffer, true);
        }

        MarshalSafe.Write(buffer, writer, headerSize);
      }

      // Pixel bytes follow immediately after the headers, matching OffBits.
      MarshalIntPtr.Write(hDIBPixels, writer, (int)bitmapInfo.SizeImage);
    }

    #endregion Bitmap Functions

    #region Locale Functions

    /// <summary>
    /// A zero locale identifier is treated as failure.
    /// </summary>
    public static int GetSystemDefaultLCID()
    {
      return MustNotEqual(GetSystemDefaultLCID_(), 0);
    }

    #endregion Locale Functions

    #region Device Management Helper Functions

    /// <summary>
    /// Drains device notifications from the message queue h, copying each DEVDETAIL out of a reused
    /// buffer before the next read overwrites it. The loop stops on the first failed read, and the
    /// 1 passed as the wait lets it end soon after the queue is empty.
    /// </summary>
    private static DEVDETAIL[] EnumerateDevices(IntPtr h)
    {
      int dwCount;
      int uFlags;
      List<DEVDETAIL> result = new List<DEVDETAIL>();

      using (var buffer = Alloc<DEVDETAIL>())
      {
        while (ReadMsgQueue(h, buffer.DangerousGetHandle(), Marshal.SizeOf(typeof(DEVDETAIL)), out dwCount, 1, out uFlags))
        {
          result.Add(MarshalSafe.ToStruct<DEVDETAIL>(buffer));
        }
      }

      return result.ToArray();
    }

    /// <summary>
    /// A zero notification handle is rejected. The result is wrapped as an owning handle whose
    /// disposal ends the request.
    /// </summary>
    internal static SafeHandle RequestDeviceNotifications(ref Guid devclass, SafeHandle hMsgQ, bool all)
    {
      IntPtr hNotify = MustNotEqual(RequestDeviceNotifications(ref devclass, hMsgQ.DangerousGetHandle(), all),
                                    IntPtr.Zero);

      return new SafeDeviceNotificationsHandle(hNotify, true);
    }

    /// <summary>
    /// Lazy: nothing is searched until enumeration starts. The first device is yielded, then
    /// further ones until TryFindNextDevice returns false. When the first search fails, any handle
    /// is disposed and the sequence is empty.
    /// </summary>
    internal static IEnumerable<DEVMGR_DEVICE_INFORMATION> FindDevices(DeviceSearchType searchType, SafeHandle searchParam)
    {
      SafeHandle searchHandle;
      DEVMGR_DEVICE_INFORMATION result;

      if (!TryFindFirstDevice(searchType, searchParam, out searchHandle, out result))
      {
        if (searchHandle != null)
        {
          searchHandle.Dispose();
        }

        yield break;
      }

      yield return result;

      while (TryFindNextDevice(searchHandle, out result))
      {
        yield return result;
      }

      yield break;
    }

    /// <summary>
    /// The GUID is copied to unmanaged memory for the search. Because the using block encloses
    /// every yield, that memory stays allocated until enumeration ends or the enumerator is
    /// disposed.
    /// </summary>
    internal static IEnumerable<DEVMGR_DEVICE_INFORMATION> FindDevices(Guid classId)
    {
      SafeHandle searchHandle;
      DEVMGR_DEVICE_INFORMATION result;

      using (SafeHandle searchParam = Alloc(classId))
      {
        if (!TryFindFirstDevice(DeviceSearchType.ByBusType, searchParam, out searchHandle, out result))
        {
          if (searchHandle != null)
          {
            searchHandle.Dispose();
          }

          yield break;
        }

        yield return result;

        while (TryFindNextDevice(searchHandle, out result))
        {
          yield return result;
        }
      }

      yield break;
    }

    /// <summary>
    /// dwSize must be set before the call so the native side knows the structure size. A zero
    /// handle is rejected, and a valid one is returned as an owning find handle.
    /// </summary>
    internal static SafeHandle FindFirstDevice(DeviceSearchType searchType, SafeHandle searchParam, out DEVMGR_DEVICE_INFORMATION result)
    {
      result = new DEVMGR_DEVICE_INFORMATION
                 {
                   dwSize = (uint)Marshal.SizeOf(typeof(DEVMGR_DEVICE_INFORMATION))
                 };

      IntPtr hFind = MustNotEqual(FindFirstDevice(searchType,
                                                  GetHandleOrZero(searchParam),
                                                  ref result),
                                  IntPtr.Zero);

      return new SafeFindHandle(hFind, true);
    }

    /// <summary>
    /// Fills result the same way as FindFirstDevice. A non-zero handle becomes an owning
    /// SafeFindHandle and true is returned; zero leaves searchHandle null and returns false.
    /// </summary>
    internal static bool TryFindFirstDevice(DeviceSearchType searchType, SafeHandle searchParam, out SafeHandle searchHandle, out DEVMGR_DEVICE_INFORMATION result)
    {
      result = new DEVMGR_DEVICE_INFORMATION { dwSize = (uint)Marshal.SizeOf(typeof(DEVMGR_DEVICE_INFORMATION)) };

      IntPtr hFind = MustNotEqual(FindFirstDevice(searchType,
                                                  GetHandleOrZero(searchParam),
                                                  ref result),
                                  IntPtr.Zero);

      if (hFind != IntPtr.Zero)
      {
        searchHandle = new SafeFindHandle(hFind, true);
      }
      else
      {
        searchHandle = null;
      }

      return searchHandle != null;
    }

    /// <summary>
    /// Each call resets result with a fresh dwSize and returns the native success flag, which is
    /// false once the search has no more devices.
    /// </summary>
    internal static bool TryFindNextDevice(SafeHandle findHandle, out DEVMGR_DEVICE_INFORMATION result)
    {
      if (findHandle == null)
      {
        throw new ArgumentNullException("findHandle");
      }

      result = new DEVMGR_DEVICE_INFORMATION
                 {
                   dwSize = (uint)Marshal.SizeOf(typeof(DEVMGR_DEVICE_INFORMATION))
                 };

      return FindNextDevice(findHandle.DangerousGetHandle(), ref result);
    }
    #endregion Device Manegment Helper Functions

    #region Bluetooth Helper Functions

    /// <summary>
    /// Each Bth* wrapper below passes its arguments through and rejects any result other than
    /// ERROR.SUCCESS.
    /// </summary>
    public static void BthAcceptSCOConnections(bool accept)
    {
      MustEqual(BthAcceptSCOConnections_(accept), ERROR.SUCCESS);
    }

    public static void BthAuthenticate(ref BT_ADDR bluetoothAddress)
    {
      MustEqual(BthAuthenticate_(ref bluetoothAddress), ERROR.SUCCESS);
    }

    public static void BthCancelInquiry()
    {
      MustEqual(BthCancelInquiry_(), ERROR.SUCCESS);
    }

    public static void BthClearInquiryFilter()
    {
      MustEqual(BthClearInquiryFilter_(), ERROR.SUCCESS);
    }

    /// <summary>
    /// Returns the native error code unchecked, leaving the decision to the caller.
    /// </summary>
    internal static ERROR BthCloseConnection(ushort handle)
    {
      return BthCloseConnection_(handle);
    }

    /// <summary>
    /// The 16-bit connection handle from a successful call is wrapped in an owning
    /// SafeBluetoothConnection.
    /// </summary>
    public static SafeHandle BthCreateACLConnection(ref BT_ADDR bluetoothAddress)
    {
      ushort connectionHandle;

      MustEqual(BthCreateACLConnection(ref bluetoothAddress, out connectionHandle),
                ERROR.SUCCESS);

      return new SafeBluetoothConnection(connectionHandle, true);
    }

    public static SafeHandle BthCreateSCOConnection(ref BT_ADDR bluetoothAddress)
    {
      ushort connectionHandle;

      MustEqual(BthCreateSCOConnection(ref bluetoothAddress, out connectionHandle),
                ERROR.SUCCESS);

      return new SafeBluetoothConnection(connectionHandle, true);
    }

    /// <summary>
    /// With both flags, inquiry results come first and registry entries follow, and Distinct with
    /// BT_ADDRComparer keeps the first occurrence of each address. The inquiry runs when this
    /// method is called, because BthEnumerateUnknownAddresses is not lazy. With neither flag the
    /// result is an empty array.
    /// </summary>
    public static IEnumerable<BT_ADDR> BthEnumerateAddresses(TimeSpan inquiryLength, bool known, bool unknown)
    {
      if (known)
      {
        return unknown ? BthEnumerateUnknownAddresses(inquiryLength).Concat(BthEnumerateKnownAddresses()).Distinct(new Win32.BT_ADDRComparer()) : BthEnumerateKnownAddresses();
      }
      if (unknown)
      {
        return BthEnumerateUnknownAddresses(inquiryLength);
      }

      return new BT_ADDR[0];
    }

    /// <summary>
    /// Runs a Bluetooth inquiry through the Winsock lookup API and collects the remote addresses.
    /// The length is counted in 1.28-second units, truncated by the byte cast: 10 seconds gives 7.
    /// The inquiry data, the BLOB pointing to it and the query pointing to the BLOB are nested
    /// using blocks. Each outer structure holds a raw pointer to inner memory, so the inner blocks
    /// must outlive the lookup.
    /// </summary>
    public static IEnumerable<BT_ADDR> BthEnumerateUnknownAddresses(TimeSpan inquiryLength)
    {
      List<BT_ADDR> result = new List<BT_ADDR>();
      var info = new BTHNS_INQUIRYBLOB(GAC, (byte)(inquiryLength.TotalSeconds / 1.28), 255);

      using (SafeHandle hInquiry = Alloc(info))
      {
        BLOB blob = new BLOB
        {
          Size = Marshal.SizeOf(typeof(BLOB)),
          BlobData = hInquiry.DangerousGetHandle()
        };

        using (SafeHandle hBlob = Alloc(blob))
        {
          WSAQUERYSET query = new WSAQUERYSET
          {
            Size = Marshal.SizeOf(typeof(WSAQUERYSET)),
            NameSpace = NS.BTH,
            Blob = hBlob.DangerousGetHandle()
          };

          // The 1024-byte buffer holds the query for WSALookupServiceBegin and then receives each
          // result set; dwBufferSize must match this allocation.
          using (var lpqsResultsBuffer = Alloc(query, 1024))
          {
            int dwBufferSize = 1024;

            using (var searchHandle = WSALookupServiceBegin(lpqsResultsBuffer, LUP.CONTAINERS))
            {
              while (WSALookupServiceNext((SafeHandle)searchHandle, LUP.RETURN_ADDR, ref dwBufferSize, lpqsResultsBuffer))
              {
                // Each result is a WSAQUERYSET whose Buffer points to a CSADDR_INFO holding the
                // remote socket address.
                var resultQuery = MarshalSafe.ToStruct<WSAQUERYSET>(lpqsResultsBuffer);
                var csaddrInfo = MarshalIntPtr.ToStruct<CSADDR_INFO>(resultQuery.Buffer);
                var remoteAddr = csaddrInfo.RemoteAddr.SockAddr;

                result.Add(remoteAddr.Address);

                // The lookup overwrites the buffer with result data, so it is cleared and the
                // original query copied back before the next call.
                ZeroMemory(lpqsResultsBuffer, 1024);
                MarshalSafe.StructToPtr(query, lpqsResultsBuffer, false);
              }
            }
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Lists paired devices from the local machine registry and yields nothing if either key is
    /// missing. The method is lazy, so the keys stay open until enumeration ends or is disposed.
    /// Each device subkey is opened only when reached and closed after its address is yielded.
    /// </summary>
    public static IEnumerable<BT_ADDR> BthEnumerateKnownAddresses()
    {
      using (var hKey = Registry.LocalMachine.OpenSubKey(BluetoothDevicesPath))
      {
        if (hKey == null)
        {
          yield break;
        }

        using (var subKey = hKey.OpenSubKey(BluetoothDevicesKey))
        {
          if (subKey == null)
          {
            yield break;
          }

          var subKeys = subKey.GetSubKeyNames();
          var cod = new BD_ADDR.BD_COD();

          foreach (var key in subKeys.Select(deviceAddress => subKey.OpenSubKey(deviceAddress)))
          {
            using (key)
            {
              var buffer = (string) key.GetValue(BluetoothDevicesAddress);
              // The stored address string is converted to bytes and then to an address. Each
              // device is tagged with BTD.A2DP whatever it is.
              var address = BD_ADDR.FromBytes(BD_ADDR.StringToBytes(buffer));
              var bt = new BT_ADDR(BTD.A2DP, address);

              buffer = (string)key.GetValue(AdapterPath);
              ulong adapterAddress = (ulong)BD_ADDR.FromBytes(BD_ADDR.StringToBytes(buffer));

              // Every yielded address gets the same default class-of-device value plus the adapter
              // address read from the device's key.
              bt.Anonymous.BD_ADDR.COD = cod;
              bt.Anonymous.BD_ADDR.ulAdapterAddress = adapterAddress;

              yield return bt;
            }
          }
        }
      }
    }
    #endregion Bluetooth Helper Functions
  }
}
