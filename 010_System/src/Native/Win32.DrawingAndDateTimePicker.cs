/*
 * Wraps GDI drawing calls and the date-time picker info message in checked managed overloads. The
 * drawing methods share one pattern: reject a null or invalid SafeHandle, unwrap it with
 * GetHandleOrZero, and call the raw native overload of the same name, with MustEqual checking the
 * boolean result. Device contexts come from the Try methods, which hand back a SafeDcHandle that a
 * caller then passes to the drawing calls. The object-based SendMessage marshals arbitrary
 * arguments through GetParam for the length of one call.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;

namespace System.Native
{
    public static partial class Win32
    {
        /// <summary>
        /// The SetLayout method changes the layout of a device context.
        /// </summary>
        /// <param name="hDC">Handle to the device context.</param>
        /// <param name="layout">New layout mode of SetLayout</param>
        /// <returns>Previous layout mode</returns>
        public static LAYOUT SetLayout(SafeHandle hDC, LAYOUT layout)
        {
            if (hDC == null) throw new ArgumentNullException("hDC");
            if (hDC.IsInvalid) throw new ArgumentException("Handle is invalid", "hDC");
            // Both checks run before unwrapping, so the native call only sees a handle that the
            // SafeHandle reports as valid.
            return SetLayout(GetHandleOrZero(hDC), layout);
        }

        public static bool TryGetDC(IntPtr hWnd, out SafeHandle result)
        {
            var dc = GetDC_(hWnd);
            // A zero DC yields false and a null result; a non-zero one is wrapped together with
            // the window it came from, so the wrapper holds both handles.
            result = (dc != IntPtr.Zero) ? new SafeDcHandle(dc, hWnd, true) : null;
            return dc != IntPtr.Zero;
        }


        public static bool TryGetDCEx(IntPtr hWnd, IntPtr hRegion, DCX flags, out SafeHandle result)
        {
            var dc = GetDCEx_(hWnd, hRegion, flags);
            result = (dc != IntPtr.Zero) ? new SafeDcHandle(dc, hWnd, true) : null;
            return dc != IntPtr.Zero;
        }


        public static void LineTo(SafeHandle hDC, int x, int y)
        {
            if (hDC == null) throw new ArgumentNullException("hDC");
            if (hDC.IsInvalid) throw new ArgumentException("Handle is invalid", "hDC");
            MustEqual(LineTo(GetHandleOrZero(hDC), x, y), true);
        }

        public static void MoveToEx(SafeHandle hDC, int x, int y, out Point prevPoint)
        {
            if (hDC == null) throw new ArgumentNullException("hDC");
            if (hDC.IsInvalid) throw new ArgumentException("Handle is invalid", "hDC");
            POINT prev;
            MustEqual(MoveToEx(GetHandleOrZero(hDC), x, y, out prev), true);
            // The native POINT written by the call is converted to a System.Drawing.Point for the
            // caller.
            prevPoint = (Point)prev;
        }

        public static void MoveToEx(SafeHandle hDC, int x, int y)
        {
            if (hDC == null) throw new ArgumentNullException("hDC");
            if (hDC.IsInvalid) throw new ArgumentException("Handle is invalid", "hDC");
            Point prev;
            // Delegates to the overload above and discards the previous position.
            MoveToEx(hDC, x, y, out prev);
        }

        public static void Polyline(SafeHandle hDC, Point[] points)
        {
            if (hDC == null) throw new ArgumentNullException("hDC");
            if (hDC.IsInvalid) throw new ArgumentException("Handle is invalid", "hDC");
            var ps = PointsToPOINTs(points);
            // The count comes from the converted array, so it always matches the buffer that is
            // passed.
            MustEqual(Polyline(GetHandleOrZero(hDC), ps, ps.Length), true);
        }

        public static DATETIMEPICKERINFO GetDateTimePickerInfo(DateTimePicker value)
        {
            if (value == null) throw new ArgumentNullException("value");
            return GetDateTimePickerInfo(value.Handle);
        }

        public static DATETIMEPICKERINFO GetDateTimePickerInfo(IntPtr hDateTimePicker)
        {
            // Size must hold the struct's marshalled size before the message is sent; the control
            // fills the native copy, which is read back and then released when the using block
            // ends.
            var dtpi = new DATETIMEPICKERINFO() { Size = Marshal.SizeOf(typeof(DATETIMEPICKERINFO)) };
            using (var dtpiSafe = Alloc(dtpi, true))
            {
                SendMessage(hDateTimePicker, DTM_GETDATETIMEPICKERINFO, null, dtpiSafe);
                return MarshalSafe.ToStruct<DATETIMEPICKERINFO>(dtpiSafe);
            }
        }

        public static DATETIMEPICKERINFO SetDateTimePickerInfo(IntPtr hDateTimePicker)
        {
            var dtpi = new DATETIMEPICKERINFO() { Size = Marshal.SizeOf(typeof(DATETIMEPICKERINFO)) };
            using (var dtpiSafe = Alloc(dtpi, true))
            {
                SendMessage(hDateTimePicker, DTM_GETDATETIMEPICKERINFO, null, dtpiSafe);
                var result = MarshalSafe.ToStruct<DATETIMEPICKERINFO>(dtpiSafe);
                dtpi.StateCheck = STATE_SYSTEM.INVISIBLE;
                return result;
            }
        }

        public static int SendMessage(IntPtr hWnd, uint msg, object wParam, object lParam)
        {
            using (var paramResult = GetParam(wParam))
            using (var lParamResult = GetParam(lParam))
            {
                // Both converted parameters stay alive until SendMessage_ returns, since the using
                // blocks dispose them only then; ToInt32 throws OverflowException in a 64-bit
                // process if the result does not fit in 32 bits.
                return SendMessage_(hWnd, msg, GetHandleOrZero(paramResult), GetHandleOrZero(lParamResult)).ToInt32();
            }
        }
    }
}
