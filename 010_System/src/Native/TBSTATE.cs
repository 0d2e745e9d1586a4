namespace System.Native {
  using System;

  /// <summary>
  /// Byte-sized to match TBBUTTON.State. Each state uses one bit.
  /// </summary>
  [Flags]
  public enum TBSTATE : byte {
    CHECKED = 0x01,

    PRESSED = 0x02,

    ENABLED = 0x04,

    HIDDEN = 0x08,

    INDETERMINATE = 0x10,

    WRAP = 0x20,

    ///<summary>Draw three dots or non</summary>
    ELLIPSES = 0x40,

    ///<summary>Draw highlight</summary>
    HIGHLIGHTED = 0x80
  }
}
