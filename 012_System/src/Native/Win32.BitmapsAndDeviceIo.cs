/*
 * Wraps GDI bitmap, device-context, drawing and device I/O control calls from the Win32 partial
 * class in checked managed helpers. Many public wrappers reject a null or invalid SafeHandle with
 * an argument exception. They then unwrap it with DangerousGetHandle, call the native overload and
 * pass its return value through MustEqual or MustNotEqual, which throw Win32Exception when the
 * value signals failure. Bitmap helpers build a BITMAPINFOHEADER from a size and pixel format
 * using 4-byte-aligned row strides. They create DIB sections whose pixel pointer comes back
 * through an out parameter, and can copy a GDI+ Bitmap into such a section or write one out as a
 * BMP stream. The device I/O helpers build control codes and marshal a single struct buffer that
 * serves as both input and output.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using Microsoft.Win32.SafeHandles;
using System.Drawing.Printing;
using static System.Native.Win32;
using static System.Runtime.InteropServices.SafeHandleExtends;
using System.CodeDom.Compiler;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Microsoft.Win32;
using static System.Native.Messages;

namespace System.Native
{
	public static partial class Win32
	{
		/// <summary>
		/// Creates a DIB section sized and formatted from the arguments, using the screen DC; bits
		/// receives the pixel memory, which belongs to the returned handle and is valid only until
		/// that handle is disposed.
		/// </summary>
		public static SafeHandle GetBitmapHandle(Size size, PixelFormat format, out IntPtr bits)
		{
			SafeHandle hBmp;
			var info = GetBitmapInfoHeader(size.Width, size.Height, format);
			using (var hdc = GetDC())
			{
				hBmp = CreateDIBSection(hdc,
					ref info,
					DIB_COLORS.RGB,
					out bits,
					null,
					0);
			}

			return hBmp;
		}

		public static BITMAPINFOHEADER GetBitmapInfoHeader(Size size, PixelFormat pixelFormat)
		{
			return GetBitmapInfoHeader(size.Width, size.Height, (ushort)GetPixelFormatSize(pixelFormat));
		}

		public static BITMAPINFOHEADER GetBitmapInfoHeader(int width, int height, PixelFormat pixelFormat)
		{
			return GetBitmapInfoHeader(width, height, (ushort)GetPixelFormatSize(pixelFormat));
		}

		/// <summary>
		/// Fills an uncompressed, single-plane header whose SizeImage is the padded stride times
		/// height; e.g. 24 bpp at 5 x 3 gives stride 16 and SizeImage 48. A bit count that
		/// IsPixelSizeValid rejects throws ArgumentException before any field is set, and ClrUsed 0
		/// records no explicit color count.
		/// </summary>
		public static BITMAPINFOHEADER GetBitmapInfoHeader(int width, int height, ushort bitsPerPixel)
		{
			if (!IsPixelSizeValid(bitsPerPixel))
			{
				throw new ArgumentException("Invalid pixel size", nameof(bitsPerPixel));
			}

			// Stride comes from the raw bit count, which is why both PixelFormat overloads first
			// extract bits per pixel with GetPixelFormatSize and land here.
			var stride = GetStride(bitsPerPixel, width);
			var header = new BITMAPINFOHEADER()
			{
				Size = Marshal.SizeOf(typeof(BITMAPINFOHEADER)),
				SizeImage = (uint)(stride * height),
				BitCount = bitsPerPixel,
				ClrUsed = 0,
				ClrImportant = 0,
				Compression = BI.RGB,
				Height = height,
				Width = width,
				Planes = 1,
				XPelsPerMeter = 2834,
				YPelsPerMeter = 2834
			};

			return header;
		}

		/// <summary>
		/// GetHbitmap returns a new GDI bitmap separate from the Bitmap object; wrapping it ties
		/// its release to disposing the returned handle.
		/// </summary>
		public static SafeHandle GetBitmapHandle(Bitmap bitmap)
		{
			if (bitmap == null)
			{
				throw new ArgumentNullException(nameof(bitmap));
			}

			var hbitmap = bitmap.GetHbitmap();
			return new SafeBitmapHandle(hbitmap, true);
		}

		#region CopyBitmap
		/// <summary>
		/// Produces a new Bitmap of the same dimensions in pixelFormat. Both bitmaps are locked in
		/// that format, so GDI+ converts source pixels during LockBits, and one block copy of
		/// stride times height bytes moves them; this relies on both locked buffers using the
		/// 4-byte-aligned stride GetBytesPerRow computes.
		/// </summary>
		public static Bitmap CopyBitmap(Bitmap bitmap, PixelFormat pixelFormat)
		{
			if (bitmap == null)
			{
				throw new ArgumentNullException(nameof(bitmap));
			}

			var result = new Bitmap(bitmap.Width, bitmap.Height, pixelFormat);

			try
			{
				// The destination is locked first and unlocked last; the nested finally blocks
				// unlock in reverse order even when the copy throws.
				BitmapData dstData = result.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height),
						 ImageLockMode.WriteOnly, pixelFormat);

				try
				{
					BitmapData srcData = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height),
						ImageLockMode.ReadOnly, pixelFormat);

					try
					{
						Copy(srcData.Scan0,
							dstData.Scan0,
							GetBytesPerRow(pixelFormat, srcData.Width) * srcData.Height);
					}
					finally
					{
						bitmap.UnlockBits(srcData);
					}
				}
				finally
				{
					result.UnlockBits(dstData);
				}
			}
			catch
			{
				// Any failure disposes the partly built result before rethrowing, so the caller
				// never receives it.
				result.Dispose();
				throw;
			}

			return result;
		}

		/// <summary>
		/// Copies the rectangle region of bitmap into a new DIB section of the rectangle's size by
		/// a BitBlt between two memory DCs, returning the section and its pixel pointer in bits.
		/// The section is selected into the destination DC only for the blit and is deselected
		/// before return, so the caller can select it elsewhere.
		/// </summary>
		public static SafeHandle CopyBitmap(Bitmap bitmap, Rectangle rectangle, PixelFormat format, out IntPtr bits)
		{
			if (bitmap == null)
			{
				throw new ArgumentNullException(nameof(bitmap));
			}

			var cy = rectangle.Height;
			var info = GetBitmapInfoHeader(rectangle.Width, cy, format);

			SafeHandle result = null;
			try
			{
				using (var hDC = Win32.GetDC())
				{
					using (var hdcSrc = Win32.CreateCompatibleDC(hDC))
					{
						// A temporary HBITMAP of the Bitmap is the blit source; it is disposed
						// only after its DC's original object has been restored, because the inner
						// using blocks end first.
						using (var hBmpSrc = Win32.GetBitmapHandle(bitmap))
						{
							using (var defSrc = Win32.SelectObject(hdcSrc, hBmpSrc))
							{
								using (var hdcDst = Win32.CreateCompatibleDC(hDC))
								{
									result = Win32.CreateDIBSection(
										hDC,
										ref info,
										DIB_COLORS.RGB,
										out bits,
										null,
										0);

									using (var defDst = Win32.SelectObject(hdcDst, result))
									{
										// Source pixels starting at (rectangle.X, rectangle.Y)
										// land at (0, 0) of the section; e.g. rectangle (10, 20,
										// 50, 40) copies a 50 x 40 block starting at column 10,
										// row 20.
										Win32.BitBlt(
											hdcDst,
											0, 0, rectangle.Width, rectangle.Height,
											hdcSrc,
											rectangle.X, rectangle.Y,
											Win32.ROP.SRCCOPY);

										// Restoring the original object before the DC is disposed
										// leaves the section unselected, since GDI lets a bitmap
										// be selected into only one DC at a time.
										Win32.SelectObject(hdcDst, defDst);
									}
								}

								Win32.SelectObject(hdcSrc, defSrc);
							}
						}
					}
				}
			}
			catch
			{
				// result is still null if the failure came before CreateDIBSection, so only a
				// section that exists is disposed.
				if (result != null)
				{
					result.Dispose();
				}
				throw;
			}

			return result;

		}

		/// <summary>
		/// Whole-bitmap form: the rectangle spans the full bitmap, so the section matches its width
		/// and height.
		/// </summary>
		public static SafeHandle CopyBitmap(Bitmap bitmap, PixelFormat format, out IntPtr bits)
		{
			if (bitmap == null)
			{
				throw new ArgumentNullException(nameof(bitmap));
			}

			return CopyBitmap(bitmap, new Rectangle(0, 0, bitmap.Width, bitmap.Height), format, out bits);
		}
		#endregion

		/// <summary>
		/// Reads the BITMAP descriptor of a GDI bitmap handle through GetObject.
		/// </summary>
		public static BITMAP GetBITMAP(SafeHandle hBmp)
		{
			if (hBmp == null)
			{
				throw new ArgumentNullException(nameof(hBmp));
			}

			if (hBmp.IsInvalid)
			{
				throw new ArgumentException("Handle is invalid", nameof(hBmp));
			}

			return GetObject<BITMAP>(hBmp);
		}

		public static int GetPixelFormatSize(PixelFormat pixelFormat)
		{
			// PixelFormat values store bits per pixel in bits 8 to 15; e.g. Format24bppRgb
			// (0x21808) shifted right 8 and masked gives 0x18, which is 24.
			return ((int)pixelFormat >> 8) & 0xFF;
		}

		public static int GetBytesPerPixel(this PixelFormat pixelFormat)
		{
			// Takes the five bits starting at bit 11; for Format24bppRgb, 0x21808 >> 11 is 0x43,
			// which masks to 3 bytes.
			return ((int)pixelFormat >> 11) & 0x1F;
		}

		public static int GetStride(PixelFormat pixelFormat, int width)
		{
			// Rounds the row's bit length up to a multiple of 32 and converts it to bytes, giving
			// the 4-byte-aligned DIB row size. Addition binds tighter than &, so for 24 bpp at
			// width 5, 120 + 31 = 151 is masked to 128 bits, or 16 bytes.
			return (GetPixelFormatSize(pixelFormat) * width + 31 & ~31) / 8;
		}

		public static int GetStride(int bitsPerPixel, int width)
		{
			// Same rounding from a raw bit count; 1 bpp at width 33 gives (33 + 31) & ~31 = 64
			// bits, which is 8 bytes.
			return (bitsPerPixel * width + 31 & ~31) / 8;
		}

		public static int GetBytesPerRow(PixelFormat pixelFormat, int width)
		{
			return GetStride(pixelFormat, width);
		}

		public static bool IsIndexedPixelFormat(PixelFormat pixelFormat)
		{
			// Each of these tests one PixelFormat flag bit, returning true for any format that
			// carries it, e.g. Format8bppIndexed for Indexed.
			return (pixelFormat & PixelFormat.Indexed) != PixelFormat.Undefined;
		}

		public static bool IsGdiPixelFormat(PixelFormat pixelFormat)
		{
			return (pixelFormat & PixelFormat.Gdi) != PixelFormat.Undefined;
		}

		public static bool IsAlphaPixelFormat(PixelFormat pixelFormat)
		{
			return (pixelFormat & PixelFormat.Alpha) != PixelFormat.Undefined;
		}

		public static bool IsPAlphaPixelFormat(PixelFormat pixelFormat)
		{
			return (pixelFormat & PixelFormat.PAlpha) != PixelFormat.Undefined;
		}

		public static bool IsExtendedPixelFormat(PixelFormat pixelFormat)
		{
			return (pixelFormat & PixelFormat.Extended) != PixelFormat.Undefined;
		}

		public static bool IsCanonicalPixelFormat(PixelFormat pixelFormat)
		{
			return (pixelFormat & PixelFormat.Canonical) != PixelFormat.Undefined;
		}

		#region Win32 Functions

		/// <summary>
		/// A zero native result throws Win32Exception instead of returning an empty wrapper.
		/// </summary>
		public static SafeHandle CreateCompatibleBitmap(SafeHandle hDC, int width, int height)
		{
			if (hDC == null)
			{
				throw new ArgumentNullException(nameof(hDC));
			}

			if (hDC.IsInvalid)
			{
				throw new ArgumentException("Handle is invalid", nameof(hDC));
			}

			var hDCHandle = hDC.DangerousGetHandle();
			var result = MustNotEqual(CreateCompatibleBitmap(hDCHandle, width, height), IntPtr.Zero);
			return new SafeBitmapHandle(result, true);
		}

		/// <summary>
		/// A null hSection passes zero, so the system allocates the pixel memory; otherwise the
		/// section handle and offset locate it. Failure is caught two ways: a zero bitmap handle or
		/// a zero pixel pointer both throw Win32Exception.
		/// </summary>
		public static SafeHandle CreateDIBSection(SafeHandle hDC, ref BITMAPINFOHEADER bmi, DIB_COLORS usage, out IntPtr hDibPixels, SafeHandle hSection, uint offset)
		{
			if (hDC == null)
			{
				throw new ArgumentNullException(nameof(hDC));
			}

			if (hDC.IsInvalid)
			{
				throw new ArgumentException("Handle is invalid", nameof(hDC));
			}

			var hDCHandle = hDC.DangerousGetHandle();

			IntPtr hSectionHandle;
			if (hSection == null)
			{
				hSectionHandle = IntPtr.Zero;
			}
			else
			{
				hSectionHandle = hSection.DangerousGetHandle();
			}

			var result = MustNotEqual(CreateDIBSection(hDCHandle, ref bmi, usage, out hDibPixels, hSectionHandle, offset), IntPtr.Zero);

			if (hDibPixels == IntPtr.Zero)
			{
				throw new Win32Exception();
			}

			return new SafeBitmapHandle(result, true);
		}

		/// <summary>
		/// Same checks and wrapping as the header-only overload, taking the full BITMAPINFO
		/// structure instead.
		/// </summary>
		public static SafeHandle CreateDIBSection(SafeHandle hDC, ref BITMAPINFO bmi, DIB_COLORS usage, out IntPtr hDibPixels, SafeHandle hSection, uint offset)
		{
			if (hDC == null)
			{
				throw new ArgumentNullException(nameof(hDC));
			}

			if (hDC.IsInvalid)
			{
				throw new ArgumentException("Handle is invalid", nameof(hDC));
			}

			var hDCHandle = hDC.DangerousGetHandle();

			IntPtr hSectionHandle;
			if (hSection == null)
			{
				hSectionHandle = IntPtr.Zero;
			}
			else
			{
				hSectionHandle = hSection.DangerousGetHandle();
			}

			var result = MustNotEqual(CreateDIBSection(hDCHandle, ref bmi, usage, out hDibPixels, hSectionHandle, offset), IntPtr.Zero);

			if (hDibPixels == IntPtr.Zero)
			{
				throw new Win32Exception();
			}

			return new SafeBitmapHandle(result, true);
		}

		/// <summary>
		/// Reads count palette entries from startIndex of the DIB selected into hDC. The array
		/// always has count elements; a native result of zero entries throws Win32Exception, and
		/// entries past the number actually returned keep their default value.
		/// </summary>
		private static RGBQUAD[] GetDIBColorTableInternal(SafeHandle hDC, uint startIndex, uint count)
		{
			if (hDC == null)
			{
				throw new ArgumentNullException(nameof(hDC));
			}

			if (hDC.IsInvalid)
			{
				throw new ArgumentException("Handle is invalid", nameof(hDC));
			}

			if (count == 0)
			{
				throw new ArgumentOutOfRangeException(nameof(count), "Value must be greater than 0");
			}

			var result = new RGBQUAD[count];
			MustNotEqual(GetDIBColorTable(hDC.DangerousGetHandle(), startIndex, count, result), 0);
			return result;
		}

		/// <summary>
		/// Converts each RGBQUAD through its explicit Color conversion, so the result length always
		/// equals count.
		/// </summary>
		public static Color[] GetDIBColorTable(SafeHandle hDC, uint startIndex, uint count)
		{
			if (hDC == null)
			{
				throw new ArgumentNullException(nameof(hDC));
			}

			if (hDC.IsInvalid)
			{
				throw new ArgumentException("Handle is invalid", nameof(hDC));
			}

			if (count == 0)
			{
				throw new ArgumentOutOfRangeException(nameof(count), "Value must be greater than 0");
			}

			var quads = GetDIBColorTableInternal(hDC, startIndex, count);
			var result = new Color[quads.Length];
			for (int i = 0; i < quads.Length; i++)
			{
				result[i] = (Color)quads[i];
			}

			return result;
		}

		/// <summary>
		/// Fills rc with a two-vertex rectangle gradient, with the start color at the top-left
		/// corner and the end color at the bottom-right, joined by one GRADIENT_RECT naming
		/// vertices 0 and 1. fillDir is cast directly as the gradient mode, so
		/// Orientation.Horizontal (0) and Vertical (1) select the horizontal and vertical rectangle
		/// modes; a false result throws.
		/// </summary>
		public static void GradientFill(SafeHandle hDC, Rectangle rc, Color startColor, Color endColor, Orientation fillDir)
		{
			if (hDC == null)
			{
				throw new ArgumentNullException(nameof(hDC));
			}

			if (hDC.IsInvalid)
			{
				throw new ArgumentException("Handle is invalid", nameof(hDC));
			}

			var vertices = new TRIVERTEX[2];
			vertices[0] = new TRIVERTEX(rc.X, rc.Y, startColor);
			vertices[1] = new TRIVERTEX(rc.Right, rc.Bottom, endColor);

			var mesh = new GRADIENT_RECT[] {
				new GRADIENT_RECT(0, 1),
			};

			MustEqual(GradientFill(hDC.DangerousGetHandle(),
				vertices,
				(uint)vertices.Length,
				mesh,
				(uint)mesh.Length,
				(uint)fillDir), true);
		}

		public static void GradientFill(Graphics graphics, Rectangle rect, Color startColor, Color endColor, Orientation fillDir)
		{
			if (graphics == null)
			{
				throw new ArgumentNullException(nameof(graphics));
			}

			// The DC taken from graphics lives only for the fill call and is released by the using
			// block.
			using (var hDC = GetDC(graphics))
			{
				GradientFill(hDC, rect, startColor, endColor, fillDir);
			}
		}

		public static PixelFormat GetPixelFormat(Bitmap image)
		{
			if (image == null)
			{
				throw new ArgumentNullException(nameof(image));
			}

			return image.PixelFormat;
		}

		/// <summary>
		/// Reads the handle's BITMAP descriptor and maps its BitsPixel through the switch below.
		/// </summary>
		public static PixelFormat GetPixelFormat(IntPtr hBitmap)
		{
			return GetPixelFormat(GetObject<BITMAP>(hBitmap).BitsPixel);
		}

		/// <summary>
		/// Maps a bit depth to one representative format: 16 becomes RGB 565 and 32 becomes ARGB,
		/// so other 16- and 32-bit layouts are not distinguished; e.g. 24 returns Format24bppRgb.
		/// Any unlisted depth, such as 2 or 15, throws InvalidOperationException.
		/// </summary>
		public static PixelFormat GetPixelFormat(ushort bitsPerPixel)
		{
			switch (bitsPerPixel)
			{
				case 1:
					return PixelFormat.Format1bppIndexed;
				case 4:
					return PixelFormat.Format4bppIndexed;
				case 8:
					return PixelFormat.Format8bppIndexed;
				case 16:
					return PixelFormat.Format16bppRgb565;
				case 24:
					return PixelFormat.Format24bppRgb;
				case 32:
					return PixelFormat.Format32bppArgb;
				case 48:
					return PixelFormat.Format48bppRgb;
				case 64:
					return PixelFormat.Format64bppArgb;
				default:
					throw new InvalidOperationException("Unable to determine PixelFormat");
			}
		}

		public static COLORREF RGB(Color color)
		{
			return RGB(color.R, color.G, color.B);
		}

		public static COLORREF RGB(uint color)
		{
			return new COLORREF(color);
		}

		public static COLORREF RGB(int r, int g, int b)
		{
			// The byte casts keep only the low 8 bits in the default unchecked context, so 300
			// becomes 44 and -1 becomes 255.
			return RGB((byte)r, (byte)g, (byte)b);
		}

		public static COLORREF RGB(byte r, byte g, byte b)
		{
			return new COLORREF(r, g, b);
		}

		/// <summary>
		/// Writes a BMP stream in this order: BITMAPFILEHEADER, the given BITMAPINFOHEADER, a
		/// palette for depths of 8 bits or fewer, then SizeImage bytes read from hDIBPixels.
		/// bitmapInfo must describe that pixel memory, because SizeImage alone decides how many
		/// bytes are read; hBmp is used only to read the palette.
		/// </summary>
		public static void WriteBitmapFile(
			Stream writer,
			BITMAPINFOHEADER bitmapInfo,
			SafeHandle hBmp,
			IntPtr hDIBPixels)
		{
			if (writer == null)
			{
				throw new ArgumentNullException(nameof(writer));
			}

			if (bitmapInfo.SizeImage < 1)
			{
				throw new ArgumentOutOfRangeException(nameof(bitmapInfo));
			}

			if (hBmp == null)
			{
				throw new ArgumentNullException(nameof(hBmp));
			}

			if (hBmp.IsInvalid)
			{
				throw new ArgumentException("Handle is invalid", nameof(hBmp));
			}

			var bitmapSize = Marshal.SizeOf(typeof(BITMAPFILEHEADER)) + Marshal.SizeOf(typeof(BITMAPINFOHEADER));
			// Depths up to 8 bits carry a palette of 2^BitCount entries, e.g. 256 for 8 bpp, which
			// adds 256 RGBQUAD sizes to the header block; for deeper formats the count is computed
			// but not used.
			bool hasColorTable = bitmapInfo.BitCount < 9;
			RGBQUAD[] colorTable = null;
			var colorTableCount = (int)(Math.Pow(2, (double)bitmapInfo.BitCount));
			if (hasColorTable == true)
			{
				Debug.Assert(Marshal.SizeOf(typeof(RGBQUAD)) == Marshal.SizeOf(typeof(uint)));
				bitmapSize += colorTableCount * Marshal.SizeOf(typeof(RGBQUAD));
				// The palette is read from a memory DC holding the bitmap handle passed in, and a
				// zero-entry result throws Win32Exception rather than writing an empty table.
				using (var hDC = Win32.GetDC())
				{
					using (var hdcMem = Win32.CreateCompatibleDC(hDC))
					{
						using (var defBmp = Win32.SelectObject(hdcMem, hBmp))
						{
							colorTable = GetDIBColorTableInternal(hdcMem, 0, (uint)colorTableCount);
							// The original object is selected back before the memory DC is
							// disposed, so hBmp is not left selected in it.
							Win32.SelectObject(hdcMem, defBmp);
						}
					}
				}
			}

			// OffBits points past the headers and palette to the pixels, and Size adds SizeImage
			// to that offset. The type value 0x4D42 is stored little-endian, so the stream starts
			// with the bytes 'B' then 'M'.
			var bitmap = new BITMAPFILEHEADER()
			{
				Type = (ushort)(('M' << 8) | 'B'),//'BM'
				Size = (int)(bitmapSize + bitmapInfo.SizeImage),
				OffBits = (uint)bitmapSize
			};

			// The headers and palette are packed contiguously into one unmanaged block, info
			// header after file header and palette after that. The block is copied to the stream
			// in one call before the pixel bytes.
			using (var ptr = Alloc(bitmapSize))
			{
				StructToPtr(bitmap, ptr, true);
				var pInfo = SafeHandleExtends.Add(ptr, Marshal.SizeOf(typeof(BITMAPFILEHEADER)));
				StructToPtr(bitmapInfo, pInfo, true);
				if (hasColorTable == true)
				{
					var pBmpData = SafeHandleExtends.Add(pInfo, Marshal.SizeOf(typeof(BITMAPINFOHEADER)));
					StructToPtr(colorTable, pBmpData, true);
				}

				Copy(ptr, writer, bitmapSize);
			}

			Copy(hDIBPixels, writer, (int)bitmapInfo.SizeImage);
		}

		public static Color GetPixel(SafeHandle hDC, int x, int y)
		{
			if (hDC == null)
			{
				throw new ArgumentNullException(nameof(hDC));
			}

			if (hDC.IsInvalid)
			{
				throw new ArgumentException("Handle is invalid", nameof(hDC));
			}

			// The native COLORREF result is turned into a Color through an explicit conversion.
			return (Color)GetPixel(hDC.DangerousGetHandle(), x, y);
		}

		public static void SetPixel(SafeHandle hDC, int x, int y, Color color)
		{
			if (hDC == null) 
			{
				throw new ArgumentNullException(nameof(hDC));
			}

			if (hDC.IsInvalid)
			{
				throw new ArgumentException("Handle is invalid", nameof(hDC));
			}

			SetPixel(hDC.DangerousGetHandle(), x, y, (COLORREF)color);
		}

		public static void SetStretchBltMode(SafeHandle hDC, SBLT_MODE stretchMode)
		{
			if (hDC == null)
			{
				throw new ArgumentNullException(nameof(hDC));
			}

			if (hDC.IsInvalid)
			{
				throw new ArgumentException("Handle is invalid", nameof(hDC));
			}

			// The native call returns the previous mode, so zero (the default value) signals
			// failure and throws.
			MustNotEqual(SetStretchBltMode(hDC.DangerousGetHandle(), stretchMode), default(SBLT_MODE));
		}

		public static void StretchBlt(SafeHandle hDestDC, int xDest, int yDest, int widthDest, int heightDest, SafeHandle hSrcDC, int xSrc, int ySrc, int widthSrc, int heightSrc, ROP rop)
		{
			if (hDestDC == null)
			{
				throw new ArgumentNullException(nameof(hDestDC));
			}

			if (hDestDC.IsInvalid)
			{
				throw new ArgumentException("Handle is invalid", nameof(hDestDC));
			}

			if (hSrcDC == null)
			{
				throw new ArgumentNullException(nameof(hSrcDC));
			}

			if (hSrcDC.IsInvalid)
			{
				throw new ArgumentException("Handle is invalid", nameof(hSrcDC));
			}

			MustEqual(StretchBlt(
				hDestDC.DangerousGetHandle(), xDest, yDest, widthDest, heightDest,
				hSrcDC.DangerousGetHandle(), xSrc, ySrc, widthSrc, heightSrc,
				rop), true);
		}

		public static void StretchDIBits(SafeHandle hDC, int xDest, int yDest, int widthDest, int heightDest, int xSrc, int ySrc, int widthSrc, int heightSrc, IntPtr bits, ref BITMAPINFO bitsInfo, DIB_COLORS usage, ROP rop)
		{
			if (hDC == null)
			{
				throw new ArgumentNullException(nameof(hDC));
			}

			if (hDC.IsInvalid)
			{
				throw new ArgumentException("Handle is invalid", nameof(hDC));
			}

			// The native result is the number of scan lines copied; the chained checks treat both
			// 0 and 0xFFFFFFFF (GDI_ERROR) as failure.
			MustNotEqual(MustNotEqual(StretchDIBits(hDC.DangerousGetHandle(), xDest, yDest, widthDest, heightDest, xSrc, ySrc, widthSrc, heightSrc, bits, ref bitsInfo, usage, rop), 0u), unchecked(0xFFFFFFFF));
		}

		/// <summary>
		/// A false native result throws Win32Exception. freeBytesAvailable counts what the calling
		/// user may use, which can be below totalNumberOfFreeBytes when quotas apply.
		/// </summary>
		public static void GetDiskFreeSpaceEx(string directoryName, out ulong freeBytesAvailable, out ulong totalNumberOfBytes, out ulong totalNumberOfFreeBytes)
		{
			MustEqual(GetDiskFreeSpaceEx_(directoryName, out freeBytesAvailable, out totalNumberOfBytes, out totalNumberOfFreeBytes), true);
		}

		/// <summary>
		/// Returns only the per-user available count and discards both totals.
		/// </summary>
		public static ulong GetDiskFreeSpaceAvailable(string directoryName)
		{
			ulong freeBytesAvailable, totalNumberOfBytes, totalNumberOfFreeBytes;
			MustEqual(GetDiskFreeSpaceEx_(directoryName, out freeBytesAvailable, out totalNumberOfBytes, out totalNumberOfFreeBytes), true);
			return freeBytesAvailable;
		}
		#endregion

		#region Internal utility functions
		/// <summary>
		/// Lets optional buffers and the overlapped argument be passed as null, mapped to a zero
		/// pointer.
		/// </summary>
		internal static IntPtr GetHandleOrZero(SafeHandle handle)
		{
			return handle != null ? handle.DangerousGetHandle() : IntPtr.Zero;
		}

		/// <summary>
		/// The parameterless Win32Exception takes its code from the last Win32 error, so these
		/// checks must run right after the native call they test. Values compare with
		/// object.Equals, boxing value types, and returning value lets a result be checked and used
		/// in one expression.
		/// </summary>
		private static T MustNotEqual<T>(this T value, T checkValue)
		{
			if (object.Equals(value, checkValue))
			{
				throw new Win32Exception();
			}

			return value;
		}

		private static T MustEqual<T>(this T value, T checkValue)
		{
			if (!object.Equals(value, checkValue))
			{
				throw new Win32Exception();
			}

			return value;
		}

		/// <summary>
		/// Passes when value equals checkValue or any of otherCheckValues; e.g. value 3 with check
		/// 1 and others {2, 3} returns 3, while value 4 throws. A null params array throws
		/// ArgumentNullException even when value equals checkValue.
		/// </summary>
		private static T MustEqual<T>(this T value, T checkValue, params T[] otherCheckValues)
		{
			if (otherCheckValues == null)
			{
				throw new ArgumentNullException(nameof(otherCheckValues));
			}

			if (!object.Equals(value, checkValue))
			{
				bool valueFound = false;
				foreach (var otherCheckValue in otherCheckValues)
				{
					if (object.Equals(value, otherCheckValue))
					{
						valueFound = true;
						break;
					}
				}

				if (!valueFound)
				{
					throw new Win32Exception();
				}
			}

			return value;
		}

		private static T MustBeGreaterThan<T>(this T value, T checkValue) where T : IComparable<T>
		{
			// CompareTo below 1 means equal or smaller, so value 5 against 5 throws and only a
			// strictly greater value passes.
			if (value.CompareTo(checkValue) < 1)
			{
				throw new Win32Exception();
			}

			return value;
		}

		/// <summary>
		/// Two nulls are equal and one null is not; otherwise the lengths, then each pair by
		/// object.Equals, must match, stopping at the first difference.
		/// </summary>
		internal static bool ArrayEquals<T>(T[] value1, T[] value2)
		{
			if (value1 == null)
			{
				return value2 == null;
			}
			else if (value2 == null)
			{
				return false;
			}
			else if (value1.Length != value2.Length)
			{
				return false;
			}
			else
			{
				var result = true;
				for (int i = 0; i < value1.Length; i++)
				{
					if (!object.Equals(value1[i], value2[i]))
					{
						result = false;
						break;
					}
				}

				return result;
			}
		}

		/// <summary>
		/// Null hashes to 0 and empty to 1. Otherwise each element's hash times 397 is XORed in, so
		/// the result ignores order and equal pairs cancel: {x, y} and {y, x} match, and {x, x}
		/// gives 0.
		/// </summary>
		internal static int GetArrayHashCode<T>(T[] value)
		{
			if (value == null)
			{
				return 0;
			}
			else if (value.Length == 0)
			{
				return 1;
			}
			else
			{
				var result = 0;
				for (int i = 0; i < value.Length; i++)
				{
					result ^= value[i].GetHashCode() * 397;
				}

				return result;
			}
		}
		#endregion

		#region Windows Messages

		/// <summary>
		/// The MN_GETHMENU message retrieves the handle of the menu attached to the specified menu item.
		/// </summary>
		private static IntPtr MN_GETHMENU(IntPtr hWnd, IntPtr wParam, IntPtr lParam)
		{
			// A zero result from the message throws Win32Exception; any other result becomes the
			// returned menu handle.
			var result = MustNotEqual(SendMessage(hWnd, WM.GETHMENU, wParam, lParam), 0);
			return new IntPtr(result);
		}

		/// <summary>
		/// When ERASEBKGND is received, fill the specified area
		/// </summary>
		private static int WM_ERASEBKGND(IntPtr hWnd, IntPtr hDC, IntPtr lParam)
		{
			// Sends WM.PAINTBACKGROUND with the DC as wParam and returns the window's result as an
			// int.
			return (int)SendMessage(hWnd, WM.PAINTBACKGROUND, hDC, lParam);
		}

		/// <summary>
		/// Retrieves the WHND of the controls FONT.
		/// </summary>
		/// <param name="hWnd">WHND of the control</param>
		/// <param name="wParam">unused but must be 0.</param>
		/// <param name="lParam">unused but must be 0.</param>
		/// <returns>WHND of the font used by the window/control.</returns>
		private static IntPtr WM_GETFONT(IntPtr hWnd, IntPtr wParam, IntPtr lParam)
		{
			return new IntPtr(SendMessage(hWnd, WM.GETFONT, wParam, lParam));
		}

		/// <summary>
		/// Copies the text that corresponds to a window into a buffer provided by the caller.
		/// </summary>
		/// <param name="hWnd">WHND whose text is to be copied.</param>
		/// <param name="wParam">The maximum number of characters to be copied, including the terminating null character. If the text exceeds this limit, it is truncated.</param>
		/// <param name="lParam">A buffer to receive the text.</param>
		/// <returns>Returns the number of characters copied.</returns>
		private static int WM_GETTEXT(IntPtr hWnd, IntPtr wParam, IntPtr lParam)
		{
			return SendMessage(hWnd, WM.GETTEXT, wParam, lParam);
		}

		/// <summary>
		/// Retrieves the length, in characters, of the text. For an edit control, the length is the number of characters in the text.
		/// </summary>
		/// <param name="hWnd">WHND whose text length is to be retrieved.</param>
		/// <param name="wParam">unused</param>
		/// <param name="lParam">unused</param>
		/// <returns>the length, in characters, of the text.</returns>
		private static int WM_GETTEXTLENGTH(IntPtr hWnd, IntPtr wParam, IntPtr lParam)
		{
			return SendMessage(hWnd, WM.GETTEXTLENGTH, wParam, lParam);
		}

		/// <summary>
		/// Sends WM.SETFONT with the font handle as wParam, passes lParam through unchanged and
		/// discards the result.
		/// </summary>
		private static void WM_SETFONT(IntPtr hWnd, IntPtr hFont, IntPtr lParam)
		{
			SendMessage(hWnd, WM.SETFONT, hFont, lParam);
		}

		/// <summary>
		/// The icon value goes out as wParam, and the message result is wrapped as a handle.
		/// </summary>
		private static IntPtr WM_SETICON(IntPtr hWnd, ICON icon, IntPtr lParam)
		{
			return new IntPtr(SendMessage(hWnd, WM.SETICON, icon, lParam));
		}

		private static bool WM_SETTEXT(IntPtr hWnd, IntPtr wParam, string text)
		{
			// Only a result of exactly 1 counts as success.
			var result = SendMessage(hWnd, WM.SETTEXT, wParam, text);
			return result == 1;
		}
		#endregion

		#region IOCTL
		/// <summary>
		/// Packs an I/O control code: device type from bit 16, access in bits 14 and 15, function
		/// from bit 2 and transfer type in bits 0 and 1. E.g. device type 0x22, function 0x800,
		/// transfer 0 and access 0 give 0x220000 | 0x2000 = 0x222000. Values are not masked, so
		/// each must fit its field.
		/// </summary>
		public static uint CTL_CODE(uint deviceType, uint function, uint transferType, uint access)
		{
			return ((deviceType << 16) | (access << 14) | (function << 2) | transferType);
		}

		/// <summary>
		/// Returns the native result without throwing on failure, leaving error handling to the
		/// caller; null buffers or a null overlapped argument become zero pointers.
		/// </summary>
		public static bool DeviceIoControl(
			SafeHandle hDevice,
			uint controlCode,
			SafeHandle inBuffer,
			uint inBufferSize,
			SafeHandle outBuffer,
			uint outBufferSize,
			out uint bytesReturned,
			SafeHandle overlapped)
		{
			if (hDevice == null)
			{
				throw new ArgumentNullException(nameof(hDevice));
			}

			if (hDevice.IsInvalid)
			{
				throw new ArgumentException("Handle is invalid", nameof(hDevice));
			}

			return DeviceIoControl(
				hDevice.DangerousGetHandle(),
				controlCode,
				GetHandleOrZero(inBuffer),
				inBufferSize,
				GetHandleOrZero(outBuffer),
				outBufferSize,
				out bytesReturned,
				GetHandleOrZero(overlapped));
		}

		/// <summary>
		/// Casts the enum code to uint and delegates to the overload above.
		/// </summary>
		public static bool DeviceIoControl(
			SafeHandle hDevice,
			IOCTL controlCode,
			SafeHandle inBuffer,
			uint inBufferSize,
			SafeHandle outBuffer,
			uint outBufferSize,
			out uint bytesReturned,
			SafeHandle overlapped)
		{
			return DeviceIoControl(
				hDevice,
				(uint)controlCode,
				inBuffer,
				inBufferSize,
				outBuffer,
				outBufferSize,
				out bytesReturned,
				overlapped);
		}

		/// <summary>
		/// Throws Win32Exception on failure instead of returning false, and returns the byte count
		/// the driver reported.
		/// </summary>
		public static uint DeviceIoControl(
			SafeHandle hDevice,
			uint controlCode,
			SafeHandle inBuffer,
			uint inBufferSize,
			SafeHandle outBuffer,
			uint outBufferSize,
			SafeHandle overlapped)
		{
			if (hDevice == null)
			{
				throw new ArgumentNullException(nameof(hDevice));
			}

			if (hDevice.IsInvalid)
			{
				throw new ArgumentException("Handle is invalid", nameof(hDevice));
			}

			uint bytesReturned;
			MustEqual(DeviceIoControl(
				hDevice.DangerousGetHandle(),
				controlCode,
				GetHandleOrZero(inBuffer),
				inBufferSize,
				GetHandleOrZero(outBuffer),
				outBufferSize,
				out bytesReturned,
				GetHandleOrZero(overlapped)), true);

			return bytesReturned;
		}

		/// <summary>
		/// Uses one unmanaged buffer of Marshal.SizeOf(T) bytes as both input and output, with a
		/// zero overlapped pointer. On success the whole buffer is marshaled into result whatever
		/// returnedSize says; on failure it returns false with result at default. A null or invalid
		/// handle still throws.
		/// </summary>
		internal static bool TryDeviceIoControl<T>(
			SafeHandle hDevice,
			IOCTL controlCode,
			out T result) where T : struct
		{
			if (hDevice == null)
			{
				throw new ArgumentNullException(nameof(hDevice));
			}

			if (hDevice.IsInvalid)
			{
				throw new ArgumentException("Handle is invalid", nameof(hDevice));
			}

			var returnResult = false;
			result = default(T);

			uint buffSize = (uint)Marshal.SizeOf(typeof(T));

			using (var buffPtr = Alloc((int)buffSize))
			{
				uint returnedSize;
				if (DeviceIoControl(
					hDevice.DangerousGetHandle(),
					(uint)controlCode,
					buffPtr.DangerousGetHandle(),
					buffSize,
					buffPtr.DangerousGetHandle(),
					buffSize,
					out returnedSize,
					IntPtr.Zero))
				{
					result = PtrToStruct<T>(buffPtr);
					returnResult = true;
				}
			}

			return returnResult;
		}

		/// <summary>
		/// Throwing counterpart using the same shared buffer: a failed call raises Win32Exception,
		/// and the buffer is read into T only after success.
		/// </summary>
		internal static T DeviceIoControl<T>(SafeHandle hDevice, IOCTL controlCode) where T : struct
		{
			if (hDevice == null)
			{
				throw new ArgumentNullException(nameof(hDevice));
			}

			if (hDevice.IsInvalid)
			{
				throw new ArgumentException("Handle is invalid", nameof(hDevice));
			}

			T returnResult;

			uint buffSize = (uint)Marshal.SizeOf(typeof(T));
			using (var buffPtr = Alloc((int)buffSize))
			{
				uint returnedSize;
				MustEqual(DeviceIoControl(
					hDevice.DangerousGetHandle(),
					(uint)controlCode,
					buffPtr.DangerousGetHandle(),
					buffSize,
					buffPtr.DangerousGetHandle(),
					buffSize,
					out returnedSize,
					IntPtr.Zero), true);

				returnResult = PtrToStruct<T>(buffPtr);
			}

			return returnResult;
		}

		/// <summary>
		/// Like the form without a value, but the shared buffer is allocated from value, so the
		/// device receives it as input and the same bytes hold the output read back into result.
		/// </summary>
		internal static bool TryDeviceIoControl<T>(
			SafeHandle hDevice,
			IOCTL controlCode,
			T value,
			out T result) where T : struct
		{
			if (hDevice == null)
			{
				throw new ArgumentNullException(nameof(hDevice));
			}

			if (hDevice.IsInvalid)
			{
				throw new ArgumentException("Handle is invalid", nameof(hDevice));
			}

			var returnResult = false;
			result = default(T);

			uint buffSize = (uint)Marshal.SizeOf(typeof(T));

			using (var buffPtr = Alloc(value, (int)buffSize, true))
			{
				uint returnedSize;
				if (DeviceIoControl(
					hDevice.DangerousGetHandle(),
					(uint)controlCode,
					buffPtr.DangerousGetHandle(),
					buffSize,
					buffPtr.DangerousGetHandle(),
					buffSize,
					out returnedSize,
					IntPtr.Zero))
				{
					result = PtrToStruct<T>(buffPtr);
					returnResult = true;
				}
			}

			return returnResult;
		}

		/// <summary>
		/// Throwing form whose shared buffer starts from initialValue; a failed call raises
		/// Win32Exception before anything is read back.
		/// </summary>
		internal static T DeviceIoControl<T>(SafeHandle hDevice, IOCTL controlCode, T initialValue) where T : struct
		{
			if (hDevice == null)
			{
				throw new ArgumentNullException(nameof(hDevice));
			}

			if (hDevice.IsInvalid)
			{
				throw new ArgumentException("Handle is invalid", nameof(hDevice));
			}

			T returnResult;

			uint buffSize = (uint)Marshal.SizeOf(typeof(T));
			using (var buffPtr = Alloc(initialValue, (int)buffSize, true))
			{
				uint returnedSize;
				MustEqual(DeviceIoControl(
					hDevice.DangerousGetHandle(),
					(uint)controlCode,
					buffPtr.DangerousGetHandle(),
					buffSize,
					buffPtr.DangerousGetHandle(),
					buffSize,
					out returnedSize,
					IntPtr.Zero), true);

				returnResult = PtrToStruct<T>(buffPtr);
			}

			return returnResult;
		}

		/// <summary>
		/// Enum-coded throwing overload that behaves like the uint form above and returns
		/// bytesReturned.
		/// </summary>
		public static uint DeviceIoControl(
			SafeHandle hDevice,
			IOCTL controlCode,
			SafeHandle inBuffer,
			uint inBufferSize,
			SafeHandle outBuffer,
			uint outBufferSize,
			SafeHandle overlapped)
		{
			if (hDevice == null)
			{
				throw new ArgumentNullException(nameof(hDevice));
			}

			if (hDevice.IsInvalid)
			{
				throw new ArgumentException("Handle is invalid", nameof(hDevice));
			}

			uint bytesReturned;
			MustEqual(DeviceIoControl(
				hDevice.DangerousGetHandle(),
				(uint)controlCode,
				GetHandleOrZero(inBuffer),
				inBufferSize,
				GetHandleOrZero(outBuffer),
				outBufferSize,
				out bytesReturned,
				GetHandleOrZero(overlapped)), true);

			return bytesReturned;
		}
		#endregion
	}
}
