/*
 * Toolbar button layout: an image index, a command id, state and style bytes, two reserved bytes,
 * a data value and an int String field.
 */
namespace System.Native {
  using Runtime.InteropServices;
  using System;
  using System.Windows.Forms;

  public struct TBBUTTON {
    public int Bitmap;
    public int Command;
    public byte State;

    /// <summary>
    /// <br>TBSTYLE_BUTTON</br>
    /// <br>TBSTYLE_SEP</br>
    /// <br>TBSTYLE_CHECK</br>
    /// <br>TBSTYLE_GROUP</br>
    /// <br>TBSTYLE_CHECKGROUP</br>
    /// <br>TBSTYLE_DROPDOWN</br>
    /// <br>TBSTYLE_AUTOSIZE</br>
    /// <br>TBSTYLE_TOOLTIPS</br>
    /// </summary>
    public byte Style;

    /// <summary>
    /// The two reserved bytes are marshaled inline as a fixed-size array.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst=2)]
    byte[] Reserved;
    public uint Data;

    public int String;
  }
}
