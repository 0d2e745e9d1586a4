namespace System.Native {
  using System;

  /// <summary>
  /// Mask bits choosing which TVITEM members are read or written. Members whose bit is clear are
  /// ignored.
  /// </summary>
  [Flags]
  public enum TVIF : int {
    /// <summary>
    /// The pszText and cchTextMax members of the TVITEM structure contain valid data or are to be filled in.
    /// </summary>
    TEXT = 0x0001,

    /// <summary>
    /// The iImage member of the TVITEM structure contains valid data or is to be filled in.
    /// </summary>
    IMAGE = 0x0002,

    /// <summary>
    /// The lParam member of the TVITEM structure contains valid data or is to be filled in.
    /// </summary>
    PARAM = 0x0004,

    /// <summary>
    /// The state and stateMask members of the TVITEM structure contain valid data or are to be filled in.
    /// </summary>
    STATE = 0x0008,

    /// <summary>
    /// The hItem member of the TVITEM structure contains valid data.
    /// </summary>
    HANDLE = 0x0010,

    /// <summary>
    /// The iSelectedImage member of the TVITEM structure contains valid data or is to be filled in.
    /// </summary>
    SELECTEDIMAGE = 0x0020,

    ///<summary>
    /// The cChildren member of the TVITEM structure contains valid data or is to be filled in.
    ///</summary>
    CHILDREN = 0x0040,

    ///<summary>
    /// The iIntegral member of the TVITEM structure contains valid data or is to be filled in.
    ///</summary>
    INTEGRAL = 0x0080,

    /// <summary>
    /// Marks the extended state member as valid in the extended item struct.
    /// </summary>
    STATEEX = 0x0100,

    EXPANDEDIMAGE = 0x0200,

    /// <summary>
    /// Asks the control to keep the supplied data so it stops requesting it again.
    /// </summary>
    DI_SETITEM = 0x1000
  }
}
