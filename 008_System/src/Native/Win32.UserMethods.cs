using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace System.Native
{
    // ReSharper disable InconsistentNaming

    partial class Win32
    {
        /// <summary>
        /// 	Draws one or more edges of rectangle.
        /// </summary>
        /// <param name="hDC">Handle to the device context.</param>
        /// <param name="bounds">A System.Drawing.Rectangle that specifies the logical coordinates of the bounding rectangle.</param>
        /// <param name="edge">Specifies the type of inner and outer edges to draw</param>
        /// <param name="flags">One or a combination of border flags.</param>
        /// <exception cref="System.ArgumentNullException">hDC parameter is null.</exception>
        /// <exception cref="System.ArgumentException">hDC is an invalid handle.</exception>
        /// <exception cref="System.ComponentModel.Win32Exception">
        /// If function's value is null, the return value is zero and check Win32.GetLastError
        /// </exception>
        public static void DrawEdge(SafeHandle hDC, Drawing.Rectangle bounds, BDR edge, BF flags)
        {
            if (hDC == null)
                throw new ArgumentNullException("hDC");
            if (hDC.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hDC");
            RECT rect = (RECT)bounds;
            // The checks above ensure the handle passed here is never zero.
            DrawEdge(GetHandleOrZero(hDC), ref rect, edge, flags).MustEqual<bool>(true);
        }

        /// <summary>
        /// 	Draws one or more edges of rectangle.
        /// </summary>
        /// <param name="hDC">Handle to the device context.</param>
        /// <param name="bounds">A System.Drawing.Rectangle that specifies the logical coordinates of the bounding rectangle.</param>
        /// <param name="edge">Specifies the type of inner and outer edges to draw</param>
        /// <param name="flags">One or a combination of border flags.</param>
        /// <exception cref="System.ArgumentNullException">hDC parameter is null.</exception>
        /// <exception cref="System.ArgumentException">hDC is an invalid handle.</exception>
        /// <exception cref="System.ComponentModel.Win32Exception">
        /// If function's value is null, the return value is zero and check Win32.GetLastError
        /// </exception>
        public static void DrawEdge(SafeHandle hDC, Drawing.Rectangle bounds, EDGE edge, BF flags)
        {
            if (hDC == null)
                throw new ArgumentNullException("hDC");
            if (hDC.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hDC");
            RECT rect = (RECT)bounds;
            DrawEdge(GetHandleOrZero(hDC), ref rect, edge, flags).MustEqual<bool>(true);
        }

        /// <summary>
        /// 	The DrawFocusRect function draws a rectangle in the style used to indicate that the rectangle has the focus.
        /// </summary>
        /// <param name="hDC">Handle to the device context.</param>
        /// <param name="bounds">A System.Drawing.Rectangle that specifies the logical coordinates of the bounding rectangle.</param>
        /// <exception cref="System.ArgumentNullException">hDC parameter is null.</exception>
        /// <exception cref="System.ArgumentException">hDC is an invalid handle.</exception>
        /// <exception cref="System.ComponentModel.Win32Exception">
        /// If function's value is null, the return value is zero and check Win32.GetLastError
        /// </exception>
        public static void DrawFocusRect(SafeHandle hDC, Drawing.Rectangle bounds)
        {
            if (hDC == null)
                throw new ArgumentNullException("hDC");
            if (hDC.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hDC");
            RECT rect = (RECT)bounds;
            DrawFocusRect(GetHandleOrZero(hDC), ref rect).MustEqual<bool>(true);
        }

        /// <summary>
        /// Draws a frame control of the specified type and style.
        /// </summary>
        /// <param name="hDC">Handle to the device context.</param>
        /// <param name="bounds">The bounding rectangle of the frame control, in logical units.</param>
        /// <param name="type">The type of frame control to draw.</param>
        /// <param name="state">The initial state of the frame control.</param>
        /// <exception cref="System.ArgumentNullException">hDC parameter is null.</exception>
        /// <exception cref="System.ArgumentException">hDC is an invalid handle.</exception>
        /// <exception cref="System.ComponentModel.Win32Exception">
        /// If function's value is null, the return value is zero and check Win32.GetLastError
        /// </exception>
        public static void DrawFrameControl(SafeHandle hDC, System.Drawing.Rectangle bounds, DFC type, DFCS state)
        {
            if (hDC == null)
                throw new ArgumentNullException("hDC");
            if (hDC.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hDC");
            RECT rect = (RECT)bounds;
            DrawFrameControl(GetHandleOrZero(hDC), ref rect, type, state).MustEqual<bool>(true);
        }

        /// <summary>
        /// Fills a rectangle by using the specified brush.
        /// </summary>
        /// <param name="hDC">The target device context.</param>
        /// <param name="rectangle">Geometry of this rectangle is defined in Rectangle setting.</param>
        /// <param name="hBrush">Brush handle.</param>
        /// <exception cref="System.ArgumentNullException">hDC parameter is null.</exception>
        /// <exception cref="System.ArgumentException">hDC is an invalid handle.</exception>
        /// <exception cref="System.ComponentModel.Win32Exception">
        /// If function's value is null, the return value is zero and check Win32.GetLastError
        /// </exception>
        public static void FillRect(SafeHandle hDC, Drawing.Rectangle rectangle, nint hBrush)
        {
            if (hDC == null)
                throw new ArgumentNullException("hDC");
            if (hDC.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hDC");
            RECT rect = (RECT)rectangle;
            // FillRect reports success as nonzero, unlike the bool-returning calls above.
            FillRect(GetHandleOrZero(hDC), ref rect, hBrush).MustNotEqual<int>(0);
        }

        /// <summary>
        /// Fills a rectangle by using the specified brush.
        /// </summary>
        /// <param name="hDC">The target device context.</param>
        /// <param name="rectangle">Geometry of this rectangle is defined in Rectangle setting.</param>
        /// <param name="hBrush">Brush handle.</param>
        /// <exception cref="System.ArgumentNullException">A not null hBrush parameter is required.</exception>
        /// <exception cref="System.ArgumentException">hBrush is an invalid handle.</exception>
        /// <exception cref="System.ComponentModel.Win32Exception">
        /// If function's value is null, the return value is zero and check Win32.GetLastError
        /// </exception>
        public static void FillRect(SafeHandle hDC, Drawing.Rectangle rectangle, SafeHandle hBrush)
        {
            if (hBrush == null)
                throw new ArgumentNullException("hBrush");
            if (hBrush.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hBrush");
            // The brush handle is passed on without a reference being added; the DC is checked in
            // the overload being called.
            FillRect(hDC, rectangle, hBrush.DangerousGetHandle());
        }

        /// <summary>
        /// Retrieves the current background color.
        /// </summary>
        /// <param name="hDC">The target device context</param>
        public static Color GetBkColor(SafeHandle hDC)
        {
            // A null SafeHandle becomes a zero DC, which then fails inside the call and throws.
            return GetBkColor(GetHandleOrZero(hDC));
        }

        /// <summary>
        /// Retrieves the current background color.
        /// </summary>
        /// <param name="hDC">The target device context</param>
        /// <exception cref="System.ComponentModel.Win32Exception">
        /// If function's value is null, the return value is zero and check Win32.GetLastError
        /// </exception>
        public static Color GetBkColor(nint hDC)
        {
            // The invalid COLORREF sentinel marks failure and throws.
            COLORREF result = GetBkColor_(hDC).MustNotEqual(COLORREF.Invalid);
            return (Color)result;
        }
    }

    // ReSharper restore InconsistentNaming
}
