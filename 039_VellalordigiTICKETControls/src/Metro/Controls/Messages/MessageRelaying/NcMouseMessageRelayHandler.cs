/*
 * Relays a window's non-client mouse messages to IRelayNcMouse targets. The id properties map each
 * kind of relayed mouse event to its WM_NC message. CreateEventData wraps a matched message for
 * its target. GetCursorLocation turns the point in lParam, which Windows gives in screen
 * coordinates for these messages, into one relative to the window's top-left corner.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Native;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying
{
    /// <summary>
    /// An implementation of a non-client mouse message handler.
    /// </summary>
    internal class NcMouseMessageRelayHandler : MouseMessageRelayHandlerBase<IRelayNcMouse, RelayedNcMouseEventData>
    {
        /// <summary>
        /// Lists the fifteen non-client messages this handler covers. Enter and wheel are absent
        /// because Windows has no non-client form of them, and their id properties return negative
        /// values that match no message here.
        /// </summary>
        public static readonly IReadOnlyList<int> MessageIds = new[]
        {
            NativeConstants.WM_NCLBUTTONDBLCLK,
            NativeConstants.WM_NCRBUTTONDBLCLK,
            NativeConstants.WM_NCMBUTTONDBLCLK,
            NativeConstants.WM_NCXBUTTONDBLCLK,
            NativeConstants.WM_NCLBUTTONDOWN,
            NativeConstants.WM_NCRBUTTONDOWN,
            NativeConstants.WM_NCMBUTTONDOWN,
            NativeConstants.WM_NCXBUTTONDOWN,
            NativeConstants.WM_NCLBUTTONUP,
            NativeConstants.WM_NCRBUTTONUP,
            NativeConstants.WM_NCMBUTTONUP,
            NativeConstants.WM_NCXBUTTONUP,
            NativeConstants.WM_NCMOUSEHOVER,
            NativeConstants.WM_NCMOUSELEAVE,
            NativeConstants.WM_NCMOUSEMOVE,
        }.AsReadOnlyList();

        /// <summary>
        /// The value -1 differs from the -2 used for the wheel, so the two unmatched events never
        /// share an id.
        /// </summary>
        protected override Int32 MouseEnterMessageId
        {
            get { return -1; }
        }

        protected override Int32 MouseHoverMessageId
        {
            get { return NativeConstants.WM_NCMOUSEHOVER; }
        }

        protected override Int32 MouseLeaveMessageId
        {
            get { return NativeConstants.WM_NCMOUSELEAVE; }
        }

        protected override Int32 MouseLeftButtonDoubleClickMessageId
        {
            get { return NativeConstants.WM_NCLBUTTONDBLCLK; }
        }

        protected override Int32 MouseLeftButtonDownMessageId
        {
            get { return NativeConstants.WM_NCLBUTTONDOWN; }
        }

        protected override Int32 MouseLeftButtonUpMessageId
        {
            get { return NativeConstants.WM_NCLBUTTONUP; }
        }

        protected override Int32 MouseMiddleButtonDoubleClickMessageId
        {
            get { return NativeConstants.WM_NCMBUTTONDBLCLK; }
        }

        protected override Int32 MouseMiddleButtonDownMessageId
        {
            get { return NativeConstants.WM_NCMBUTTONDOWN; }
        }

        protected override Int32 MouseMiddleButtonUpMessageId
        {
            get { return NativeConstants.WM_NCMBUTTONUP; }
        }

        protected override Int32 MouseMoveMessageId
        {
            get { return NativeConstants.WM_NCMOUSEMOVE; }
        }

        protected override Int32 MouseRightButtonDoubleClickMessageId
        {
            get { return NativeConstants.WM_NCRBUTTONDBLCLK; }
        }

        protected override Int32 MouseRightButtonDownMessageId
        {
            get { return NativeConstants.WM_NCRBUTTONDOWN; }
        }

        protected override Int32 MouseRightButtonUpMessageId
        {
            get { return NativeConstants.WM_NCRBUTTONUP; }
        }

        /// <summary>
        /// The value -2 keeps wheel events apart from the enter id of -1, and no message in
        /// MessageIds equals it.
        /// </summary>
        protected override Int32 MouseWheelMessageId
        {
            get { return -2; }
        }

        protected override Int32 MouseXButtonDoubleClickMessageId
        {
            get { return NativeConstants.WM_NCXBUTTONDBLCLK; }
        }

        protected override Int32 MouseXButtonDownMessageId
        {
            get { return NativeConstants.WM_NCXBUTTONDOWN; }
        }

        protected override Int32 MouseXButtonUpMessageId
        {
            get { return NativeConstants.WM_NCXBUTTONUP; }
        }

        /// <summary>
        /// Initializes an instance of the <see cref="NcMouseMessageRelayHandler"/> class.
        /// </summary>
        public NcMouseMessageRelayHandler() { }

        /// <summary>
        /// Initializes an instance of the <see cref="NcMouseMessageRelayHandler"/> class.
        /// </summary>
        public NcMouseMessageRelayHandler(IMouseMessageRelayResolver<IRelayNcMouse> relayResolver) : base(relayResolver) { }

        protected override sealed RelayedNcMouseEventData CreateEventData(Int32 messageId, RelayedMouseEventType relayedMouseEventType, HandledMouseEventArgs eventArgs, IRelayNcMouse target)
        {
            return new RelayedNcMouseEventData(messageId, relayedMouseEventType, eventArgs, target);
        }

        /// <summary>
        /// Example: a point at screen (510, 305) over a window whose rectangle starts at (500, 300)
        /// becomes (10, 5).
        /// </summary>
        protected override sealed Point GetCursorLocation(ref Message m)
        {
            var cursorLocation = Win32.GET_POINT_LPARAM(m.LParam);
            TranslateNcCursorLocation(m.HWnd, ref cursorLocation);

            return cursorLocation;
        }

        /// <summary>
        /// The origin is the top-left of the whole window rectangle, which includes the frame.
        /// Points on the caption or border therefore get non-negative values; a client-area origin
        /// would make them negative.
        /// </summary>
        private static void TranslateNcCursorLocation(IntPtr hWnd, ref Point point)
        {
            var windowRect = Win32.GetWindowRect(hWnd);
            point.Offset(-windowRect.X, -windowRect.Y);
        }
    }
}
