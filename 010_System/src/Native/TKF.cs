namespace System.Native {
  using System;

  /// <summary>
  /// ToggleKeys bits for TOGGLEKEYS.dwFlags. AVAILABLE reports whether the feature exists, and
  /// TOGGLEKEYSON whether it is currently on. Int backing matches dwFlags.
  /// </summary>
  [Flags]
  public enum TKF : int {
    TOGGLEKEYSON = 0x00000001,
    AVAILABLE = 0x00000002,
    HOTKEYACTIVE = 0x00000004,
    /// <summary>
    /// A confirmation dialog box will appear when the hot key is pressed (unless, for example, a confirmation dialog box is already displayed). This enables other applications to display confirmation dialog boxes. An application can set this bit by using the SystemParametersInfo function.
    /// </summary>
    CONFIRMHOTKEY = 0x00000008,
    /// <summary>
    /// For versions of Windows later than Windows Server 2003 with SP1: A slow siren sound will be played when the hot key is pressed. An application can set this bit by using the SystemParametersInfo function.
    /// </summary>
    HOTKEYSOUND = 0x00000010,
    /// <summary>
    /// Visual indications should be displayed when the ToggleKeys feature is active.
    /// </summary>
    INDICATOR = 0x00000020
  }
}
