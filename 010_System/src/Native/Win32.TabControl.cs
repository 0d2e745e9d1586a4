/*
 * Wraps tab control messages in typed managed calls, each sending one message and converting the
 * result with IntPtrToInt32 or BooleanIntPtrConverter. Structures the control fills, such as RECT,
 * TCITEM and TCHITTESTINFO, are passed by ref or through a pinned box and then copied back, and
 * Rectangle values are converted to and from RECT around the send. Packed size and padding
 * arguments are built with MAKELPARAM.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;

namespace System.Native
{
    public static partial class Win32
    {
        public static void TabCtrl_AdjustRect(IntPtr hwnd, bool isDisplayRectangle, ref Rectangle rect)
        {
            // The message works on a native RECT, so the Rectangle is copied into one, passed
            // by ref, and the adjusted RECT is copied back.
            var r = (RECT)rect;
            SendMessage(hwnd, TCM_ADJUSTRECT, BooleanIntPtrConverter.To(isDisplayRectangle), ref r);
            rect = (Rectangle)r;
        }

        public static bool TabCtrl_DeleteAllItems(IntPtr hwnd)
        {
            return BooleanIntPtrConverter.From(SendMessage(hwnd, TCM_DELETEALLITEMS, IntPtr.Zero, IntPtr.Zero));
        }

        public static void TabCtrl_DeselectAll(IntPtr hwnd, bool fExcludeFocus)
        {
            SendMessage(hwnd, TCM_DESELECTALL, BooleanIntPtrConverter.To(fExcludeFocus), IntPtr.Zero);
        }

        public static int TabCtrl_GetCurFocus(IntPtr hwnd)
        {
            return IntPtrToInt32(SendMessage(hwnd, TCM_GETCURFOCUS, IntPtr.Zero, IntPtr.Zero));
        }

        public static int TabCtrl_GetCurSel(IntPtr hwnd)
        {
            return IntPtrToInt32(SendMessage(hwnd, TCM_GETCURSEL, IntPtr.Zero, IntPtr.Zero));
        }

        public static int TabCtrl_GetExtendedStyle(IntPtr hwnd)
        {
            return IntPtrToInt32(SendMessage(hwnd, TCM_GETEXTENDEDSTYLE, IntPtr.Zero, IntPtr.Zero));
        }

        public static TCITEM TabCtrl_GetItem(IntPtr hwnd, int iItem)
        {
            // The struct starts fully zeroed and is returned whatever the message reports, so a
            // failed send yields a default TCITEM.
            TCITEM tci = default(TCITEM);
            SendMessage(hwnd, 0x133Cu, (IntPtr)iItem, ref tci);
            return tci;
        }

        public static int TabCtrl_GetItemCount(IntPtr hwnd)
        {
            return IntPtrToInt32(SendMessage(hwnd, TCM_GETITEMCOUNT, IntPtr.Zero, IntPtr.Zero));
        }

        public static Rectangle TabCtrl_GetItemRect(IntPtr hwnd, int i)
        {
            RECT rc = default(RECT);
            // rc is converted and returned regardless of the message's result.
            SendMessage(hwnd, TCM_GETITEMRECT, (IntPtr)i, ref rc);
            return (Rectangle)rc;
        }

        public static int TabCtrl_GetRowCount(IntPtr hwnd)
        {
            return IntPtrToInt32(SendMessage(hwnd, TCM_GETROWCOUNT, IntPtr.Zero, IntPtr.Zero));
        }

        public static bool TabCtrl_HighlightItem(IntPtr hwnd, int i, bool fHighlight)
        {
            // Only the low word carries the flag: MAKELPARAM(1, 0) highlights the item and
            // MAKELPARAM(0, 0) clears it.
            return BooleanIntPtrConverter.From(SendMessage(hwnd, TCM_HIGHLIGHTITEM, (IntPtr)i, MAKELPARAM(fHighlight ? 1 : 0, 0)));
        }

        public static int TabCtrl_HitTest(IntPtr hwndTC, ref TCHITTESTINFO pinfo)
        {
            int result;
            // GCHandle.Alloc boxes the struct, so the pinned object is a copy; the control writes
            // into that box, and Target is unboxed back into pinfo before the pin is freed in
            // finally.
            var pinfoGC = GCHandle.Alloc(pinfo, GCHandleType.Pinned);
            try
            {
                result = ((IntPtr)SendMessage(hwndTC, TCM_HITTEST, IntPtr.Zero, pinfoGC.AddrOfPinnedObject())).ToInt32();
                pinfo = (TCHITTESTINFO)pinfoGC.Target;
            }
            finally
            {
                pinfoGC.Free();
            }
            return result;
        }

        public static int TabCtrl_InsertItem(IntPtr hwnd, int iItem, ref TCITEM pitem)
        {
            return IntPtrToInt32(SendMessage(hwnd, 0x133Eu, (IntPtr)iItem, ref pitem));
        }

        public static void TabCtrl_RemoveImage(IntPtr hwnd, int i)
        {
            SendMessage(hwnd, TCM_REMOVEIMAGE, (IntPtr)i, IntPtr.Zero);
        }

        public static int TabCtrl_SetCurFocus(IntPtr hwnd, int i)
        {
            return IntPtrToInt32(SendMessage(hwnd, TCM_SETCURFOCUS, (IntPtr)i, IntPtr.Zero));
        }

        public static int TabCtrl_SetCurSel(IntPtr hwnd, int i)
        {
            return IntPtrToInt32(SendMessage(hwnd, TCM_SETCURSEL, (IntPtr)i, IntPtr.Zero));
        }

        public static uint TabCtrl_SetExtendedStyle(IntPtr hwnd, uint dw)
        {
            // The IntPtr is narrowed to int and then reinterpreted as uint, so a style value with
            // the high bit set comes back as a large unsigned number rather than a negative one.
            return (uint)(int)SendMessage(hwnd, TCM_SETEXTENDEDSTYLE, IntPtr.Zero, (IntPtr)dw);
        }

        public static bool TabCtrl_SetItem(IntPtr hwnd, int iItem, ref TCITEM pitem)
        {
            return BooleanIntPtrConverter.From(SendMessage(hwnd, 0x133Du, (IntPtr)iItem, ref pitem));
        }

        public static bool TabCtrl_SetItemExtra(IntPtr hwndTC, IntPtr cb)
        {
            return BooleanIntPtrConverter.From(SendMessage(hwndTC, TCM_SETITEMEXTRA, cb, IntPtr.Zero));
        }

        public static int TabCtrl_SetItemSize(IntPtr hwnd, ushort x, ushort y)
        {
            // x becomes the low word and y the high word of lParam; for example, 100 and 20 pack
            // to 0x00140064.
            return IntPtrToInt32(SendMessage(hwnd, TCM_SETITEMSIZE, IntPtr.Zero, MAKELPARAM(x, y)));
        }

        public static int TabCtrl_SetMinTabWidth(IntPtr hwnd, int x)
        {
            return IntPtrToInt32(SendMessage(hwnd, TCM_SETMINTABWIDTH, IntPtr.Zero, (IntPtr)x));
        }

        public static void TabCtrl_SetPadding(IntPtr hwnd, ushort cx, ushort cy)
        {
            // cx and cy are packed the same way, with cx in the low word and cy in the high word.
            SendMessage(hwnd, TCM_SETPADDING, IntPtr.Zero, MAKELPARAM(cx, cy));
        }
    }
}
