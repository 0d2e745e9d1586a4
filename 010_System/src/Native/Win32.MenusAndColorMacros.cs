/*
 * Thin wrappers over native menu and coordinate calls, plus macros that pack and unpack colour
 * bytes. Menu items are addressed by zero-based position: each wrapper combines MF.BYPOSITION with
 * the flag for the requested state before calling the native function. Most wrappers pass the
 * native result to MustEqual or MustNotEqual and return the unwrapped value. The coordinate
 * helpers convert through the POINT struct. The CMYK packing and the C and G readers work on the
 * same bit layout.
 */
namespace System.Native {
    using System;
    using System.Runtime.InteropServices;
    using System.Drawing;
    using System.Drawing.Text;
    using System.Security.Permissions;
    using Microsoft.Win32.SafeHandles;
    using System.Runtime.InteropServices.ComTypes;
    using Assert = System.Diagnostics.Debug;

    public static partial class Win32
    {
        // forms
        #region Menus
        public static void CheckMenuItemByPosition(IntPtr hmenu, uint index, bool check)
        {
            // The index is a zero-based position, not a command id. The native result is taken as
            // the previous check state, not a success flag, so it is not compared against a
            // value.
            CheckMenuItem(hmenu, index, check ? MF.BYPOSITION | MF.CHECKED : MF.BYPOSITION | MF.UNCHECKED);
        }

        public static void CheckMenuRadioItem(IntPtr hmenu, uint firstIndex, uint lastIndex, uint checkIndex, bool check)
        {
            // The bool picks between the CHECKED and UNCHECKED flags; both keep BYPOSITION, so
            // firstIndex, lastIndex and checkIndex are all positions in the same menu. The native
            // result is checked against true by MustEqual.
            MustEqual(CheckMenuRadioItem(hmenu, firstIndex, lastIndex, checkIndex, check ? MF.BYPOSITION | MF.CHECKED : MF.BYPOSITION | MF.UNCHECKED), true);
        }

        public static Point ClientToScreen(IntPtr hWnd, Point value)
        {
            // Point converts to POINT and back, so the native call can update the coordinates in
            // place through the ref.
            POINT point = value;
            MustEqual(ClientToScreen(hWnd, ref point), true);
            return point;
        }

        public static Rectangle ClientToScreen(IntPtr hWnd, Rectangle value)
        {
            // Only the top-left corner is converted. The size is copied unchanged because moving
            // between client and screen space shifts a rectangle without resizing it.
            POINT point = value.Location;
            MustEqual(ClientToScreen(hWnd, ref point), true);
            return new Rectangle(point, value.Size);
        }

        public static void EnableMenuItem(IntPtr hMenu, uint index, bool enable)
        {
            // With enable false the DISABLED flag is sent; no GRAYED flag is added here.
            EnableMenuItem(hMenu, index, enable ? MF.BYPOSITION | MF.ENABLED : MF.BYPOSITION | MF.DISABLED);
        }

        public static MENUBARINFO GetMenuBarInfo(IntPtr hwnd, OBJID idObject, long idItem)
        {
            // cbSize must hold the struct's marshaled size before the call, because the native
            // side reads it to know which layout it was given.
            MENUBARINFO value = new MENUBARINFO() { cbSize = (uint)Marshal.SizeOf(typeof(MENUBARINFO)) };
            // idItem is narrowed to int, so values outside the int range wrap instead of failing.
            MustEqual(GetMenuBarInfo(hwnd, idObject, (int)idItem, ref value), true);
            return value;
        }

        public static MENUINFO GetMenuInfo(IntPtr hmenu)
        {
            MENUINFO value = new MENUINFO() { cbSize = Marshal.SizeOf(typeof(MENUINFO)) };
            MustEqual(GetMenuInfo(hmenu, ref value), true);
            return value;
        }

        public static MENUITEMINFO GetMenuItemInfoByPosition(IntPtr hMenu, uint index)
        {
            // The true passed below tells GetMenuItemInfo that index is a position rather than a
            // command id. cbSize is filled in first, as the native call requires.
            MENUITEMINFO mii = new MENUITEMINFO() { cbSize = (uint)Marshal.SizeOf(typeof(MENUITEMINFO)) };
            MustEqual(GetMenuItemInfo(hMenu, index, true, ref mii), true);
            return mii;
        }

        public static Rectangle GetMenuItemRect(IntPtr hWnd, IntPtr hMenu, uint uItem)
        {
            RECT result = new RECT();
            // The RECT filled in place is returned as a Rectangle through its conversion.
            MustEqual(GetMenuItemRect(hWnd, hMenu, uItem, ref result), true);
            return result;
        }

        public static MF GetMenuStateByPosition(IntPtr hMenu, uint index)
        {
            // The result is returned without a check; for an item that does not exist, the native
            // call reports -1 as its state, which shows up here as an all-ones MF value.
            return GetMenuState(hMenu, index, MF.BYPOSITION);
        }

        public static IntPtr GetSystemMenu(IntPtr hWnd)
        {
            // Passing false asks for the window's menu handle rather than resetting the menu to
            // its default. A zero handle is rejected by MustNotEqual.
            return MustNotEqual(GetSystemMenu(hWnd, false), IntPtr.Zero);
        }

        public static void HiliteMenuItemByPosition(IntPtr hWnd, IntPtr hMenu, uint index, bool hilite)
        {
            MustEqual(HiliteMenuItem(hWnd, hMenu, index, hilite ? MF.BYPOSITION | MF.HILITE : MF.BYPOSITION | MF.UNHILITE), true);
        }

        public static void RefreshMenuBar(IntPtr hWnd)
        {
            MustEqual(DrawMenuBar(hWnd), true);
        }

        public static bool RemoveMenuByPosition(IntPtr hMenu, int index)
        {
            // A negative index wraps to a large uint, which names no real position. The native
            // bool result is returned instead of being checked.
            return RemoveMenu(hMenu, (uint)index, MF.REMOVE | MF.BYPOSITION);
        }

        public static Point ScreenToClient(IntPtr hWnd, Point value)
        {
            POINT point = value;
            MustEqual(ScreenToClient(hWnd, ref point), true);
            return point;
        }

        public static Rectangle ScreenToClient(IntPtr hWnd, Rectangle value)
        {
            POINT point = value.Location;
            MustEqual(ScreenToClient(hWnd, ref point), true);
            return new Rectangle(point, value.Size);
        }

        #endregion

        #region Macros
        /// <summary>
        /// Packs k into the low byte, then y, m and c upward. For example, c=0x11, m=0x22, y=0x33,
        /// k=0x44 gives 0x11223344.
        /// </summary>
        public static COLORREF CMYK(byte c, byte m, byte y, byte k)
        {
            return (COLORREF)(k | ((uint)y << 8) | ((uint)m << 16) | ((uint)c << 24));
        }

        public static byte GetBValue(ushort rgb)
        {
            return LOBYTE((ushort)(rgb >> 16));
        }

        public static byte GetCValue(COLORREF cmyk)
        {
            // Reads the top byte, where CMYK puts c: 0x11223344 gives 0x11.
            return (byte)((uint)cmyk >> 24);
        }

        public static byte GetGValue(ushort rgb)
        {
            // Gives the high byte of the 16-bit value: 0x1234 shifted right by 8 is 0x12, and
            // LOBYTE keeps 0x12.
            return LOBYTE((ushort)(rgb >> 8));
        }
        #endregion
    }
}
