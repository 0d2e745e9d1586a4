/*
 * Wraps the video window interface. Boolean properties are sent as OATRUE (-1) or OAFALSE (0) and
 * read back as true for any nonzero value. Getters return false, 0, String.Empty or an Empty size,
 * rectangle or color when no object is held or the call fails, and setters discard the HRESULT.
 * Release hides the window and clears its owner before the base release.
 */
using System;
using System.Drawing;
using System.Native.DirectShow;

namespace System.Native.DirectShow
{
    /// <summary>Represents the IVideoWindow_ that wraps COM object and perfoms semantic validation.</summary>
    public class DsVideoWindow_
        : DsWrapperBase_<IVideoWindow_>
    {
        /// <summary>
        /// OLE Automation true has all bits set (-1), not 1.
        /// </summary>
        private const Int32 OATRUE = -1;
        private const Int32 OAFALSE = 0;

        public Boolean AutoShow
        {
            // false covers a missing object, a failed call and a real false alike.
            get { int result; return this.Value != null && Value.get_AutoShow(out result) >= 0 && result != 0; }
            set { if (this.Value != null) Value.put_AutoShow(value ? OATRUE : OAFALSE); }
        }
        public Int32 BackgroundPalette
        {
            get { Int32 result; return this.Value != null && Value.get_BackgroundPalette(out result) >= 0 ? result : 0; }
            set { if (this.Value != null) Value.put_BackgroundPalette(value); }
        }
        public Color BorderColor
        {
            // Color.Empty stands for "unavailable". A real color is round-tripped through its
            // Win32 BGR color value.
            get { Int32 result; return this.Value != null && Value.get_BorderColor(out result) >= 0 ? ToColor(result) : Color.Empty; }
            set { if (this.Value != null) Value.put_BorderColor(FromColor(value)); }
        }
        public String Caption
        {
            get { String result; return this.Value != null && Value.get_Caption(out result) >= 0 ? result : String.Empty; }
            set { if (this.Value != null) Value.put_Caption(value); }
        }
        public Boolean FullScreenMode
        {
            get { int result; return this.Value != null && Value.get_FullScreenMode(out result) >= 0 && result != 0; }
            set { if (this.Value != null) Value.put_FullScreenMode(value ? OATRUE : OAFALSE); }
        }
        public Boolean IsCursorHidden
        {
            get { int result; return this.Value != null && Value.IsCursorHidden(out result) >= 0 && result != 0; }
        }
        /// <summary>
        /// Size.Empty on failure cannot be told apart from a reported size of 0 by 0.
        /// </summary>
        public Size MaxIdealImageSize
        {
            get { Int32 cx, cy; return this.Value != null && Value.GetMaxIdealImageSize(out cx, out cy) >= 0 ? new Size(cx, cy) : Size.Empty; }
        }
        public IntPtr MessageDrain
        {
            get { IntPtr result; return this.Value != null && Value.get_MessageDrain(out result) >= 0 ? result : IntPtr.Zero; }
            set { if (this.Value != null) Value.put_MessageDrain(value); }
        }
        public Size MinIdealImageSize
        {
            get { Int32 cx, cy; return this.Value != null && Value.GetMinIdealImageSize(out cx, out cy) >= 0 ? new Size(cx, cy) : Size.Empty; }
        }
        public IntPtr Owner
        {
            get { IntPtr result; return this.Value != null && Value.get_Owner(out result) >= 0 ? result : IntPtr.Zero; }
            set { if (this.Value != null) Value.put_Owner(value); }
        }
        public Rectangle RestorePosition
        {
            // The four out values are left, top, width and height, in that order, matching the
            // Rectangle constructor.
            get { Int32 x, y, cx, cy; return this.Value != null && Value.GetRestorePosition(out x, out y, out cx, out cy) >= 0 ? new Rectangle(x, y, cx, cy) : Rectangle.Empty; }
        }
        public Boolean Visible
        {
            get { int result; return this.Value != null && Value.get_Visible(out result) >= 0 && result != 0; }
            set { if (this.Value != null) Value.put_Visible(value ? OATRUE : OAFALSE); }
        }
        public Rectangle WindowPosition
        {
            get { Int32 x, y, cx, cy; return this.Value != null && Value.GetWindowPosition(out x, out y, out cx, out cy) >= 0 ? new Rectangle(x, y, cx, cy) : Rectangle.Empty; }
            set { if (this.Value != null) Value.SetWindowPosition(value.X, value.Y, value.Width, value.Height); }
        }
        public Int32 WindowState
        {
            get { Int32 result; return this.Value != null && Value.get_WindowState(out result) >= 0 ? result : 0; }
            set { if (this.Value != null) Value.put_WindowState(value); }
        }
        public WS WindowStyle
        {
            // The Int32 goes through UInt32 under unchecked, so a style with the high bit set
            // converts without an overflow exception; for example, -2147483648 becomes 0x80000000,
            // and the setter reverses the same path.
            get { Int32 result; return unchecked((WS)(UInt32)(this.Value != null && Value.get_WindowStyle(out result) >= 0 ? result : 0)); }
            set { if (this.Value != null) Value.put_WindowStyle(unchecked((Int32)(UInt32)(value))); }
        }
        public WS_EX WindowStyleEx
        {
            get { Int32 result; return unchecked((WS_EX)(UInt32)(this.Value != null && Value.get_WindowStyleEx(out result) >= 0 ? result : 0)); }
            set { if (this.Value != null) Value.put_WindowStyleEx(unchecked((Int32)(UInt32)(value))); }
        }

        public HRESULT HideCursor()
        { return this.Value != null ? (HRESULT)Value.HideCursor(OATRUE) : (HRESULT)HRESULT.E_UNEXPECTED; }
        public HRESULT NotifyOwnerMessage(IntPtr hwnd, Int32 msg, IntPtr wParam, IntPtr lParam)
        { return this.Value != null ? (HRESULT)Value.NotifyOwnerMessage(hwnd, msg, wParam, lParam) : (HRESULT)HRESULT.E_UNEXPECTED; }
        internal override void Release()
        { Visible = false; Owner = IntPtr.Zero; base.Release(); }
        public HRESULT SetWindowForeground(Boolean focus)
        { return this.Value != null ? (HRESULT)Value.SetWindowForeground(focus ? OATRUE : OAFALSE) : (HRESULT)HRESULT.E_UNEXPECTED; }
        public HRESULT ShowCursor()
        { return this.Value != null ? (HRESULT)Value.HideCursor(OAFALSE) : (HRESULT)HRESULT.E_UNEXPECTED; }

        private static Int32 FromColor(Color value)
        {
            // The interface takes a Win32 BGR color value; alpha is not carried.
            return ColorTranslator.ToWin32(value);
        }
        /// <summary>
        /// FromWin32 gives an opaque color, so a translucent color that was set reads back with
        /// full alpha.
        /// </summary>
        private static Color ToColor(Int32 value)
        {
            return ColorTranslator.FromWin32(value);
        }
    }
}
