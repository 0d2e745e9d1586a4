/*
 * Declares small rendering helpers: which dimensions are constrained, combinable rendering
 * options, and a start and end pair of integers.
 */
#region Using Directives

using System;

#endregion

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering {

  internal enum ConstraintType {
    None = 0,
    Width = 1,
    Height = 2,
    /// <summary>
    /// Both equals 3, the bitwise OR of Width and Height, although the enum is not marked with
    /// Flags.
    /// </summary>
    Both = 3
  }

  [Flags]
  internal enum RenderingOptions {
    None = 0,
    Background = 0x1,
    Foreground = 0x2,
    Visible = 0x4,
    TranslateBounds = 0x8,
    ClipBounds = 0x10
  }

  internal struct StartEnd {

    #region Fields

    public int Start;

    public int End;

    #endregion

  }

}
