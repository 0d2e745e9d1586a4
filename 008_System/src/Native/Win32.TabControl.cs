/*
 * Thin wrappers that send tab-control TCM messages to a window handle through SNDMSG, which turns
 * the message enum into a uint and hands wParam and lParam, typed as object, to SendMessage. Most
 * of them return the message's int result as it is, or turn a nonzero result into true. The two
 * rectangle calls put a RECT in native memory, let the control work on it, and read it back before
 * that memory is disposed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace System.Native
{
    // ReSharper disable InconsistentNaming

    partial class Win32
    {
        /// <summary>
        /// bLarger goes out as wParam and the RECT pointer as lParam, and the int the message
        /// returns is passed back alongside the updated rect.
        /// </summary>
        internal static int TabCtrl_AdjustRect(nint hwnd, bool bLarger, ref Rectangle rect)
        {
            RECT r = (RECT)rect;
            // The RECT is passed in native memory, and the rectangle the control adjusts there is
            // copied back to the caller.
            using (var hRect = Alloc(r))
            {
                int result = SNDMSG(hwnd, TCM.ADJUSTRECT, bLarger, hRect);
                // The read from hRect has to happen here, before hRect is disposed at the end of
                // the using block.
                rect = (Rectangle)MarshalSafe.ToStruct<RECT>(hRect);
                return result;
            }
        }

        internal static bool TabCtrl_DeleteAllItems(nint hwnd)
        {
            int value = Win32.SNDMSG(hwnd, Win32.TCM.DELETEALLITEMS, 0, null);
            return value != 0;
        }

        /// <summary>
        /// The bool is mapped to 1 or 0 explicitly instead of being passed on as a boxed bool.
        /// </summary>
        internal static void TabCtrl_DeselectAll(nint hwnd, bool fExcludeFocus)
        {
            Win32.SNDMSG(hwnd, Win32.TCM.DESELECTALL, fExcludeFocus ? 1 : 0, 0);
        }

        internal static int TabCtrl_GetCurFocus(nint hwnd)
        {
            return SNDMSG(hwnd, Win32.TCM.GETCURFOCUS, null, null);
        }

        internal static int TabCtrl_GetCurSel(nint hwnd)
        {
            return Win32.SNDMSG(hwnd, Win32.TCM.GETCURSEL, null, null);
        }

        internal static int TabCtrl_GetExtendedStyle(nint hwnd)
        {
            return Win32.SNDMSG(hwnd, Win32.TCM.GETEXTENDEDSTYLE, 0, 0);
        }

        internal static TCITEM_T TabCtrl_GetItem(nint hwnd, int iItem)
        {
            // No fields of tvi are set before it is sent for item iItem.
            TCITEM_T tvi = new TCITEM_T();
            Win32.SNDMSG(hwnd, Win32.TCM.GETITEM, iItem, tvi);
            return tvi;
        }

        internal static int TabCtrl_GetItemCount(nint hwnd)
        {
            return Win32.SNDMSG(hwnd, Win32.TCM.GETITEMCOUNT, 0, null);
        }

        internal static Rectangle TabCtrl_GetItemRect(nint hwnd, int i)
        {
            // The control writes the rectangle into the buffer, which is read back after the call.
            using (var buffer = Alloc(Runtime.InteropServices.Marshal.SizeOf(typeof(RECT))))
            {
                Win32.SNDMSG(hwnd, Win32.TCM.GETITEMRECT, i, buffer);
                return (Rectangle)MarshalIntPtr.ToStruct<RECT>(buffer.DangerousGetHandle());
            }
        }

        internal static int TabCtrl_GetRowCount(nint hwnd)
        {
            return Win32.SNDMSG(hwnd, Win32.TCM.GETROWCOUNT, null, null);
        }

        internal static bool TabCtrl_HighlightItem(nint hwnd, int i, bool fHighlight)
        {
            // The highlight flag travels as lParam packed by MAKELONG with a zero high word, so
            // true sends 1 and false sends 0.
            int value = Win32.SNDMSG(hwnd, Win32.TCM.HIGHLIGHTITEM, i, MAKELONG((ushort)(fHighlight ? 1 : 0), 0));
            return value != 0;
        }

        internal static int TabCtrl_InsertItem(nint hwnd, int iItem, ref TCITEM_T pitem)
        {
            return Win32.SNDMSG(hwnd, Win32.TCM.INSERTITEM, iItem, pitem);
        }

        internal static void TabCtrl_RemoveImage(nint hwnd, int i)
        {
            Win32.SNDMSG(hwnd, Win32.TCM.REMOVEIMAGE, i, null);
        }

        internal static int TabCtrl_SetCurFocus(nint hwnd, int i)
        {
            return Win32.SNDMSG(hwnd, Win32.TCM.SETCURFOCUS, i, null);
        }

        internal static int TabCtrl_SetCurSel(nint hwnd, int i)
        {
            return Win32.SNDMSG(hwnd, Win32.TCM.SETCURSEL, i, null);
        }

        /// <summary>
        /// The int result is reinterpreted as uint, so -1 comes back as 0xFFFFFFFF.
        /// </summary>
        internal static uint TabCtrl_SetExtendedStyle(nint hwnd, uint dw)
        {
            return (uint)Win32.SNDMSG(hwnd, Win32.TCM.SETEXTENDEDSTYLE, 0, dw);
        }

        internal static bool TabCtrl_SetItem(nint hwnd, int iItem, ref TCITEM_T pitem)
        {
            int value = Win32.SNDMSG(hwnd, Win32.TCM.SETITEM, iItem, pitem);
            return value != 0;
        }

        internal static bool TabCtrl_SetItemExtra(nint hwndTC, nint cb)
        {
            int value = Win32.SNDMSG(hwndTC, Win32.TCM.SETITEMEXTRA, cb, null);
            return value != 0;
        }

        /// <summary>
        /// Width goes in the low word and height in the high word; for example x 100 and y 20 pack
        /// to 0x00140064.
        /// </summary>
        internal static int TabCtrl_SetItemSize(nint hwnd, ushort x, ushort y)
        {
            return Win32.SNDMSG(hwnd, Win32.TCM.SETITEMSIZE, null, MAKELPARAM(x, y));
        }

        internal static int TabCtrl_SetMinTabWidth(nint hwnd, int x)
        {
            return Win32.SNDMSG(hwnd, Win32.TCM.SETMINTABWIDTH, 0, x);
        }

        internal static void TabCtrl_SetPadding(nint hwnd, ushort cx, ushort cy)
        {
            // Padding is packed the same way, with cx low and cy high, and the message result is
            // discarded.
            Win32.SNDMSG(hwnd, Win32.TCM.SETPADDING, null, MAKELPARAM(cx, cy));
        }

        /// <summary>
        /// Every wrapper in this file routes through here, so any change to how SendMessage treats
        /// object arguments reaches all of them.
        /// </summary>
        private static int SNDMSG(nint hwndCtl, TCM msg, object wParam, object lParam)
        {
            return SendMessage(hwndCtl, (uint)msg, wParam, lParam);
        }
    }

    // ReSharper restore InconsistentNaming
}
