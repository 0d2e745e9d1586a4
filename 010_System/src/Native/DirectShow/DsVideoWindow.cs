/*
 * Wraps the video window interface of the filter graph so callers can use plain .NET values like
 * bool, Color, Size and Rectangle instead of raw integers. Every member checks for an attached
 * interface first. When none is attached, or the call fails, getters return a fallback such as
 * false, 0, Color.Empty or Size.Empty, and setters do nothing. Release hides the window and
 * detaches its owner before the base wrapper is released.
 */
using System;
using System.Drawing;

namespace System.Native.DirectShow {
    /// <summary>
    /// Controls the display of video in a window.
    /// To get this interface, query the Filter Graph Manager for the IVideoWindow interface.
    /// </summary>
    public class DsVideoWindow : DsWrapperBase<IVideoWindow> {

        // Constants
        private const int OATRUE = -1;
        /// <summary>
        /// Setters send OATRUE (-1) for true and this value for false. Getters treat any nonzero
        /// reading as true, so a true reported as 1 still reads back as true.
        /// </summary>
        private const int OAFALSE = 0;

        // Properties
        public bool AutoShow {
            get {
                int the_value;
                // The null check runs first so no call is made on a missing interface, and the out
                // value is only tested after the call has succeeded.
                return (Value != null)
                    && ((HRESULT)Value.get_AutoShow(out the_value)).Succeeded
                    && (the_value != 0);
            }
            set {
                if (Value != null) {
                    // The returned HRESULT is discarded, so a rejected value fails silently; read
                    // the property back to confirm it.
                    Value.put_AutoShow(value
                        ? OATRUE
                        : OAFALSE);
                }
            }
        }

        public int BackgroundPalette {
            get {
                int the_value;
                // A result of 0 is the same whether the call failed or the window really reports
                // 0.
                return (Value != null) && ((HRESULT)Value.get_BackgroundPalette(out the_value)).Succeeded
                    ? the_value
                    : 0;
            }
            set {
                if (Value != null) {
                    Value.put_BackgroundPalette(value);
                }
            }
        }

        public Color BorderColor {
            get {
                int the_value;
                // The stored Win32 color integer is turned into a Color only on success.
                return (Value != null) && ((HRESULT)Value.get_BorderColor(out the_value)).Succeeded
                    ? ToColor(the_value)
                    : Color.Empty;
            }
            set {
                if (Value != null) {
                    Value.put_BorderColor(FromColor(value));
                }
            }
        }

        public string Caption {
            get {
                string the_value;
                // Returns string.Empty rather than null when the caption cannot be read.
                return (Value != null) && ((HRESULT)Value.get_Caption(out the_value)).Succeeded
                    ? the_value
                    : string.Empty;
            }
            set {
                if (Value != null) {
                    Value.put_Caption(value);
                }
            }
        }


        public bool FullScreenMode {
            get {
                int the_value;
                return (Value != null)
                    && ((HRESULT)Value.get_FullScreenMode(out the_value)).Succeeded
                    && (the_value != 0);
            }
            set {
                if (Value != null) {
                    Value.put_FullScreenMode(value
                        ? OATRUE
                        : OAFALSE);
                }
            }
        }

        /// <summary>
        /// Read-only; change the cursor state with HideCursor and ShowCursor.
        /// </summary>
        public bool IsCursorHidden {
            get {
                int the_value;
                return (Value != null)
                    && ((HRESULT)Value.IsCursorHidden(out the_value)).Succeeded
                    && (the_value != 0);
            }
        }

        public Size MaxIdealImageSize {
            get {
                int width, height;
                // On failure this yields Size.Empty (0 by 0), which callers can test for before
                // using the size as a bound.
                return (Value != null) && ((HRESULT)Value.GetMaxIdealImageSize(out width, out height)).Succeeded
                    ? new Size(width, height)
                    : Size.Empty;
            }
        }

        public IntPtr MessageDrain {
            get {
                IntPtr the_value;
                // The handle is passed through unchanged; IntPtr.Zero is also what a failed read
                // returns.
                return (Value != null) && ((HRESULT)Value.get_MessageDrain(out the_value)).Succeeded
                    ? the_value
                    : IntPtr.Zero;
            }
            set {
                if (Value != null) {
                    Value.put_MessageDrain(value);
                }
            }
        }

        /// <summary>
        /// Gets the minimum ideal image size for the video image, or Size.Empty when it is not available.
        /// </summary>
        public Size MinIdealImageSize {
            get {
                int width, height;
                return (Value != null) && ((HRESULT)Value.GetMinIdealImageSize(out width, out height)).Succeeded
                    ? new Size(width, height)
                    : Size.Empty;
            }
        }

        public IntPtr Owner {
            get {
                IntPtr the_value;
                return (Value != null) && ((HRESULT)Value.get_Owner(out the_value)).Succeeded
                    ? the_value
                    : IntPtr.Zero;
            }
            set {
                if (Value != null) {
                    // Passing IntPtr.Zero detaches the video window from its parent, which Release
                    // relies on.
                    Value.put_Owner(value);
                }
            }
        }

        public Rectangle RestorePosition {
            get {
                int left, top, width, height;
                // The interface reports a width and height, not right and bottom edges. For
                // example, left 10, top 20, width 640 and height 480 give a Rectangle whose Right
                // is 650.
                return (Value != null) && ((HRESULT)Value.GetRestorePosition(out left, out top, out width, out height)).Succeeded
                    ? new Rectangle(left, top, width, height)
                    : Rectangle.Empty;
            }
        }


        public bool Visible {
            get {
                int the_value;
                return (Value != null)
                    && ((HRESULT)Value.get_Visible(out the_value)).Succeeded
                    && (the_value != 0);
            }
            set {
                if (Value != null) {
                    Value.put_Visible(value
                        ? OATRUE
                        : OAFALSE);
                }
            }
        }

        public Rectangle WindowPosition {
            get {
                int left, top, width, height;
                return (Value != null) && ((HRESULT)Value.GetWindowPosition(out left, out top, out width, out height)).Succeeded
                    ? new Rectangle(left, top, width, height)
                    : Rectangle.Empty;
            }
            set {
                if (Value != null) {
                    // Passes the values in the same left, top, width, height order that the getter
                    // reads them.
                    Value.SetWindowPosition(value.X, value.Y, value.Width, value.Height);
                }
            }
        }

        /// <summary>
        /// Gets or sets the window state.
        /// </summary>
        public int WindowState {
            get {
                int the_value;
                // The raw state integer is exposed unchanged, and 0 is also the failure fallback.
                return (Value != null) && ((HRESULT)Value.get_WindowState(out the_value)).Succeeded
                    ? the_value
                    : 0;
            }
            set {
                if (Value != null) {
                    Value.put_WindowState(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the window styles of the video window.
        /// </summary>
        public WS WindowStyle {
            get {
                int the_value;
                // The int is reinterpreted through uint, so a style with the top bit set keeps the
                // same bits instead of producing a negative enum value.
                return (WS)(uint)(((Value != null) && ((HRESULT)Value.get_WindowStyle(out the_value)).Succeeded)
                    ? the_value
                    : 0);
            }
            set {
                if (Value != null) {
                    // Reverses the getter's conversion, so the style bits reach the interface
                    // unchanged.
                    Value.put_WindowStyle((int)(uint)value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the extended window styles of the video window.
        /// </summary>
        public WS_EX WindowStyleEx {
            get {
                int the_value;
                return (WS_EX)(uint)(((Value != null) && ((HRESULT)Value.get_WindowStyleEx(out the_value)).Succeeded)
                    ? the_value
                    : 0);
            }
            set {
                if (Value != null) {
                    Value.put_WindowStyleEx((int)(uint)value);
                }
            }
        }
        // Methods
        public HRESULT HideCursor() {
            // The same interface call both hides and shows the cursor; OATRUE hides it here, and
            // ShowCursor passes OAFALSE.
            return (Value != null) ? (HRESULT)Value.HideCursor(OATRUE) : HRESULT.E_UNEXPECTED;
        }

        public HRESULT NotifyOwnerMessage(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam) {
            // Forwards a message received by the owner window so the video window can react to it.
            return (Value != null) ? (HRESULT)Value.NotifyOwnerMessage(hwnd, msg, wParam, lParam) : HRESULT.E_UNEXPECTED;
        }

        internal override void Release() {
            // These two setters run while the interface is still attached, because each one does
            // nothing once Value is null.
            Visible = false;
            Owner = IntPtr.Zero;
            base.Release();
        }

        public HRESULT SetWindowForeground(bool focus) {
            // Maps the bool to OATRUE or OAFALSE, as the property setters do.
            return (Value != null) ? (HRESULT)Value.SetWindowForeground(focus ? OATRUE : OAFALSE) : HRESULT.E_UNEXPECTED;
        }

        public HRESULT ShowCursor() {
            return (Value != null) ? (HRESULT)Value.HideCursor(OAFALSE) : HRESULT.E_UNEXPECTED;
        }

        // Static Methods
        private static int FromColor(Color value) {
            // Packs red, green and blue into the Win32 color value the interface takes, and ToColor
            // unpacks it the same way; alpha is not carried, so an opaque color survives a round
            // trip.
            return ColorTranslator.ToWin32(value);
        }

        private static Color ToColor(int value) {
            return ColorTranslator.FromWin32(value);
        }
    }
}
