using System.Drawing;
using System.Runtime.InteropServices;
using System.Security;
using hWnd = System.IntPtr;
using hBitmap = System.IntPtr;
using Microsoft.Win32.SafeHandles;

namespace System.Native
{
    public static partial class Win32
    {
        /// <summary>
        /// Creates a new shape for the system caret.
        /// </summary>
        /// <param name="hWnd">Handle to the window that owns the caret.</param>
        /// <param name="hBitmap">Handle to the bitmap that defines the caret shape.</param>
        /// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
        public static bool CreateCaret(hWnd hWnd, hBitmap hBitmap)
        {
            // A zero width and height tell the system to use the bitmap's own size.
            return Win32.CreateCaret(hWnd, hBitmap, 0, 0);
        }
        
        /// <summary>
        /// Creates a new shape for the system caret.
        /// </summary>
        /// <param name="hWnd">Handle to the window that owns the caret.</param>
        /// <param name="hBitmap">Handle to the bitmap that defines the caret shape.</param>
        /// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
        public static bool CreateCaret(hWnd hWnd, SafeHandle hBitmap)
        {
            if (hBitmap == null) throw new ArgumentNullException("hBitmap");
            if (hBitmap.IsInvalid) throw new ArgumentException("Handle is invalid", "hBitmap");

            // A null or invalid bitmap handle is rejected before the raw handle is passed on.
            return Win32.CreateCaret(hWnd, hBitmap.DangerousGetHandle(), 0, 0);
        }
        
        /// <summary>
        /// Creates a new shape for the system caret.
        /// </summary>
        /// <param name="hWnd">Handle to the window that owns the caret.</param>
        /// <param name="width">Width of the caret, in logical units.</param>
        /// <param name="height">Height of the caret, in logical units.</param>
        /// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
        public static bool CreateCaret(hWnd hWnd, int width, int height)
        {
            // A zero bitmap gives a solid caret of the given size.
            return Win32.CreateCaret(hWnd, IntPtr.Zero, width, height);
        }

        [SuppressUnmanagedCodeSecurity, DllImport("User32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto, EntryPoint="DestroyCaret")]
        private static extern bool DestroyCaret_();

        /// <summary>
        /// Destroys the current caret and frees its resources.
        /// </summary>
        public static void DestroyCaret()
        {
            MustEqual(DestroyCaret_(), true);
        }

        [SuppressUnmanagedCodeSecurity, DllImport("User32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto, EntryPoint="GetCaretBlinkTime")]
        private static extern uint GetCaretBlinkTime_();

        /// <summary>
        /// Gets the blink time of the caret.
        /// </summary>
        /// <returns>The blink time of the caret.</returns>
        public static TimeSpan GetCaretBlinkTime()
        {
            // Zero is treated as failure, and uint.MaxValue, meaning the caret does not blink, is
            // mapped to TimeSpan.Zero.
            uint value = MustNotEqual(GetCaretBlinkTime_(), 0U);
            return value == uint.MaxValue ? TimeSpan.Zero : TimeSpan.FromMilliseconds(value);
        }

        [SuppressUnmanagedCodeSecurity, DllImport("User32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto, EntryPoint = "GetCaretPos", SetLastError=true)]
        private static extern bool GetCaretPos_(out POINT point);

        /// <summary>
        /// Gets the position of the caret.
        /// </summary>
        /// <returns>The position of the caret, in client coordinates.</returns>
        public static Point GetCaretPos()
        {
            POINT point;
            // Throws when the position cannot be read.
            MustEqual(GetCaretPos_(out point), true);
            return (Point)point;
        }

        [SuppressUnmanagedCodeSecurity, DllImport("User32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto, EntryPoint = "HideCaret")]
        private static extern bool HideCaret_(hWnd hWnd);

        /// <summary>
        /// Hides the caret.
        /// </summary>
        /// <param name="hWnd">Handle to the window that owns the caret.</param>
        public static void HideCaret(hWnd hWnd)
        {
            // Throws when the caret is not owned by the window.
            MustEqual(HideCaret_(hWnd), true);
        }

        /// <summary>
        /// Hides the caret.
        /// </summary>
        public static void HideCaret()
        {
            // A zero handle applies the call to the caret of the current task.
            Win32.HideCaret(IntPtr.Zero);
        }

        [SuppressUnmanagedCodeSecurity, DllImport("User32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto, EntryPoint = "SetCaretBlinkTime")]
        private static extern bool SetCaretBlinkTime(uint milliseconds);

        /// <summary>
        /// Sets the caret blink time.
        /// </summary>
        /// <param name="value">The new caret blink time.</param>
        public static void SetCaretBlinkTime(TimeSpan value)
        {
            // Negative spans become zero, and fractional milliseconds are truncated; for example
            // 1.9 ms gives 1.
            uint milliseconds = value <= TimeSpan.Zero ? 0 : (uint)value.TotalMilliseconds;
            MustEqual(SetCaretBlinkTime(milliseconds), true);
        }

        [SuppressUnmanagedCodeSecurity, DllImport("User32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto, EntryPoint = "SetCaretPos")]
        private static extern bool SetCaretPos(int x, int y);

        /// <summary>
        /// Sets the position of the caret.
        /// </summary>
        /// <param name="value">An x,y pair specifying the new position of the caret, in client coordinates.</param>
        public static void SetCaretPos(Point value)
        {
            // The position is in client coordinates of the window that owns the caret.
            MustEqual(SetCaretPos(value.X, value.Y), true);
        }

        [SuppressUnmanagedCodeSecurity, DllImport("User32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto, EntryPoint = "ShowCaret")]
        private static extern bool ShowCaret_(hWnd hWnd);

        /// <summary>
        /// Shows the caret.
        /// </summary>
        /// <param name="hWnd">Handle to the window that owns the caret.</param>
        public static void ShowCaret(hWnd hWnd)
        {
            // Throws when the caret is not owned by the window.
            MustEqual(ShowCaret_(hWnd), true);
        }

        /// <summary>
        /// Shows the caret.
        /// </summary>
        public static void ShowCaret()
        {
            // A zero handle applies the call to the caret of the current task.
            Win32.ShowCaret(IntPtr.Zero);
        }
    }
}
