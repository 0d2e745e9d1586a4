/*
 * Wraps month-calendar control messages in typed managed calls, converting between DateTime and
 * the native SYSTEMTIME layout. Simple getters and setters send one message and convert the result
 * with IntPtrToInt32, BooleanIntPtrConverter or ColorIntPtrConverter. Messages that carry two
 * SYSTEMTIME values pin a two-element array so the control can read or write it during the send,
 * then free the pin in a finally block. DateTime overloads build on the SYSTEMTIME ones, using
 * DateTimeToSysTime on the way in and SysTimeToDateTime on the way out, and neither conversion
 * keeps milliseconds.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;

namespace System.Native
{
    public static partial class Win32
    {
        /// <summary>
        /// Copies each calendar field with a short cast and always sets Milliseconds to 0, so
        /// 10:15:30.750 becomes 10:15:30.000. DayOfWeek keeps the .NET numbering, with Sunday as 0
        /// through Saturday as 6, which matches the SYSTEMTIME convention.
        /// </summary>
        internal static SYSTEMTIME DateTimeToSysTime(DateTime time)
        {
            return new SYSTEMTIME()
            {
                Year = (short)time.Year,
                Month = (short)time.Month,
                DayOfWeek = (short)time.DayOfWeek,
                Day = (short)time.Day,
                Hour = (short)time.Hour,
                Minute = (short)time.Minute,
                Second = (short)time.Second,
                Milliseconds = 0
            };
        }

        public static int MonthCal_GetCalendarBorder(IntPtr hmc)
        {
            return IntPtrToInt32(SendMessage(hmc, MCM_GETCALENDARBORDER, IntPtr.Zero, IntPtr.Zero));
        }

        public static int MonthCal_GetCalendarCount(IntPtr hmc)
        {
            return IntPtrToInt32(SendMessage(hmc, MCM_GETCALENDARCOUNT, IntPtr.Zero, IntPtr.Zero));
        }

        public static bool MonthCal_GetCalendarGridInfo(IntPtr hmc, ref MCGRIDINFO pmcGridInfo)
        {
            return BooleanIntPtrConverter.From(SendMessage(hmc, MCM_GETCALENDARGRIDINFO, IntPtr.Zero, ref pmcGridInfo));
        }

        public static int MonthCal_GetCALID(IntPtr hmc)
        {
            return IntPtrToInt32(SendMessage(hmc, MCM_GETCALID, IntPtr.Zero, IntPtr.Zero));
        }

        public static Color MonthCal_GetColor(IntPtr hmc, int iColor)
        {
            return ColorIntPtrConverter.FromWin32(SendMessage(hmc, MCM_GETCOLOR, (IntPtr)iColor, IntPtr.Zero));
        }

        public static int MonthCal_GetCurrentView(IntPtr hmc)
        {
            return IntPtrToInt32(SendMessage(hmc, MCM_GETCURRENTVIEW, IntPtr.Zero, IntPtr.Zero));
        }

        public static bool MonthCal_GetCurSel(IntPtr hmc, ref SYSTEMTIME pst)
        {
            return BooleanIntPtrConverter.From(SendMessage(hmc, MCM_GETCURSEL, IntPtr.Zero, ref pst));
        }

        public static Day MonthCal_GetFirstDayOfWeek(IntPtr hmc)
        {
            return (Day)IntPtrToInt32(SendMessage(hmc, MCM_GETFIRSTDAYOFWEEK, IntPtr.Zero, IntPtr.Zero));
        }

        public static int MonthCal_GetMaxSelCount(IntPtr hmc)
        {
            return IntPtrToInt32(SendMessage(hmc, MCM_GETMAXSELCOUNT, IntPtr.Zero, IntPtr.Zero));
        }

        public static int MonthCal_GetMaxTodayWidth(IntPtr hmc)
        {
            return IntPtrToInt32(SendMessage(hmc, MCM_GETMAXTODAYWIDTH, IntPtr.Zero, IntPtr.Zero));
        }

        public static bool MonthCal_GetMinReqRect(IntPtr hmc, out Rectangle result)
        {
            RECT rect = default(RECT);
            // rect starts zeroed and is converted to a Rectangle whether or not the message
            // reports success, so result is assigned on both paths.
            bool value = BooleanIntPtrConverter.From(SendMessage(hmc, MCM_GETMINREQRECT, IntPtr.Zero, ref rect));
            result = (Rectangle)rect;
            return value;
        }

        public static int MonthCal_GetMonthDelta(IntPtr hmc)
        {
            return IntPtrToInt32(SendMessage(hmc, MCM_GETMONTHDELTA, IntPtr.Zero, IntPtr.Zero));
        }

        public static int MonthCal_GetMonthRange(IntPtr hmc, GMR gmr, out SYSTEMTIME start, out SYSTEMTIME end)
        {
            // The control works with the first and last dates in adjacent SYSTEMTIME slots, so a
            // two-element array is used: index 0 for start and index 1 for end.
            var systemtimes = new SYSTEMTIME[2];

            // Pinning keeps the array from moving while the control writes through the raw
            // address. GCHandle.Alloc with Pinned throws ArgumentException for a non-blittable
            // element type. The finally block releases the pin even when SendMessage throws.
            GCHandle handle = GCHandle.Alloc(systemtimes, GCHandleType.Pinned);
            int result;
            try
            {
                // GMR is cast to int and then to IntPtr to form wParam.
                result = IntPtrToInt32(SendMessage(hmc, MCM_GETMONTHRANGE, (IntPtr)(int)gmr, handle.AddrOfPinnedObject()));
                start = systemtimes[0];
                end = systemtimes[1];
            }
            finally
            {
                handle.Free();
            }
            return result;
        }

        public static int MonthCal_GetMonthRange(IntPtr hmc, GMR gmr, out DateTime start, out DateTime end)
        {
            SYSTEMTIME sysStart, sysEnd;
            int result = MonthCal_GetMonthRange(hmc, gmr, out sysStart, out sysEnd);
            // Both entries are converted unconditionally, so a zero-filled SYSTEMTIME here makes
            // SysTimeToDateTime throw.
            start = SysTimeToDateTime(ref sysStart);
            end = SysTimeToDateTime(ref sysEnd);
            return result;
        }

        public static GDTR MonthCal_GetRange(IntPtr hmc, out SYSTEMTIME start, out SYSTEMTIME end)
        {
            var systemtimes = new SYSTEMTIME[2];
            GCHandle handle = GCHandle.Alloc(systemtimes, GCHandleType.Pinned);
            GDTR result;
            try
            {
                // GDTR is a flag set; the cast keeps both the GDTR_MIN and GDTR_MAX bits when both
                // limits are reported.
                result = (GDTR)(int)SendMessage(hmc, MCM_GETRANGE, IntPtr.Zero, handle.AddrOfPinnedObject());
                start = systemtimes[0];
                end = systemtimes[1];
            }
            finally
            {
                handle.Free();
            }
            return result;
        }

        public static GDTR MonthCal_GetRange(IntPtr hmc, out DateTime start, out DateTime end)
        {
            SYSTEMTIME sysStart, sysEnd;
            GDTR result = MonthCal_GetRange(hmc, out sysStart, out sysEnd);
            // An entry whose GDTR flag is not set may still hold zeros, and converting it throws,
            // as described at SysTimeToDateTime, so such an entry is left as default(DateTime).
            start = (result & GDTR.GDTR_MIN) != 0 ? SysTimeToDateTime(ref sysStart) : default(DateTime);
            end = (result & GDTR.GDTR_MAX) != 0 ? SysTimeToDateTime(ref sysEnd) : default(DateTime);
            return result;
        }

        public static bool MonthCal_GetSelRange(IntPtr hmc, out SYSTEMTIME start, out SYSTEMTIME end)
        {
            var systemtimes = new SYSTEMTIME[2];
            GCHandle handle = GCHandle.Alloc(systemtimes, GCHandleType.Pinned);
            bool result;
            try
            {
                result = BooleanIntPtrConverter.From(SendMessage(hmc, MCM_GETSELRANGE, IntPtr.Zero, handle.AddrOfPinnedObject()));
                start = systemtimes[0];
                end = systemtimes[1];
            }
            finally
            {
                handle.Free();
            }
            return result;
        }

        public static bool MonthCal_GetSelRange(IntPtr hmc, out DateTime start, out DateTime end)
        {
            SYSTEMTIME sysStart, sysEnd;
            bool result = MonthCal_GetSelRange(hmc, out sysStart, out sysEnd);
            // When the message fails, both outputs stay default(DateTime) and no conversion is
            // attempted.
            start = result ? SysTimeToDateTime(ref sysStart) : default(DateTime);
            end = result ? SysTimeToDateTime(ref sysEnd) : default(DateTime);
            return result;
        }

        public static bool MonthCal_GetToday(IntPtr hmc, out SYSTEMTIME pst)
        {
            // An out parameter must be assigned before it can be passed by ref; starting from
            // default gives the control a zeroed struct.
            pst = default(SYSTEMTIME);
            return BooleanIntPtrConverter.From(SendMessage(hmc, MCM_GETTODAY, IntPtr.Zero, ref pst));
        }

        public static bool MonthCal_GetToday(IntPtr hmc, out DateTime pst)
        {
            // pst is assigned first so that it holds default(DateTime) when the message fails; it
            // is converted only on success.
            pst = default(DateTime);
            SYSTEMTIME syspst;
            bool retVal = MonthCal_GetToday(hmc, out syspst);
            if (retVal)
            {
                pst = SysTimeToDateTime(ref syspst);
            }
            return retVal;
        }

        public static object MonthCal_GetUnicodeFormat(IntPtr hwnd)
        {
            // The bool result is returned boxed as object.
            return BooleanIntPtrConverter.From(SendMessage(hwnd, MCM_GETUNICODEFORMAT, IntPtr.Zero, IntPtr.Zero));
        }

        public static MCHT MonthCal_HitTest(IntPtr hmc, ref MCHITTESTINFO pinfo)
        {
            return (MCHT)IntPtrToInt32(SendMessage(hmc, MCM_HITTEST, IntPtr.Zero, ref pinfo));
        }

        public static MCHT MonthCal_HitTest(IntPtr hmc, Point point)
        {
            // cbSize tells the control the size of the struct it writes into, pt holds the point
            // to test, and the hit code comes back as the return value.
            var info = new MCHITTESTINFO()
            {
                pt = { X = point.X, Y = point.Y },
                cbSize = Marshal.SizeOf(typeof(MCHITTESTINFO))
            };
            return MonthCal_HitTest(hmc, ref info);
        }

        public static object MonthCal_SetCalendarBorder(IntPtr hmc, int fset, int xyborder)
        {
            // The raw IntPtr result is returned boxed, with no conversion.
            return SendMessage(hmc, MCM_SETCALENDARBORDER, (IntPtr)fset, (IntPtr)xyborder);
        }

        public static object MonthCal_SetCALID(IntPtr hmc, int calid)
        {
            return SendMessage(hmc, MCM_SETCALID, (IntPtr)calid, IntPtr.Zero);
        }

        public static object MonthCal_SetColor(IntPtr hmc, int iColor, Color clr)
        {
            return SendMessage(hmc, MCM_SETCOLOR, (IntPtr)iColor, ColorIntPtrConverter.ToWin32(clr));
        }

        public static bool MonthCal_SetCurrentView(IntPtr hmc, IntPtr dwNewView)
        {
            return BooleanIntPtrConverter.From(SendMessage(hmc, MCM_SETCURRENTVIEW, IntPtr.Zero, dwNewView));
        }

        public static bool MonthCal_SetCurSel(IntPtr hmc, ref SYSTEMTIME pst)
        {
            return BooleanIntPtrConverter.From(SendMessage(hmc, MCM_SETCURSEL, IntPtr.Zero, ref pst));
        }

        public static bool MonthCal_SetDayState(IntPtr hmc, int cbds, MONTHDAYSTATE[] rgds)
        {
            // rgds is pinned in place rather than copied, so the control reads the caller's array
            // directly; cbds goes to wParam as given and is not derived from rgds.Length.
            GCHandle handle = GCHandle.Alloc(rgds, GCHandleType.Pinned);
            bool result;
            try
            {
                result = BooleanIntPtrConverter.From(SendMessage(hmc, MCM_SETDAYSTATE, (IntPtr)cbds, handle.AddrOfPinnedObject()));
            }
            finally
            {
                handle.Free();
            }
            return result;
        }

        public static object MonthCal_SetFirstDayOfWeek(IntPtr hmc, Day iDay)
        {
            // The day goes in lParam and wParam stays zero.
            return SendMessage(hmc, MCM_SETFIRSTDAYOFWEEK, IntPtr.Zero, (IntPtr)(int)iDay);
        }

        public static bool MonthCal_SetMaxSelCount(IntPtr hmc, int n)
        {
            return BooleanIntPtrConverter.From(SendMessage(hmc, MCM_SETMAXSELCOUNT, (IntPtr)n, IntPtr.Zero));
        }

        public static int MonthCal_SetMonthDelta(IntPtr hmc, int n)
        {
            return IntPtrToInt32(SendMessage(hmc, MCM_SETMONTHDELTA, (IntPtr)n, IntPtr.Zero));
        }

        public static bool MonthCal_SetRange(IntPtr hmc, GDTR gd, ref SYSTEMTIME start, ref SYSTEMTIME end)
        {
            // start and end are copied into a new array, in that order, because the message
            // expects them side by side; the ref parameters themselves are never written back.
            var systemtimes = new SYSTEMTIME[] { start, end };
            GCHandle handle = GCHandle.Alloc(systemtimes, GCHandleType.Pinned);
            bool result;
            try
            {
                result = BooleanIntPtrConverter.From(SendMessage(hmc, MCM_SETRANGE, (IntPtr)(int)gd, handle.AddrOfPinnedObject()));
            }
            finally
            {
                handle.Free();
            }
            return result;
        }

        public static bool MonthCal_SetRange(IntPtr hmc, GDTR gd, DateTime start, DateTime end)
        {
            // Both dates are converted regardless of which GDTR flags gd holds; gd tells the
            // control which of the two slots to apply.
            var systemtimes = new SYSTEMTIME[] { DateTimeToSysTime(start), DateTimeToSysTime(end) };
            GCHandle handle = GCHandle.Alloc(systemtimes, GCHandleType.Pinned);
            bool result;
            try
            {
                result = BooleanIntPtrConverter.From(SendMessage(hmc, MCM_SETRANGE, (IntPtr)(int)gd, handle.AddrOfPinnedObject()));
            }
            finally
            {
                handle.Free();
            }
            return result;
        }

        public static bool MonthCal_SetSelRange(IntPtr hmc, ref SYSTEMTIME start, ref SYSTEMTIME end)
        {
            var systemtimes = new SYSTEMTIME[] { start, end };
            GCHandle handle = GCHandle.Alloc(systemtimes, GCHandleType.Pinned);
            bool result;
            try
            {
                result = BooleanIntPtrConverter.From(SendMessage(hmc, MCM_SETSELRANGE, IntPtr.Zero, handle.AddrOfPinnedObject()));
            }
            finally
            {
                handle.Free();
            }
            return result;
        }

        public static bool MonthCal_SetSelRange(IntPtr hmc, SelectionRange value)
        {
            if (value == null) throw new ArgumentNullException("value");
            // Splits the WinForms range into its Start and End and reuses the DateTime overload.
            return MonthCal_SetSelRange(hmc, value.Start, value.End);
        }

        public static bool MonthCal_SetSelRange(IntPtr hmc, DateTime start, DateTime end)
        {
            var systemtimes = new SYSTEMTIME[] { DateTimeToSysTime(start), DateTimeToSysTime(end) };
            GCHandle handle = GCHandle.Alloc(systemtimes, GCHandleType.Pinned);
            bool result;
            try
            {
                result = BooleanIntPtrConverter.From(SendMessage(hmc, MCM_SETSELRANGE, IntPtr.Zero, handle.AddrOfPinnedObject()));
            }
            finally
            {
                handle.Free();
            }
            return result;
        }

        public static void MonthCal_SetToday(IntPtr hmc, ref SYSTEMTIME pst)
        {
            SendMessage(hmc, MCM_SETTODAY, IntPtr.Zero, ref pst);
        }

        public static void MonthCal_SetToday(IntPtr hmc, DateTime pst)
        {
            // Goes through DateTimeToSysTime, so milliseconds are dropped before the ref overload
            // sends the value.
            SYSTEMTIME syspst = DateTimeToSysTime(pst);
            MonthCal_SetToday(hmc, ref syspst);
        }

        public static void MonthCal_SetToday(IntPtr hmc)
        {
            // Sends a null pointer in place of a SYSTEMTIME; for MCM_SETTODAY this returns the
            // control to the system's current date.
            SendMessage(hmc, MCM_SETTODAY, IntPtr.Zero, IntPtr.Zero);
        }

        public static object MonthCal_SetUnicodeFormat(IntPtr hwnd, bool fUnicode)
        {
            return BooleanIntPtrConverter.From(SendMessage(hwnd, MCM_SETUNICODEFORMAT, BooleanIntPtrConverter.To(fUnicode), IntPtr.Zero));
        }

        public static Rectangle MonthCal_SizeRectToMin(IntPtr hmc, Rectangle rect)
        {
            // The RECT copy is passed by ref, the control shrinks it in place, and the adjusted
            // values are converted back; the caller's Rectangle argument is not modified.
            RECT temp = (RECT)rect;
            SendMessage(hmc, MCM_SIZERECTTOMIN, IntPtr.Zero, ref temp);
            return (Rectangle)temp;
        }

        private static DateTime SysTimeToDateTime(ref SYSTEMTIME systemtime)
        {
            // Builds the DateTime from year through second only; DayOfWeek and Milliseconds are
            // ignored and Kind is Unspecified. A zeroed SYSTEMTIME, with month and day 0, makes
            // the DateTime constructor throw ArgumentOutOfRangeException.
            return new DateTime((int)systemtime.Year, (int)systemtime.Month, (int)systemtime.Day, (int)systemtime.Hour, (int)systemtime.Minute, (int)systemtime.Second);
        }
    }
}
