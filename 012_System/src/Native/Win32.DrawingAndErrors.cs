/*
 * Wraps GDI and User32 drawing calls, plus turning Win32 error codes into message text. Each
 * public drawing wrapper takes the device context as a SafeHandle and rejects a null or invalid
 * handle before any native call. It then gets the raw value with GetHandleOrZero, casts Rectangle,
 * Point and Color to RECT, POINT and COLORREF, and hands the native return value to MustEqual or
 * MustNotEqual together with that call's failure or success value. GetErrorMessage asks
 * FormatMessage for the system text of a code and trims the tail; GetLastErrorMessage feeds it the
 * thread's last Win32 error. CallWindowProc and DefWindowProc copy a Message's fields into the
 * native call and write its result back into the same Message.
 */
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32.SafeHandles;

namespace System.Native
{
    public static partial class Win32
    {
        [SuppressUnmanagedCodeSecurity, DllImport("Gdi32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern bool Ellipse(nint hdc, int left, int top, int right, int bottom);

        /// <summary>
        /// Draws an ellipse inside the box given by left, top, right and bottom; the native BOOL
        /// result is handed to MustEqual against true.
        /// </summary>
        public static void Ellipse(SafeHandle hDC, int left, int top, int right, int bottom)
        {
            // The same null-then-invalid check opens every SafeHandle wrapper in this file, so a
            // bad handle fails with an argument exception before reaching native code.
            if (hDC == null) throw new ArgumentNullException("hDC");
            if (hDC.IsInvalid) throw new ArgumentException("Handle is invalid", "hDC");

            MustEqual(Ellipse(GetHandleOrZero(hDC), left, top, right, bottom), true);
        }

        [SuppressUnmanagedCodeSecurity, DllImport("Gdi32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern bool Polygon(nint hdc, POINT[] points, int count);

        public static void Polygon(SafeHandle hDC, Point[] points)
        {
            if (hDC == null) throw new ArgumentNullException("hDC");
            if (hDC.IsInvalid) throw new ArgumentException("Handle is invalid", "hDC");

            // The count passed to Polygon is the converted array's length, so the native side
            // receives every vertex in the caller's order.
            var pts = PointsToPOINTs(points);
            MustEqual(Polygon(GetHandleOrZero(hDC), pts, pts.Length), true);
        }

        [SuppressUnmanagedCodeSecurity, DllImport("Gdi32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern bool Rectangle(nint hdc, int left, int top, int right, int bottom);

        public static void Rectangle(SafeHandle hDC, int left, int top, int right, int bottom)
        {
            if (hDC == null) throw new ArgumentNullException("hDC");
            if (hDC.IsInvalid) throw new ArgumentException("Handle is invalid", "hDC");

            MustEqual(Rectangle(GetHandleOrZero(hDC), left, top, right, bottom), true);
        }

        public static void RoundRect(Graphics graphics, int left, int top, int right, int bottom, int cornerDiameter)
        {
            // The using block disposes the device context from GetDC once drawing ends, including
            // when RoundRect throws.
            using (var hDC = GetDC(graphics))
                RoundRect(hDC, left, top, right, bottom, cornerDiameter);
        }

        public static void RoundRect(SafeHandle hDC, int left, int top, int right, int bottom, int cornerDiameter)
        {
            // One diameter serves as both corner width and corner height, so a cornerDiameter of
            // 10 gives round corners 10 units across.
            RoundRect(hDC, left, top, right, bottom, cornerDiameter, cornerDiameter);
        }

        [SuppressUnmanagedCodeSecurity, DllImport("Gdi32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern bool RoundRect(nint hdc, int left, int top, int right, int bottom, int cornerWidth, int cornerHeight);

        /// <summary>
        /// Both other RoundRect overloads end here.
        /// </summary>
        public static void RoundRect(SafeHandle hDC, int left, int top, int right, int bottom, int cornerWidth, int cornerHeight)
        {
            if (hDC == null) throw new ArgumentNullException("hDC");
            if (hDC.IsInvalid) throw new ArgumentException("Handle is invalid", "hDC");

            MustEqual(RoundRect(GetHandleOrZero(hDC), left, top, right, bottom, cornerWidth, cornerHeight), true);
        }

        [SuppressUnmanagedCodeSecurity, DllImport("User32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto, EntryPoint="MessageBeep")]
        private static extern bool MessageBeep_(MB type);

        public static void MessageBeep(MB type)
        {
            // The BOOL result of MessageBeep is handed to MustEqual against true.
            MustEqual(MessageBeep_(type), true);
        }

        internal static void ClearLastError()
        {
            // Passing zero to SetLastError means a zero last error read later is not left over
            // from an earlier call; AuxGetNumDevs calls this first so a zero device count can be
            // told apart from a failure.
            SetLastError(0u);
        }

        internal static string GetErrorMessage(int error)
        {
            // Zero stands for no error, so there is no message to look up for it.
            if (error == 0)
                throw new ArgumentException("Zero is not a valid error code", "error");

            var buffer = new StringBuilder(256);
            // FROM_SYSTEM looks the code up in the system message table, and IGNORE_INSERTS leaves
            // placeholders unexpanded. A zero return means nothing was formatted, so the code is
            // shown in hex instead; for example, 1234 gives "Unknown error (0x4d2)".
            if (FormatMessage(FORMAT_MESSAGE.ARGUMENT_ARRAY | FORMAT_MESSAGE.FROM_SYSTEM | FORMAT_MESSAGE.IGNORE_INSERTS, IntPtr.Zero, error, 0, buffer, buffer.Capacity + 1, IntPtr.Zero) == 0)
                return "Unknown error (0x" + Convert.ToString(error, 16) + ")";

            // Walks back from the end past every character at or below a space (CR, LF, tabs,
            // spaces) and every period. For example, "Access is denied.\r\n" becomes "Access is
            // denied"; a text made only of such characters becomes empty.
            int i = buffer.Length;
            while (i > 0)
            {
                var ch = buffer[i - 1];
                if (ch > ' ' && ch != '.')
                    break;

                --i;
            }
            return buffer.ToString(0, i);
        }

        internal static string GetLastErrorMessage()
        {
            // If the last error is zero, GetErrorMessage throws ArgumentException rather than
            // returning text.
            return GetErrorMessage(Marshal.GetLastWin32Error());
        }

        [SuppressUnmanagedCodeSecurity, DllImport("User32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern bool DrawEdge(nint hDC, ref RECT rect, BDR edge, BF flags);
        
        /// <summary>
        /// Both DrawEdge overloads bind to the same native function and differ only in whether the
        /// edge is typed as BDR or EDGE. The RECT is passed by ref because the native signature
        /// takes a pointer.
        /// </summary>
        public static void DrawEdge(SafeHandle hDC, Rectangle bounds, BDR edge, BF flags)
        {
            if (hDC == null) throw new ArgumentNullException("hDC");
            if (hDC.IsInvalid) throw new ArgumentException("Handle is invalid", "hDC");

            RECT rect = (RECT)bounds;
            MustEqual(DrawEdge(GetHandleOrZero(hDC), ref rect, edge, flags), true);
        }

        [SuppressUnmanagedCodeSecurity, DllImport("User32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern bool DrawEdge(nint hDC, ref RECT rect, EDGE edge, BF flags);

        public static void DrawEdge(SafeHandle hDC, Rectangle bounds, EDGE edge, BF flags)
        {
            if (hDC == null) throw new ArgumentNullException("hDC");
            if (hDC.IsInvalid) throw new ArgumentException("Handle is invalid", "hDC");

            RECT rect = (RECT)bounds;
            MustEqual(DrawEdge(GetHandleOrZero(hDC), ref rect, edge, flags), true);
        }

        [SuppressUnmanagedCodeSecurity, DllImport("User32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern bool DrawFocusRect(nint hDC, ref RECT rect);

        public static void DrawFocusRect(SafeHandle hDC, Rectangle bounds)
        {
            if (hDC == null) throw new ArgumentNullException("hDC");
            if (hDC.IsInvalid) throw new ArgumentException("Handle is invalid", "hDC");

            RECT rect = (RECT)bounds;
            MustEqual(DrawFocusRect(GetHandleOrZero(hDC), ref rect), true);
        }

        [SuppressUnmanagedCodeSecurity, DllImport("User32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern bool DrawFrameControl(nint hDC, ref RECT rect, DFC type, DFCS state);

        public static void DrawFrameControl(SafeHandle hDC, Rectangle bounds, DFC type, DFCS state)
        {
            if (hDC == null) throw new ArgumentNullException("hDC");
            if (hDC.IsInvalid) throw new ArgumentException("Handle is invalid", "hDC");

            RECT rect = (RECT)bounds;
            MustEqual(DrawFrameControl(GetHandleOrZero(hDC), ref rect, type, state), true);
        }

        [SuppressUnmanagedCodeSecurity, DllImport("User32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern int FillRect(nint hDC, ref RECT rectangle, nint hBrush);

        /// <summary>
        /// FillRect returns an int, and zero is its failure value; hBrush is passed through as a
        /// raw value without checks.
        /// </summary>
        public static void FillRect(SafeHandle hDC, Rectangle rectangle, nint hBrush)
        {
            if (hDC == null) throw new ArgumentNullException("hDC");
            if (hDC.IsInvalid) throw new ArgumentException("Handle is invalid", "hDC");

            RECT r = (RECT)rectangle;
            MustNotEqual(FillRect(GetHandleOrZero(hDC), ref r, hBrush), (int)0);
        }

        [SuppressUnmanagedCodeSecurity, DllImport("Gdi32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern COLORREF GetBkColor(nint hDC);

        public static Color GetBkColor(SafeHandle hDC)
        {
            if (hDC == null) throw new ArgumentNullException("hDC");
            if (hDC.IsInvalid) throw new ArgumentException("Handle is invalid", "hDC");

            // The raw COLORREF is compared against COLORREF.Invalid before being cast to Color.
            return (Color)MustNotEqual(GetBkColor(GetHandleOrZero(hDC)), COLORREF.Invalid);
        }

        [SuppressUnmanagedCodeSecurity, DllImport("Gdi32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern BkMode GetBkMode(nint hDC);

        public static BkMode GetBkMode(SafeHandle hDC)
        {
            if (hDC == null) throw new ArgumentNullException("hDC");
            if (hDC.IsInvalid) throw new ArgumentException("Handle is invalid", "hDC");

            // A BkMode of zero is treated as the failure value.
            return MustNotEqual(GetBkMode(GetHandleOrZero(hDC)), (BkMode)0);
        }

        [SuppressUnmanagedCodeSecurity, DllImport("User32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto, EntryPoint="GetWindowDC")]
        private static extern nint GetWindowDC_(nint hWnd);

        public static SafeDcHandle GetWindowDC(nint hWnd)
        {
            // A zero handle is the failure value. The returned SafeDcHandle records hWnd next to
            // the DC handle.
            nint handle = MustNotEqual(GetWindowDC_(hWnd), (nint)IntPtr.Zero);
            return new SafeDcHandle(handle, hWnd, true);
        }

        [SuppressUnmanagedCodeSecurity, DllImport("User32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern bool InvalidateRect(nint hWnd, ref RECT rect, bool eraseBackground);

        /// <summary>
        /// Takes a raw window handle, so unlike the SafeHandle wrappers it checks no handle before
        /// the call.
        /// </summary>
        public static void InvalidateRect(nint hWnd, Rectangle bounds, bool eraseBackground)
        {
            RECT rect = (RECT)bounds;
            MustEqual(InvalidateRect(hWnd, ref rect, eraseBackground), true);
        }

        /// <summary>
        /// Builds a new array of the same length, converting each Point to POINT by cast at the
        /// same index.
        /// </summary>
        private static POINT[] PointsToPOINTs(Point[] value)
        {
            POINT[] result = new POINT[value.Length];
            for (int i = 0; i < value.Length; i++)
            {
                result[i] = (POINT)value[i];
            }
            return result;
        }

        [SuppressUnmanagedCodeSecurity, DllImport("Gdi32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true)]
        private static extern COLORREF SetBkColor(nint hDC, COLORREF color);

        /// <summary>
        /// SetBkColor returns the previous background colour, so callers can store it and restore
        /// it later; COLORREF.Invalid is the failure value.
        /// </summary>
        public static Color SetBkColor(SafeHandle hDC, Color color)
        {
            if (hDC == null) throw new ArgumentNullException("hDC");
            if (hDC.IsInvalid) throw new ArgumentException("Handle is invalid", "hDC");

            return (Color)MustNotEqual(SetBkColor(GetHandleOrZero(hDC), (COLORREF)color), COLORREF.Invalid);
        }

        [SuppressUnmanagedCodeSecurity, DllImport("Gdi32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern BkMode SetBkMode(nint hDC, BkMode mode);

        /// <summary>
        /// Returns the mode that was in effect before the change, with zero treated as failure.
        /// </summary>
        public static BkMode SetBkMode(SafeHandle hDC, BkMode mode)
        {
            if (hDC == null) throw new ArgumentNullException("hDC");
            if (hDC.IsInvalid) throw new ArgumentException("Handle is invalid", "hDC");

            return MustNotEqual(SetBkMode(GetHandleOrZero(hDC), mode), (BkMode)0);
        }
        
        [SuppressUnmanagedCodeSecurity, DllImport("user32.dll", CallingConvention=CallingConvention.StdCall, ExactSpelling=false, CharSet=CharSet.Auto)]
        private static extern nint CallWindowProc(nint prevWndFunc, nint hWnd, int msg, nint wParam, nint lParam);

        /// <summary>
        /// msg is passed by ref because the native result is stored back into msg.Result, so the
        /// caller sees it in its own Message.
        /// </summary>
        public static void CallWindowProc(nint prevWndFunc, ref Message msg)
        {
            msg.Result = CallWindowProc(prevWndFunc, msg.HWnd, msg.Msg, msg.WParam, msg.LParam);
        }

        [SuppressUnmanagedCodeSecurity, DllImport("User32.dll", CallingConvention=CallingConvention.StdCall, ExactSpelling=false, CharSet=CharSet.Auto)]
        private static extern nint DefWindowProc(nint hWnd, int msg, nint wParam, nint lParam);

        /// <summary>
        /// Same pattern as CallWindowProc: the default handler's result is written into msg.Result.
        /// </summary>
        public static void DefWindowProc(ref Message msg)
        {
            msg.Result = DefWindowProc(msg.HWnd, msg.Msg, msg.WParam, msg.LParam);
        }
    }
}
