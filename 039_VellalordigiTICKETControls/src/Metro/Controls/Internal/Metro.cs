#region Using Directives

using System;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal {
  /// <summary>
  ///   The checked indicator shape.
  /// </summary>
  internal enum MetroCheckIndicatorShape {
    Rectangle,
    Ellipse,
    CheckMark,
    Icon
  }

  /// <summary>
  ///   Regions of the overall control's bounds that can be painted
  ///   individually.
  /// </summary>
  internal enum MetroBoundsPortion {
    Borders,
    BackgroundContainer,
    Background,
    Content,

    // The components' own GetBounds name the same nested regions by what has been removed so
    // far: None keeps the whole bounds, Border and Padding lie inside the border, and Content
    // also lies inside the padding.
    None = Borders,
    Border = BackgroundContainer,
    Padding = Background,
    // The progress bar's older names for the two regions inside the border.
    Content2 = BackgroundContainer,
    Content3 = Background
  }


  /// <summary>
  /// A flags enum: values can be combined with bitwise OR. Each member uses its own bit, so adding
  /// one requires the next free bit, 0x800.
  /// </summary>
  [Flags]
  public enum MouseEventTypes {
    None = 0,

    Enter = 0x1,
    Leave = 0x2,

    Down = 0x4,
    Up = 0x8,

    Hover = 0x10,

    Move = 0x20,
    Wheel = 0x40,

    /// <summary>
    /// Click and MouseClick use separate bits so that a handler can tell the plain event from the
    /// one that carries mouse arguments.
    /// </summary>
    Click = 0x80,
    MouseClick = 0x100,
    DoubleClick = 0x200,
    MouseDoubleClick = 0x400
  }
}
