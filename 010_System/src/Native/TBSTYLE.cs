namespace System.Native {
  using System;

  /// <summary>
  /// BUTTON is zero, so HasFlag(BUTTON) is always true. Values up to 0x0010 fit a button's byte
  /// style, while 0x0100 and above are toolbar window styles.
  /// </summary>
  [Flags]
  public enum TBSTYLE : int {
    /// <summary>
    /// default
    /// </summary>
    BUTTON = 0x0000,

    SEP = 0x0001,

    ///<summary>Use Unchecked ot Checked state</summary>
    CHECK = 0x0002,

    ///<summary>Highlight if checked and has group</summary>
    GROUP = 0x0004,

    ///<summary>CHECK | GROUP</summary>
    CHECKGROUP = GROUP | CHECK,

    DROPDOWN = 0x0008,

    AUTOSIZE = 0x0010,

    TOOLTIPS = 0x0100,

    ///<summary>Wraps a button to the next row if the button doesn't fit on the current row.</summary>
    WRAPABLE = 0x0200,

    ALTDRAG = 0x0400,

    FLAT = 0x0800,

    LIST = 0x1000,

    CUSTOMERASE = 0x2000,

    /// <summary>Transparent background. Do not draw any background</summary>
    TRANSPARENT = 0x8000,
  }
}
