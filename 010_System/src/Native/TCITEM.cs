namespace System.Native {
  using System.Native;
  using System.Runtime.InteropServices;

  /// <summary>
  /// pszText marshals as a UTF-16 pointer. cchTextMax bounds the buffer when the control writes
  /// text back.
  /// </summary>
  public struct TCITEM {
    public TCIF mask;      // TCIF_STATE etc...
    public TCIS dwState;       // TCIS_BUTTONPRESSED etc...
    public TCIS dwStateMask;   // TCIS_BUTTONPRESSED etc...

    [MarshalAs(UnmanagedType.LPWStr)]
    public string pszText; // text pointer

    public int cchTextMax; // size of the text buffer
    public int iImage;     // image list index

    nint lParam;        // app defined value
  }
}
