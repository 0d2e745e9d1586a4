/*
 * Names a single relayed mouse event with sequential values from 0. Unlike the bit-flag
 * MouseEventTypes, its members cannot be combined.
 */
#region Using Directives


#endregion

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying {
  public enum RelayedMouseEventType {
    None = 0,

    Enter,
    Leave,
    Down,
    Up,
    Hover,
    Move,
    Wheel,
    Click,
    DoubleClick
  }

}
