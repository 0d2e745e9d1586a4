/*
 * Supplies the base relay handler with the concrete Windows message id for each mouse event,
 * packages a message into RelayedMouseEventData for an IRelayMouse target, and works out the
 * cursor point for a message. Each id property returns a fixed id, and Win32.WM_MOUSEENTER is the
 * one taken from the Win32 helper rather than written as a literal.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Native;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying {
  internal class MouseMessageRelayHandler: 
    MouseMessageRelayHandlerBase<IRelayMouse, RelayedMouseEventData> {
    /// <summary>
    /// Holds exactly the seventeen ids that the overrides below return, one for each event; nothing
    /// ties the two together, so adding or changing an id means updating both the list and its
    /// override.
    /// </summary>
    public static readonly IReadOnlyList<int> MessageIds =
      new[] {
        0x0203,
        0x0206,
        0x0209,
        0x020B,
        0x0201,
        0x0204,
        0x0207,
        0x020D,
        0x0202,
        0x0205,
        0x0208,
        0x020C,
        0x02A1,
        0x02A3,
        0x0200,
        0x020A,
        Win32.WM_MOUSEENTER
      }.AsReadOnlyList();
    protected override int MouseEnterMessageId {
      get { return Win32.WM_MOUSEENTER; }
    }
    protected override int MouseHoverMessageId {
      get { return 0x02A1; }
    }
    protected override int MouseLeaveMessageId {
      get { return 0x02A3; }
    }
    protected override int MouseLeftButtonDoubleClickMessageId {
      get { return 0x0203; }
    }
    protected override int MouseLeftButtonDownMessageId {
      get { return 0x0201; }
    }
    protected override int MouseLeftButtonUpMessageId {
      get { return 0x0202; }
    }
    protected override int MouseMiddleButtonDoubleClickMessageId {
      get { return 0x0209; }
    }
    protected override int MouseMiddleButtonDownMessageId {
      get { return 0x0207; }
    }
    protected override int MouseMiddleButtonUpMessageId {
      get { return 0x0208; }
    }
    protected override int MouseMoveMessageId {
      get { return 0x0200; }
    }
    protected override int MouseRightButtonDoubleClickMessageId {
      get { return 0x0206; }
    }
    protected override int MouseRightButtonDownMessageId {
      get { return 0x0204; }
    }
    protected override int MouseRightButtonUpMessageId {
      get { return 0x0205; }
    }
    protected override int MouseWheelMessageId {
      get { return 0x020A; }
    }
    protected override int MouseXButtonDoubleClickMessageId {
      get { return 0x020D; }
    }
    protected override int MouseXButtonDownMessageId {
      get { return 0x020B; }
    }
    protected override int MouseXButtonUpMessageId {
      get { return 0x020C; }
    }
    /// <summary>
    /// With no resolver the base class's parameterless constructor runs; the other constructor
    /// hands the resolver straight to the base.
    /// </summary>
    public MouseMessageRelayHandler() {
    }
    public MouseMessageRelayHandler(
      IMouseMessageRelayResolver<IRelayMouse> relayResolver) :
        base(relayResolver) {
    }
    /// <summary>
    /// Passes all four arguments unchanged, in the same order, to the RelayedMouseEventData
    /// constructor.
    /// </summary>
    protected override RelayedMouseEventData
      CreateEventData(
      int messageId,
      RelayedMouseEventType relayedMouseEventType,
      HandledMouseEventArgs eventArgs,
      IRelayMouse target) {
      return new RelayedMouseEventData(
          messageId,
          relayedMouseEventType,
          eventArgs,
          target);
    }
    protected override Point GetCursorLocation(
      ref Message m) {
      // The enter message carries no cursor position in its lParam, so the last cursor point is
      // mapped from screen to this window; on Windows the wheel message carries screen coordinates
      // in lParam, mapped the same way (Mono's carries client coordinates, as all other messages do).
      return (m.Msg == Win32.WM_MOUSEENTER) ?
          Win32.MapWindowPoints(
            IntPtr.Zero,
            m.HWnd,
            Win32.LastCursorPoint) :
          (m.Msg == MouseWheelMessageId && Environment.OSVersion.Platform == PlatformID.Win32NT) ?
          Win32.MapWindowPoints(
            IntPtr.Zero,
            m.HWnd,
            Win32.GET_POINT_LPARAM(m.LParam)) :
          Win32.GET_POINT_LPARAM(m.LParam);
    }
  }
}
