/*
 * Creates, copies, fills and combines GDI regions, mostly as raw IntPtr handles that the caller
 * must release with DeleteObject. Combining first copies the first source into a new region and
 * combines into that copy, so neither source changes. The Rectangle overload of TryCombineRgn
 * builds two temporary regions, combines them, and deletes both in finally blocks, so only the
 * destination handle goes to the caller.
 */
using System.Drawing;
using System.Runtime.InteropServices;
using annotation = System.Diagnostics.CodeAnalysis;
namespace System.Native {
    public static partial class Win32 {
        public static IntPtr CopyRegion(IntPtr hRgn) {
            var dstRgn = IntPtr.Zero;
            if(hRgn != IntPtr.Zero) {
                RECT dstBounds;
                // The zeroed RECT gives an empty region that serves only as a target for the COPY
                // combine.
                dstBounds = new RECT();
                dstRgn = CreateRectRgnIndirect(ref dstBounds);
                // On failure the new region is deleted so that no handle leaks, and zero is
                // returned; a zero input also returns zero.
                if(CombineRgn(dstRgn, hRgn, IntPtr.Zero, RGN.COPY) == RegionType.ERROR) {
                    DeleteObject(dstRgn);
                    dstRgn = IntPtr.Zero;
                }
            }
            return dstRgn;
        }

        public static IntPtr CreateRectRgn(Rectangle rectangle) {
            return
                CreateRectRgn(
                    rectangle.X,
                    rectangle.Y,
                    rectangle.Right,
                    rectangle.Bottom);
        }
        /// <summary>The CreateRectRgnIndirect function creates a rectangular region.</summary>
        /// <returns>If the function succeeds, the return value is the handle of the region.
        /// 
        /// If the function fails, the return value is NULL.</returns>
        
        public static SafeHandle CreateRectRgnIndirect(Rectangle bounds) {
            RECT temp = (RECT)bounds;
            IntPtr hRgn =
                MustNotEqual(
                    CreateRectRgnIndirect(ref temp),
                    IntPtr.Zero);
            // The returned handle owns the region and deletes it when it is disposed.
            return new SafeRegionHandle(hRgn, true);
        }

        public static void FillRgn(SafeHandle hDC, IntPtr hRegion, IntPtr hBrush) {
            if(null == hDC) {
                throw new ArgumentNullException("hDC");
            }
            if(hDC.IsInvalid) {
                throw new ArgumentException("Handle is invalid", "hDC");
            }
            MustEqual(FillRgn(GetHandleOrZero(hDC), hRegion, hBrush), true);
        }

        private static Int32 GetRegionDataSize(IntPtr hrgn) {
            // A zero size and null buffer make GetRegionData return the buffer size needed.
            return GetRegionData(hrgn, 0, IntPtr.Zero);
        }

        public static Boolean TryCombineRgn(IntPtr hrgnSrc1, IntPtr hrgnSrc2, RGN iMode, out RegionType regionType, out IntPtr hrgnDst) {
            hrgnDst = CopyRegion(hrgnSrc1);
            regionType = CombineRgn(hrgnDst, hrgnSrc1, hrgnSrc2, iMode);
            // An empty result is deleted and reported as a zero handle, but the method still
            // returns true.
            if(RegionType.NULLREGION == regionType && hrgnDst != IntPtr.Zero) {
                DeleteObject(hrgnDst);
                hrgnDst = IntPtr.Zero;
            }
            return regionType != RegionType.ERROR;
        }

        public static Boolean TryCombineRgn(Rectangle src1, Rectangle src2, RGN iMode, out RegionType regionType, out IntPtr hrgnDst) {
            var result = false;
            regionType = RegionType.ERROR;
            hrgnDst = IntPtr.Zero;
            var hrgnTemp = CreateRectRgn(src1);
            if(hrgnTemp != IntPtr.Zero) {
                try {
                    var hrgnSrc = CreateRectRgn(src2);
                    if(hrgnSrc != IntPtr.Zero) {
                        try {
                            result = TryCombineRgn(hrgnTemp, hrgnSrc, iMode, out regionType, out hrgnDst);
                        } finally {
                            DeleteObject(hrgnSrc);
                        }
                    }
                } finally {
                    DeleteObject(hrgnTemp);
                }
            }
            return result;
        }
    }
}
