/*
 * Helpers for drawing and sizing a window's non-client area through Win32. The three Invalidate
 * methods each repaint one band of an IMetroNcComponent, from one bounds portion minus the next
 * inner portion, through InvalidateExcept and RedrawWindow. The Wm methods decode WM_NCCALCSIZE,
 * WM_NCHITTEST, WM_NCPAINT and WM_PRINT. Sizing and hit-testing are delegated to caller-supplied
 * functions, and painting goes to the component found for the window handle.
 */
using System;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Utilities;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Message = System.Windows.Forms.Message;
using Native = System.Native;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Messages
{
    internal static class NonClientHelper
    {
        public static void InvalidateBackground(IntPtr hWnd, IMetroNcComponent owner)
        {
            InvalidateExcept(hWnd, owner.GetBounds(MetroBoundsPortion.Background), owner.GetBounds(MetroBoundsPortion.Content));
        }

        public static void InvalidateBackgroundContainer(IntPtr hWnd, IMetroNcComponent owner)
        {
            InvalidateExcept(hWnd, owner.GetBounds(MetroBoundsPortion.BackgroundContainer), owner.GetBounds(MetroBoundsPortion.Background));
        }

        public static void InvalidateBorders(IntPtr hWnd, IMetroNcComponent owner)
        {
            InvalidateExcept(hWnd, owner.GetBounds(MetroBoundsPortion.Borders), owner.GetBounds(MetroBoundsPortion.BackgroundContainer));
        }

        public static void InvalidateExcept(IntPtr hWnd, Rectangle outer, Rectangle inner)
        {
            // The inner rectangle is passed through Deflate(3) before the region is built, so the
            // band's inner edge is adjusted by that amount.
            inner = inner.Deflate(3);

            // Invalidates only when the rectangles touch or overlap and differ on at least one
            // edge; identical or disjoint rectangles produce no repaint.
            if (outer.X <= inner.Right && inner.X <= outer.Right && outer.Y <= inner.Bottom && inner.Y <= outer.Bottom && (outer.X != inner.X || outer.Right != inner.Right || outer.Y != inner.Y || outer.Bottom != inner.Bottom))
            {
                IntPtr hRgn = IntPtr.Zero;
                Native.RegionType regionType = default(Native.RegionType);
                // The region is outer minus inner (RGN.DIFF); it is deleted in finally so the GDI
                // handle is released even if the redraw throws.
                if (Native.Win32.TryCombineRgn(outer, inner, Native.RGN.DIFF, out regionType, out hRgn))
                {
                    try
                    {
                        InvalidateNc(hWnd, outer, hRgn);
                    }
                    finally
                    {
                        Native.Win32.DeleteObject(hRgn);
                    }
                }
            }
        }

        public static void InvalidateNc(IntPtr hWnd, Rectangle r, IntPtr hUpdateRegion)
        {
            InvalidateNc(hWnd, r, hUpdateRegion, false);
        }

        public static void InvalidateNc(IntPtr hWnd, Rectangle r, IntPtr hUpdateRegion, bool updateNow)
        {
            // RDW.FRAME makes the invalidation reach the non-client area and yield WM_NCPAINT;
            // UPDATENOW paints at once instead of at the next paint cycle.
            var flags = Native.RDW.INVALIDATE | Native.RDW.FRAME | (updateNow ? Native.RDW.UPDATENOW : 0);
            Native.Win32.RedrawWindow(hWnd, r, hUpdateRegion, flags);
        }

        internal static Point ScreenToWindow(IntPtr hWnd, Point value)
        {
            var r = Native.Win32.GetWindowRect(hWnd);
            // Window coordinates start at the outer window corner, including the frame, unlike
            // client coordinates.
            return new Point(value.X - r.X, value.Y - r.Y);
        }

        public static bool TryGetDcFromWmNcPaint(ref Message m, out SafeHandle hdc)
        {
            hdc = null;
            // For WM_NCPAINT, wParam 1 means the whole frame, so GetWindowDC is used; any other
            // non-zero value is an update region that clips the DC from GetDCEx.
            if (m.WParam != System.IntPtr.Zero && m.WParam != new IntPtr(1))
            {
                Native.Win32.TryGetDCEx(m.HWnd, m.WParam, Native.DCX.WINDOW | Native.DCX.USESTYLE, out hdc);
            }
            else
            {
                hdc = Native.Win32.GetWindowDC(m.HWnd);
            }

            return hdc != null && !hdc.IsInvalid;
        }

        public static bool WmNcCalcSize(ref Message m, TryGetValueDelegate<IntPtr, Rectangle, Rectangle> tryNcCalcSizeMethod)
        {
            bool result = false;

            if (m.WParam == System.IntPtr.Zero)
            {
                // With wParam 0, lParam points to a single RECT; it is written back only when the
                // delegate changed it.
                var proposedBounds = (Native.RECT) m.GetLParam(typeof(Native.RECT));
                Rectangle proposed = proposedBounds;
                Rectangle calculated;
                result = tryNcCalcSizeMethod(m.HWnd, proposed, out calculated);
                if (result)
                {
                    if (calculated != proposed)
                    {
                        proposedBounds = calculated;
                        Marshal.StructureToPtr(proposedBounds, m.LParam, false);
                    }

                    m.Result = new System.IntPtr((int) Native.WVR.VALIDRECTS);
                }
            }
            else if (m.WParam == new IntPtr(1))
            {
                // With wParam 1, lParam points to NCCALCSIZE_PARAMS; only Proposed is passed to
                // the delegate and replaced.
                var prm = (Native.NCCALCSIZE_PARAMS) m.GetLParam(typeof (Native.NCCALCSIZE_PARAMS));
                Rectangle proposed = prm.Proposed;
                Rectangle calculated;
                result = tryNcCalcSizeMethod(m.HWnd, proposed, out calculated);
                if (result)
                {
                    if (calculated != proposed)
                    {
                        prm.Proposed = calculated;
                        Marshal.StructureToPtr(prm, m.LParam, false);
                    }

                    m.Result = System.IntPtr.Zero;
                }
            }

            return result;
        }

        public static bool WmNcHitTest(ref Message m, TryGetValueDelegate<IntPtr, Point, Native.HT> tryGetHitTestMethod)
        {
            // The screen point packed in lParam is converted to window coordinates before the
            // hit-test delegate is asked. The result is set only when the delegate answers.
            var point = ScreenToWindow(m.HWnd, Native.Win32.GET_POINT_LPARAM(m.LParam));
            Native.HT hitTest;
            var result = tryGetHitTestMethod(m.HWnd, point, out hitTest);
            if (result)
            {
                m.Result = new IntPtr((int) hitTest);
            }

            return result;
        }

        public static bool WmNcPaint(ref Message m)
        {
            var result = false;
            IMetroNcComponent component;
            if (MetroComponent.TryGetFromHandle(m.HWnd, out component))
            {
                SafeHandle hdc;
                if (TryGetDcFromWmNcPaint(ref m, out hdc))
                {
                    // The Graphics is disposed before the DC it draws on.
                    using (hdc)
                    using (var graphics = Graphics.FromHdcInternal(hdc.DangerousGetHandle()))
                    {
                        component.RenderNc(graphics);
                    }

                    result = true;
                }
            }

            return result;
        }

        public static bool WmPrint(ref Message m)
        {
            // For WM_PRINT, lParam carries the PRF flags and wParam the target DC, which belongs
            // to the sender and is not released here.
            var flags = (Native.PRF) (int) (IntPtr) m.LParam;
            if ((flags & Native.PRF.NONCLIENT) == Native.PRF.NONCLIENT)
            {
                var hdc = m.WParam;

                IMetroNcComponent component;
                if (MetroComponent.TryGetFromHandle(m.HWnd, out component))
                {
                    using (var graphics = Graphics.FromHdcInternal(hdc))
                    {
                        component.RenderNc(graphics);
                    }
                }
            }

            // Always returns false, even after rendering, so callers treat the message as
            // unhandled.
            return false;
        }
    }
}
