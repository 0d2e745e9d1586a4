/*
 * Drives native Windows controls by window handle, for code that holds only an HWND. The ListBox
 * helpers each send a single LB message through SNDMSG and pass the control's reply back, or
 * discard it. The Control helpers read the window style or extended style, change one bit, and
 * write the whole value back, so every property setter is a read-modify-write on shared style
 * bits. Fonts go through WM.GETFONT and WM.SETFONT. The up-down helpers find the control's first
 * child window and forward to the edit-control helpers.
 */
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace System.Native
{
    public static partial class Win32
    {
        #region ListBox Macros

        // https://source.winehq.org/WineAPI/winuser.html

        private static int SNDMSG(IntPtr hwndCtl, LB msg, object wParam, object lParam)
        {
            // Every ListBox_ helper goes through this method, which casts the LB code to the uint
            // message number and passes the reply back unchanged, so error codes from the control
            // reach the caller as ordinary ints.
            return SendMessage(hwndCtl, (uint)msg, wParam, lParam);
        }

        public static void ListBox_AddItemData(IntPtr hwndCtl, int data)
        {
            SNDMSG(hwndCtl, LB.ADDSTRING, 0, data);
        }

        public static void ListBox_AddString(IntPtr hwndCtl, string lpsz)
        {
            SNDMSG(hwndCtl, LB.ADDSTRING, 0, lpsz);
        }

        public static void ListBox_DeleteString(IntPtr hwndCtl, int index)
        {
            SNDMSG(hwndCtl, LB.DELETESTRING, index, 0);
        }

        public static void ListBox_Enable(IntPtr hwndCtl, bool fEnable)
        {
            EnableWindow(hwndCtl, fEnable);
        }

        public static int ListBox_FindItemData(IntPtr hwndCtl, int indexStart, int data)
        {
            return SNDMSG(hwndCtl, LB.FINDSTRING, indexStart, data);
        }

        public static int ListBox_FindString(IntPtr hwndCtl, int indexStart, string lpszFind)
        {
            return SNDMSG(hwndCtl, LB.FINDSTRING, indexStart, lpszFind);
        }

        public static int ListBox_FindStringExact(IntPtr hwndCtl, int indexStart, string lpszFind)
        {
            return SNDMSG(hwndCtl, LB.FINDSTRINGEXACT, indexStart, lpszFind);
        }

        public static int ListBox_GetCaretIndex(IntPtr hwndCtl)
        {
            return SNDMSG(hwndCtl, LB.GETCARETINDEX, 0, 0);
        }

        public static int ListBox_GetCount(IntPtr hwndCtl)
        {
            return SNDMSG(hwndCtl, LB.GETCOUNT, 0, 0);
        }

        public static int ListBox_GetCurSel(IntPtr hwndCtl)
        {
            return SNDMSG(hwndCtl, LB.GETCURSEL, 0, 0);
        }

        public static int ListBox_GetHorizontalExtent(IntPtr hwndCtl)
        {
            return SNDMSG(hwndCtl, LB.GETHORIZONTALEXTENT, 0, 0);
        }

        public static int ListBox_GetItemData(IntPtr hwndCtl, int index)
        {
            return SNDMSG(hwndCtl, LB.GETITEMDATA, index, 0);
        }

        public static int ListBox_GetItemHeight(IntPtr hwndCtl, int index)
        {
            return SNDMSG(hwndCtl, LB.GETITEMHEIGHT, index, 0);
        }

        /// <summary>
        /// The rectangle comes back as the control reports it for the item at the given index.
        /// </summary>
        public static RECT ListBox_GetItemRect(IntPtr hwndCtl, int index)
        {
            RECT retval = new RECT();

            // The RECT is handed over in native memory, and the rectangle the control writes there
            // is copied back into retval.
            using (var hRect = Alloc(retval))
            {
                SNDMSG(hwndCtl, LB.GETITEMRECT, index, hRect);
                retval = MarshalSafe.ToStruct<RECT>(hRect);
            }

            return retval;
        }

        public static int ListBox_GetSel(IntPtr hwndCtl, int index)
        {
            return SNDMSG(hwndCtl, LB.GETSEL, index, 0);
        }

        public static int ListBox_GetSelCount(IntPtr hwndCtl)
        {
            return SNDMSG(hwndCtl, LB.GETSELCOUNT, 0, 0);
        }

        /// <summary>
        /// The selection count is read first and sets the array size, and it is also sent as wParam
        /// so the control writes no more indexes than the array can hold. With 3 items selected, a
        /// 3-element array is filled with their indexes.
        /// </summary>
        public static int[] ListBox_GetSelItems(IntPtr hwndCtl)
        {
            int cItems = ListBox_GetSelCount(hwndCtl);
            int[] retVal = new int[cItems];

            SNDMSG(hwndCtl, LB.GETSELITEMS, cItems, retVal);

            return retVal;
        }

        /// <summary>
        /// The StringBuilder capacity comes from LB.GETTEXTLEN for the same index, so it is sized
        /// before the control copies the text into it.
        /// </summary>
        public static string ListBox_GetText(IntPtr hwndCtl, int index)
        {
            var retVal = new StringBuilder(ListBox_GetTextLen(hwndCtl, index));

            SNDMSG(hwndCtl, LB.GETTEXT, index, retVal);

            return retVal.ToString();
        }

        public static int ListBox_GetTextLen(IntPtr hwndCtl, int index)
        {
            return SNDMSG(hwndCtl, LB.GETTEXTLEN, index, 0);
        }

        public static int ListBox_GetTopIndex(IntPtr hwndCtl)
        {
            return SNDMSG(hwndCtl, LB.GETTOPINDEX, 0, 0);
        }

        public static void ListBox_InsertItemData(IntPtr hwndCtl, int index, int data)
        {
            SNDMSG(hwndCtl, LB.INSERTSTRING, index, data);
        }

        public static void ListBox_InsertString(IntPtr hwndCtl, int index, string lpsz)
        {
            SNDMSG(hwndCtl, LB.INSERTSTRING, index, lpsz);
        }

        /// <summary>
        /// The control's reply is turned into a bool, so any nonzero result counts as true.
        /// </summary>
        public static bool ListBox_ResetContent(IntPtr hwndCtl)
        {
            return SNDMSG(hwndCtl, LB.RESETCONTENT, 0, 0) != 0;
        }

        public static int ListBox_SelectItemData(IntPtr hwndCtl, int indexStart, int data)
        {
            return SNDMSG(hwndCtl, LB.SELECTSTRING, indexStart, data);
        }

        public static int ListBox_SelectString(IntPtr hwndCtl, int indexStart, string lpszFind)
        {
            return SNDMSG(hwndCtl, LB.SELECTSTRING, indexStart, lpszFind);
        }

        /// <summary>
        /// MAKELPARAM puts first in the low word and last in the high word. For first 2 and last 5
        /// the lParam is 0x00050002, and fSelect is sent as wParam to select or deselect that
        /// range.
        /// </summary>
        public static void ListBox_SelItemRange(IntPtr hwndCtl, bool fSelect, ushort first, ushort last)
        {
            SNDMSG(hwndCtl, LB.SELITEMRANGE, fSelect, MAKELPARAM(first, last));
        }

        public static void ListBox_SetCaretIndex(IntPtr hwndCtl, int index)
        {
            SNDMSG(hwndCtl, LB.SETCARETINDEX, index, 0);
        }

        public static void ListBox_SetColumnWidth(IntPtr hwndCtl, int cxColumn)
        {
            SNDMSG(hwndCtl, LB.SETCOLUMNWIDTH, cxColumn, 0);
        }

        public static void ListBox_SetCurSel(IntPtr hwndCtl, int index)
        {
            SNDMSG(hwndCtl, LB.SETCURSEL, index, 0);
        }

        public static void ListBox_SetHorizontalExtent(IntPtr hwndCtl, int cxExtent)
        {
            SNDMSG(hwndCtl, LB.SETHORIZONTALEXTENT, cxExtent, 0);
        }

        public static void ListBox_SetItemData(IntPtr hwndCtl, int index, int data)
        {
            SNDMSG(hwndCtl, LB.SETITEMDATA, index, data);
        }

        /// <summary>
        /// The height travels in the low word of lParam and the high word is zero, so cy 20 gives
        /// an lParam of 20. The ushort type keeps the height within 0 to 65535.
        /// </summary>
        public static void ListBox_SetItemHeight(IntPtr hwndCtl, int index, ushort cy)
        {
            SNDMSG(hwndCtl, LB.SETITEMHEIGHT, index, MAKELPARAM(cy, 0));
        }

        public static void ListBox_SetSel(IntPtr hwndCtl, bool fSelect, int index)
        {
            SNDMSG(hwndCtl, LB.SETSEL, fSelect, index);
        }

        /// <summary>
        /// The tab count is taken from the array length, so a null array throws
        /// NullReferenceException before any message is sent. The result is true when the control
        /// returns nonzero.
        /// </summary>
        public static bool ListBox_SetTabStops(IntPtr hwndCtl, int[] lpTabs)
        {
            return SNDMSG(hwndCtl, LB.SETTABSTOPS, lpTabs.Length, lpTabs) != 0;
        }

        public static void ListBox_SetTopIndex(IntPtr hwndCtl, int indexTop)
        {
            SNDMSG(hwndCtl, LB.SETTOPINDEX, indexTop, 0);
        }

        #endregion ListBox Macros

        #region Forms.Control

        private static IntPtr GetClassLongPtr_(IntPtr hWnd, int index)
        {
            return new IntPtr((int)GetClassLong_(hWnd, index));
        }

        /// <summary>
        /// Wraps the 32-bit style value in an IntPtr so callers can work with a pointer-sized
        /// result.
        /// </summary>
        private static IntPtr GetWindowLongPtr_(IntPtr hWnd, int index)
        {
            return new IntPtr(GetWindowLong_(hWnd, index));
        }

        private static IntPtr SetClassLongPtr_(IntPtr hWnd, int index, IntPtr newLong)
        {
            return new IntPtr((int)SetClassLong_(hWnd, index, (uint)newLong.ToInt32()));
        }

        private static IntPtr SetWindowLongPtr_(IntPtr hWnd, int index, IntPtr newLong)
        {
            return new IntPtr(SetWindowLong_(hWnd, index, (uint)newLong.ToInt32()));
        }

        /// <summary>
        /// This overload hands a WndProc delegate to SetWindowLong_ and wraps the returned value in
        /// an IntPtr.
        /// </summary>
        private static IntPtr SetWindowLongPtr_(IntPtr hWnd, GWL index, WndProc newLong)
        {
            return new IntPtr(SetWindowLong_(hWnd, index, newLong));
        }

        /// <summary>
        /// A missing WS.BORDER bit alone decides None, whatever the extended style holds. When the
        /// border bit is present, WS_EX.CLIENTEDGE picks Fixed3D over FixedSingle, which matches
        /// the bits that Control_SetBorderStyle writes.
        /// </summary>
        public static BorderStyle Control_GetBorderStyle(IntPtr hwndCtl)
        {
            // 0x0080 0000
            var windowStyle = GetWindowStyle(hwndCtl);

            if ((windowStyle & WS.BORDER) == 0)
            {
                return BorderStyle.None;
            }

            // 0x0000 0200
            var windowStyleEx = GetWindowStyleEx(hwndCtl);

            if ((windowStyleEx & WS_EX.CLIENTEDGE) != 0)
            {
                return BorderStyle.Fixed3D;
            }

            return BorderStyle.FixedSingle;
        }

        /// <summary>
        /// WS.BORDER is set for every value except None. Each style word is written only when its
        /// value changes, and the plain style is updated before the extended style. For example,
        /// Fixed3D sets BORDER and CLIENTEDGE, while FixedSingle sets BORDER and clears CLIENTEDGE.
        /// </summary>
        public static void Control_SetBorderStyle(IntPtr hwndCtl, BorderStyle value)
        {
            var windowStyle = GetWindowStyle(hwndCtl);
            var newWindowStyle = (value == BorderStyle.None) ? (windowStyle & ~WS.BORDER) : (windowStyle | WS.BORDER);

            if (windowStyle != newWindowStyle) { SetWindowStyle(hwndCtl, newWindowStyle); }

            // CLIENTEDGE is set only for Fixed3D and cleared for every other value, None included.
            var windowStyleEx = GetWindowStyleEx(hwndCtl);
            var newWindowStyleEx = (value == BorderStyle.Fixed3D) ? (windowStyleEx | WS_EX.CLIENTEDGE) : (windowStyleEx & ~WS_EX.CLIENTEDGE);

            if (windowStyleEx != newWindowStyleEx) { SetWindowStyleEx(hwndCtl, newWindowStyleEx); }
        }

        /// <summary>
        /// A control counts as enabled when its WS.DISABLED bit is clear.
        /// </summary>
        public static bool Control_GetEnabled(IntPtr hwndCtl)
        {
            var windowStyle = GetWindowStyle(hwndCtl);

            return (windowStyle & WS.DISABLED) == 0;
        }

        /// <summary>
        /// The style is written back even when the bit already has the requested value.
        /// </summary>
        public static void Control_SetEnabled(IntPtr hwndCtl, bool value)
        {
            var windowStyle = GetWindowStyle(hwndCtl);

            windowStyle = value ? (windowStyle & ~WS.DISABLED) : (windowStyle | WS.DISABLED);

            SetWindowStyle(hwndCtl, windowStyle);
        }

        public static System.Drawing.Font Control_GetFont(IntPtr hwndCtl)
        {
            // The HFONT returned by WM.GETFONT is turned into a new managed Font; zero means the
            // control uses the system font, and the default font is returned.
            var hFont = new IntPtr(SendMessage(hwndCtl, WM.GETFONT, null, null));
            if (hFont == IntPtr.Zero) { return SystemFonts.DefaultFont; }
            return Font.FromHfont(hFont);
        }

        /// <summary>
        /// MAKEDWORD puts the redraw flag in the low word, so lParam is 1 when redraw is true and 0
        /// when it is false.
        /// </summary>
        public static void Control_SetFont(IntPtr hwndCtl, System.Drawing.Font font, bool redraw)
        {
            if (font == null) { throw new ArgumentNullException("font"); }

            var hFont = Win32.GetFontHandle(font);

            SendMessage(hwndCtl, WM.SETFONT, hFont, MAKEDWORD((ushort)(redraw ? 1 : 0), 0));

            // The control keeps using the font after WM.SETFONT, so the handle is not released.
            hFont.SetHandleAsInvalid();
        }

        public static bool Control_GetTabStop(IntPtr hwndCtl)
        {
            var windowStyle = GetWindowStyle(hwndCtl);

            return (windowStyle & WS.MINIMIZEBOX) != 0;
        }

        public static void Control_SetTabStop(IntPtr hwndCtl, bool value)
        {
            var windowStyle = GetWindowStyle(hwndCtl);

            windowStyle = value ? (WS)((uint)windowStyle | (uint)WS_NONAVDONEBUTTON) : (WS)((uint)windowStyle & ~0x10000u);

            SetWindowStyle(hwndCtl, windowStyle);
        }

        /// <summary>
        /// Visibility is read from the WS.VISIBLE style bit alone, not from any window placement
        /// state.
        /// </summary>
        public static bool Control_GetVisible(IntPtr hwndCtl)
        {
            var style = GetWindowStyle(hwndCtl);

            return (style & WS.VISIBLE) != 0;
        }

        /// <summary>
        /// Only the WS.VISIBLE bit changes. The new style is written back with SetWindowStyle, with
        /// no ShowWindow call.
        /// </summary>
        public static void Control_SetVisible(IntPtr hwndCtl, bool value)
        {
            var style = GetWindowStyle(hwndCtl);

            style = value ? (style | WS.VISIBLE) : (style & ~WS.VISIBLE);

            SetWindowStyle(hwndCtl, style);
        }

        /// <summary>
        /// Setting Capture to true makes the control's window the mouse-capture window, so
        /// GetCapture returns its handle. Capture is then released, and the method returns the
        /// handle it read while capture was held.
        /// </summary>
        public static IntPtr GetControlHandle(System.Windows.Forms.Control value)
        {
            if (value == null) { throw new ArgumentNullException("value"); }

            value.Capture = true;
            IntPtr retval = GetCapture();

            value.Capture = false;

            return retval;
        }

        #endregion Forms.Control

        #region Forms.DomainUpDown

        /// <summary>
        /// Gets the character casing.
        /// </summary>
        public static System.Windows.Forms.CharacterCasing UpDown_GetCharacterCasing(IntPtr hwndCtl)
        {
            // The up-down control's first child window, found with GW.CHILD, is treated as its
            // edit box, and the casing is read from that window.
            return Edit_GetCharacterCasing(GetWindow(hwndCtl, GW.CHILD));
        }

        /// <summary>
        /// Sets the character casing.
        /// </summary>
        public static void UpDown_SetCharacterCasing(IntPtr hwndCtl, System.Windows.Forms.CharacterCasing value)
        {
            // The casing is written to the first child window, the same window
            // UpDown_GetCharacterCasing reads, so the two calls stay consistent.
            Edit_SetCharacterCasing(GetWindow(hwndCtl, GW.CHILD), value);
        }

        #endregion Forms.DomainUpDown
    }
}
