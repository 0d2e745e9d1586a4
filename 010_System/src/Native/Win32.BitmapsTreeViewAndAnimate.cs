/*
 * Wraps GDI bitmap and pixel calls, tree-view control messages and animation control messages in
 * static helpers on the partial Win32 class. The GDI overloads that take a SafeHandle first reject
 * a null or invalid handle, then unwrap it to a raw handle and call the native import. They pass
 * its result through MustEqual, MustNotEqual or MustBeGreaterThan, which turn a failure value into
 * an exception. WriteBitmapFile assembles the file header, info header and optional color table in
 * one unmanaged block, writes it to the stream, then appends the pixel bytes. The tree-view
 * helpers mostly send a single message and convert its result to bool, Color, int or a handle, and
 * most item navigation goes through TreeView_GetNextItem with a different TVGN code.
 */
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;

namespace System.Native
{
    public static partial class Win32
    {
        /// <summary>
        /// Counts the color table entries that follow a DIB info header. Depths of 8 bits or fewer
        /// get a full palette (for example 2^4 = 16 for 4 bpp), 24 bpp gets none, and 16 or 32 bpp
        /// get three entries only under BITFIELDS compression, which stores masks rather than
        /// colors.
        /// </summary>
        private static int GetNumColorEntries(int nBitsPerPixel, BI nCompression)
        {
            switch (nBitsPerPixel)
            {
                case 1: return 2;
                case 4: return 16;
                case 8: return 256;
                case 24: return 0;
                case 16:
                case 32:
                    if (nCompression == BI.BITFIELDS)
                        return 3;
                    else
                        return 0;
            }
            // Any depth not listed, such as 0 or 48, falls through the switch and lands here.
            throw new ArgumentOutOfRangeException("nBitsPerPixel");
        }
        public static Color GetPixel(SafeHandle hDC, int x, int y)
        {
            if (hDC == null) throw new ArgumentNullException("hDC");
            if (hDC.IsInvalid) throw new ArgumentException("Handle is invalid", "hDC");
            // The COLORREF returned by the native GetPixel is converted to a Color through a cast
            // operator.
            return (Color)Win32.GetPixel(GetHandleOrZero(hDC), x, y);
        }
        public static PixelFormat GetPixelFormat(Bitmap image)
        {
            if (image == null) throw new ArgumentNullException("image");
            return image.PixelFormat;
        }
        /// <summary>
        /// Reads the BITMAP structure behind a GDI bitmap handle and maps its bits-per-pixel field
        /// through the ushort overload. The mapping uses only depth and ignores masks or
        /// compression.
        /// </summary>
        public static PixelFormat GetPixelFormat(IntPtr hBitmap)
        {
            return GetPixelFormat(GetObject<BITMAP>(hBitmap).bmBitsPixel);
        }
        /// <summary>
        /// Maps a bit depth to a single fixed PixelFormat. 16 bpp always becomes RGB555 and 32 or
        /// 64 bpp always become a format with alpha, whatever the source really holds.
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
            }
            // Any depth without a case, for example 2 or 0, throws instead of returning a default
            // format.
            throw new InvalidOperationException("Unable to determine PixelFormat");
        }
        /// <summary>
        /// A PixelFormat value keeps its bits per pixel in bits 8 to 15. For Format24bppRgb
        /// (0x21808), shifting right by 8 gives 0x218, and masking with 0xff leaves 0x18 = 24.
        /// </summary>
        public static int GetPixelFormatSize(PixelFormat pixelFormat)
        {
            return ((int)pixelFormat >> 8) & 0xff;
        }
        /// <summary>
        /// Computes the bytes per row of a DIB, padded up to a 32-bit boundary. For 24 bpp and
        /// width 10: 240 + 31 = 271, clearing the low five bits gives 256, and 256 / 8 = 32 bytes.
        /// </summary>
        public static int GetStride(PixelFormat pixelFormat, int width)
        {
            return ((GetPixelFormatSize(pixelFormat) * width + 31) & ~31) / 8;
        }
        /// <summary>
        /// Same rounding as the PixelFormat overload, but takes the depth directly. For 1 bpp and
        /// width 1: 1 + 31 = 32, then 32 / 8 = 4 bytes, so even one pixel uses a full DWORD.
        /// </summary>
        public static int GetStride(int bitsPerPixel, int width)
        {
            return ((bitsPerPixel * width + 31) & ~31) / 8;
        }
        public static void GradientFill(SafeHandle hDC, Rectangle rc, Color startColor, Color endColor, Orientation fillDir)
        {
            if (hDC == null) throw new ArgumentNullException("hDC");
            if (hDC.IsInvalid) throw new ArgumentException("Handle is invalid", "hDC");
            // Two vertices span the rectangle: the top-left corner takes the start color and the
            // bottom-right corner takes the end color.
            TRIVERTEX[] vertexes = new TRIVERTEX[2] { new TRIVERTEX(rc.X, rc.Y, startColor), new TRIVERTEX(rc.Right, rc.Bottom, endColor) };
            // A single rectangle mesh element refers to vertex indices 0 and 1 of the array above.
            GRADIENT_RECT[] mesh = new GRADIENT_RECT[] { new GRADIENT_RECT(0, 1) };
            // The Orientation value is passed straight through as the gradient mode. Horizontal
            // (0) and Vertical (1) line up with GDI's horizontal and vertical rectangle fill
            // modes.
            MustEqual(Win32.GradientFill(GetHandleOrZero(hDC), vertexes, (uint)vertexes.Length, mesh, (uint)mesh.Length, (uint)fillDir), true);
        }
        public static void GradientFill(Graphics graphics, Rectangle rect, Color startColor, Color endColor, Orientation fillDir)
        {
            if (graphics == null) throw new ArgumentNullException("graphics");
            // The device context obtained from the Graphics is disposed once the fill finishes, so
            // it is released before the Graphics is used again.
            using (SafeHandle hDC = GetDC(graphics))
            {
                GradientFill(hDC, rect, startColor, endColor, fillDir);
            }
        }
        /// <summary>
        /// Saves the image as BMP into memory and returns everything after the file header. The
        /// bytes therefore start at the bitmap info header, followed by any color table and the
        /// pixels.
        /// </summary>
        internal static byte[] ImageToDib(Image image)
        {
            byte[] data;
            using (MemoryStream stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Bmp);
                // A BMP file header is 14 bytes, so the packed DIB begins at that offset.
                stream.Seek(14, SeekOrigin.Begin); // ignore bitmap file header
                data = new byte[stream.Length - 14];
                stream.Read(data, 0, data.Length);
            }
            return data;
        }
        /// <summary>
        /// Each of these predicates tests a single flag bit that PixelFormat values carry alongside
        /// their size.
        /// </summary>
        public static bool IsAlphaPixelFormat(PixelFormat pixelFormat)
        {
            return (pixelFormat & PixelFormat.Alpha) != 0;
        }
        public static bool IsCanonicalPixelFormat(PixelFormat pixelFormat)
        {
            return (pixelFormat & PixelFormat.Canonical) != 0;
        }
        public static bool IsExtendedPixelFormat(PixelFormat pixelFormat)
        {
            return (pixelFormat & PixelFormat.Extended) != 0;
        }
        public static bool IsGdiPixelFormat(PixelFormat pixelFormat)
        {
            return (pixelFormat & PixelFormat.Gdi) != 0;
        }
        public static bool IsIndexedPixelFormat(PixelFormat pixelFormat)
        {
            return (pixelFormat & PixelFormat.Indexed) != 0;
        }
        public static bool IsPAlphaPixelFormat(PixelFormat pixelFormat)
        {
            return (pixelFormat & PixelFormat.PAlpha) != 0;
        }
        /// <summary>
        /// Accepts exactly the depths that GetPixelFormat(ushort) maps. Any other value returns
        /// false.
        /// </summary>
        private static bool IsPixelSizeValid(uint bitsPerPixel)
        {
            switch (bitsPerPixel)
            {
                case 1:
                case 4:
                case 8:
                case 16:
                case 24:
                case 32:
                case 48:
                case 64:
                    return true;
            }
            return false;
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
            // The casts keep only the low 8 bits of each component, so 300 becomes 44 and -1
            // becomes 255, with no clamping.
            return RGB((byte)r, (byte)g, (byte)b);
        }
        public static COLORREF RGB(byte r, byte g, byte b)
        {
            return new COLORREF(r, g, b);
        }
        public static void SetDIBits(IntPtr hDC, IntPtr hBmp, int uStartScan, int cScanLines, byte[] lpvBits, ref BITMAPINFOHEADER lpbmi, DIB_COLORS uUsage)
        {
            if (lpvBits == null) throw new ArgumentNullException("lpvBits");
            // GDI SetDIBits returns the number of scan lines copied, and 0 means failure, so
            // anything not above zero throws.
            MustBeGreaterThan(SetDIBits_(hDC, hBmp, uStartScan, cScanLines, lpvBits, ref lpbmi, uUsage), 0);
        }
        public static void SetDIBits(SafeHandle hDC, SafeHandle hBmp, int uStartScan, int cScanLines, byte[] lpvBits, ref BITMAPINFOHEADER lpbmi, DIB_COLORS uUsage)
        {
            if (hDC == null) throw new ArgumentNullException("hDC");
            if (hDC.IsInvalid) throw new ArgumentException("Handle is invalid", "hDC");
            if (hBmp == null) throw new ArgumentNullException("hBmp");
            if (hBmp.IsInvalid) throw new ArgumentException("Handle is invalid", "hBmp");
            SetDIBits(hDC.DangerousGetHandle(), hBmp.DangerousGetHandle(), uStartScan, cScanLines, lpvBits, ref lpbmi, uUsage);
        }
        public static void SetDIBits(IntPtr hDC, IntPtr hBmp, byte[] lpvBits, ref BITMAPINFOHEADER lpbmi, DIB_COLORS uUsage)
        {
            // Copies every scan line starting at 0. The absolute value is used because a negative
            // biHeight marks a top-down DIB, and its magnitude is still the row count.
            SetDIBits(hDC, hBmp, 0, System.Math.Abs(lpbmi.biHeight), lpvBits, ref lpbmi, uUsage);
        }
        public static void SetDIBits(SafeHandle hDC, SafeHandle hBmp, byte[] lpvBits, ref BITMAPINFOHEADER lpbmi, DIB_COLORS uUsage)
        {
            if (hDC == null) throw new ArgumentNullException("hDC");
            if (hDC.IsInvalid) throw new ArgumentException("Handle is invalid", "hDC");
            if (hBmp == null) throw new ArgumentNullException("hBmp");
            if (hBmp.IsInvalid) throw new ArgumentException("Handle is invalid", "hBmp");
            SetDIBits(hDC.DangerousGetHandle(), hBmp.DangerousGetHandle(), lpvBits, ref lpbmi, uUsage);
        }
        public static void SetPixel(SafeHandle hDC, int x, int y, Color color)
        {
            if (hDC == null) throw new ArgumentNullException("hDC");
            if (hDC.IsInvalid) throw new ArgumentException("Handle is invalid", "hDC");
            Win32.SetPixel(GetHandleOrZero(hDC), x, y, (COLORREF)color);
        }
        public static void SetStretchBltMode(SafeHandle hDC, SBLT_MODE stretchMode)
        {
            if (hDC == null) throw new ArgumentNullException("hDC");
            if (hDC.IsInvalid) throw new ArgumentException("Handle is invalid", "hDC");
            // SetStretchBltMode returns the previous mode, with 0 on failure, so only a zero
            // result is treated as an error.
            MustNotEqual(SetStretchBltMode(GetHandleOrZero(hDC), stretchMode), (SBLT_MODE)0);
        }
        public static void StretchBlt(SafeHandle hDestDC, int xDest, int yDest, int widthDest, int heightDest, SafeHandle hSrcDC, int xSrc, int ySrc, int widthSrc, int heightSrc, ROP rop)
        {
            if (hDestDC == null) throw new ArgumentNullException("hDestDC");
            if (hDestDC.IsInvalid) throw new ArgumentException("Handle is invalid", "hDestDC");
            if (hSrcDC == null) throw new ArgumentNullException("hSrcDC");
            if (hSrcDC.IsInvalid) throw new ArgumentException("Handle is invalid", "hSrcDC");
            MustEqual(StretchBlt(GetHandleOrZero(hDestDC), xDest, yDest, widthDest, heightDest, GetHandleOrZero(hSrcDC), xSrc, ySrc, widthSrc, heightSrc, rop), true);
        }
        public static void StretchDIBits(SafeHandle hDC, int xDest, int yDest, int widthDest, int heightDest, int xSrc, int ySrc, int widthSrc, int heightSrc, IntPtr bits, ref BITMAPINFO bitsInfo, DIB_COLORS usage, ROP rop)
        {
            if (hDC == null) throw new ArgumentNullException("hDC");
            if (hDC.IsInvalid) throw new ArgumentException("Handle is invalid", "hDC");
            // StretchDIBits reports failure either as 0 or as uint.MaxValue, the GDI error value.
            // The inner check returns its value so the outer check can test the second failure
            // value.
            MustNotEqual(MustNotEqual(StretchDIBits(GetHandleOrZero(hDC), xDest, yDest, widthDest, heightDest, xSrc, ySrc, widthSrc, heightSrc, bits, ref bitsInfo, usage, rop), (uint)0), uint.MaxValue);
        }
        /// <summary>
        /// Writes a complete .bmp file. A BITMAPFILEHEADER and the given info header come first,
        /// then a color table for depths up to 8 bits, then SizeImage bytes read from hDIBPixels.
        /// The bitmap handle is used only to fetch the color table.
        /// </summary>
        public static void WriteBitmapFile(Stream writer, BITMAPINFOHEADER bitmapInfo, SafeHandle hBmp, IntPtr hDIBPixels)
        {
            if (writer == null) throw new ArgumentNullException("writer");
            // SizeImage must be set by the caller, because it sizes both the file length field and
            // the pixel copy.
            if (bitmapInfo.SizeImage < 1) throw new ArgumentOutOfRangeException("bitmapInfo");
            if (hBmp == null) throw new ArgumentNullException("hBmp");
            if (hBmp.IsInvalid) throw new ArgumentException("Handle is invalid", "hBmp");
            int headerSize = Marshal.SizeOf(typeof(BITMAPFILEHEADER)) + Marshal.SizeOf(typeof(BITMAPINFOHEADER));
            // Depths of 1, 4 and 8 bits all pass this test and get a table of 2^depth entries.
            bool hasTable = bitmapInfo.biBitCount < 9;
            RGBQUAD[] table = null;
            int colors = (int)System.Math.Pow(2, bitmapInfo.biBitCount);
            if (hasTable)
            {
                Debug.Assert(Marshal.SizeOf(typeof(RGBQUAD)) == Marshal.SizeOf(typeof(uint)));
                // Each RGBQUAD takes the size of a uint, so an 8 bpp bitmap adds 256 × 4 = 1024
                // bytes to the header block.
                headerSize += colors * Marshal.SizeOf(typeof(RGBQUAD));
                // The table is read from a memory DC that holds the bitmap, as GetDIBColorTable
                // takes a device context and not a bitmap handle.
                using (var hDC = GetDC())
                using (var hMemDC = CreateCompatibleDC(hDC))
                using (var hOld = SelectObject(hMemDC, hBmp))
                {
                    table = GetDIBColorTableInternal(hMemDC, 0, (uint)colors);
                    // Restores the memory DC's previous object before the DC is disposed, so the
                    // caller's bitmap is no longer selected into it when the DC is destroyed.
                    SelectObject(hMemDC, hOld);
                }
            }
            BITMAPFILEHEADER fileHeader = new BITMAPFILEHEADER();
            // 'B' (0x42) plus 'M' shifted into the high byte (0x4D00) gives 0x4D42. Stored
            // little-endian, this writes the bytes "BM" at the start of the file.
            fileHeader.Type = (ushort)('B' + ('M' << 8));
            fileHeader.Size = (int)(headerSize + bitmapInfo.SizeImage);
            // OffBits is the header block size because the pixel data is written directly after
            // the headers and the table.
            fileHeader.OffBits = (uint)headerSize;
            // The header block is built in one unmanaged allocation sized to headerSize. The file
            // header sits at offset 0, the info header follows it, and the color table follows the
            // info header.
            using (SafeHandle hMemory = Alloc(headerSize))
            {
                MarshalSafe.StructToPtr(fileHeader, hMemory, true);
                SafeHandle hMemoryInfo = hMemory.Add(Marshal.SizeOf(typeof(BITMAPFILEHEADER)));
                MarshalSafe.StructToPtr(bitmapInfo, hMemoryInfo, true);
                if (hasTable)
                {
                    SafeHandle hMemoryColors = hMemoryInfo.Add(Marshal.SizeOf(typeof(BITMAPINFOHEADER)));
                    MarshalSafe.StructToPtr(table, hMemoryColors, true);
                }
                // Only headerSize bytes go out here. The pixels come from a separate pointer in
                // the next step.
                MarshalSafe.Write(hMemory, writer, headerSize);
            }
            // The pixel bytes are copied straight from hDIBPixels, so the caller must keep that
            // memory valid and at least SizeImage bytes long.
            MarshalIntPtr.Write(hDIBPixels, writer, (int)bitmapInfo.SizeImage);
        }
        public static SafeHandle BeginPaint(IntPtr hwnd, out RECT rect)
        {
            PAINTSTRUCT ps;
            // A zero DC from BeginPaint throws before any window rectangle is read.
            IntPtr hDC = MustNotEqual(BeginPaint(hwnd, out ps), IntPtr.Zero);
            // The rectangle returned to the caller is the window's rectangle from GetWindowRect,
            // not the paint area stored in ps.
            MustEqual(GetWindowRect(hwnd, out rect), true);
            // The window handle, the DC and the filled PAINTSTRUCT are all handed to the returned
            // handle, which is what the caller keeps for the paint session.
            return new SafeBeginPaintHandle(hwnd, hDC, ref ps, true);
        }

        #region TreeView Wrappers

        public static IntPtr TreeView_CreateDragImage(IntPtr hwnd, IntPtr hitem)
        {
            return SendMessage(hwnd, (uint)TVM.CREATEDRAGIMAGE, IntPtr.Zero, hitem);
        }

        public static bool TreeView_DeleteAllItems(IntPtr hwnd)
        {
            // Sends the single-item delete message, but with a fixed item value instead of a real
            // item handle.
            return BooleanIntPtrConverter.From(SendMessage(hwnd, 4353 /*TVM_DELETEITEM*/, IntPtr.Zero, (IntPtr)(-0x10000)));
        }

        public static bool TreeView_DeleteItem(IntPtr hwnd, IntPtr hitem)
        {
            return BooleanIntPtrConverter.From(SendMessage(hwnd, 4353 /*TVM_DELETEITEM*/, IntPtr.Zero, hitem));
        }

        public static IntPtr TreeView_EditLabel(IntPtr hwnd, IntPtr hitem)
        {
            return SendMessage(hwnd, 4417 /*TVM_EDITLABELW*/, IntPtr.Zero, hitem);
        }

        public static bool TreeView_EndEditLabelNow(IntPtr hwnd, bool fCancel)
        {
            // The cancel flag travels in wParam, and lParam is unused.
            return BooleanIntPtrConverter.From(SendMessage(hwnd, (uint)TVM.ENDEDITLABELNOW, BooleanIntPtrConverter.To(fCancel), IntPtr.Zero));
        }

        public static bool TreeView_EnsureVisible(IntPtr hwnd, IntPtr hitem)
        {
            return BooleanIntPtrConverter.From(SendMessage(hwnd, (uint)TVM.ENSUREVISIBLE, IntPtr.Zero, hitem));
        }

        public static bool TreeView_Expand(IntPtr hwnd, IntPtr hitem, TVE code)
        {
            // The expand action code goes in wParam and the item handle in lParam.
            return BooleanIntPtrConverter.From(SendMessage(hwnd, (uint)TVM.EXPAND, (IntPtr)(int)code, hitem));
        }

        public static Color TreeView_GetBkColor(IntPtr hwnd)
        {
            return ColorIntPtrConverter.FromWin32(SendMessage(hwnd, (uint)TVM.GETBKCOLOR, IntPtr.Zero, IntPtr.Zero));
        }

        public static bool TreeView_GetCheckState(IntPtr hwndTV, IntPtr hti)
        {
            // Reads only the state-image bits of the item and compares them with the checked
            // value, so any other state image index reads as unchecked.
            return (TreeView_GetItemState(hwndTV, hti, TVIS.STATEIMAGEMASK) == TVIS.CHECKED);
        }

        public static IntPtr TreeView_GetChild(IntPtr hwnd, IntPtr hitem)
        {
            // This and the navigation helpers below all call TreeView_GetNextItem, differing only
            // in the TVGN code and whether they pass an item.
            return TreeView_GetNextItem(hwnd, hitem, TVGN.CHILD);
        }

        public static int TreeView_GetCount(IntPtr hwnd)
        {
            return (int)SendMessage(hwnd, (uint)TVM.GETCOUNT, IntPtr.Zero, IntPtr.Zero);
        }

        public static IntPtr TreeView_GetDropHilight(IntPtr hwnd)
        {
            // Codes that need no starting item, such as drop highlight, root, caret and first
            // visible, pass a zero item handle.
            return TreeView_GetNextItem(hwnd, IntPtr.Zero, TVGN.DROPHILITE);
        }

        public static IntPtr TreeView_GetEditControl(IntPtr hwnd)
        {
            return SendMessage(hwnd, (uint)TVM.GETEDITCONTROL, IntPtr.Zero, IntPtr.Zero);
        }

        public static TVS_EX TreeView_GetExtendedStyle(IntPtr hwnd)
        {
            return (TVS_EX)(int)SendMessage(hwnd, (uint)TVM.GETEXTENDEDSTYLE, IntPtr.Zero, IntPtr.Zero);
        }

        public static IntPtr TreeView_GetFirstVisible(IntPtr hwnd)
        {
            return TreeView_GetNextItem(hwnd, IntPtr.Zero, TVGN.FIRSTVISIBLE);
        }

        public static IntPtr TreeView_GetImageList(IntPtr hwnd, IntPtr iImage)
        {
            // The image-list selector goes in wParam.
            return SendMessage(hwnd, (uint)TVM.GETIMAGELIST, iImage, IntPtr.Zero);
        }

        public static int TreeView_GetIndent(IntPtr hwnd)
        {
            return IntPtrToInt32(SendMessage(hwnd, (uint)TVM.GETINDENT, IntPtr.Zero, IntPtr.Zero));
        }

        public static Color TreeView_GetInsertMarkColor(IntPtr hwnd)
        {
            return ColorIntPtrConverter.FromWin32(SendMessage(hwnd, (uint)TVM.GETINSERTMARKCOLOR, IntPtr.Zero, IntPtr.Zero));
        }

        public static bool TreeView_GetISearchString(IntPtr hwndTV, IntPtr lpsz, out string result)
        {
            // Stays null unless the control reports a positive length, so the method returns false
            // when no incremental search is active.
            result = null;
            // The first call, with a null buffer, returns the length in characters. The second
            // call fills a buffer of two bytes per character, plus one character for the null.
            int wchar = IntPtrToInt32(SendMessage(hwndTV, 4416 /*TVM_GETISEARCHSTRINGW*/, IntPtr.Zero, IntPtr.Zero));
            if (wchar > 0)
            {
                // For a 3-character string this allocates (3 + 1) × 2 = 8 bytes, which leaves room
                // for the terminating null.
                IntPtr ptr = Marshal.AllocHGlobal((wchar + 1)*2);
                try
                {
                    SendMessage(hwndTV, 4416 /*TVM_GETISEARCHSTRINGW*/, IntPtr.Zero, ptr);
                    result = Marshal.PtrToStringAuto(ptr);
                }
                finally 
                {
                    // The buffer is freed in finally so it is released even if the read or the
                    // string conversion throws.
                    Marshal.FreeHGlobal(ptr);
                }
            }
            return (result != null);
        }

        public static bool TreeView_GetItem(IntPtr hwnd, ref TVITEM pitem)
        {
            return BooleanIntPtrConverter.From(SendMessage(hwnd, 4414 /*TVM_GETITEMW*/, IntPtr.Zero, ref pitem));
        }

        /// <summary>
        /// Returns the height boxed as an object rather than as an int.
        /// </summary>
        public static object TreeView_GetItemHeight(IntPtr hwnd)
        {
            return (int)SendMessage(hwnd, (uint)TVM.GETITEMHEIGHT, IntPtr.Zero, IntPtr.Zero);
        }

        public static object TreeView_GetItemPartRect(IntPtr hwnd, IntPtr hitem, ref RECT prc, TVITEMPART partid)
        {
            // Builds the part-rect request from the item, the caller's rectangle and the part ID.
            // The control's boolean result is returned boxed.
            TVGETITEMPARTRECTINFO info;
            info.hti = hitem;
            info.prc = prc;
            info.partID = partid;
            return BooleanIntPtrConverter.From(SendMessage(hwnd, (uint)TVM.GETITEMPARTRECT, IntPtr.Zero, ref info));
        }

        public static bool TreeView_GetItemRect(IntPtr hwnd, IntPtr hitem, bool textOnly, out Rectangle result)
        {
            RECT rc = new RECT();
            // For this message the rectangle is also the input: its first field carries the item
            // handle before the call, and the control overwrites it with coordinates.
            rc.left = IntPtrToInt32(hitem);
            if (BooleanIntPtrConverter.From(SendMessage(hwnd, (uint)TVM.GETITEMRECT, BooleanIntPtrConverter.To(textOnly), ref rc)))
            { 
                result = (Rectangle)rc;
            }
            else
            {
                result = System.Drawing.Rectangle.Empty;
            }
            // Success is judged by the rectangle, so a call that succeeds but yields an empty
            // rectangle also returns false.
            return (result != System.Drawing.Rectangle.Empty);
        }

        public static TVIS TreeView_GetItemState(IntPtr hwndTV, IntPtr hti, TVIS mask)
        {
            // The item handle goes in wParam and the state mask in lParam. The result holds only
            // the bits selected by the mask.
            return (TVIS)(int)SendMessage(hwndTV, (uint)TVM.GETITEMSTATE, hti, (IntPtr)(int)mask);
        }

        public static IntPtr TreeView_GetLastVisible(IntPtr hwnd)
        {
            return TreeView_GetNextItem(hwnd, IntPtr.Zero, TVGN.LASTVISIBLE);
        }

        public static Color TreeView_GetLineColor(IntPtr hwnd)
        {
            return ColorIntPtrConverter.FromWin32(SendMessage(hwnd, (uint)TVM.GETLINECOLOR, IntPtr.Zero, IntPtr.Zero));
        }

        public static IntPtr TreeView_GetNextItem(IntPtr hwnd, IntPtr hitem, TVGN code)
        {
            // Central navigation call: the TVGN relationship code goes in wParam and the starting
            // item in lParam. The control returns the related item handle, or zero if there is
            // none.
            return SendMessage(hwnd, (uint)TVM.GETNEXTITEM, (IntPtr)(int)code, hitem);
        }

        public static IntPtr TreeView_GetNextSelected(IntPtr hwnd, IntPtr hitem)
        {
            return TreeView_GetNextItem(hwnd, hitem, TVGN.NEXTSELECTED);
        }

        public static IntPtr TreeView_GetNextSibling(IntPtr hwnd, IntPtr hitem)
        {
            return TreeView_GetNextItem(hwnd, hitem, TVGN.NEXT);
        }

        public static IntPtr TreeView_GetNextVisible(IntPtr hwnd, IntPtr hitem)
        {
            return TreeView_GetNextItem(hwnd, hitem, TVGN.NEXTVISIBLE);
        }

        public static IntPtr TreeView_GetParent(IntPtr hwnd, IntPtr hitem)
        {
            return TreeView_GetNextItem(hwnd, hitem, TVGN.PARENT);
        }

        public static IntPtr TreeView_GetPrevSibling(IntPtr hwnd, IntPtr hitem)
        {
            return TreeView_GetNextItem(hwnd, hitem, TVGN.PREVIOUS);
        }

        public static IntPtr TreeView_GetPrevVisible(IntPtr hwnd, IntPtr hitem)
        {
            return TreeView_GetNextItem(hwnd, hitem, TVGN.PREVIOUSVISIBLE);
        }

        public static IntPtr TreeView_GetRoot(IntPtr hwnd)
        {
            return TreeView_GetNextItem(hwnd, IntPtr.Zero, TVGN.ROOT);
        }

        public static TimeSpan TreeView_GetScrollTime(IntPtr hwnd)
        {
            // The result is cast through int to uint, so the millisecond count is read as unsigned
            // before it becomes a TimeSpan.
            return TimeSpan.FromMilliseconds((uint)(int)SendMessage(hwnd, (uint)TVM.GETSCROLLTIME, IntPtr.Zero, IntPtr.Zero));
        }

        public static int TreeView_GetSelectedCount(IntPtr hwnd)
        {
            return IntPtrToInt32(SendMessage(hwnd, (uint)TVM.GETSELECTEDCOUNT, IntPtr.Zero, IntPtr.Zero));
        }

        public static IntPtr TreeView_GetSelection(IntPtr hwnd)
        {
            return TreeView_GetNextItem(hwnd, IntPtr.Zero, TVGN.CARET);
        }

        public static Color TreeView_GetTextColor(IntPtr hwnd)
        {
            return ColorIntPtrConverter.FromWin32(SendMessage(hwnd, (uint)TVM.GETTEXTCOLOR, IntPtr.Zero, IntPtr.Zero));
        }

        public static IntPtr TreeView_GetToolTips(IntPtr hwnd)
        {
            return SendMessage(hwnd, (uint)TVM.GETTOOLTIPS, IntPtr.Zero, IntPtr.Zero);
        }

        public static bool TreeView_GetUnicodeFormat(IntPtr hwnd)
        {
            return BooleanIntPtrConverter.From(SendMessage(hwnd, (uint)TVM.GETUNICODEFORMAT, IntPtr.Zero, IntPtr.Zero));
        }

        public static int TreeView_GetVisibleCount(IntPtr hwnd)
        {
            return IntPtrToInt32(SendMessage(hwnd, (uint)TVM.GETVISIBLECOUNT, IntPtr.Zero, IntPtr.Zero));
        }

        public static IntPtr TreeView_HitTest(IntPtr hwnd, Point pt, out TVHITTESTINFO result)
        {
            result = new TVHITTESTINFO();
            result.pt = (POINT)pt;
            return SendMessage(hwnd, (uint)TVM.HITTEST, IntPtr.Zero, ref result);
        }

        public static IntPtr TreeView_InsertItem(IntPtr hwnd, ref TV_INSERTSTRUCT lpis)
        {
            return SendMessage(hwnd, 4402 /*TVM_INSERTITEMW*/, 0, ref lpis);
        }

        public static IntPtr TreeView_MapAccIDToIntPtr(IntPtr hwnd, int id)
        {
            return SendMessage(hwnd, (uint)TVM.MAPACCIDTOIntPtr, (IntPtr)id, IntPtr.Zero);
        }

        public static int TreeView_MapIntPtrToAccID(IntPtr hwnd, IntPtr htreeitem)
        {
            return IntPtrToInt32(SendMessage(hwnd, (uint)TVM.MAPIntPtrTOACCID, htreeitem, IntPtr.Zero));
        }

        public static bool TreeView_Select(IntPtr hwnd, IntPtr hitem, TVGN code)
        {
            // Selection helpers pass the selection kind in wParam and the item in lParam, and the
            // wrappers below fix that kind to drop target, caret or first visible.
            return BooleanIntPtrConverter.From(SendMessage(hwnd, (uint)TVM.SELECTITEM, (IntPtr)(int)code, hitem));
        }

        public static bool TreeView_SelectDropTarget(IntPtr hwnd, IntPtr hitem)
        {
            return TreeView_Select(hwnd, hitem, TVGN.DROPHILITE);
        }

        public static bool TreeView_SelectItem(IntPtr hwnd, IntPtr hitem)
        {
            return TreeView_Select(hwnd, hitem, TVGN.CARET);
        }

        public static bool TreeView_SelectSetFirstVisible(IntPtr hwnd, IntPtr hitem)
        {
            return TreeView_Select(hwnd, hitem, TVGN.FIRSTVISIBLE);
        }

        public static bool TreeView_SetAutoScrollInfo(IntPtr hwnd, uint uPixPerSec, uint uUpdateTime)
        {
            return BooleanIntPtrConverter.From(SendMessage(hwnd, (uint)TVM.SETAUTOSCROLLINFO, (IntPtr)uPixPerSec, (IntPtr)uUpdateTime));
        }

        public static Color TreeView_SetBkColor(IntPtr hwnd, Color clr)
        {
            return ColorIntPtrConverter.FromWin32(SendMessage(hwnd, (uint)TVM.SETBKCOLOR, IntPtr.Zero, ColorIntPtrConverter.ToWin32(clr)));
        }

        public static long TreeView_SetBorder(IntPtr hwnd, TVSBF dwFlags, ushort xBorder, ushort yBorder)
        {
            // MAKELPARAM packs xBorder into the low word and yBorder into the high word, and the
            // flags travel in wParam.
            return ((IntPtr)SendMessage(hwnd, (uint)TVM.SETBORDER, (IntPtr)(int)dwFlags, MAKELPARAM(xBorder, yBorder))).ToInt64();
        }

        public static bool TreeView_SetCheckState(IntPtr hwndTV, IntPtr hti, bool fCheck)
        {
            // Check state is stored as a state image index: 2 for checked and 1 for unchecked.
            // INDEXTOSTATEIMAGEMASK shifts that index into the state-image bits, and the mask
            // limits the change to those bits.
            return TreeView_SetItemState(hwndTV, hti, (TVIS)INDEXTOSTATEIMAGEMASK((fCheck ? 2 : 1)), TVIS.STATEIMAGEMASK);
        }

        public static bool TreeView_SetExtendedStyle(IntPtr hwnd, TVS_EX dw, TVS_EX mask)
        {
            // The mask goes in wParam and the new style bits in lParam. Only a zero result is
            // reported as success.
            return (IntPtrToUInt32(SendMessage(hwnd, (uint)TVM.SETEXTENDEDSTYLE, (IntPtr)(int)mask, (IntPtr)(int)dw)) == 0);
        }

        public static bool TreeView_SetHot(IntPtr hwnd, IntPtr hitem)
        {
            return BooleanIntPtrConverter.From(SendMessage(hwnd, (uint)TVM.SETHOT, IntPtr.Zero, hitem));
        }

        public static IntPtr TreeView_SetImageList(IntPtr hwnd, IntPtr himl, TVSIL iImage)
        {
            return SendMessage(hwnd, (uint)TVM.SETIMAGELIST, (IntPtr)(int)iImage, himl);
        }

        /// <summary>
        /// The indent is passed in wParam as a raw IntPtr, and the previous value is not returned.
        /// </summary>
        public static void TreeView_SetIndent(IntPtr hwnd, IntPtr indent)
        {
            SendMessage(hwnd, (uint)TVM.SETINDENT, indent, IntPtr.Zero);
        }

        public static void TreeView_SetInsertMark(IntPtr hwnd, IntPtr hItem, bool fAfter)
        {
            SendMessage(hwnd, (uint)TVM.SETINSERTMARK, BooleanIntPtrConverter.To(fAfter), hItem);
        }

        public static Color TreeView_SetInsertMarkColor(IntPtr hwnd, Color clr)
        {
            return ColorIntPtrConverter.FromWin32(SendMessage(hwnd, (uint)TVM.SETINSERTMARKCOLOR, IntPtr.Zero, ColorIntPtrConverter.ToWin32(clr)));
        }

        public static bool TreeView_SetItem(IntPtr hwnd, ref TVITEM pitem)
        {
            return BooleanIntPtrConverter.From(SendMessage(hwnd, 4415 /*TVM_SETITEMW*/, IntPtr.Zero, ref pitem));
        }
        
        public static int TreeView_SetItemHeight(IntPtr hwnd, int iHeight)
        {
            return IntPtrToInt32(SendMessage(hwnd, (uint)TVM.SETITEMHEIGHT, (IntPtr)iHeight, IntPtr.Zero));
        }

        public static bool TreeView_SetItemState(IntPtr hwndTV, IntPtr hti, TVIS data, TVIS mask)
        {
            TVITEM tvi = new TVITEM();
            // Only the state field is marked valid, so the control changes just the state bits
            // under stateMask and leaves the text, images and other item fields untouched.
            tvi.mask = TVIF.STATE;
            tvi.hItem = hti;
            tvi.stateMask = mask;
            tvi.state = data;
            return BooleanIntPtrConverter.From(SendMessage(hwndTV, 4415 /*TVM_SETITEMW*/, IntPtr.Zero, ref tvi));
        }

        public static Color TreeView_SetLineColor(IntPtr hwnd, Color clr)
        {
            return ColorIntPtrConverter.FromWin32(SendMessage(hwnd, (uint)TVM.SETLINECOLOR, IntPtr.Zero, ColorIntPtrConverter.ToWin32(clr)));
        }

        public static void TreeView_SetScrollTime(IntPtr hwnd, TimeSpan uTime)
        {
            // TotalMilliseconds is truncated by the uint cast, so 1.9 ms becomes 1.
            SendMessage(hwnd, (uint)TVM.SETSCROLLTIME, (IntPtr)(uint)uTime.TotalMilliseconds, IntPtr.Zero);
        }

        public static Color TreeView_SetTextColor(IntPtr hwnd, Color clr)
        {
            return ColorIntPtrConverter.FromWin32(SendMessage(hwnd, (uint)TVM.SETTEXTCOLOR, IntPtr.Zero, ColorIntPtrConverter.ToWin32(clr)));
        }

        public static void TreeView_SetToolTips(IntPtr hwnd, IntPtr hwndTT)
        {
            SendMessage(hwnd, (uint)TVM.SETTOOLTIPS, hwndTT, IntPtr.Zero);
        }

        public static void TreeView_SetUnicodeFormat(IntPtr hwnd, bool fUnicode)
        {
            SendMessage(hwnd, (uint)TVM.SETUNICODEFORMAT, BooleanIntPtrConverter.To(fUnicode), IntPtr.Zero);
        }

        public static void TreeView_ShowInfoTip(IntPtr hwnd, IntPtr hitem)
        {
            SendMessage(hwnd, (uint)TVM.SHOWINFOTIP, IntPtr.Zero, hitem);
        }
        
        public static bool TreeView_SortChildren(IntPtr hwnd, IntPtr hitem, bool recurse)
        {
            return BooleanIntPtrConverter.From(SendMessage(hwnd, (uint)TVM.SORTCHILDREN, BooleanIntPtrConverter.To(recurse), hitem));
        }

        public static bool TreeView_SortChildrenCB(IntPtr hwnd, ref TVSORTCB psort, bool recurse)
        {
            // The recurse flag goes in wParam, and the sort structure holding the parent and
            // callback is passed by reference in lParam.
            return BooleanIntPtrConverter.From(SendMessage(hwnd, (uint)TVM.SORTCHILDRENCB, BooleanIntPtrConverter.To(recurse), ref psort));
        }
        #endregion
        #region Animate Wrappers
        public static bool Animate_Close(IntPtr hwnd)
        {
            // Closing is done by opening with a null name, which tells the animation control to
            // close its current clip.
            return Animate_Open(hwnd, IntPtr.Zero);
        }
        public static IntPtr Animate_Create(IntPtr hwndP, IntPtr id, ACS dwStyle, IntPtr hInstance)
        {
            // The animation window is created at the origin with zero size under the given parent
            // and ID. The ACS style bits are passed in as window style bits.
            return CreateWindow(ANIMATE_CLASS, null, (WS)dwStyle, 0, 0, 0, 0, hwndP, id, hInstance, IntPtr.Zero);
        }
        public static bool Animate_IsPlaying(IntPtr hwnd)
        {
            return BooleanIntPtrConverter.From(SendMessage(hwnd, (uint)ACM.ISPLAYING, IntPtr.Zero, IntPtr.Zero));
        }
        public static bool Animate_Open(IntPtr hwnd, IntPtr szName)
        {
            // szName is sent as lParam unchanged, so it must point to a Unicode name or carry a
            // resource identifier. A zero value closes the clip.
            return BooleanIntPtrConverter.From(SendMessage(hwnd, 1127 /*ACM_OPENW*/, IntPtr.Zero, szName));
        }
        #endregion
    }
}
