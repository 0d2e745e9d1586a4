using System;
using System.Runtime.InteropServices;

namespace System.Native
{
    partial class Win32
    {
        /// <summary>
        /// 	Creates a new shape for the system caret and assigns ownership of the caret to the specified window. The caret shape can be a line, a block, or a 
        /// bitmap.
        /// </summary>
        /// <param name="hWnd">Handle to the window that owns the caret.</param>
        /// <param name="hBitmap">Handle to the bitmap that defines the caret shape.</param>
        /// <returns>If the function succeeds, the return value is nonzero.</returns>
        public static bool CreateCaret(nint hWnd, nint hBitmap)
        {
            // With a bitmap, the width and height of zero are taken from the bitmap itself.
            return CreateCaret(hWnd, hBitmap, 0, 0);
        }

        /// <summary>
        /// 	Creates a new shape for the system caret and assigns ownership of the caret to the specified window. The caret shape can be a line, a block, or a 
        /// bitmap.
        /// </summary>
        /// <param name="hWnd">Handle to the window that owns the caret.</param>
        /// <param name="hBitmap">Handle to the bitmap that defines the caret shape.</param>
        /// <returns>If the function succeeds, the return value is nonzero.</returns>
        public static bool CreateCaret(nint hWnd, SafeHandle hBitmap)
        {
            if (hBitmap == null)
                throw new ArgumentNullException("hBitmap");
            if (hBitmap.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hBitmap");
            // The raw handle is passed without a reference being added, so the bitmap must stay
            // alive while it is the caret shape.
            return CreateCaret(hWnd, hBitmap.DangerousGetHandle(), 0, 0);
        }

        /// <summary>
        /// 	Creates a new shape for the system caret and assigns ownership of the caret to the specified window.
        /// </summary>
        /// <param name="hWnd">Handle to the window that owns the caret.</param>
        /// <param name="width">The width of the caret in logical units. If this parameter is zero, the width is set to the system-defined window border width.</param>
        /// <param name="height">The height of the caret in logical units. If this parameter is zero, the height is set to the system-defined window border height</param>
        /// <returns>If the function succeeds, the return value is nonzero.</returns>
        public static bool CreateCaret(nint hWnd, int width, int height)
        {
            return CreateCaret(hWnd, nint.Zero, width, height);
        }

        /// <summary>
        /// 	Destroys the caret’s current shape, frees the caret from the window, and removes the caret from the screen.
        /// </summary>
        public static void DestroyCaret()
        {
            DestroyCaret_().MustEqual<bool>(true);
        }

        /// <summary>
        /// 	Retrieves the elapsed time required to invert the screen pixels in the caret.
        /// </summary>
        /// <returns></returns>
        public static TimeSpan GetCaretBlinkTime()
        {
            // Zero is treated as failure and throws.
            uint result = GetCaretBlinkTime_().MustNotEqual<uint>(uint.MinValue);
            return TimeSpan.FromMilliseconds(result);
        }

        /// <summary>
        /// 	Gets the current position of the caret.
        /// </summary>
        public static Drawing.Point GetCaretPos()
        {
            POINT point;
            GetCaretPos_(out point).MustEqual<bool>(true);
            return (Drawing.Point)point;
        }

        /// <summary>
        /// 	Hides the caret by removing it from the screen.
        /// </summary>
        /// <param name="hWnd">Handle to the window that owns the caret.</param>
        public static void HideCaret(nint hWnd)
        {
            HideCaret_(hWnd).MustEqual<bool>(true);
        }

        /// <summary>
        /// 	Hides the caret by removing it from the screen.
        /// </summary>
        public static void HideCaret()
        {
            // A zero handle refers to the caret of any window owned by the current task.
            HideCaret(nint.Zero);
        }

        /// <summary>
        /// 	Sets an amount of time to determine whether the system should elapse before the caret is inverted when the cursor blinks. 
        /// </summary>
        public static void SetCaretBlinkTime(TimeSpan value)
        {
            // Negative or zero spans become 0; fractions of a millisecond are dropped, for example
            // 1.9 ms gives 1.
            uint uElapse = value <= TimeSpan.Zero ? 0 : (uint)value.TotalMilliseconds;
            SetCaretBlinkTime(uElapse).MustEqual<bool>(true);
        }

        /// <summary>
        /// 	Moves the caret to the specified coordinates. If the window that owns the caret was created with the CS_OWNDC class style, then the specified 
        /// coordinates are subject to the mapping mode of the device context associated with that window.
        /// </summary>
        /// <param name="value">A Point object that contains the new position of the caret.</param>
        public static void SetCaretPos(Drawing.Point value)
        {
            SetCaretPos(value.X, value.Y).MustEqual<bool>(true);
        }

        /// <summary>
        /// 	Makes the caret visible on the screen at the caret’s current position. When the caret becomes visible, it begins flashing automatically.
        /// </summary>
        public static void ShowCaret(nint hWnd)
        {
            ShowCaret_(hWnd).MustEqual<bool>(true);
        }

        /// <summary>
        /// 	Makes the caret visible on the screen at the caret’s current position. When the caret becomes visible, it begins flashing automatically.
        /// </summary>
        // ReSharper disable once MemberHidesStaticFromOuterClass
        public static void ShowCaret()
        {
            // A zero handle shows the caret of any window owned by the current task.
            ShowCaret(nint.Zero);
        }
    }
}
